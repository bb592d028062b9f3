/*
 * Reads and writes the Computers, Companies and Customers tables of a SQL Server Compact database
 * for player PCs and their companies. Every public method first checks the shared field ok and
 * returns its empty result unless it equals 1. Otherwise each opens its own connection from
 * myConnectionString, runs one or more commands, and disposes the connection in a finally block.
 * Exceptions raised inside the try blocks are not rethrown: the message goes into the caller's
 * errorT and the method returns whatever it had built so far. Computer rows are copied into
 * TVToolsResponseComputersEVW objects by column position 0 to 16, so the three readers depend on
 * the table's column order, while sendCommandDatabaseCE decodes a '!'-separated command string and
 * maps each numeric code to SQL statements.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using System.Collections.Generic;
using QuaviZo.sources;


namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Looks up one Computers row matching both counterID and machineCode and copies it into t.
        /// It returns the row's PCName, or "" when no row matches, PCName is NULL, ok is not 1 or
        /// the query fails. t is replaced only when a row is found; otherwise the caller's object
        /// stays as it was and errorT reports the miss.
        /// </summary>
        public string findPlayerPCCE(int id, string machineCode, ref QuaviZo.sources.TVToolsResponseComputersEVW t, ref string errorT)
        {
            string ret = "";

            SqlCeConnection conn = null;

            if (ok != 1)
                return "";

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    // The id is an int, so it is formatted into the text, while machineCode goes
                    // through the ? placeholder filled by the parameter below; a null machineCode
                    // is sent as an empty string.
                    string myQuery = "SELECT * FROM Computers WHERE (((Computers.counterID)=" + id.ToString() + ") AND ((Computers.machineCode)=?));";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = conn;
                    myCommand.Parameters.AddWithValue("@machineCode", machineCode ?? "");

                    // CloseConnection makes rdr.Close also close conn, which is why the finally
                    // block tests the state before closing.
                    SqlCeDataReader rdr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                    // Only the first matching row is read; any further rows with the same id and
                    // code are ignored.
                    if (rdr.Read())
                    {
                        t = new QuaviZo.sources.TVToolsResponseComputersEVW();

                        // Each column is read by ordinal and skipped when NULL, so that field
                        // keeps the default it had in the new object; ordinal 1 also becomes the
                        // return value.
                        if (!rdr.IsDBNull(0)) t.counterID = rdr.GetInt32(0);
                        if (!rdr.IsDBNull(1)) { t.PCName = rdr.GetString(1); ret = t.PCName; }
                        if (!rdr.IsDBNull(2)) t.machineCode = rdr.GetString(2);
                        if (!rdr.IsDBNull(3)) t.type = rdr.GetInt32(3);
                        if (!rdr.IsDBNull(4)) t.company_ID = rdr.GetInt32(4);

                        if (!rdr.IsDBNull(5)) t.Description = rdr.GetString(5);
                        if (!rdr.IsDBNull(6)) t.MaintenanceType = rdr.GetInt32(6);
                        if (!rdr.IsDBNull(7)) t.MaintenanceLogin = rdr.GetString(7);
                        if (!rdr.IsDBNull(8)) t.MaintenancePassword = rdr.GetString(8);

                        if (!rdr.IsDBNull(9)) t.MaintenanceName = rdr.GetString(9);
                        if (!rdr.IsDBNull(10)) t.S1 = rdr.GetString(10);
                        if (!rdr.IsDBNull(11)) t.S2 = rdr.GetString(11);
                        if (!rdr.IsDBNull(12)) t.S3 = rdr.GetString(12);

                        if (!rdr.IsDBNull(13)) t.S4 = rdr.GetString(13);
                        if (!rdr.IsDBNull(14)) t.S5 = rdr.GetString(14);
                        if (!rdr.IsDBNull(15)) t.S6 = rdr.GetString(15);
                        if (!rdr.IsDBNull(16)) t.level = rdr.GetInt32(16);
                    }
                    else
                        errorT = "cannot find PlayerPC in Database2";
                    rdr.Close();
                    rdr.Dispose();

                    myCommand.Dispose();

                }

            }
            catch (Exception exc)
            {
                // A failed Open, query or read ends here; the message replaces any not-found text
                // already written to errorT.
                errorT = exc.Message;

            }
            finally
            {
                if (conn != null)
                {
                    // With CloseConnection the reader has usually closed conn already; the check
                    // leaves Close for paths where the reader never ran, such as an exception
                    // before ExecuteReader.
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// Sets the PCName and company_ID of computer id with two separate UPDATE statements on one
        /// connection. It always returns "", so errorT is the only sign of failure. nameComplet
        /// must not be null: it is split before the try block, and a null would throw to the caller
        /// instead of reaching errorT.
        /// </summary>
        public string updatePlayerPCCE(int id, string machineCode, string nameComplet,  int myCompanyID, ref string errorT)
        {
            string ret = "";
            SqlCeConnection conn = null;

            if (ok != 1)
                return ret;

            string name;
            // Only the text before the first '¤' is stored, so "Hall¤extra" becomes "Hall", and a
            // string without '¤' is used whole.
            int n1 = nameComplet.IndexOf('¤');
            if (n1 != -1)
                name = nameComplet.Substring(0, n1);
            else
                name = nameComplet;

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();                                      

                    // Doubling single quotes keeps a name such as Hall's PC inside the SQL string
                    // literal, because this statement embeds the name as text instead of binding a
                    // parameter.
                    string s = name.Replace("'", "''");
                    string myQuery = "UPDATE Computers SET PCName='" + s + "' WHERE ((Computers.counterID)=" + id.ToString() + ");";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = conn;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();


                    // The two updates are not in a transaction: if this second one fails, the new
                    // PCName from the first stays written and errorT receives the message.
                    myQuery = "UPDATE Computers SET company_ID='" + myCompanyID.ToString() + "' WHERE ((Computers.counterID)=" + id.ToString() + ");";

                    myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = conn;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                }

 
            }
            catch (Exception exc)
            {
                errorT = exc.Message;
            }

            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads every company, ordered by Name, into three parallel lists, then looks for the row
        /// whose companyID equals companyID. A company with master_companyID 0 gets the three full
        /// lists copied into ret. A company with a master passes its row index and the lists to
        /// getCompaniesList1, which writes ret.id, ret.master and ret.name through ref. ret.error
        /// is set when ok is not 1, when no row matches, or when the database throws.
        /// </summary>
        public TVToolsResponseGetCompaniesEVW getCompaniesListEVWCE(int companyID, ref string errorT)
        {
            SqlCeConnection conn = null;
            TVToolsResponseGetCompaniesEVW ret = new TVToolsResponseGetCompaniesEVW();

            // id1, id2 and name are filled together row by row, so index i passed on below
            // identifies the same company in all three lists.
            List<int> id1 = new List<int>();//1ère colonne
            List<int> id2 = new List<int>();//2ème colonne
            List<string> name = new List<string>();

            if (ok != 1)
            {
                ret.error = "error";
                return ret;
            }

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    string myQuery = "SELECT * FROM Companies ORDER BY Companies.Name;";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = conn;

                    SqlCeDataReader rdr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                    while (rdr.Read())
                    {
                        // Columns are read by name and parsed from their string form with
                        // myIntParse, so column order matters here less than in the Computers
                        // readers.
                        id1.Add(myIntParse(rdr["companyID"].ToString()));
                        id2.Add(myIntParse(rdr["master_companyID"].ToString()));
                        name.Add(rdr["Name"].ToString());
                    }

                    rdr.Close();
                    rdr.Dispose();

                    // i is declared outside the loop so the check below can tell whether the loop
                    // broke on a match (i < Count) or ran out (i == Count).
                    int i = 0;
                    for (i = 0; i < id1.Count; i++)
                    {
                        if (id1[i] == companyID)
                        {
                            // Example: with rows (3, 0, "A") and (5, 3, "B"), companyID 3 matches
                            // index 0 and takes this branch, while companyID 5 matches index 1 and
                            // goes to the else branch with i = 1.
                            if (id2[i] == 0)
                            {
                                //not more resursive, send result
                                ret.id = id1;
                                ret.master = id2;
                                ret.name = name;
                                break;
                            }
                            else
                            {
                                //reecursive
                                List<int> id1a = new List<int>();//1ère colonne
                                List<int> id2a = new List<int>();//2ème colonne
                                List<string> namea = new List<string>();

                                // Only the index of the matched row and the full lists are passed;
                                // the results land in ret's fields through ref.
                                getCompaniesList1(ref ret.id,
                                                ref ret.master,
                                                ref ret.name, i, id1, id2, name);
                                break;
                            }
                        }
                    }
                    // Also true for an empty Companies table: the loop never runs, and i stays 0,
                    // which equals Count 0.
                    if (i >= id1.Count)
                        ret.error = "cannot find master company";
                    // Returning inside try still runs the finally block, which disposes conn.
                    return ret;

                }


            }

            catch (Exception exc)
            {
                // A failed Open or read leaves ret's lists as they were and sets only ret.error.
                ret.error = exc.Message;
                return ret;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }           

            return ret;
        }

        //return text code and error
        public string sendCommandDatabaseCE(string mes, ref string errorT)
        {
            // Decodes mes as "code!arguments" and runs the statements mapped to that code on a
            // single connection. The reply depends on the code: "ok", "ok:" plus an id, or a
            // "com:N!" text. It stays "" for unknown codes, malformed input, ok not 1, or a
            // failure, which is reported in errorT instead.
            string ret = "";
            string name;
            int code = 0;

            SqlCeConnection conn = null;

            if (ok != 1)
                return "";

            name = "";


            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();                    


                    // The code must be non-empty: a message with no '!' or starting with '!' does
                    // nothing and returns "". A null mes throws here, and the outer catch fills
                    // errorT.
                    int n1 = mes.IndexOf('!');
                    if (n1 != -1 && n1!=0)
                    {
                        name = mes.Substring(0, n1);
                        mes = mes.Substring(n1 + 1);

                        // After this, mes holds only the arguments; "1!5!Acme!pw" gives code 1 and
                        // mes "5!Acme!pw".
                        code = myIntParse(name);


                        switch (code)
                        {
                            case 1://insert
                                try
                                {
                                    // Insert expects "masterId!name!password", so "5!Acme!pw"
                                    // gives 5, "Acme" and "pw". A missing '!' makes IndexOf return
                                    // -1 and Substring throw, which lands in this case's catch.
                                    n1 = mes.IndexOf('!');
                                    name = mes.Substring(0, n1);
                                    mes = mes.Substring(n1 + 1);
                                    int myId = myIntParse(name);

                                    n1 = mes.IndexOf('!');
                                    string myCompanyName = mes.Substring(0, n1);
                                    string myPassword = mes.Substring(n1 + 1);



                                    // Name and password fill the two ? placeholders in order; the
                                    // master id is an int formatted into the text.
                                    string myQuery = "INSERT INTO Companies([Name], [password],[master_companyID]) VALUES (?, ?,'" + myId.ToString() + "');";


                                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                                    myCommand.Connection = conn;

                                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 50).Value = myCompanyName;
                                    myCommand.Parameters.Add("@password", System.Data.SqlDbType.NVarChar, 50).Value = myPassword;

                                    myCommand.Connection = conn;
                                    myCommand.ExecuteNonQuery();

                                    //get the new companyID
                                    string s1 = "Select @@Identity";

                                  

                                    // @@Identity is read on the same open connection right after
                                    // the insert to obtain the companyID it generated.
                                    myCommand.CommandText = s1;
                                    int myNewCompanyID = Convert.ToInt32(myCommand.ExecuteScalar());
                                    myCommand.Dispose();

                                    // The caller gets "ok:" followed by the new id, such as
                                    // "ok:42".
                                    ret = "ok:" + myNewCompanyID.ToString();
                                  
                                }
                                catch (Exception exc)
                                {
                                    errorT = exc.Message;
                                }
                                break;

                            case 2://update
                                try
                                {
                                    // Update uses the same "id!name!password" layout as insert,
                                    // but here the id selects the company to change, not its
                                    // master.
                                    n1 = mes.IndexOf('!');
                                    name = mes.Substring(0, n1);
                                    mes = mes.Substring(n1 + 1);
                                    int myId2 = myIntParse(name);

                                    n1 = mes.IndexOf('!');
                                    string myCompanyName2 = mes.Substring(0, n1);
                                    string myPassword2 = mes.Substring(n1 + 1);

                                    string myQuery = "UPDATE Companies SET Companies.[Name]=?, Companies.[password]=? WHERE ((Companies.companyID)=" + myId2.ToString() + ");";
                                    // Overwritten below on success; if ExecuteNonQuery throws, ret
                                    // keeps the query text while errorT gets the message.
                                    ret = myQuery;


                                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                                    myCommand.Connection = conn;
                                    myCommand.Parameters.AddWithValue("@Name", myCompanyName2);
                                    myCommand.Parameters.AddWithValue("@password", myPassword2);
                                    myCommand.ExecuteNonQuery();
                                    myCommand.Dispose();

                              

                                    // The success reply echoes the query, name and password back
                                    // to the caller.
                                    ret = "ok myQuery:" + myQuery + " name:" + myCompanyName2 + " password:" + myPassword2;
                                }
                                catch (Exception exc)
                                {
                                    errorT = exc.Message;
                                }
                                break;

                            case 3://delete
                                try
                                {
                                    // Delete expects only the company id, so "3!7" removes
                                    // companyID 7.
                                    int myId3 = myIntParse(mes);
                                    string myQuery = "DELETE FROM Companies WHERE ((Companies.companyID)=" + myId3.ToString() + ");";

                                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                                    myCommand.Connection = conn;
                                    myCommand.ExecuteNonQuery();
                                    myCommand.Dispose(); 

                                    ret = "ok";

                                }
                                catch (Exception exc)
                                {
                                    errorT = exc.Message;
                                }
                                break;

                            case 4: //delete player in computer db ex:1,2,3
                                try
                                {
                                    // A comma means a list such as "1,2,3", and each id gets its
                                    // own DELETE. The loop ends when mes becomes null after the
                                    // last item, or "" after a trailing comma, so "1,2," deletes 1
                                    // and 2.
                                    int n4 = mes.IndexOf(',');
                                    if (n4 != -1)
                                    {
                                        while (mes != null && mes != "")
                                        {
                                            n4 = mes.IndexOf(',');
                                            string name4 = "";
                                            if (n4 == -1)
                                            {
                                                name4 = mes;
                                                mes = null;
                                            }
                                            else
                                            {
                                                name4 = mes.Substring(0, n4);
                                                mes = mes.Substring(n4 + 1);
                                            }

                                            int myId4 = myIntParse(name4);
                                            string myQuery4 = "DELETE FROM Computers WHERE ((Computers.counterID)=" + myId4.ToString() + ");";

                                            SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                            myCommand.Connection = conn;
                                            myCommand.ExecuteNonQuery();
                                            myCommand.Dispose();

                                          
                                        }
                                    }
                                    else//=1 only
                                    {
                                        // Without a comma, the whole argument is one id.
                                        int myId4 = myIntParse(mes);
                                        string myQuery4 = "DELETE FROM Computers WHERE ((Computers.counterID)=" + myId4.ToString() + ");";

                                        SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                        myCommand.Connection = conn;
                                        myCommand.ExecuteNonQuery();
                                        myCommand.Dispose();
                                    }
                                    // "ok" comes only after every delete has run; if one throws
                                    // midway, the earlier deletes stay done and ret stays "".
                                    ret = "ok";
                                }
                                catch (Exception exc)
                                {
                                    errorT = exc.Message;
                                }
                                break;

                            case 5:
                            {
                                //verify companyIDs password
                                try
                                {
                                    // Expects one company id and replies with "com:5!" followed by
                                    // its stored password, or "com:5!error:" text that includes
                                    // the query when the id is absent.
                                    int myId5 = myIntParse(mes);
                                    {
                                        string myQuery4 = "SELECT * FROM Companies WHERE (Companies.companyID)=" + myId5.ToString() + ";";

                                        SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                        myCommand.Connection = conn;
                                        // CloseConnection means closing rdr also closes conn;
                                        // nothing else runs on conn afterwards in this call.
                                        SqlCeDataReader rdr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                                        if (rdr.Read())
                                        {
                                            ret = "com:5!" + rdr["password"].ToString();//"com:"+"5"+"!"+password
                                        }
                                        else
                                            ret = "com:5!error:id not found in database (" + myQuery4 + ")";

                                        rdr.Close();
                                        rdr.Dispose();


                                    }

                                }
                                catch (Exception exc)
                                {
                                    errorT = exc.Message;
                                }
                            }
                            break;


                        case 6://delete ALL player in computer db : company_ID=0
                            try
                            {
                                // Takes no argument, but the message still has to be "6!" because
                                // the code needs its '!'. Every Computers row whose company_ID is
                                // 0 is removed.
                                string myQuery3 = "DELETE FROM Computers WHERE ((Computers.company_ID)=" + 0.ToString() + ");";

                                SqlCeCommand myCommand = new SqlCeCommand(myQuery3);
                                myCommand.Connection = conn;
                                myCommand.ExecuteNonQuery();
                                myCommand.Dispose();

                                ret = "ok";

                            }
                            catch (Exception exc)
                            {
                                errorT = exc.Message;
                            }
                            break;


                        //delete customers
                        case 7:
                            try
                            {
                                // Same comma-list parsing as code 4, but rows are removed from
                                // Customers by its compteur column.
                                int n4 = mes.IndexOf(',');
                                if (n4 != -1)
                                {
                                    while (mes != null && mes != "")
                                    {
                                        n4 = mes.IndexOf(',');
                                        string name4 = "";
                                        if (n4 == -1)
                                        {
                                            name4 = mes;
                                            mes = null;
                                        }
                                        else
                                        {
                                            name4 = mes.Substring(0, n4);
                                            mes = mes.Substring(n4 + 1);
                                        }

                                        int myId4 = myIntParse(name4);
                                        string myQuery4 = "DELETE FROM Customers WHERE ((Customers.compteur)=" + myId4.ToString() + ");";

                                        SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                        myCommand.Connection = conn;
                                        myCommand.ExecuteNonQuery();
                                        myCommand.Dispose();


                                    }
                                }
                                else//=1 only
                                {
                                    int myId4 = myIntParse(mes);
                                    string myQuery4 = "DELETE FROM Customers WHERE ((Customers.compteur)=" + myId4.ToString() + ");";

                                    SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                    myCommand.Connection = conn;
                                    myCommand.ExecuteNonQuery();
                                    myCommand.Dispose();
                                }
                                ret = "ok";
                            }
                            catch (Exception exc)
                            {
                                errorT = exc.Message;
                            }
                            break;

                        case 8:
                            try
                            {
                                // The whole argument is the name, bound to the ? placeholder;
                                // "8!Hall" asks whether a computer named Hall exists.
                                string myQuery4 = "SELECT * FROM Computers WHERE (Computers.PCName)=?;";

                                SqlCeCommand myCommand = new SqlCeCommand(myQuery4);
                                myCommand.Connection = conn;
                                myCommand.Parameters.AddWithValue("@PCName", mes);
                                SqlCeDataReader rdr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                                // Only existence matters; several rows with that name still answer
                                // "found".
                                if (rdr.Read())
                                {
                                    ret = "com:8!found";
                                }
                                else
                                    ret = "com:8!not found";

                                rdr.Close();
                            }
                            catch (Exception exc)
                            {
                                errorT = exc.Message;
                            }
                            break;





                        // Unknown codes leave ret as "" and errorT unchanged.
                        default:
                            break;
                        }
                    }
                }
                

            }

            catch (Exception exc)
            {
                // Catches failures outside the cases, such as a failed Open or a null mes; each
                // case catches its own statement errors first.
                errorT = exc.Message;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }

            return ret;
        }

        //return players list
        public List<QuaviZo.sources.TVToolsResponseComputersEVW> getPlayerPCList1CE(int[] companyIDs, ref string errorT)
        {
            // Runs one query per company id on a single open connection. It appends each company's
            // computers, sorted by PCName within that company, in the order the ids are given. An
            // empty array returns an empty list; on failure the list keeps the rows added before
            // the exception.
            List<QuaviZo.sources.TVToolsResponseComputersEVW> ret = new List<QuaviZo.sources.TVToolsResponseComputersEVW>();

            SqlCeConnection conn = null;

            if (ok != 1)
                return ret;

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    // A null companyIDs throws here and ends in errorT with an empty list.
                    foreach (int companyID in companyIDs)
                    {
                        string myQuery = "SELECT * FROM Computers WHERE (Computers.company_ID=" + companyID.ToString() + ") ORDER BY Computers.PCName;";

                        SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                        myCommand.Connection = conn;

                        // Without CloseConnection, closing the reader leaves conn open for the
                        // next company's query.
                        SqlCeDataReader rdr = myCommand.ExecuteReader();

                        while (rdr.Read())
                        {
                            // A fresh object per row; columns 0 to 16 map as in findPlayerPCCE,
                            // and NULL columns leave the defaults.
                            TVToolsResponseComputersEVW t = new TVToolsResponseComputersEVW();

                            if (!rdr.IsDBNull(0)) t.counterID = rdr.GetInt32(0);
                            if (!rdr.IsDBNull(1)) t.PCName = rdr.GetString(1);
                            if (!rdr.IsDBNull(2)) t.machineCode = rdr.GetString(2);
                            if (!rdr.IsDBNull(3)) t.type = rdr.GetInt32(3);
                            if (!rdr.IsDBNull(4)) t.company_ID = rdr.GetInt32(4);

                            if (!rdr.IsDBNull(5)) t.Description = rdr.GetString(5);
                            if (!rdr.IsDBNull(6)) t.MaintenanceType = rdr.GetInt32(6);
                            if (!rdr.IsDBNull(7)) t.MaintenanceLogin = rdr.GetString(7);
                            if (!rdr.IsDBNull(8)) t.MaintenancePassword = rdr.GetString(8);

                            if (!rdr.IsDBNull(9)) t.MaintenanceName = rdr.GetString(9);
                            if (!rdr.IsDBNull(10)) t.S1 = rdr.GetString(10);
                            if (!rdr.IsDBNull(11)) t.S2 = rdr.GetString(11);
                            if (!rdr.IsDBNull(12)) t.S3 = rdr.GetString(12);

                            if (!rdr.IsDBNull(13)) t.S4 = rdr.GetString(13);
                            if (!rdr.IsDBNull(14)) t.S5 = rdr.GetString(14);
                            if (!rdr.IsDBNull(15)) t.S6 = rdr.GetString(15);
                            if (!rdr.IsDBNull(16)) t.level = rdr.GetInt32(16);

                            ret.Add(t);
                        }
                        rdr.Close();
                        rdr.Dispose();
                    }
                }


            }
            catch (Exception exc)
            {
                errorT = exc.Message;

            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }

            return ret;

        }
        //return 1 player
        public QuaviZo.sources.TVToolsResponseComputersEVW getPlayerPCCE(int ID, ref string errorT)
        {
            // Returns the Computers row with counterID ID, or null when no row exists, ok is not
            // 1, or the query fails.
            QuaviZo.sources.TVToolsResponseComputersEVW t = null;

            SqlCeConnection conn = null;

            if (ok != 1)
                return t;

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    string myQuery = "SELECT * FROM Computers WHERE (Computers.counterID=" + ID.ToString() + ") ;";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = conn;

                    SqlCeDataReader rdr = myCommand.ExecuteReader();

                    // If more than one row has that id, each overwrites t and the last one read is
                    // returned.
                    while (rdr.Read())
                    {
                        t = new TVToolsResponseComputersEVW();

                        if (!rdr.IsDBNull(0)) t.counterID = rdr.GetInt32(0);
                        if (!rdr.IsDBNull(1)) t.PCName = rdr.GetString(1);
                        if (!rdr.IsDBNull(2)) t.machineCode = rdr.GetString(2);
                        if (!rdr.IsDBNull(3)) t.type = rdr.GetInt32(3);
                        if (!rdr.IsDBNull(4)) t.company_ID = rdr.GetInt32(4);
                        if (!rdr.IsDBNull(5)) t.Description = rdr.GetString(5);
                        if (!rdr.IsDBNull(6)) t.MaintenanceType = rdr.GetInt32(6);
                        if (!rdr.IsDBNull(7)) t.MaintenanceLogin = rdr.GetString(7);
                        if (!rdr.IsDBNull(8)) t.MaintenancePassword = rdr.GetString(8);
                        if (!rdr.IsDBNull(9)) t.MaintenanceName = rdr.GetString(9);
                        if (!rdr.IsDBNull(10)) t.S1 = rdr.GetString(10);
                        if (!rdr.IsDBNull(11)) t.S2 = rdr.GetString(11);
                        if (!rdr.IsDBNull(12)) t.S3 = rdr.GetString(12);
                        if (!rdr.IsDBNull(13)) t.S4 = rdr.GetString(13);
                        if (!rdr.IsDBNull(14)) t.S5 = rdr.GetString(14);
                        if (!rdr.IsDBNull(15)) t.S6 = rdr.GetString(15);
                        if (!rdr.IsDBNull(16)) t.level = rdr.GetInt32(16);
                    }
                    rdr.Close();
                    rdr.Dispose();
                }
            }
            catch (Exception exc)
            {
                // t is null here unless a row had already been read before the failure.
                errorT = exc.Message;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }
            return t;
        }
         
        /// <summary>
        /// Stamps the computer's S3 column with the current local time as "dd-MM-yyyy HH:mm" in
        /// fr-FR culture, adding ", Stop" when stop is true. Nothing is returned, so errorT is the
        /// only failure signal. An unknown idComputer updates no row and raises no error.
        /// </summary>
        public void metAJourDateDerniereActiviteCE(int idComputer, bool stop, ref string errorT)
        {
            SqlCeConnection conn = null;

            if (ok != 1)
                return;

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open(); 


                    string myQuery = "UPDATE Computers SET [S3]=?";
                    myQuery += " WHERE (([counterID])=" + idComputer.ToString() + ");";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);

                    DateTime dt = System.DateTime.Now;
                    System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("fr-FR");
                    // This format always yields 16 characters, so s is 16 long, or 22 with ",
                    // Stop".
                    string s = dt.ToString("dd-MM-yyyy HH:mm", culture);
                    if (stop)
                        s = s + ", Stop";

                    // The declared parameter size is twice the length plus one: 16 characters give
                    // n = 17 and size 34, and 22 characters give 46.
                    int n = s.Length;
                    n++;

                    myCommand.Parameters.Add("@S3", System.Data.SqlDbType.NVarChar, (n * 2)).Value = s;

                    myCommand.Connection = conn;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();


                }                   

                

            }
            catch (Exception exc)
            {
                errorT = exc.Message;
            }

            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }
        }

        //change schedule level
        public bool saveComputerScheduleLevelCE(int idComputer, int idLevel, string leveName, ref string errorT)
        {
            // Writes idLevel to Level and leveName to S1 of one computer in a single UPDATE. It
            // returns true once the statement ran without throwing, even when no row has that
            // counterID.
            SqlCeConnection conn = null;
            bool ret = false;

            if (ok != 1)
                return false;

            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open(); 


                    // idLevel is an int formatted into the text as a quoted literal, while the
                    // name goes through the ? placeholder.
                    string myQuery = "UPDATE Computers SET [Level]='" + idLevel.ToString() + "',[S1]=?";
                    myQuery += " WHERE (([counterID])=" + idComputer.ToString() + ");";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);

                    // A null or empty name is stored as an empty string with a fixed size of 255.
                    // Otherwise the size is twice the length plus one, so "Night" gives n = 6 and
                    // size 12.
                    if (leveName == null || leveName == "")
                        myCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int n = leveName.Length;
                        n++;
                        myCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, n * 2).Value = leveName;
                    }

                    myCommand.Connection = conn;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();                  


                    // Set only after ExecuteNonQuery returns, so any exception leaves the result
                    // false.
                    ret = true;
                }

                

            }
            catch (Exception exc)
            {
                errorT = exc.Message;
            }

            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }

            return ret;
        }


    }

}
