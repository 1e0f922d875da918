/*
 * Gives the settings code one shared access point to the SQL Server database. Instance builds a
 * single DatabaseManager on first use; it reads the connection string from Settings.txt beside the
 * assembly and keeps one SqlConnection. Every query goes through CreateCommand, which reopens that
 * connection whenever it is closed, so CloseDatabaseConnection may be called between uses. Reads
 * fill ComputerInformation, FormulaManager and LogSettings objects from tblComputers,
 * tblOperationTypes and tblLogSettings. Writes insert, update or delete rows, and create or drop a
 * log table named after a computer's identificator. Each public method other than Instance catches
 * failures, logs them through SingleLogger and returns null, false or nothing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;

namespace HARDMonitor
{
    /// <summary>
    /// The settings window's access to the database: computers, operation types and log settings.
    /// </summary>
    public class DatabaseManager
    {
        /// <summary>
        /// The single shared instance, created lazily by Instance.
        /// </summary>
        static DatabaseManager m_objInstance;
        /// <summary>
        /// Public, so callers can read other entries such as LogInterval from the same
        /// Settings.txt.
        /// </summary>
        public ConfigFile configFile;
        /// <summary>
        /// One connection is reused by every command; CreateCommand opens it on demand and
        /// CloseDatabaseConnection closes it.
        /// </summary>
        SqlConnection m_sqlconnDatabaseConnection;

        public static DatabaseManager Instance
        {
            get
            {
                // Created on first access, so the connection string is read from Settings.txt only
                // then.
                if (m_objInstance == null)
                    m_objInstance = new DatabaseManager();
                return m_objInstance;
            }
        }

        DatabaseManager()
        {
            // Location is the assembly's full file path. Keeping everything up to and including
            // the last backslash gives its folder: C:\Apps\HARDMonitor.exe becomes C:\Apps\, and
            // Settings.txt is appended to that.
            string strAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            strAssemblyPath = strAssemblyPath.Substring(0, strAssemblyPath.LastIndexOf("\\") + 1);
            configFile = new ConfigFile(strAssemblyPath + "Settings.txt");
            // The connection is only built here, not opened. A missing entry gives an empty
            // connection string, and the first Open in CreateCommand then throws inside the
            // caller's try.
            m_sqlconnDatabaseConnection = new SqlConnection(configFile.ConnectionString);
        }

        SqlCommand CreateCommand(string paramCommandText)
        {
            // Opens only from the Closed state. The returned command shares the one connection;
            // callers dispose the command but leave the connection open.
            if (m_sqlconnDatabaseConnection.State == ConnectionState.Closed)
                m_sqlconnDatabaseConnection.Open();

            return new SqlCommand(paramCommandText, m_sqlconnDatabaseConnection);
        }

        /// <summary>
        /// Logs at Error severity under a fixed source name; the failing method then returns its
        /// fallback value.
        /// </summary>
        static void LogError(Exception fail)
        {
            SingleLogger.singleLogger.Log("HARDMonitor Settings SQL Manager", fail.Message, Logger.Name(Logger.Severity.Error));
        }

        /// <summary>
        /// Close returns the connection to the pool; with paramClearPool true, ClearPool also
        /// discards the pool's idle connections for this connection string. Failures here are
        /// logged only at Info severity.
        /// </summary>
        public void CloseDatabaseConnection(bool paramClearPool)
        {
            try
            {
                m_sqlconnDatabaseConnection.Close();
                if (paramClearPool)
                    SqlConnection.ClearPool(m_sqlconnDatabaseConnection);
            }
            catch (Exception fail)
            {
                SingleLogger.singleLogger.Log("HARDMonitor Settings SQL Manager", fail.Message, Logger.Name(Logger.Severity.Info));
            }
        }

        public ComputerInformation[] GetInformationForAllKnownComputers()
        {
            // An empty key gives the pattern "%%", which matches every identificator that is not
            // NULL.
            return GetInformationForAllKnownComputers(string.Empty);
        }

        /// <summary>
        /// Gets the computers whose identificator contains the search key.
        /// </summary>
        public ComputerInformation[] GetInformationForAllKnownComputers(string paramSearchKey)
        {
            // The key is wrapped in % on both sides, so "srv" becomes "%srv%" and matches any
            // identificator containing it. A % or _ in the key keeps its LIKE meaning. Results are
            // sorted by identificator.
            return ReadComputers("WHERE ComputerIdentificator LIKE @SearchKey ORDER BY ComputerIdentificator", "@SearchKey", "%" + paramSearchKey + "%");
        }

        public ComputerInformation GetComputerInformation(string paramComputerIdentificator)
        {
            // Exact match; if several rows match, only the first is returned.
            ComputerInformation[] computers = ReadComputers("WHERE ComputerIdentificator = @ComputerIdentificator", "@ComputerIdentificator", paramComputerIdentificator);
            // Returns null both when no row matches and when the read failed.
            return (computers != null && computers.Length > 0) ? computers[0] : null;
        }

        /// <summary>
        /// Builds the SELECT from a fixed column list plus the caller's WHERE/ORDER clause, binds
        /// the one named parameter, and maps each row to a ComputerInformation. Returns an empty
        /// array when no row matches and null on any exception.
        /// </summary>
        ComputerInformation[] ReadComputers(string paramWhereClause, string paramName, string paramValue)
        {
            try
            {
                ArrayList arlComputers = new ArrayList();
                // paramWhereClause is concatenated into the SQL, so only the fixed clauses of the
                // two callers above go here; the search values travel as parameters.
                SqlCommand _sqlComm = CreateCommand("SELECT ComputerIdentificator, Domain, Username, Password, UseKerberos FROM tblComputers " + paramWhereClause);
                _sqlComm.Parameters.AddWithValue(paramName, paramValue);
                using (SqlDataReader _sqlReader = _sqlComm.ExecuteReader())
                {
                    while (_sqlReader.Read())
                    {
                        // NULL Domain, Username or Password become empty strings. A NULL
                        // identificator or UseKerberos makes GetString or GetBoolean throw, which
                        // ends the whole read with null. UseKerberos true maps to WindowsKerberos,
                        // false to WindowsNtLanManager.
                        arlComputers.Add(new ComputerInformation(_sqlReader.GetString(0),
                            _sqlReader.IsDBNull(1) ? string.Empty : _sqlReader.GetString(1),
                            _sqlReader.IsDBNull(2) ? string.Empty : _sqlReader.GetString(2),
                            _sqlReader.IsDBNull(3) ? string.Empty : _sqlReader.GetString(3),
                            _sqlReader.GetBoolean(4) ? AuthenticationProtocol.WindowsKerberos : AuthenticationProtocol.WindowsNtLanManager));
                    }
                }
                _sqlComm.Dispose();

                // ToArray with the element type turns the ArrayList into a typed array.
                return (ComputerInformation[])arlComputers.ToArray(typeof(ComputerInformation));
            }
            catch (Exception fail)
            {
                LogError(fail);
                return null;
            }
        }

        /// <summary>
        /// Shared by Add and Update. It binds all five computer fields as parameters, and the
        /// command text decides which ones it uses. Returns true when the command ran without an
        /// exception, even when an UPDATE matched no row; returns false after logging any failure.
        /// </summary>
        bool ExecuteComputerCommand(string paramCommandText, string paramComputerIdentificator, string paramDomain, string paramUsername, string paramPassword, bool paramUseKerberos)
        {
            try
            {
                SqlCommand _sqlComm = CreateCommand(paramCommandText);
                _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                _sqlComm.Parameters.AddWithValue("@Domain", paramDomain);
                _sqlComm.Parameters.AddWithValue("@Username", paramUsername);
                _sqlComm.Parameters.AddWithValue("@Password", paramPassword);
                _sqlComm.Parameters.AddWithValue("@UseKerberos", paramUseKerberos);
                _sqlComm.ExecuteNonQuery();
                _sqlComm.Dispose();

                return true;
            }
            catch (Exception fail)
            {
                LogError(fail);
                return false;
            }
        }

        public bool AddComputerToDatabase(string paramComputerIdentificator, string paramDomain, string paramUsername, string paramPassword, bool paramUseKerberos)
        {
            // paramUseKerberos is stored in the UseKerberos column, which ReadComputers maps back
            // to an AuthenticationProtocol.
            return ExecuteComputerCommand("INSERT INTO tblComputers (ComputerIdentificator, Domain, Username, Password, UseKerberos) VALUES (@ComputerIdentificator, @Domain, @Username, @Password, @UseKerberos)",
                paramComputerIdentificator, paramDomain, paramUsername, paramPassword, paramUseKerberos);
        }

        public bool UpdateComputerDataToDatabase(string paramComputerIdentificator, string paramDomain, string paramUsername, string paramPassword, bool paramUseKerberos)
        {
            // The identificator is the row's key here, so this method cannot change it.
            return ExecuteComputerCommand("UPDATE tblComputers SET Domain = @Domain, Username = @Username, Password = @Password, UseKerberos = @UseKerberos WHERE ComputerIdentificator = @ComputerIdentificator",
                paramComputerIdentificator, paramDomain, paramUsername, paramPassword, paramUseKerberos);
        }

        /// <summary>
        /// Removes a computer with its log settings and its logged data.
        /// </summary>
        public void DeleteComputerFromDatabase(string paramComputerIdentificator)
        {
            // Must run before the tblComputers row is deleted. Its subquery finds the log settings
            // through the computer's ID, so deleting the computer first would leave those rows
            // unmatched. Neither step reports failure to the caller.
            DeleteComputerLogSettings(paramComputerIdentificator);
            ExecuteNonQuery("DELETE FROM tblComputers WHERE ComputerIdentificator = @ComputerIdentificator", paramComputerIdentificator);
        }

        /// <summary>
        /// Removes the log settings of a computer and erases its logged data.
        /// </summary>
        public void DeleteComputerLogSettings(string paramComputerIdentificator)
        {
            // One batch of two statements: it deletes the computer's tblLogSettings rows, then
            // drops the log table that SaveComputerLogSettings named after the identificator. IF
            // EXISTS makes the drop do nothing for a computer that never saved settings. The table
            // name goes through GraphDataCollector.EscapeIdentifier because identifiers cannot be
            // parameters.
            ExecuteNonQuery("DELETE FROM tblLogSettings WHERE ComputerToLogID IN (SELECT ID FROM tblComputers WHERE ComputerIdentificator = @ComputerIdentificator); " +
                            "DROP TABLE IF EXISTS [dbo].[" + GraphDataCollector.EscapeIdentifier(paramComputerIdentificator) + "]", paramComputerIdentificator);
        }

        void ExecuteNonQuery(string paramCommandText, string paramComputerIdentificator)
        {
            try
            {
                SqlCommand _sqlComm = CreateCommand(paramCommandText);
                _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                _sqlComm.ExecuteNonQuery();
                _sqlComm.Dispose();
            }
            catch (Exception fail)
            {
                LogError(fail);
            }
        }

        /// <summary>
        /// Reads every operation type as a FormulaManager, ordered by ID; returns null on failure.
        /// </summary>
        public LogSettings.FormulaManager[] GetAllFormulaManagerFromDatabase()
        {
            try
            {
                ArrayList arlFormulas = new ArrayList();
                SqlCommand _sqlComm = CreateCommand("SELECT ID, Description FROM tblOperationTypes ORDER BY ID");
                using (SqlDataReader _sqlReader = _sqlComm.ExecuteReader())
                {
                    while (_sqlReader.Read())
                        arlFormulas.Add(new LogSettings.FormulaManager(_sqlReader.GetInt32(0), _sqlReader.GetString(1)));
                }
                _sqlComm.Dispose();

                return (LogSettings.FormulaManager[])arlFormulas.ToArray(typeof(LogSettings.FormulaManager));
            }
            catch (Exception fail)
            {
                LogError(fail);
                return null;
            }
        }

        /// <summary>
        /// Gets the base name of the read columns of an operation type.
        /// </summary>
        public string GetBaseReadColumnNameFromDescription(string paramDescription)
        {
            try
            {
                SqlCommand _sqlComm = CreateCommand("SELECT BaseReadColumnName FROM tblOperationTypes WHERE Description = @Description");
                _sqlComm.Parameters.AddWithValue("@Description", paramDescription);
                // ExecuteScalar returns null when no row matches, so ToString throws and the
                // method returns null. A NULL column gives DBNull, whose ToString is an empty
                // string. If several rows share the description, the value of the first row
                // returned is used.
                string strBaseReadColumnName = _sqlComm.ExecuteScalar().ToString();
                _sqlComm.Dispose();

                return strBaseReadColumnName;
            }
            catch (Exception fail)
            {
                LogError(fail);
                return null;
            }
        }

        /// <summary>
        /// Gets the stored log settings of a computer, one <see cref="LogSettings"/> for each operation type.
        /// </summary>
        public LogSettings[] GetLogSettingsArray(string paramComputerIdentificator)
        {
            try
            {
                // Rows are ordered by operation type ID, then by log-settings ID, so each type's
                // rows arrive together. The loop collects components until the ID changes, then
                // emits one LogSettings for the finished group. For example, type IDs 1, 1, 2 give
                // a LogSettings for type 1 with two components and one for type 2 with one
                // component.
                ArrayList arlSettings = new ArrayList();
                ArrayList arlComponents = new ArrayList();
                LogSettings.FormulaManager fmgrCurrent = null;
                SqlCommand _sqlComm = CreateCommand("SELECT tblOperationTypes.ID, tblOperationTypes.Description, tblLogSettings.ComponentName, tblLogSettings.ComponentInstancePath, tblLogSettings.ReadColumnName " +
                                                    "FROM tblLogSettings INNER JOIN tblOperationTypes ON tblOperationTypes.ID = tblLogSettings.OperationTypeID " +
                                                    "INNER JOIN tblComputers ON tblComputers.ID = tblLogSettings.ComputerToLogID " +
                                                    "WHERE tblComputers.ComputerIdentificator = @ComputerIdentificator ORDER BY tblOperationTypes.ID, tblLogSettings.ID");
                _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                using (SqlDataReader _sqlReader = _sqlComm.ExecuteReader())
                {
                    while (_sqlReader.Read())
                    {
                        // A new group starts on the first row or whenever the type ID differs from
                        // the current one; the finished group is saved before the component list
                        // is cleared.
                        if (fmgrCurrent == null || fmgrCurrent.ID != _sqlReader.GetInt32(0))
                        {
                            if (fmgrCurrent != null)
                                arlSettings.Add(new LogSettings(fmgrCurrent, (LogSettings.ComponentManager[])arlComponents.ToArray(typeof(LogSettings.ComponentManager))));
                            fmgrCurrent = new LogSettings.FormulaManager(_sqlReader.GetInt32(0), _sqlReader.GetString(1));
                            arlComponents.Clear();
                        }
                        // GetString throws on a NULL column, which ends the whole read with null.
                        arlComponents.Add(new LogSettings.ComponentManager(_sqlReader.GetString(2), _sqlReader.GetString(3), _sqlReader.GetString(4)));
                    }
                }
                _sqlComm.Dispose();
                // The loop emits a group only when the next one starts, so the last group is added
                // here. With no rows, fmgrCurrent stays null and an empty array is returned.
                if (fmgrCurrent != null)
                    arlSettings.Add(new LogSettings(fmgrCurrent, (LogSettings.ComponentManager[])arlComponents.ToArray(typeof(LogSettings.ComponentManager))));

                return (LogSettings[])arlSettings.ToArray(typeof(LogSettings));
            }
            catch (Exception fail)
            {
                LogError(fail);
                return null;
            }
        }

        /// <summary>
        /// Determines whether a computer's stored log settings read a component with an operation type.
        /// </summary>
        public bool LogEntryExists(string paramComputerIdentificator, string paramComponentName, LogSettings.FormulaManager paramFormulaManager)
        {
            try
            {
                // Counts the rows that match the computer, the component name and the operation
                // type ID. Any failure, including a null paramFormulaManager, returns false, the
                // same as no entry.
                SqlCommand _sqlComm = CreateCommand("SELECT COUNT(*) FROM tblLogSettings INNER JOIN tblComputers ON tblComputers.ID = tblLogSettings.ComputerToLogID " +
                                                    "WHERE tblComputers.ComputerIdentificator = @ComputerIdentificator AND tblLogSettings.ComponentName = @ComponentName AND tblLogSettings.OperationTypeID = @OperationTypeID");
                _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                _sqlComm.Parameters.AddWithValue("@ComponentName", paramComponentName);
                _sqlComm.Parameters.AddWithValue("@OperationTypeID", paramFormulaManager.ID);
                int intCount = Convert.ToInt32(_sqlComm.ExecuteScalar());
                _sqlComm.Dispose();

                return intCount > 0;
            }
            catch (Exception fail)
            {
                LogError(fail);
                return false;
            }
        }

        /// <summary>
        /// Stores the log settings of a computer and makes its log table, with one column for each read column.
        /// </summary>
        public void SaveComputerLogSettings(string paramComputerIdentificator, LogSettings[] paramSettings)
        {
            // Null settings do nothing, while an empty array still creates a log table holding
            // only CaptureMoment.
            if (paramSettings == null)
                return;

            try
            {
                // Collects one column definition per component, appended after each insert.
                string strColumns = "";
                foreach (LogSettings settings in paramSettings)
                {
                    foreach (LogSettings.ComponentManager cmgr in settings.ComponentManagerList)
                    {
                        // INSERT ... SELECT looks up the computer's ID by identificator, so
                        // nothing is inserted when no such computer exists. Each insert commits on
                        // its own, and rows already stored stay if a later step throws.
                        SqlCommand _sqlComm = CreateCommand("INSERT INTO tblLogSettings (ComputerToLogID, OperationTypeID, ComponentName, ComponentInstancePath, ReadColumnName, GraphColumnName) " +
                                                            "SELECT ID, @OperationTypeID, @ComponentName, @ComponentInstancePath, @ReadColumnName, @GraphColumnName FROM tblComputers WHERE ComputerIdentificator = @ComputerIdentificator");
                        _sqlComm.Parameters.AddWithValue("@OperationTypeID", settings.FormulaManagerObject.ID);
                        _sqlComm.Parameters.AddWithValue("@ComponentName", cmgr.ComponentName);
                        _sqlComm.Parameters.AddWithValue("@ComponentInstancePath", cmgr.ComponentInstancePath);
                        // StorageColumnName is stored as ReadColumnName, which GetLogSettingsArray
                        // reads back, and it also names the table column below.
                        _sqlComm.Parameters.AddWithValue("@ReadColumnName", cmgr.StorageColumnName);
                        // Display name of the column: description "Usage" and component "CPU0"
                        // give "Usage - CPU0".
                        _sqlComm.Parameters.AddWithValue("@GraphColumnName", settings.FormulaManagerObject.Description + " - " + cmgr.ComponentName);
                        _sqlComm.Parameters.AddWithValue("@ComputerIdentificator", paramComputerIdentificator);
                        _sqlComm.ExecuteNonQuery();
                        _sqlComm.Dispose();

                        // Column names go through GraphDataCollector.EscapeIdentifier inside
                        // brackets because they cannot be parameters. Components a and b give ",
                        // [a] float NULL, [b] float NULL".
                        strColumns += ", [" + GraphDataCollector.EscapeIdentifier(cmgr.StorageColumnName) + "] float NULL";
                    }
                }

                // Creates the table named after the identificator, with columns such as
                // "CaptureMoment datetime NOT NULL, [a] float NULL". This fails if a table of that
                // name already exists; DeleteComputerLogSettings drops such a table.
                SqlCommand _sqlCommTable = CreateCommand("CREATE TABLE [dbo].[" + GraphDataCollector.EscapeIdentifier(paramComputerIdentificator) + "] (CaptureMoment datetime NOT NULL" + strColumns + ")");
                _sqlCommTable.ExecuteNonQuery();
                _sqlCommTable.Dispose();
            }
            catch (Exception fail)
            {
                LogError(fail);
            }
        }
    }
}
