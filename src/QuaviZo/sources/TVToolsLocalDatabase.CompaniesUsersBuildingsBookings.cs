/*
 * Stores and removes companies, users, booking elements and buildings. Each public operation first
 * switches on TVT.typeDB: 1 calls the CE-suffixed method, 2 calls the SQL-suffixed method, and any
 * other value runs the OleDb code written here, if the method has any. Each method that opens a
 * connection opens its own, closes and disposes it in finally, and catches exceptions instead of
 * throwing. Most catch blocks store the message in the shared error field, so callers must check
 * error. Company removal walks the master_companyID tree depth first, and one open connection is
 * shared by every recursive call. The OleDb writers bind text through positional ? markers and
 * write integers into the SQL text, while the SqlClient writers bind every value by name.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Collections.Generic;

namespace QuaviZo.sources
{
    #region TVToolsLocalDatabase

    public partial class TVToolsLocalDatabase
    {
        #region methodes

        /// <summary>
        /// Deletes data for company id on a connection the caller has opened and still owns. It
        /// first recurses into every company whose master_companyID is id, passing the same mode
        /// down. Schedule levels, schedule groups and their items are removed for any mode. Media
        /// items and unmatched Rens rows are removed only when mode is below 2. Users, mainOptions
        /// and the Companies row are removed only when mode is below 1. Example: mode 1 empties the
        /// schedules and media of the whole subtree but keeps every company row and its users.
        /// </summary>
        public void CompaniesLevelsDelete1(ref OleDbConnection myConnection, int id, int mode)
        {
            string sql = "";
            OleDbCommand myCommand;

            // Child ids are collected in this list, and the reader is closed before any nested
            // call. That way no reader is still open on the shared connection while the recursion
            // and the later commands use it.
            List<int> l = new List<int>();

            // id is an int written straight into the SQL text. Each query below builds its filter
            // the same way.
            sql = "SELECT * FROM Companies WHERE ((Companies.master_companyID)=" + id.ToString() + ");";
            myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;

            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int value = 0;
                // Column 0 of the SELECT * row is taken as the id. A null or zero value is skipped
                // and never recursed into.
                if (!myReader.IsDBNull(0)) value = myReader.GetInt32(0);

                if (value != 0)
                {
                    l.Add(value);
                }
            }
            myReader.Close();
            myReader.Dispose();

            for (int i = 0; i < l.Count; i++)
            {
                // Children are handled depth first. With mode 0 a whole subtree of Companies rows
                // is gone before this company's own row is deleted at the end of this call.
                CompaniesLevelsDelete1(ref myConnection, l[i], mode);
            }

            // The list is replaced, not cleared, and the same collect-then-act pattern is applied
            // to this company's schedule levels.
            l = new List<int>();
            sql = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.company_ID)=" + id.ToString() + ");";
            myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;

            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int value = 0;
                if (!myReader.IsDBNull(0)) value = myReader.GetInt32(0);

                if (value != 0)
                {
                    l.Add(value);
                }
            }
            myReader.Close();
            myReader.Dispose();

            for (int i = 0; i < l.Count; i++)
            {
                // Each level goes through ScheduleLevelsDelete1 on the same connection. This
                // happens after the child companies and before the schedule groups.
                this.ScheduleLevelsDelete1(ref myConnection, l[i]);
            }

            l = new List<int>();
            // Schedule group ids are collected only so that the items pointing at them can be
            // cleared before the groups themselves are deleted.
            sql = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.company_ID)=" + id.ToString() + ");";
            myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;

            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int value = 0;
                if (!myReader.IsDBNull(0)) value = myReader.GetInt32(0);

                if (value != 0)
                {
                    l.Add(value);
                }
            }
            myReader.Close();
            myReader.Dispose();

            for (int i = 0; i < l.Count; i++)
            {
                // The delete matches SEID against the negated group id. For example, group 7
                // clears the ScheduleElementItems rows whose SEID is -7.
                int val = -l[i];
                sql = "DELETE * FROM ScheduleElementItems WHERE ((SEID)=" + val.ToString() + ");";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }

            // A single statement removes all groups of the company, and it runs only after their
            // items have been cleared.
            sql = "DELETE * FROM ScheduleGroups WHERE (((company_ID)=" + id.ToString() + "));";
            myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // Mode 0 and mode 1 reach this block. Mode 2 and above keep MediaItems and the Rens
            // rows.
            if (mode < 2)
            {
                sql = "DELETE * FROM MediaItems WHERE (((MediaItems.company_ID)=" + id.ToString() + "));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                // These four cleanups are not limited to this company. Each one removes any
                // RensDate, RensNum, RensString or RensMemo row whose numId no longer matches a
                // MediaItems compteur, and they run again for every company the recursion visits.
                sql = "DELETE * FROM RensDate WHERE (RensDate.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                sql = "DELETE * FROM RensNum WHERE (RensNum.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                sql = "DELETE * FROM RensString WHERE (RensString.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                sql = "DELETE * FROM RensMemo WHERE (RensMemo.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }

            // Only mode 0, or a negative mode, reaches this block. CompaniesLevelsDelete always
            // passes 0, while CompaniesLevelsClear passes the caller's mode.
            if (mode < 1)
            {
                sql = "DELETE * FROM users WHERE (((users.company_ID)=" + id.ToString() + "));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                sql = "DELETE * FROM mainOptions WHERE (((mainOptions.company_ID)=" + id.ToString() + "));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                // The Companies row is deleted last, after its users and mainOptions rows.
                sql = "DELETE * FROM Companies WHERE (((Companies.companyID)=" + id.ToString() + "));";
                myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Deletes a company and its subtree with mode 0 and returns whether the delete was
        /// attempted. On the OleDb path it first counts every Companies row and returns false when
        /// fewer than two exist, so a table holding one company keeps it. Once the count passes,
        /// the method returns true even if the delete throws; the only trace of the failure is the
        /// message in error.
        /// </summary>
        public bool CompaniesLevelsDelete(int id)
        {
            // For typeDB 1 and 2 the backend's result is returned directly, and the count check
            // below does not run.
            switch (TVT.typeDB)
            {
                case 1:
                    return CompaniesLevelsDeleteCE(id);
                case 2:
                    return CompaniesLevelsDeleteSQL(id);
            }

            OleDbConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit, so the start tick is never
            // negative. For example, a raw TickCount of -5 becomes 2147483643.
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            int nrline = 0;
            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // updateDatabaseDefinition is called on this connection before the count
                    // query. This is the only method in this file that calls it.
                    updateDatabaseDefinition(ref myConnection);

                    string sql = "SELECT * FROM Companies;";
                    OleDbCommand myCommand = new OleDbCommand(sql);
                    myCommand.Connection = myConnection;

                    // With CloseConnection, closing the reader also closes the connection, so the
                    // finally block finds the connection not open and only disposes it.
                    OleDbDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                    while (myReader.Read())
                    {
                        // Only the number of rows matters; no column is read.
                        nrline++;
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                // Both ticks are masked the same way, so the difference is the elapsed
                // milliseconds. Example: start 1000 and now 1250 give 250ms.
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("CompaniesLevelsDelete: duration of SQL: " + Duree.ToString() + "ms");
            }
            // A failure while counting is swallowed without setting error. nrline then holds the
            // rows counted so far, or 0 if the open failed, which normally ends here with false.
            // Example: a count of 2 lets the delete go ahead, while a count of 1 stops it.
            if (nrline < 2)
            {
                return false;
            }

            try
            {
                // A new connection is created because the first one was closed and disposed in the
                // finally block above.
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Mode 0 removes the full subtree, including users, mainOptions and every
                    // Companies row in it.
                    CompaniesLevelsDelete1(ref myConnection, id, 0);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                // The same start tick is used again, so this second figure covers the counting
                // pass plus the delete.
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("CompaniesLevelsDelete suite: duration of SQL: " + Duree.ToString() + "ms");
            }
            return true;
        }

        /// <summary>
        /// Runs CompaniesLevelsDelete1 for id with the caller's mode, without the company count
        /// check. Mode 0 here can remove even the only company, while mode 1 or 2 clears data and
        /// keeps the company rows. Failures are recorded only in error.
        /// </summary>
        public void CompaniesLevelsClear(int id, int mode)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    CompaniesLevelsClearCE(id, mode);
                    return;
                case 2:
                    CompaniesLevelsClearSQL(id, mode);
                    return;
            }

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    CompaniesLevelsDelete1(ref myConnection, id, mode);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("CompaniesLevelsClear: duration of SQL: " + Duree.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts a child company named name under the company whose id is master.
        /// </summary>
        public void CompaniesLevelsAddSubLevel(int master, string name)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    CompaniesLevelsAddSubLevelCE(master, name);
                    return;
                case 2:
                    CompaniesLevelsAddSubLevelSQL(master, name);
                    return;
            }

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sql = "INSERT INTO Companies([Name],[master_companyID]) VALUES (";
                    sql += "?,";
                    // master is written into the SQL as a quoted literal, while name goes through
                    // the single ? marker. OleDb binds ? markers by position, so the name @Name
                    // plays no part in the matching.
                    sql += "'"+master.ToString() + "');";

                    // This log line is written before the null check, and string concatenation
                    // turns a null name into empty text.
                    TVT.AjouteDebug("CompaniesLevelsAddSubLevel:" + master.ToString() + " name:" + name);

                    // A null name is stored as the empty string instead of being passed as a null
                    // parameter value.
                    if (name == null) name = "";

                    OleDbCommand myCommand = new OleDbCommand(sql);
                    myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = name;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("CompaniesLevelsAddSubLevel: duration of SQL: " + Duree.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts a top-level company using two positional parameters. master_companyID is not in
        /// the column list, so it gets whatever the table supplies for it.
        /// </summary>
        public void CompaniesAddNewCompany(string name, string password)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    CompaniesAddNewCompanyCE(name, password);
                    return;
                case 2:
                    CompaniesAddNewCompanySQL(name, password);
                    return;
            }

            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;
            OleDbConnection myConnection = null;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sql = "INSERT INTO Companies([Name],[password]) VALUES (";
                    sql += "?,";
                    sql += "?);";

                    // Both nulls are replaced with empty strings before binding. The parameters
                    // are then added in the same order as the two ? markers: Name first, then
                    // password.
                    if (name == null) name = "";
                    if (password == null) password = "";

                    OleDbCommand myCommand = new OleDbCommand(sql);
                    myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = name;
                    myCommand.Parameters.Add("@password", OleDbType.Char, 50).Value = password;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("CompaniesAddNewCompany: duration of SQL: " + Duree.ToString() + "ms");
            }
        }

        /// <summary>
        /// Returns the users of company_ID sorted by name. The list is empty rather than null when
        /// there are no rows or the query fails, and it may hold the rows already read when a
        /// failure occurs.
        /// </summary>
        public List<TVTUser> getTVTUserList(int company_ID, bool import)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return (getTVTUserListCE(company_ID));
                case 2:
                    // import reaches only the SQL backend, together with the fixed extra arguments
                    // 0, 0 and "". The CE backend receives only company_ID.
                    return (getTVTUserListSQL(company_ID, import, 0, 0, ""));
            }

            List<TVTUser> RList = new List<TVTUser>();

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                // This read uses myConnectionStringRead, while the methods that write use
                // myConnectionString.
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sql = "SELECT * FROM users WHERE ((users.company_ID)=" + company_ID.ToString() + ") ORDER BY users.name;";

                    OleDbCommand myCommand = new OleDbCommand(sql);
                    myCommand.Connection = myConnection;

                    OleDbDataReader myReader =
                        myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        TVTUser RR = new TVTUser();

                        // Fields are mapped by column ordinal from SELECT *, so this relies on the
                        // users table keeping its columns in this order. A null column leaves the
                        // TVTUser field at the value it had after construction.
                        if (!myReader.IsDBNull(0)) RR.Compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) RR.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) RR.Password = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) RR.Groupe = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) RR.email = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) RR.info = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) RR.company_ID = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) RR.flag = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8)) RR.startingLevel = myReader.GetInt32(8);
                        if (!myReader.IsDBNull(9)) RR.rightString = myReader.GetString(9);
                        if (!myReader.IsDBNull(10)) RR.startingLevelDesigns = myReader.GetInt32(10);
                        if (!myReader.IsDBNull(11)) RR.startingLevelVideos = myReader.GetInt32(11);
                        if (!myReader.IsDBNull(12)) RR.startingLevelGroups = myReader.GetInt32(12);
                        if (!myReader.IsDBNull(13)) RR.startingLevelTemplates = myReader.GetInt32(13);
                        if (!myReader.IsDBNull(14)) RR.startingLevelTemplates1 = myReader.GetString(14);
                        if (!myReader.IsDBNull(15)) RR.Admin = myReader.GetInt32(15);
                        if (!myReader.IsDBNull(16)) RR.referencedUser = myReader.GetInt32(16);
                        if (!myReader.IsDBNull(17)) RR.startingLevelDatabase = myReader.GetInt32(17);
                        if (!myReader.IsDBNull(18)) RR.startingLevelTemplates1b = myReader.GetInt32(18);
                        if (!myReader.IsDBNull(19)) RR.dashboardNum = myReader.GetInt32(19);
                        if (!myReader.IsDBNull(20)) RR.startingLevelDashboard = myReader.GetInt32(20);
                        if (!myReader.IsDBNull(21)) RR.startingLevelMessage = myReader.GetInt32(21);
                        if (!myReader.IsDBNull(22)) RR.param1 = myReader.GetString(22);
                        if (!myReader.IsDBNull(23)) RR.param2 = myReader.GetString(23);
                        if (!myReader.IsDBNull(24)) RR.param3 = myReader.GetString(24);
                        if (!myReader.IsDBNull(25)) RR.param4 = myReader.GetString(25);
                        if (!myReader.IsDBNull(26)) RR.param5 = myReader.GetString(26);
                        if (!myReader.IsDBNull(27)) RR.headLevelDesigns = myReader.GetInt32(27);
                        if (!myReader.IsDBNull(28)) RR.headLevelVideos = myReader.GetInt32(28);
                        if (!myReader.IsDBNull(29)) RR.headLevelTemplates = myReader.GetInt32(29);
                        if (!myReader.IsDBNull(30)) RR.headLevelDatabase = myReader.GetInt32(30);
                        if (!myReader.IsDBNull(31)) RR.headLevelTemplates1b = myReader.GetInt32(31);
                        if (!myReader.IsDBNull(32)) RR.headLevel = myReader.GetInt32(32);

                        if (!myReader.IsDBNull(33)) RR.bookingConfigurationNum = myReader.GetInt32(33);
                        if (!myReader.IsDBNull(34)) RR.startingLevelCommands = myReader.GetInt32(34);
                        if (!myReader.IsDBNull(35)) RR.startingLevelMD = myReader.GetInt32(35);

                        //decode rights
                        RR.R.chargeRights(RR.rightString);
                       
                        // The call on RR.R above runs after column 9 has been read into
                        // rightString, so it receives the stored value, or the constructed value
                        // when that column is null.
                        RList.Add(RR);
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                // Unlike the write methods, a read failure is also written to the debug log, not
                // only to error.
                TVT.AjouteDebug(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("getTVTUserList: duration of SQL: " + Duree.ToString() + "ms");
            }
            return RList;
        }

        /// <summary>
        /// Saves the editable fields of user to the users row whose Compteur matches. company_ID is
        /// never changed by this update. When cannotSaveRights is set, the method returns before
        /// the backend switch, so no backend writes anything.
        /// </summary>
        public void TVTUserUpdate(TVTUser user)
        {
            if (user.cannotSaveRights)
            {
                return;
            }
            switch (TVT.typeDB)
            {
                case 1:
                    TVTUserUpdateCE(user);
                    return;
                case 2:
                    TVTUserUpdateSQL(user);
                    return;
            }

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Text columns use ? markers, and integers are written in as quoted strings.
                    // OleDb binds markers strictly in order, so the Parameters.Add calls below
                    // must follow the marker order: Name, Password, param1 to param5, email, info,
                    // rightString, startingLevelTemplates1. A new ? column needs its parameter
                    // added at the matching position.
                    string sql = "UPDATE users SET users.[Name]=?,users.[Password]=?,users.[param1]=?,users.[param2]=?,users.[param3]=?,users.[param4]=?,users.[param5]=?,";
                    sql = sql + "users.[Groupe]='" + user.Groupe.ToString() + "',";
                    sql += "users.[email]=?,";
                    sql += "users.[info]=?,";
                    sql = sql + "users.[flag]='" + user.flag.ToString() + "',";
                    sql = sql + "users.[startingLevel]='" + user.startingLevel.ToString() + "',";
                    sql += "users.[rightString]=?,";
                    sql = sql + "users.[startingLevelDesigns]='" + user.startingLevelDesigns.ToString() + "',";
                    sql = sql + "users.[startingLevelCommands]='" + user.startingLevelCommands.ToString() + "',";
                    sql = sql + "users.[startingLevelVideos]='" + user.startingLevelVideos.ToString() + "',";
                    sql = sql + "users.[startingLevelGroups]='" + user.startingLevelGroups.ToString() + "',";
                    sql = sql + "users.[startingLevelDashboard]='" + user.startingLevelDashboard.ToString() + "',";
                    sql = sql + "users.[startingLevelMessage]='" + user.startingLevelMessage.ToString() + "',";
                    sql = sql + "users.[startingLevelTemplates]='" + user.startingLevelTemplates.ToString() + "',";
                    sql = sql + "users.[startingLevelDatabase]='" + user.startingLevelDatabase.ToString() + "',";
                    sql = sql + "users.[startingLevelMD]='" + user.startingLevelMD.ToString() + "',";
                    sql += "users.[startingLevelTemplates1]=?,";
                    sql = sql + "users.[startingLevelTemplates1b]='" + user.startingLevelTemplates1b.ToString() + "',";
                    sql = sql + "users.[Admin]='" + user.Admin.ToString() + "',";
                    sql = sql + "users.[dashboardNum]='" + user.dashboardNum.ToString() + "',";
                    sql = sql + "users.[referencedUser]='" + user.referencedUser.ToString() + "',";
                    sql = sql + "users.[bookingConfigurationNum]='" + user.bookingConfigurationNum.ToString() + "',";
                    sql = sql + "users.[headLevelDesigns]='" + user.headLevelDesigns.ToString() + "',";
                    sql = sql + "users.[headLevelVideos]='" + user.headLevelVideos.ToString() + "',";
                    sql = sql + "users.[headLevelTemplates]='" + user.headLevelTemplates.ToString() + "',";
                    sql = sql + "users.[headLevelDatabase]='" + user.headLevelDatabase.ToString() + "',";
                    sql = sql + "users.[headLevelTemplates1b]='" + user.headLevelTemplates1b.ToString() + "',";
                    sql = sql + "users.[headLevel]='" + user.headLevel.ToString() + "'";
                    // The row is chosen by Compteur. If no row matches, the update changes nothing
                    // and error is not set.
                    sql = sql + " WHERE ((users.Compteur)=" + user.Compteur.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(sql);
                    // Name, Password, email, info and the param fields are bound as they are.
                    // Unlike TVTUserAdd, this method has no step that replaces null values with
                    // empty strings.
                    myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = user.Name;
                    myCommand.Parameters.Add("@Password", OleDbType.Char, 50).Value = user.Password;
                    myCommand.Parameters.Add("@param1", OleDbType.Char, 4000).Value = user.param1;
                    myCommand.Parameters.Add("@param2", OleDbType.Char, 4000).Value = user.param2;
                    myCommand.Parameters.Add("@param3", OleDbType.Char, 4000).Value = user.param3;
                    myCommand.Parameters.Add("@param4", OleDbType.Char, 4000).Value = user.param4;
                    myCommand.Parameters.Add("@param5", OleDbType.Char, 4000).Value = user.param5;
                    myCommand.Parameters.Add("@email", OleDbType.Char, 50).Value = user.email;
                    myCommand.Parameters.Add("@info", OleDbType.Char, 512).Value = user.info;
                    // A null or empty rightString is bound as an empty string with a declared size
                    // of 50.
                    if (user.rightString == null||user.rightString=="")
                    {
                        myCommand.Parameters.Add("@rightString", OleDbType.Char, 50).Value = "";
                    }
                    else
                    {
                        // Otherwise the declared size is twice the length plus one. For example, a
                        // 3-character rightString gives l = 4 and a size of 8.
                        int l = user.rightString.Length;
                        l++;
                        myCommand.Parameters.Add("@rightString", OleDbType.Char, l*2).Value = user.rightString;
                    }
                    
                    myCommand.Parameters.Add("@startingLevelTemplates1", OleDbType.Char, 255).Value = user.startingLevelTemplates1;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("TVTUserUpdate: duration of SQL: " + Duree.ToString() + "ms");
            }
        }

        /// <summary>
        /// Deletes the users row whose Compteur is id on a connection the caller opened. Nothing is
        /// closed here, and exceptions pass to the caller.
        /// </summary>
        public void TVTUserDelete1(ref OleDbConnection myConnection, int id)
        {
            string sql = "DELETE * FROM users WHERE (((users.Compteur)=" + id.ToString() + "));";
            OleDbCommand myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Opens its own connection for TVTUserDelete1, catches any failure into error, and always
        /// closes and disposes the connection.
        /// </summary>
        public void TVTUserDelete(int id)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTUserDeleteCE(id);
                    return;
                case 2:
                    TVTUserDeleteSQL(id);
                    return;
            }

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    TVTUserDelete1(ref myConnection, id);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("TVTUserDelete: duration of SQL: " + Duree.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts user under company_ID and writes the new autonumber back into user.Compteur. On
        /// the OleDb path it also replaces a null Name or Password on the passed object with an
        /// empty string, and the caller sees that change.
        /// </summary>
        public void TVTUserAdd(TVTUser user, int company_ID)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTUserAddCE(user, company_ID);
                    return;
                case 2:
                    TVTUserAddSQL(user, company_ID);
                    return;
            }

            OleDbConnection myConnection = null;
            int Start_Time_Draw = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // The column list and the VALUES list must stay aligned one to one. The six ?
                    // markers stand for Name, Password, email, info, rightString and
                    // startingLevelTemplates1, in the same order as the Parameters.Add calls
                    // below.
                    string sql = "INSERT INTO users([Name],[Password],[Groupe],[email],[info],[company_ID],[flag],[startingLevel],[rightString],[startingLevelDesigns],[startingLevelCommands],[startingLevelVideos],[startingLevelGroups],[startingLevelDashboard],[startingLevelMessage],[startingLevelTemplates],[startingLevelDatabase],[startingLevelMD],[startingLevelTemplates1],[startingLevelTemplates1b],[Admin],[dashboardNum],[referencedUser],[bookingConfigurationNum],[headLevelDesigns],[headLevelVideos],[headLevelTemplates],[headLevelDatabase],[headLevelTemplates1b],[headLevel]) VALUES (";
                    sql += "?,";
                    sql += "?,";
                    sql = sql + "'" + user.Groupe.ToString() + "',";
                    sql += "?,";
                    sql += "?,";
                    // company_ID comes from the method argument, not from user.company_ID.
                    sql = sql + "'" + company_ID.ToString() + "',";
                    sql = sql + "'" + user.flag.ToString() + "',";
                    sql = sql + "'" + user.startingLevel.ToString() + "',";
                    sql += "?,";
                    sql = sql + "'" + user.startingLevelDesigns.ToString() + "',";
                    sql = sql + "'" + user.startingLevelCommands.ToString() + "',";
                    sql = sql + "'" + user.startingLevelVideos.ToString() + "',";
                    sql = sql + "'" + user.startingLevelGroups.ToString() + "',";
                    sql = sql + "'" + user.startingLevelDashboard.ToString() + "',";
                    sql = sql + "'" + user.startingLevelMessage.ToString() + "',";
                    sql = sql + "'" + user.startingLevelTemplates.ToString() + "',";
                    sql = sql + "'" + user.startingLevelDatabase.ToString() + "',";
                    sql = sql + "'" + user.startingLevelMD.ToString() + "',";
                    sql += "?,";
                    sql = sql + "'" + user.startingLevelTemplates1b.ToString() + "',";
                    sql = sql + "'" + user.Admin.ToString() + "',";
                    sql = sql + "'" + user.dashboardNum.ToString() + "',";
                    sql = sql + "'" + user.referencedUser.ToString() + "',";
                    sql = sql + "'" + user.bookingConfigurationNum.ToString() + "',";
                    sql = sql + "'" + user.headLevelDesigns.ToString() + "',";
                    sql = sql + "'" + user.headLevelVideos.ToString() + "',";
                    sql = sql + "'" + user.headLevelTemplates.ToString() + "',";
                    sql = sql + "'" + user.headLevelDatabase.ToString() + "',";
                    sql = sql + "'" + user.headLevelTemplates1b.ToString() + "',";
                    sql = sql + "'" + user.headLevel.ToString() + "');";

                    // This is logged before the null check, so a null name appears as empty text.
                    TVT.AjouteDebug("TVTUserAdd:" + user.Name);

                    if (user.Name == null) user.Name = "";
                    if (user.Password == null) user.Password = "";

                    OleDbCommand myCommand = new OleDbCommand(sql);
                    myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = user.Name;
                    myCommand.Parameters.Add("@Password", OleDbType.Char, 50).Value = user.Password;
                    myCommand.Parameters.Add("@email", OleDbType.Char, 50).Value = user.email;
                    myCommand.Parameters.Add("@info", OleDbType.Char, 512).Value = user.info;
                    if (user.rightString == null || user.rightString == "")
                    {
                        myCommand.Parameters.Add("@rightString", OleDbType.Char, 50).Value = "";
                    }
                    else
                    {
                        int l = user.rightString.Length;
                        l++;
                        myCommand.Parameters.Add("@rightString", OleDbType.Char, l*2).Value = user.rightString;
                    }
                    myCommand.Parameters.Add("@startingLevelTemplates1", OleDbType.Char, 255).Value = user.startingLevelTemplates1;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // @@Identity is read with the same command on the same open connection right
                    // after the insert. The earlier parameters stay attached, but the new text has
                    // no markers for them.
                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;

                    // ExecuteScalar returns an object, and the cast unboxes it, so the cast
                    // succeeds only when the provider returns an Int32. If anything in the try
                    // throws first, Compteur keeps its previous value.
                    user.Compteur = (int)myCommand.ExecuteScalar();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                TVT.AjouteDebug("TVTUserAdd: error: " + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int Duree = (Environment.TickCount & Int32.MaxValue) - Start_Time_Draw;
                TVT.AjouteDebug("TVTUserAdd: duration of SQL: " + Duree.ToString() + "ms");
            }
        }
        #endregion

        /// <summary>
        /// Only typeDB 2 performs a lookup, and company_ID is not used. getRoomSQL is called with
        /// id and mode 1, and its first room is returned, or null when the list is null or empty.
        /// Every other typeDB returns null.
        /// </summary>
        public Room findRoom(int company_ID, int id)
        {
            if (TVT.typeDB == 2)
            {
                List<Room> stations;
                stations = getRoomSQL(id, 1);
                if (stations != null && stations.Count>0)
                {
                    return stations[0];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Same shape for buildings, using getBatimentSQL(id, 1): the first entry is returned, or
        /// null otherwise, and every backend other than 2 returns null.
        /// </summary>
        public Batiment findBatiment(int id)
        {
            if (TVT.typeDB == 2)
            {
                List<Batiment> stations;
                stations = getBatimentSQL(id, 1);
                if (stations != null && stations.Count > 0)
                {
                    return stations[0];
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// Only typeDB 2 is handled, and the call does nothing for any other value. The two IPX800
        /// methods below follow the same rule.
        /// </summary>
        public void BatimentUpdateUbeeLastModified(int id, int com)
        {
            if (TVT.typeDB == 2)
            {
                BatimentUpdateUbeeLastModifiedSQL(id, com);
                return;
            }
        }
        public void IPX800UpdateLastModified(int id, int com)
        {
            if (TVT.typeDB == 2)
            {
                IPX800UpdateLastModifiedSQL(id, com);
            }
        }
        public void IPX800ValsLastModified(int id, int i1, int i2, int o1, int o2)
        {
            if (TVT.typeDB == 2)
            {
                // The four values are forwarded in the order received, after id.
                IPX800ValsLastModifiedSQL(id,i1,i2,o1,o2);
            }
        }
        /// <summary>
        /// typeDB 1 passes only company_ID, so id has no effect there. Any value other than 1 or 2
        /// returns null, not an empty list, so callers must expect null.
        /// </summary>
        public List<TVTBookingElt> getTVTRoomBookingElts(int company_ID, int id)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return (getTVTRoomBookingEltsCE(company_ID));
                case 2:
                    return (getTVTRoomBookingEltsSQL(company_ID, id));
            }
            return null;
        }

        /// <summary>
        /// Saves a booking element through the backend's method; other typeDB values do nothing. On
        /// the SQL path, an idBElt of 0 inserts a row and any other value updates one.
        /// </summary>
        public void TVTBookingUpdate(TVTBookingElt user, int company_ID)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTBookingEltUpdateCE(user, company_ID);
                    return;
                case 2:
                    TVTBookingUpdateSQL(user, company_ID);
                    return;
            }
        }

        /// <summary>
        /// mode reaches only the SQL backend. Any typeDB other than 1 or 2 returns null.
        /// </summary>
        public List<Batiment> getBatiments(int bookingElt, int mode=0)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return getBatimentCE(bookingElt);
                case 2:
                    return getBatimentSQL(bookingElt,mode);
            }
            return null;
        }
        /// <summary>
        /// The CE method is called with 0 as its second argument. Other typeDB values do nothing.
        /// </summary>
        public void TVTBookingDelete(int bookingElt)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTBookingEltDeleteCE(bookingElt, 0);
                    break;
                case 2:
                    TVTBookingDeleteSQL(bookingElt);
                    break;
            }
        }

        /// <summary>
        /// SqlClient version of TVTUserAdd. Every column is bound by name, so parameter order does
        /// not matter. Null strings are replaced by empty strings only in the bound values, so user
        /// is left unchanged except for Compteur.
        /// </summary>
        public void TVTUserAddSQL(TVTUser user, int company_ID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // The column list has no Password column; user.Password is bound to @param3
                    // and ends up in the param3 column. userType, var1, var2, param6 to param8,
                    // NameForSearch and fullName are written here but are not part of the OleDb
                    // insert.
                    string query = "INSERT INTO users([Name],[param1],[param2],[param3],[param4],[param5],[param6],[param7],[param8],[Groupe],[email],[info],[company_ID],[flag],[startingLevel],[rightString],[startingLevelDesigns],[startingLevelCommands],[startingLevelVideos],[startingLevelGroups],[startingLevelDashboard],[startingLevelMessage],[startingLevelTemplates],[startingLevelDatabase],[startingLevelMD],[startingLevelTemplates1],[startingLevelTemplates1b],[Admin],[dashboardNum],[referencedUser],[bookingConfigurationNum],[headLevelDesigns],[headLevelVideos],[headLevelTemplates],[headLevelDatabase],[headLevelTemplates1b],[headLevel],[userType],[var1],[var2],[NameForSearch],[fullName]) VALUES (@Name,@param1,@param2,@param3,@param4,@param5,@param6,@param7,@param8,@Groupe,@email,@info,@company_ID,@flag,@startingLevel,@rightString,@startingLevelDesigns,@startingLevelCommands,@startingLevelVideos,@startingLevelGroups,@startingLevelDashboard,@startingLevelMessage,@startingLevelTemplates,@startingLevelDatabase,@startingLevelMD,@startingLevelTemplates1,@startingLevelTemplates1b,@Admin,@dashboardNum,@referencedUser,@bookingConfigurationNum,@headLevelDesigns,@headLevelVideos,@headLevelTemplates,@headLevelDatabase,@headLevelTemplates1b,@headLevel,@userType,@var1,@var2,@NameForSearch,@fullName);";
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 50).Value = user.Name ?? "";
                    // A size of -1 declares nvarchar(max), so these values are not cut to a fixed
                    // length on the client side.
                    myCommand.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, -1).Value = user.param1 ?? "";
                    myCommand.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, -1).Value = user.param2 ?? "";
                    myCommand.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Password ?? "";
                    myCommand.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, -1).Value = user.param4 ?? "";
                    myCommand.Parameters.Add("@param5", System.Data.SqlDbType.NVarChar, -1).Value = user.param5 ?? "";
                    myCommand.Parameters.Add("@param6", System.Data.SqlDbType.NVarChar, -1).Value = user.param6 ?? "";
                    myCommand.Parameters.Add("@param7", System.Data.SqlDbType.NVarChar, -1).Value = user.param7 ?? "";
                    myCommand.Parameters.Add("@param8", System.Data.SqlDbType.NVarChar, -1).Value = user.param8 ?? "";
                    myCommand.Parameters.Add("@Groupe", System.Data.SqlDbType.Int).Value = user.Groupe;
                    myCommand.Parameters.Add("@email", System.Data.SqlDbType.NVarChar, 50).Value = user.email ?? "";
                    myCommand.Parameters.Add("@info", System.Data.SqlDbType.NVarChar, 512).Value = user.info ?? "";
                    myCommand.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
                    myCommand.Parameters.Add("@flag", System.Data.SqlDbType.Int).Value = user.flag;
                    myCommand.Parameters.Add("@startingLevel", System.Data.SqlDbType.Int).Value = user.startingLevel;
                    myCommand.Parameters.Add("@rightString", System.Data.SqlDbType.NVarChar, -1).Value = user.rightString ?? "";
                    myCommand.Parameters.Add("@startingLevelDesigns", System.Data.SqlDbType.Int).Value = user.startingLevelDesigns;
                    myCommand.Parameters.Add("@startingLevelCommands", System.Data.SqlDbType.Int).Value = user.startingLevelCommands;
                    myCommand.Parameters.Add("@startingLevelVideos", System.Data.SqlDbType.Int).Value = user.startingLevelVideos;
                    myCommand.Parameters.Add("@startingLevelGroups", System.Data.SqlDbType.Int).Value = user.startingLevelGroups;
                    myCommand.Parameters.Add("@startingLevelDashboard", System.Data.SqlDbType.Int).Value = user.startingLevelDashboard;
                    myCommand.Parameters.Add("@startingLevelMessage", System.Data.SqlDbType.Int).Value = user.startingLevelMessage;
                    myCommand.Parameters.Add("@startingLevelTemplates", System.Data.SqlDbType.Int).Value = user.startingLevelTemplates;
                    myCommand.Parameters.Add("@startingLevelDatabase", System.Data.SqlDbType.Int).Value = user.startingLevelDatabase;
                    myCommand.Parameters.Add("@startingLevelMD", System.Data.SqlDbType.Int).Value = user.startingLevelMD;
                    myCommand.Parameters.Add("@startingLevelTemplates1", System.Data.SqlDbType.NVarChar, -1).Value = user.startingLevelTemplates1 ?? "";
                    myCommand.Parameters.Add("@startingLevelTemplates1b", System.Data.SqlDbType.Int).Value = user.startingLevelTemplates1b;
                    myCommand.Parameters.Add("@Admin", System.Data.SqlDbType.Int).Value = user.Admin;
                    myCommand.Parameters.Add("@dashboardNum", System.Data.SqlDbType.Int).Value = user.dashboardNum;
                    myCommand.Parameters.Add("@referencedUser", System.Data.SqlDbType.Int).Value = user.referencedUser;
                    myCommand.Parameters.Add("@bookingConfigurationNum", System.Data.SqlDbType.Int).Value = user.bookingConfigurationNum;
                    myCommand.Parameters.Add("@headLevelDesigns", System.Data.SqlDbType.Int).Value = user.headLevelDesigns;
                    myCommand.Parameters.Add("@headLevelVideos", System.Data.SqlDbType.Int).Value = user.headLevelVideos;
                    myCommand.Parameters.Add("@headLevelTemplates", System.Data.SqlDbType.Int).Value = user.headLevelTemplates;
                    myCommand.Parameters.Add("@headLevelDatabase", System.Data.SqlDbType.Int).Value = user.headLevelDatabase;
                    myCommand.Parameters.Add("@headLevelTemplates1b", System.Data.SqlDbType.Int).Value = user.headLevelTemplates1b;
                    myCommand.Parameters.Add("@headLevel", System.Data.SqlDbType.Int).Value = user.headLevel;
                    myCommand.Parameters.Add("@userType", System.Data.SqlDbType.Int).Value = user.userType;
                    myCommand.Parameters.Add("@var1", System.Data.SqlDbType.Int).Value = user.var1;
                    myCommand.Parameters.Add("@var2", System.Data.SqlDbType.Int).Value = user.var2;
                    // NameForSearch holds whatever getNameForSearch returns for the name, with an
                    // empty string used in place of null. fullName repeats the plain name.
                    myCommand.Parameters.Add("@NameForSearch", System.Data.SqlDbType.NVarChar, 255).Value = getNameForSearch(user.Name, "") ?? "";
                    myCommand.Parameters.Add("@fullName", System.Data.SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    query = "Select @@Identity";
                    myCommand.CommandText = query;
                    // SQL Server returns @@Identity as a numeric value, so it is converted with
                    // Convert.ToInt32 instead of being unboxed by a cast.
                    user.Compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                // Failures go to error and to AjouteDebugSQL. These SQL methods write no duration
                // trace.
                AjouteDebugSQL("TVTUserAdd: error=" + error);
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

        /// <summary>
        /// Opens a SqlConnection and hands it to TVTUserDelete1SQL, catching any failure into error
        /// and always disposing the connection.
        /// </summary>
        public void TVTUserDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    TVTUserDelete1SQL(ref myConnection, id);
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("TVTUserDelete: error=" + error);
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

        /// <summary>
        /// With id 0, returns every booking element of company_ID sorted by filename. With any
        /// other id, returns at most the single row whose compteur equals id, and company_ID is
        /// ignored. Returns an empty list on failure or when nothing matches.
        /// </summary>
        public List<TVTBookingElt> getTVTRoomBookingEltsSQL(int company_ID, int id)
        {
            List<TVTBookingElt> list = new List<TVTBookingElt>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sql;
                    if (id == 0)
                    {
                        sql = "SELECT * FROM bookingElt WHERE ((bookingElt.company_ID)=@company_ID) ORDER BY bookingElt.filename;";
                    }
                    else
                    {
                        sql = "SELECT * FROM bookingElt WHERE ((bookingElt.compteur)=@id);";
                    }
                    SqlCommand myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    // Both parameters are added whichever text was chosen, so one command serves
                    // both queries. The parameter the chosen text does not reference goes unused.
                    myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTBookingElt sObject = new TVTBookingElt();
                        // Column 0 is the row key and fills idBElt. TVTBookingUpdateSQL later uses
                        // idBElt to choose between insert and update.
                        if (!myReader.IsDBNull(0)) sObject.idBElt = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) sObject.company_ID = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) sObject.filename = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) sObject.mode = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) sObject.mode1 = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5)) sObject.Description = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) sObject.nbreJours = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) sObject.nbreJours1 = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8)) sObject.url = myReader.GetString(8);
                        if (!myReader.IsDBNull(9)) sObject.user = myReader.GetString(9);
                        if (!myReader.IsDBNull(10)) sObject.password = myReader.GetString(10);
                        if (!myReader.IsDBNull(11)) sObject.logoID = myReader.GetInt32(11);
                        if (!myReader.IsDBNull(12)) sObject.logo = myReader.GetString(12);
                        if (!myReader.IsDBNull(13)) sObject.calendarNum = myReader.GetInt32(13);
                        if (!myReader.IsDBNull(14)) sObject.TVTKeyID = myReader.GetString(14);
                        if (!myReader.IsDBNull(15)) sObject.TVTKeyRoomListG = myReader.GetString(15);
                        if (!myReader.IsDBNull(16)) sObject.Flags1 = myReader.GetInt32(16);
                        if (!myReader.IsDBNull(17)) sObject.Flags2 = myReader.GetInt32(17);
                        if (!myReader.IsDBNull(18)) sObject.Param1 = myReader.GetString(18);
                        if (!myReader.IsDBNull(19)) sObject.Param2 = myReader.GetString(19);
                        if (!myReader.IsDBNull(20)) sObject.Param3 = myReader.GetString(20);
                        if (!myReader.IsDBNull(21)) sObject.Param4 = myReader.GetString(21);
                        if (!myReader.IsDBNull(22)) sObject.Param5 = myReader.GetString(22);

                        list.Add(sObject);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getTVTRoomBookingEltsSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// Writes user as a booking element. An idBElt of 0 means a new element and inserts a row;
        /// any other value updates the row whose Compteur equals idBElt. company_ID is written only
        /// on insert, so an update leaves the stored company unchanged.
        /// </summary>
        public void TVTBookingUpdateSQL(TVTBookingElt user, int company_ID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sql;
                    if (user.idBElt == 0)
                    {
                        sql = "INSERT INTO bookingElt([company_ID],[filename],[mode],[mode1],[Description],[nbreJours],[nbreJours1],[url],[user],[password],[logoID],[logo],[calendarNum],[TVTKeyID],[TVTKeyRoomListG],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@company_ID,@filename,@mode,@mode1,@Description,@nbreJours,@nbreJours1,@url,@user,@password,@logoID,@logo,@calendarNum,@TVTKeyID,@TVTKeyRoomListG,@Flags1,@Flags2,@Param1,@Param2,@Param3,@Param4,@Param5);";
                    }
                    else
                    {
                        sql = "UPDATE bookingElt SET bookingElt.[filename]=@filename,bookingElt.[mode]=@mode,bookingElt.[mode1]=@mode1,bookingElt.[Description]=@Description,bookingElt.[nbreJours]=@nbreJours,bookingElt.[nbreJours1]=@nbreJours1,bookingElt.[url]=@url,bookingElt.[user]=@user,bookingElt.[password]=@password,bookingElt.[logoID]=@logoID,bookingElt.[logo]=@logo,bookingElt.[calendarNum]=@calendarNum,bookingElt.[TVTKeyID]=@TVTKeyID,bookingElt.[TVTKeyRoomListG]=@TVTKeyRoomListG,bookingElt.[Flags1]=@Flags1,bookingElt.[Flags2]=@Flags2,bookingElt.[Param1]=@Param1,bookingElt.[Param2]=@Param2,bookingElt.[Param3]=@Param3,bookingElt.[Param4]=@Param4,bookingElt.[Param5]=@Param5 WHERE ((bookingElt.Compteur)=@id);";
                    }
                    // The logged text holds only the @ placeholders, not the bound values.
                    AjouteDebugSQL("TVTBookingUpdate:" + sql);
                    SqlCommand myCommand = new SqlCommand(sql);
                    myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    // @id and @company_ID are both added for either text. The INSERT ignores @id,
                    // and the UPDATE ignores @company_ID.
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = user.idBElt;
                    myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = user.filename ?? "";
                    myCommand.Parameters.Add("@mode", SqlDbType.Int).Value = user.mode;
                    myCommand.Parameters.Add("@mode1", SqlDbType.Int).Value = user.mode1;
                    myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, -1).Value = user.Description ?? "";
                    myCommand.Parameters.Add("@nbreJours", SqlDbType.Int).Value = user.nbreJours;
                    myCommand.Parameters.Add("@nbreJours1", SqlDbType.Int).Value = user.nbreJours1;
                    myCommand.Parameters.Add("@url", SqlDbType.NVarChar, 255).Value = user.url ?? "";
                    myCommand.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user.user ?? "";
                    myCommand.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value = user.password ?? "";
                    myCommand.Parameters.Add("@logoID", SqlDbType.Int).Value = user.logoID;
                    myCommand.Parameters.Add("@logo", SqlDbType.NVarChar, 255).Value = user.logo ?? "";
                    myCommand.Parameters.Add("@calendarNum", SqlDbType.Int).Value = user.calendarNum;
                    myCommand.Parameters.Add("@TVTKeyID", SqlDbType.NVarChar, 255).Value = user.TVTKeyID ?? "";
                    myCommand.Parameters.Add("@TVTKeyRoomListG", SqlDbType.NVarChar, 255).Value = user.TVTKeyRoomListG ?? "";
                    myCommand.Parameters.Add("@Flags1", SqlDbType.Int).Value = user.Flags1;
                    myCommand.Parameters.Add("@Flags2", SqlDbType.Int).Value = user.Flags2;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // After an insert, the new key is read back into idBElt, so saving the same
                    // object again updates it instead of inserting a duplicate. Example: a new
                    // element gets identity 42, idBElt becomes 42, and the next save runs the
                    // UPDATE with @id 42.
                    if (user.idBElt == 0)
                    {
                        myCommand.CommandText = "Select @@Identity";
                        user.idBElt = Convert.ToInt32(myCommand.ExecuteScalar());
                    }
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTBookingUpdateSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes only the bookingElt row whose compteur equals bookingElt. Rows in other tables
        /// that point at it are not touched here.
        /// </summary>
        public void TVTBookingDeleteSQL(int bookingElt)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sql = "DELETE FROM bookingElt WHERE (((bookingElt.compteur)=@id));";
                    SqlCommand myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = bookingElt;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTBookingDeleteSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads the Site rows whose bookingElt matches, sorted by name, and for each one loads its
        /// Room rows sorted by name and attaches them. All sites are read and their reader closed
        /// before the room queries start. One open connection therefore serves every query in turn:
        /// one query for the sites plus one per site.
        /// </summary>
        public List<Batiment> getBatimentCE(int bookingElt)
        {
            List<Batiment> mesBatiments = new List<Batiment>();
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // bookingElt is an int and is written directly into the query text. The room
                    // query below does the same with each site id.
                    sql = "SELECT * FROM Site WHERE ((Site.bookingElt)=" + bookingElt.ToString() + ") ORDER BY Site.name;";
                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        Batiment mBatiment = new Batiment();
                        if (!myReader.IsDBNull(0)) mBatiment.id = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) mBatiment.bookingElt = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) mBatiment.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) mBatiment.description = myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) mBatiment.Flags1 = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5)) mBatiment.Flags2 = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6)) mBatiment.Param1 = myReader.GetString(6);
                        if (!myReader.IsDBNull(7)) mBatiment.Param2 = myReader.GetString(7);
                        if (!myReader.IsDBNull(8)) mBatiment.Param3 = myReader.GetString(8);
                        if (!myReader.IsDBNull(9)) mBatiment.Param4 = myReader.GetString(9);
                        if (!myReader.IsDBNull(10)) mBatiment.Param5 = myReader.GetString(10);

                        mesBatiments.Add(mBatiment);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();

                    for (int b = 0; b < mesBatiments.Count; b++)
                    {
                        List<Room> rooms = new List<Room>();
                        sql = "SELECT * FROM Room WHERE ((Room.site)=" + mesBatiments[b].id.ToString() + ") ORDER BY Room.name;";
                        myCommand = new SqlCeCommand(sql);
                        myCommand.Connection = myConnection;
                        myReader = myCommand.ExecuteReader();
                        while (myReader.Read())
                        {
                            Room mRoom = new Room();
                            if (!myReader.IsDBNull(0)) mRoom.id = myReader.GetInt32(0);
                            if (!myReader.IsDBNull(1)) mRoom.site = myReader.GetInt32(1);
                            if (!myReader.IsDBNull(2)) mRoom.name = myReader.GetString(2);
                            if (!myReader.IsDBNull(3)) mRoom.description = myReader.GetString(3);
                            if (!myReader.IsDBNull(4)) mRoom.calendarName = myReader.GetString(4);
                            if (!myReader.IsDBNull(5)) mRoom.calendarID = myReader.GetString(5);
                            if (!myReader.IsDBNull(6)) mRoom.user = myReader.GetString(6);
                            if (!myReader.IsDBNull(7)) mRoom.password = myReader.GetString(7);
                            if (!myReader.IsDBNull(8)) mRoom.type = myReader.GetInt32(8);
                            if (!myReader.IsDBNull(9)) mRoom.capacity = myReader.GetInt32(9);
                            if (!myReader.IsDBNull(10)) mRoom.Flags1 = myReader.GetInt32(10);
                            if (!myReader.IsDBNull(11)) mRoom.Flags2 = myReader.GetInt32(11);
                            if (!myReader.IsDBNull(12)) mRoom.logoID = myReader.GetInt32(12);
                            if (!myReader.IsDBNull(13)) mRoom.logo = myReader.GetString(13);
                            if (!myReader.IsDBNull(14)) mRoom.mid = myReader.GetInt32(14);
                            if (!myReader.IsDBNull(15)) mRoom.order = myReader.GetInt32(15);
                            if (!myReader.IsDBNull(16)) mRoom.Param1 = myReader.GetString(16);
                            if (!myReader.IsDBNull(17)) mRoom.Param2 = myReader.GetString(17);
                            if (!myReader.IsDBNull(18)) mRoom.Param3 = myReader.GetString(18);
                            if (!myReader.IsDBNull(19)) mRoom.Param4 = myReader.GetString(19);
                            if (!myReader.IsDBNull(20)) mRoom.Param5 = myReader.GetString(20);
                            // idBElt is not read from the Room table. Each room is given the
                            // bookingElt argument of this call.
                            mRoom.idBElt = bookingElt;

                            rooms.Add(mRoom);
                        }
                        myReader.Close();
                        myReader.Dispose();
                        myCommand.Dispose();
                        // If a room query throws, sites already processed keep their Rooms, while
                        // later sites keep the value they had after construction. The partly
                        // filled list is still returned.
                        mesBatiments[b].Rooms = rooms;
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                TVT.AjouteDebug("getBatimentCE: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            // The duration covers the site query and all the room queries.
            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("getBatimentCE: duration of SQL: " + dur.ToString() + "ms");
            }
            return mesBatiments;
        }
    }//class
    #endregion

}//QuaviZo
