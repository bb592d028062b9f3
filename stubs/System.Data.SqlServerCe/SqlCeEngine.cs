// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the engine creates, checks, compacts and repairs the SQLite database file, through Mono.Data.Sqlite.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        DeleteCorruptedRows
    }

    public class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;
        private SqliteConnection sqlite;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.DataSourceOf(connectionString);
            if (File.Exists(file))
                throw new IOException("The database file already exists. [ Data Source = " + file + " ]");
            SqliteConnection.CreateFile(file);
        }

        // Without a destination the file is compacted in place; with one, the compacted copy is written there.
        public void Compact(string destConnectionString)
        {
            if (string.IsNullOrEmpty(destConnectionString))
            {
                Execute("VACUUM;");
                return;
            }
            using (SqliteCommand command = new SqliteCommand("VACUUM INTO @file;", Open()))
            {
                command.Parameters.AddWithValue("@file", SqlCeConnection.DataSourceOf(destConnectionString));
                command.ExecuteNonQuery();
            }
        }

        public void Shrink()
        {
            Execute("VACUUM;");
        }

        public bool Verify()
        {
            try
            {
                using (SqliteCommand command = new SqliteCommand("PRAGMA integrity_check;", Open()))
                {
                    return "ok".Equals(command.ExecuteScalar());
                }
            }
            catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.Corrupt || e.ErrorCode == SQLiteErrorCode.NotADatabase)
            {
                return false;
            }
        }

        // Rebuilds the indexes, then rewrites the file from what can be read.
        public void Repair(string destConnectionString, RepairOption option)
        {
            Execute("REINDEX;");
            Compact(destConnectionString);
        }

        public void Dispose()
        {
            if (sqlite != null)
                sqlite.Dispose();
        }

        private SqliteConnection Open()
        {
            if (sqlite == null)
            {
                SqliteConnection connection = new SqliteConnection(SqlCeConnection.SqliteConnectionString(connectionString));
                connection.Open();
                sqlite = connection;
            }
            return sqlite;
        }

        private void Execute(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, Open()))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
