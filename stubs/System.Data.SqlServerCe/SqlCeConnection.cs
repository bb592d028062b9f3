// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the connection opens the same database file with SQLite, through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public SqlCeConnection(string connectionString)
        {
            Sqlite = new SqliteConnection(SqliteConnectionString(connectionString));
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }

        // "Tables": one row a table, with its TABLE_NAME; restriction [2] is the table name.
        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return Sqlite.GetSchema(collectionName, restrictionValues);
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }

        // SQL Server Compact's "Data Source=<file>;Persist Security Info=false;password=…;" names the file;
        // the password has no counterpart in SQLite and is left out.
        internal static string DataSourceOf(string connectionString)
        {
            DbConnectionStringBuilder ce = new DbConnectionStringBuilder();
            ce.ConnectionString = connectionString;
            object file;
            if (!ce.TryGetValue("Data Source", out file) && !ce.TryGetValue("DataSource", out file))
                throw new ArgumentException("The connection string names no Data Source.");
            return file.ToString();
        }

        internal static string SqliteConnectionString(string connectionString)
        {
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = DataSourceOf(connectionString);
            sqlite.FailIfMissing = true;
            return sqlite.ConnectionString;
        }
    }
}
