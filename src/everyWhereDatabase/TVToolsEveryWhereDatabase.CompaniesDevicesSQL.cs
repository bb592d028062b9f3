/*
 * Runs SQL Server commands for device-state rows, schema creation, company records and registered
 * computers. Each public method opens its own SqlConnection from myConnectionString, runs
 * parameterised commands, and closes and disposes the connection in a finally block. Most methods
 * do nothing and return a default value when the shared field ok is not 1. Failures are usually
 * caught and either logged through AjouteDebugSQL or copied into a ref error string, then turned
 * into that default value; DeleteDeviceStatesBatch is the one method that rethrows. The two
 * computer-registration methods first call searchKeySQL and extraitMatru to get a device limit, so
 * they open two connections one after the other.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Counts DeviceStates rows whose StateData XML has a first scheduleLevel element equal to
        /// level. It returns 0 when ok is not 1 and also on any failure, so a caller cannot tell an
        /// error from a real count of zero.
        /// </summary>
        public int CountDevicesByScheduleLevelSQL(int level)
        {
            SqlConnection myConnection = null;
            int count = 0;

            // When ok is not 1 no connection is opened and the initial count of 0 is returned.
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand command = myConnection.CreateCommand())
                        {
                            // Directly count from DeviceStates using XML query
                            command.CommandText = @"
                       SELECT COUNT(*)
                       FROM DeviceStates WITH (NOLOCK)
                       WHERE StateData.value('(/ExtraDeviceState/scheduleLevel)[1]', 'int') = @Level
                       AND StateData is not null";

                            // The level is bound as a typed int parameter, so it is never
                            // concatenated into the SQL text.
                            command.Parameters.Add("@Level", System.Data.SqlDbType.Int).Value = level;

                            // A 5-second limit applies because the XML value() call has to inspect
                            // StateData row by row. A timeout raises an exception that the catch
                            // below logs, and the method then returns 0.
                            command.CommandTimeout = 5;
                            // COUNT(*) yields a SQL int, so ExecuteScalar returns a boxed Int32
                            // and the direct cast succeeds.
                            count = (int)command.ExecuteScalar();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only logs the failure; count keeps whatever value it had, which is 0 unless
                    // the scalar was already read.
                    AjouteDebugSQL("CountDevicesByScheduleLevel error for level " + level.ToString() + ":" + ex.Message);
                }
                finally
                {
                    // The connection is null here only if the SqlConnection constructor itself
                    // threw. Otherwise it is closed if still open and is always disposed.
                    if (myConnection != null)
                    {
                        if (myConnection.State == System.Data.ConnectionState.Open)
                            myConnection.Close();
                        myConnection.Dispose();
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Same pattern as CountDevicesByScheduleLevelSQL, but it matches the first DeviceType
        /// element in StateData against deviceType.
        /// </summary>
        public int CountDevicesOfTypeSQL(int deviceType)
        {
            SqlConnection myConnection = null;
            int count = 0;

            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand command = myConnection.CreateCommand())
                        {
                            // Rows whose XML has no DeviceType element produce NULL from value(),
                            // which never equals the parameter, so those rows are not counted.
                            // Rows with NULL StateData are excluded explicitly.
                            command.CommandText = @"
                        SELECT COUNT(*)
                        FROM DeviceStates WITH (NOLOCK)
                        WHERE StateData.value('(/ExtraDeviceState/DeviceType)[1]', 'int') = @DeviceType
                        AND StateData is not null";

                            command.Parameters.Add("@DeviceType", System.Data.SqlDbType.Int).Value = deviceType;

                            command.CommandTimeout = 5;
                            count = (int)command.ExecuteScalar();
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("CountDevicesOfType error for type " + deviceType.ToString() + " : " + ex.Message);
                }
                finally
                {
                    if (myConnection != null)
                    {
                        if (myConnection.State == System.Data.ConnectionState.Open)
                            myConnection.Close();
                        myConnection.Dispose();
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Deletes the single DeviceStates row keyed by deviceId; DeviceId is the table's primary
        /// key. A missing row is logged, not treated as an error, and failures are swallowed after
        /// logging.
        /// </summary>
        public void DeleteDeviceStateSQL(int deviceId)
        {
            SqlConnection myConnection = null;

            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand command = myConnection.CreateCommand())
                        {
                            command.CommandText = "DELETE FROM DeviceStates WHERE DeviceId = @DeviceId";
                            command.Parameters.Add("@DeviceId", System.Data.SqlDbType.Int).Value = deviceId;

                            command.CommandTimeout = 5;
                            int rowsAffected = command.ExecuteNonQuery();

                            // ExecuteNonQuery returns 0 when no row had this DeviceId; that case
                            // is only written to the debug log.
                            if (rowsAffected == 0)
                            {
                                AjouteDebugSQL("DeleteDeviceStateSQL: device" + deviceId.ToString() + " not found");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("DeleteDeviceStateSQL error for device " + deviceId.ToString() + " error=" + ex.Message);
                }
                finally
                {
                    if (myConnection != null)
                    {
                        if (myConnection.State == System.Data.ConnectionState.Open)
                            myConnection.Close();
                        myConnection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes many DeviceStates rows over one shared connection, one DELETE per chunk. There
        /// is no transaction, so if a later chunk fails the earlier chunks stay deleted. It returns
        /// without doing anything when ok is not 1 or the list is null or empty.
        /// </summary>
        public void DeleteDeviceStatesBatch(List<int> deviceIds)
        {
            if (ok != 1 || deviceIds == null || deviceIds.Count == 0)
                return;

            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(myConnectionString);
                conn.Open();

                // Process in chunks of 1000
                int chunkSize = 1000;
                // The loop steps by chunkSize so that each DELETE has at most 1000 values in its
                // IN list.
                for (int i = 0; i < deviceIds.Count; i += chunkSize)
                {
                    // Example: 2500 ids give chunks of 1000 (i=0), 1000 (i=1000) and min(1000,
                    // 500)=500 (i=2000), which ends the loop.
                    int count = Math.Min(chunkSize, deviceIds.Count - i);
                    List<int> chunk = deviceIds.GetRange(i, count);

                    // Build IN clause from the integer ids
                    StringBuilder sb = new StringBuilder();
                    // The ids are ints, so each one is appended as plain digits separated by
                    // commas. A duplicate id just repeats inside the IN list and has no extra
                    // effect.
                    for (int j = 0; j < chunk.Count; j++)
                    {
                        if (j > 0) sb.Append(",");
                        sb.Append(chunk[j]);
                    }
                    string inClause = sb.ToString();

                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM DeviceStates WHERE DeviceId IN (" + inClause + ")";
                        // A 30-second timeout allows for chunks of up to 1000 rows, where
                        // single-row commands in this file use 5.
                        cmd.CommandTimeout = 30;
                        int rowsAffected = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("DeleteDeviceStatesBatch error=" + ex.Message);
                // Unlike the other methods here, this one rethrows after logging; the finally
                // block still closes and disposes the connection first.
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes every row from DeviceStates and logs how many were deleted. Errors are logged
        /// and not rethrown.
        /// </summary>
        public void DeleteAllDeviceStatesSQL()
        {
            SqlConnection myConnection = null;

            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand command = myConnection.CreateCommand())
                        {
                            command.CommandText = "DELETE FROM DeviceStates";
                            // Uses the same 5-second limit as the single-row delete; if a large
                            // table takes longer, the command times out and the catch only logs
                            // it.
                            command.CommandTimeout = 5;

                            int rowsAffected = command.ExecuteNonQuery();
                            AjouteDebugSQL("DeleteAllDeviceStatesSQL:" + rowsAffected.ToString() + " devices deleted");
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("DeleteAllDeviceStatesSQL error:" + ex.Message);
                }
                finally
                {
                    if (myConnection != null)
                    {
                        if (myConnection.State == System.Data.ConnectionState.Open)
                            myConnection.Close();
                        myConnection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the DeviceStates, PPCCommands and MasterDBVersions tables when they do not
        /// exist, then passes the same open connection to the ref overload for further schema work.
        /// It does not check ok, and it always returns "0"; failures show up only in errorT and the
        /// debug log.
        /// </summary>
        public string updateDatabaseDefinitionSQL(ref string errorT)
        {
            string ret = "0";

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    // Open connection ONCE for all operations
                    myConnection.Open();

                    try
                    {
                        // Create DeviceStates table
                        using (SqlCommand myCommand = myConnection.CreateCommand())
                        {
                            // The IF NOT EXISTS check on sys.objects with type U makes this safe
                            // to run again. An existing table is left as it is, even if its
                            // columns differ from this definition.
                            myCommand.CommandText = @"
                IF NOT EXISTS (SELECT * FROM sys.objects 
                             WHERE object_id = OBJECT_ID(N'[dbo].[DeviceStates]') 
                             AND type in (N'U'))
                BEGIN
                    CREATE TABLE DeviceStates (
                        DeviceId int PRIMARY KEY,
                        LastUpdateTime datetime NOT NULL,
                        CompanyId int NOT NULL,
                        CurrentState nvarchar(max),
                        ErrorState nvarchar(max),
                        DownloadState nvarchar(max),
                        StartTime datetime,
                        StateData xml
                    );
                END";
                            myCommand.ExecuteNonQuery();
                        }

                        // Create PPCCommands table
                        using (SqlCommand myCommand = myConnection.CreateCommand())
                        {
                            // The CreatedTime index is created inside the same BEGIN block, so it
                            // is added only when the table itself is newly created.
                            myCommand.CommandText = @"
                IF NOT EXISTS (SELECT * FROM sys.objects 
                             WHERE object_id = OBJECT_ID(N'[dbo].[PPCCommands]') 
                             AND type in (N'U'))
                BEGIN
                    CREATE TABLE PPCCommands (
                        PPCID int PRIMARY KEY,
                        EndFlag int NOT NULL DEFAULT 0,
                        CreatedTime datetime NOT NULL,
                        StateData xml
                    );

                    CREATE INDEX IX_PPCCommands_CreatedTime 
                    ON PPCCommands(CreatedTime DESC);
                END";
                            myCommand.ExecuteNonQuery();
                        }

                        // Create MasterDBVersions table
                        using (SqlCommand myCommand = myConnection.CreateCommand())
                        {
                            // Same idempotent pattern, creating MasterDBVersions and its
                            // LastUpdateTime index only together.
                            myCommand.CommandText = @"
                IF NOT EXISTS (SELECT * FROM sys.objects 
                             WHERE object_id = OBJECT_ID(N'[dbo].[MasterDBVersions]') 
                             AND type in (N'U'))
                BEGIN
                    CREATE TABLE MasterDBVersions (
                        VersionId int PRIMARY KEY,
                        Count int NOT NULL,
                        CurrentValue int NOT NULL,
                        LastUpdateTime datetime NOT NULL
                    );

                    CREATE INDEX IX_MasterDBVersions_LastUpdate 
                    ON MasterDBVersions(LastUpdateTime DESC);
                END";
                            myCommand.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The three CREATE steps run in order, so a failure skips the remaining
                        // ones in this block. The catch still lets execution continue to the
                        // overload call below.
                        AjouteDebugSQL("updateDatabaseDefinitionSQL error1=" + ex.Message);
                    }

                    // Call the overloaded version that uses the same connection
                    updateDatabaseDefinitionSQL(ref myConnection, ref errorT);
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("updateDatabaseDefinitionSQL error=" + ex.Message);
                // Replaces errorT with a generic message, while the exception text goes only to
                // the debug log.
                errorT = "Database error: failed to update database definition";
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return ret;
        }

        /***************************************************************
        ** SearchKey SQL
        ***************************************************************/

        /* Search a key for a given company

          Mandatory: 
                 int id: identifier for the company

          Returns:  the key 

    */
        public string searchKeySQL(
            int id,
            ref string errorT)
        {
            // "0" is the not-found and failure value; insertPlayerPCSQL and findAndroidSQL compare
            // the result with "0" to decide whether to parse the key.
            string ret = "0";
            SqlConnection myConnection = null;
            // Returns before the try, so no connection is created.
            if (ok != 1) return ret;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Only the first matching row is read, and only its key column is used.
                    string req = "SELECT * FROM Companies WHERE ((Companies.companyID)=@id);";

                    SqlCommand myCommand = new SqlCommand(req);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;

                    // With CommandBehavior.CloseConnection, closing the reader also closes the
                    // connection. The finally block then sees a closed state and only disposes it.
                    SqlDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    if (reader.Read())
                    {
                        // A NULL key column comes back as DBNull, whose ToString gives an empty
                        // string, not "0".
                        ret = reader["key"].ToString();
                    }
                    reader.Close();
                    reader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("searchKeySQL error=" + ex.Message);
                // errorT gets a generic message, and ret stays "0" unless the row had already been
                // read.
                errorT = "Database error: key search failed";
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return ret;
        }

        /***************************************************************
        ** ChangeCompany SQL
        ***************************************************************/

        /* Change the company name and password for a given company

          Mandatory: 
                 int id: identifier for the company
                 string company: new name for the company
                 string password: new password for the company

          Returns:  OK or not 

    */
        public string changeCompanySQL(
            int id,
            string company,
            string password,
            ref string errorT)
        {
            // Updates the name and password of the company with this id. It returns "OK
            // changeCompany" even when the update threw or matched no row, so errorT is the only
            // sign of failure. When ok is not 1 it returns "not ok".
            SqlConnection myConnection = null;
            if (ok != 1) return "not ok";

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE Companies SET Companies.[Name]=@Name, Companies.[password]=@password WHERE ((Companies.companyID)=@id);";

                    SqlCommand myCommand = new SqlCommand(req);
                    myCommand.Connection = myConnection;
                    // With the parameter size set to 255, SqlClient sends at most 255 characters
                    // of each string value.
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 255).Value = company;
                    myCommand.Parameters.Add("@password", System.Data.SqlDbType.NVarChar, 255).Value = password;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("changeCompanySQL error=" + ex.Message);
                errorT = "Database error: failed to change company";
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            // This text comes back on both the success path and the exception path.
            return "OK changeCompany";
        }

        /******************************************************************
        ** Specific function for restoring new companies or users from a backup
        *******************************************************************/

        public bool forceCompanySQL(
            string company,
            string password,
            string key,
            ref string error)
        {
            // Overwrites name, password and key on every Companies row, because the UPDATE has no
            // WHERE clause. It returns true only if ExecuteNonQuery finished without throwing.
            // error is cleared first and gets only the raw exception message; nothing is logged.
            SqlConnection myConnection = null;
            bool ret = false;
            error = "";
            if (ok != 1) return false;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE Companies SET Companies.[Name]=@Name, Companies.[password]=@password, Companies.[key]=@key;";

                    SqlCommand myCommand = new SqlCommand(req);
                    // Null inputs are replaced with empty strings before binding, so a null
                    // argument is stored as an empty string.
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 255).Value = company ?? "";
                    myCommand.Parameters.Add("@password", System.Data.SqlDbType.NVarChar, 255).Value = password ?? "";
                    // The key parameter allows up to 4000 characters, unlike the 255 used for name
                    // and password.
                    myCommand.Parameters.Add("@key", System.Data.SqlDbType.NVarChar, 4000).Value = key ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return ret;
        }

        /***************************************************************
        ** changeKey SQL
        ***************************************************************/

        /* Change the Key 

          Mandatory: 
                 int id: identifier for the company
                 string name: new key for the company

          Returns:  OK or not 

    */
        public string changeKeySQL(
            int id,
            string name,
            ref string errorT)
        {
            // Sets the key column on one company, or on every company when id is 0. A null or
            // empty name is stored as an empty string. Like changeCompanySQL, it returns "OK
            // changeCompany" whether or not the update succeeded.
            SqlConnection myConnection = null;
            if (ok != 1) return "not ok";

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req;
                    // id 0 picks the statement without a WHERE clause, so every row gets the same
                    // key.
                    if (id == 0)
                    {
                        /* when code is given in command TVTools, we update all Keys and only the first one will be taken */
                        req = "UPDATE Companies SET Companies.[key]=@key;";
                    }
                    else
                    {
                        req = "UPDATE Companies SET Companies.[key]=@key";
                        req += " WHERE ((Companies.companyID)=@id);";
                    }

                    SqlCommand myCommand = new SqlCommand(req);
                    // @id is added in both branches. In the id 0 statement it is not referenced,
                    // so it is simply unused.
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    if ((name == null) || (name == ""))
                    {
                        myCommand.Parameters.Add("@key", System.Data.SqlDbType.NVarChar, 4000).Value = "";
                    }
                    else
                    {
                        myCommand.Parameters.Add("@key", System.Data.SqlDbType.NVarChar, 4000).Value = name;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The log label reads updateKeySQL, not the method name, so search the log for
                // that text.
                AjouteDebugSQL("updateKeySQL error=" + ex.Message);
                errorT = "Database error: failed to update key";
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return "OK changeCompany";
        }

        /***************************************************************
        ** findCompany SQL
        ***************************************************************/

        /* Find the password used for Register for a given company

          Mandatory: 
                 int id: identifier for the company

          Returns:  the password 

    */
        public string findCompanyRegisterPasswordSQL(
            int myCompanyID,
            ref string errorT)
        {
            // Same single-row read pattern as searchKeySQL, but it returns the passwordforRegister
            // column. It returns "0" when no row matches, ok is not 1, or the query fails.
            string ret = "0";
            SqlConnection myConnection = null;
            if (ok != 1) return ret;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "SELECT * FROM Companies WHERE (((Companies.companyID)=@companyID));";

                    SqlCommand myCommand = new SqlCommand(req);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@companyID", System.Data.SqlDbType.Int).Value = myCompanyID;

                    // CloseConnection again hands the connection's closing to reader.Close.
                    SqlDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    if (reader.Read())
                    {
                        ret = reader["passwordforRegister"].ToString();
                    }
                    reader.Close();
                    reader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("getPasswordForRegisterSQL error=" + ex.Message);
                errorT = "Database error: failed to get password for register";
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return ret;
        }

        /***************************************************************
        ** InsertPlayerPC SQL
        ***************************************************************/

        /* To Insert a new Player computer 

          Mandatory: 
                   string machineCode: which may change
                   string nameComplet: machineName
                   int type:           our type for the OSD

          Returns:  OK or not 

     */
        public string insertPlayerPCSQL(
            string machineCode,
            string nameComplet,
            int type,
            int myCompanyID,
            ref string errorT)
        {
            // Finds or registers a player computer and returns its counterID as a string, or "0"
            // if none was found or inserted. nameComplet is split on the '¤' character: the first
            // segment is the machine name, and any later segments become extra rows named
            // base-segment. A new machine is inserted only while the number of Computers rows of
            // this type is below a limit taken from the company key.
            int pcNumber = 0;
            SqlConnection myConnection = null;
            if (ok != 1)
            {
                // When ok is not 1 this returns "0" before any parsing or lookup.
                return pcNumber.ToString();
            }


            try
            {
                string name;
                // This is inside the try, so a null nameComplet throws here. The outer catch then
                // puts the message in errorT and the method returns "0".
                int pos = nameComplet.IndexOf('¤');
                if (pos != -1)
                {
                    name = nameComplet.Substring(0, pos);
                }
                else
                {
                    name = nameComplet;
                }
                int maxPlayer = 2;
                // searchKeySQL may overwrite errorT with its own message even when this method
                // later succeeds.
                string key = searchKeySQL(myCompanyID, ref errorT);
                if (key != "0")
                {
                    string ver = "";
                    string master = "";
                    string playerCounter = "";
                    string tcpPort = "";
                    string URL = "";
                    string machineCodeM = "";
                    string comment = "";
                    bool ret = extraitMatru(key, ref ver, ref master, ref playerCounter, ref tcpPort, ref URL, ref machineCodeM, ref comment, ref errorT);
                    if (ret)
                    {
                        try
                        {
                            // The limit comes from the playerCounter value that extraitMatru fills
                            // in. If myIntParse throws, the empty catch keeps the default of 2.
                            maxPlayer = myIntParse(playerCounter);
                        }
                        catch
                        {
                        }
                    }
                }
                // Example: playerCounter "0" parses to 0, which is raised here to 2. A limit below
                // 2 is never used.
                if (maxPlayer < 2) maxPlayer = 2;

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // An existing computer must match on name, machine code and type together; a
                    // changed machine code therefore leads to the insert path.
                    string req = "SELECT * FROM Computers WHERE (((Computers.PCName)=@PCName) AND ((Computers.machineCode)=@MachineCode) AND ((Computers.type)=@Type));";

                    SqlCommand myCommand = new SqlCommand(req);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = name;
                    myCommand.Parameters.Add("@MachineCode", System.Data.SqlDbType.NVarChar, 255).Value = machineCode;
                    myCommand.Parameters.Add("@Type", System.Data.SqlDbType.Int).Value = type;

                    // No CloseConnection behaviour here, because the same connection is reused for
                    // the count, insert and identity commands that follow.
                    SqlDataReader reader = myCommand.ExecuteReader();
                    if (reader.Read())
                    {
                        pcNumber = reader.GetInt32(reader.GetOrdinal("counterID"));
                        reader.Close();
                        reader.Dispose();
                        myCommand.Dispose();
                    }
                    else
                    {
                        reader.Close();
                        reader.Dispose();
                        myCommand.Dispose();

                        int amount = 0;
                        // The count is over all Computers rows of this type, with no company
                        // filter, so every company shares the limit.
                        req = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type)=@type);";
                        try
                        {
                            myCommand = new SqlCommand(req);
                            myCommand.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;
                            myCommand.Connection = myConnection;
                            amount = Convert.ToInt32(myCommand.ExecuteScalar());
                            myCommand.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // If the count fails, amount stays 0 and the insert below still goes
                            // ahead.
                            errorT = "insertPlayerPC error getting number of devices in Computers " + ex.Message;
                        }
                        // Example: with maxPlayer 5, an amount of 5 is rejected with only errorT
                        // set and "0" returned, while an amount of 4 allows the insert.
                        if (amount >= maxPlayer)
                        {
                            errorT = "insertPlayerPC error inserting Device: too many devices! (" + amount.ToString() + "/" + maxPlayer.ToString() + ")";
                        }
                        else
                        {
                            req = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (@PCName, @machineCode, @type, @company_ID);";

                            myCommand = new SqlCommand(req);
                            myCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = name;
                            myCommand.Parameters.Add("@machineCode", System.Data.SqlDbType.NVarChar, 255).Value = machineCode;
                            myCommand.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;
                            myCommand.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = myCompanyID;
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();

                            // The same command and connection are reused so that @@Identity reads
                            // the identity value generated in this session by the INSERT above.
                            req = "Select @@Identity";
                            myCommand.CommandText = req;
                            // @@Identity comes back as a numeric value, so Convert.ToInt32 is used
                            // instead of a direct cast.
                            pcNumber = Convert.ToInt32(myCommand.ExecuteScalar());
                            myCommand.Dispose();


                            /* I also insert the matching HDMI */
                            pos = nameComplet.IndexOf('¤');
                            // Example: "Screen¤HDMI1¤HDMI2" inserts "Screen" (whose id is
                            // returned), then "Screen-HDMI1" and "Screen-HDMI2". These extra rows
                            // skip the limit check. A trailing '¤' leaves an empty segment and
                            // inserts "Screen-".
                            if (pos != -1)
                            {
                                nameComplet = nameComplet.Substring(pos + 1);
                                while (nameComplet != null)
                                {
                                    string name2 = "";
                                    pos = nameComplet.IndexOf('¤');
                                    if (pos != -1)
                                    {
                                        name2 = nameComplet.Substring(0, pos);
                                        nameComplet = nameComplet.Substring(pos + 1);
                                    }
                                    else
                                    {
                                        name2 = nameComplet;
                                        // Setting nameComplet to null after the last segment ends
                                        // the while loop.
                                        nameComplet = null;
                                    }
                                    req = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (@PCName, @machineCode, @type, @company_ID);";

                                    myCommand = new SqlCommand(req);
                                    myCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = name + "-" + name2;
                                    myCommand.Parameters.Add("@machineCode", System.Data.SqlDbType.NVarChar, 255).Value = machineCode;
                                    myCommand.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;
                                    myCommand.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = myCompanyID;
                                    myCommand.Connection = myConnection;
                                    myCommand.ExecuteNonQuery();
                                    myCommand.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any uncaught failure replaces errorT with the raw message; pcNumber keeps its
                // last value, which is 0 unless it had already been read or inserted.
                errorT = ex.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return pcNumber.ToString();
        }

        /***************************************************************
        ** findAndroid SQL
        ***************************************************************/

        /* To Search for an android  

          Mandatory: 
                   string name: machine name
                   string machineCode: which may change
                   string mac: the MAC address
                   int myCompanyID:        who am I 

          Returns:  Id or not 

    */
        public string findAndroidSQL(
            string name,
            string machineCode,
            string mac,
            int myCompanyID,
            string ipC,
            ref bool mustSetIP,
            ref string errorT)
        {
            // Looks up or registers an Android computer by name, with type fixed to 2. It returns
            // its counterID as a string, or "0" when none was found or inserted. On an existing
            // row it compares the stored IP and MAC with ipC and mac. mustSetIP is only ever set
            // to true here; otherwise the caller's value is kept.
            int pc_number = 0;
            SqlConnection myConnection = null;

            // An empty machineCode becomes "Android", which the comparison further down treats as
            // matching any stored code. A null machineCode is not replaced.
            if (machineCode == "")
            {
                machineCode = "Android";
            }

            int type;
            type = 2;

            // This check comes after the machineCode default, so when ok is not 1 the method
            // returns "0" without touching mustSetIP.
            if (ok != 1)
            {
                return pc_number.ToString();
            }

            int maxPlayer = 2;
            string key = searchKeySQL(myCompanyID, ref errorT);
            if (key != "0")
            {
                string ver = "";
                string master = "";
                string playerCounter = "";
                string tcpPort = "";
                string URL = "";
                string machineCodeM = "";
                string comment = "";
                bool ret = extraitMatru(key, ref ver, ref master, ref playerCounter, ref tcpPort, ref URL, ref machineCodeM, ref comment, ref errorT);
                if (ret)
                {
                    try
                    {
                        // Here the limit is parsed from the master value extracted from the key,
                        // not from playerCounter. A parse failure keeps 2, and values below 2 are
                        // raised to 2.
                        maxPlayer = myIntParse(master);
                    }
                    catch
                    {
                    }
                }
            }
            if (maxPlayer < 2) maxPlayer = 2;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    /* machinecode is not checked, as it may change ! */
                    string req = "SELECT * FROM Computers WHERE (((Computers.PCName)=@PCName) AND ((Computers.type)=@Type));";

                    SqlCommand myCommand = new SqlCommand(req);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = name;
                    myCommand.Parameters.Add("@Type", System.Data.SqlDbType.Int).Value = type;

                    string storedMachineCode = "";
                    string url2 = "";
                    string infos = "";

                    // The lookup matches on name and type only, so the first row with this name is
                    // used whatever its machine code.
                    SqlDataReader reader = myCommand.ExecuteReader();
                    if (reader.Read())
                    {
                        // If reading a column throws, the message goes into errorT and processing
                        // continues with whatever values were read before the failure.
                        try
                        {

                            pc_number = reader.GetInt32(reader.GetOrdinal("counterID"));
                            storedMachineCode = reader["machineCode"].ToString();
                            url2 = reader["S4"].ToString();
                            infos = reader["S5"].ToString();
                            reader.Close();
                            reader.Dispose();
                            myCommand.Dispose();
                        }
                        catch (Exception ex)
                        {
                            errorT = "findAndroid: error in Parse " + ex.Message;
                        }
                        // Example: incoming "A1" and stored "B2" set this error text, but
                        // pc_number is still returned. If either side is "Android", no error is
                        // recorded.
                        if ((machineCode != "Android") && (machineCode != storedMachineCode) && (storedMachineCode != "Android"))
                        {
                            // Hm, same name, but not the same machine code !
                            errorT = "findAndroid error: same device name, but not the same uniqueID in database. Cannot connect.";
                        }

                        /* if IP is not inserted in the list, we will change it also */
                        string ip1 = "";
                        // The stored IP is taken as argument 4 of S4 through getArgument. An empty
                        // ipC never sets mustSetIP in either branch.
                        if ((url2 != null) && (url2 != ""))
                        {
                            ip1 = getArgument(url2, 4);
                            if ((ipC != "") && (ip1 != ipC))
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

                        /* if MAC has changed, we will change it also */
                        string macb = getArgument(infos, 1);
                        // The stored MAC is taken as argument 1 of S5. Any difference from mac,
                        // including a null mac, sets mustSetIP.
                        if (mac != macb)
                        {
                            mustSetIP = true;
                        }
                    }
                    else
                    {
                        reader.Close();
                        reader.Dispose();
                        myCommand.Dispose();

                        /* before inserting, let's check that we do not have too many Computers in our database */
                        int amount = 0;
                        // As in insertPlayerPCSQL, the count covers all companies for this type,
                        // and a failed count leaves amount at 0.
                        req = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type)=@type);";
                        try
                        {
                            myCommand = new SqlCommand(req);
                            myCommand.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;
                            myCommand.Connection = myConnection;
                            amount = Convert.ToInt32(myCommand.ExecuteScalar());
                            myCommand.Dispose();
                        }
                        catch (Exception ex)
                        {
                            errorT = " findAndroid error getting number of device in Computers " + ex.Message;
                        }
                        // When amount reaches maxPlayer the device is not inserted: errorT is set
                        // and pc_number stays 0.
                        if (amount >= maxPlayer)
                        {
                            errorT = " findAndroid error inserting Device: too many android devices! (" + amount.ToString() + "/" + maxPlayer.ToString() + ")";
                        }
                        else
                        {
                            // mustSetIP is set before the insert runs, so it stays true even when
                            // the insert fails.
                            mustSetIP = true;
                            req = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (@PCName, @machineCode, @type, @company_ID);";

                            myCommand = new SqlCommand(req);
                            myCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = name;
                            myCommand.Parameters.Add("@machineCode", System.Data.SqlDbType.NVarChar, 255).Value = machineCode;
                            myCommand.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;
                            myCommand.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = myCompanyID;
                            try
                            {
                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                // @@Identity is read on the same command and connection right
                                // after the INSERT, to get the new counterID.
                                req = "Select @@Identity";
                                myCommand.CommandText = req;
                                pc_number = Convert.ToInt32(myCommand.ExecuteScalar());
                                myCommand.Dispose();
                            }
                            catch (Exception ex)
                            {
                                // An insert failure is caught here; errorT gets the message and
                                // pc_number stays 0.
                                errorT = " findAndroid error inserting Device: must be already inserted with a different company or different machine code error=" + ex.Message;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorT = "findAndroid " + ex.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }


            // Returns the counterID as text, which is "0" on every failure or rejection path.
            return pc_number.ToString();
        }
    }
}
