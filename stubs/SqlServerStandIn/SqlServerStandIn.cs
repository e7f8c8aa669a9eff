// The stand-in for SQL Server, which can't run on these machines: a DbProviderFactory whose connections
// are SQLite connections (Microsoft.Data.Sqlite) that accept the T-SQL this project sends. It holds only
// what the project's schema and its given SQL use.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>The stand-in for SQL Server's provider factory.</summary>
    public class SqlServerStandIn : DbProviderFactory
    {
        public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

        public override DbConnection CreateConnection() => new StandInConnection();

        /// <summary>
        /// Runs a script in GO-separated batches. A CREATE PROCEDURE batch is kept in the database
        /// (name and body) instead of being run.
        /// </summary>
        public static void RunScript(string connectionString, string script)
        {
            using StandInConnection connection = new StandInConnection { ConnectionString = connectionString };
            connection.Open();
            using (SqliteCommand table = new SqliteCommand("CREATE TABLE IF NOT EXISTS StandIn_Procedures (Name TEXT COLLATE NOCASE PRIMARY KEY, Body TEXT)", connection))
            {
                table.ExecuteNonQuery();
            }
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim() == "")
                {
                    continue;
                }
                Match procedure = Regex.Match(batch, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?.*?\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                using SqliteCommand command = connection.CreateCommand();
                if (procedure.Success)
                {
                    command.CommandText = "INSERT OR REPLACE INTO StandIn_Procedures (Name, Body) VALUES (@name, @body)";
                    command.Parameters.AddWithValue("@name", procedure.Groups[1].Value);
                    command.Parameters.AddWithValue("@body", procedure.Groups[2].Value);
                }
                else
                {
                    command.CommandText = batch;
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Rewrites the T-SQL forms that SQLite lacks; string literals and -- comments are left as they are.</summary>
        public static string Rewrite(string sql)
        {
            string[] parts = Regex.Split(sql, @"('(?:[^']|'')*'|--[^\n]*)");
            for (int i = 0; i < parts.Length; i += 2)
            {
                string code = parts[i];
                code = Regex.Replace(code, @"(\[JalbeBex\]\.)?\[dbo\]\.", "", RegexOptions.IgnoreCase);
                code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
                code = Regex.Replace(code, @"\bIDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "", RegexOptions.IgnoreCase);
                if (Regex.IsMatch(code, @"\bCREATE\s+TABLE\b", RegexOptions.IgnoreCase))
                {
                    code = Regex.Replace(code, @"\b(n?varchar|n?char|text)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
                }
                if (i > 0)
                {
                    code = Regex.Replace(code, @"^\s*\+", " ||");
                }
                if (i + 1 < parts.Length)
                {
                    code = Regex.Replace(code, @"\+\s*$", "|| ");
                }
                parts[i] = code;
            }
            string result = string.Concat(parts);
            result = Regex.Replace(result, @"\bCONVERT\s*\(\s*DATETIME\s*,\s*('(?:[^']|'')*')\s*\)", "datetime($1)", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"\bDATEADD\s*\(\s*day\s*,\s*(-?\d+)\s*,\s*((?:[^()]|\([^()]*\))+?)\s*\)", "datetime($2, '$1 days')", RegexOptions.IgnoreCase);
            return result;
        }
    }

    /// <summary>A SQLite connection for the stand-in; its commands are stand-in commands.</summary>
    public class StandInConnection : SqliteConnection
    {
        public override SqliteCommand CreateCommand() => new StandInCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();
    }

    /// <summary>
    /// A command that rewrites its T-SQL before it runs; a StoredProcedure command runs the kept body
    /// of that procedure with the command's parameters.
    /// </summary>
    public class StandInCommand : SqliteCommand
    {
        CommandType commandType = CommandType.Text;

        public override CommandType CommandType
        {
            get => commandType;
            set => commandType = value;
        }

        public override SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            CommandText = Prepared(CommandText);
            commandType = CommandType.Text;
            return base.ExecuteReader(behavior);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new StandInDataReader(ExecuteReader(behavior));

        string Prepared(string text)
        {
            if (commandType != CommandType.StoredProcedure)
            {
                return SqlServerStandIn.Rewrite(text);
            }
            using SqliteCommand lookup = new SqliteCommand("SELECT Body FROM StandIn_Procedures WHERE Name = @name", Connection);
            lookup.Parameters.AddWithValue("@name", text.Trim().Trim('[', ']'));
            using SqliteDataReader procedure = lookup.ExecuteReader();
            if (!procedure.Read())
            {
                throw new SqliteException("Could not find stored procedure '" + text + "'.", 2812);
            }
            return SqlServerStandIn.Rewrite(procedure.GetString(0));
        }
    }

    /// <summary>
    /// SQLite gives a computed column the type of its first value, so a CASE that yields 0 in its first
    /// row would cut 2.5 to 2 further down. SQL Server's columns keep one type; here every column
    /// is read as object, so each value keeps its own.
    /// </summary>
    public class StandInDataReader : DbDataReader
    {
        readonly SqliteDataReader inner;

        public StandInDataReader(SqliteDataReader inner) => this.inner = inner;

        public override Type GetFieldType(int ordinal) => typeof(object);
        public override DataTable GetSchemaTable() => null;
        public override object this[int ordinal] => inner[ordinal];
        public override object this[string name] => inner[name];
        public override int Depth => inner.Depth;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);
        public override System.Collections.IEnumerator GetEnumerator() => inner.GetEnumerator();
        public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override string GetString(int ordinal) => inner.GetString(ordinal);
        public override object GetValue(int ordinal) => inner.GetValue(ordinal);
        public override int GetValues(object[] values) => inner.GetValues(values);
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
        public override bool NextResult() => inner.NextResult();
        public override bool Read() => inner.Read();
        public override void Close() => inner.Close();
    }
}
