// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the command translates its SQL Server Compact SQL and runs it with SQLite, through Mono.Data.Sqlite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand sqlite = new SqliteCommand();

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public SqlCeConnection Connection { get; set; }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public int ExecuteNonQuery()
        {
            return ToSqlite().ExecuteNonQuery();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(ToSqlite().ExecuteReader());
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(ToSqlite().ExecuteReader(behavior));
        }

        public object ExecuteScalar()
        {
            // A bigint value that fits in Int32 comes back as an int here, while SQL Server
            // Compact returns a long for a bigint column.
            return SqlCeDataReader.AsCe(ToSqlite().ExecuteScalar());
        }

        public void Dispose()
        {
            sqlite.Dispose();
        }

        internal SqliteCommand ToSqlite()
        {
            if (Connection == null)
                throw new InvalidOperationException("The command has no Connection.");
            sqlite.Connection = Connection.Sqlite;
            sqlite.Parameters.Clear();
            sqlite.CommandText = SqliteDialect.Translate(CommandText ?? "", Parameters, sqlite.Parameters);
            return sqlite;
        }
    }
}
