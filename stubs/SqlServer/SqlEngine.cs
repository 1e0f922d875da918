// Stand-in for SQL Server: runs T-SQL on a SQLite database, translating only what SQLite lacks
// ([bracketed] names, dbo. prefixes, N'' literals, IDENTITY, CREATE PROCEDURE kept and run when called, GO between batches).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

enum ColumnKind { Int, BigInt, Float, Bit, DateTime, NVarChar }

sealed class ResultSet
{
    public string[] Names;
    public ColumnKind[] Kinds;
    public List<object[]> Rows = new List<object[]>();
}

sealed class SqlEngine
{
    static readonly Regex GoSeparator = new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
    static readonly Regex CreateProcedure = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+([^\s(]+)(.*?)\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
    static readonly Regex DboPrefix = new Regex(@"(?:\bdbo|""dbo"")\s*\.\s*", RegexOptions.IgnoreCase);
    static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?\s+(?:NOT\s+NULL\s+)?PRIMARY\s+KEY", RegexOptions.IgnoreCase);

    readonly SqliteConnection m_connection;
    readonly object m_lock = new object();

    public SqlEngine(string databaseFile)
    {
        m_connection = new SqliteConnection("Data Source=" + databaseFile);
        m_connection.Open();
        Execute("CREATE TABLE IF NOT EXISTS __procedures (Name TEXT PRIMARY KEY COLLATE NOCASE, Body TEXT NOT NULL)", null, out _);
    }

    /// <summary>Runs a script whose batches are separated by GO lines.</summary>
    public void RunScript(string script)
    {
        foreach (string batch in GoSeparator.Split(script))
            Execute(batch, null, out _);
    }

    public List<ResultSet> CallProcedure(string name, IList<KeyValuePair<string, object>> parameters, out int recordsAffected)
    {
        string body;
        lock (m_lock)
        {
            using SqliteCommand command = m_connection.CreateCommand();
            command.CommandText = "SELECT Body FROM __procedures WHERE Name = @Name";
            command.Parameters.AddWithValue("@Name", ProcedureName(name));
            body = command.ExecuteScalar() as string;
        }
        if (body == null)
            throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
        return Execute(body, parameters, out recordsAffected);
    }

    public List<ResultSet> Execute(string batch, IList<KeyValuePair<string, object>> parameters, out int recordsAffected)
    {
        List<ResultSet> results = new List<ResultSet>();
        recordsAffected = -1;
        lock (m_lock)
        {
            using SqliteCommand command = m_connection.CreateCommand();
            Match procedure = CreateProcedure.Match(batch);
            if (procedure.Success)
            {
                command.CommandText = "INSERT OR REPLACE INTO __procedures (Name, Body) VALUES (@Name, @Body)";
                command.Parameters.AddWithValue("@Name", ProcedureName(procedure.Groups[1].Value));
                // Only the body after AS is stored and the parameter list in group 2 is dropped,
                // so declared parameter types and defaults are not applied, unlike SQL Server.
                command.Parameters.AddWithValue("@Body", procedure.Groups[3].Value);
                command.ExecuteNonQuery();
                return results;
            }
            command.CommandText = Translate(batch);
            if (command.CommandText.Trim().Length == 0)
                return results;
            foreach (KeyValuePair<string, object> parameter in parameters ?? new List<KeyValuePair<string, object>>())
                command.Parameters.AddWithValue(parameter.Key, ToSqlite(parameter.Value));
            using SqliteDataReader reader = command.ExecuteReader();
            do
            {
                if (reader.FieldCount > 0)
                    results.Add(ReadResult(reader));
            } while (reader.NextResult());
            recordsAffected = reader.RecordsAffected;
        }
        return results;
    }

    static string ProcedureName(string name)
    {
        return DboPrefix.Replace(Translate(name), "").Trim('"');
    }

    static object ToSqlite(object value)
    {
        switch (value)
        {
            case null: return DBNull.Value;
            case bool b: return b ? 1L : 0L;
            // DateTime parameters are stored as text in this format rather than as a date type, as
            // SQL Server would store them.
            case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            default: return value;
        }
    }

    /// <summary>Translates what SQLite lacks of T-SQL, leaving string literals and comments as they are.</summary>
    static string Translate(string sql)
    {
        StringBuilder output = new StringBuilder();
        StringBuilder code = new StringBuilder();
        void FlushCode()
        {
            output.Append(Identity.Replace(DboPrefix.Replace(code.ToString(), ""), "INTEGER PRIMARY KEY AUTOINCREMENT"));
            code.Clear();
        }
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            if (c == '\'' || (c == 'N' && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]))))
            {
                int start = c == 'N' ? i + 1 : i;
                int end = start + 1;
                while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\'')))
                    end += sql[end] == '\'' ? 2 : 1;
                FlushCode();
                output.Append(sql, start, Math.Min(end + 1, sql.Length) - start);
                i = end + 1;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int end = sql.IndexOf('\n', i);
                end = end < 0 ? sql.Length : end;
                FlushCode();
                output.Append(sql, i, end - i);
                i = end;
            }
            else if (c == '[')
            {
                StringBuilder name = new StringBuilder();
                i++;
                while (i < sql.Length && !(sql[i] == ']' && (i + 1 >= sql.Length || sql[i + 1] != ']')))
                {
                    name.Append(sql[i]);
                    i += sql[i] == ']' ? 2 : 1;
                }
                code.Append('"').Append(name.Replace("\"", "\"\"")).Append('"');
                i++;
            }
            else
            {
                code.Append(c);
                i++;
            }
        }
        FlushCode();
        return output.ToString();
    }

    static ResultSet ReadResult(SqliteDataReader reader)
    {
        ResultSet result = new ResultSet { Names = new string[reader.FieldCount], Kinds = new ColumnKind[reader.FieldCount] };
        string[] declaredTypes = new string[reader.FieldCount];
        for (int i = 0; i < reader.FieldCount; i++)
        {
            result.Names[i] = reader.GetName(i);
            declaredTypes[i] = reader.GetDataTypeName(i).ToUpperInvariant();
        }
        while (reader.Read())
        {
            object[] row = new object[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            result.Rows.Add(row);
        }
        for (int i = 0; i < reader.FieldCount; i++)
            result.Kinds[i] = ColumnKindOf(declaredTypes[i], result.Rows.Select(row => row[i]).Where(value => value != null).ToList());
        return result;
    }

    /// <summary>The column's type from its declared type, else from its values.</summary>
    static ColumnKind ColumnKindOf(string declaredType, List<object> values)
    {
        if (declaredType.Contains("BIGINT")) return ColumnKind.BigInt;
        if (declaredType.Contains("INT")) return ColumnKind.Int;
        if (declaredType.Contains("BIT")) return ColumnKind.Bit;
        if (declaredType.Contains("DATE") || declaredType.Contains("TIME")) return ColumnKind.DateTime;
        if (declaredType.Contains("FLOAT") || declaredType.Contains("REAL") || declaredType.Contains("DOUBLE")) return ColumnKind.Float;
        if (declaredType.Contains("CHAR") || declaredType.Contains("TEXT")) return ColumnKind.NVarChar;
        // Columns with no recognised declared type, such as expressions, take their type from the
        // returned values, so the same query can report Int, BigInt or NVarChar depending on its
        // rows. SQL Server fixes each result column's type from the query itself.
        if (values.Count > 0 && values.All(value => value is long))
            return values.All(value => (long)value >= int.MinValue && (long)value <= int.MaxValue) ? ColumnKind.Int : ColumnKind.BigInt;
        if (values.Count > 0 && values.All(value => value is long || value is double))
            return ColumnKind.Float;
        return ColumnKind.NVarChar;
    }
}
