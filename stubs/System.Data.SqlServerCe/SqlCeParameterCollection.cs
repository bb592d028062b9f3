// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// the parameters are kept in the order they are added and handed on to SQLite when the command runs.
using System;
using System.Collections.Generic;
using System.Data;

namespace System.Data.SqlServerCe
{
    public class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, DbType dbType)
        {
            ParameterName = parameterName;
            DbType = dbType;
        }

        public string ParameterName { get; }

        internal DbType DbType { get; }

        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> List = new List<SqlCeParameter>();

        public SqlCeParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, DbTypeOf(sqlDbType));
            List.Add(parameter);
            return parameter;
        }

        // SQLite has no column sizes: the size is not kept.
        public SqlCeParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            return Add(parameterName, sqlDbType);
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, DbType.Object);
            parameter.Value = value;
            List.Add(parameter);
            return parameter;
        }

        internal SqlCeParameter Find(string name)
        {
            string bare = name.TrimStart('@');
            return List.Find(p => p.ParameterName != null && string.Equals(p.ParameterName.TrimStart('@'), bare, StringComparison.OrdinalIgnoreCase));
        }

        // The value is stored as the declared type asks, as SQL Server Compact converts it.
        private static DbType DbTypeOf(SqlDbType sqlDbType)
        {
            switch (sqlDbType)
            {
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.NVarChar:
                case SqlDbType.Text: return DbType.String;
                default: return DbType.Object;
            }
        }
    }
}
