/*
 * Reads and writes users and dashboard items in a local SQL Server Compact database. Apart from
 * TVTUserDelete1CE, which works on a connection its caller has opened, each method opens its own
 * connection from the stored connection string, or from the read string for the item list. It runs
 * one or more commands, catches any exception and keeps its message in this.error, then closes and
 * disposes the connection in finally. Inserts read back the generated key with Select @@Identity
 * on the same command and connection and write it into the passed object's counter field. When
 * TVT.traceDuration is set, each method logs its elapsed milliseconds through TVT.AjouteDebug.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.SqlTypes;


namespace QuaviZo.sources
{
    // Class for the interface with the local database 
    // Contains also functions for trace
    public partial class TVToolsLocalDatabase
    {
        #region TVT Users
        /// <summary>
        /// Deletes the users row whose Compteur equals id, using a connection the caller has
        /// already opened; it neither opens nor closes that connection, and TVTUserDeleteCE
        /// supplies the connection lifecycle around it. Exceptions are not caught here, so they
        /// reach the caller. An id that matches no row deletes nothing and raises no error.
        /// </summary>
        public void TVTUserDelete1CE(ref SqlCeConnection myConnection, int id)
        {
            // id is an int, so its text holds only digits and an optional minus sign; for example
            // 42 gives DELETE FROM users WHERE (((users.Compteur)=42));
            string mySQLquery = "DELETE FROM users WHERE (((users.Compteur)=" + id.ToString() + "));";

            SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }
        /// <summary>
        /// Wraps TVTUserDelete1CE with its own connection; callers learn of a failure only through
        /// this.error, because exceptions are caught below.
        /// </summary>
        public void TVTUserDeleteCE(int id)
        {
            // delete a user 

            SqlCeConnection myConnection = null;

            // Masking with Int32.MaxValue clears the sign bit, so the stored tick value is never
            // negative; the later reading minus this one is the elapsed time in milliseconds.
            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);

                if (myConnection != null)
                {
                    // Open can throw, for example when the database file cannot be reached; the
                    // catch then records the message and finally still disposes the unopened
                    // connection.
                    myConnection.Open();

                    this.TVTUserDelete1CE(ref myConnection, id); // call the function
                }
            }
            catch (Exception e)
            {
                // Only the message is kept, and it overwrites any earlier value; nothing in these
                // methods resets this.error on success, so it can still hold an earlier call's
                // message.
                this.error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    // Close is called only when Open succeeded, while Dispose runs in every case.
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();

                    myConnection.Dispose();
                }
            }
            // This block runs after the try, so the duration is logged even when the operation
            // failed.
            if (this.TVT.traceDuration)
            {
                // Example: a start reading of 1000 and a current reading of 1250 log 250ms.
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTUserDelete: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts one user row for company_ID and then writes the row's new identity into
        /// user.Compteur. The text fields Name, Password, email, info, rightString and
        /// startingLevelTemplates1 go through the six ? markers. Every other column is written as a
        /// quoted literal built from the field's ToString. If anything throws, the message goes to
        /// this.error and Compteur is not updated.
        /// </summary>
        public void TVTUserAddCE(TVTUser user, int company_ID)
        {
            // Add a new user in the DB 

            SqlCeConnection myConnection = null;
            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // with prepared statement 

                    string mySQLquery = "INSERT INTO users([Name],[Password],[Groupe],[email],[info],[company_ID],[flag],[startingLevel],[rightString],[startingLevelDesigns],[startingLevelCommands],[startingLevelVideos],[startingLevelGroups],[startingLevelDashboard],[startingLevelMessage],[startingLevelTemplates],[startingLevelDatabase],[startingLevelMD],[startingLevelTemplates1],[startingLevelTemplates1b],[Admin],[dashboardNum],[referencedUser],[bookingConfigurationNum],[headLevelDesigns],[headLevelVideos],[headLevelTemplates],[headLevelDatabase],[headLevelTemplates1b],[headLevel]) VALUES (";
                    // The ? markers are bound by position, not by the @ names passed to
                    // Parameters.Add, so the Add calls below must stay in marker order: Name,
                    // Password, email, info, rightString, startingLevelTemplates1.
                    mySQLquery += "?,"; // Name
                    mySQLquery += "?,"; // password 
                    // Non-text fields are inlined as quoted strings and converted to the column
                    // type by the database; for example a Groupe of 3 becomes '3'.
                    mySQLquery += "'" + user.Groupe.ToString() + "',";
                    mySQLquery += "?,"; // email
                    mySQLquery += "?,"; // info
                    // The company comes from the argument, not from a field of the user object.
                    mySQLquery += "'" + company_ID.ToString() + "',"; // comp_id
                    mySQLquery += "'" + user.flag.ToString() + "',"; // flag
                    mySQLquery += "'" + user.startingLevel.ToString() + "',"; // startingLevel
                    mySQLquery += "?,"; // rights
                    mySQLquery += "'" + user.startingLevelDesigns.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelCommands.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelVideos.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelGroups.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelDashboard.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelMessage.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelTemplates.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelDatabase.ToString() + "',";
                    mySQLquery += "'" + user.startingLevelMD.ToString() + "',";
                    mySQLquery += "?,"; // startingLevelTemplates1
                    mySQLquery += "'" + user.startingLevelTemplates1b.ToString() + "',";
                    mySQLquery += "'" + user.Admin.ToString() + "',";
                    mySQLquery += "'" + user.dashboardNum.ToString() + "',";
                    mySQLquery += "'" + user.referencedUser.ToString() + "',";
                    mySQLquery += "'" + user.bookingConfigurationNum.ToString() + "',";
                    mySQLquery += "'" + user.headLevelDesigns.ToString() + "',";
                    mySQLquery += "'" + user.headLevelVideos.ToString() + "',";
                    mySQLquery += "'" + user.headLevelTemplates.ToString() + "',";
                    mySQLquery += "'" + user.headLevelDatabase.ToString() + "',";
                    mySQLquery += "'" + user.headLevelTemplates1b.ToString() + "',";
                    mySQLquery += "'" + user.headLevel.ToString() + "');";

                    // This is logged before the null check below; string concatenation turns a
                    // null Name into empty text, so the call does not throw.
                    this.TVT.AjouteDebug("TVTUserAdd:" + user.Name);

                    // Null Name and Password are replaced with empty strings on the user object
                    // itself before binding, while email and info are bound as they are.
                    if (user.Name == null) user.Name = "";
                    if (user.Password == null) user.Password = "";

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);
                    // Parameter sizes are 50 characters for Name, Password and email, 512 for info
                    // and 255 for startingLevelTemplates1.
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = user.Name;
                    myCommand.Parameters.Add("@Password", SqlDbType.NVarChar, 50).Value = user.Password;
                    myCommand.Parameters.Add("@email", SqlDbType.NVarChar, 50).Value = user.email;
                    myCommand.Parameters.Add("@info", SqlDbType.NVarChar, 512).Value = user.info;

                    // A null or empty rightString binds an empty string with size 50.
                    if (user.rightString == null || user.rightString == "") myCommand.Parameters.Add("@rightString", SqlDbType.NVarChar, 50).Value = "";
                    else
                    {
                        int size = user.rightString.Length;

                        // Otherwise the size is (length + 1) * 2; for example a 20-character
                        // rightString gives 21 * 2 = 42.
                        size++; myCommand.Parameters.Add("@rightString", SqlDbType.NVarChar, size * 2).Value = user.rightString;
                    }

                    myCommand.Parameters.Add("@startingLevelTemplates1", SqlDbType.NVarChar, 255).Value = user.startingLevelTemplates1;

                    myCommand.Connection = myConnection; // your connection to the dataBase
                    // The INSERT runs first; the identity query below has to run on this same open
                    // connection to return the key of this row.
                    myCommand.ExecuteNonQuery();

                    // Reusing the same command and connection returns the identity created by the
                    // INSERT just executed.
                    mySQLquery = "Select @@Identity"; // returns the new ID ... 

                    myCommand.CommandText = mySQLquery;

                    // set now the compteur 
                    user.Compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTUserAdd: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        #endregion

        #region Application items 
        /// <summary>
        /// Returns one dashboard's items sorted by order1, using the read connection string. The
        /// list is created before the try, so it is never null. On an error it holds the rows read
        /// so far, and it is empty if the open or the query failed.
        /// </summary>
        public List<TVTDashboardItem> getTVTDashboardItemListCE(int dashboard)
        {
            // return the list of the items of a dashboard 

            List<TVTDashboardItem> myList = new List<TVTDashboardItem>(); // we create a list 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // dashboard is an int, so for example 7 produces ...WHERE
                    // ((ApplicationItems.dashboard)=7) ORDER BY ApplicationItems.order1;
                    string mySQLquery = "SELECT * FROM ApplicationItems WHERE ((ApplicationItems.dashboard)=" + dashboard.ToString() + ") ORDER BY ApplicationItems.order1;";

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();

                    // Columns are read by ordinal, in the order Compteur, dashboard, type1, mid,
                    // order1, name and Param1 to Param5, so the code depends on the table keeping
                    // that column order. A NULL column leaves the field at whatever value a new
                    // TVTDashboardItem has.
                    while (myReader.Read())
                    {
                        TVTDashboardItem current = new TVTDashboardItem();

                        if (!myReader.IsDBNull(0)) current.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) current.dashboard = myReader.GetInt32(1); ;
                        if (!myReader.IsDBNull(2)) current.type = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) current.mid = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) current.order = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5)) current.name = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) current.Param1 = myReader.GetString(6);
                        if (!myReader.IsDBNull(7)) current.Param2 = myReader.GetString(7);
                        if (!myReader.IsDBNull(8)) current.Param3 = myReader.GetString(8);
                        if (!myReader.IsDBNull(9)) current.Param4 = myReader.GetString(9);
                        if (!myReader.IsDBNull(10)) current.Param5 = myReader.GetString(10);


                        myList.Add(current);
                    }
                    // The reader is closed before finally closes the connection it reads from.
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
                // Unlike the delete methods, a read failure is also written to the debug trace.
                TVT.AjouteDebug("getTVTDashboardList: error=" + this.error);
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + end_time.ToString() + "ms");
            }
            return (myList); // return it
        }
        /// <summary>
        /// Rewrites the name, type1, mid, order1 and Param1 to Param5 columns of the
        /// ApplicationItems row whose Compteur equals user.compteur; the dashboard column is left
        /// unchanged. A compteur that matches no row updates nothing and raises no error.
        /// </summary>
        public void TVTDashboardItemsUpdateCE(TVTDashboardItem user)
        {
            // Update a dashboard item in the DB 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // with prepared statement 

                    string mySQLquery = "UPDATE ApplicationItems SET ApplicationItems.[name]=?";

                    // type, mid and order are inlined as quoted text, while name and the Params
                    // use the ? markers, which bind by position: name first, then Param1 to
                    // Param5, matching the Add order below.
                    mySQLquery += ",ApplicationItems.[type1]='" + user.type.ToString() + "'";
                    mySQLquery += ",ApplicationItems.[mid]='" + user.mid.ToString() + "'";
                    mySQLquery += ",ApplicationItems.[order1]='" + user.order.ToString() + "'";


                    mySQLquery += ",ApplicationItems.[Param1]=?";
                    mySQLquery += ",ApplicationItems.[Param2]=?";
                    mySQLquery += ",ApplicationItems.[Param3]=?";
                    mySQLquery += ",ApplicationItems.[Param4]=?";
                    mySQLquery += ",ApplicationItems.[Param5]=?";

                    mySQLquery += " WHERE ((ApplicationItems.Compteur)=" + user.compteur.ToString() + ");";

                    // The logged statement shows the inlined numbers and the compteur, but only ?
                    // for the text values.
                    TVT.AjouteDebug("TVTDashboardItemUpdate:" + mySQLquery);

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);

                    // name is limited to 255 characters and each Param to 4000.
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    myCommand.Connection = myConnection; // your connection to the dataBase
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("TVTDashboardUpdate error:" + this.error);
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        /// <summary>
        /// Saves a whole dashboard over one connection. Each item in ldi with compteur 0 is
        /// inserted and receives its new identity, and every other item in ldi updates its row by
        /// compteur; after that, each item in ldiD is deleted by compteur. Returns true when at
        /// least one insert completed. Each statement takes effect as it runs, so an exception
        /// stops the remaining work but leaves earlier statements applied, sets this.error and
        /// returns the flag as it stood.
        /// </summary>
        public bool TVTDashboardItemsUpdateAllCE(TVTDashboard dashboard)
        {
            // Insert, update and delete the items of a dashboard 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            // Turns true after the first successful insert and is never set back to false.
            bool foundToInsert = false; // record to insert 

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    // update them all 
                    if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                    {
                        // Example: ldi items with compteurs 0, 12 and 0, plus an ldiD item with
                        // compteur 5, run an insert, an update of row 12, another insert and then
                        // a delete of row 5, and the method returns true.
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            TVTDashboardItem user = dashboard.ldi[i];

                            // Voir si je le rajoute 

                            if (user.compteur == 0)
                            {
                                // compteur 0 marks an item that has not been stored yet; the new
                                // row takes the item's own dashboard field, not the dashboard
                                // argument's compteur.
                                string mySQLquery = "INSERT INTO ApplicationItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                                mySQLquery += "'" + user.dashboard.ToString() + "',";
                                mySQLquery += "'" + user.type.ToString() + "',";
                                mySQLquery += "'" + user.mid.ToString() + "',";
                                mySQLquery += "'" + user.order.ToString() + "',";
                                mySQLquery += "?,"; // name
                                mySQLquery += "?,"; // param1
                                mySQLquery += "?,"; // param2
                                mySQLquery += "?,"; // param3
                                mySQLquery += "?,"; // param4
                                mySQLquery += "?);"; // param5

                                SqlCeCommand myCommand2 = new SqlCeCommand(mySQLquery);

                                myCommand2.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                                myCommand2.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                                myCommand2.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                                myCommand2.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                                myCommand2.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                                myCommand2.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                                myCommand2.Connection = myConnection; // your connection to the dataBase
                                myCommand2.ExecuteNonQuery();

                                mySQLquery = "Select @@Identity"; // returns the new ID ... 

                                myCommand2.CommandText = mySQLquery;

                                // set now the compteur 
                                user.compteur = Convert.ToInt32(myCommand2.ExecuteScalar());

                                myCommand2.Dispose();
                                // This line is reached only after both the insert and the identity
                                // read succeed.
                                foundToInsert = true;
                            }
                            else
                            {
                                // An item that already has a compteur is rewritten in place, with
                                // the same column set and positional binding as
                                // TVTDashboardItemsUpdateCE.
                                string mySQLquery = "UPDATE ApplicationItems SET ApplicationItems.[name]=?";

                                mySQLquery += ",ApplicationItems.[type1]='" + user.type.ToString() + "'";
                                mySQLquery += ",ApplicationItems.[mid]='" + user.mid.ToString() + "'";
                                mySQLquery += ",ApplicationItems.[order1]='" + user.order.ToString() + "'";

                                mySQLquery += ",ApplicationItems.[Param1]=?";
                                mySQLquery += ",ApplicationItems.[Param2]=?";
                                mySQLquery += ",ApplicationItems.[Param3]=?";
                                mySQLquery += ",ApplicationItems.[Param4]=?";
                                mySQLquery += ",ApplicationItems.[Param5]=?";

                                mySQLquery += " WHERE ((ApplicationItems.Compteur)=" + user.compteur.ToString() + ");";

                                this.TVT.AjouteDebug("TVTDashboardItemUpdate:" + mySQLquery);

                                SqlCeCommand myCommand2 = new SqlCeCommand(mySQLquery);

                                myCommand2.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                                myCommand2.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                                myCommand2.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                                myCommand2.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                                myCommand2.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                                myCommand2.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                                myCommand2.Connection = myConnection; // your connection to the dataBase
                                myCommand2.ExecuteNonQuery();

                                myCommand2.Dispose();
                            }
                        }
                    }

                    // delete them if needed 
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                    {
                        // Deletions run only after every item in ldi has been processed; a
                        // compteur that matches no row deletes nothing.
                        for (int i = 0; i < dashboard.ldiD.Count; i++)
                        {
                            TVTDashboardItem user = dashboard.ldiD[i];

                            string mySQLquery = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.compteur)=" + user.compteur.ToString() + "));";

                            SqlCeCommand myCommand2 = new SqlCeCommand(mySQLquery);
                            myCommand2.Connection = myConnection;
                            myCommand2.ExecuteNonQuery();
                            myCommand2.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("TVTDashboardItemsUpdateAllCE error:" + this.error);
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + end_time.ToString() + "ms");
            }
            return (foundToInsert);
        }
        /// <summary>
        /// Deletes the single ApplicationItems row with this compteur; a failure only sets
        /// this.error and is not written to the debug trace.
        /// </summary>
        public void TVTDashboardItemDeleteCE(int id)
        {
            // delete a dashboard item 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string mySQLquery = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.compteur)=" + id.ToString() + "));";

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        /// <summary>
        /// Deletes in one statement every item whose dashboard column equals dashboard.compteur;
        /// the in-memory ldi and ldiD lists are not touched.
        /// </summary>
        public void TVTDashboardItemDeleteAllCE(TVTDashboard dashboard)
        {
            // delete all the items of a dashboard 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string mySQLquery = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=" + dashboard.compteur.ToString() + "));";

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                // This is the same log label used by TVTDashboardItemDeleteCE.
                this.TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts one item and writes its new identity into user.compteur. The item's current
        /// compteur is neither checked nor used, so calling this on an item that is already stored
        /// creates a second row.
        /// </summary>
        public void TVTDashboardItemAddCE(TVTDashboardItem user)
        {
            // Add a new dashboard item in the DB 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    // with prepared statement 
                    string mySQLquery = "INSERT INTO ApplicationItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    mySQLquery += "'" + user.dashboard.ToString() + "',";
                    mySQLquery += "'" + user.type.ToString() + "',";
                    mySQLquery += "'" + user.mid.ToString() + "',";
                    mySQLquery += "'" + user.order.ToString() + "',";
                    mySQLquery += "?,"; // name
                    mySQLquery += "?,"; // param1
                    mySQLquery += "?,"; // param2
                    mySQLquery += "?,"; // param3
                    mySQLquery += "?,"; // param4
                    mySQLquery += "?);"; // param5

                    SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);

                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    myCommand.Connection = myConnection; // your connection to the dataBase
                    myCommand.ExecuteNonQuery();

                    mySQLquery = "Select @@Identity"; // returns the new ID ... 

                    myCommand.CommandText = mySQLquery;

                    // set now the compteur 
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("TVTDashboardAdd: error:" + this.error);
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                this.TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts every item in dashboard.ldi whatever its compteur, giving each one a new
        /// identity; ldiD is ignored. A null ldi throws inside the try, so nothing is written and
        /// the message lands in this.error. An exception partway through keeps the rows already
        /// inserted, and those items keep their new compteur values.
        /// </summary>
        public void TVTDashboardItemAddAllCE(TVTDashboard dashboard)
        {
            // Add all the items of a dashboard in the DB 

            SqlCeConnection myConnection = null;

            int start_time = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(this.myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();


                    // with prepared statement 

                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTDashboardItem user = dashboard.ldi[i];

                        // The row takes each item's own dashboard field, so items whose dashboard
                        // field does not match dashboard.compteur go to the dashboard they name.
                        string mySQLquery = "INSERT INTO ApplicationItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                        mySQLquery += "'" + user.dashboard.ToString() + "',";
                        mySQLquery += "'" + user.type.ToString() + "',";
                        mySQLquery += "'" + user.mid.ToString() + "',";
                        mySQLquery += "'" + user.order.ToString() + "',";
                        mySQLquery += "?,"; // name
                        mySQLquery += "?,"; // param1
                        mySQLquery += "?,"; // param2
                        mySQLquery += "?,"; // param3
                        mySQLquery += "?,"; // param4
                        mySQLquery += "?);"; // param5

                        SqlCeCommand myCommand = new SqlCeCommand(mySQLquery);

                        myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                        myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                        myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                        myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                        myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                        myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                        myCommand.Connection = myConnection; // your connection to the dataBase
                        myCommand.ExecuteNonQuery();

                        // Reading the identity right after each INSERT, on the same command and
                        // connection, pairs every item with its own new key.
                        mySQLquery = "Select @@Identity"; // returns the new ID ... 

                        myCommand.CommandText = mySQLquery;

                        // set now the compteur 
                        user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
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
            if (this.TVT.traceDuration)
            {
                int end_time = (System.Environment.TickCount & Int32.MaxValue) - start_time;

                // This is the same log label used by TVTDashboardItemAddCE.
                this.TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + end_time.ToString() + "ms");
            }
        }
        #endregion

    }


}
