/*
 * Reads graph data and related settings from a SQL Server database, using a connection string
 * taken from a settings file next to the running assembly. The constructor builds one connection
 * that every query method shares. Each query opens that connection only if it is closed, and it
 * stays open until CloseDatabaseConnection is called. Most query methods catch their own
 * exceptions and return -1 or null instead of throwing. GetGraphData builds its SELECT text
 * through SelectStatementTextBuilder and keeps the last result in a field.
 */
using System;

using HARDMonitor;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;

namespace HARDMonitor
{
    public class GraphDataCollector
    {
        /// <summary>
        /// Created in the constructor and used there only to read the connection string.
        /// </summary>
        ConfigFile m_objConfigFile;
        string m_strDatabaseConnectionString;
        /// <summary>
        /// The one connection shared by all queries. It stays null if the constructor fails before
        /// creating it, and IsDatabaseConnectionClosed then reports false, so later queries fail on
        /// the null and return their error values.
        /// </summary>
        SqlConnection m_sqlconnGraphDataBaseConnection;

        PseudoTableDefinition m_ptPseudoTable;
        public PseudoTableDefinition PseudoTable
        {
            get { return m_ptPseudoTable; }
        }

        /// <summary>
        /// Starts as an empty table and is replaced on each successful GetGraphData call. Callers
        /// get this same instance back.
        /// </summary>
        DataTable m_dtGraphParameterValuesTable = new DataTable();

        public GraphDataCollector(PseudoTableDefinition paramPseudoTable)
	    {
            try
            {
                string strAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Keeps everything up to and including the last backslash, so
                // "C:\\App\\HARDMonitor.exe" becomes "C:\\App\\". With no backslash, LastIndexOf
                // gives -1, the result is empty, and "Settings.txt" is looked up relative to the
                // working directory.
                strAssemblyPath = strAssemblyPath.Substring(0, strAssemblyPath.LastIndexOf("\\") + 1);
                m_objConfigFile = new ConfigFile(strAssemblyPath + "Settings.txt");

                m_strDatabaseConnectionString = m_objConfigFile.ConnectionString;
                m_sqlconnGraphDataBaseConnection = new SqlConnection(m_strDatabaseConnectionString);

                m_ptPseudoTable = paramPseudoTable;
            }
            catch (Exception fail)
            {
                // Any failure here is only logged, and the object is still built with whatever
                // fields were set before the exception.
                SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", fail.Message, Logger.Name(Logger.Severity.Error));
            }            
	    }

        void OpenDatabaseConnection()
        {
            try
            {
                m_sqlconnGraphDataBaseConnection.Open();
            }
            catch(Exception fail)
            {
                SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", fail.Message, Logger.Name(Logger.Severity.Error));
            }
        }
        bool IsDatabaseConnectionClosed()
        {
            // A null connection counts as not closed, so callers skip opening it.
            if(m_sqlconnGraphDataBaseConnection != null &&
               m_sqlconnGraphDataBaseConnection.State == ConnectionState.Closed)
               return true;

            return false;
        }
        public void CloseDatabaseConnection()
        {
            try
            {
                m_sqlconnGraphDataBaseConnection.Close();
            }
            catch(Exception fail)
            {
                // Failures on close are logged at Info severity, not Error.
                SingleLogger.singleLogger.Log("HARDMonitor Service SQL Manager", fail.Message, Logger.Name(Logger.Severity.Info));
            }
        }

        /// <summary>
        /// Escapes a name so it can be placed safely between square brackets in SQL text.
        /// </summary>
        internal static string EscapeIdentifier(string paramName)
        {
            // Doubling the closing bracket keeps it literal inside a bracketed name: "a]b" becomes
            // "a]]b". Opening brackets are left unchanged.
            return paramName == null ? null : paramName.Replace("]", "]]");
        }

