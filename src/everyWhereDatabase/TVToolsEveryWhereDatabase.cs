/*
 * Registers, looks up, updates and deletes device rows (table Computers) and company rows (table
 * Companies) over OLE DB, and loads option values from table mainOptions. Each public method first
 * hands the call to a CE or SQL variant when typeDB is 1 or 2, and otherwise runs the OLE DB code
 * shown here. chargeOptions fills bufSX and bufVX and sets ok to 1. The other OLE DB query methods
 * return an empty or default result unless ok is 1, so chargeOptions has to succeed first. Every
 * method opens its own connection from myConnectionString, closes it in finally, and reports
 * caught exceptions as text in errorT or in the response's error field.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using QuaviZo.sources;
using System.Data;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Selects the back end for every public method: 1 routes the call to its CE variant, 2 to
        /// its SQL variant, and any other value runs the OLE DB code in this file.
        /// </summary>
        public int typeDB;
        /// <summary>
        /// Only chargeOptions sets this to 1, and only after it has read an options row. The other
        /// OLE DB methods check it before touching the database and return "", 0, null, an empty
        /// list or an error result while it is anything else.
        /// </summary>
        public int ok;
        /// <summary>
        /// Each OLE DB method builds a new OleDbConnection from this string. No connection is kept
        /// between calls.
        /// </summary>
        public string myConnectionString;
        public string debugFilename;
        /// <summary>
        /// Number of bufSXn/bufVXn column pairs that chargeOptions reads. It must stay at or below
        /// 30, the length of both arrays, because index i is written for every i below this count.
        /// </summary>
        public int optionsNumber = 30;
        /// <summary>
        /// String options: bufSX[i] holds column bufSX(i+1), so index 0 comes from column bufSX1. A
        /// NULL column becomes "" because DBNull.ToString() returns an empty string.
        /// </summary>
        public string[] bufSX = new string[30];
        /// <summary>
        /// Integer options: bufVX[i] is myIntParse applied to the text of column bufVX(i+1).
        /// </summary>
        public int[] bufVX = new int[30];

        //---------------------------- Find device function -------------E
        public string findDevice(int type, string name, string machineCode, string mac, string ipLocal,
            string freeSpace, ref string scheduleLevel, int myCompanyID, string ipC, ref bool mustSetIP, ref int level,
            string vars0, string vars1, string vars2, ref string errorT)
        {
            // findDevice returns the device's counterID as a string, or "0" when the device was
            // not found and not inserted, when options are not loaded, or on error. A null
            // scheduleLevel is turned into "" before the back end is chosen, so the CE and SQL
            // variants, the S1 comparison and the S1 parameter all see "" rather than null.
            if (scheduleLevel == null) scheduleLevel = "";

            // typeDB 1 and 2 return the variant's result directly, so none of the code below runs
            // for them.
            if (typeDB == 1)
            {
                return findDeviceCE(type, name, machineCode, mac, ipLocal, freeSpace, ref scheduleLevel, myCompanyID, ipC, ref mustSetIP, ref level,
                    vars0, vars1, vars2, ref errorT);
            }

            if (typeDB == 2)
            {
                return findDeviceSQL(type, name, machineCode, mac, ipLocal, freeSpace, ref scheduleLevel, myCompanyID, ipC, ref mustSetIP, ref level,
                    vars0,vars1,vars2,ref errorT);
            }
            // retVal starts at 0, so every path that doesn't assign a counterID returns "0".
            int retVal = 0;
            OleDbConnection conn = null;
            // An empty machine code is replaced by a fixed label for types 2, 4 and 5; for example
            // type 4 becomes "Samsung". Other types keep "". The labels matter twice later: the
            // unique-ID check exempts them, and the INSERT stores them in machineCode.
            if (machineCode == "")
            {
                switch (type)
                {
                    case 2:
                        machineCode = "Android";
                        break;
                    case 4:
                        machineCode = "Samsung";
                        break;
                    case 5:
                        machineCode = "HTML5";
                        break;
                }
            }

            // This check runs after the machine-code substitution but before any database work.
            if (ok != 1)
            {
                return retVal.ToString();
            }
            string varTrans;
            string varAndriod;
            string varAndriod2;
            string varAndriod3;
            string varPlayer;
            string varPlayer2;
            string varPlayer3;
            // All ref targets of extraitMatru start as "", which meets C#'s definite-assignment
            // rule for ref arguments and leaves "" in any value it doesn't set.
            varTrans = varAndriod = varAndriod2 = varAndriod3 = varPlayer = varPlayer2 = varPlayer3 = "";
            // 2 android devices by default
            int numberDevice = 2;
            // A result other than "0" is passed to extraitMatru. Only when that returns true is
            // varAndriod used to replace the default limit of 2 devices.
            string result = searchKey(myCompanyID, ref errorT);
            if (result != "0")
            {
                bool foundIt = extraitMatru(result, ref varTrans, ref varAndriod,
                    ref varAndriod2, ref varAndriod3, ref varPlayer, ref varPlayer2, ref varPlayer3, ref errorT);
                if (foundIt == true)
                {
                    try
                    {
                        // If myIntParse throws, the empty catch keeps numberDevice at its default
                        // of 2.
                        numberDevice = myIntParse(varAndriod);
                    }
                    catch { };
                }               
            }
            // The limit never falls below 2: a parsed 0 or -5 becomes 2, while 7 stays 7.
            if (numberDevice < 2) numberDevice = 2;
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // check if a device with same name exists
                    String query = "SELECT * FROM Computers WHERE (((Computers.PCName)=?) AND ((Computers.type)=" + type + "));";
                    // The device name goes in as a parameter, and null becomes "". The type is
                    // concatenated into the SQL text, so the match needs both name and type; the
                    // same name with another type counts as a different device.
                    OleDbCommand cmd = new OleDbCommand(query);
                    cmd.Parameters.AddWithValue("@PCName", name ?? "");
                    cmd.Connection = conn;
                    // The cached column values default to "", so a column that can't be read
                    // leaves an empty string for the getArgument calls below.
                    string cmachineCode = "";
                    string cS1 = "";
                    string cS4 = "";
                    string cS5 = "";

                    // The reader is opened without CommandBehavior.CloseConnection, so the
                    // connection stays open for the S1 UPDATE or the count and INSERT that follow.
                    // The finally block closes it.
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        try
                        {
                            // An existing row supplies the returned counterID.
                            retVal = myIntParse(reader["counterID"].ToString());
                            cmachineCode = reader["machineCode"].ToString();
                            // S1, S4 and S5 are each read in their own try block, so a missing
                            // column leaves that value at "" without stopping the reads after it.
                            try
                            {
                                cS1 = reader["S1"].ToString();
                            }
                            catch { }
                            try
                            {
                                cS4 = reader["S4"].ToString();
                            }
                            catch { }
                            if (cS4 == null) cS4 = "";
                            // Level is read outside a local try, so a failure here jumps to the
                            // catch below and skips the S5 read and reader.Close().
                            string lev1 = reader["Level"].ToString();

                            try
                            {
                                // If the stored Level can't be parsed, the caller's level keeps
                                // the value it came in with.
                                level = int.Parse(lev1);
                            }
                            catch { }

                            try
                            {
                                cS5 = reader["S5"].ToString();
                            }
                            catch { }
                            if (cS5 == null) cS5 = "";

                            // The reader has to be closed before another command runs on this
                            // connection; ADO.NET refuses a second command while a data reader is
                            // open on the same connection.
                            reader.Close();

                        }
                        catch (Exception ex)
                        {
                            // retVal keeps whatever was assigned before the failure. The non-empty
                            // errorT then skips the refresh block below.
                            errorT = "findDevice: error in Parse " + ex.Message;
                        }
                        // A mismatch is reported only when all of these hold: the incoming code is
                        // not one of the generic labels, it differs from the stored code, and the
                        // stored code is not generic. For example, incoming "PC-A" against stored
                        // "PC-B" is an error, while stored "Android" is accepted. An empty
                        // incoming code for type 1 against stored "PC-B" is also an error, because
                        // "" is not exempt.
                        if (machineCode != "Samsung" && machineCode != "HTML5" && 
                            machineCode!="Android"
                            && machineCode != cmachineCode
                            && cmachineCode != "Android"
                            && cmachineCode != "HTML5"
                            && cmachineCode != "Android"
                            )
                            errorT = "findDevice error: same device name, but not the same uniqueID in database. Cannot connect.";

                        // errorT may arrive as null or "". Any earlier text, including text set by
                        // searchKey or extraitMatru through the shared ref, skips the whole
                        // refresh, and the existing counterID is still returned.
                        if (errorT == "" || errorT == null)
                        {
                            string ss = "";

                            
                            // The fourth argument of S4 is compared with ipC. When S4 is empty,
                            // any non-empty ipC sets mustSetIP, because there is nothing stored to
                            // match.
                            if (cS4 != null && cS4 != "")
                            {
                                ss = getArgument(cS4, 4);
                                if (ipC != "" && ss != ipC)
                                {
                                    mustSetIP = true;
                                }
                            }
                            else
                            {
                                if (ipC != "")
                                {
                                    mustSetIP = true;
                                }
                            }


                            // Argument positions in S5: 1 is mac, 2 is freeSpace, 3 is ipLocal,
                            // and 5, 6 and 7 are vars0, vars1 and vars2. A non-empty incoming
                            // value that differs from the stored one sets mustSetIP; an empty
                            // incoming value never does. This method only ever sets mustSetIP to
                            // true, so a true passed in by the caller stays true.
                            ss = getArgument(cS5, 1);
                            if (mac != "" && mac != ss)
                            {
                                mustSetIP = true;
                            }
                            ss = getArgument(cS5, 3);
                            if (ipLocal != "" && ss != ipLocal)
                            {
                                mustSetIP = true;
                            }
                            ss = getArgument(cS5, 2);

                            if (freeSpace != "" && freeSpace != ss)
                            {
                                mustSetIP = true;
                            }

                            ss = getArgument(cS5, 5);
                            if (vars0 != "" && vars0 != ss)
                            {
                                mustSetIP = true;
                            }

                            ss = getArgument(cS5, 6);
                            if (vars1 != "" && vars1 != ss)
                            {
                                mustSetIP = true;
                            }
                            ss = getArgument(cS5, 7);
                            if (vars2 != "" && vars2 != ss)
                            {
                                mustSetIP = true;
                            }



                            // A non-empty stored S1 takes precedence and is returned to the caller
                            // through scheduleLevel. An empty S1 is filled once from the caller's
                            // scheduleLevel.
                            if (cS1 != null && cS1 != "")
                            {
                                if (cS1 != scheduleLevel)
                                {
                                    scheduleLevel = cS1;
                                }
                            }
                            else
                            {
                                // if we store the Level for the first time
                                //update database update Level
                                query = "UPDATE Computers SET [S1]=?";
                                // The row is targeted by the counterID found above, concatenated
                                // into the statement.
                                query = query + " WHERE (([counterID])=" + retVal +
                                ");";
                                cmd = new OleDbCommand(query);

                                // A single positional parameter, holding at most 255 characters.
                                cmd.Parameters.Add("@S1",
                                    OleDbType.Char, 255).Value = scheduleLevel;

                                cmd.Connection = conn;
                                cmd.ExecuteNonQuery();
                                cmd.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // No row has this name and type, so the device limit is checked before
                        // inserting.
                        reader.Close();

                        // If the count query fails, numDevice stays 0 and the error text is kept
                        // in errorT.
                        int numDevice = 0;

                        // The count covers every row of type 2, 4 or 5 in all companies, and it
                        // ignores the new device's own type. With a limit of 2 and two existing
                        // type-2 rows, numDevice is 2, which is at least 2, so nothing is inserted
                        // and "0" is returned.
                        query = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type=2) OR " +
                            "(Computers.type=4) OR (Computers.type=5));";
                        // get number of android devices
                        try
                        {
                            cmd = new OleDbCommand(query);
                            cmd.Connection = conn;
                            numDevice = (int)(cmd.ExecuteScalar());
                        }
                        catch (Exception ex)
                        {
                            errorT = " findDevice error getting number of device in Computers " + ex.Message;
                        }
                            // if more than numberDevice android, error on android
                        if (numDevice >= numberDevice)
                        {
                            // The message includes the count, the limit and the three values from
                            // extraitMatru.
                            errorT = " findDevice error inserting Device: too many android devices! (" + numDevice + "/" + numberDevice +  ") var=" + varAndriod +
                                " var2="+varAndriod2 + " var3=" + varAndriod3;
                        }
                        else
                        {
                            // A newly inserted device always asks the caller to send its full
                            // details.
                            mustSetIP = true;
                            // if not inserted, insert in database
                            query = "INSERT INTO Computers([PCName], [machineCode],[S1],[type],[company_ID]) VALUES (?, ?,?,'"
                                + type +
                            "','" + myCompanyID + "');";
                            // OLE DB binds ? placeholders by position, not by name, so the
                            // Parameters.Add calls below must stay in the order PCName,
                            // machineCode, S1. type and company_ID are concatenated as quoted
                            // literals.
                            cmd = new OleDbCommand(query);

                            cmd.Parameters.Add("@PCName",
                                OleDbType.Char, 50).Value = name;
                            cmd.Parameters.Add("@machineCode",
                                OleDbType.Char, 50).Value = machineCode;

                            cmd.Parameters.Add("@S1",
                                OleDbType.Char, 255).Value = scheduleLevel;

                            try
                            {
                                cmd.Connection = conn;
                                cmd.ExecuteNonQuery();


                                // @@Identity returns the autonumber created on this connection, so
                                // it has to run on the same open connection right after the
                                // INSERT. Its value becomes the returned counterID.
                                string SqlGetIdentity = "Select @@Identity";

                                cmd.CommandText = SqlGetIdentity;


                                retVal = (int)cmd.ExecuteScalar();

                                cmd.Dispose();
                            }
                            catch (Exception ex)
                            {
                                // If the INSERT or the identity read fails, retVal stays 0 and "0"
                                // is returned with this message.
                                errorT = " findDevice error inserting Device: must be already inserted with a different company or different machine code error="+ex.Message;
                            }
                        }
                    }
                }
            }
            catch (Exception ok1)
            {
                // Errors from opening the connection or reading the first query land here. The
                // message replaces any earlier errorT text.
                errorT = "findDevice " + ok1.Message;
            }
            finally
            {
                // The state check lets this finally block close only a connection that is still
                // open.
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            // The counterID of the found or inserted row, or "0".
            return retVal.ToString();
        }
        //---------------------------- find playerPC Function -----
        public string findPlayerPC(int id, string machineCode, ref TVToolsResponseComputersEVW t, ref string errorT)
        {
            // findPlayerPC loads the Computers row that matches both counterID and machineCode
            // into t and returns its PCName. It returns "" when options are not loaded, when no
            // row matches (with errorT set), on error, or when PCName is NULL. t is replaced only
            // when a row matches.
            if (typeDB == 1)
            {
                return findPlayerPCCE(id, machineCode, ref t, ref errorT);
            }

            if (typeDB == 2)
            {
                return findPlayerPCSQL(id, machineCode, ref t, ref errorT);
            }
            // "" is the result for every path that doesn't find a named row.
            string retVal = "";
            OleDbConnection conn = null;
            if (ok != 1)
            {
                return retVal;
            }
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // The id is concatenated into the SQL and machineCode is bound as a parameter,
                    // with null becoming "". Both must match.
                    String query = "SELECT * FROM Computers WHERE (((Computers.counterID)=" + id +
                        ") AND ((Computers.machineCode)=?));";
                    OleDbCommand cmd = new OleDbCommand(query);
                    cmd.Parameters.AddWithValue("@machineCode", machineCode ?? "");
                    cmd.Connection = conn;

                    // With CloseConnection, reader.Close() also closes the connection, so the
                    // state check in finally finds it closed and skips its own Close.
                    OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.Read())
                    {
                        // Columns are read by position, 0 counterID through 16 level, so this
                        // mapping depends on the column order of Computers. A NULL column leaves
                        // that field at its default value.
                        t = new TVToolsResponseComputersEVW();

                        // id
                        if (!reader.IsDBNull(0)) t.counterID = reader.GetInt32(0);
                        // name
                        if (!reader.IsDBNull(1))
                        {
                            t.PCName = reader.GetString(1);
                            // The return value comes from PCName only, so a row with a NULL name
                            // still fills t but returns "".
                            retVal = t.PCName;
                        }
                        //machineCode 
                        if (!reader.IsDBNull(2)) t.machineCode = reader.GetString(2);
                        // type
                        if (!reader.IsDBNull(3)) t.type = reader.GetInt32(3);
                        // company_ID
                        if (!reader.IsDBNull(4)) t.company_ID = reader.GetInt32(4);
                        // Description
                        if (!reader.IsDBNull(5)) t.Description = reader.GetString(5);
                        // MaintenanceType
                        if (!reader.IsDBNull(6)) t.MaintenanceType = reader.GetInt32(6);
                        // MaintenanceLogin
                        if (!reader.IsDBNull(7)) t.MaintenanceLogin = reader.GetString(7);
                        // MaintenancePassword
                        if (!reader.IsDBNull(8)) t.MaintenancePassword = reader.GetString(8);
                        // MaintenanceName
                        if (!reader.IsDBNull(9)) t.MaintenanceName = reader.GetString(9);

                        // S1
                        if (!reader.IsDBNull(10)) t.S1 = reader.GetString(10);
                        // S2
                        if (!reader.IsDBNull(11)) t.S2 = reader.GetString(11);
                        // S3
                        if (!reader.IsDBNull(12)) t.S3 = reader.GetString(12);
                        // S4
                        if (!reader.IsDBNull(13)) t.S4 = reader.GetString(13);
                        // S5
                        if (!reader.IsDBNull(14)) t.S5 = reader.GetString(14);
                        // S6
                        if (!reader.IsDBNull(15)) t.S6 = reader.GetString(15);
                        // level
                         if (!reader.IsDBNull(16)) t.level = reader.GetInt32(16);

                    }
                    else
                    {
                        // errorT is set here but "" is returned, the same as for an empty name.
                        errorT = "cannot find PlayerPC in Database1";
                    }
                    // If a GetInt32 or GetString call above throws, this line is skipped and the
                    // catch records the message.
                    reader.Close();
                }
            }
            catch (Exception ok1)
            {
                errorT = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// updatePlayerPC sets the device's PCName and company_ID. The OLE DB path returns ""
        /// whether it succeeds or not, so callers have to check errorT.
        /// </summary>
        public string updatePlayerPC(int id, string machineCode, string nameComplet, int myCompanyID, ref string errorT)
        {
            if (typeDB == 1)
            {
                return updatePlayerPCCE(id, machineCode, nameComplet, myCompanyID, ref errorT);
            }

            if (typeDB == 2)
            {
                return updatePlayerPCSQL(id, machineCode, nameComplet, myCompanyID,ref errorT);
            }
            string retVal = "";
            OleDbConnection conn = null;
            if (ok != 1)
            {
                return retVal;
            }
            int pos;
            string name;

            // The stored name is the text before the first '¤'. "Lobby¤extra" becomes "Lobby", and
            // a string without '¤' is used whole.
            pos = nameComplet.IndexOf('¤');
            if (pos != -1)
            {
                name = nameComplet.Substring(0, pos);
            }
            else  name = nameComplet;

            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // The name and the company are changed by two separate statements with no
                    // transaction. If the second fails, the new name stays in place while the
                    // company is unchanged.
                    String query = "UPDATE Computers SET PCName=? WHERE ((Computers.counterID)=" + id +
                            ");";
                    OleDbCommand cmd = new OleDbCommand(query);
                    cmd.Parameters.AddWithValue("@PCName", name);
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    // The company ID is written as a quoted literal and the row is targeted by the
                    // concatenated id.
                    query = "UPDATE Computers SET company_ID='" + myCompanyID + "' WHERE ((Computers.counterID)=" + id +
                            ");";
                    cmd = new OleDbCommand(query);
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (Exception ok1)
            {
                // Only exceptions inside the try are caught here; the name split above runs
                // outside it.
                errorT = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// chargeOptions reads the first row of mainOptions into bufSX and bufVX and then sets ok
        /// to 1. It returns true only when a row was read. An empty table returns false and leaves
        /// ok and both arrays unchanged.
        /// </summary>
        public bool chargeOptions(ref string errorT)
        {
            if (typeDB == 1)
            {
                return chargeOptionsCE(ref errorT);
            }

            if (typeDB == 2)
            {
                return chargeOptionsSQL(ref errorT);
            }

            // chargeOptions does not check ok itself, since it is the method that sets it.
            bool retVal = false;
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // charge options
                    string sqlString = "SELECT * FROM mainOptions;";
                    OleDbCommand cmd = new OleDbCommand(sqlString);
                    cmd.Connection = conn;
                    OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    int numberCol = reader.FieldCount;


                    if (reader.Read())
                    {
                        // For i from 0 to optionsNumber-1, columns bufSX(i+1) and bufVX(i+1) are
                        // read; i = 0 reads bufSX1 and bufVX1. A column name that doesn't exist
                        // makes the named indexer throw IndexOutOfRangeException. The catch below
                        // then leaves earlier indexes filled, ok unchanged and the result false.
                        for (int i = 0; i < optionsNumber; i++)
                        {
                            string buf = "bufSX" + (i + 1);
                            if (reader[buf] != null)
                            {
                                bufSX[i] = (string)reader[buf].ToString();
                            }
                            buf = "bufVX" + (i + 1);

                            if (reader[buf] != null)
                            {
                                string myBufReader = (string)reader[buf].ToString();
                                // generation of the options
                                bufVX[i] = myIntParse(myBufReader);

                            }
                        }
                        // ok and the true result are set only after every column pair has been
                        // read.
                        ok = 1;
                        retVal = true;

                    }

                    reader.Close();
                }

            }
            catch (Exception ok)
            {
                // Inside this catch, ok refers to the caught exception and not to the field.
                errorT = ok.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return retVal;
        }
        /// <summary>
        /// getCompaniesList1 appends the company at index num to the three output lists, then
        /// recurses into each company whose master equals that company's id, scanning in list
        /// order, so the result is a depth-first pre-order listing. For example, with ids [1,2,3]
        /// and masters [0,1,2], starting at num = 1 (id 2) appends 2, then finds master[2] == 2 and
        /// appends 3.
        /// </summary>
        public void getCompaniesList1(ref List<int> id1, ref List<int> master1, ref List<string> name1, int num, List<int> id, List<int> master, List<string> name)
        {
            id1.Add(id[num]);
            master1.Add(master[num]);
            name1.Add(name[num]);

            // With a single company there is nothing to descend into, so the scan is skipped.
            if (id.Count > 1)
            {
                for (int ii = 0; ii < id.Count; ii++) // ii=0 to get the root of the tree
                {
                    if (master[ii] == id[num])
                    {
                        getCompaniesList1(ref id1, ref master1, ref name1, ii, id, master, name);
                    }
                }
            }
        }

        // gets a lsit of the companyID and master_companyID participating in the company tree.
        public TVToolsResponseGetCompaniesEVW getCompaniesListEVW(int companyID, ref string errorT)
        {
            // getCompaniesListEVW locates companyID in the full company list. If the company is a
            // root (master 0), it returns the whole table; otherwise it returns only that company
            // and its descendants, built by getCompaniesList1. Problems are reported in
            // retVal.error, not in errorT.
            if (typeDB == 1)
            {
                return getCompaniesListEVWCE(companyID, ref errorT);
            }

            if (typeDB == 2)
            {
                return getCompaniesListEVWSQL(companyID, ref errorT);
            }
            // id, master and name are parallel lists: entry i of each describes the same company.
            TVToolsResponseGetCompaniesEVW retVal = new TVToolsResponseGetCompaniesEVW();
            List<int> id = new List<int>();
            List<int> master = new List<int>();
            List<string> name = new List<string>();

            OleDbConnection conn = null;
            // Without loaded options the result carries the error text "error" and no lists are
            // filled.
            if (ok != 1)
            {
                retVal.error = "error";
                return retVal;
            }
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // Rows are sorted by Name, so the flat result and the child order in the
                    // subtree both follow Name order.
                    String query = "SELECT * FROM Companies ORDER BY Companies.Name;";
                    OleDbCommand cmd = new OleDbCommand(query);
                    cmd.Connection = conn;

                    OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        // The company ID and its master ID are parsed with myIntParse; name keeps
                        // the raw text.
                        id.Add(myIntParse(reader["companyID"].ToString()));
                        master.Add(myIntParse(reader["master_companyID"].ToString()));
                        name.Add((string)reader["Name"].ToString());
                    }
                    reader.Close();

                    // i is declared outside the loop so that it can be tested afterwards: break
                    // leaves i below id.Count, while no match leaves i equal to id.Count.
                    int i = 0;

                    for (i = 0; i < id.Count; i++)
                        if (id[i] == companyID)
                        {
                            // A root company gets every row in the table, including other trees
                            // whose master is also 0. For example, root 1 in a table with roots 1
                            // and 5 returns both trees.
                            if (master[i] == 0)   // root of the tree, easy ...
                            {
                                retVal.id = id;
                                retVal.master = master;
                                retVal.name = name;

                                break;
                            }
                            else
                            {
                                // getCompaniesList1 appends directly into retVal's lists, starting
                                // from the matched index i.
                                getCompaniesList1(ref retVal.id, ref retVal.master, ref retVal.name, i, id, master, name);
                                break;
                            }

                        }
                    // Reached only when no row has this companyID.
                    if (i >= id.Count)
                        retVal.error = "cannot find master company";

                }

            }
            catch (Exception ok1)
            {
                // Exceptions are reported in retVal.error, and the lists keep whatever had been
                // filled.
                retVal.error = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// sendCommandDatabase reads mes as "N!arguments", with N the command number before the
        /// first '!'. It runs commands 1 to 8 and returns a status string. It returns "" for an
        /// unknown N, a missing '!', a '!' in first position, unloaded options, or a command that
        /// failed; failures also set errorT. For example, "3!17" deletes company 17 and returns
        /// "ok".
        /// </summary>
        public string sendCommandDatabase(string mes, ref string errorT)
        {
            if (typeDB == 1)  // SQLS CE
            {
                return sendCommandDatabaseCE(mes, ref errorT);
            }

            if (typeDB == 2) // SQLS
            {
                return sendCommandDatabaseSQL(mes, ref errorT);
            }
            string retVal = "";
            OleDbConnection conn = null;
            if (ok != 1)
            {
                return retVal;
            }
            string smid;
            int mid = 0;

            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // get the command
                    int pos;

                    // pos 0 is rejected, so "!5" does nothing and returns "".
                    pos = mes.IndexOf('!');
                    if (pos != -1 && pos != 0)
                    {
                        smid = mes.Substring(0, pos);
                        mes = mes.Substring(pos + 1);
                        // From here on mes holds only the arguments; for "1!4!North!pw1" it is
                        // "4!North!pw1".
                        mid = myIntParse(smid);

                        switch (mid)
                        {
                            // "com:1!master_companyID!name!password
                            case 1:
                                {
                                    // Arguments are "master!name!password". The first '!' ends the
                                    // master ID and the next one separates name from password, so
                                    // a password may contain '!' but a name cannot. A missing '!'
                                    // gives IndexOf -1, which makes Substring throw; the exception
                                    // is caught into errorT.
                                    try
                                    {
                                        pos = mes.IndexOf('!');
                                        smid = mes.Substring(0, pos);
                                        mes = mes.Substring(pos + 1);
                                        int master_companyID = myIntParse(smid);
                                        pos = mes.IndexOf('!');
                                        string myName = mes.Substring(0, pos);
                                        string myPassword = mes.Substring(pos + 1);


                                        // Name and password are bound positionally in that order,
                                        // and the master ID is concatenated as a quoted literal.
                                        String query = "INSERT INTO Companies([Name], [password],[master_companyID]) VALUES (?, ?,'"
                                            + master_companyID +
                                        "');";
                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Connection = conn;

                                        cmd.Parameters.Add("@Name",
                                            OleDbType.Char, 50).Value = myName;
                                        cmd.Parameters.Add("@password",
                                            OleDbType.Char, 50).Value = myPassword;

                                        cmd.Connection = conn;
                                        cmd.ExecuteNonQuery();


                                        // @@Identity on the same connection yields the new
                                        // companyID. With it the result is "ok:" followed by the
                                        // ID, for example "ok:12".
                                        string SqlGetIdentity = "Select @@Identity";

                                        cmd.CommandText = SqlGetIdentity;


                                        int companyID = (int)cmd.ExecuteScalar();

                                        cmd.Dispose();

                                        retVal = "ok:" + companyID;
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }

                                }
                                break;
                            // update 
                            case 2:
                                {
                                    // Arguments are "companyID!name!password", parsed with the
                                    // same '!' rules as command 1.
                                    try
                                    {
                                        pos = mes.IndexOf('!');
                                        smid = mes.Substring(0, pos);
                                        mes = mes.Substring(pos + 1);
                                        int companyID = myIntParse(smid);
                                        pos = mes.IndexOf('!');
                                        string myName = mes.Substring(0, pos);
                                        string myPassword = mes.Substring(pos + 1);

                                        string query = "UPDATE Companies SET Companies.[Name]=?, Companies.[password]=? WHERE ((Companies.companyID)=" + companyID +
                                            ");";
                                        // retVal is set to the SQL text before the statement runs,
                                        // so if ExecuteNonQuery throws, the caller gets that text
                                        // back along with errorT.
                                        retVal = query;

                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Parameters.AddWithValue("@Name", myName);
                                        cmd.Parameters.AddWithValue("@password", myPassword);
                                        cmd.Connection = conn;
                                        cmd.ExecuteNonQuery();
                                        cmd.Dispose();

                                        // On success the reply repeats the SQL text, the new name
                                        // and the new password.
                                        retVal = "ok myQuery:" + query + " name:"+myName + " password:" + myPassword;
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }
                                }
                                break;
                            case 3:
                                {
                                    try
                                    {
                                        // The whole argument is parsed as one company ID. Only
                                        // that Companies row is deleted; its child companies and
                                        // its Computers rows are left as they are.
                                        int companyID = myIntParse(mes);
                                        String query = "DELETE * FROM Companies WHERE ((Companies.companyID)=" + companyID +
                                            ");";
                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Connection = conn;
                                        cmd.ExecuteNonQuery();
                                        cmd.Dispose();

                                        retVal = "ok";
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }
                                }
                                break;
                            case 4:
                                {
                                    try
                                    {
                                        // A comma-separated list such as "5,9" deletes counterIDs
                                        // 5 and then 9, one statement each. A trailing comma
                                        // leaves an empty remainder, which ends the loop. An
                                        // exception stops the remaining deletes but keeps the ones
                                        // already done. Without a comma the argument is one ID.
                                        int pos1 = mes.IndexOf(',');
                                        if (pos1 != -1)
                                        {
                                            while (mes != null && mes != "")
                                            {
                                                int pos2 = mes.IndexOf(',');

                                                string stemp;
                                                if (pos2 == -1)
                                                {
                                                    stemp = mes;
                                                    mes = null;
                                                }
                                                else
                                                {
                                                    stemp = mes.Substring(0, pos2);
                                                    mes = mes.Substring(pos2 + 1);
                                                }

                                                int counterID = myIntParse(stemp);
                                                String query = "DELETE * FROM Computers WHERE ((Computers.counterID)=" + counterID + ");";
                                                OleDbCommand cmd = new OleDbCommand(query);
                                                cmd.Connection = conn;
                                                cmd.ExecuteNonQuery();
                                                cmd.Dispose();
                                            }
                                        }
                                        else
                                        {
                                            int counterID = myIntParse(mes);
                                            String query = "DELETE * FROM Computers WHERE ((Computers.counterID)=" + counterID + ");";
                                            OleDbCommand cmd = new OleDbCommand(query);
                                            cmd.Connection = conn;
                                            cmd.ExecuteNonQuery();
                                            cmd.Dispose();
                                        }
                                        retVal = "ok";
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }
                                }
                                break;
                            // retrieve the company password
                            case 5:
                                {
                                    try
                                    {
                                        // The argument is one company ID. The reply is "com:5!"
                                        // plus the stored password, or an error text that includes
                                        // the query.
                                        int companyID = myIntParse(mes);

                                        String query = "SELECT * FROM Companies WHERE (Companies.companyID)=" + companyID + ";";
                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Connection = conn;

                                        // CloseConnection makes reader.Close() close the
                                        // connection as well; the finally check then skips its own
                                        // Close.
                                        OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                                        if (reader.Read())
                                        {
                                            retVal = "com:5!" + reader["password"].ToString();

                                        }
                                        else
                                        {
                                            retVal = "com:5!error:id not found in database (" + query + ")";
                                        }
                                        reader.Close();
                                    }
                                    catch (Exception ok)
                                    {
                                        errorT = ok.Message;
                                    }
                                }
                                break;
                            // delete all offline icons.
                            case 6:
                                {
                                    try
                                    {
                                        // Every Computers row with company_ID 0 is deleted,
                                        // whatever its type.
                                        int companyID = 0; // offline has companyID = 0
                                        String query = "DELETE * FROM Computers WHERE ((Computers.company_ID)=" + companyID + ");";
                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Connection = conn;
                                        cmd.ExecuteNonQuery();
                                        cmd.Dispose();

                                        retVal = "ok";
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }
                                }
                                break;

                            case 7: //eid OK  delete (com:7 .TVTServices DELETE. ) plusieurs éléments supprimés

                                {
                                    try
                                    {
                                        // The same comma-list handling as command 4, but rows are
                                        // deleted from Customers by its compteur column. For
                                        // example, "7!3,8" deletes compteur 3 and 8 and returns
                                        // "ok".
                                        int pos1 = mes.IndexOf(',');
                                        if (pos1 != -1)
                                        {
                                            while (mes != null && mes != "")
                                            {
                                                int pos2 = mes.IndexOf(',');

                                                string stemp;
                                                if (pos2 == -1)
                                                {
                                                    stemp = mes;
                                                    mes = null;
                                                }
                                                else
                                                {
                                                    stemp = mes.Substring(0, pos2);
                                                    mes = mes.Substring(pos2 + 1);
                                                }

                                                int counterID = myIntParse(stemp);
                                                String query = "DELETE FROM Customers WHERE ((Customers.compteur)=" + counterID + ");";
                                                OleDbCommand cmd = new OleDbCommand(query);
                                                cmd.Connection = conn;
                                                cmd.ExecuteNonQuery();
                                                cmd.Dispose();
                                            }

                                        }
                                        else
                                        {
                                            int counterID = myIntParse(mes);
                                            String query = "DELETE FROM Customers WHERE ((Customers.compteur)=" + counterID + ");";
                                            OleDbCommand cmd = new OleDbCommand(query);
                                            cmd.Connection = conn;
                                            cmd.ExecuteNonQuery();
                                            cmd.Dispose();
                                        }
                                        retVal = "ok";
                                    }
                                    catch (Exception era)
                                    {
                                        errorT = era.Message;
                                    }
                                }
                                break;


                            // device id found ?   com:8!name  (used in eid)   
                            case 8:
                                {
                                    try
                                    {
                                        // The whole argument is the device name, matched against
                                        // PCName across every type and company.
                                        string deviceName = mes;

                                        String query = "SELECT * FROM Computers WHERE (Computers.PCName)=?;";
                                        OleDbCommand cmd = new OleDbCommand(query);
                                        cmd.Parameters.AddWithValue("@PCName", deviceName);
                                        cmd.Connection = conn;

                                        OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                                        // Only whether a row exists matters; no column is read.
                                        if (reader.Read())
                                        {
                                            retVal = "com:8!found";
                                        }
                                        else
                                        {
                                            retVal = "com:8!not found";
                                        }
                                        reader.Close();

                                    }
                                    catch (Exception ok)
                                    {
                                        errorT = ok.Message;
                                    }
                                }
                                break;


                        }
                    }
                }

            }
            catch (Exception ok1)
            {
                errorT = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            // Commands that failed return "", except command 2, which returns its SQL text.
            return retVal;
        }

        /// <summary>
        /// getPlayerPCList1 runs one query per entry of companyIDs and appends rows in the order of
        /// the array, sorted by PCName within each company. An empty array returns an empty list. A
        /// repeated ID adds its rows again. If an error occurs partway, the rows already added are
        /// kept and returned with errorT set.
        /// </summary>
        public List<TVToolsResponseComputersEVW> getPlayerPCList1(int[] companyIDs, ref string errorT)
        {            
            if (typeDB == 1)
            {
                return getPlayerPCList1CE(companyIDs, ref errorT);
            }

            if (typeDB == 2)
            {
                return getPlayerPCList1SQL(companyIDs, ref errorT);
            }

            List<TVToolsResponseComputersEVW> retVal = new List<TVToolsResponseComputersEVW>();
            OleDbConnection conn = null;
            if (ok != 1)
            {
                return retVal;
            }
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    foreach (int companyID in companyIDs)
                    {
                        // Each company ID is concatenated into its own query.
                        String query = "SELECT * FROM Computers WHERE (Computers.company_ID=" + companyID + ") ORDER BY Computers.PCName;";
                        OleDbCommand cmd = new OleDbCommand(query);
                        cmd.Connection = conn;

                        // The reader is opened without CloseConnection so the same connection can
                        // serve the next company's query. That requires closing each reader before
                        // the next command runs.
                        OleDbDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // A new object is created for each row. Columns are read by position,
                            // using the same 0 to 16 mapping as findPlayerPC.
                            TVToolsResponseComputersEVW t = new TVToolsResponseComputersEVW();

                            // id
                            if (!reader.IsDBNull(0)) t.counterID = reader.GetInt32(0);
                            // name
                            if (!reader.IsDBNull(1)) t.PCName = reader.GetString(1);
                            //machineCode 
                            if (!reader.IsDBNull(2)) t.machineCode = reader.GetString(2);
                            // type
                            if (!reader.IsDBNull(3)) t.type = reader.GetInt32(3);
                            // company_ID
                            if (!reader.IsDBNull(4)) t.company_ID = reader.GetInt32(4);
                            // Description
                            if (!reader.IsDBNull(5)) t.Description = reader.GetString(5);
                            // MaintenanceType
                            if (!reader.IsDBNull(6)) t.MaintenanceType = reader.GetInt32(6);
                            // MaintenanceLogin
                            if (!reader.IsDBNull(7)) t.MaintenanceLogin = reader.GetString(7);
                            // MaintenancePassword
                            if (!reader.IsDBNull(8)) t.MaintenancePassword = reader.GetString(8);
                            // MaintenanceName
                            if (!reader.IsDBNull(9)) t.MaintenanceName = reader.GetString(9);
                            // S1
                            if (!reader.IsDBNull(10)) t.S1 = reader.GetString(10);
                            // S2
                            if (!reader.IsDBNull(11)) t.S2 = reader.GetString(11);
                            // S3
                            if (!reader.IsDBNull(12)) t.S3 = reader.GetString(12);
                            // S4
                            if (!reader.IsDBNull(13)) t.S4 = reader.GetString(13);
                            // S5
                            if (!reader.IsDBNull(14)) t.S5 = reader.GetString(14);
                            // S6
                            if (!reader.IsDBNull(15)) t.S6 = reader.GetString(15);
                            // level
                            if (!reader.IsDBNull(16)) t.level = reader.GetInt32(16);

                            retVal.Add(t);

                        }
                        // Closing here is what allows the next company's command to run on this
                        // connection.
                        reader.Close();
                    }
                }
            }
            catch (Exception ok1)
            {
                errorT = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// getPlayerPC returns the Computers row with this counterID as a new object. It returns
        /// null when options are not loaded, when no row matches, or when the query fails before a
        /// row is read.
        /// </summary>
        public TVToolsResponseComputersEVW getPlayerPC(int ID, ref string errorT)
        {
            if (typeDB == 1)
            {
                return getPlayerPCCE(ID, ref errorT);
            }

            if (typeDB == 2)
            {
                return getPlayerPCSQL(ID, ref errorT);
            }

            TVToolsResponseComputersEVW retVal = null;
            OleDbConnection conn = null;
            if (ok != 1)
            {
                return retVal;
            }
            try
            {
                conn = new OleDbConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    // The ID is concatenated into the SQL. No machine code is checked, unlike
                    // findPlayerPC.
                    String query = "SELECT * FROM Computers WHERE (Computers.counterID=" + ID + ") ;";
                    OleDbCommand cmd = new OleDbCommand(query);
                    cmd.Connection = conn;

                    OleDbDataReader reader = cmd.ExecuteReader();
                    // Because this is a while loop, each row read replaces retVal, so if several
                    // rows matched, the last one would be returned.
                    while (reader.Read())
                    {
                        retVal = new TVToolsResponseComputersEVW();

                        // id
                        if (!reader.IsDBNull(0)) retVal.counterID = reader.GetInt32(0);
                        // name
                        if (!reader.IsDBNull(1)) retVal.PCName = reader.GetString(1);
                        //machineCode 
                        if (!reader.IsDBNull(2)) retVal.machineCode = reader.GetString(2);
                        // type
                        if (!reader.IsDBNull(3)) retVal.type = reader.GetInt32(3);
                        // company_ID
                        if (!reader.IsDBNull(4)) retVal.company_ID = reader.GetInt32(4);
                        // Description
                        if (!reader.IsDBNull(5)) retVal.Description = reader.GetString(5);
                        // MaintenanceType
                        if (!reader.IsDBNull(6)) retVal.MaintenanceType = reader.GetInt32(6);
                        // MaintenanceLogin
                        if (!reader.IsDBNull(7)) retVal.MaintenanceLogin = reader.GetString(7);
                        // MaintenancePassword
                        if (!reader.IsDBNull(8)) retVal.MaintenancePassword = reader.GetString(8);
                        // MaintenanceName
                        if (!reader.IsDBNull(9)) retVal.MaintenanceName = reader.GetString(9);
                        // S1
                        if (!reader.IsDBNull(10)) retVal.S1 = reader.GetString(10);
                        // S2
                        if (!reader.IsDBNull(11)) retVal.S2 = reader.GetString(11);
                        // S3
                        if (!reader.IsDBNull(12)) retVal.S3 = reader.GetString(12);
                        // S4
                        if (!reader.IsDBNull(13)) retVal.S4 = reader.GetString(13);
                        // S5
                        if (!reader.IsDBNull(14)) retVal.S5 = reader.GetString(14);
                        // S6
                        if (!reader.IsDBNull(15)) retVal.S6 = reader.GetString(15);
                        // level
                        if (!reader.IsDBNull(16)) retVal.level = reader.GetInt32(16);

                    }
                    // If a column read throws, this line is skipped. retVal may then be a partly
                    // filled object, and errorT holds the message.
                    reader.Close();
                }
            }
            catch (Exception ok1)
            {
                errorT = ok1.Message;
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            // This is null unless at least one row was read.
            return retVal;
        }
    }
}
