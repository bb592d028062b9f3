/*
 * Manages companies and users in a SQL Server database through SqlClient commands. Companies form
 * a tree through master_companyID. The recursive worker deletes every descendant of a company
 * first, then that company's schedule data, then, depending on mode, its media and its users,
 * options and Companies row, all on one connection the caller has opened. The public wrappers open
 * their own connection, from myConnectionString for writes and myConnectionStringRead for user
 * reads, and store query failures in the shared error field. Every user read goes through
 * getTVTUserSQLOne, which maps columns by position, and TVTUserUpdateSQL writes the same fields
 * back by name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Deletes company id and its whole subtree on the open connection passed in, which it uses
        /// for every command and never closes. mode sets how far it goes: schedule levels and
        /// groups are always removed, mode below 2 also removes media, and mode below 1 also
        /// removes users, options and the company row itself. Example: mode 1 on company 5 clears
        /// schedules and media of 5 and all its descendants but keeps their Companies, users and
        /// mainOptions rows. Exceptions are not caught here. The statements run without a
        /// transaction, so rows deleted before a failure stay deleted.
        /// </summary>
        public void CompaniesLevelsDelete1SQL(ref SqlConnection myConnection, int id, int mode)
        {
            // The first column of each returned Companies row is taken as a child company key.
            // Rows whose first column is NULL or 0 are skipped.
            string query = "SELECT * FROM Companies WHERE ((Companies.master_companyID)=@id);";
            SqlCommand myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;

            // The child keys are buffered and the reader is closed before recursing. Each
            // recursive call runs new commands on the same connection, and those cannot start
            // while this reader is still open unless multiple active result sets are enabled.
            List<int> myListAuxInt = new List<int>();
            int auxInt;
            SqlDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                auxInt = 0;
                if (!myReader.IsDBNull(0)) auxInt = myReader.GetInt32(0);

                if (auxInt != 0)
                    myListAuxInt.Add(auxInt);
            }
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();


            // Children are deleted depth first with the same mode, before anything belonging to
            // this company, so a chain 1 -> 2 -> 3 is emptied from 3 upwards. The parent links
            // must form a tree: a cycle in master_companyID would keep this recursion going
            // without end.
            for (int i = 0; i < myListAuxInt.Count; i++)
            {
                CompaniesLevelsDelete1SQL(ref myConnection, myListAuxInt[i], mode);
            }

            // Schedule level keys for this company are collected the same way, again reading only
            // the first column and skipping NULL or 0.
            query = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.company_ID)=@id);";
            myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myReader = myCommand.ExecuteReader();

            myListAuxInt = new List<int>();
            while (myReader.Read())
            {

                auxInt = 0;
                if (!myReader.IsDBNull(0)) auxInt = myReader.GetInt32(0);

                if (auxInt != 0)
                    myListAuxInt.Add(auxInt);
            }
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();


            for (int i = 0; i < myListAuxInt.Count; i++)
            {
                // Each level is passed to ScheduleLevelsDelete1SQL on the same connection, and
                // only after the reader has been closed.
                ScheduleLevelsDelete1SQL(ref myConnection, myListAuxInt[i]);
            }



            // Schedule group keys are gathered first so their element items can be removed before
            // the groups themselves.
            query = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.company_ID)=@id);";
            myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myReader = myCommand.ExecuteReader();
            myListAuxInt = new List<int>();
            while (myReader.Read())
            {

                auxInt = 0;
                if (!myReader.IsDBNull(0)) auxInt = myReader.GetInt32(0);

                if (auxInt != 0)
                    myListAuxInt.Add(auxInt);
            }
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();


            for (int i = 0; i < myListAuxInt.Count; i++)
            {
                // Element items of a group are matched by the negated group key. For example,
                // group 42 removes the ScheduleElementItems rows whose SEID is -42.
                int auxInt2 = -myListAuxInt[i];
                query = "DELETE FROM ScheduleElementItems WHERE ((SEID)=@SEID);";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = auxInt2;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            // The groups are removed in one statement after their items. This step runs in every
            // mode.
            query = "DELETE FROM ScheduleGroups WHERE (((company_ID)=@id));";
            myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
            // Mode 0 and 1, and any negative mode, enter this block. Mode 2 or higher keeps the
            // company's media.
            if (mode < 2)
            {
                query = "DELETE FROM MediaItems WHERE (((MediaItems.company_ID)=@id));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                // These cleanup statements are not limited to this company. Each removes rows
                // across the whole table whose key matches no MediaItems.compteur, so they must
                // run after the MediaItems delete to catch the rows it left without an owner.
                query = "DELETE FROM RensDate WHERE (RensDate.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM RensNum WHERE (RensNum.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM RensString WHERE (RensString.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM RensMemo WHERE (RensMemo.numId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM masterDBKeywords WHERE (masterDBKeywords.databaseID NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM MediasDatabases WHERE (MediasDatabases.databaseId NOT IN (SELECT MediaItems.compteur FROM MediaItems));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            // Only mode 0 or below removes the company's users, mainOptions and its own Companies
            // row. With mode 1 or more the hierarchy stays in place while its content is emptied.
            if (mode < 1)
            {
                // Users are removed by company in a single statement rather than through
                // TVTUserDelete1SQL, so their logs and logsStats rows are not touched here.
                query = "DELETE FROM users WHERE (((users.company_ID)=@id));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM mainOptions WHERE (((mainOptions.company_ID)=@id));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                query = "DELETE FROM Companies WHERE (((Companies.companyID)=@id));";
                myCommand = new SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Deletes company id and its subtree completely (mode 0), but only when the Companies
        /// table holds at least two rows across all companies. Otherwise it returns false without
        /// deleting anything. Example: a table with one company returns false; a table with three
        /// rows deletes and returns true. A true result only means the count check passed: a
        /// failure during deletion is caught, its message stored in error, and true is still
        /// returned.
        /// </summary>
        public bool CompaniesLevelsDeleteSQL(int id)
        {

            SqlConnection myConnection = null;

            int count = 0;

            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    // Rows are counted by reading them one at a time. CloseConnection makes
                    // closing the reader close the connection as well.
                    string query = "SELECT * FROM Companies;";
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Connection = myConnection;

                    SqlDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    while (myReader.Read())
                    {
                        count++;
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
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
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }


            // Any failure while counting is discarded, leaving count at the rows read so far. If
            // the connection cannot open, count stays 0 and the method returns false.
            if (count < 2) return false;

            try
            {
                // A fresh connection is opened for the deletion because the counting connection
                // has already been disposed.
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    CompaniesLevelsDelete1SQL(ref myConnection, id, 0);
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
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
            return true;
        }

        /// <summary>
        /// Runs the recursive delete with the caller's mode and no row-count check. Mode 1 or 2
        /// empties a company subtree while keeping its rows; mode 0 deletes it fully, even the last
        /// remaining company. Failures are only recorded in error.
        /// </summary>
        public void CompaniesLevelsClearSQL(int id, int mode)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    CompaniesLevelsDelete1SQL(ref myConnection, id, mode);
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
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
        /// Adds a child company named name under master. master becomes its master_companyID, which
        /// links the new row into the tree walked by CompaniesLevelsDelete1SQL. The call is logged
        /// through AjouteDebugSQL before the insert. A null name is stored as an empty string, and
        /// size -1 sends it as NVarChar(max).
        /// </summary>
        public void CompaniesLevelsAddSubLevelSQL(int master, string name)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "INSERT INTO Companies([Name],[master_companyID]) VALUES (@Name,@master);";
                    AjouteDebugSQL("CompaniesLevelsAddSubLevel:" + master.ToString() + " name:" + name);
                    SqlCommand myCommand = new SqlCommand(query);
                    if (name == null) name = "";
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, -1).Value = name ?? "";
                    myCommand.Parameters.Add("@master", System.Data.SqlDbType.Int).Value = master;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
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
        /// Inserts a top-level company row with name and password, turning null arguments into
        /// empty strings. Neither parameter is given a size, so SqlClient sizes each from its
        /// value. master_companyID is not set by this statement.
        /// </summary>
        public void CompaniesAddNewCompanySQL(string name, string password)
        {

            // The connection is built before the try. An exception from the constructor, such as
            // one for a malformed connection string, reaches the caller instead of being stored in
            // error.
            SqlConnection myConnection = new SqlConnection(myConnectionString);
            
            try
            {
                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "INSERT INTO Companies([Name],[password]) VALUES (";
                    query += "@Name,";
                    query += "@password);";
                    if (name == null) name = "";
                    if (password == null) password = "";
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar).Value = name ?? "";
                    myCommand.Parameters.Add("@password", System.Data.SqlDbType.NVarChar).Value = password ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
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
        /// Builds one TVTUser from the row myReader is positioned on and does not advance the
        /// reader. Columns are read by position, so this depends on the column order that SELECT *
        /// returns for the users table. A NULL column leaves the matching property at TVTUser's
        /// default. The import flag switches where Password comes from: column 2 when true, column
        /// 24 otherwise.
        /// </summary>
        public TVTUser getTVTUserSQLOne(SqlDataReader myReader, bool import)
        {
            TVTUser newTVTUser = new TVTUser();
            if (!myReader.IsDBNull(0)) newTVTUser.Compteur = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1)) newTVTUser.Name = myReader.GetString(1);
            if (import && !myReader.IsDBNull(2)) newTVTUser.Password = myReader.GetString(2);
            if (!myReader.IsDBNull(3)) newTVTUser.Groupe = myReader.GetInt32(3);
            if (!myReader.IsDBNull(4)) newTVTUser.email = myReader.GetString(4);
            if (!myReader.IsDBNull(5)) newTVTUser.info = myReader.GetString(5);
            if (!myReader.IsDBNull(6)) newTVTUser.company_ID = myReader.GetInt32(6);
            if (!myReader.IsDBNull(7)) newTVTUser.startingLevel = myReader.GetInt32(7);
            if (!myReader.IsDBNull(8)) newTVTUser.rightString = myReader.GetString(8);
            if (!myReader.IsDBNull(9)) newTVTUser.startingLevelDesigns = myReader.GetInt32(9);
            if (!myReader.IsDBNull(10)) newTVTUser.startingLevelVideos = myReader.GetInt32(10);
            if (!myReader.IsDBNull(11)) newTVTUser.startingLevelGroups = myReader.GetInt32(11);
            if (!myReader.IsDBNull(12)) newTVTUser.startingLevelTemplates = myReader.GetInt32(12);
            if (!myReader.IsDBNull(13)) newTVTUser.flag = myReader.GetInt32(13);
            if (!myReader.IsDBNull(14)) newTVTUser.startingLevelTemplates1 = myReader.GetString(14);
            if (!myReader.IsDBNull(15)) newTVTUser.Admin = myReader.GetInt32(15);
            if (!myReader.IsDBNull(16)) newTVTUser.referencedUser = myReader.GetInt32(16);
            if (!myReader.IsDBNull(17)) newTVTUser.startingLevelDatabase = myReader.GetInt32(17);
            if (!myReader.IsDBNull(18)) newTVTUser.startingLevelTemplates1b = myReader.GetInt32(18);
            if (!myReader.IsDBNull(19)) newTVTUser.dashboardNum = myReader.GetInt32(19);
            if (!myReader.IsDBNull(20)) newTVTUser.startingLevelDashboard = myReader.GetInt32(20);
            if (!myReader.IsDBNull(21)) newTVTUser.startingLevelMessage = myReader.GetInt32(21);
            if (!myReader.IsDBNull(22)) newTVTUser.param1 = myReader.GetString(22);
            if (!myReader.IsDBNull(23)) newTVTUser.param2 = myReader.GetString(23);
            // Column 24 sits between param2 and param4, the slot TVTUserUpdateSQL fills when it
            // writes Password into param3. An import read skips it and keeps the column 2 value.
            if (!import && !myReader.IsDBNull(24)) newTVTUser.Password = myReader.GetString(24);
            if (!myReader.IsDBNull(25)) newTVTUser.param4 = myReader.GetString(25);
            if (!myReader.IsDBNull(26)) newTVTUser.param5 = myReader.GetString(26);
            if (!myReader.IsDBNull(27)) newTVTUser.headLevelDesigns = myReader.GetInt32(27);
            if (!myReader.IsDBNull(28)) newTVTUser.headLevelVideos = myReader.GetInt32(28);
            if (!myReader.IsDBNull(29)) newTVTUser.headLevelTemplates = myReader.GetInt32(29);
            if (!myReader.IsDBNull(30)) newTVTUser.headLevelDatabase = myReader.GetInt32(30);
            if (!myReader.IsDBNull(31)) newTVTUser.headLevelTemplates1b = myReader.GetInt32(31);
            if (!myReader.IsDBNull(32)) newTVTUser.headLevel = myReader.GetInt32(32);
            if (!myReader.IsDBNull(33)) newTVTUser.bookingConfigurationNum = myReader.GetInt32(33);
            if (!myReader.IsDBNull(34)) newTVTUser.startingLevelCommands = myReader.GetInt32(34);
            if (!myReader.IsDBNull(35)) newTVTUser.startingLevelMD = myReader.GetInt32(35);
            if (!myReader.IsDBNull(36)) newTVTUser.param6 = myReader.GetString(36);
            if (!myReader.IsDBNull(37)) newTVTUser.param7 = myReader.GetString(37);
            if (!myReader.IsDBNull(38)) newTVTUser.param8 = myReader.GetString(38);
            if (!myReader.IsDBNull(39)) newTVTUser.userType = myReader.GetInt32(39);
            if (!myReader.IsDBNull(40)) newTVTUser.var1 = myReader.GetInt32(40);
            if (!myReader.IsDBNull(41)) newTVTUser.var2 = myReader.GetInt32(41);
            if (!myReader.IsDBNull(42)) newTVTUser.nameForSearch = myReader.GetString(42);

            // Lire le fullName (index 43)
            string fullName = "";
            // TVTUserUpdateSQL sends Name with a size of 50 but fullName with 255. A 70-character
            // name therefore comes back cut short in column 1 and whole here, and a non-empty
            // fullName replaces it.
            if (!myReader.IsDBNull(43)) fullName = myReader.GetString(43);
            // Si fullName existe, l'utiliser
            if (fullName != "" && fullName != null)
                newTVTUser.Name = fullName;

            // Column 44 holds the key written by TVTUserUpdateAPIKeySQL. The general update never
            // changes it.
            if (!myReader.IsDBNull(44)) newTVTUser.AIApiKey = myReader.GetString(44);

            // Rights are loaded only after every column has been read. They come from rightString
            // as read from column 8, or from its default when that column is NULL.
            newTVTUser.R.chargeRights(newTVTUser.rightString);
            return newTVTUser;
        }



        /// <summary>
        /// Lists the users of company_ID ordered by name, building each with getTVTUserSQLOne and
        /// the given import flag. Type 1 keeps only users whose Admin equals id, type 2 runs a
        /// full-text prefix search, and any other type returns the whole company. On failure the
        /// error is logged together with the arguments, and the method returns the rows read before
        /// the failure, which is an empty list if the connection or query failed.
        /// </summary>
        public List<TVTUser> getTVTUserListSQL(int company_ID, bool import, int id = 0, int type = 0, string nameForSearch = "")
        {
            var myListTVTUser = new List<TVTUser>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "SELECT * FROM users WHERE ((users.company_ID)=@company_ID) ORDER BY users.name;";
                    switch (type)
                    {
                        case 1:
                            query = "SELECT * FROM users WHERE (((users.company_ID)=@company_ID) AND ((users.Admin)=@id)) ORDER BY users.name;";
                            break;
                        case 2:
                            // Contains is SQL Server's full-text predicate, so this branch needs a
                            // full-text index that covers Name, email and NameForSearch.
                            query = "SELECT * FROM users WHERE (((users.company_ID)=@company_ID) AND Contains((Name, email, NameForSearch), @searchTerm)) ORDER BY users.name;";
                            break;
                    }
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
                    // Parameters are added only for the branch that uses them, so @id exists only
                    // with type 1 and @searchTerm only with type 2.
                    if (type == 1) myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    // The term is wrapped as a quoted prefix. For example, nameForSearch dup
                    // becomes "dup*", which matches words beginning with dup in any of the three
                    // columns.
                    if (type == 2) myCommand.Parameters.Add("@searchTerm", System.Data.SqlDbType.NVarChar, 4000).Value = "\"" + nameForSearch + "*\"";

                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTUser newTVTUser = getTVTUserSQLOne(myReader, import);
                        myListTVTUser.Add(newTVTUser);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("getTVTUserListSQL: id=" + id.ToString() + " type="+ type.ToString() + " nameForSearch="+ nameForSearch+" error = " + error);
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
            return myListTVTUser;
        }

        /// <summary>
        /// Looks up a user by the Name column, despite the parameter name. It returns the first
        /// matching row, read in non-import mode, or null when nothing matches or the query fails.
        /// The value is sent with a size of 50, so longer input is cut to 50 characters before the
        /// comparison.
        /// </summary>
        public TVTUser getTVTUserFromNameSQL(string email)
        {
            SqlConnection myConnection = null;
            TVTUser myTVTUser = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "SELECT * FROM users WHERE (users.Name=@email);";
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@email", System.Data.SqlDbType.NVarChar, 50).Value = email ?? "";
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    // Only the first row is read. No ORDER BY is given, so when several users
                    // share a name the server decides which one is returned.
                    if (myReader.Read())
                    {
                        myTVTUser = getTVTUserSQLOne(myReader, false);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(error);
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
            return myTVTUser;
        }

        /// <summary>
        /// Finds one user by email, or by Name in mode 1, and returns the first matching row or
        /// null. Modes 0 and 1 accept only userType 0, 15 or NULL, mode 2 requires Admin to equal
        /// admin, and mode 3 requires userType 1. Any other mode leaves the query empty, so
        /// executing it throws, and the catch records the error and returns null.
        /// </summary>
        public TVTUser getTVTUserSQL(string email, int mode = 0, int admin = 0)
        {
            SqlConnection myConnection = null;
            TVTUser myTVTUser = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query="";
                    switch (mode) {
                        case 0:
                            query = "SELECT * FROM users WHERE users.email=@email AND (users.userType=0 OR users.userType IS NULL OR users.userType=15);";
                            break;
                        case 1:
                            query = "SELECT * FROM users WHERE users.Name=@email AND (users.userType=0 OR users.userType IS NULL OR users.userType=15);";
                            break;
                        case 2:
                            query = "SELECT * FROM users WHERE (users.email=@email AND users.Admin=@admin);";
                            break;
                        case 3:
                            query = "SELECT * FROM users WHERE users.email=@email AND users.userType=1;";
                            break;
                    }
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@email", System.Data.SqlDbType.NVarChar, 50).Value = email ?? "";
                    // @admin is bound only in mode 2, the one query that refers to it.
                    if (mode == 2) myCommand.Parameters.Add("@admin", System.Data.SqlDbType.Int).Value = admin;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        myTVTUser = getTVTUserSQLOne(myReader, false);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(error);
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
            return myTVTUser;
        }

        /// <summary>
        /// Returns the user whose Compteur equals id, read in non-import mode, or null when no row
        /// matches or the query fails.
        /// </summary>
        public TVTUser getTVTUserFromIdSQL(int id)
        {
            SqlConnection myConnection = null;
            TVTUser myTVTUser = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "SELECT * FROM users WHERE (users.Compteur=@id);";
                    SqlCommand myCommand = new SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        myTVTUser = getTVTUserSQLOne(myReader, false);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(error);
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
            return myTVTUser;
        }

        /// <summary>
        /// Writes every editable field of user to the users row whose Compteur equals
        /// user.Compteur. A Compteur with no row updates nothing and raises no error. AIApiKey is
        /// left unchanged. Null string properties are stored as empty strings, not NULL, so a
        /// column that was NULL becomes empty after one save.
        /// </summary>
        public void TVTUserUpdateSQL(TVTUser user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "UPDATE users SET users.[Name]=@Name,users.[param1]=@param1,users.[param2]=@param2,users.[param3]=@param3,users.[param4]=@param4,users.[param5]=@param5,users.[param6]=@param6,users.[param7]=@param7,users.[param8]=@param8,users.[Groupe]=@Groupe,users.[email]=@email,users.[info]=@info,users.[flag]=@flag,users.[startingLevel]=@startingLevel,users.[rightString]=@rightString,users.[startingLevelDesigns]=@startingLevelDesigns,users.[startingLevelCommands]=@startingLevelCommands,users.[startingLevelVideos]=@startingLevelVideos,users.[startingLevelGroups]=@startingLevelGroups,users.[startingLevelDashboard]=@startingLevelDashboard,users.[startingLevelMessage]=@startingLevelMessage,users.[startingLevelTemplates]=@startingLevelTemplates,users.[startingLevelDatabase]=@startingLevelDatabase,users.[startingLevelMD]=@startingLevelMD,users.[startingLevelTemplates1]=@startingLevelTemplates1,users.[startingLevelTemplates1b]=@startingLevelTemplates1b,users.[Admin]=@Admin,users.[dashboardNum]=@dashboardNum,users.[referencedUser]=@referencedUser,users.[bookingConfigurationNum]=@bookingConfigurationNum,users.[headLevelDesigns]=@headLevelDesigns,users.[headLevelVideos]=@headLevelVideos,users.[headLevelTemplates]=@headLevelTemplates,users.[headLevelDatabase]=@headLevelDatabase,users.[headLevel]=@headLevel,users.[userType]=@userType,users.[var1]=@var1,users.[var2]=@var2,users.[NameForSearch]=@NameForSearch,users.[fullName]=@fullName WHERE ((users.Compteur)=@Compteur);";
                    SqlCommand myCommand = new SqlCommand(query);
                    // The parameter size caps Name at 50 characters, while the same value goes to
                    // fullName with room for 255. That extra room is what lets getTVTUserSQLOne
                    // restore a longer name.
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 50).Value = user.Name ?? "";
                    myCommand.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, -1).Value = user.param1 ?? "";
                    myCommand.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, -1).Value = user.param2 ?? "";
                    // Password is stored in param3, the column that getTVTUserSQLOne reads it back
                    // from in non-import mode. This statement has no separate password column.
                    myCommand.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Password ?? "";
                    myCommand.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, -1).Value = user.param4 ?? "";
                    myCommand.Parameters.Add("@param5", System.Data.SqlDbType.NVarChar, -1).Value = user.param5 ?? "";
                    myCommand.Parameters.Add("@param6", System.Data.SqlDbType.NVarChar, -1).Value = user.param6 ?? "";
                    myCommand.Parameters.Add("@param7", System.Data.SqlDbType.NVarChar, -1).Value = user.param7 ?? "";
                    myCommand.Parameters.Add("@param8", System.Data.SqlDbType.NVarChar, -1).Value = user.param8 ?? "";
                    myCommand.Parameters.Add("@Groupe", System.Data.SqlDbType.Int).Value = user.Groupe;
                    myCommand.Parameters.Add("@email", System.Data.SqlDbType.NVarChar, 50).Value = user.email ?? "";
                    myCommand.Parameters.Add("@info", System.Data.SqlDbType.NVarChar, 512).Value = user.info ?? "";
                    myCommand.Parameters.Add("@flag", System.Data.SqlDbType.Int).Value = user.flag;
                    myCommand.Parameters.Add("@startingLevel", System.Data.SqlDbType.Int).Value = user.startingLevel;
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
                    myCommand.Parameters.Add("@headLevel", System.Data.SqlDbType.Int).Value = user.headLevel;
                    myCommand.Parameters.Add("@userType", System.Data.SqlDbType.Int).Value = user.userType;
                    myCommand.Parameters.Add("@var1", System.Data.SqlDbType.Int).Value = user.var1;
                    myCommand.Parameters.Add("@var2", System.Data.SqlDbType.Int).Value = user.var2;

                    // Calculer et enregistrer NameForSearch
                    string nameForSearch = getNameForSearch(user.Name, "");
                    // NameForSearch is recomputed from the name on every save, so the type 2
                    // full-text search in getTVTUserListSQL sees the updated form. The derived
                    // value is logged each time.
                    AjouteDebugSQL("TVTUserUpdate: NameForSearch=" + nameForSearch);

                    myCommand.Parameters.Add("@NameForSearch", System.Data.SqlDbType.NVarChar, 255).Value = nameForSearch ?? "";
                    myCommand.Parameters.Add("@fullName", System.Data.SqlDbType.NVarChar, 255).Value = user.Name ?? "";

                    // Parameters are bound by name, so their order here does not have to follow
                    // the SET list.
                    myCommand.Parameters.Add("@rightString", System.Data.SqlDbType.NVarChar, -1).Value = user.rightString ?? "";
                    myCommand.Parameters.Add("@Compteur", System.Data.SqlDbType.Int).Value = user.Compteur;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("TVTUserUpdate: error=" + error);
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
        /// Updates only the AIApiKey column of user userId, sent with a size of 255 and with null
        /// stored as an empty string. A userId with no row changes nothing, and errors are stored
        /// in error and logged.
        /// </summary>
        public void TVTUserUpdateAPIKeySQL(int userId, string AIAPIKey)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string query = "UPDATE users SET users.[AIApiKey]=@AIAPIKey WHERE users.Compteur=@userId";
                    SqlCommand myCommand = new SqlCommand(query, myConnection);
                    myCommand.Parameters.Add("@AIAPIKey", System.Data.SqlDbType.NVarChar, 255).Value = AIAPIKey ?? "";
                    myCommand.Parameters.Add("@userId", System.Data.SqlDbType.Int).Value = userId;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("TVTUserUpdateAPIKeySQL: error=" + error);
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
        /// Deletes one user on the caller's open connection, then that user's rows in logs and
        /// logsStats by idUser. The three statements run without a transaction and exceptions are
        /// not caught here. A failure after the first statement leaves the user gone but some of
        /// its log rows in place.
        /// </summary>
        public void TVTUserDelete1SQL(ref SqlConnection myConnection, int id)
        {
            string query = "DELETE FROM users WHERE (((users.Compteur)=@id));";
            SqlCommand myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            query = "DELETE FROM logs WHERE (((logs.idUser)=@id));";
            myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
            query = "DELETE FROM logsStats WHERE (((logsStats.idUser)=@id));";
            myCommand = new SqlCommand(query);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }
    }
}
