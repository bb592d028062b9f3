/*
 * Data-access methods for three SQL Server tables: TORRIDORSites, the TORRIDORSiteUsers link rows
 * that tie a site to a user, and capteurs. Each method builds a parameterised SqlCommand and runs
 * it on its own connection, or on one the caller passes in. Reads use myConnectionStringRead and
 * writes use myConnectionString. No exception leaves these methods: each failure stores its
 * message in the shared error field and logs it through AjouteDebugSQL, so callers get an empty or
 * partial list, a zero id or no change. gereCapteurCommande writes the battery, occupancy, type
 * and Param1 fields that capteurUpdateSQL leaves alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        #region GCMSITES

        //=================
        // gestion TORRIDORSites
        //=================

        public List<TORRIDORSite> getTORRIDORSites1SQL(int id)
        {
            // Filled as rows arrive and also returned from the fallback return after the catch, so
            // a failure part way through still hands back the sites loaded before it.
            List<TORRIDORSite> items = new List<TORRIDORSite>();
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                // Lookups go through the read connection string, while every insert, update and
                // delete in this file uses myConnectionString.
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string query;

                    // Holds the idSite values linked to the user; each one is resolved to a full
                    // site record in a second pass below.
                    List<int> sites = new List<int>();
                    // Matches on idUser, so the id argument is a user id here, not a site counter.
                    query = "SELECT * FROM TORRIDORSiteUsers WHERE (((TORRIDORSiteUsers.idUser)=@id));";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    System.Data.SqlClient.SqlDataReader MyReader2 = myCommand.ExecuteReader();
                    while (MyReader2.Read())
                    {
                        // Ordinal 1 is the idSite column, the same position
                        // getTORRIDORSiteUsersSQL reads into idSite. NULL links are skipped and
                        // duplicates are kept, so the same site can be fetched twice.
                        if (!MyReader2.IsDBNull(1)) { int idSite = MyReader2.GetInt32(1); sites.Add(idSite); }
                    }

                    // The reader has to be closed before the loop below runs more commands on this
                    // same connection, because a SqlConnection allows only one open data reader at
                    // a time unless multiple active result sets are enabled.
                    MyReader2.Close(); MyReader2.Dispose();
                    myCommand.Dispose();

                    if (sites.Count > 0)
                    {
                        for (int i = 0; i < sites.Count; i++)
                        {
                            // Passes the already open connection so each lookup reuses it instead
                            // of opening a new one. A null result is left out, so for links [3, 7]
                            // where site 7 is not found the list holds only site 3.
                            TORRIDORSite s = getTORRIDORSitesOnlyOneSQL(myConnection, sites[i]);
                            if (s != null) items.Add(s);
                        }
                    }
                    // Returning from inside the try still runs the finally block, so the
                    // connection is closed on the success path too.
                    return items;
                }
            }
            catch (Exception exp)
            {
                // error is shared by every method in this file and is overwritten by each failure.
                // No method here clears it on success, so it keeps the last failure message.
                error = exp.Message;
                AjouteDebugSQL("getTORRIDORSiteUsersSQL: error=" + error);
            }
            finally
            {
                // Closes only if Open succeeded and the connection is still open, then always
                // disposes it. The same cleanup closes every method that opens its own connection.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // Reached only after an exception was caught, so this is the list as it stood when the
            // failure happened, possibly empty.
            return items;
        }

        public void TORRIDORSiteUpdateSQL(TORRIDORSite user)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The row is chosen by compteur. If no row has that counter, ExecuteNonQuery
                    // changes nothing and no error is raised.
                    string query = "UPDATE TORRIDORSites SET TORRIDORSites.[Name]=@Name,TORRIDORSites.[Centre]=@Centre,TORRIDORSites.[Designation]=@Designation,TORRIDORSites.[Centre1]=@Centre1,TORRIDORSites.[fermetures]=@fermetures,TORRIDORSites.[jour]=@jour,TORRIDORSites.[specialite]=@specialite,TORRIDORSites.[horaire]=@horaire,TORRIDORSites.[telephone]=@telephone WHERE ((TORRIDORSites.compteur)=@compteur);";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    // Name, Centre and Designation are coalesced only into the parameter values,
                    // so the caller's object keeps its nulls for these three fields.
                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    myCommand.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = user.compteur;
                    myCommand.Parameters.Add("@Centre", System.Data.SqlDbType.NVarChar, 255).Value = user.Centre ?? "";
                    myCommand.Parameters.Add("@Designation", System.Data.SqlDbType.NVarChar, 255).Value = user.Designation ?? "";
                    // These six assignments write empty strings back into the caller's object, so
                    // after the call its Centre1, fermetures, jour, horaire, specialite and
                    // telephone are never null.
                    if (user.Centre1 == null) user.Centre1 = "";
                    if (user.fermetures == null) user.fermetures = "";
                    if (user.jour == null) user.jour = "";
                    if (user.horaire == null) user.horaire = "";
                    if (user.specialite == null) user.specialite = "";
                    if (user.telephone == null) user.telephone = "";
                    myCommand.Parameters.Add("@Centre1", System.Data.SqlDbType.NVarChar, 255).Value = user.Centre1 ?? "";
                    // A size of -1 maps the parameter to nvarchar(max), so fermetures and horaire,
                    // like horaire below, are not held to the 255-character size declared for the
                    // other text fields.
                    myCommand.Parameters.Add("@fermetures", System.Data.SqlDbType.NVarChar, -1).Value = user.fermetures ?? "";
                    myCommand.Parameters.Add("@jour", System.Data.SqlDbType.NVarChar, 255).Value = user.jour ?? "";
                    myCommand.Parameters.Add("@horaire", System.Data.SqlDbType.NVarChar, -1).Value = user.horaire ?? "";
                    myCommand.Parameters.Add("@specialite", System.Data.SqlDbType.NVarChar, 255).Value = user.specialite ?? "";
                    myCommand.Parameters.Add("@telephone", System.Data.SqlDbType.NVarChar, 255).Value = user.telephone ?? "";
                    // The connection is attached only after all parameters are set. Nothing runs
                    // until ExecuteNonQuery, so this order does not matter.
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("TORRIDORSiteUpdateSQL: error:" + error);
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
        }

        public void TORRIDORSiteDeleteAllSQL()
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Removes every site row with no filter. Rows in TORRIDORSiteUsers that point
                    // at these sites are not touched by this statement.
                    string query = "DELETE FROM TORRIDORSites;";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteDeleteAllSQL: error:" + error);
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
        }

        public void TORRIDORSiteDeleteSQL(int id)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // id is matched against compteur, the site's counter, and at most the rows
                    // with that value are removed. Link rows naming this site stay in
                    // TORRIDORSiteUsers.
                    string query = "DELETE FROM TORRIDORSites WHERE (((TORRIDORSites.compteur)=@id));";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteDeleteSQ: error:" + error);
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
        }

        public void TORRIDORSiteAddSQL(TORRIDORSite user)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // The check runs after Open, so an empty Name still opens and closes a
                    // connection through the finally block. Only the empty string stops the
                    // insert: a null Name goes on and is stored as "".
                    if (user.Name == "") return;

                    // compteur is not in the column list; the database generates it, and the value
                    // is read back below.
                    string query = "INSERT INTO TORRIDORSites([Name],[Centre],[Designation],[Centre1],[fermetures],[jour],[specialite],[horaire],[telephone]) VALUES (";
                    query += "@Name,";
                    query += "@Centre,";
                    query += "@Designation,";
                    query += "@Centre1,";
                    query += "@fermetures,";
                    query += "@jour,";
                    query += "@specialite,";
                    query += "@horaire,";
                    query += "@telephone);";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);

                    myCommand.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    myCommand.Parameters.Add("@Centre", System.Data.SqlDbType.NVarChar, 255).Value = user.Centre ?? "";
                    myCommand.Parameters.Add("@Designation", System.Data.SqlDbType.NVarChar, 255).Value = user.Designation ?? "";
                    // As in TORRIDORSiteUpdateSQL, the caller's object gets empty strings in place
                    // of nulls for these six fields.
                    if (user.Centre1 == null) user.Centre1 = "";
                    if (user.fermetures == null) user.fermetures = "";
                    if (user.jour == null) user.jour = "";
                    if (user.horaire == null) user.horaire = "";
                    if (user.specialite == null) user.specialite = "";
                    if (user.telephone == null) user.telephone = "";
                    myCommand.Parameters.Add("@Centre1", System.Data.SqlDbType.NVarChar, 255).Value = user.Centre1 ?? "";
                    myCommand.Parameters.Add("@fermetures", System.Data.SqlDbType.NVarChar, -1).Value = user.fermetures ?? "";
                    myCommand.Parameters.Add("@jour", System.Data.SqlDbType.NVarChar, 255).Value = user.jour ?? "";
                    myCommand.Parameters.Add("@horaire", System.Data.SqlDbType.NVarChar, -1).Value = user.horaire ?? "";
                    myCommand.Parameters.Add("@specialite", System.Data.SqlDbType.NVarChar, 255).Value = user.specialite ?? "";
                    myCommand.Parameters.Add("@telephone", System.Data.SqlDbType.NVarChar, 255).Value = user.telephone ?? "";

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The same command object is reused with new text on the same open connection.
                    // @@Identity returns the last identity value produced on that connection,
                    // which is the row just inserted.
                    query = "Select @@Identity";
                    myCommand.CommandText = query;
                    // The new counter is written back into the caller's object, so the caller can
                    // use user.compteur right away for later updates or deletes.
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteAddSQL: error:" + error);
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
        }
        //=================
        // gestion TORRIDORSiteUsers
        //=================

        public List<TORRIDORSiteUser> getTORRIDORSiteUsersSQL(int idSite, int id)
        {
            // Returned empty when nothing matches, and also returned, with the rows read so far,
            // when a failure is caught.
            List<TORRIDORSiteUser> items = new List<TORRIDORSiteUser>();
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string query;
                    System.Data.SqlClient.SqlCommand myCommand;
                    // id works as a selector. With id 0 every link for idSite is returned. With
                    // any other id only the link whose compteur equals id is returned and idSite
                    // is ignored. For example, (5, 0) gives all links of site 5, while (5, 12)
                    // gives only link 12.
                    if (id == 0)
                    {
                        query = "SELECT * FROM TORRIDORSiteUsers WHERE (((TORRIDORSiteUsers.idSite)=@idSite));";
                        myCommand = new System.Data.SqlClient.SqlCommand(query);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@idSite", System.Data.SqlDbType.Int).Value = idSite;
                    }
                    else
                    {

                        query = "SELECT * FROM TORRIDORSiteUsers WHERE (((TORRIDORSiteUsers.compteur)=@id));";
                        myCommand = new System.Data.SqlClient.SqlCommand(query);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    }

                    System.Data.SqlClient.SqlDataReader MyReader2 = myCommand.ExecuteReader();
                    while (MyReader2.Read())
                    {
                        TORRIDORSiteUser user = new TORRIDORSiteUser();

                        // SELECT * is read by position: ordinal 0 is compteur, 1 is idSite, 2 is
                        // idUser. A NULL column leaves the field at its default.
                        if (!MyReader2.IsDBNull(0)) user.compteur = MyReader2.GetInt32(0);
                        if (!MyReader2.IsDBNull(1)) user.idSite = MyReader2.GetInt32(1);
                        if (!MyReader2.IsDBNull(2)) user.idUser = MyReader2.GetInt32(2);

                        items.Add(user);
                    }
                    MyReader2.Close(); MyReader2.Dispose();
                    myCommand.Dispose();
                    return items;
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("getTORRIDORSiteUsersSQL: error=" + error);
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
            return items;
        }

        public void TORRIDORSiteUserUpdateSQL(TORRIDORSiteUser user)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Rewrites both foreign ids of the link row picked by compteur; nothing else
                    // is stored in this table.
                    string query = "UPDATE TORRIDORSiteUsers SET TORRIDORSiteUsers.[idSite]=@idSite,TORRIDORSiteUsers.[idUser]=@idUser WHERE ((TORRIDORSiteUsers.compteur)=@compteur);";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;

                    myCommand.Parameters.Add("@idSite", System.Data.SqlDbType.Int).Value = user.idSite;
                    myCommand.Parameters.Add("@idUser", System.Data.SqlDbType.Int).Value = user.idUser;
                    myCommand.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = user.compteur;

                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("TORRIDORSiteUserUpdateSQL: error:" + error);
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
        }

        public void TORRIDORSiteUserDeleteAllSQL()
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Clears every link between sites and users without a filter.
                    string query = "DELETE FROM TORRIDORSiteUsers;";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteUserDeleteAllSQL: error:" + error);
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
        }

        public void TORRIDORSiteUserDeleteSQL(int id)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Removes one link by its counter; the site and the user it joined are left in
                    // place.
                    string query = "DELETE FROM TORRIDORSiteUsers WHERE (((TORRIDORSiteUsers.compteur)=@id));";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteUserDeleteSQ: error:" + error);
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
        }

        public void TORRIDORSiteUserAddSQL(TORRIDORSiteUser user)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // There is no duplicate check, so adding the same idSite and idUser pair twice
                    // creates two link rows.
                    string query = "INSERT INTO TORRIDORSiteUsers([idSite],[idUser]) VALUES (@idSite,@idUser);";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);

                    myCommand.Parameters.Add("@idSite", System.Data.SqlDbType.Int).Value = user.idSite;
                    myCommand.Parameters.Add("@idUser", System.Data.SqlDbType.Int).Value = user.idUser;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // As for sites, @@Identity on this connection supplies the new row's counter,
                    // which is stored in user.compteur.
                    query = "Select @@Identity";
                    myCommand.CommandText = query;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL(" TORRIDORSiteUserAddSQL: error:" + error);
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
        }
        #endregion

        #region capteurs
        //==============================
        // Gestion des capteurs
        //==============================

        public List<capteur> getCapteursSQL(int site, int mode)
        {
            // Returned as is after a caught failure, holding whatever rows had been mapped before
            // it.
            List<capteur> items = new List<capteur>();
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string query;
                    // mode picks the meaning of site. With 0 it is a batID and every matching
                    // sensor is returned sorted by name. With any other mode it is the sensor's
                    // own counter, giving at most one row.
                    if (mode == 0) query = "SELECT * FROM capteurs WHERE ((capteurs.batID)=@site) ORDER BY capteurs.name;";
                    else query = "SELECT * FROM capteurs WHERE ((capteurs.compteur)=@site);";

                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                    myCommand.Connection = myConnection;
                    // The same @site parameter serves both queries, so only its meaning changes
                    // with mode.
                    myCommand.Parameters.Add("@site", System.Data.SqlDbType.Int).Value = site;

                    System.Data.SqlClient.SqlDataReader MyReader2 = myCommand.ExecuteReader();
                    while (MyReader2.Read())
                    {
                        capteur user = new capteur();

                        // Columns are read by ordinal, 0 through 18, so this mapping depends on
                        // the table keeping that column order. Column 0 is compteur, stored in the
                        // id property.
                        if (!MyReader2.IsDBNull(0)) user.id = MyReader2.GetInt32(0);
                        if (!MyReader2.IsDBNull(1)) user.IEEE = MyReader2.GetString(1);
                        if (!MyReader2.IsDBNull(2)) user.name = MyReader2.GetString(2);
                        if (!MyReader2.IsDBNull(3)) user.batID = MyReader2.GetInt32(3);
                        if (!MyReader2.IsDBNull(4)) user.roomID = MyReader2.GetInt32(4);
                        if (!MyReader2.IsDBNull(5)) user.bat = MyReader2.GetInt32(5);
                        // Date and text columns left NULL keep the capteur's default values,
                        // because each read is guarded by IsDBNull.
                        if (!MyReader2.IsDBNull(6)) user.batDate = MyReader2.GetDateTime(6);
                        if (!MyReader2.IsDBNull(7)) user.occupancy = MyReader2.GetInt32(7);
                        if (!MyReader2.IsDBNull(8)) user.occupancyDate = MyReader2.GetDateTime(8);
                        if (!MyReader2.IsDBNull(9)) user.lastMessage = MyReader2.GetDateTime(9);
                        if (!MyReader2.IsDBNull(10)) user.Param1 = MyReader2.GetString(10);
                        if (!MyReader2.IsDBNull(11)) user.Param2 = MyReader2.GetString(11);
                        if (!MyReader2.IsDBNull(12)) user.Param3 = MyReader2.GetString(12);
                        if (!MyReader2.IsDBNull(13)) user.Param4 = MyReader2.GetString(13);
                        if (!MyReader2.IsDBNull(14)) user.Param5 = MyReader2.GetString(14);
                        if (!MyReader2.IsDBNull(15)) user.Flags = MyReader2.GetInt32(15);
                        if (!MyReader2.IsDBNull(16)) user.ctype = MyReader2.GetInt32(16);
                        if (!MyReader2.IsDBNull(17)) user.ipx800ID = MyReader2.GetInt32(17);
                        if (!MyReader2.IsDBNull(18)) user.ipx800Port = MyReader2.GetInt32(18);

                        items.Add(user);
                    }
                    MyReader2.Close(); MyReader2.Dispose();
                    myCommand.Dispose();
                    // As in the other readers, this return still passes through finally, which
                    // closes the read connection.
                    return items;
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("getcapteursSQL: error=" + error);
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
            return items;
        }

        public void capteurUpdateSQL(capteur user)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                // Opens a write connection just for one update and hands it to the overload below,
                // which does the work.
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The overload catches its own exceptions, so this method's catch only sees
                    // failures from creating or opening the connection.
                    capteurUpdateSQL(myConnection, user);
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurUpdateSQL: error:" + error);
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
        }

        public void capteurUpdateSQL(System.Data.SqlClient.SqlConnection myConnection, capteur user)
        {
            try
            {
                // bat, batDate, occupancy, occupancyDate and lastMessage are not in the SET list,
                // so a full update never overwrites the readings that gereCapteurCommande stores.
                string query = "UPDATE capteurs SET capteurs.[IEEE]=@IEEE,capteurs.[name]=@name,capteurs.[batID]=@batID,capteurs.[roomID]=@roomID,capteurs.[Param1]=@Param1,capteurs.[Param2]=@Param2,capteurs.[Param3]=@Param3,capteurs.[Param4]=@Param4,capteurs.[Param5]=@Param5,capteurs.[flags]=@flags,capteurs.[ctype]=@ctype,capteurs.[ipx800ID]=@ipx800ID,capteurs.[ipx800Port]=@ipx800Port WHERE ((capteurs.compteur)=@id);";
                // Only the query text with its placeholders is logged, not the parameter values.
                AjouteDebugSQL("capteurUpdateCE:" + query);
                // Runs on the caller's connection, which must already be open. This method never
                // opens, closes or disposes it.
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                myCommand.Parameters.Add("@IEEE", System.Data.SqlDbType.NVarChar, 255).Value = user.IEEE ?? "";
                myCommand.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = user.name ?? "";
                myCommand.Parameters.Add("@batID", System.Data.SqlDbType.Int).Value = user.batID;
                myCommand.Parameters.Add("@roomID", System.Data.SqlDbType.Int).Value = user.roomID;
                // The five Param fields are nvarchar(max) (size -1) and null becomes "", so a null
                // Param clears the stored text instead of keeping it.
                myCommand.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                myCommand.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                myCommand.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                myCommand.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                myCommand.Parameters.Add("@Param5", System.Data.SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";
                myCommand.Parameters.Add("@flags", System.Data.SqlDbType.Int).Value = user.Flags;
                myCommand.Parameters.Add("@ctype", System.Data.SqlDbType.Int).Value = user.ctype;
                myCommand.Parameters.Add("@ipx800ID", System.Data.SqlDbType.Int).Value = user.ipx800ID;
                myCommand.Parameters.Add("@ipx800Port", System.Data.SqlDbType.Int).Value = user.ipx800Port;
                // The row is chosen by compteur, matched with the capteur's id, which
                // getCapteursSQL fills from column 0.
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = user.id;

                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurUpdateCE error:" + error);
            }
        }

        public void capteurDeleteSQL(System.Data.SqlClient.SqlConnection myConnection, int id)
        {
            try
            {
                // Expects an open connection from the caller and deletes the one sensor whose
                // counter is id.
                string query = "DELETE FROM capteurs WHERE (((capteurs.compteur)=@id));";
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurDeleteSQL: duration of SQL: " + exp.Message);
            }
        }

        public void capteurDeleteAllSQL(System.Data.SqlClient.SqlConnection myConnection, int id)
        {
            try
            {
                // Here id is a batID, so every sensor belonging to that batID is removed in one
                // statement. The caller's connection must be open.
                string query = "DELETE FROM capteurs WHERE (((capteurs.batID)=@id));";
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurDeleteAllSQL error:" + exp.Message);
            }
        }

        public int capteurAddSQL(capteur user)
        {
            // Stays 0 if the connection cannot be opened, so 0 means nothing was inserted.
            int result = 0;
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Delegates to the overload that takes a connection. That overload returns 0
                    // itself when it refuses or fails the insert.
                    result = capteurAddSQL(myConnection, user);
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurUpdateSQL: error:" + error);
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
            return result;
        }
        public int capteurAddSQL(System.Data.SqlClient.SqlConnection myConnection, capteur user)
        {
            try
            {
                // The insert is skipped only when both IEEE and name are empty strings. A null in
                // either one does not match "" and goes on to be inserted as "".
                if (user.IEEE == "" && user.name == "") return 0;

                // bat, batDate, occupancy, occupancyDate and lastMessage are left out, so a new
                // sensor starts with whatever the table gives omitted columns until
                // gereCapteurCommande sets them.
                string query = "INSERT INTO capteurs([IEEE],[name],[batID],[roomID],[flags],[ctype],[ipx800ID],[ipx800Port],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@IEEE,@name,@batID,@roomID,@flags,@ctype,@ipx800ID,@ipx800Port,@Param1,@Param2,@Param3,@Param4,@Param5);";
                // Logs the statement with its placeholders only; parameter values are not
                // included.
                AjouteDebugSQL("capteurAddSql:" + query);
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);

                myCommand.Parameters.Add("@IEEE", System.Data.SqlDbType.NVarChar, 255).Value = user.IEEE ?? "";
                myCommand.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = user.name ?? "";
                myCommand.Parameters.Add("@batID", System.Data.SqlDbType.Int).Value = user.batID;
                myCommand.Parameters.Add("@roomID", System.Data.SqlDbType.Int).Value = user.roomID;
                myCommand.Parameters.Add("@flags", System.Data.SqlDbType.Int).Value = user.Flags;
                myCommand.Parameters.Add("@ctype", System.Data.SqlDbType.Int).Value = user.ctype;
                myCommand.Parameters.Add("@ipx800ID", System.Data.SqlDbType.Int).Value = user.ipx800ID;
                myCommand.Parameters.Add("@ipx800Port", System.Data.SqlDbType.Int).Value = user.ipx800Port;

                myCommand.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                myCommand.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                myCommand.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                myCommand.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                myCommand.Parameters.Add("@Param5", System.Data.SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";

                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();

                // Reuses the same command on the caller's connection. @@Identity yields the
                // counter of the row just inserted on that connection.
                query = "Select @@Identity";
                myCommand.CommandText = query;
                // The new counter is written back into user.id and also returned, so the object
                // and the return value agree.
                user.id = Convert.ToInt32(myCommand.ExecuteScalar());

                myCommand.Dispose();

                return user.id;
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("capteurAddSql: error:" + error);
            }
            // Reached only after a caught failure, which the caller sees as the same 0 used for a
            // skipped insert.
            return 0;
        }

        public void gereCapteurCommande(int idCapteur, int numCom, int numParam, DateTime dt, string Param1)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                // Every command, including an unknown one, opens and closes a write connection.
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string query;

                    // numCom picks which stored value is changed, and the meaning of the other
                    // arguments depends on it: dt is used only by commands 2 and 3, Param1 only by
                    // 4, and numParam by 1 to 3.
                    switch (numCom)
                    {
                        case 1:  // bat avec type
                            // Command 1 stores numParam as the sensor type and leaves the battery
                            // fields alone, even though its label mentions the battery.
                            query = "UPDATE capteurs SET capteurs.[ctype]=@numParam WHERE ((capteurs.compteur)=@idCapteur);";
                            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(query);
                            myCommand.Parameters.Add("@numParam", System.Data.SqlDbType.Int).Value = numParam;
                            myCommand.Parameters.Add("@idCapteur", System.Data.SqlDbType.Int).Value = idCapteur;
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                            break;

                        case 2:  // bat
                            query = "UPDATE capteurs SET capteurs.[bat]=@numParam,capteurs.[batDate]=@batDate WHERE ((capteurs.compteur)=@idCapteur);";
                            // Cases 2 to 4 assign the myCommand declared in case 1, since all
                            // sections of a switch share one scope. Each case creates its own
                            // command before using it.
                            myCommand = new System.Data.SqlClient.SqlCommand(query);
                            myCommand.Parameters.Add("@numParam", System.Data.SqlDbType.Int).Value = numParam;
                            myCommand.Parameters.Add("@idCapteur", System.Data.SqlDbType.Int).Value = idCapteur;
                            myCommand.Parameters.Add("@batDate", System.Data.SqlDbType.DateTime).Value = dt;
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                            break;

                        case 3:  // occupancy
                            // An occupancy message also writes dt into batDate, so batDate records
                            // the last battery or occupancy report. For example, numParam 1 at dt
                            // 10:00 sets occupancy 1, occupancyDate 10:00 and batDate 10:00.
                            query = "UPDATE capteurs SET capteurs.[occupancy]=@numParam,capteurs.[occupancyDate]=@occupancyDate,capteurs.[batDate]=@batDate WHERE ((capteurs.compteur)=@idCapteur);";
                            myCommand = new System.Data.SqlClient.SqlCommand(query);
                            myCommand.Parameters.Add("@numParam", System.Data.SqlDbType.Int).Value = numParam;
                            myCommand.Parameters.Add("@idCapteur", System.Data.SqlDbType.Int).Value = idCapteur;
                            myCommand.Parameters.Add("@occupancyDate", System.Data.SqlDbType.DateTime).Value = dt;
                            myCommand.Parameters.Add("@batDate", System.Data.SqlDbType.DateTime).Value = dt;
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                            AjouteDebugSQL("gereCapteurCommande: id=" + idCapteur.ToString() + " occupancy=" + numParam.ToString());
                            break;

                        case 4:  // ieee Param1
                            // Replaces only Param1 with the given text. A null Param1 argument is
                            // stored as "", not as NULL.
                            query = "UPDATE capteurs SET capteurs.[Param1]=@param1 WHERE ((capteurs.compteur)=@idCapteur);";
                            myCommand = new System.Data.SqlClient.SqlCommand(query);
                            myCommand.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, -1).Value = Param1 ?? "";
                            myCommand.Parameters.Add("@idCapteur", System.Data.SqlDbType.Int).Value = idCapteur;
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                            break;

                        // Unknown command numbers change nothing and raise no error; the
                        // connection is simply closed in finally.
                        default:
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                error = exp.Message;
                AjouteDebugSQL("gereCapteurCommande: error:" + error);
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
        }
        #endregion
    }
}
