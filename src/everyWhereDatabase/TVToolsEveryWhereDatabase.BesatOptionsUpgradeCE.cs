/*
 * Reads and writes application data against SQL Server Compact through the SqlCe types and against
 * SQL Server through the SqlClient types, both using the shared myConnectionString.
 * chargeOptionsCE and chargeOptionsSQL set the shared field ok to 1 when they find an options row.
 * The Besat, Computers, Companies, PPCCommands and MasterDBVersions methods return early unless ok
 * equals 1, so an options load has to succeed first. Every method that opens its own connection
 * closes it in a finally block and reports failures through the errorT reference or the debug log
 * instead of throwing. updateDatabaseDefinitionCE works on a connection the caller has already
 * opened: it records schema version 8 and then adds missing tables and columns through
 * createTableCE and createFieldCE. PPCCommand state and master version counters are stored in SQL
 * Server with MERGE upserts, and the command's extra state is stored as XML.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using QuaviZo.sources;

namespace everyWhereDatabase
{

    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Builds the Besat list for one idSEI in two passes, merged with the rows stored under
        /// idSEI 0, which act as defaults for idMEI values the first pass did not return. Example:
        /// idSEI 5 has a row (idMEI 3, P 2, R 1), and idSEI 0 has rows (idMEI 3, P 10) and (idMEI
        /// 4, P 7). With ids {3,4}, the result is (3, P 2, R 1) and (4, P 7, R 7). The method
        /// returns null when ok is not 1. On an exception it sets errorT and returns whatever it
        /// has collected so far.
        /// </summary>
        public List<besatResult> chercheBesatInfosFullCE(int idSEI, List<int> ids, ref string errorT)
        {
            SqlCeConnection myConnection = null;
            // The list is created only after this check, so callers must handle null here as well
            // as an empty list.
            if (ok != 1)
                return null;
            List<besatResult> besat = new List<besatResult>();
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommand = "";
                    // The first pass reads only the rows that belong to the requested idSEI. These
                    // rows win over the defaults read later.
                    myCommand = "SELECT * FROM Besat WHERE ((Besat.idSEI)=" + idSEI.ToString() + ");";
                    SqlCeCommand cmd = new SqlCeCommand(myCommand);
                    cmd.Connection = myConnection;
                    SqlCeDataReader reader1 = cmd.ExecuteReader();

                    while (reader1.Read())
                    {
                        besatResult res = new besatResult();
                        // A NULL column becomes an empty string through DBNull.ToString, so
                        // int.Parse throws. The empty catch then leaves that field as the new
                        // besatResult had it.
                        string st = reader1["nbreP"].ToString();
                        try
                        {
                            res.nbreP = int.Parse(st);
                        }
                        catch
                        {
                        }
                        st = reader1["nbreR"].ToString();
                        try
                        {
                            res.nbreR = int.Parse(st);
                        }
                        catch
                        {
                        }
                        st = reader1["idMEI"].ToString();
                        try
                        {
                            res.idME = int.Parse(st);
                        }
                        catch
                        {
                        }

                        //проверим идентификаторы
                        bool ins = false;
                        // A null or empty ids list means no filter, so every row is accepted.
                        // Otherwise a row is kept only if its idMEI appears in ids.
                        if (ids != null && ids.Count > 0)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (ids[i] == res.idME)
                                {
                                    ins = true;
                                    break;
                                }
                            }
                        }
                        else
                            ins = true;

                        if (ins)
                            besat.Add(res);
                    }
                    // The second pass reads the idSEI 0 rows. They are added only for idMEI values
                    // that are still missing from the list.
                    myCommand = "SELECT * FROM Besat WHERE ((Besat.idSEI)=0);";
                    cmd = new SqlCeCommand(myCommand);
                    cmd.Connection = myConnection;
                    reader1 = cmd.ExecuteReader();

                    while (reader1.Read())
                    {
                        besatResult res = new besatResult();
                        string st = reader1["nbreP"].ToString();
                        try
                        {
                            res.nbreP = int.Parse(st);
                            // Default rows take nbreR from nbreP, because the nbreR column is not
                            // read in this pass. If nbreP fails to parse, neither field is set.
                            res.nbreR = res.nbreP;
                        }
                        catch
                        {
                        }
                       
                        st = reader1["idMEI"].ToString();
                        try
                        {
                            res.idME = int.Parse(st);
                        }
                        catch
                        {
                        }

                        //проверим идентификаторы
                        bool ins = false;
                        if (ids != null && ids.Count > 0)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (ids[i] == res.idME)
                                {
                                    ins = true;
                                    break;
                                }
                            }
                        }
                        else
                            ins = true;

                        if (ins)
                        {
                            bool ins2 = true;

                            // This check skips a default whose idME is already in the list. That
                            // covers a row from the first pass and also an earlier idSEI 0 row
                            // with the same idMEI, so the first default seen wins.
                            if (besat.Count > 0)
                            {
                                for(int j=0;j< besat.Count; j++)
                                {
                                    if(besat[j].idME==res.idME)
                                    {
                                        ins2 = false;
                                        break;
                                    }
                                }
                            }

                            if (ins2)
                                besat.Add(res);
                        }
                    }


                    reader1.Close();
                    reader1.Dispose();
                }
                return besat;
            }
            catch (System.Exception e)
            {
                errorT = e.Message;
                return besat;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }

        }
        /// <summary>
        /// Finds the Computers rows whose Level matches scheduleLevel. It returns the counterID of
        /// the first row and writes that row's PCName into name. nbre is incremented once per
        /// matching row without being reset, so a caller passing 0 gets the row count: three
        /// matches give 3. The method returns 0 when ok is not 1, when nothing matches, or when
        /// counterID fails to parse.
        /// </summary>
        public int chercheDiffuseurForCurrentScheduleLevelCE(int scheduleLevel, ref string name, ref int nbre, ref string errorT)
        {
            SqlCeConnection myConnection = null;
            if (ok != 1)
                return 0;
            int ccID = 0;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The level is compared as a quoted text literal, not as a number.
                    string myCommand = "SELECT * FROM Computers WHERE ((Computers.Level)='" + scheduleLevel.ToString() + "');";
                    SqlCeCommand cmd = new SqlCeCommand(myCommand);
                    cmd.Connection = myConnection;
                    SqlCeDataReader reader1 = cmd.ExecuteReader();

                    bool first = true;

                    while (reader1.Read())
                    {
                        // Only the first row read provides the ID and the name. Later rows only
                        // add to the count.
                        if (first)
                        {
                            first = false;
                            try
                            {
                                ccID = myIntParse(reader1["counterID"].ToString());
                            }
                            catch(System.Exception e1)
                            {
                                // A parse failure records the message but does not stop the loop.
                                // name is still set and the counting continues.
                                errorT = "chercheDiffuseurForCurrentScheduleLevelCE: error in Parse " + e1.Message;
                            }
                            name = reader1["PCName"].ToString();
                        }

                        nbre++;
                    }
                    reader1.Close();
                    reader1.Dispose();
                }
                return ccID;
            }
            catch (System.Exception e)
            {
                errorT = "chercheDiffuseurForCurrentScheduleLevelCE " + e.Message;
                return ccID;
            }
            finally
            {
                if (myConnection != null && myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }
            }
        }
        /// <summary>
        /// Loads the mainOptions row for one company into a new TVTOptionsEVW. The columns are
        /// named bufSX1..bufSXn and bufVX1..bufVXn, where n is tvto.optionsNumber. errorT is
        /// cleared on entry, so a non-null errorT after the call means this call failed. On failure
        /// the method still returns the object, possibly only partly filled.
        /// </summary>
        public TVTOptionsEVW chargeOptionsCE(int company_ID, ref string errorT)
        {
            TVTOptionsEVW tvto = new TVTOptionsEVW();
            errorT = null;
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommand = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
                    SqlCeCommand cmd = new SqlCeCommand(myCommand);
                    cmd.Connection = myConnection;
                    // CloseConnection makes closing the reader also close the connection. That is
                    // why the finally block checks State before calling Close.
                    SqlCeDataReader reader1 = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    int fieldCount = reader1.FieldCount;
                    if (reader1.Read())
                    {
                        // A NULL column comes back as DBNull.Value rather than null. It therefore
                        // passes this check, and its ToString gives an empty string.
                        if (reader1["tvtoolsLocalDir"] != null)
                        {
                            tvto.tvtoolsLocalDir = reader1["tvtoolsLocalDir"].ToString();
                        }
                        else
                        {
                            tvto.tvtoolsLocalDir = null;
                        }
                        int i = 0;
                        for (i = 0; i < tvto.optionsNumber; i++)
                        {
                            string param = "bufSX" + (i + 1).ToString();
                            // Asking the reader for a column name that does not exist throws. The
                            // catch then sets errorT, and the fields filled so far remain in tvto.
                            if (reader1[param] != null)
                            {
                                tvto.bufSX[i] = reader1[param].ToString();
                            }
                            else
                            {
                                tvto.bufSX[i] = null;
                            }
                            param = "bufVX" + (i + 1).ToString();
                            if (reader1[param] != null)
                            {
                                string st = reader1[param].ToString();
                                tvto.bufVX[i] = myIntParse(st);
                            }
                            else
                            {
                                tvto.bufVX[i] = 0;
                            }

                        }
                        // ok is set only when a row was found, which allows the methods guarded on
                        // ok to run. A missing company row leaves ok unchanged.
                        ok = 1;
                    }
                    reader1.Close();
                    reader1.Dispose();
                }
                return tvto;
            }
            catch (System.Exception e)
            {
                errorT = e.Message;
                return tvto;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }

        }
        /// <summary>
        /// Writes tvtoolsLocalDir and each bufSX/bufVX pair back to the company's mainOptions row.
        /// An UPDATE that matches no row changes nothing and does not insert one. errorT is cleared
        /// on entry and set only on failure.
        /// </summary>
        public void sauveOptionsCE(TVTOptionsEVW tvto, int company_ID, ref string errorT)
        {
            errorT = null;
            int i;
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommand = "UPDATE mainOptions SET ";
                    myCommand += "tvtoolsLocalDir=?,";
                    // Example with optionsNumber 2, bufVX {5,7} and company 3: "UPDATE mainOptions
                    // SET tvtoolsLocalDir=?, mainOptions.[bufSX1]=?, mainOptions.[bufVX1]='5',
                    // mainOptions.[bufSX2]=?, mainOptions.[bufVX2]='7' WHERE
                    // ((mainOptions.company_ID)=3);". The WHERE clause is added only in the last
                    // iteration, so the text depends on optionsNumber being at least 1.
                    for (i = 0; i < tvto.optionsNumber; i++)
                    {
                        myCommand += " mainOptions.[bufSX" + (i + 1).ToString() + "]=?,";
                        // bufVX values go into the text as quoted literals. Only the strings use
                        // placeholders.
                        myCommand += " mainOptions.[bufVX" + (i + 1).ToString() + "]='" + tvto.bufVX[i].ToString();
                        if (i != tvto.optionsNumber - 1)
                            myCommand += "',";
                        else
                            myCommand += "' WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
                    }
                    SqlCeCommand cmd = new SqlCeCommand(myCommand);


                    // Parameters are added in the same order as the ? placeholders:
                    // tvtoolsLocalDir first, then bufSX1..bufSXn. Any change to the SET list must
                    // keep both orders aligned.
                    cmd.Parameters.Add("@tvtoolsLocalDir", System.Data.SqlDbType.NVarChar, 50).Value = tvto.tvtoolsLocalDir;
                    for (i = 0; i < tvto.optionsNumber; i++)
                    {
                        string paramn1 = "@bufSX" + (i + 1).ToString();
                        // A null bufSX entry is stored as an empty string. A later chargeOptionsCE
                        // therefore reads back "" rather than null.
                        if (tvto.bufSX[i] == null)
                        {
                            cmd.Parameters.Add(paramn1, System.Data.SqlDbType.NVarChar, 255).Value = "";
                        }
                        else
                        {
                            cmd.Parameters.Add(paramn1, System.Data.SqlDbType.NVarChar, 255).Value = tvto.bufSX[i];
                        }
                    }

                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                return;
            }
            catch (System.Exception e)
            {
                errorT = e.Message;
                return;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }

        }
        /// <summary>
        /// Returns true when the schema query for "Tables", restricted by name in the third slot,
        /// returns at least one row. The connection must already be open.
        /// </summary>
        public bool DoesTableExistCE(ref SqlCeConnection myConnection, string tblName)
        {
            bool result = false;
            string[] aRestrictions = { null, null, tblName };
            var dtSchema = myConnection.GetSchema("Tables", aRestrictions);
            if (dtSchema.Rows.Count == 0)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            dtSchema.Dispose();
            return result;
        }
        /// <summary>
        /// Checks for a column by reading the result shape of a TOP 1 query. Fill still builds the
        /// column list when the table is empty, so the check also works on tables with no rows.
        /// </summary>
        public bool DoesFieldExistCE(ref SqlCeConnection myConnection, string tblName, string fldName)
        {
            bool result = false;

            DataTable dtSch = new DataTable();
            string GetTableSql = "Select TOP 1 * from " + tblName; // Query to get only the top 1 row
            SqlCeDataAdapter da = new SqlCeDataAdapter(GetTableSql, myConnection);
            da.Fill(dtSch);

            // IndexOf returns -1 when the table has no column with that name.
            int colIdx = dtSch.Columns.IndexOf(fldName);
            if (colIdx == -1)
            {
                result = false;
            }
            else
            {
                result = true;
            }

            dtSch.Dispose();

            return result;
        }
        /// <summary>
        /// Creates the table only if it is missing. The table starts with a single identity primary
        /// key named indexName, counting from 1 in steps of 1. Every other column is added
        /// afterwards through createFieldCE.
        /// </summary>
        public void createTableCE(ref SqlCeConnection myConnection, string tableName, string indexName)
        {
            if (!DoesTableExistCE(ref myConnection, tableName))
            {
                string myCommand = "CREATE TABLE " + tableName + " ([" + indexName + "] INTEGER IDENTITY(1,1) PRIMARY KEY);";
                SqlCeCommand cmd1 = new SqlCeCommand(myCommand);

                cmd1.Connection = myConnection;
                cmd1.ExecuteNonQuery();
                cmd1.Dispose();
            }
        }
        /// <summary>
        /// Adds a column of the given SQL type only when DoesFieldExistCE does not find it, so
        /// running it again is harmless. An error passes out unchanged to the caller, and
        /// updateDatabaseDefinitionCE handles it there.
        /// </summary>
        public void createFieldCE(ref SqlCeConnection myConnection, string tableName, string fieldName, string fieldType)
        {

            try
            {
                if (!DoesFieldExistCE(ref myConnection, tableName, fieldName))
                {
                    string myCommand = "ALTER TABLE " + tableName + " ADD COLUMN [" + fieldName + "] " + fieldType + ";";
                    SqlCeCommand cmd1 = new SqlCeCommand(myCommand);

                    cmd1.Connection = myConnection;
                    cmd1.ExecuteNonQuery();
                    cmd1.Dispose();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Brings the Compact schema up to version 8 on a connection the caller has already opened.
        /// The version row is written before the schema changes. If a change then fails, errorT is
        /// set and the stored version is put back, so the next run tries again. Example: stored 6
        /// becomes 8, an ALTER fails, and the version returns to 6. A stored version of 8 or higher
        /// skips all schema work.
        /// </summary>
        public void updateDatabaseDefinitionCE(ref SqlCeConnection myConnection, ref string errorT)
        {
            string myCommand = "SELECT * FROM databaseVersion;";
            SqlCeCommand cmd1 = new SqlCeCommand(myCommand);
            cmd1.Connection = myConnection;

            int version = 8;
            int oldVersion = 0;
            int changes = 0;

            SqlCeDataReader reader1 = cmd1.ExecuteReader();
            if (reader1.Read())
            {
                string myString = reader1["version"].ToString();

                // The stored version is read from the second column by position and is left at 0
                // when that column is NULL.
                if (!reader1.IsDBNull(1))
                {
                    oldVersion = reader1.GetInt32(1);
                }

                if (oldVersion < version)
                {
                    myCommand = "UPDATE databaseVersion SET databaseVersion.[version]=" + version.ToString() + ";";
                    cmd1 = new SqlCeCommand(myCommand);
                    cmd1.Connection = myConnection;
                    cmd1.ExecuteNonQuery();
                    cmd1.Dispose();
                    changes = 1;
                }
            }
            else
            {
                // When databaseVersion has no row, one is inserted, and oldVersion stays 0. A
                // failed upgrade then writes 0 back to that row.
                myCommand = "INSERT INTO databaseVersion([version]) VALUES (";
                myCommand += "'" + version.ToString() + "');";
                cmd1 = new SqlCeCommand(myCommand);
                cmd1.Connection = myConnection;
                cmd1.ExecuteNonQuery();
                cmd1.Dispose();
                changes = 1;
            }

            // All tables and columns are checked for existence first, so repeating this block
            // after a partial failure only adds what is still missing.
            if (changes == 1)
            {
                try
                {
                // Each table is created before its columns, because createFieldCE queries the
                // table to see which columns it already has.
                createTableCE(ref myConnection, "Customers", "compteur");

                createFieldCE(ref myConnection, "Customers", "Title", "INT");
                createFieldCE(ref myConnection, "Customers", "FirstName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "LastName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "Address1", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "Address2", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "Town", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "ZIP", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "State", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "Country", "INT");
                createFieldCE(ref myConnection, "Customers", "Language", "INT");
                createFieldCE(ref myConnection, "Customers", "Location", "INT");
                createFieldCE(ref myConnection, "Customers", "Tariff", "INT");
                createFieldCE(ref myConnection, "Customers", "Status", "INT");
                createFieldCE(ref myConnection, "Customers", "PIN", "NVARCHAR(255)");

                createFieldCE(ref myConnection, "Customers", "RightStart", "DATETIME");
                createFieldCE(ref myConnection, "Customers", "RightEnd", "DATETIME");
                createFieldCE(ref myConnection, "Customers", "LocationName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "TariffName", "NVARCHAR(255)");

                createFieldCE(ref myConnection, "Customers", "customerGroup", "INT");
                createFieldCE(ref myConnection, "Customers", "customerGroupName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "company", "INT");
                createFieldCE(ref myConnection, "Customers", "companyName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Customers", "kodiLanguage", "INT");


                createTableCE(ref myConnection, "MediasI", "compteur");

                createFieldCE(ref myConnection, "MediasI", "idTVT", "INT");
                createFieldCE(ref myConnection, "MediasI", "Title", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "MediasI", "filename", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "MediasI", "startD", "DATETIME");
                createFieldCE(ref myConnection, "MediasI", "endD", "DATETIME");
                createFieldCE(ref myConnection, "MediasI", "maxCount", "INT");
                createFieldCE(ref myConnection, "MediasI", "param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MediasI", "param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MediasI", "param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MediasI", "param4", "NVARCHAR(4000)");

                createTableCE(ref myConnection, "subMediasI", "compteur");

                createFieldCE(ref myConnection, "subMediasI", "idMediasI", "INT");
                createFieldCE(ref myConnection, "subMediasI", "idComputer", "INT");
                createFieldCE(ref myConnection, "subMediasI", "startD", "DATETIME");
                createFieldCE(ref myConnection, "subMediasI", "endD", "DATETIME");
                createFieldCE(ref myConnection, "subMediasI", "maxCount", "INT");
                createFieldCE(ref myConnection, "subMediasI", "curCount", "INT");
                createFieldCE(ref myConnection, "subMediasI", "param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "subMediasI", "param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "subMediasI", "param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "subMediasI", "param4", "NVARCHAR(4000)");


                // These Besat columns are the ones chercheBesatInfosFullCE reads, and idSEI 0 rows
                // serve as its defaults.
                createTableCE(ref myConnection, "Besat", "compteur");

                createFieldCE(ref myConnection, "Besat", "idMEI", "INT");
                createFieldCE(ref myConnection, "Besat", "idSEI", "INT");
                createFieldCE(ref myConnection, "Besat", "nbreP", "INT");
                createFieldCE(ref myConnection, "Besat", "nbreR", "INT");


                createTableCE(ref myConnection, "BesatLogs", "compteur");

                createFieldCE(ref myConnection, "BesatLogs", "idMEI", "INT");
                createFieldCE(ref myConnection, "BesatLogs", "idSEI", "INT");
                createFieldCE(ref myConnection, "BesatLogs", "dateDiff", "DATETIME");             // время
                createFieldCE(ref myConnection, "BesatLogs", "mode", "INT");
                }
                catch (System.Exception e)
                {
                    errorT = e.Message;
                    // Restores the version read before the upgrade, so the next call sees
                    // oldVersion below 8 and runs the table and column steps again.
                    cmd1 = new SqlCeCommand("UPDATE databaseVersion SET databaseVersion.[version]=" + oldVersion.ToString() + ";");
                    cmd1.Connection = myConnection;
                    cmd1.ExecuteNonQuery();
                    cmd1.Dispose();
                }

            }
        }

        /// <summary>
        /// Appends one line, made of the local time in current-culture format, a colon and the
        /// message, to debugFilename, creating the file if needed. Every exception is swallowed, so
        /// logging never disturbs the caller.
        /// </summary>
        public void AjouteDebug(string mes)
        {
            try
            {
                StreamWriter sw;
                if (File.Exists(debugFilename))
                    sw = File.AppendText(debugFilename);
                else
                    sw = File.CreateText(debugFilename);
                sw.WriteLine(DateTime.Now.ToString() + ":" + mes);
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            catch { }
        }
        /// <summary>
        /// Error path of the SQL Server methods. It writes to the same debug file as AjouteDebug.
        /// </summary>
        public void AjouteDebugSQL(string mess)
        {
            AjouteDebug(mess);
        }
        /// <summary>
        /// SQL Server counterpart of chargeOptionsCE. It reads the first mainOptions row, with no
        /// company filter, into this instance's own bufSX and bufVX arrays. When a row is found it
        /// returns true and sets the field ok to 1. Errors go to the debug log, and the caller
        /// receives only a generic message.
        /// </summary>
        public bool chargeOptionsSQL(ref string errorT)
        {
            SqlConnection myConnection = null;
            // This local ok hides the field of the same name. The field is reached through
            // this.ok.
            bool ok = false;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommand = "SELECT * FROM mainOptions;";
                    SqlCommand cmd = new SqlCommand(myCommand);
                    cmd.Connection = myConnection;
                    SqlDataReader reader1 = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    int fieldCount = reader1.FieldCount;
                    if (reader1.Read())
                    {
                        int i = 0;
                        for (i = 0; i < optionsNumber; i++)
                        {
                            string param = "bufSX" + (i + 1).ToString();
                            // There is no else branch, so an entry skipped by this check keeps the
                            // value it held before the call.
                            if (reader1[param] != null)
                            {
                                bufSX[i] = reader1[param].ToString();
                            }
                            param = "bufVX" + (i + 1).ToString();
                            if (reader1[param] != null)
                            {
                                string bufDate = reader1[param].ToString();
                                bufVX[i] = myIntParse(bufDate);
                            }

                        }
                        this.ok = 1;
                        ok = true;
                    }
                    reader1.Close();
                    reader1.Dispose();
                    cmd.Dispose();

                }
                return ok;
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("chargeOptionsSQL error=" + e.Message);
                errorT = "Database error: failed to load options";
                return ok;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Looks up the company whose Name and password both match, using parameters, and returns
        /// its companyID as a string. The result is "0" when ok is not 1, when no row matches, or
        /// on a database error, so callers must treat "0" as a failed login.
        /// </summary>
        public string ConnectSQL(string myPassword, string myCompany, ref string errorT)
        {
            string companID = "0";

            SqlConnection myConnection = null;

            if (ok != 1)
                return companID;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommand = "SELECT * FROM Companies WHERE (((Companies.Name)=@Name) AND ((Companies.password)=@password));";
                    SqlCommand cmd = new SqlCommand(myCommand);
                    cmd.Connection = myConnection;

                    cmd.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 255).Value = myCompany;
                    cmd.Parameters.Add("@password", System.Data.SqlDbType.NVarChar, 255).Value = myPassword;

                    SqlDataReader reader1 = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    if (reader1.Read())
                    {
                        companID = reader1["companyID"].ToString();

                    }
                    reader1.Close();
                    reader1.Dispose();
                    cmd.Dispose();

                }
                return companID;
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("ConnectSQL error=" + e.Message);
                // The detailed message goes only to the debug log. errorT receives a fixed text.
                errorT = "Database error: connection failed";
                return companID;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Saves a PPCCommand keyed by PPCID, inserting it or updating EndFlag and StateData.
        /// Errors are only logged, so the caller gets no signal of failure.
        /// </summary>
        public void InsertOrUpdatePPCCommand(PPCCommand ppc)
        {
            SqlConnection mySQLcn = null;
            if (ok != 1)
                return;
            // Runs before the connection opens, so whatever it changes in ppc is included in the
            // StateData written below.
            ppc.UpdateExtraState();
            try
            {
                mySQLcn = new SqlConnection(myConnectionString);

                if (mySQLcn != null)
                {
                    mySQLcn.Open();

                    using (SqlCommand upsertCmd = mySQLcn.CreateCommand())
                    {
                        // HOLDLOCK keeps the range locked for the whole MERGE. Two concurrent
                        // calls for the same PPCID therefore cannot both take the NOT MATCHED
                        // branch and insert twice. CreatedTime is written only on insert, so
                        // updates keep the original value.
                        upsertCmd.CommandText = @"
                    MERGE PPCCommands WITH (HOLDLOCK) AS target
                    USING (VALUES (@PPCID, @EndFlag, @CreatedTime, @StateData))
                    AS source (PPCID, EndFlag, CreatedTime, StateData)
                    ON target.PPCID = source.PPCID
                    WHEN MATCHED THEN
                        UPDATE SET
                            EndFlag = @EndFlag,
                            StateData = @StateData
                    WHEN NOT MATCHED THEN
                        INSERT (PPCID, EndFlag, CreatedTime, StateData)
                        VALUES (@PPCID, @EndFlag, @CreatedTime, @StateData);";

                        upsertCmd.Parameters.Add("@PPCID", SqlDbType.Int).Value = ppc.PPCID;
                        upsertCmd.Parameters.Add("@EndFlag", SqlDbType.Int).Value = ppc.EndFlag;
                        upsertCmd.Parameters.Add("@CreatedTime", SqlDbType.DateTime).Value = DateTime.UtcNow;
                        // StateData becomes DBNull when Extra is null or when SerializeToXml fails
                        // and returns null.
                        upsertCmd.Parameters.AddWithValue("@StateData", SerializeToXml(ppc.Extra) ?? (object)DBNull.Value);

                        upsertCmd.ExecuteNonQuery();
                    }
                }
                return;
            }
            catch(System.Exception e)
            {
                AjouteDebugSQL("InsertOrUpdatePPCCommand error:" + e.Message);
                return;
            }
            finally
            {
                if (mySQLcn != null)
                {
                    if (mySQLcn.State == ConnectionState.Open)
                        mySQLcn.Close();
                    mySQLcn.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the stored PPCCommand, or null when ok is not 1 or no row exists. Extra stays
        /// null when StateData is NULL. If the XML cannot be read, Extra is an empty
        /// PPCCommandExtra. Only DeviceIds, DeviceStates and DeviceMessages are copied from the
        /// deserialized object.
        /// </summary>
        public PPCCommand GetPPCCommand(int ppcId)
        {
            SqlConnection mySQLcn = null;
            if (ok != 1)
                return null;

            PPCCommand ppc = null;

            try
            {
                mySQLcn = new SqlConnection(myConnectionString);
                if (mySQLcn != null)
                {
                    mySQLcn.Open();

                    using (SqlCommand selectCmd = mySQLcn.CreateCommand())
                    {
                        selectCmd.CommandText = @"
                    SELECT EndFlag, StateData
                    FROM PPCCommands
                    WHERE PPCID = @PPCID";

                        selectCmd.Parameters.Add("@PPCID", SqlDbType.Int).Value = ppcId;

                        using (SqlDataReader reader = selectCmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                ppc = new PPCCommand();
                                ppc.PPCID = ppcId;
                                // GetInt32 throws on a NULL EndFlag. Because ppc already exists at
                                // that point, the catch returns this partly filled object rather
                                // than null.
                                ppc.EndFlag = reader.GetInt32(0);

                                if (!reader.IsDBNull(1))
                                {
                                    ppc.Extra = new PPCCommandExtra();
                                    var tmp = DeserializeFromXml<PPCCommandExtra>(reader.GetString(1));
                                    if(tmp!=null)
                                    {
                                        ppc.Extra.DeviceIds = tmp.DeviceIds;
                                        ppc.Extra.DeviceStates = tmp.DeviceStates;
                                        ppc.Extra.DeviceMessages = tmp.DeviceMessages;
                                    }
                                }
                            }
                        }
                    }
                }
                return ppc;
            }
            catch(System.Exception e)
            {
                AjouteDebugSQL("GetPPCCommand error:" + e.Message);
                return ppc;
            }
            finally
            {
                if (mySQLcn != null)
                {
                    if (mySQLcn.State == ConnectionState.Open)
                        mySQLcn.Close();
                    mySQLcn.Dispose();
                }
            }            
        }
        /// <summary>
        /// Deletes the row for ppcId. When no such row exists the DELETE affects nothing and no
        /// error is logged.
        /// </summary>
        public void DeletePPCCommand(int ppcId)
        {
            SqlConnection mySQLcn = null;
            if (ok != 1)
                return;
            try
            {
                mySQLcn = new SqlConnection(myConnectionString);

                if (mySQLcn != null)
                {
                    mySQLcn.Open();

                    using (SqlCommand deleteCmd = mySQLcn.CreateCommand())
                    {
                        deleteCmd.CommandText = "DELETE FROM PPCCommands WHERE PPCID = @PPCID";
                        deleteCmd.Parameters.Add("@PPCID", SqlDbType.Int).Value = ppcId;
                        deleteCmd.ExecuteNonQuery();
                    }
                }
                return;
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("DeletePPCCommand error: " + e.Message);
                return;
            }
            finally
            {
                if (mySQLcn != null)
                {
                    if (mySQLcn.State == ConnectionState.Open)
                        mySQLcn.Close();
                    mySQLcn.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes obj as typeof(T), the compile-time type, with XmlSerializer. Null input and
        /// any serialization error both give null, and the error is logged.
        /// </summary>
        private string SerializeToXml<T>(T obj)
        {
            if (obj == null) return null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, obj);
                    return writer.ToString();
                }
            }
            catch(System.Exception e)
            {
                AjouteDebugSQL("SerializeToXml error:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverses SerializeToXml. Null or empty text gives null, and malformed XML is logged and
        /// also gives null, so callers only need to check for null.
        /// </summary>
        private T DeserializeFromXml<T>(string xml) where T : class
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StringReader reader = new StringReader(xml))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("DeserializeFromXml error:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Stores Count and CurrentValue for versionId, inserting the row if missing.
        /// LastUpdateTime is set to the current UTC time on both the insert and the update path.
        /// Errors are only logged.
        /// </summary>
        public void InsertOrUpdateMasterDBVersion(int versionId, int count, int currentValue)
        {
            SqlConnection mySQLcn = null;
            if (ok != 1)
                return;
            try
            {
                mySQLcn = new SqlConnection(myConnectionString);

                if (mySQLcn != null)
                {
                    mySQLcn.Open();

                    using (SqlCommand upsertCmd = mySQLcn.CreateCommand())
                    {
                        upsertCmd.CommandText = @"
                        MERGE MasterDBVersions WITH (HOLDLOCK) AS target
                        USING (VALUES (@VersionId, @Count, @CurrentValue, @LastUpdateTime)) 
                        AS source (VersionId, Count, CurrentValue, LastUpdateTime)
                        ON target.VersionId = source.VersionId
                        WHEN MATCHED THEN
                            UPDATE SET 
                                Count = @Count,
                                CurrentValue = @CurrentValue,
                                LastUpdateTime = @LastUpdateTime
                        WHEN NOT MATCHED THEN
                            INSERT (VersionId, Count, CurrentValue, LastUpdateTime)
                            VALUES (@VersionId, @Count, @CurrentValue, @LastUpdateTime);";

                        upsertCmd.Parameters.Add("@VersionId", SqlDbType.Int).Value = versionId;
                        upsertCmd.Parameters.Add("@Count", SqlDbType.Int).Value = count;
                        upsertCmd.Parameters.Add("@CurrentValue", SqlDbType.Int).Value = currentValue;
                        upsertCmd.Parameters.Add("@LastUpdateTime", SqlDbType.DateTime).Value = DateTime.UtcNow;

                        upsertCmd.ExecuteNonQuery();
                    }
                }
                return;
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("InsertOrUpdateMasterDBVersion error:" + e.Message);
                return;
            }
            finally
            {
                if (mySQLcn != null)
                {
                    if (mySQLcn.State == ConnectionState.Open)
                        mySQLcn.Close();
                    mySQLcn.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a MasterDBVersion built from Count then CurrentValue, in that argument order. It
        /// returns null when ok is not 1, when no row exists or on error. Returning from inside the
        /// using blocks still disposes the reader and command, and the finally block still closes
        /// the connection.
        /// </summary>
        public MasterDBVersion GetMasterDBVersion(int versionId)
        {
            SqlConnection mySQLcn = null;
            if (ok != 1)
                return null;
            try
            {
                mySQLcn = new SqlConnection(myConnectionString);
                if (mySQLcn != null)
                {
                    mySQLcn.Open();

                    using (SqlCommand selectCmd = mySQLcn.CreateCommand())
                    {
                        selectCmd.CommandText = @"
                    SELECT Count, CurrentValue
                    FROM MasterDBVersions
                    WHERE VersionId = @VersionId";

                        selectCmd.Parameters.Add("@VersionId", SqlDbType.Int).Value = versionId;

                        using (SqlDataReader reader = selectCmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return new MasterDBVersion(reader.GetInt32(0), reader.GetInt32(1));
                            }
                        }
                    }
                }
                return null;
            }
            catch (System.Exception e)
            {
                AjouteDebugSQL("GetMasterDBVersion error:" + e.Message);
                return null;
            }
            finally
            {
                if (mySQLcn != null)
                {
                    if (mySQLcn.State == ConnectionState.Open)
                        mySQLcn.Close();
                    mySQLcn.Dispose();
                }
            }
        }
    }

}
