// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the reader reads SQLite's rows, through Mono.Data.Sqlite, and gives the values the .NET types asked for.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader sqlite;

        internal SqlCeDataReader(SqliteDataReader sqlite)
        {
            this.sqlite = sqlite;
        }

        public int FieldCount
        {
            get { return sqlite.FieldCount; }
        }

        public object this[int ordinal]
        {
            get { return AsCe(sqlite.GetValue(ordinal)); }
        }

        public object this[string name]
        {
            get { return AsCe(sqlite.GetValue(sqlite.GetOrdinal(name))); }
        }

        public bool Read()
        {
            return sqlite.Read();
        }

        public bool IsDBNull(int ordinal)
        {
            return sqlite.IsDBNull(ordinal);
        }

        public int GetInt32(int ordinal)
        {
            return Convert.ToInt32(sqlite.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public string GetString(int ordinal)
        {
            return Convert.ToString(sqlite.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        // Dates are kept as 'yyyy-MM-dd HH:mm[:ss[.fff]]' text, whether the program wrote the text or a DateTime.
        public DateTime GetDateTime(int ordinal)
        {
            return Convert.ToDateTime(sqlite.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(sqlite.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public void Close()
        {
            sqlite.Close();
        }

        public void Dispose()
        {
            sqlite.Dispose();
        }

        // SQLite's integers are 64-bit; SQL Server Compact's int columns, keys and counts are Int32.
        internal static object AsCe(object value)
        {
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            return value;
        }
    }
}
