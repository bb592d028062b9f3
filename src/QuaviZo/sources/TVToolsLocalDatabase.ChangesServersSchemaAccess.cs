/*
 * Reads and maintains a local database whose engine is chosen at run time by TVT.typeDB. Each
 * public operation checks that value first: 1 hands the call to the method of the same name with a
 * CE suffix (SqlCeConnection), 2 hands it to the SQL suffix (SqlConnection), and any other value
 * runs inline OleDb code in Access/Jet SQL (DELETE *, #date# literals, COUNTER columns). The
 * operations poll JournalModif for changes made by other machines, empty journal, job and content
 * tables, add missing tables and columns, and find, register and stamp rows in Serveurs. Methods
 * that open their own connection close it in finally, and most catch exceptions, record them in
 * error or the debug log, and return a default. Timing is written to the debug log only when
 * TVT.traceDuration is set.
 */
namespace QuaviZo.sources
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.Globalization;
    using System.Windows.Forms;

    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Returns true as soon as JournalModif has at least one row written by a machine other
        /// than IDMachine, with a type other than 1 and an unlockDate later than dt. It reads only
        /// the first row and returns no details; chercheChangements returns the full rows for the
        /// same filter.
        /// </summary>
        public bool chercheChangementsBool(int IDMachine, DateTime dt)
        {
            // Unlike the other dispatchers in this class, this switch reads typeDB without an
            // explicit this; it is the same TVT member.
            switch (TVT.typeDB)
            {
                case 1:
                    return chercheChangementsBoolCE(IDMachine, dt);

                case 2:
                    return chercheChangementsBoolSQL(IDMachine, dt);

                // OleDb branch, used for every typeDB value other than 1 or 2. It uses
                // myConnectionStringRead because it only reads.
                default:
                {
                    // Stays false unless a row is read, so a failed open, a failed query or an
                    // empty result all give the same false to the caller.
                    bool flag = false;
                    OleDbConnection connection = null;
                    try
                    {
                        string commandText;
                        connection = new OleDbConnection(this.myConnectionStringRead);
                        if (connection != null)
                        {
                            connection.Open();
                            commandText = "";
                            // The filter is built as text with the machine id inlined. For
                            // IDMachine 7 the clause reads ((JournalModif.[IDMachine])<>7) AND
                            // ((JournalModif.[type])<>1) AND ((JournalModif.[unlockDate])>#...#)).
                            commandText = commandText + "SELECT DISTINCT JournalModif.[type],JournalModif.[numID] FROM JournalModif WHERE (";
                            object obj2 = commandText + "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND " + "((JournalModif.[type])<>1) AND ";
                            // The fixed yyyy-MM-dd HH:mm:ss pattern keeps the date literal the
                            // same under any current culture. Jet reads text between # signs as a
                            // date/time literal.
                            string str2 = dt.ToString("yyyy-MM-dd HH:mm:ss");
                            // string.Concat over an object array joins the four pieces in order.
                            // The result is the same as plain string concatenation.
                            commandText = string.Concat(new object[] { obj2, "((JournalModif.[unlockDate])>#", str2, "#));" });
                            OleDbCommand command = new OleDbCommand(commandText)
                            {
                                Connection = connection
                            };
                            OleDbDataReader reader = command.ExecuteReader();
                            // A single Read is enough to answer the question, so the remaining
                            // rows are never fetched.
                            if (reader.Read())
                            {
                                flag = true;
                            }
                            reader.Close();
                            reader.Dispose();
                        }
                    }
                    catch (Exception exception)
                    {
                        // The exception is only logged through AjouteDebug. Unlike the CE and SQL
                        // variants, this branch leaves the error field unchanged.
                        this.TVT.AjouteDebug("signaleChangementPourMediaItem error: " + exception.Message);
                    }
                    finally
                    {
                        // Runs whether or not the query threw. The connection is closed only if
                        // Open succeeded, and it is disposed in every case.
                        if (connection != null)
                        {
                            if (connection.State == ConnectionState.Open)
                            {
                                connection.Close();
                            }
                            connection.Dispose();
                        }
                    }
                    return flag;
                }
            }
        }

        /// <summary>
        /// Returns one changementsBase per distinct (type, numID, IDMachine) row in JournalModif
        /// that came from another machine, has a type other than 1 and was unlocked after dt. The
        /// result is null, not an empty list, when nothing matches or an error occurs, so callers
        /// must check for null.
        /// </summary>
        public List<changementsBase> chercheChangements(int IDMachine, DateTime dt)
        {
            List<changementsBase> list;
            int num;
            switch (this.TVT.typeDB)
            {
                case 1:
                    return chercheChangementsCE(IDMachine, dt);

                case 2:
                    return chercheChangementsSQL(IDMachine, dt);
            }
            // The list is created lazily on the first row read. That lazy creation is why an empty
            // result comes back as null.
            list = null;
            OleDbConnection connection = null;
            // Masking with 0x7fffffff clears the sign bit, so the start tick is a non-negative
            // millisecond count. It is compared with a second masked reading further down.
            num = Environment.TickCount & 0x7fffffff;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    commandText = "";
                    // Same filter as chercheChangementsBool, but IDMachine is also selected.
                    // DISTINCT therefore applies to the three columns together, so the same item
                    // changed by two machines yields two entries.
                    commandText = commandText + "SELECT DISTINCT JournalModif.[type],JournalModif.[numID],JournalModif.[IDMachine] FROM JournalModif WHERE (";
                    object obj2 = commandText + "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND " + "((JournalModif.[type])<>1) AND ";
                    string str2 = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    commandText = string.Concat(new object[] { obj2, "((JournalModif.[unlockDate])>#", str2, "#));" });
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    OleDbDataReader reader = command.ExecuteReader();
                    // Each row becomes a new changementsBase, appended in the order the reader
                    // returns rows; no ORDER BY is given.
                    while (reader.Read())
                    {
                        if (list == null)
                        {
                            list = new List<changementsBase>();
                        }
                        changementsBase base2 = new changementsBase();
                        // Columns are read as text and converted with myIntParse rather than cast.
                        // The provider's column types therefore do not have to match int exactly.
                        string text1 = reader["type"].ToString();
                        string text2 = reader["numID"].ToString();
                        string text3 = reader["IDMachine"].ToString();
                        base2.type = this.myIntParse(text1);
                        base2.id = this.myIntParse(text2);
                        base2.IDMachine = this.myIntParse(text3);
                        list.Add(base2);
                    }
                    // Rows already added stay in the list if an exception is thrown partway
                    // through reading. In that case the caller receives a partial list.
                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                this.TVT.AjouteDebug("signaleChangementPourMediaItem error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            // Elapsed time is the difference of the two masked tick counts. For example, a start
            // of 1000 and an end of 1250 logs 250ms. The duration is logged even when the query
            // failed.
            if (this.TVT.traceDuration)
            {
                int num2 = Environment.TickCount & 0x7fffffff;
                num = num2 - num;
                this.TVT.AjouteDebug("verifieChangementPourMediaItem: duration of SQL: " + num.ToString() + "ms");
            }
            // null when no rows matched or the open or query threw before the first row.
            return list;
        }

        /// <summary>
        /// Deletes every stored value attached to item id from the four value tables RensDate,
        /// RensNum, RensString and RensMemo. The item row itself is not touched.
        /// </summary>
        public void clearInfosID(int id)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    clearInfosIDCE(id);
                    return;

                case 2:
                    clearInfosIDSQL(id);
                    return;
            }
            // Runs through myConnectionStringRead even though it deletes rows.
            OleDbConnection connection = null;
            int num = Environment.TickCount & 0x7fffffff;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    commandText = "";
                    // Each table gets its own DELETE command on the same open connection, run one
                    // after the other. There is no transaction: if one statement throws, the
                    // earlier deletes stay and the later ones are skipped.
                    commandText = commandText + "DELETE * FROM RensDate WHERE (((RensDate.numId)=" + id.ToString() + "));";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    // ExecuteNonQuery's affected-row count is ignored, so deleting zero rows for
                    // an unknown id is not reported.
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensNum WHERE (((RensNum.numId)=" + id.ToString() + "));";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensString WHERE (((RensString.numId)=" + id.ToString() + "));";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensMemo WHERE (((RensMemo.numId)=" + id.ToString() + "));";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // The exception is logged under the clearJobs label, and the error field is not
                // set here.
                this.TVT.AjouteDebug("clearJobs error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            // Optional timing for the four deletes together, using the same masked-tick arithmetic
            // as chercheChangements.
            if (this.TVT.traceDuration)
            {
                int num2 = Environment.TickCount & 0x7fffffff;
                num = num2 - num;
                this.TVT.AjouteDebug("clearJobs: duration of SQL: " + num.ToString() + "ms");
            }
        }

        /// <summary>
        /// Empties the Jobs table completely. Like the other dispatchers, it routes typeDB 1 and 2
        /// to the CE and SQL versions first.
        /// </summary>
        public void clearJobs()
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    clearJobsCE();
                    return;

                case 2:
                    clearJobsSQL();
                    return;
            }
            OleDbConnection connection = null;
            int num = Environment.TickCount & 0x7fffffff;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    commandText = "";
                    // DELETE * FROM is Access/Jet syntax and is meant only for this OleDb branch.
                    commandText = commandText + "DELETE * FROM Jobs;";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged; the caller gets no indication that the table was not
                // emptied.
                this.TVT.AjouteDebug("clearJobs error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            if (this.TVT.traceDuration)
            {
                int num2 = Environment.TickCount & 0x7fffffff;
                num = num2 - num;
                this.TVT.AjouteDebug("clearJobs: duration of SQL: " + num.ToString() + "ms");
            }
        }

        /// <summary>
        /// Empties both Journal and JournalModif. After this, chercheChangementsBool and
        /// chercheChangements find nothing until new JournalModif rows are written.
        /// </summary>
        public void resetJournalModif()
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    resetJournalModifCE();
                    return;

                case 2:
                    resetJournalModifSQL();
                    return;
            }
            OleDbConnection connection = null;
            int num = Environment.TickCount & 0x7fffffff;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    // Journal is cleared before JournalModif on the same connection. If the first
                    // delete throws, JournalModif is left as it was.
                    commandText = "DELETE * FROM Journal;";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "DELETE * FROM JournalModif;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.TVT.AjouteDebug("resetJournalModif error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            if (this.TVT.traceDuration)
            {
                int num2 = Environment.TickCount & 0x7fffffff;
                num = num2 - num;
                this.TVT.AjouteDebug("resetJournalModif: duration of SQL: " + num.ToString() + "ms");
            }
        }

        /// <summary>
        /// Adds column fieldName to tableName only when DoesFieldExist reports that it is missing,
        /// so calling it again for an existing column does nothing. fieldType is inserted verbatim
        /// as the Access column type. For example, ("Jobs", "note", "MEMO") runs ALTER TABLE Jobs
        /// ADD COLUMN [note] MEMO;. The caller owns myConnection; it is neither opened nor closed
        /// here.
        /// </summary>
        public void createField(ref OleDbConnection myConnection, string tableName, string fieldName, string fieldType)
        {
            try
            {
                if (!this.DoesFieldExist(ref myConnection, tableName, fieldName))
                {
                    // The field name is bracketed so names containing spaces are accepted. The
                    // table name and type text are not bracketed and must already be valid Access
                    // SQL.
                    string commandText = "ALTER TABLE " + tableName + " ADD COLUMN [" + fieldName + "] " + fieldType + ";";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = myConnection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // Errors, including a missing table raised from DoesFieldExist, are stored in
                // error and logged instead of being thrown to the caller.
                this.error = exception.Message;
                this.TVT.AjouteDebug(this.error);
            }
        }

        /// <summary>
        /// Creates tableName with one auto-numbered primary-key column named indexName, if
        /// DoesTableExist does not find the table. For example, ("Jobs", "compteur") runs CREATE
        /// TABLE Jobs ([compteur] COUNTER CONSTRAINT ndxcompteur PRIMARY KEY);. This method has no
        /// try/catch, so schema or SQL errors propagate to the caller. Other columns are expected
        /// to be added afterwards with createField.
        /// </summary>
        public void createTable(ref OleDbConnection myConnection, string tableName, string indexName)
        {
            if (!this.DoesTableExist(ref myConnection, tableName))
            {
                // The constraint name is derived as ndx plus indexName. Two tables created with
                // the same indexName would therefore request the same constraint name.
                string commandText = "CREATE TABLE " + tableName + " ([" + indexName + "] COUNTER CONSTRAINT ndx" + indexName + " PRIMARY KEY);";
                OleDbCommand command = new OleDbCommand(commandText)
                {
                    Connection = myConnection
                };
                command.ExecuteNonQuery();
                command.Dispose();
            }
        }

        /// <summary>
        /// Decides whether a column exists by fetching at most one row with SELECT TOP 1 * and
        /// looking for fldName among the columns the adapter builds. The column list is filled from
        /// the result schema, so an empty table still gives the right answer. A missing table makes
        /// Fill throw, and that exception is not caught here.
        /// </summary>
        public bool DoesFieldExist(ref OleDbConnection myConnection, string tblName, string fldName)
        {
            bool flag = false;
            System.Data.DataTable dataTable = new System.Data.DataTable();
            string selectCommandText = "Select TOP 1 * from " + tblName;
            // OleDbDataAdapter.Fill opens a closed connection itself and closes it again
            // afterwards. An already open connection is left open.
            new OleDbDataAdapter(selectCommandText, myConnection).Fill(dataTable);
            // IndexOf returns -1 when no column of that name is present. Any other value means the
            // column exists.
            int num = dataTable.Columns.IndexOf(fldName);
            if (num == -1)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            dataTable.Dispose();
            return flag;
        }

        /// <summary>
        /// Checks the provider's Tables schema collection, restricted by table name: the third
        /// restriction slot is the table name, and the catalog and schema slots are left
        /// unrestricted. GetSchema needs an open connection, so the caller must open myConnection
        /// before calling createTable or this method.
        /// </summary>
        public bool DoesTableExist(ref OleDbConnection myConnection, string tblName)
        {
            bool flag = false;
            System.Data.DataTable schema = myConnection.GetSchema("Tables", new string[] { null, null, tblName });
            // Any matching schema row counts as existing, whatever table type the provider reports
            // for it.
            if (schema.Rows.Count == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            schema.Dispose();
            return flag;
        }

        /// <summary>
        /// Looks up the Serveurs row whose Company equals company and whose key1 equals key, and
        /// returns its compteur (0 when there is no match). On a match it sets problem from the
        /// Problem column, and stamps Last Connexion with the current time and URL with myDatas.
        /// The stamp text is returned through dts. message accumulates a readable trace of every
        /// comparison; the caller's existing text is kept and appended to.
        /// </summary>
        public int findServeur(string key, string company, string myDatas, string url, ref string dts, ref int problem, ref string message)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    return findServeurCE(key, company, myDatas, url, ref dts, ref problem, ref message);

                case 2:
                    return findServeurSQL(key, company, myDatas, url, ref dts, ref problem, ref message);
            }
            // num is the return value. It stays 0 unless a row with the same company and key is
            // found and its compteur parses.
            int num = 0;
            // dts is cleared up front, so it stays empty whenever no row is stamped.
            dts = "";
            OleDbConnection connection = null;
            try
            {
                string cmdText;
                // Serveurs is accessed through myConnectionString, the connection that is also
                // used for writes.
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    cmdText = "SELECT * FROM Serveurs;";
                    OleDbCommand command;
                    OleDbDataReader reader;
                    string text1 = "";
                    string text2 = "";
                    bool flag = false;
                    string s = "";
                    // url only decides whether this first scan runs. Its value is never compared
                    // or stored; the URL column is filled from myDatas.
                    if (url != "")
                    {
                        command = new OleDbCommand(cmdText);
                        command.Connection = connection;
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            text2 = reader["Company"].ToString();
                            string text3 = reader["compteur"].ToString();
                            // Several rows can share a company name. Rows whose key1 differs are
                            // passed over with a note in message, and the scan continues to the
                            // next row.
                            if (company == text2)
                            {
                                text1 = reader["key1"].ToString();
                                message = message + "company Trouvée! company_url=" + company + " sKey=" + text1 + " key=" + key + "\r\n";
                                if (text1 == key)
                                {
                                    message = message + "même key!!\r\n";
                                    flag = true;
                                    num = 0;
                                    // If myIntParse throws on the compteur text, num stays 0. The
                                    // row then still counts as found, but no stamp is written.
                                    try
                                    {
                                        num = this.myIntParse(text3);
                                    }
                                    catch
                                    {
                                    }
                                    // Problem is copied into the ref parameter only if it parses
                                    // as an int; otherwise the caller's value is kept. Either way
                                    // the loop stops at this first matching row.
                                    s = reader["Problem"].ToString();
                                    try
                                    {
                                        problem = int.Parse(s);
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                                message = message + "not the same key!\r\n";
                            }
                        }
                        reader.Close();
                        reader.Dispose();
                    }
                    // Runs when the first scan was skipped because url was empty, or when it found
                    // no matching key. This scan repeats the same search and match rules, and also
                    // logs both keys when they differ.
                    if (!flag)
                    {
                        command = new OleDbCommand(cmdText);
                        command.Connection = connection;
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            text2 = reader["Company"].ToString();
                            string text4 = reader["compteur"].ToString();
                            if (company == text2)
                            {
                                text1 = reader["key1"].ToString();
                                if (text1 == key)
                                {
                                    message = message + "même key!!\r\n";
                                    flag = true;
                                    num = 0;
                                    try
                                    {
                                        num = this.myIntParse(text4);
                                    }
                                    catch
                                    {
                                    }
                                    s = reader["Problem"].ToString();
                                    try
                                    {
                                        problem = int.Parse(s);
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                                message = message + "not the same key!\r\n";
                                message = message + "sKey=" + text1 + " key=" + key + "\r\n";
                            }
                        }
                        reader.Close();
                        reader.Dispose();
                    }
                    // A non-zero num means a matching row was found and its compteur parsed, so
                    // that row is updated.
                    if (num != 0)
                    {
                        DateTime now = DateTime.Now;
                        // The date part is formatted dd/MM/yyyy with the fr-FR culture. The time
                        // part comes from ToShortTimeString, which follows the thread's current
                        // culture instead. findServeur1 later compares Last Connexion with a given
                        // string exactly, so this exact text is what such a comparison must
                        // reproduce.
                        CultureInfo provider = new CultureInfo("fr-FR");
                        dts = now.ToString("dd/MM/yyyy", provider) + " " + now.ToShortTimeString();
                        // The timestamp is inlined as a quoted literal, while URL goes through a
                        // positional ? parameter. OleDb binds parameters by position, not by name.
                        cmdText = "UPDATE Serveurs SET Serveurs.[Last Connexion]='" + dts + "',Serveurs.[URL]=?";
                        cmdText = cmdText + " WHERE ((Serveurs.compteur)=" + num.ToString() + ");";
                        command = new OleDbCommand(cmdText);
                        command.Connection = connection;
                        // A null or empty myDatas is stored as an empty string with a declared
                        // size of 255.
                        if ((myDatas == null) || (myDatas == ""))
                        {
                            command.Parameters.Add("@URL", OleDbType.Char, 0xff).Value = "";
                        }
                        else
                        {
                            // The declared parameter size is (length + 1) * 2. For a 20-character
                            // myDatas, that gives a size of 42.
                            int num2 = myDatas.Length + 1;
                            command.Parameters.Add("@URL", OleDbType.Char, num2 * 2).Value = myDatas;
                        }
                        command.ExecuteNonQuery();
                        command.Dispose();
                    }
                    else
                    {
                        message = message + "ID=0!!!\r\n";
                    }
                    // Without a key match, 0 is returned even if num had been set by an earlier
                    // step.
                    if (!flag)
                    {
                        message = message + "doit=false!!!\r\n";
                        num = 0;
                    }
                }
                else
                {
                    message = message + "myConnection is null\r\n";
                }
            }
            catch (Exception exception)
            {
                // On an exception the message goes into error and into the message trace. num
                // keeps whatever value it had when the exception occurred.
                this.error = "findServeur " + exception.Message;
                message = message + " exception: " + exception.Message;
            }
            finally
            {
                // Only closes the connection; no Dispose call follows.
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
            return num;
        }

        /// <summary>
        /// Reads the Serveurs row whose compteur is ID. It returns true only when that row's Last
        /// Connexion text equals dts exactly. dtsBase receives the stored text and name receives
        /// Company whenever the row exists, even if the texts differ.
        /// </summary>
        public bool findServeur1(int ID, string dts, ref string dtsBase, ref string name)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    return findServeur1CE(ID, dts, ref dtsBase, ref name);

                case 2:
                    return findServeur1SQL(ID, dts, ref dtsBase, ref name);
            }
            bool flag = false;
            // Cleared first so that dtsBase is empty whenever the row is not found or the query
            // fails. name, by contrast, keeps the caller's value in those cases.
            dtsBase = "";
            OleDbConnection connection = null;
            try
            {
                string cmdText;
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    cmdText = "SELECT * FROM Serveurs WHERE ((Serveurs.compteur)=" + ID.ToString() + ");";
                    OleDbCommand command = new OleDbCommand(cmdText);
                    command.Connection = connection;
                    OleDbDataReader reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        dtsBase = reader["Last Connexion"].ToString();
                        // This is an ordinal string comparison, so any difference in date or time
                        // formatting makes the result false.
                        if (dtsBase == dts)
                        {
                            flag = true;
                        }
                        name = reader["Company"].ToString();
                    }
                    else
                    {
                        // A missing row is reported only through error; the method returns false
                        // just as it does for a timestamp mismatch.
                        this.error = "findServeur1 error cannot find id=" + ID.ToString();
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.error = "findServeur1 " + exception.Message;
            }
            finally
            {
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Finds the Serveurs row whose Company equals serveurName and returns its compteur. On a
        /// match it replaces key1 with key and resets Problem to '0'. If there is no match, it
        /// inserts a new row with that company and key and returns the counter generated for it. It
        /// returns 0 if anything throws.
        /// </summary>
        public int findServeur2(string serveurName, string key)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    return findServeur2CE(serveurName, key);

                case 2:
                    return findServeur2SQL(serveurName, key);
            }
            int num = 0;
            OleDbConnection connection = null;
            try
            {
                string cmdText;
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    cmdText = "SELECT * FROM Serveurs;";
                    OleDbCommand command = new OleDbCommand(cmdText);
                    command.Connection = connection;
                    string text1 = "";
                    bool flag = false;
                    OleDbDataReader reader = command.ExecuteReader();
                    // num is overwritten for every row read, so after the loop it holds the
                    // compteur of the last row examined. It is meaningful only when flag is set,
                    // because the loop breaks on the first matching name.
                    while (reader.Read())
                    {
                        text1 = reader["Company"].ToString();
                        string text2 = reader["compteur"].ToString();
                        num = 0;
                        try
                        {
                            // An unparsable compteur leaves num at 0 for that row. A match on such
                            // a row then updates with WHERE compteur=0.
                            num = this.myIntParse(text2);
                        }
                        catch
                        {
                        }
                        if (serveurName == text1)
                        {
                            flag = true;
                            break;
                        }
                    }
                    reader.Close();
                    reader.Dispose();
                    // The reader must be closed before the next command runs on the same
                    // connection, which is why the Close and Dispose calls come first.
                    if (flag)
                    {
                        // key1 is bound through a positional parameter. Problem is always reset to
                        // the text '0', which findServeur later reads back and parses into
                        // problem.
                        cmdText = "UPDATE Serveurs SET Serveurs.[key1]=?,Serveurs.[Problem]='0'";
                        cmdText = cmdText + " WHERE ((Serveurs.compteur)=" + num.ToString() + ");";
                        command = new OleDbCommand(cmdText);
                        if ((key == null) || (key == ""))
                        {
                            command.Parameters.Add("@key1", OleDbType.Char, 0xff).Value = "";
                        }
                        else
                        {
                            // The declared parameter size is (length + 1) * 2. A 10-character key
                            // is declared with size 22.
                            int num2 = key.Length + 1;
                            command.Parameters.Add("@key1", OleDbType.Char, num2 * 2).Value = key;
                        }
                        command.Connection = connection;
                        command.ExecuteNonQuery();
                        command.Dispose();
                    }
                    else
                    {
                        // Insert path, reached when no row had the company name. num is cleared
                        // here because the loop left the last row's compteur in it.
                        num = 0;
                        cmdText = "INSERT INTO Serveurs([Company],[key1]) VALUES (";
                        object obj2 = cmdText + "?,";
                        cmdText = string.Concat(new object[] { obj2, "?", ");" });
                        command = new OleDbCommand(cmdText);
                        // Parameters are added in the order Company, then key1, because OleDb
                        // matches the two ? markers by position, not by the @ names.
                        if ((serveurName == null) || (serveurName == ""))
                        {
                            command.Parameters.Add("@Company", OleDbType.Char, 0xff).Value = "";
                        }
                        else
                        {
                            int num3 = serveurName.Length + 1;
                            command.Parameters.Add("@Company", OleDbType.Char, num3 * 2).Value = serveurName;
                        }
                        if ((key == null) || (key == ""))
                        {
                            command.Parameters.Add("@key1", OleDbType.Char, 0xff).Value = "";
                        }
                        else
                        {
                            int num4 = key.Length + 1;
                            command.Parameters.Add("@key1", OleDbType.Char, num4 * 2).Value = key;
                        }
                        command.Connection = connection;
                        command.ExecuteNonQuery();
                        command.Dispose();
                        // SELECT @@IDENTITY on the same connection returns the counter generated
                        // by the INSERT just run. That counter becomes the return value.
                        command = new OleDbCommand("SELECT @@IDENTITY;");
                        command.Connection = connection;
                        num = this.myIntParse(command.ExecuteScalar().ToString());
                        command.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                // Only error records the exception. The return value is whatever num held when the
                // exception occurred, which is 0 for a failure early in the insert path.
                this.error = "findServeur2 " + exception.Message;
            }
            finally
            {
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
            return num;
        }

        /// <summary>
        /// Wipes the content, scheduling, user, job and journal tables. It keeps only the Companies
        /// row and the mainOptions rows belonging to myCompanyID. Serveurs is not touched.
        /// </summary>
        public void resetDatabase(int myCompanyID)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    resetDatabaseCE(myCompanyID);
                    return;

                case 2:
                    resetDatabaseSQL(myCompanyID);
                    return;
            }
            OleDbConnection connection = null;
            int num = Environment.TickCount & 0x7fffffff;
            try
            {
                string commandText;
                // Uses myConnectionString, unlike clearJobs and resetJournalModif, which delete
                // through myConnectionStringRead.
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    commandText = "";
                    // The deletes run one after another on a single connection without a
                    // transaction. If any one throws, the tables before it are already empty and
                    // the tables after it keep their rows.
                    commandText = commandText + "DELETE * FROM MediaItems;";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensDate;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensNum;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensString;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM RensMemo;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM Schedules;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM ScheduleLevels;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM ScheduleGroups;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM ScheduleElements;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM ScheduleElementItems;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    // The only two filtered deletes: Companies keeps the row whose companyID
                    // equals myCompanyID, and mainOptions keeps the rows whose company_ID equals
                    // it. For myCompanyID 5, every other company's rows are removed.
                    commandText = commandText + "DELETE * FROM Companies WHERE ((Companies.companyID)<>" + myCompanyID.ToString() + ");";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM users;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM usersLog;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM usersOptions;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM mainOptions WHERE ((mainOptions.company_ID)<>" + myCompanyID.ToString() + ");";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM Journal;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM JournalModif;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                    commandText = "";
                    commandText = commandText + "DELETE * FROM Jobs;";
                    command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // The error is stored and logged, and the method returns normally. Callers cannot
                // tell from the call alone how far the reset got.
                this.error = exception.Message;
                this.TVT.AjouteDebug(this.error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            // One duration covers all the deletes, including any that were skipped after a
            // failure.
            if (this.TVT.traceDuration)
            {
                int num2 = Environment.TickCount & 0x7fffffff;
                num = num2 - num;
                this.TVT.AjouteDebug("resetDatabase: duration of SQL: " + num.ToString() + "ms");
            }
        }

        /// <summary>
        /// Sets masterLevel of the MediaItems row whose compteur matches. The level is written as a
        /// quoted text literal, so the column is filled as text. An unknown compteur updates
        /// nothing and reports nothing.
        /// </summary>
        public void updateMILElt(int compteur, int level)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    updateMILEltCE(compteur, level);
                    return;

                case 2:
                    updateMILEltSQL(compteur, level);
                    return;
            }
            OleDbConnection connection = null;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    commandText = "UPDATE MediaItems SET MediaItems.[masterLevel]='" + level.ToString() + "' WHERE ((MediaItems.[compteur])=" + compteur.ToString() + ");";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // The message is logged with the updateMILEltCE1 label and also kept in error.
                if (exception.Message != null)
                {
                    this.TVT.AjouteDebug("updateMILEltCE1 error:" + exception.Message);
                }
                this.error = exception.Message;
            }
            finally
            {
                // The connection is closed when open and is not disposed.
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Same operation as updateMILElt, applied to the masterLevel column of ScheduleLevels.
        /// </summary>
        public void updateSLLElt(int compteur, int level)
        {
            switch (this.TVT.typeDB)
            {
                case 1:
                    updateSLLEltCE(compteur, level);
                    return;

                case 2:
                    updateSLLEltSQL(compteur, level);
                    return;
            }
            OleDbConnection connection = null;
            try
            {
                string commandText;
                connection = new OleDbConnection(this.myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // The level is written as quoted text, and the row is matched by the numeric
                    // compteur.
                    commandText = "UPDATE ScheduleLevels SET ScheduleLevels.[masterLevel]='" + level.ToString() + "' WHERE ((ScheduleLevels.[compteur])=" + compteur.ToString() + ");";
                    OleDbCommand command = new OleDbCommand(commandText)
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                if (exception.Message != null)
                {
                    // This method logs under the same label as updateMILElt, so the log text alone
                    // does not show which table failed.
                    this.TVT.AjouteDebug("updateMILEltCE1 error:" + exception.Message);
                }
                this.error = exception.Message;
            }
            finally
            {
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// SQL Server Compact version of chercheChangementsBool: same filter, same first-row test
        /// and same false on error, and it also sets error.
        /// </summary>
        public bool chercheChangementsBoolCE(int IDMachine, DateTime dt)
        {
            bool flag = false;
            SqlCeConnection connection = null;
            try
            {
                connection = new SqlCeConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    // The date is sent as a quoted 'yyyy-MM-dd HH:mm:ss' string instead of a
                    // #date# literal. The engine converts the string when comparing it with
                    // unlockDate.
                    string str2 = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    string commandText = "SELECT DISTINCT JournalModif.[type],JournalModif.[numID] FROM JournalModif WHERE (";
                    // The machine id is inlined as text, as in the OleDb branch.
                    commandText = commandText + "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND " + "((JournalModif.[type])<>1) AND ";
                    commandText = commandText + "((JournalModif.[unlockDate])>'" + str2 + "'));";
                    SqlCeCommand command = new SqlCeCommand(commandText)
                    {
                        Connection = connection
                    };
                    SqlCeDataReader reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        flag = true;
                    }
                    reader.Close();
                    reader.Dispose();
                    // The command is disposed here as well as the reader, unlike the OleDb branch.
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
                this.TVT.AjouteDebug("chercheChangementsBoolCE error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            return flag;
        }

        /// <summary>
        /// SQL Server version of chercheChangementsBool. It passes the machine id and date as typed
        /// parameters instead of inlining them, and reports errors through AjouteDebugSQL.
        /// </summary>
        public bool chercheChangementsBoolSQL(int IDMachine, DateTime dt)
        {
            bool flag = false;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    string commandText = "SELECT DISTINCT JournalModif.[type],JournalModif.[numID] FROM JournalModif WHERE (";
                    commandText = commandText + "((JournalModif.[IDMachine])<>@IDMachine) AND ((JournalModif.[type])<>1) AND ";
                    commandText = commandText + "((JournalModif.[unlockDate])>@maDate));";
                    SqlCommand command = new SqlCommand(commandText)
                    {
                        Connection = connection
                    };
                    // Both values are typed: @IDMachine as Int, and @maDate as DateTime so that dt
                    // is compared without going through text. SqlClient binds these by name.
                    command.Parameters.Add("@IDMachine", SqlDbType.Int).Value = IDMachine;
                    command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                    SqlDataReader reader = command.ExecuteReader();
                    // As in the other variants, one row is enough to return true.
                    if (reader.Read())
                    {
                        flag = true;
                    }
                    reader.Close();
                    reader.Dispose();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
                this.AjouteDebugSQL("chercheChangementsBoolSQL error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            return flag;
        }

        /// <summary>
        /// SQL Server Compact version of chercheChangements. It builds the list the same way,
        /// returns null when nothing is found or on error, and logs a duration when
        /// TVT.traceDuration is set.
        /// </summary>
        public List<changementsBase> chercheChangementsCE(int IDMachine, DateTime dt)
        {
            List<changementsBase> list = null;
            SqlCeConnection connection = null;
            int num = Environment.TickCount & 0x7fffffff;
            try
            {
                connection = new SqlCeConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    string str2 = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    string commandText = "SELECT DISTINCT JournalModif.[type],JournalModif.[numID],JournalModif.[IDMachine] FROM JournalModif WHERE (";
                    // IDMachine is inlined and the date is quoted as text, matching
                    // chercheChangementsBoolCE.
                    commandText = commandText + "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND " + "((JournalModif.[type])<>1) AND ";
                    commandText = commandText + "((JournalModif.[unlockDate])>'" + str2 + "'));";
                    SqlCeCommand command = new SqlCeCommand(commandText)
                    {
                        Connection = connection
                    };
                    SqlCeDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        if (list == null)
                        {
                            list = new List<changementsBase>();
                        }
                        changementsBase base2 = new changementsBase();
                        // Fields are parsed from the column text with myIntParse, in the same
                        // order as the OleDb branch: type, numID, IDMachine.
                        base2.type = this.myIntParse(reader["type"].ToString());
                        base2.id = this.myIntParse(reader["numID"].ToString());
                        base2.IDMachine = this.myIntParse(reader["IDMachine"].ToString());
                        list.Add(base2);
                    }
                    reader.Close();
                    reader.Dispose();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                // Rows read before the exception stay in the list that is returned. error and the
                // debug log receive the message.
                this.error = exception.Message;
                this.TVT.AjouteDebug("chercheChangementsCE error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            if (this.TVT.traceDuration)
            {
                // The end tick is masked the same way as the start tick before subtracting, so the
                // elapsed milliseconds come from two values in the same range.
                num = (Environment.TickCount & 0x7fffffff) - num;
                this.TVT.AjouteDebug("chercheChangements: duration of SQL: " + num.ToString() + "ms");
            }
            return list;
        }

        public List<changementsBase> chercheChangementsSQL(int IDMachine, DateTime dt)
        {
            List<changementsBase> list = null;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(this.myConnectionStringRead);
                if (connection != null)
                {
                    connection.Open();
                    string commandText = "SELECT DISTINCT JournalModif.[type],JournalModif.[numID],JournalModif.[IDMachine] FROM JournalModif WHERE (";
                    commandText = commandText + "((JournalModif.[IDMachine])<>@IDMachine) AND ((JournalModif.[type])<>1) AND ";
                    commandText = commandText + "((JournalModif.[unlockDate])>@maDate));";
                    SqlCommand command = new SqlCommand(commandText)
                    {
                        Connection = connection
                    };
                    // Int and DateTime parameter types mean neither value passes through
                    // culture-dependent text formatting.
                    command.Parameters.Add("@IDMachine", SqlDbType.Int).Value = IDMachine;
                    command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        if (list == null)
                        {
                            list = new List<changementsBase>();
                        }
                        changementsBase base2 = new changementsBase();
                        // Each row is converted through its column text, so an int column and a
                        // text column holding the same number give the same value.
                        base2.type = this.myIntParse(reader["type"].ToString());
                        base2.id = this.myIntParse(reader["numID"].ToString());
                        base2.IDMachine = this.myIntParse(reader["IDMachine"].ToString());
                        list.Add(base2);
                    }
                    reader.Close();
                    reader.Dispose();
                    command.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
                this.AjouteDebugSQL("chercheChangementsSQL error: " + exception.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            // Same contract as the other list variants: null when nothing matched, otherwise the
            // rows in reader order.
            return list;
        }
    }
}
