/*
 * Keeps the Computers and Companies tables of a SQL Server database in step with the devices and
 * admin tools that call into it. findDeviceSQL matches a device by name and type, or by a
 * case-insensitive name search within its company, checks its machine code, compares the stored
 * network and extra fields with the reported ones, and inserts the device when the device limit
 * allows. The other lookups read one Computers row into a TVToolsResponseComputersEVW, rename and
 * reassign a row, or build a company list, while sendCommandDatabaseSQL parses a '!'-separated
 * command string and runs one of eight actions. Each method opens its own connection from
 * myConnectionString and closes and disposes it in a finally block, so nothing is shared between
 * calls; all but getDeviceSQL skip the database unless the field ok equals 1. Database errors are
 * caught and reported as text in errorT, or in the error field of the returned object for
 * getCompaniesListEVWSQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using QuaviZo.sources;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Registers or recognises a device and returns its Computers counterID as a string, or "0"
        /// when no row is matched or inserted (including when ok is not 1). errorT, not the return
        /// value, signals failure, since a matched row's id is returned even when the machine-code
        /// check fails. Through ref, scheduleLevel receives a stored non-empty S1 and level
        /// receives the stored Level when it parses. mustSetIP is only ever set to true here and is
        /// never reset.
        /// </summary>
        public string findDeviceSQL(int type, string name, string machineCode, string mac,
            string ipLocal, string freeSpace, ref string scheduleLevel, int myCompanyID,
            string ipC, ref bool mustSetIP, ref int level, string vars0, string vars1, string vars2, ref string errorT)
        {
            // ret stays 0 unless a row is read or an insert succeeds, and it is the only value
            // returned.
            int ret = 0;
            SqlConnection conn = null;

            // Clients that send no machine code get a platform name from their type: type 2
            // becomes "Android", 4 "Samsung" and 5 "HTML5". Any other type keeps the empty string,
            // which then takes part in the comparisons below as is.
            if (machineCode == "")
            {
                switch (type)
                {
                    case 2:
                        machineCode = "Android";
                        break;
                    case 5:
                        machineCode = "HTML5";
                        break;
                    case 4:
                        machineCode = "Samsung";
                        break;
                }
            }

            // All database work, the device-limit lookup included, depends on ok being 1;
            // otherwise the method returns "0" straight away.
            if (ok == 1)
            {
                // Device limit for new inserts. It starts at 2, can be raised from the company key
                // data, and is never left below 2.
                int maxDevices = 2;

                // A searchKeySQL result of "0" skips the parsing below and keeps the default limit
                // of 2.
                string searchmasterKeyResult = searchKeySQL(myCompanyID, ref errorT);
                if (searchmasterKeyResult != "0")
                {
                    string codeI = "", codeMI = "", keyI = "", keyMI = "", graceI = "", extraBool = "", extraStr = "";
                    // extraitMatru fills the ref strings from the key record, and only codeMI is
                    // used here, as the candidate device limit. A false result leaves the limit at
                    // 2.
                    if (extraitMatru(searchmasterKeyResult, ref codeI, ref codeMI, ref keyI, ref keyMI, ref graceI,
                            ref extraBool, ref extraStr, ref errorT))
                    {
                        try
                        {
                            // Any exception from myIntParse is swallowed, so a codeMI that does
                            // not parse keeps the limit at 2.
                            maxDevices = myIntParse(codeMI);
                        }
                        catch
                        {
                        } // stay at 2
                    }
                }

                // Clamp: a parsed limit of 0, 1 or a negative number is raised to 2, so the limit
                // is at least 2 in every case.
                if (maxDevices < 2)
                {
                    maxDevices = 2;
                }

                try
                {
                    conn = new SqlConnection(myConnectionString);
                    if (conn != null)
                    {
                        conn.Open();
                        // The first lookup is exact: same PCName and same type. A device of
                        // another type with the same name does not match here.
                        const string myQ3 =
                            "SELECT * FROM Computers WHERE (((Computers.PCName)=@PCName) AND ((Computers.type)=@Type));";
                        var comm3 = new SqlCommand(myQ3);
                        comm3.Connection = conn;

                        comm3.Parameters.Add("@PCName", SqlDbType.NVarChar, 255).Value = name;
                        comm3.Parameters.Add("@Type", SqlDbType.Int).Value = type;

                        // Locals for the matched row's stored values; each stays empty when its
                        // column read fails.
                        string machineCodeDT = "";
                        var schedTemp = "";
                        var ip = "";
                        var extraS = "";

                        // Only one row is read, so if several rows share name and type, only the
                        // first returned is used.
                        var reader = comm3.ExecuteReader();
                        if (reader.Read())
                        {
                            try
                            {
                                // counterID is read by name and becomes the return value. If this
                                // read throws, the catch below records a parse error and ret keeps
                                // 0.
                                int i = reader.GetOrdinal("counterID");
                                ret = reader.GetInt32(i);

                                // machineCodeDT holds the stored machine code for the identity
                                // check below.
                                machineCodeDT = reader["machineCode"].ToString();
                                try
                                {
                                    // S1 is the stored schedule level. A failed read leaves
                                    // schedTemp empty, which later causes the caller's
                                    // scheduleLevel to be written into S1.
                                    schedTemp = reader["S1"].ToString();
                                }
                                catch
                                {
                                }

                                if (schedTemp == null)
                                {
                                    schedTemp = "";
                                }

                                try
                                {
                                    // S4 holds the stored IP data; getArgument reads position 4
                                    // from it for the comparison with ipC.
                                    ip = reader["S4"].ToString();
                                }
                                catch
                                {
                                }

                                if (ip == null)
                                {
                                    ip = "";
                                }

                                // A NULL column gives an empty string through ToString.
                                // Int32.Parse then throws, as it does for any non-numeric text,
                                // and the caller's level is left unchanged.
                                string DTlevel = reader["Level"].ToString();
                                try
                                {
                                    level = Int32.Parse(DTlevel);
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // S5 carries the stored values compared below: position 1
                                    // against mac, 2 against freeSpace, 3 against ipLocal, and 5
                                    // to 7 against vars0 to vars2.
                                    extraS = reader["S5"].ToString();
                                }
                                catch
                                {
                                }

                                if (extraS == null)
                                {
                                    extraS = "";
                                }

                                // The reader is closed here, before the connection is reused for
                                // the S1 update, because a SqlConnection carries only one open
                                // reader at a time unless multiple active result sets are enabled.
                                reader.Close();
                                reader.Dispose();
                                comm3.Dispose();
                            }
                            catch (Exception e)
                            {
                                // Any failure in the column reads is reported as a parse error.
                                // The machine-code check below still runs, but the comparison
                                // block after it is skipped because errorT is no longer empty.
                                errorT = "findDeviceCE: error in Parse " + e.Message;
                            }

                            // Identity check: a device is refused only when the incoming and
                            // stored codes differ and neither is one of the three platform names.
                            // Example: incoming "A1" with stored "B2" sets the error; incoming
                            // "A1" with stored "Android" passes; incoming "Android" with stored
                            // "B2" passes.
                            if (machineCode != "Samsung" && machineCode != "HTML5" && machineCode != "Android" &&
                                machineCode != machineCodeDT &&
                                machineCodeDT != "Android" && machineCodeDT != "HTML5" && machineCodeDT != "Samsung")
                            {
                                errorT =
                                    "findDeviceCE error: same device name, but not the same uniqueID in database. Cannot connect.";
                            }

                            // The comparison and S1 steps run only with an empty errorT. Text left
                            // there by the caller, by searchKeySQL or extraitMatru, or by the
                            // checks above skips them, while ret still holds the matched id.
                            if (errorT is null || errorT == "")
                            {
                                var ip2 = "";
                                if (ip != null && ip != "")
                                {
                                    ip2 = getArgument(ip, 4);
                                    if (ipC != "" && ip2 != ipC)
                                    {
                                        mustSetIP = true;
                                    }
                                }
                                else if (ipC != "")
                                {
                                    // An empty stored S4 together with a reported ipC also counts
                                    // as a change.
                                    mustSetIP = true;
                                }

                                // The S5 positions are compared one by one. Any single difference
                                // is enough, and later matches do not clear it.
                                var mac2 = getArgument(extraS, 1);
                                if (mac != "" && mac != mac2)
                                {
                                    mustSetIP = true;
                                }

                                var ipLocal2 = getArgument(extraS, 3);
                                if (ipLocal != "" && ipLocal2 != ipLocal)
                                {
                                    mustSetIP = true;
                                }

                                var freeSpace2 = getArgument(extraS, 2);
                                if (freeSpace != "" && freeSpace != freeSpace2)
                                {
                                    mustSetIP = true;
                                }

                                // freeSpace2 is reused for positions 5, 6 and 7, which are
                                // compared with vars0, vars1 and vars2 in that order.
                                freeSpace2 = getArgument(extraS, 5);
                                if (vars0 != "" && vars0 != freeSpace2)
                                {
                                    mustSetIP = true;
                                }

                                freeSpace2 = getArgument(extraS, 6);
                                if (vars1 != "" && vars1 != freeSpace2)
                                {
                                    mustSetIP = true;
                                }

                                freeSpace2 = getArgument(extraS, 7);
                                if (vars2 != "" && vars2 != freeSpace2)
                                {
                                    mustSetIP = true;
                                }

                                // A stored non-empty schedule level takes precedence and is copied
                                // back to the caller through scheduleLevel.
                                if (schedTemp != null && schedTemp != "")
                                {
                                    if (schedTemp != scheduleLevel)
                                    {
                                        scheduleLevel = schedTemp;
                                    }
                                }
                                else
                                {
                                    // With no stored S1, the caller's scheduleLevel, or an empty
                                    // string for null, is saved on the matched row, identified by
                                    // counterID.
                                    const string inQ =
                                        "UPDATE Computers SET [S1]=@S1 WHERE (([counterID])=@ID);";
                                    // A new command replaces comm3; the previous one was disposed
                                    // together with the reader above.
                                    comm3 = new SqlCommand(inQ);
                                    comm3.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = scheduleLevel ?? "";
                                    comm3.Parameters.Add("@ID", SqlDbType.Int).Value = ret;

                                    comm3.Connection = conn;
                                    comm3.ExecuteNonQuery();
                                    comm3.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // The exact lookup found nothing, so the first reader and command are
                            // released before the fallback query reuses the connection.
                            reader.Close();
                            reader.Dispose();
                            comm3.Dispose();

                            bool notFound = true;
                            // Fallback: fetch all rows of this company, whatever their type,
                            // ordered by name, and search them in code for a case-insensitive name
                            // match.
                            const string myQ =
                                "SELECT * FROM Computers WHERE (Computers.company_ID=@CompanyID) ORDER BY Computers.PCName;";
                            comm3 = new SqlCommand(myQ);
                            comm3.Connection = conn;
                            comm3.Parameters.Add("@CompanyID", SqlDbType.Int).Value = myCompanyID;

                            reader = comm3.ExecuteReader();
                            while (reader.Read())
                            {
                                // Column 1 is read as the name, matching the PCName position used
                                // by findPlayerPCSQL. A NULL there makes GetString throw, and the
                                // outer catch reports it.
                                var nameDT = reader.GetString(1);
                                // Example: a stored "Lobby-TV" matches a requested "lobby-tv". The
                                // first match in name order is handled, and the loop ends at the
                                // break below.
                                if (string.Compare(nameDT, name, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    notFound = false;

                                    try
                                    {
                                        int i = reader.GetOrdinal("counterID");
                                        ret = reader.GetInt32(i);

                                        machineCodeDT = reader["machineCode"].ToString();
                                        try
                                        {
                                            schedTemp = reader["S1"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        if (schedTemp == null)
                                        {
                                            schedTemp = "";
                                        }

                                        try
                                        {
                                            ip = reader["S4"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        if (ip == null)
                                        {
                                            ip = "";
                                        }

                                        string DTlevel = reader["Level"].ToString();
                                        try
                                        {
                                            level = Int32.Parse(DTlevel);
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            extraS = reader["S5"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        if (extraS == null)
                                        {
                                            extraS = "";
                                        }

                                        // The reader is closed inside the loop before the S1
                                        // update, and every match path leaves the loop by break
                                        // right after, so the reader is never read again.
                                        reader.Close();
                                        reader.Dispose();
                                        comm3.Dispose();
                                    }
                                    catch (Exception e)
                                    {
                                        errorT = "findDeviceCE: error in Parse " + e.Message;
                                    }

                                    // Same identity rule as for the exact match.
                                    if (machineCode != "Samsung" && machineCode != "HTML5" &&
                                        machineCode != "Android" && machineCode != machineCodeDT &&
                                        machineCodeDT != "Android" && machineCodeDT != "HTML5" &&
                                        machineCodeDT != "Samsung")
                                    {
                                        errorT =
                                            "findDeviceCE error: same device name, but not the same uniqueID in database. Cannot connect.";
                                    }

                                    // Here an error ends the loop at once. The match has already
                                    // set ret and cleared notFound, so no insert follows.
                                    if (errorT != null && errorT != "")
                                    {
                                        break;
                                    }

                                    var ip2 = "";
                                    if (ip != null && ip != "")
                                    {
                                        ip2 = getArgument(ip, 4);
                                        if (ipC != "" && ip2 != ipC)
                                        {
                                            mustSetIP = true;
                                        }
                                    }
                                    else if (ipC != "")
                                    {
                                        mustSetIP = true;
                                    }

                                    var mac2 = getArgument(extraS, 1);
                                    if (mac != "" && mac != mac2)
                                    {
                                        mustSetIP = true;
                                    }

                                    var ipLocal2 = getArgument(extraS, 3);
                                    if (ipLocal != "" && ipLocal2 != ipLocal)
                                    {
                                        mustSetIP = true;
                                    }

                                    var freeSpace2 = getArgument(extraS, 2);
                                    if (freeSpace != "" && freeSpace != freeSpace2)
                                    {
                                        mustSetIP = true;
                                    }

                                    freeSpace2 = getArgument(extraS, 5);
                                    if (vars0 != "" && vars0 != freeSpace2)
                                    {
                                        mustSetIP = true;
                                    }

                                    freeSpace2 = getArgument(extraS, 6);
                                    if (vars1 != "" && vars1 != freeSpace2)
                                    {
                                        mustSetIP = true;
                                    }

                                    freeSpace2 = getArgument(extraS, 7);
                                    if (vars2 != "" && vars2 != freeSpace2)
                                    {
                                        mustSetIP = true;
                                    }

                                    // Same schedule handling as for the exact match: a stored S1
                                    // is returned, and an empty one is filled from scheduleLevel.
                                    if (schedTemp != null && schedTemp != "")
                                    {
                                        if (schedTemp != scheduleLevel)
                                        {
                                            scheduleLevel = schedTemp;
                                        }
                                    }
                                    else
                                    {
                                        const string inQ2 =
                                            "UPDATE Computers SET [S1]=@S1 WHERE (([counterID])=@ID);";
                                        comm3 = new SqlCommand(inQ2);

                                        comm3.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = scheduleLevel ?? "";
                                        comm3.Parameters.Add("@ID", SqlDbType.Int).Value = ret;

                                        comm3.Connection = conn;
                                        comm3.ExecuteNonQuery();
                                        comm3.Dispose();
                                    }

                                    // Only the first case-insensitive match is handled.
                                    break;
                                }
                            }

                            // No row was found by exact name and type, nor by case-insensitive
                            // name in this company. The loop ran to its end, so the reader is
                            // still open and is closed here before the count and insert.
                            if (notFound)
                            {
                                reader.Close();
                                reader.Dispose();
                                comm3.Dispose();

                                // The count covers every row of types 2, 4 and 5 in the whole
                                // table, not only this company's rows. If the count fails, errorT
                                // records it and deviceCount stays 0 for the check below.
                                int deviceCount = 0;
                                const string countDevices =
                                    "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type=2) OR (Computers.type=4) OR (Computers.type=5));";
                                try
                                {
                                    comm3 = new SqlCommand(countDevices);
                                    comm3.Connection = conn;
                                    deviceCount = Convert.ToInt32(comm3.ExecuteScalar());
                                    comm3.Dispose();
                                }
                                catch (Exception e)
                                {
                                    errorT = " findDeviceCE error getting number of device in Computers " +
                                             e.Message;
                                }

                                // Example: with the default limit of 2 and two such rows present,
                                // the message ends "(2/2)" and nothing is inserted; with one row
                                // present, the insert goes ahead.
                                if (deviceCount >= maxDevices)
                                {
                                    errorT =
                                        " findDeviceCE error inserting Device: too many android devices! (" +
                                        deviceCount + "/" + maxDevices + ")";
                                }
                                else
                                {
                                    // A new row has no stored IP or S5 data, so the caller is told
                                    // to set them.
                                    mustSetIP = true;
                                    // The insert stores name, machine code, the caller's
                                    // scheduleLevel as S1, type and company; the other columns are
                                    // not set here.
                                    const string inQ =
                                        "INSERT INTO Computers([PCName], [machineCode],[S1],[type],[company_ID]) VALUES (@PCName, @machineCode, @S1, @type, @company_ID);";
                                    comm3 = new SqlCommand(inQ);

                                    comm3.Parameters.Add("@PCName", SqlDbType.NVarChar, 255).Value = name;
                                    comm3.Parameters.Add("@machineCode", SqlDbType.NVarChar, 255).Value =
                                        machineCode;
                                    comm3.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = scheduleLevel;

                                    comm3.Parameters.Add("@type", SqlDbType.Int).Value = type;
                                    comm3.Parameters.Add("@company_ID", SqlDbType.Int).Value = myCompanyID;

                                    try
                                    {
                                        comm3.Connection = conn;
                                        comm3.ExecuteNonQuery();

                                        // The new counterID is read with Select @@Identity on the
                                        // same command and connection, and it becomes the return
                                        // value.
                                        const string lastIns = "Select @@Identity";
                                        comm3.CommandText = lastIns;
                                        ret = Convert.ToInt32(comm3.ExecuteScalar());
                                        comm3.Dispose();
                                    }
                                    catch (Exception e)
                                    {
                                        // An insert failure reports the message and leaves ret at
                                        // 0.
                                        errorT =
                                            " findDeviceCE error inserting Device: must be already inserted with a different company or different machine code error=" +
                                            e.Message;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions not caught further in, such as a failed Open, end up here; ret
                    // keeps whatever value it had reached.
                    errorT = "findDeviceCE " + ex.Message;
                }
                finally
                {
                    // The connection is closed if it is still open and is disposed on every path.
                    if (conn != null)
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }

                        conn.Dispose();
                    }
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// Loads the Computers row whose counterID and machineCode both match into a new
        /// TVToolsResponseComputersEVW assigned to t, and returns its PCName. The result is an
        /// empty string when ok is not 1, no row matches or the name is NULL. With no match, t is
        /// left as the caller passed it and errorT names the id and machine code.
        /// </summary>
        public string findPlayerPCSQL(int id, string machineCode, ref TVToolsResponseComputersEVW t,
            ref string errorT)
        {
            string ret = "";
            SqlConnection conn = null;
            if (ok == 1)
            {
                try
                {
                    conn = new SqlConnection(myConnectionString);
                    if (conn != null)
                    {
                        conn.Open();
                        // Both keys must match, so a correct id with a different machine code is
                        // treated as not found.
                        const string myQ =
                            "SELECT * FROM Computers WHERE (((Computers.counterID)=@id) AND ((Computers.machineCode)=@machineCode));";
                        SqlCommand comm = new SqlCommand(myQ);
                        comm.Parameters.Add("@id", SqlDbType.Int).Value = id;
                        comm.Parameters.Add("@machineCode", SqlDbType.NVarChar, 255).Value = machineCode;
                        comm.Connection = conn;

                        // With CloseConnection, closing the reader also closes the connection, so
                        // the finally block usually only has to dispose it.
                        SqlDataReader reader = comm.ExecuteReader(CommandBehavior.CloseConnection);
                        if (reader.Read())
                        {
                            t = new TVToolsResponseComputersEVW();

                            // Columns are read by position, from 0 for counterID to 16 for level,
                            // so this mapping depends on the table's column order. A NULL column
                            // leaves that member at its default.
                            if (!reader.IsDBNull(0))
                            {
                                t.counterID = reader.GetInt32(0);
                            }

                            if (!reader.IsDBNull(1))
                            {
                                t.PCName = reader.GetString(1);
                                // Only a non-NULL name becomes the return value.
                                ret = t.PCName;
                            }

                            if (!reader.IsDBNull(2))
                            {
                                t.machineCode = reader.GetString(2);
                            }

                            if (!reader.IsDBNull(3))
                            {
                                t.type = reader.GetInt32(3);
                            }

                            if (!reader.IsDBNull(4))
                            {
                                t.company_ID = reader.GetInt32(4);
                            }

                            if (!reader.IsDBNull(5))
                            {
                                t.Description = reader.GetString(5);
                            }

                            if (!reader.IsDBNull(6))
                            {
                                t.MaintenanceType = reader.GetInt32(6);
                            }

                            if (!reader.IsDBNull(7))
                            {
                                t.MaintenanceLogin = reader.GetString(7);
                            }

                            if (!reader.IsDBNull(8))
                            {
                                t.MaintenancePassword = reader.GetString(8);
                            }

                            if (!reader.IsDBNull(9))
                            {
                                t.MaintenanceName = reader.GetString(9);
                            }

                            if (!reader.IsDBNull(10))
                            {
                                t.S1 = reader.GetString(10);
                            }

                            if (!reader.IsDBNull(11))
                            {
                                t.S2 = reader.GetString(11);
                            }

                            if (!reader.IsDBNull(12))
                            {
                                t.S3 = reader.GetString(12);
                            }

                            if (!reader.IsDBNull(13))
                            {
                                t.S4 = reader.GetString(13);
                            }

                            if (!reader.IsDBNull(14))
                            {
                                t.S5 = reader.GetString(14);
                            }

                            if (!reader.IsDBNull(15))
                            {
                                t.S6 = reader.GetString(15);
                            }

                            if (!reader.IsDBNull(16))
                            {
                                t.level = reader.GetInt32(16);
                            }
                        }
                        else
                        {
                            errorT = "cannot find PlayerPC in Database for id=" + id + " machineCode=" +
                                     machineCode;
                        }

                        reader.Close();
                        reader.Dispose();
                        comm.Dispose();
                    }
                }
                catch (Exception e)
                {
                    // The detailed message goes to AjouteDebugSQL, and the caller only gets a
                    // generic text in errorT.
                    AjouteDebugSQL("getComputerSQL error=" + e.Message);
                    errorT = "Database error: failed to get computer";
                }
                finally
                {
                    if (conn != null)
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }

                        conn.Dispose();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the same row mapping as findPlayerPCSQL, but matches on counterID alone and skips
        /// the ok check. Returns the filled object, or null when no row matches or an exception
        /// occurs; errorT is set in both of those cases.
        /// </summary>
        public TVToolsResponseComputersEVW getDeviceSQL(int id, ref string errorT)
        {
            TVToolsResponseComputersEVW t = null;
            string ret = "";
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // Only the id is matched, so any stored machine code is accepted.
                    const string myQ = "SELECT * FROM Computers WHERE (Computers.counterID=@id);";
                    SqlCommand comm = new SqlCommand(myQ);
                    comm.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    comm.Connection = conn;

                    SqlDataReader reader = comm.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.Read())
                    {
                        t = new TVToolsResponseComputersEVW();

                        // Same positional mapping from 0 to 16 as in findPlayerPCSQL; the two must
                        // change together if the table's column order changes.
                        if (!reader.IsDBNull(0))
                        {
                            t.counterID = reader.GetInt32(0);
                        }

                        if (!reader.IsDBNull(1))
                        {
                            t.PCName = reader.GetString(1);
                            ret = t.PCName;
                        }

                        if (!reader.IsDBNull(2))
                        {
                            t.machineCode = reader.GetString(2);
                        }

                        if (!reader.IsDBNull(3))
                        {
                            t.type = reader.GetInt32(3);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            t.company_ID = reader.GetInt32(4);
                        }

                        if (!reader.IsDBNull(5))
                        {
                            t.Description = reader.GetString(5);
                        }

                        if (!reader.IsDBNull(6))
                        {
                            t.MaintenanceType = reader.GetInt32(6);
                        }

                        if (!reader.IsDBNull(7))
                        {
                            t.MaintenanceLogin = reader.GetString(7);
                        }

                        if (!reader.IsDBNull(8))
                        {
                            t.MaintenancePassword = reader.GetString(8);
                        }

                        if (!reader.IsDBNull(9))
                        {
                            t.MaintenanceName = reader.GetString(9);
                        }

                        if (!reader.IsDBNull(10))
                        {
                            t.S1 = reader.GetString(10);
                        }

                        if (!reader.IsDBNull(11))
                        {
                            t.S2 = reader.GetString(11);
                        }

                        if (!reader.IsDBNull(12))
                        {
                            t.S3 = reader.GetString(12);
                        }

                        if (!reader.IsDBNull(13))
                        {
                            t.S4 = reader.GetString(13);
                        }

                        if (!reader.IsDBNull(14))
                        {
                            t.S5 = reader.GetString(14);
                        }

                        if (!reader.IsDBNull(15))
                        {
                            t.S6 = reader.GetString(15);
                        }

                        if (!reader.IsDBNull(16))
                        {
                            t.level = reader.GetInt32(16);
                        }
                    }
                    else
                    {
                        // t stays null in this case.
                        errorT = "cannot find PlayerPC in Database for id=" + id;
                    }

                    reader.Close();
                    reader.Dispose();
                    comm.Dispose();
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("getComputerByIdSQL error=" + e.Message);
                errorT = "Database error: failed to get computer by ID";
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }

                    conn.Dispose();
                }
            }

            return t;
        }

        /// <summary>
        /// Renames a Computers row and moves it to myCompanyID, both by counterID. It returns an
        /// empty string on every path, so success shows only as an empty errorT. A counterID with
        /// no row changes nothing and reports no error.
        /// </summary>
        public string updatePlayerPCSQL(int id, string machineCode, string nameComplet, int myCompanyID, ref string errorT)
        {
            string ret = "";
            SqlConnection conn = null;
            if (ok == 1)
            {
                // The stored name is the part of nameComplet before the first '¤'. Example: "Hall
                // 2¤extra" stores "Hall 2", while a string without '¤' is stored whole.
                int endM = nameComplet.IndexOf('¤');
                string name;
                if (endM != -1)
                {
                    name = nameComplet.Substring(0, endM);
                }
                else
                {
                    name = nameComplet;
                }

                try
                {
                    conn = new SqlConnection(myConnectionString);
                    if (conn != null)
                    {
                        conn.Open();
                        // The name and the company are set by two separate statements, name first,
                        // so if the second fails the rename already stands.
                        const string myQ = "UPDATE Computers SET PCName=@name WHERE ((Computers.counterID)=@id);";
                        SqlCommand comm = new SqlCommand(myQ);
                        comm.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = name;
                        comm.Parameters.Add("@id", SqlDbType.Int).Value = id;

                        comm.Connection = conn;
                        comm.ExecuteNonQuery();
                        comm.Dispose();

                        //ASSIGN TO NEW COMPANY 

                        const string myQ2 = "UPDATE Computers SET company_ID=@company_ID WHERE ((Computers.counterID)=@id);";
                        SqlCommand comm2 = new SqlCommand(myQ2);
                        comm2.Parameters.Add("@company_ID", SqlDbType.NVarChar, 255).Value = myCompanyID;
                        comm2.Parameters.Add("@id", SqlDbType.Int).Value = id;

                        comm2.Connection = conn;
                        comm2.ExecuteNonQuery();
                        comm2.Dispose();
                    }
                }
                catch (Exception e)
                {
                    AjouteDebugSQL("updatePlayerPCSQL error=" + e.Message);
                    errorT = "Database error: failed to update player PC";
                }
                finally
                {
                    if (conn != null)
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }

                        conn.Dispose();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads every company once and returns the list relevant to companyID in a
        /// TVToolsResponseGetCompaniesEVW. That is all companies when companyID's master_companyID
        /// is 0, otherwise whatever getCompaniesList1 builds from the row index. Errors, including
        /// an unknown companyID or ok not being 1, go into gc.error, and errorT is not set.
        /// </summary>
        public TVToolsResponseGetCompaniesEVW getCompaniesListEVWSQL(int companyID, ref string errorT)
        {
            SqlConnection conn = null;
            var gc = new TVToolsResponseGetCompaniesEVW();
            // Three parallel lists: index k in ids, master_ids and names describes the same
            // company.
            List<int> ids = new List<int>();
            List<int> master_ids = new List<int>();
            List<string> names = new List<string>();

            if (ok != 1)
            {
                gc.error = "error";
                return gc;
            }

            try
            {
                conn = new SqlConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    // Rows are sorted by name, so the lists, and a full list returned as is, are
                    // in name order.
                    const string myQ = "SELECT * FROM Companies ORDER BY Companies.Name;";
                    SqlCommand comm = new SqlCommand(myQ);
                    comm.Connection = conn;


                    SqlDataReader reader = comm.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        ids.Add(reader.GetInt32(reader.GetOrdinal("companyID")));
                        // master_companyID is read with GetInt32, so a NULL in any company row
                        // throws, and its message lands in gc.error.
                        master_ids.Add(reader.GetInt32(reader.GetOrdinal("master_companyID")));
                        names.Add(reader["Name"].ToString());
                    }

                    reader.Close();
                    reader.Dispose();
                    comm.Dispose();

                    // i is declared outside the loop so that afterwards it still shows whether a
                    // match was found.
                    int i = 0;
                    for (i = 0; i < ids.Count; i++)
                    {
                        if (ids[i] == companyID)
                        {
                            // A company whose master is 0 gets the whole list, through the same
                            // List objects built above.
                            if (master_ids[i] == 0)
                            {
                                gc.id = ids;
                                gc.master = master_ids;
                                gc.name = names;
                            }
                            else
                            {
                                // Otherwise getCompaniesList1 fills gc's lists through ref, given
                                // the matched index i and the full lists.
                                getCompaniesList1(ref gc.id, ref gc.master, ref gc.name, i, ids, master_ids, names);
                            }

                            // break leaves i below ids.Count, which marks success for the check
                            // after the loop.
                            break;
                        }
                    }

                    // Example: with 3 companies and no match for companyID, the loop ends at i = 3
                    // and the error is set; on a match i stays between 0 and 2.
                    if (i >= ids.Count)
                    {
                        gc.error = "cannot find master company";
                    }
                }
            }

            catch (Exception ex)
            {
                gc.error = ex.Message;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }

                    conn.Dispose();
                }
            }

            return gc;
        }

        /// <summary>
        /// Runs one admin command given as text "number!arguments" and returns its result string.
        /// The commands are 1 create company, 2 modify company, 3 delete company, 4 delete
        /// computers, 5 read a company password, 6 delete the computers of company 0, 7 delete
        /// customers and 8 check a PC name. An unknown number, a message without '!' or one
        /// starting with '!' returns an empty string. A failing case sets errorT, and ret keeps
        /// whatever it held at that point.
        /// </summary>
        public string sendCommandDatabaseSQL(string mes, ref string errorT)
        {
            string ret = "";
            string myResult = "";
            int commandNbr = 0;

            SqlConnection conn = null;

            if (ok != 1)
            {
                return ret;
            }

            try
            {
                conn = new SqlConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();

                    // Example: "3!42" gives commandNbr 3 and mes "42". A '!' at position 0, as in
                    // "!42", or no '!' at all skips the switch.
                    int i = mes.IndexOf('!');
                    if (i != -1 && i != 0)
                    {
                        myResult = mes.Substring(0, i);
                        mes = mes.Substring(i + 1);
                        commandNbr = myIntParse(myResult);
                        switch (commandNbr)
                        {
                            case 1: //Create new company

                                try
                                {
                                    // Case 1 expects "masterId!name!password", and the password is
                                    // everything after the second '!', so it may itself contain
                                    // '!'. A missing '!' makes IndexOf return -1 and Substring
                                    // throw, which the catch turns into errorT. Example:
                                    // "5!Shop!pw" gives master 5, name "Shop" and password "pw".
                                    i = mes.IndexOf('!');
                                    myResult = mes.Substring(0, i);
                                    mes = mes.Substring(i + 1);
                                    int masterId = myIntParse(myResult);

                                    i = mes.IndexOf('!');
                                    string name = mes.Substring(0, i);
                                    string password = mes.Substring(i + 1);

                                    // A master id of 0 or less is refused before any query; break
                                    // here leaves the switch.
                                    if (masterId <= 0)
                                    {
                                        errorT = "Invalid master company ID: must be greater than 0";
                                        ret = "error:invalid_master_id";
                                        break;
                                    }

                                    // Check if master company exists
                                    const string checkMaster = "SELECT COUNT(*) FROM Companies WHERE companyID = @master_id AND companyID > 0;";
                                    // COUNT(*) returns an int, so the scalar is cast directly; a
                                    // count of 0 refuses the insert.
                                    SqlCommand checkComm = new SqlCommand(checkMaster);
                                    checkComm.Connection = conn;
                                    checkComm.Parameters.Add("@master_id", SqlDbType.Int).Value = masterId;
                                    int count = (int)checkComm.ExecuteScalar();
                                    checkComm.Dispose();

                                    if (count == 0)
                                    {
                                        errorT = "Master company not found: " + masterId;
                                        ret = "error:master_not_found";
                                        break;
                                    }

                                    const string inQ = "INSERT INTO Companies([Name], [password],[master_companyID]) VALUES (@Name, @password, @master_companyID);";
                                    SqlCommand comm = new SqlCommand(inQ);
                                    comm.Connection = conn;

                                    comm.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = name ?? "";
                                    comm.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value = password ?? "";
                                    comm.Parameters.Add("@master_companyID", SqlDbType.Int).Value = masterId;

                                    comm.Connection = conn;
                                    comm.ExecuteNonQuery();

                                    // The new companyID is read back with Select @@Identity and
                                    // returned as "ok:" followed by the id.
                                    const string lastIns = "Select @@Identity";
                                    comm.CommandText = lastIns;
                                    int ID = Convert.ToInt32(comm.ExecuteScalar());
                                    comm.Dispose();

                                    ret = "ok:" + ID;
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 2: //Modify Company

                                try
                                {
                                    // Case 2 expects "id!name!password" and parses it like case 1,
                                    // with the password again taking the rest of the string.
                                    i = mes.IndexOf('!');
                                    myResult = mes.Substring(0, i);
                                    mes = mes.Substring(i + 1);
                                    int ID = myIntParse(myResult);

                                    i = mes.IndexOf('!');
                                    string name = mes.Substring(0, i);
                                    string password = mes.Substring(i + 1);

                                    const string myQ =
                                        "UPDATE Companies SET Companies.[Name]=@Name, Companies.[password]=@password WHERE ((Companies.companyID)=@id);";

                                    // ret holds the query text until the update has run, so a
                                    // failure in the update leaves that text as the result
                                    // alongside errorT.
                                    ret = myQ;

                                    SqlCommand comm = new SqlCommand(myQ);
                                    comm.Connection = conn;

                                    comm.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value =
                                        name;
                                    comm.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value =
                                        password;

                                    comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;

                                    comm.ExecuteNonQuery();

                                    comm.Dispose();

                                    // The success result echoes the query, the name and the
                                    // password.
                                    ret = "ok myQuery:" + myQ + " name:" + name + " password:" + password;
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 3: // remove company

                                try
                                {
                                    // Case 3 expects only the company id. Only the Companies row
                                    // is deleted, and an id with no row still returns "ok".
                                    int ID = myIntParse(mes);

                                    const string myQ = "DELETE FROM Companies WHERE ((Companies.companyID)=@id);";
                                    SqlCommand comm = new SqlCommand(myQ);
                                    comm.Connection = conn;

                                    comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;

                                    comm.ExecuteNonQuery();

                                    comm.Dispose();

                                    ret = "ok";
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 4: //remove one or multiple computers from database by Computer ID

                                try
                                {
                                    // Case 4 accepts one id or a comma-separated list. Example:
                                    // "12,15,20" runs three deletes, and "12," deletes 12 and then
                                    // stops on the empty remainder.
                                    int end = mes.IndexOf(',');
                                    if (end != -1)
                                    {
                                        while (mes != null && mes != "")
                                        {
                                            end = mes.IndexOf(',');
                                            string sub;
                                            if (end == -1)
                                            {
                                                sub = mes;
                                                // Setting mes to null ends the loop after the last
                                                // item.
                                                mes = null;
                                            }
                                            else
                                            {
                                                sub = mes.Substring(0, end);
                                                mes = mes.Substring(end + 1);
                                            }

                                            // Each id runs its own DELETE. An exception stops the
                                            // loop, and ids already deleted stay deleted.
                                            int ID = myIntParse(sub);
                                            const string myQ =
                                                "DELETE FROM Computers WHERE ((Computers.counterID)=@id);";
                                            SqlCommand comm = new SqlCommand(myQ);
                                            comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;
                                            comm.Connection = conn;
                                            comm.ExecuteNonQuery();
                                            comm.Dispose();
                                        }
                                    }
                                    else
                                    {
                                        // Without a comma, the whole text is the single id.
                                        int ID = myIntParse(mes);
                                        const string myQ =
                                            "DELETE FROM Computers WHERE ((Computers.counterID)=@id);";
                                        SqlCommand comm = new SqlCommand(myQ);
                                        comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;
                                        comm.Connection = conn;
                                        comm.ExecuteNonQuery();
                                        comm.Dispose();
                                    }


                                    ret = "ok";
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 5: //Get company password by ID

                                try
                                {
                                    // Case 5 expects the company id and returns "com:5!" followed
                                    // by the stored password, or an error text that includes the
                                    // query when the id is absent.
                                    int ID = myIntParse(mes);

                                    const string myQ =
                                        "SELECT * FROM Companies WHERE (Companies.companyID)=@id;";
                                    SqlCommand comm = new SqlCommand(myQ);
                                    comm.Connection = conn;
                                    comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;

                                    // CloseConnection closes the connection along with the reader;
                                    // this is its last use in this call, and the finally block
                                    // then only disposes it.
                                    SqlDataReader reader = comm.ExecuteReader(CommandBehavior.CloseConnection);
                                    if (reader.Read())
                                    {
                                        ret = "com:5!" + reader["password"];
                                    }
                                    else
                                    {
                                        ret = "com:5!error:id not found in database (" + myQ + ")";
                                    }

                                    reader.Close();
                                    reader.Dispose();
                                    comm.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 6: //Remove Computers of a Company 0 

                                try
                                {
                                    // Case 6 ignores the rest of mes and always deletes the
                                    // computers whose company_ID is 0.
                                    const string myQ =
                                        "DELETE FROM Computers WHERE ((Computers.company_ID)=@company_ID);";

                                    SqlCommand comm = new SqlCommand(myQ);
                                    comm.Connection = conn;

                                    comm.Parameters.Add("@company_ID", SqlDbType.Int).Value = 0;

                                    comm.ExecuteNonQuery();

                                    comm.Dispose();

                                    ret = "ok";
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                            case 7: //remove Customers

                                try
                                {
                                    // Case 7 parses ids exactly like case 4 but deletes from
                                    // Customers by compteur.
                                    int p = mes.IndexOf(',');
                                    if (p != -1)
                                    {
                                        while (mes != null && mes != "")
                                        {
                                            p = mes.IndexOf(',');
                                            string sub;
                                            if (p == -1)
                                            {
                                                sub = mes;
                                                mes = null;
                                            }
                                            else
                                            {
                                                sub = mes.Substring(0, p);
                                                mes = mes.Substring(p + 1);
                                            }

                                            int ID = myIntParse(sub);
                                            const string myQ =
                                                "DELETE FROM Customers WHERE ((Customers.compteur)=@id);";
                                            SqlCommand comm = new SqlCommand(myQ);
                                            comm.Connection = conn;
                                            comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;
                                            comm.ExecuteNonQuery();
                                            comm.Dispose();
                                        }
                                    }
                                    else
                                    {
                                        int ID = myIntParse(mes);
                                        const string myQ =
                                            "DELETE FROM Customers WHERE ((Customers.compteur)=@id);";
                                        SqlCommand comm = new SqlCommand(myQ);
                                        comm.Connection = conn;
                                        comm.Parameters.Add("@id", SqlDbType.Int).Value = ID;
                                        comm.ExecuteNonQuery();
                                        comm.Dispose();
                                    }


                                    ret = "ok";
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;

                            case 8: //Verify if PC Name already exists 

                                try
                                {
                                    // Case 8 takes the whole rest of mes as the name and reports
                                    // only whether a row with that PCName exists, regardless of
                                    // type or company.
                                    const string myQ =
                                        "SELECT * FROM Computers WHERE (Computers.PCName)=@PCName;";
                                    SqlCommand comm = new SqlCommand(myQ);
                                    comm.Connection = conn;
                                    comm.Parameters.Add("@PCName", SqlDbType.NVarChar, 255).Value = mes;

                                    SqlDataReader reader = comm.ExecuteReader(CommandBehavior.CloseConnection);
                                    if (reader.Read())
                                    {
                                        ret = "com:8!found";
                                    }
                                    else
                                    {
                                        ret = "com:8!not found";
                                    }

                                    reader.Close();
                                    reader.Dispose();
                                    comm.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    errorT = ex.Message;
                                }

                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the cases, such as a failed Open or a command number that does
                // not parse, land here, and ret stays empty.
                errorT = ex.Message;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }

                    conn.Dispose();
                }
            }

            return ret;
        }
    }
}
