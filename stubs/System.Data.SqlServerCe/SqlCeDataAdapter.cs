// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// Fill runs the translated query with SQLite, through Mono.Data.Sqlite's own data adapter.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataAdapter
    {
        private readonly SqlCeCommand selectCommand;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            selectCommand = new SqlCeCommand(selectCommandText, selectConnection);
        }

        public int Fill(DataTable dataTable)
        {
            using (SqliteDataAdapter sqlite = new SqliteDataAdapter(selectCommand.ToSqlite()))
            {
                return sqlite.Fill(dataTable);
            }
        }
    }
}
