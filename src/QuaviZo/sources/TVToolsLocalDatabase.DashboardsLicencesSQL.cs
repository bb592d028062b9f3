/*
 * Reads and writes dashboards in the Applications table, their items in ApplicationItems, licence
 * items in Licences and message items in MMessageItems through SqlClient, as methods of the
 * partial TVToolsLocalDatabase class. Every public method except TVTDashboardDelete1SQL opens its
 * own SqlConnection. Queries use myConnectionStringRead and writes use myConnectionString, and the
 * finally block closes and disposes the connection. Exceptions do not reach callers: the message
 * goes into the error field, sometimes also to AjouteDebugSQL, and list methods return whatever
 * they had read so far. Inserts read the new key back with Select @@Identity on the same command
 * and connection and store it in the object's compteur.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Inserts every item of dashboard.ldi into ApplicationItems on one connection, one INSERT
        /// per item, and writes each new key back to that item's compteur. The row's dashboard
        /// column comes from item.dashboard, not from the dashboard object's compteur, so items
        /// must already carry their parent's key. If an insert fails, the exception ends the loop:
        /// earlier rows stay inserted, later items keep their old compteur, and only error records
        /// the failure.
        /// </summary>
        public void TVTDashboardItemAddAllSQL(TVTDashboard dashboard)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1;

                    SqlCommand cmd;

                    // The loop reads dashboard.ldi directly, so the dashboard and its list must
                    // both be non-null.
                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTDashboardItem item = dashboard.ldi[i];
                        cm1 = "INSERT INTO ApplicationItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@dashboard,@type1,@mid,@order1,@name,@Param1,@Param2,@Param3,@Param4,@Param5);";
                        cmd = new SqlCommand(cm1);
                        // The columns type1 and order1 receive item.type and item.order.
                        cmd.Parameters.Add("@dashboard", SqlDbType.Int).Value = item.dashboard;
                        cmd.Parameters.Add("@type1", SqlDbType.Int).Value = item.type;
                        cmd.Parameters.Add("@mid", SqlDbType.Int).Value = item.mid;
                        cmd.Parameters.Add("@order1", SqlDbType.Int).Value = item.order;
                        // Null strings are sent as empty strings, so these columns never receive
                        // NULL from here. Size -1 is the SqlClient form for an NVARCHAR(MAX)
                        // parameter; name is sized 255.
                        cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = item.name ?? "";
                        cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = item.Param1 ?? "";
                        cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = item.Param2 ?? "";
                        cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = item.Param3 ?? "";
                        cmd.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = item.Param4 ?? "";
                        cmd.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = item.Param5 ?? "";

                        cmd.Connection = myConnection;
                        cmd.ExecuteNonQuery();

                        // @@Identity returns the last identity value produced on this connection,
                        // so it must run on the same connection right after the INSERT. The reused
                        // command still carries the insert parameters, which this SELECT does not
                        // reference.
                        cm1 = "Select @@Identity";
                        cmd.CommandText = cm1;
                        // ExecuteScalar returns the identity as a numeric object, which
                        // Convert.ToInt32 narrows to the int key.
                        item.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                        cmd.Dispose();

                    }
                }
            }
            catch (Exception e)
            {
                // The failure is only recorded in error; the caller gets no exception and has to
                // check that field.
                error = e.Message;
            }
            finally
            {
                // Runs after success and failure alike: an opened connection is closed, and the
                // connection is always disposed, even when Open itself threw.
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
        /// Returns the dashboards of one company, sorted by name. If the company has none, a row
        /// named "Master Level" with level 0 and dirType 1 is inserted and returned as the only
        /// entry, so a call that does not fail always yields at least one dashboard. On error the
        /// list holds whatever was read before the failure.
        /// </summary>
        public List<TVTDashboard> getTVTDashboardListSQL(int company_ID)
        {
            List<TVTDashboard> dashboards = new List<TVTDashboard>();

            SqlConnection myConnection = null;
            try
            {
                // The lookup uses the read connection string; the seeding insert below switches to
                // the write one.
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "SELECT * FROM Applications WHERE ((Applications.company_ID)=@company_ID) ORDER BY Applications.name;";
                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;

                    // The reader must be closed before the connection is closed and replaced in
                    // the empty case below.
                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        TVTDashboard dashboard = new TVTDashboard();
                        // Columns are taken by position from SELECT *, so the Applications column
                        // order must be: compteur, company_ID, name, Bdds, level, Param1 to
                        // Param5, dirType. A NULL column leaves that field as TVTDashboard sets
                        // it.
                        if (!rdr.IsDBNull(0)) { dashboard.compteur = rdr.GetInt32(0); }
                        if (!rdr.IsDBNull(1)) { dashboard.company_ID = rdr.GetInt32(1); }
                        if (!rdr.IsDBNull(2)) { dashboard.name = rdr.GetString(2); }
                        if (!rdr.IsDBNull(3)) { dashboard.Bdds = rdr.GetString(3); }
                        if (!rdr.IsDBNull(4)) { dashboard.level = rdr.GetInt32(4); }
                        if (!rdr.IsDBNull(5)) { dashboard.Param1 = rdr.GetString(5); }
                        if (!rdr.IsDBNull(6)) { dashboard.Param2 = rdr.GetString(6); }
                        if (!rdr.IsDBNull(7)) { dashboard.Param3 = rdr.GetString(7); }
                        if (!rdr.IsDBNull(8)) { dashboard.Param4 = rdr.GetString(8); }
                        if (!rdr.IsDBNull(9)) { dashboard.Param5 = rdr.GetString(9); }
                        if (!rdr.IsDBNull(10)) { dashboard.dirType = rdr.GetInt32(10); }

                        dashboards.Add(dashboard);
                    }
                    rdr.Close();
                    rdr.Dispose();
                    cmd.Dispose();
                    // An empty result means the company has no dashboard yet. The read connection
                    // is closed and disposed, and a new connection on myConnectionString is opened
                    // for the insert. The finally block then releases this second connection.
                    if (dashboards.Count == 0)
                    {
                        if (myConnection.State == ConnectionState.Open)
                        {
                            myConnection.Close();
                        }
                        myConnection.Dispose();
                        
                        myConnection = new SqlConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // Only name, level, dirType and company_ID are given values; the other
                            // columns get whatever the table assigns to unset columns.
                            cm1 = "INSERT INTO Applications([name],[level],[dirType],[company_ID]) VALUES (@name,@level,@dirType,@company_ID);";
                            cmd = new SqlCommand(cm1);
                            cmd.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = "Master Level";
                            cmd.Parameters.Add("@level", SqlDbType.Int).Value = 0;
                            cmd.Parameters.Add("@dirType", SqlDbType.Int).Value = 1;
                            cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                            cmd.Connection = myConnection;
                            cmd.ExecuteNonQuery();
                            cm1 = "Select @@Identity";
                            cmd.CommandText = cm1;
                            // The returned object is filled from the values just inserted instead
                            // of being re-read, so its Bdds and Param fields keep their
                            // TVTDashboard values.
                            TVTDashboard dashboard = new TVTDashboard();
                            dashboard.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                            dashboard.level = 0;
                            dashboard.dirType = 1;
                            dashboard.name = "Master Level";
                            dashboard.company_ID = company_ID;
                            dashboards.Add(dashboard);
                            cmd.Dispose();

                        }
                    }

  
                }

            }
            catch (Exception e)
            {
                // Besides error, the message is passed to AjouteDebugSQL.
                error = e.Message;
                AjouteDebugSQL(error);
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

            return dashboards;
        }
        /// <summary>
        /// Overwrites name, Bdds, Level, dirType and Param1 to Param5 of the Applications row whose
        /// Compteur equals user.compteur; company_ID is not touched. A compteur that matches no row
        /// changes nothing and raises no error.
        /// </summary>
        public void TVTDashboardUpdateSQL(TVTDashboard user)
        {
            // Param2 and then the SQL text are handed to AjouteDebugSQL before the update runs.
            AjouteDebugSQL("TVTDashboardUpdate user.Param2=" + user.Param2);

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "UPDATE Applications SET Applications.[name]=@name,Applications.[Bdds]=@Bdds,Applications.[Level]=@Level,Applications.[dirType]=@dirType,Applications.[Param1]=@Param1,Applications.[Param2]=@Param2,Applications.[Param3]=@Param3,Applications.[Param4]=@Param4,Applications.[Param5]=@Param5 WHERE ((Applications.Compteur)=@compteur);";

                    AjouteDebugSQL("TVTDashboardUpdate:" + cm1);

                    SqlCommand cmd = new SqlCommand(cm1);
                    // Null strings become empty strings. name and Bdds are sized 255, and the
                    // Param values use -1 for unlimited length.
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    cmd.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds ?? "";
                    cmd.Parameters.Add("@Level", SqlDbType.Int).Value = user.level;
                    cmd.Parameters.Add("@dirType", SqlDbType.Int).Value = user.dirType;
                    cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                    cmd.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                    cmd.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";
                    cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();


                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TVTDashboardUpdate: error:"+error);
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
        /// Deletes one dashboard on the caller's already open connection and, when dirType is 1,
        /// every dashboard below it first. There is no try block, so exceptions reach the caller.
        /// Children are rows whose level equals id, and each is removed by a recursive call that
        /// receives the same dirType, so every descendant is handled as type 1. Example: deleting 5
        /// with children 7 and 9, where 12 sits under 7, removes 12, then 7, then 9, then 5, each
        /// after its ApplicationItems.
        /// </summary>
        public void TVTDashboardDelete1SQL(ref SqlConnection myConnection, int id, int dirType)
        {
            string cm1;
            SqlCommand cmd;

            if (dirType == 1)
            {
                List<int> ids = new List<int>();
                cm1 = "SELECT * FROM Applications WHERE ((Applications.level)=@id);";

                cmd = new SqlCommand(cm1);
                cmd.Connection = myConnection;
                cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;

                // All child keys are gathered and the reader is closed before recursing, because
                // by default a SqlConnection allows only one open reader at a time and the
                // recursive calls reuse this connection.
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    int compteurD = 0;
                    // Column 0 is compteur; a NULL or 0 key is not added to ids and so is not
                    // recursed into.
                    if (!rdr.IsDBNull(0)) { compteurD = rdr.GetInt32(0); }
                    if (compteurD != 0)
                    {
                        ids.Add(compteurD);
                    }
                }
                rdr.Close();
                rdr.Dispose();
                cmd.Dispose();


                for (int i = 0; i < ids.Count; i++)
                {
                    TVTDashboardDelete1SQL(ref myConnection, ids[i], dirType);
                }
            }

            // Items are removed before their Applications row. The statements are not in a
            // transaction, so if one fails, the rows deleted before it stay deleted.
            cm1 = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=@id));";

            cmd = new SqlCommand(cm1);
            cmd.Connection = myConnection;
            cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
            cmd.ExecuteNonQuery();
            cmd.Dispose();




            cm1 = "DELETE FROM Applications WHERE (((Applications.Compteur)=@id));";
                
            cmd = new SqlCommand(cm1);
            cmd.Connection = myConnection;
            cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
            cmd.ExecuteNonQuery();
            cmd.Dispose();


        }
        /// <summary>
        /// Opens a write connection and hands it to TVTDashboardDelete1SQL. An exception at any
        /// depth of the recursion stops the whole delete and ends up in error.
        /// </summary>
        public void TVTDashboardDeleteSQL(int id, int dirType)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    TVTDashboardDelete1SQL(ref myConnection, id,dirType);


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts a new Applications row under the company_ID argument, not user.company_ID, and
        /// stores the new key in user.compteur. On failure user.compteur keeps its old value and
        /// only error is set.
        /// </summary>
        public void TVTDashboardAddSQL(TVTDashboard user, int company_ID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();


                    
                    string cm1 = "INSERT INTO Applications([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@company_ID,@name,@Bdds,@Level,@dirType,@Param1,@Param2,@Param3,@Param4,@Param5);";

                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    cmd.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds ?? "";
                    cmd.Parameters.Add("@Level", SqlDbType.Int).Value = user.level;
                    cmd.Parameters.Add("@dirType", SqlDbType.Int).Value = user.dirType;
                    cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                    cmd.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                    cmd.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";

                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();

                    cm1 = "Select @@Identity";

                    cmd.CommandText = cm1;
                    user.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Dispose();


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Reads licence items in one of three modes: 0 filters by level equal to dashboard, 1 by
        /// exact name, and 2 returns every row. Only the parameter the chosen query uses is added,
        /// so dashboard is ignored in modes 1 and 2 and name in modes 0 and 2.
        /// </summary>
        public List<TVTLicenceItem> getTVTLicenceItemListSQL(int dashboard,int mode=0,string name="")
        {
            List<TVTLicenceItem> tVTLicenceItems = new List<TVTLicenceItem>();

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "SELECT * FROM Licences WHERE ((Licences.level)=@dashboard);";
                    // The mode checks override the default level query text, so the last matching
                    // check decides which query runs.
                    if (mode == 1)
                        cm1 = "SELECT * FROM Licences WHERE ((Licences.name)=@name);";
                    if (mode == 2)
                        cm1 = "SELECT * FROM Licences;";

                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    if (mode == 0)
                        cmd.Parameters.Add("@dashboard", SqlDbType.Int).Value = dashboard;
                    if (mode == 1)
                        cmd.Parameters.Add("@name", SqlDbType.NVarChar,-1).Value = name??""; 


                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        TVTLicenceItem item = new TVTLicenceItem();
                        // Columns by position: compteur, level, name, Param1, Param2, Param3. A
                        // NULL leaves the field as TVTLicenceItem sets it.
                        if (!rdr.IsDBNull(0)) { item.compteur = rdr.GetInt32(0); }
                        if (!rdr.IsDBNull(1)) { item.level = rdr.GetInt32(1); }
                        if (!rdr.IsDBNull(2)) { item.name = rdr.GetString(2); }

                        if (!rdr.IsDBNull(3)) { item.Param1 = rdr.GetString(3); }
                        if (!rdr.IsDBNull(4)) { item.Param2 = rdr.GetString(4); }
                        if (!rdr.IsDBNull(5)) { item.Param3 = rdr.GetString(5); }

                        // putArgument runs on each item after its fields are filled and before it
                        // is added to the list.
                        item.putArgument();

                        tVTLicenceItems.Add(item);
                    }
                    rdr.Close();
                    rdr.Dispose();
                    cmd.Dispose();


                }
            }
            catch (Exception e)
            {
                error = e.Message;
                // The error message is passed to AjouteDebugSQL; the caller receives the items
                // read before the failure.
                AjouteDebugSQL("getTVTLicenceList: error:" + error);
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

            return tVTLicenceItems;
        }


        /// <summary>
        /// Updates name and Param1 to Param3 of the Licences row with the item's compteur. level is
        /// not written, so this call cannot move an item to another level.
        /// </summary>
        public void TVTLicenceItemsUpdateSQL(TVTLicenceItem user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "UPDATE Licences SET Licences.[name]=@name,Licences.[Param1]=@Param1,Licences.[Param2]=@Param2,Licences.[Param3]=@Param3 WHERE ((Licences.Compteur)=@compteur);";

                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                    cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();


                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TVTLicenceUpdate: error:" + error);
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
        /// Brings the Licences table in line with a TVTLicence on one connection. Items in ldi with
        /// compteur 0 are inserted and get their new key, the others are updated by compteur, and
        /// then every item in ldiD is deleted by compteur. Returns true once any insert has
        /// completed, even if a later statement fails; updates and deletes alone return false.
        /// Example: ldi with keys 0 and 14 and ldiD with 20 inserts one row, updates 14, deletes 20
        /// and returns true.
        /// </summary>
        public bool TVTLicenceItemsUpdateAllSQL(TVTLicence dashboard)
        {
            bool update = false;
            
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // A null or empty ldi skips straight to the deletions.
                    if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            TVTLicenceItem user = dashboard.ldi[i];

                            string cm1;
                            SqlCommand cmd;
                            // compteur 0 marks an item that has not been stored yet; after the
                            // insert it holds the new key, so a second call updates it instead.
                            if (user.compteur == 0)
                            {
                                cm1 = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (@level,@name,@Param1,@Param2,@Param3);";

                                cmd = new SqlCommand(cm1);
                                cmd.Parameters.Add("@level", SqlDbType.Int).Value = user.level;
                                cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                                cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = user.Param1 ?? "";
                                cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = user.Param2 ?? "";
                                cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = user.Param3 ?? "";

                                cmd.Connection = myConnection;
                                cmd.ExecuteNonQuery();

                                cm1 = "Select @@Identity";

                                cmd.CommandText = cm1;
                                // The new key goes back into the item, so the caller's list now
                                // reflects the stored row.
                                user.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                                cmd.Dispose();

                                update = true;
                            }
                            else
                            {
                                // As in TVTLicenceItemsUpdateSQL, level keeps its stored value.
                                cm1 = "UPDATE Licences SET Licences.[name]=@name,Licences.[Param1]=@Param1,Licences.[Param2]=@Param2,Licences.[Param3]=@Param3 WHERE ((Licences.Compteur)=@compteur);";

                                cmd = new SqlCommand(cm1);
                                cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                                cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                                cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                                cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                                cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                                cmd.Connection = myConnection;
                                cmd.ExecuteNonQuery();
                                cmd.Dispose();

                            }


                        }
                    }

                    // Deletions run after inserts and updates, so an item placed in both lists is
                    // written first and then removed.
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldiD.Count; i++)
                        {
                            TVTLicenceItem user = dashboard.ldiD[i];
                            string cm1 = "DELETE FROM Licences WHERE (((Licences.compteur)=@compteur));";
                            SqlCommand cmd = new SqlCommand(cm1);
                            cmd.Connection = myConnection;
                            cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }


                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TVTLicenceItemsUpdateAllCE: error:"+error);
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

            return update;
        }
        /// <summary>
        /// Deletes the single Licences row whose compteur equals id; an unknown id deletes nothing
        /// and is not reported.
        /// </summary>
        public void TVTLicenceItemDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "DELETE FROM Licences WHERE (((Licences.compteur)=@id));";
                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Removes every row of Licences, across all levels.
        /// </summary>
        public void TVTLicenceItemClearSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "DELETE FROM Licences;";
                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Deletes all Licences rows at dashboard.level; the items in the dashboard's lists are not
        /// consulted.
        /// </summary>
        public void TVTLicenceItemDeleteAllSQL(TVTLicence dashboard)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1 = "DELETE FROM Licences WHERE (((Licences.level)=@level));";
                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@level", SqlDbType.Int).Value = dashboard.level;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts one licence item at its own level and writes the new key to user.compteur; any
        /// compteur it already held is ignored and overwritten.
        /// </summary>
        public void TVTLicenceItemAddSQL(TVTLicenceItem user)
        {

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    

                    string cm1 = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (@level,@name,@Param1,@Param2,@Param3);";

                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Parameters.Add("@level", SqlDbType.Int).Value = user.level;
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = user.Param1 ?? "";
                    cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = user.Param2 ?? "";
                    cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = user.Param3 ?? "";

                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();

                    cm1 = "Select @@Identity";

                    cmd.CommandText = cm1;
                    user.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Dispose();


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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts every item of dashboard.ldi as a new Licences row, whatever its compteur, and
        /// overwrites each compteur with the new key. An item that already has a key gets a second
        /// row, unlike in TVTLicenceItemsUpdateAllSQL. A failure stops the loop and leaves the
        /// earlier rows inserted.
        /// </summary>
        public void TVTLicenceItemAddAllSQL(TVTLicence dashboard)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string cm1;

                    SqlCommand cmd;




                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTLicenceItem item = dashboard.ldi[i];
                        cm1 = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (@level,@name,@Param1,@Param2,@Param3);";
                        cmd = new SqlCommand(cm1);
                        cmd.Parameters.Add("@level", SqlDbType.Int).Value = item.level;
                        cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = item.name ?? "";
                        cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = item.Param1 ?? "";
                        cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = item.Param2 ?? "";
                        cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = item.Param3 ?? "";


                        cmd.Connection = myConnection;
                        cmd.ExecuteNonQuery();

                        cm1 = "Select @@Identity";

                        cmd.CommandText = cm1;
                        item.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                        cmd.Dispose();

                    }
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
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            
        }

        /// <summary>
        /// Returns the message items of one dashboard from MMessageItems, newest dt first. The
        /// dashboard number is passed to AjouteDebugSQL before the query. On error the list holds
        /// the rows read before the failure.
        /// </summary>
        public List<TVTMessageItem> getTVTMessageItemListSQL(int dashboard)
        {
            List<TVTMessageItem> tVTMessageItems = new List<TVTMessageItem>();

            SqlConnection myConnection = null;

            AjouteDebugSQL("getTVTMessageItemListCE:" + dashboard.ToString());

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // The DESC ordering on dt puts the most recent message at index 0 of the
                    // returned list.
                    string cm1 = "SELECT * FROM MMessageItems WHERE ((MMessageItems.dashboard)=@dashboard) ORDER BY MMessageItems.dt DESC;";
                    SqlCommand cmd = new SqlCommand(cm1);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@dashboard", SqlDbType.Int).Value = dashboard;

                    SqlDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        TVTMessageItem mi = new TVTMessageItem();
                        // Columns by position: compteur, dashboard, type, mid, order, name, Param1
                        // to Param5, dt. A NULL leaves that field as TVTMessageItem sets it.
                        if (!rdr.IsDBNull(0)) { mi.compteur = rdr.GetInt32(0); }
                        if (!rdr.IsDBNull(1)) { mi.dashboard = rdr.GetInt32(1); }
                        if (!rdr.IsDBNull(2)) { mi.type = rdr.GetInt32(2); }
                        if (!rdr.IsDBNull(3)) { mi.mid = rdr.GetInt32(3); }
                        if (!rdr.IsDBNull(4)) { mi.order = rdr.GetInt32(4); }
                        if (!rdr.IsDBNull(5)) { mi.name = rdr.GetString(5); }
                        if (!rdr.IsDBNull(6)) { mi.Param1 = rdr.GetString(6); }
                        if (!rdr.IsDBNull(7)) { mi.Param2 = rdr.GetString(7); }
                        if (!rdr.IsDBNull(8)) { mi.Param3 = rdr.GetString(8); }
                        if (!rdr.IsDBNull(9)) { mi.Param4 = rdr.GetString(9); }
                        if (!rdr.IsDBNull(10)) { mi.Param5 = rdr.GetString(10); }
                        if (!rdr.IsDBNull(11)) { mi.dt = rdr.GetDateTime(11); }


                        tVTMessageItems.Add(mi);
                    }
                    rdr.Close();
                    rdr.Dispose();
                    cmd.Dispose();


                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("getTVTMessageList: error:" + error);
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

            return tVTMessageItems;
        }
    }
}
