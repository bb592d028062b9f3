// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the engine creates, checks, compacts and repairs the SQLite database file, through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Only DeleteCorruptedRows exists in this stub, while SQL Server Compact's RepairOption also
    /// offers RecoverCorruptedRows.
    /// </summary>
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
            // An existing file raises IOException here, where SQL Server Compact raises
            // SqlCeException.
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
            // Only the destination's Data Source is read. SQL Server Compact also applies settings
            // such as a password from this string to the new file, and this stub leaves them out.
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

        // Rebuilds the database in a new file from what can still be read, leaving out the rows of the damaged pages
        // (DeleteCorruptedRows); without a destination the rebuilt file then replaces the damaged one.
        public void Repair(string destConnectionString, RepairOption option)
        {
            // The option argument is never read; every call behaves as DeleteCorruptedRows, the
            // only value defined here.
            string file = SqlCeConnection.DataSourceOf(connectionString);
            string repaired = string.IsNullOrEmpty(destConnectionString) ? file + ".repair" : SqlCeConnection.DataSourceOf(destConnectionString);
            List<object[]> schema = new List<object[]>(Rows("SELECT type, name, sql FROM sqlite_master WHERE sql IS NOT NULL;"));
            List<string> tables = new List<string>();
            SqliteConnection.CreateFile(repaired);
            using (SqliteConnection to = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = repaired }.ConnectionString))
            {
                to.Open();
                foreach (object[] item in schema)
                {
                    if ((string)item[1] != "sqlite_sequence")
                        using (SqliteCommand command = new SqliteCommand((string)item[2], to)) command.ExecuteNonQuery();
                    if ((string)item[0] == "table") tables.Insert((string)item[1] == "sqlite_sequence" ? 0 : tables.Count, (string)item[1]);
                }
            }
            Execute("ATTACH DATABASE @p AS repaired;", repaired);
            Execute("PRAGMA repaired.synchronous = OFF;");
            foreach (string table in tables)
            {
                // the row ids are read forward, then backward, each time up to the first damaged page
                HashSet<long> ids = new HashSet<long>();
                foreach (string order in new[] { "ASC", "DESC" })
                {
                    try
                    {
                        foreach (object[] row in Rows("SELECT rowid FROM main.[" + table + "] ORDER BY rowid " + order + ";"))
                            if (!ids.Add((long)row[0])) break;
                    }
                    catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.Corrupt) { }
                }
                foreach (long id in ids)
                {
                    try { Execute("INSERT INTO repaired.[" + table + "] SELECT * FROM main.[" + table + "] WHERE rowid = @p;", id); }
                    catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.Corrupt) { }
                }
            }
            Dispose();
            sqlite = null;
            if (string.IsNullOrEmpty(destConnectionString))
            {
                File.Copy(repaired, file, true);
                File.Delete(repaired);
            }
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

        private void Execute(string sql, object value = null)
        {
            using (SqliteCommand command = new SqliteCommand(sql, Open()))
            {
                if (value != null) command.Parameters.AddWithValue("@p", value);
                command.ExecuteNonQuery();
            }
        }

        private IEnumerable<object[]> Rows(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, Open()))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    yield return row;
                }
            }
        }
    }
}