        /// <summary>
        /// Method to get the database ID of the computer whose identificator is present in the database.
        /// </summary>
        /// <param name="paramComputerIdentificator">ID of the computer that needs to be logged</param>
        /// <returns>Computer ID for specified identification</returns>
        public int GetIDForComputerIdentificator(string paramComputerIdentificator)
        {
            try
            {
                int intComputerDBId;
                if (IsDatabaseConnectionClosed())
                    OpenDatabaseConnection();

                SqlCommand _sqlComm = new SqlCommand("GetIDForComputerIdentificator", m_sqlconnGraphDataBaseConnection);
                _sqlComm.CommandType = CommandType.StoredProcedure;
                _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                // ExecuteScalar returns null when there is no row, and Convert turns that into 0.
                // A NULL value in the first cell makes the conversion throw, which gives -1.
                intComputerDBId = Convert.ToInt32(_sqlComm.ExecuteScalar());

                _sqlComm.Dispose();

                return intComputerDBId;
            }
            catch(Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Gets the Graph Curve Display name for provided Database table name and Column name.
        /// i.e. whatever name user defined in Configuration
        /// </summary>
        /// <param name="paramTableName">Table containing curve values</param>
        /// <param name="paramColumnTableName">Column containing curve values</param>
        /// <returns>Graph curve Display name</returns>
        internal string GetGraphCurveDisplayName(string paramTableName, string paramColumnTableName)
        {
            try
            {
                if (IsDatabaseConnectionClosed())
                    OpenDatabaseConnection();

                SqlCommand _sqlComm = new SqlCommand("GetGraphColumnNameFromCompIDAndReadColumnName", m_sqlconnGraphDataBaseConnection);
                _sqlComm.CommandType = CommandType.StoredProcedure;
                // The table name argument is sent as the @ComputerIdentifier parameter of the
                // stored procedure.
                _sqlComm.Parameters.AddWithValue("@ComputerIdentifier", paramTableName);
                _sqlComm.Parameters.AddWithValue("@ReadColumnName", paramColumnTableName);

                // If the procedure returns no row, ToString on null throws and the method returns
                // null. A NULL cell converts to an empty string.
                string strGraphColumnName = _sqlComm.ExecuteScalar().ToString();

                _sqlComm.Dispose();

                return strGraphColumnName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the column names for given table, except the first one.
        /// </summary>
        /// <param name="paramTableName">Table containing the columns</param>
        /// <returns></returns>
        internal string[] GetColumnsForDatabaseTable(string paramTableName)
        {
            try
            {
                if(IsDatabaseConnectionClosed())
                    OpenDatabaseConnection();

                string[] strarrColumnNames = new string[] {};

                // The whole table is read only so the adapter can build the column list, and any
                // rows come along with it. The name is bracketed and escaped, so it is taken as a
                // single identifier.
                SqlCommand _sqlComm = new SqlCommand("SELECT * FROM [dbo].[" + EscapeIdentifier(paramTableName) + "]", m_sqlconnGraphDataBaseConnection);
                SqlDataAdapter _sqlDA = new SqlDataAdapter(_sqlComm);
                DataTable dtColumnNames = new DataTable();

                _sqlDA.Fill(dtColumnNames);

                // Starts at 1 to skip the first column, which is usually CaptureMoment. A table
                // with columns CaptureMoment, CPU and RAM gives ["CPU", "RAM"]. A table with only
                // one column gives an empty array.
                for(int i = 1; i < dtColumnNames.Columns.Count; i++)
                {
                    Array.Resize(ref strarrColumnNames, strarrColumnNames.Length + 1);

                    strarrColumnNames[strarrColumnNames.Length - 1] = dtColumnNames.Columns[i].ColumnName;
                }

                _sqlComm.Dispose();

                return strarrColumnNames;
            }
            catch(Exception)
            {
                return null;
            }
        }

        string SelectStatementTextBuilder(string paramTableName, string[] paramColumnNames, DateTime paramStartDateTime, DateTime paramEndDateTime)
        {
            try
            {
                string strSelectStatement = "";
                string strTableName = EscapeIdentifier(paramTableName);

                // The comma separates the fixed CaptureMoment column from the first requested one.
                // With an empty array, only CaptureMoment is selected.
                if (paramColumnNames.Length > 0)
                    strSelectStatement += ", ";

                for (int i = 0; i < paramColumnNames.Length; i++)
                {
                    strSelectStatement += "[" + strTableName + "].[" + EscapeIdentifier(paramColumnNames[i]) + "]";
                    if (i < paramColumnNames.Length - 1)
                        strSelectStatement += ", ";
                }

                // For table PC1 and columns CPU and RAM, this gives " SELECT [PC1].CaptureMoment,
                // [PC1].[CPU], [PC1].[RAM] FROM dbo.[PC1] WHERE ( [PC1].CaptureMoment BETWEEN
                // @StartDateTime AND @EndDateTime) ORDER BY CaptureMoment". The dates stay as
                // parameters that GetGraphData adds.
                string strReturnString = " SELECT " + "[" + strTableName + "].CaptureMoment" + strSelectStatement +
                                         " FROM dbo.[" + strTableName + "] WHERE ( [" +
                                         strTableName + "].CaptureMoment BETWEEN @StartDateTime AND @EndDateTime) ORDER BY CaptureMoment";
                return strReturnString;
            }
            catch (Exception)
            {
                // A null column array throws in the loop, so the result is null.
                return null;
            }
        }
        /// <summary>
        /// Gets the graph data for given time span, table name, and column names
        /// </summary>
        /// <param name="paramTableName">Table from which data comes</param>
        /// <param name="paramColumnNames">Columns from which data comes</param>
        /// <param name="paramStartDateTime">Database calculation start DateTime</param>
        /// <param name="paramEndDateTime">Database calculation end DateTime</param>
        /// <returns></returns>
        public DataTable GetGraphData(string paramTableName, string[] paramColumnNames, DateTime paramStartDateTime, DateTime paramEndDateTime)
        {
            try
            {
                if(IsDatabaseConnectionClosed())
                    OpenDatabaseConnection();

                SqlCommand _sqlComm = new SqlCommand(SelectStatementTextBuilder(paramTableName, paramColumnNames, paramStartDateTime, paramEndDateTime), m_sqlconnGraphDataBaseConnection);
                // These names must match the placeholders in the builder's text. BETWEEN includes
                // both end points.
                _sqlComm.Parameters.AddWithValue("@StartDateTime", paramStartDateTime);
                _sqlComm.Parameters.AddWithValue("@EndDateTime", paramEndDateTime);

                // SqlCommand reports a null CommandText as empty. So when the builder returned
                // null, the fill is skipped and the table from the previous call, or the first
                // empty one, is returned.
                if(_sqlComm.CommandText != "")
                {
                    SqlDataAdapter _sqlDA = new SqlDataAdapter(_sqlComm);
                    m_dtGraphParameterValuesTable = new DataTable();
                    _sqlDA.Fill(m_dtGraphParameterValuesTable);
                }

                return m_dtGraphParameterValuesTable;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Gets the formula for provided Read Column name and Computer / table name
        /// </summary>
        /// <param name="paramComputerDatabaseID">Database ID of the logged computer</param>
        /// <param name="paramReadColumnName">Read column name for which formula is needed</param>
        /// <returns></returns>
        public string GetFormulaForReadColumnNameAndComputerID(int paramComputerDatabaseID, string paramReadColumnName)
        {
            if(IsDatabaseConnectionClosed())
                OpenDatabaseConnection();

            // The subquery finds the operation type set for this column and computer in
            // tblLogSettings, and the outer query returns that type's Formula.
            SqlCommand _sqlComm = new SqlCommand("SELECT tblOperationTypes.Formula FROM tblOperationTypes WHERE " +
                                                  "tblOperationTypes.ID = (SELECT tblLogSettings.OperationTypeID FROM tblLogSettings WHERE tblLogSettings.ReadColumnName = @ReadColumnName AND tblLogSettings.ComputerToLogID = @CompID)",
                                                  m_sqlconnGraphDataBaseConnection);
            _sqlComm.Parameters.AddWithValue("@ReadColumnName", paramReadColumnName);
            _sqlComm.Parameters.AddWithValue("@CompID", paramComputerDatabaseID);

            // With no matching row, or a NULL Formula, this gives an empty string. This method has
            // no catch, so database errors reach the caller.
            return Convert.ToString(_sqlComm.ExecuteScalar());
        }
    }
}
