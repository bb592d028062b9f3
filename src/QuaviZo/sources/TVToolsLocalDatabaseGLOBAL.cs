/*
 * Company and user rows in a SQL Server Compact database are created, renamed, cleared, deleted,
 * read and written back. Each public method opens its own SqlCeConnection, runs its statements,
 * then closes and disposes the connection in a finally block. Callers never receive an exception:
 * the message is kept in the shared error field, and some methods also pass it to TVT.AjouteDebug.
 * When TVT.traceDuration is set, methods report elapsed milliseconds measured with
 * Environment.TickCount. Deletion is handled by the recursive CompaniesLevelsDelete1CE, which
 * works on a connection its caller has already opened and takes a mode that decides how much of a
 * company is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Sets the key column of one company to name and key1 to '0'. A null or empty name is
        /// stored as an empty string with parameter size 50. Otherwise the size is (name.Length +
        /// 1) * 2, so "abc" gives 4 * 2 = 8. Errors are stored in error and also passed to
        /// TVT.AjouteDebug.
        /// </summary>
        public void matruCE(int id, String name)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    // The ? mark is filled from the single parameter added below. The id goes into
                    // the text as a plain number.
                    command = "UPDATE Companies SET Companies.[key]=?,Companies.[key1]='0'";
                    command += " WHERE ((Companies.companyID)=" + id.ToString() + ");";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    if (name == null || name == "") myCommand.Parameters.Add("@key", SqlDbType.NVarChar, 50).Value = "";
                    else
                    {
                        int len = name.Length;
                        len++;
                        myCommand.Parameters.Add("@key", SqlDbType.NVarChar, len * 2).Value = name;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("matruCE: error = " + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes cl.name and cl.password to the Companies row whose companyID equals cl.compteur.
        /// The statement text is passed to TVT.AjouteDebug before it runs. An error is only stored
        /// in error and is not logged.
        /// </summary>
        public void CompaniesRenameCE(CompaniesLevels cl)
        {
            SqlCeConnection myConnection = null;
            // Clearing the sign bit keeps both TickCount readings in 0..Int32.MaxValue. Their
            // difference, taken after the work, is the elapsed time in ms.
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "UPDATE Companies SET Companies.[Name]=?,Companies.[password]=?";
                    command += " WHERE ((Companies.companyID)=" + cl.compteur.ToString() + ");";
                    TVT.AjouteDebug("CompaniesLevelsRename:" + command);
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    // Parameters fill the ? marks by position. Name must therefore be added before
                    // password, matching the order of the SET list.
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = cl.name;
                    myCommand.Parameters.Add("@password", SqlDbType.NVarChar, 50).Value = cl.password;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // This check runs after the finally block, so the reported time includes opening and
            // closing the connection.
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesRename: duration of SQL: " + timef.ToString() + "ms");
            }
        }

        /// <summary>
        /// Changes only the Name of the company with the given id. The password and all other
        /// columns are left as they are.
        /// </summary>
        public void CompaniesLevelsRenameCE(int id, String name)
        {
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "UPDATE Companies SET Companies.[Name]=?";
                    command += " WHERE ((Companies.companyID)=" + id.ToString() + ");";
                    TVT.AjouteDebug("CompaniesLevelsRename:" + command);
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = name;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesLevelsRename: duration of SQL: " + timef.ToString() + "ms");
            }
        }

        /// <summary>
        /// Removes company id and the rows tied to it, on the open connection passed by the caller.
        /// Exceptions are not caught here and rise to that caller. The steps run in this order:
        /// sub-companies (master_companyID = id) are handled recursively with the same mode, then
        /// schedule levels, element items and schedule groups, then media when mode &lt; 2, and
        /// finally users, mainOptions and the company row when mode &lt; 1. Mode 0 therefore
        /// removes everything, mode 1 keeps users, options and the company row, and mode 2 or more
        /// keeps media as well.
        /// </summary>
        public void CompaniesLevelsDelete1CE(ref SqlCeConnection myConnection, int id, int mode)
        {
            string command;
            SqlCeCommand myCommand;

            // Ids are gathered first and the reader is closed before any recursive call. This way
            // no reader is still open on the shared connection while further commands run on it.
            List<int> idsToDelete = new List<int>();
            command = "SELECT * FROM Companies WHERE ((Companies.master_companyID)=" + id.ToString() + ");";
            myCommand = new SqlCeCommand(command);
            myCommand.Connection = myConnection;
            SqlCeDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int i;
                i = 0;
                // Column 0 of each row is taken as the id. A null or 0 value is skipped and never
                // leads to a recursive call.
                if (!myReader.IsDBNull(0)) i = myReader.GetInt32(0);
                if (i != 0) idsToDelete.Add(i);
            }
            myReader.Close();
            myReader.Dispose();
            // Recursion is depth-first: a grandchild company is cleared before its parent's
            // schedules and media are touched.
            for (int j = 0; j < idsToDelete.Count; j++)
            {
                // The mode is passed on unchanged. Under mode 1 or 2 each sub-company row
                // therefore stays in place, emptied the same way as its parent.
                CompaniesLevelsDelete1CE(ref myConnection, idsToDelete[j], mode);
            }
            idsToDelete = new List<int>();

            // Schedule level ids are collected the same way, and each one is handed to
            // ScheduleLevelsDelete1CE on the same connection.
            command = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.company_ID)=" + id.ToString() + ");";
            myCommand = new SqlCeCommand(command);
            myCommand.Connection = myConnection;
            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int i;
                i = 0;
                if (!myReader.IsDBNull(0)) i = myReader.GetInt32(0);
                if (i != 0) idsToDelete.Add(i);
            }
            myReader.Close();
            myReader.Dispose();
            for (int j = 0; j < idsToDelete.Count; j++)
            {
                ScheduleLevelsDelete1CE(ref myConnection, idsToDelete[j]);
            }
            idsToDelete = new List<int>();

            // For schedule groups, only their element items are removed one id at a time here. The
            // group rows themselves are all deleted together further down.
            command = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.company_ID)=" + id.ToString() + ");";
            myCommand = new SqlCeCommand(command);
            myCommand.Connection = myConnection;
            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                int i;
                i = 0;
                if (!myReader.IsDBNull(0)) i = myReader.GetInt32(0);
                if (i != 0) idsToDelete.Add(i);
            }
            myReader.Close();
            myReader.Dispose();
            for (int j = 0; j < idsToDelete.Count; j++)
            {
                int sid;
                // Element items of a group are keyed by the negated group id. For example, group 7
                // is matched as SEID -7.
                sid = -idsToDelete[j];
                command = "DELETE FROM ScheduleElementItems WHERE ((SEID)=" + sid.ToString() + ");";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }

            // delete schedules from ScheduleGroups
            command = "DELETE FROM ScheduleGroups WHERE (((company_ID)=" + id.ToString() + "));";
            myCommand = new SqlCeCommand(command);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // kill media (only if mode < 2)
            if (mode < 2)
            {
                // The company's MediaItems are deleted first, so the four deletes that follow find
                // Rens rows whose numId no longer matches any MediaItems.compteur.
                command = "DELETE FROM MediaItems WHERE (((MediaItems.company_ID)=" + id.ToString() + "));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                // These orphan checks cover the whole table, not just this company. Rows left
                // unmatched by any earlier removal are cleared here as well.
                command = "DELETE FROM RensDate WHERE (RensDate.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                command = "DELETE FROM RensNum WHERE (RensNum.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                command = "DELETE FROM RensString WHERE (RensString.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                command = "DELETE FROM RensMemo WHERE (RensMemo.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }


            // kill users (only if mode < 1)
            if (mode < 1)
            {
                command = "DELETE FROM users WHERE (((users.company_ID)=" + id.ToString() + "));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                // kill mainOptions (only if mode < 1)
                command = "DELETE FROM mainOptions WHERE (((mainOptions.company_ID)=" + id.ToString() + "));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                // finally delete whole record in Companies
                command = "DELETE FROM Companies WHERE (((Companies.companyID)=" + id.ToString() + "));";
                myCommand = new SqlCeCommand(command);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Deletes company id with mode 0, unless the Companies table holds fewer than two rows. In
        /// that case it returns false and nothing is removed. The count runs first on its own
        /// connection. If the count fails, the empty catch leaves nberroots at 0 and the method
        /// returns false. Once the count passes, the method returns true, even if the deletion
        /// raised and its message was stored in error.
        /// </summary>
        public bool CompaniesLevelsDeleteCE(int id)
        {
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            int nberroots;
            nberroots = 0;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "SELECT * FROM Companies;";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    myCommand.Connection = myConnection;
                    // CommandBehavior.CloseConnection closes the connection when the reader is
                    // closed. That is why the finally block checks State before calling Close.
                    SqlCeDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                    while (myReader.Read())
                    {
                        // Every row is counted, sub-companies included. With row 1 and row 2,
                        // where 2 sits under 1, nberroots is 2 and the deletion goes ahead.
                        nberroots++;
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch { }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesLevelsDelete: duration of SQL: " + timef.ToString() + "ms");
            }
            // With a single company row, nberroots is 1 and the method returns false here.
            if (nberroots < 2) return false;
            try
            {
                // A fresh connection is needed because the first one was closed and disposed in
                // the finally block above.
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    CompaniesLevelsDelete1CE(ref myConnection, id, 0);
                }
            }
            catch (Exception err)
            {
                error = err.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // timel is not reset, so this reported duration covers both the count and the
            // deletion.
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesLevelsDelete suite: duration of SQL: " + timef.ToString() + "ms");
            }
            return true;
        }

        /// <summary>
        /// Runs CompaniesLevelsDelete1CE with the caller's mode and no row-count check. With mode 0
        /// it removes the company row too; with 1 or 2 the row stays and is only emptied.
        /// </summary>
        public void CompaniesLevelsClearCE(int id, int mode)
        {
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    CompaniesLevelsDelete1CE(ref myConnection, id, mode);
                }
            }
            catch (Exception err)
            {
                error = err.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesLevelsClear: duration of SQL: " + timef.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts a company row named name under master. master is written into the text as a
        /// quoted literal, while name goes in through the ? parameter. A null name is logged as
        /// null and then stored as an empty string.
        /// </summary>
        public void CompaniesLevelsAddSubLevelCE(int master, String name)
        {
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "INSERT INTO Companies([Name],[master_companyID]) VALUES (";
                    command += "?,";
                    command += "'" + master.ToString() + "');";
                    TVT.AjouteDebug("CompaniesLevelsAddSubLevel:" + master.ToString() + " name:" + name);
                    if (name == null) name = "";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = name;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("CompaniesLevelsAddSubLevel: duration of SQL: " + timef.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts a company row with name and password and no master; null values become empty
        /// strings. The connection is built before the try, so a failure there reaches the caller.
        /// Both return statements still run the finally block, which closes and disposes the
        /// connection.
        /// </summary>
        public void CompaniesAddNewCompanyCE(string name, string password)
        {
            SqlCeConnection myConnection = new SqlCeConnection(this.myConnectionString);
            try
            {

                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "INSERT INTO Companies([Name],[password]) VALUES (";
                    command += "?,";
                    command += "?);";
                    if (name == null) name = "";
                    if (password == null) password = "";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    // No size is given for these two parameters, unlike the other methods here,
                    // which give 50.
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name;
                    myCommand.Parameters.Add("@password", SqlDbType.NVarChar).Value = password;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
                return;
            }
            catch (Exception err)
            {
                error = err.Message;
                return;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads every user of company_ID, sorted by name. Columns are taken by position 0 to 35,
        /// so the mapping depends on the column order of the users table. A null column leaves that
        /// TVTUser field as the constructor set it. On an error, the method returns the users read
        /// before the failure, possibly none.
        /// </summary>
        public List<TVTUser> getTVTUserListCE(int company_ID)
        {
            string command;
            List<TVTUser> ul = new List<TVTUser>();
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                // Unlike the writing methods above, which use myConnectionString, this uses
                // myConnectionStringRead.
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    command = "SELECT * FROM users WHERE ((users.company_ID)=" + company_ID.ToString() + ") ORDER BY users.name;";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTUser u = new TVTUser();
                        if (!myReader.IsDBNull(0)) u.Compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) u.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) u.Password = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) u.Groupe = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) u.email = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) u.info = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) u.company_ID = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) u.startingLevel = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8)) u.rightString = myReader.GetString(8);
                        if (!myReader.IsDBNull(9)) u.startingLevelDesigns = myReader.GetInt32(9);
                        if (!myReader.IsDBNull(10)) u.startingLevelVideos = myReader.GetInt32(10);
                        if (!myReader.IsDBNull(11)) u.startingLevelGroups = myReader.GetInt32(11);
                        if (!myReader.IsDBNull(12)) u.startingLevelTemplates = myReader.GetInt32(12);
                        if (!myReader.IsDBNull(13)) u.flag = myReader.GetInt32(13);
                        if (!myReader.IsDBNull(14)) u.startingLevelTemplates1 = myReader.GetString(14);
                        if (!myReader.IsDBNull(15)) u.Admin = myReader.GetInt32(15);
                        if (!myReader.IsDBNull(16)) u.referencedUser = myReader.GetInt32(16);
                        if (!myReader.IsDBNull(17)) u.startingLevelDatabase = myReader.GetInt32(17);
                        if (!myReader.IsDBNull(18)) u.startingLevelTemplates1b = myReader.GetInt32(18);
                        if (!myReader.IsDBNull(19)) u.dashboardNum = myReader.GetInt32(19);
                        if (!myReader.IsDBNull(20)) u.startingLevelDashboard = myReader.GetInt32(20);
                        if (!myReader.IsDBNull(21)) u.startingLevelMessage = myReader.GetInt32(21);
                        if (!myReader.IsDBNull(22)) u.param1 = myReader.GetString(22);
                        if (!myReader.IsDBNull(23)) u.param2 = myReader.GetString(23);
                        if (!myReader.IsDBNull(24)) u.param3 = myReader.GetString(24);
                        if (!myReader.IsDBNull(25)) u.param4 = myReader.GetString(25);
                        if (!myReader.IsDBNull(26)) u.param5 = myReader.GetString(26);
                        if (!myReader.IsDBNull(27)) u.headLevelDesigns = myReader.GetInt32(27);
                        if (!myReader.IsDBNull(28)) u.headLevelVideos = myReader.GetInt32(28);
                        if (!myReader.IsDBNull(29)) u.headLevelTemplates = myReader.GetInt32(29);
                        if (!myReader.IsDBNull(30)) u.headLevelDatabase = myReader.GetInt32(30);
                        if (!myReader.IsDBNull(31)) u.headLevelTemplates1b = myReader.GetInt32(31);
                        if (!myReader.IsDBNull(32)) u.headLevel = myReader.GetInt32(32);
                        if (!myReader.IsDBNull(33)) u.bookingConfigurationNum = myReader.GetInt32(33);
                        if (!myReader.IsDBNull(34)) u.startingLevelCommands = myReader.GetInt32(34);
                        if (!myReader.IsDBNull(35)) u.startingLevelMD = myReader.GetInt32(35);
                        // Called once all columns are read, so chargeRights gets the rightString
                        // from column 8 of the same row.
                        u.R.chargeRights(u.rightString);
                        ul.Add(u);
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("getTVTUserList: duration of SQL: " + timef.ToString() + "ms");
            }
            return ul;
        }

        /// <summary>
        /// Writes the fields of user back to the users row whose Compteur matches. Text fields go
        /// through ? parameters. Numeric fields are written into the statement as quoted literals.
        /// Errors are stored in error and passed to TVT.AjouteDebug.
        /// </summary>
        public void TVTUserUpdateCE(TVTUser user)
        {
            SqlCeConnection myConnection = null;
            int timel = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string command;
                    command = "UPDATE users SET users.[Name]=?,users.[Password]=?,users.[param1]=?,users.[param2]=?,users.[param3]=?,users.[param4]=?,users.[param5]=?,";
                    // Only Name, Password, param1 to param5, email, info, rightString and
                    // startingLevelTemplates1 use ? marks, eleven in all. The Add calls below must
                    // keep exactly that order.
                    command += "users.[Groupe]='" + user.Groupe.ToString() + "',";
                    command += "users.[email]=?,";
                    command += "users.[info]=?,";
                    command += "users.[flag]='" + user.flag.ToString() + "',";
                    command += "users.[startingLevel]='" + user.startingLevel.ToString() + "',";
                    command += "users.[rightString]=?,";
                    command += "users.[startingLevelDesigns]='" + user.startingLevelDesigns.ToString() + "',";
                    command += "users.[startingLevelCommands]='" + user.startingLevelCommands.ToString() + "',";
                    command += "users.[startingLevelVideos]='" + user.startingLevelVideos.ToString() + "',";
                    command += "users.[startingLevelGroups]='" + user.startingLevelGroups.ToString() + "',";
                    command += "users.[startingLevelDashboard]='" + user.startingLevelDashboard.ToString() + "',";
                    command += "users.[startingLevelMessage]='" + user.startingLevelMessage.ToString() + "',";
                    command += "users.[startingLevelTemplates]='" + user.startingLevelTemplates.ToString() + "',";
                    command += "users.[startingLevelDatabase]='" + user.startingLevelDatabase.ToString() + "',";
                    command += "users.[startingLevelMD]='" + user.startingLevelMD.ToString() + "',";
                    command += "users.[startingLevelTemplates1]=?,";
                    command += "users.[startingLevelTemplates1b]='" + user.startingLevelTemplates1b.ToString() + "',";
                    command += "users.[Admin]='" + user.Admin.ToString() + "',";
                    command += "users.[dashboardNum]='" + user.dashboardNum.ToString() + "',";
                    command += "users.[referencedUser]='" + user.referencedUser.ToString() + "',";
                    command += "users.[bookingConfigurationNum]='" + user.bookingConfigurationNum.ToString() + "',";
                    command += "users.[headLevelDesigns]='" + user.headLevelDesigns.ToString() + "',";
                    command += "users.[headLevelVideos]='" + user.headLevelVideos.ToString() + "',";
                    command += "users.[headLevelTemplates]='" + user.headLevelTemplates.ToString() + "',";
                    command += "users.[headLevelDatabase]='" + user.headLevelDatabase.ToString() + "',";
                    command += "users.[headLevelTemplates1b]='" + user.headLevelTemplates1b.ToString() + "',";
                    // The last SET item has no trailing comma. A new column must go before this
                    // line, or this line needs a comma added.
                    command += "users.[headLevel]='" + user.headLevel.ToString() + "'";
                    command += " WHERE ((users.Compteur)=" + user.Compteur.ToString() + ");";
                    SqlCeCommand myCommand = new SqlCeCommand(command);
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = user.Name;
                    myCommand.Parameters.Add("@Password", SqlDbType.NVarChar, 50).Value = user.Password;
                    myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = user.param1;
                    myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = user.param2;
                    myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = user.param3;
                    myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = user.param4;
                    myCommand.Parameters.Add("@param5", SqlDbType.NVarChar, 4000).Value = user.param5;
                    myCommand.Parameters.Add("@email", SqlDbType.NVarChar, 50).Value = user.email;
                    myCommand.Parameters.Add("@info", SqlDbType.NVarChar, 512).Value = user.info;
                    // Sizing works as in matruCE. A null or empty value stores "" with size 50;
                    // otherwise the size is (Length + 1) * 2, so a 10-character string gets 22.
                    if (user.rightString == null || user.rightString == "") myCommand.Parameters.Add("@rightString", SqlDbType.NVarChar, 50).Value = "";
                    else
                    {
                        int len = user.rightString.Length;
                        len++;
                        myCommand.Parameters.Add("@rightString", SqlDbType.NVarChar, len * 2).Value = user.rightString;
                    }
                    myCommand.Parameters.Add("@startingLevelTemplates1", SqlDbType.NVarChar, 255).Value = user.startingLevelTemplates1;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("TVTUserUpdate: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                Int32 timef = System.Environment.TickCount & Int32.MaxValue;
                timef -= timel;
                TVT.AjouteDebug("TVTUserUpdate: duration of SQL: " + timef.ToString() + "ms");
            }
        }

    }
}
