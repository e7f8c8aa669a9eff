/*
 * Runs SQL text and stored procedures through a replaceable ADO.NET provider. Every public method
 * opens its own connection with Open, builds a command with Command, executes it, and disposes the
 * connection and command before returning. Queries come back as a DataSet with one DataTable per
 * result set, while writes return the affected-row count as text. Factory and ConnectionString are
 * static, so all instances share them, and a replacement must be assigned before the first call
 * that should use it.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Extensions.Configuration;

namespace AuthSystem
{
    /// <summary>
    /// Runs SQL against the application's database, one connection per call.
    /// </summary>
    public class DbManager
    {
        /// <summary>The provider that makes connections, commands and parameters.</summary>
        public static DbProviderFactory Factory { get; set; } = System.Data.SqlClient.SqlClientFactory.Instance;

        /// <summary>ConnectionStrings:DefaultConnection of appsettings.json in the app's folder.</summary>
        public static string ConnectionString { get; set; } = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .Build()
            .GetConnectionString("DefaultConnection");

        public DataSet SelectDb(string sql)
        {
            return Select(sql, CommandType.Text);
        }

        public DataSet SelectDb_SP(string name, params IDataParameter[] parameters)
        {
            return Select(name, CommandType.StoredProcedure, parameters);
        }

        /// <summary>Runs an INSERT, UPDATE or DELETE and returns the count of rows affected, as text.</summary>
        public string AUIDB_WithParam(string sql, params IDataParameter[] parameters)
        {
            using DbConnection connection = Open();
            using DbCommand command = Command(connection, sql, CommandType.Text, parameters);
            // For example, three updated rows give "3", and a statement that reports no row count
            // gives "-1".
            return command.ExecuteNonQuery().ToString();
        }

        DataSet Select(string text, CommandType type, params IDataParameter[] parameters)
        {
            using DbConnection connection = Open();
            using DbCommand command = Command(connection, text, type, parameters);
            using DbDataReader reader = command.ExecuteReader();
            DataSet result = new DataSet();
            // DataTable.Load consumes the current result set, moves to the next one and closes the
            // reader after the last. The loop therefore adds one table per result set: a procedure
            // ending in two SELECTs yields Tables[0] and Tables[1].
            while (!reader.IsClosed)
            {
                DataTable table = new DataTable();
                table.Load(reader);
                result.Tables.Add(table);
            }
            return result;
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it, as the public methods
        /// do with using.
        /// </summary>
        static DbConnection Open()
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            return connection;
        }

        static DbCommand Command(DbConnection connection, string text, CommandType type, IDataParameter[] parameters)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = text;
            command.CommandType = type;
            foreach (IDataParameter given in parameters)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = given.ParameterName;
                // A C# null becomes DBNull.Value, so it is sent as SQL NULL. Only the name and
                // value are copied from the caller's parameter.
                parameter.Value = given.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
