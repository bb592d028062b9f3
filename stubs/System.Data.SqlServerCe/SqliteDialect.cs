// Replaces SQL Server Compact, a Windows-only engine that cannot run under Mono on Linux:
// this turns the SQL Server Compact SQL the program writes into the SQL that SQLite reads,
// where the two say things differently, and binds the parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqliteDialect
    {
        // Quoted text ('…') and quoted names ([…], "…") are set aside while the rest is rewritten.
        private const char TextMark = '\u0001';
        private const char EndMark = '\u0002';
        private const RegexOptions Sql = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        internal static string Translate(string ceSql, SqlCeParameterCollection parameters, SqliteParameterCollection bound)
        {
            List<string> quoted = new List<string>();
            StringBuilder sql = new StringBuilder();
            int ordinal = 0;
            for (int i = 0; i < ceSql.Length; i++)
            {
                char c = ceSql[i];
                if (c == '\'' || c == '[' || c == '"')
                {
                    int end = Closing(ceSql, i, c == '[' ? ']' : c);
                    sql.Append(TextMark).Append(quoted.Count).Append(EndMark);
                    quoted.Add(ceSql.Substring(i, end - i + 1));
                    i = end;
                }
                else if (c == '?')
                {
                    // '?' placeholders take the parameters in the order they were added.
                    if (ordinal >= parameters.List.Count)
                        throw new InvalidOperationException("A parameter is missing. [ Parameter ordinal = " + (ordinal + 1) + " ]");
                    string name = "@ce_p" + ordinal;
                    Bind(bound, name, parameters.List[ordinal]);
                    ordinal++;
                    sql.Append(name);
                }
                else if (c == '@')
                {
                    int end = i + 1;
                    while (end < ceSql.Length && (char.IsLetterOrDigit(ceSql[end]) || ceSql[end] == '_' || ceSql[end] == '@'))
                        end++;
                    string name = ceSql.Substring(i, end - i);
                    if (name.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase))
                    {
                        sql.Append("last_insert_rowid()");
                    }
                    else
                    {
                        // @name placeholders take the parameter of that name.
                        SqlCeParameter parameter = parameters.Find(name);
                        if (parameter == null)
                            throw new InvalidOperationException("A parameter is missing. [ Parameter name = " + name + " ]");
                        if (!bound.Contains(name))
                            Bind(bound, name, parameter);
                        sql.Append(name);
                    }
                    i = end - 1;
                }
                else
                {
                    sql.Append(c);
                }
            }
            string sqlite = Rewrite(sql.ToString());
            return Regex.Replace(sqlite, TextMark + @"(\d+)" + EndMark, m => quoted[int.Parse(m.Groups[1].Value)]);
        }

        private static string Rewrite(string sql)
        {
            const string name = @"(?:\w+|" + "\u0001" + @"\d+" + "\u0002" + ")";

            // INTEGER IDENTITY(1,1) PRIMARY KEY: SQLite's autoincrementing integer key.
            sql = Regex.Replace(sql, @"\b(?:INTEGER|INT|BIGINT)\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?",
                "INTEGER PRIMARY KEY AUTOINCREMENT", Sql);

            // Text columns compare without regard to case, as in SQL Server Compact.
            if (Regex.IsMatch(sql, @"^\s*(?:CREATE|ALTER)\s+TABLE\b", Sql))
                sql = Regex.Replace(sql, @"\b(?:N?VARCHAR|N?CHAR|N?TEXT)\b(?:\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", Sql);

            // ALTER TABLE t ADD [COLUMN] a …, b …: SQLite adds one column per statement.
            Match alter = Regex.Match(sql, @"^\s*ALTER\s+TABLE\s+(" + name + @")\s+ADD\s+(?:COLUMN\s+)?(.*?)[\s;]*$", Sql);
            if (alter.Success)
            {
                StringBuilder statements = new StringBuilder();
                foreach (string column in SplitOutsideParentheses(alter.Groups[2].Value))
                    statements.Append("ALTER TABLE ").Append(alter.Groups[1].Value).Append(" ADD COLUMN ").Append(column.Trim()).Append(";");
                sql = statements.ToString();
            }

            // SELECT TOP n / TOP (n): LIMIT n at the end of the statement.
            Match top = Regex.Match(sql, @"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s*", Sql);
            if (top.Success)
                sql = top.Groups[1].Value + sql.Substring(top.Length).TrimEnd(' ', '\t', '\r', '\n', ';')
                    + " LIMIT " + top.Groups[2].Value + top.Groups[3].Value + ";";

            // UPDATE t SET t.[col]=…: SQLite takes no table name before the columns it sets.
            Match update = Regex.Match(sql, @"^\s*UPDATE\s+" + name + @"\s+SET\s", Sql);
            if (update.Success)
            {
                Match where = Regex.Match(sql.Substring(update.Length), @"\bWHERE\b", Sql);
                int end = update.Length + (where.Success ? where.Index : sql.Length - update.Length);
                string set = Regex.Replace(sql.Substring(update.Length, end - update.Length),
                    @"(^|,)(\s*)" + name + @"\s*\.\s*(?=" + name + @"\s*=)", "$1$2", Sql);
                sql = sql.Substring(0, update.Length) + set + sql.Substring(end);
            }
            return sql;
        }

        private static void Bind(SqliteParameterCollection bound, string name, SqlCeParameter parameter)
        {
            SqliteParameter sqlite = new SqliteParameter(name, parameter.DbType);
            sqlite.Value = parameter.Value;
            bound.Add(sqlite);
        }

        // The closing quote or bracket; a doubled one stands for itself inside.
        private static int Closing(string sql, int start, char close)
        {
            for (int i = start + 1; i < sql.Length; i++)
            {
                if (sql[i] != close)
                    continue;
                if (i + 1 < sql.Length && sql[i + 1] == close)
                    i++;
                else
                    return i;
            }
            return sql.Length - 1;
        }

        private static List<string> SplitOutsideParentheses(string list)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == '(') depth++;
                else if (list[i] == ')') depth--;
                else if (list[i] == ',' && depth == 0)
                {
                    parts.Add(list.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(list.Substring(start));
            return parts;
        }
    }
}
