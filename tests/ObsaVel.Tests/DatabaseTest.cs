/*
 * Base class for the database tests. Each instance builds its own SQLite file from schema.sql,
 * gives day-relative date helpers and a generic row insert, and deletes the file when disposed.
 */
using System.Data;
using AuthSystem;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObsaVel.Tests
{
    /// <summary>Each test gets a fresh stand-in database file made from schema.sql.</summary>
    public abstract class DatabaseTest : IDisposable
    {
        readonly string path = Path.Combine(Path.GetTempPath(), "obsavel-" + Guid.NewGuid().ToString("N") + ".db");

        protected static readonly DateTime Today = DateTime.Today;

        protected static string Day(int offset) => Today.AddDays(offset).ToString("yyyy-MM-dd");

        /// <summary>
        /// Counts Sundays from one date to the other with both ends included.
        /// </summary>
        protected static int Sundays(DateTime from, DateTime to) => Enumerable.Range(0, (to - from).Days + 1).Count(d => from.AddDays(d).DayOfWeek == DayOfWeek.Sunday);

        protected DatabaseTest()
        {
            DbManager.Factory = SqlServerStandIn.SqlServerStandIn.Instance;
            DbManager.ConnectionString = "Data Source=" + path;
            // xUnit creates a new instance for every test, so each test starts from an empty
            // schema.
            SqlServerStandIn.SqlServerStandIn.RunScript(DbManager.ConnectionString, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql")));
        }

        /// <summary>Inserts one row with a parameterised INSERT; each property of values is a column.</summary>
        protected static void Insert(string table, object values)
        {
            var properties = values.GetType().GetProperties();
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", properties.Select(p => p.Name)) + ") VALUES (" + string.Join(", ", properties.Select(p => "@" + p.Name)) + ")";
            // Null property values are sent as DBNull.
            new DbManager().AUIDB_WithParam(sql, properties.Select(p => (IDataParameter)new SqliteParameter("@" + p.Name, p.GetValue(values) ?? DBNull.Value)).ToArray());
        }

        public void Dispose()
        {
            // Pooled connections can keep the file open, which can make the delete fail.
            SqliteConnection.ClearAllPools();
            File.Delete(path);
        }
    }
}
