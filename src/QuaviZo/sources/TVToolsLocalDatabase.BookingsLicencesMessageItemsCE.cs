/*
 * Stores booking elements, licence rows and message items in a local SQL Server Compact database,
 * and reads licence and message rows back into lists. Every method opens its own SqlCeConnection,
 * runs one or more SQL commands on it, then closes and disposes it in a finally block, so no
 * connection is shared between calls. The write methods use myConnectionString and the two list
 * readers use myConnectionStringRead. Exceptions are caught instead of thrown: the message goes
 * into this.error, and some methods also log it through TVT.AjouteDebug, so a caller must check
 * error to notice a failed call. Each insert reads @@Identity on the same connection and writes
 * the new key back onto the object it was given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;
using Microsoft.Win32;
using Newtonsoft.Json;
namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        // SqlCe - Bas Niveau ===================================================

        // [company_ID],[filename],[mode],[mode1],[Description],[nbreJours],[nbreJours1],[url],[user],[password],[logoID],[logo],[calendarNum],[TVTKeyID],[TVTKeyRoomListG],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]

        #region "TVTBookingEltAddCE"
        public void TVTBookingEltAddCE(TVTBookingElt user, int company_ID)
        {

            // Inserts one bookingElt row for the given company and writes the generated key into
            // user.idBElt. If that succeeds and the element has buildings, it then passes the same
            // object to BatimentAddAllCE, after this connection has already been closed.
            SqlCeConnection SourceConnection = null;

            // Start stays 0 when tracing is off, and the elapsed time is computed only under the
            // same flag, so that 0 is never read.
            int Start = 0;
            if (TVT.traceDuration)
            {
                // Masking with Int32.MaxValue clears the sign bit, so a TickCount that has turned
                // negative after long uptime still gives a non-negative start value.
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            // This becomes true only after both the insert and the identity read have finished,
            // and it decides whether the buildings are added below.
            bool retour = false;
            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();

                    // The column list fixes the order of the VALUES entries. Numeric fields are
                    // written inline as quoted literals, and each text field is a ? marker filled
                    // from the parameter list.
                    string queryString = "INSERT INTO bookingElt([company_ID],[filename],[mode],[mode1],[Description],[nbreJours],[nbreJours1],[url],[user],[password],[logoID],[logo],[calendarNum],[TVTKeyID],[TVTKeyRoomListG],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    // company_ID comes from the method argument, not from the element object.
                    queryString += "'" + company_ID.ToString() + "',";
                    queryString += "?,";
                    queryString += "'" + user.mode.ToString() + "',";
                    queryString += "'" + user.mode1.ToString() + "',";
                    queryString += "?,";
                    queryString += "'" + user.nbreJours.ToString() + "',";
                    queryString += "'" + user.nbreJours1.ToString() + "',";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "'" + user.logoID.ToString() + "',";
                    queryString += "?,";
                    queryString += "'" + user.calendarNum.ToString() + "',";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "'" + user.Flags1.ToString() + "',";
                    queryString += "'" + user.Flags2.ToString() + "',";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?);";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    // The ? markers are positional, so these Add calls must follow the marker
                    // order in VALUES: filename, Description, url, user, password, logo, TVTKeyID,
                    // TVTKeyRoomListG, then Param1 to Param5. Adding or moving a column means
                    // changing both places together.
                    command.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = user.filename;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = user.Description;
                    command.Parameters.Add("@url", SqlDbType.NVarChar, 255).Value = user.url;
                    command.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user.user;
                    command.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value = user.password;
                    command.Parameters.Add("@logo", SqlDbType.NVarChar, 255).Value = user.logo;
                    command.Parameters.Add("@TVTKeyID", SqlDbType.NVarChar, 255).Value = user.TVTKeyID;
                    command.Parameters.Add("@TVTKeyRoomListG", SqlDbType.NVarChar, 255).Value = user.TVTKeyRoomListG;
                    command.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    command.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    command.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    command.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    command.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;


                    command.Connection = SourceConnection;
                    // Runs the INSERT. If it throws, the identity read, retour and the building
                    // step are all skipped.
                    command.ExecuteNonQuery();

                    // The same command is reused on the same open connection, so @@Identity
                    // returns the key created by the INSERT that just ran.
                    queryString = "Select @@Identity";
                    command.CommandText = queryString;

                    // ExecuteScalar returns the identity as an object, and Convert.ToInt32 turns
                    // it into the int key stored on the element.
                    user.idBElt = Convert.ToInt32(command.ExecuteScalar());

                    command.Dispose();

                    retour = true;

                }

            }
            catch (Exception e)
            {
                // The exception is swallowed here. The caller learns of the failure only through
                // this.error, and retour stays false, so no buildings are added.
                this.error = e.Message;
            }
            finally
            {

                // Runs on success and on failure, closing an open connection before disposing it.
                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                // Example: a Start of 1000 and a later masked count of 1250 give an elapsed time
                // of 250 ms.
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + elapsed.ToString() + "ms");
            }


            // if dashboard is OK, prepare by adding floor
            if (retour && user.Batiments != null && user.Batiments.Count > 0) this.BatimentAddAllCE(user);


        }



        #endregion

        #region "TVTLicenceCE"

        /// <summary>
        /// Returns every Licences row whose level equals the argument, as one TVTLicenceItem per
        /// row. On error it returns the items built before the failure, which may be an empty list.
        /// </summary>
        public List<TVTLicenceItem> getTVTLicenceItemListCE(int dashboard)
        {

            List<TVTLicenceItem> result = new List<TVTLicenceItem>();

            SqlCeConnection con = null;

            // Unlike the write methods, this always takes the start tick, although it is used only
            // when tracing is on.
            int Start = System.Environment.TickCount & Int32.MaxValue;


            TVT.AjouteDebug("getTVTLicenceItemListCE:" + dashboard.ToString());


            // SELECT * FROM Licences WHERE ((Licences.level)=<level>);
            try
            {
                // Reads go through myConnectionStringRead, not the connection string the write
                // methods use.
                con = new SqlCeConnection(myConnectionStringRead);

                if (con != null)
                {

                    con.Open();

                    // The level is an int, so writing it inline gives a plain numeric comparison;
                    // for example, level 3 produces WHERE ((Licences.level)=3).
                    string queryString = "SELECT * FROM Licences WHERE ((Licences.level)=" + dashboard.ToString() + ");";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    command.Connection = con;

                    // exécute la requête
                    SqlCeDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // extract fields
                        TVTLicenceItem item = new TVTLicenceItem();

                        // Columns are read by position, which assumes SELECT * returns compteur,
                        // level, name, Param1, Param2 and Param3 in that order. A NULL column
                        // leaves the item's field at its default value.
                        if (!reader.IsDBNull(0)) item.compteur = reader.GetInt32(0);
                        if (!reader.IsDBNull(1)) item.level = reader.GetInt32(1);
                        if (!reader.IsDBNull(2)) item.name = reader.GetString(2);
                        if (!reader.IsDBNull(3)) item.Param1 = reader.GetString(3);
                        if (!reader.IsDBNull(4)) item.Param2 = reader.GetString(4);
                        if (!reader.IsDBNull(5)) item.Param3 = reader.GetString(5);


                        // Called once per row, only after all six fields are filled, so it sees
                        // the whole row.
                        item.putArgument();

                        // result is created before the try, so items added before an exception are
                        // still returned.
                        result.Add(item);


                    }
                    // The reader is closed here, before the finally block closes the connection it
                    // depends on.
                    reader.Close();
                    reader.Dispose();
                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("getTVTLicenceList: error:" + this.error);
            }
            finally
            {

                if (con != null)
                {
                    if (con.State == ConnectionState.Open) con.Close();
                    con.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("getTVTLicenceList: duration of SQL: " + elapsed.ToString() + "ms");
            }


            return result;

        }

        /// <summary>
        /// Overwrites name and Param1 to Param3 in the Licences row whose Compteur equals
        /// user.compteur. level is not changed, and if no row matches, nothing is updated and no
        /// error is raised.
        /// </summary>
        public void TVTLicenceItemsUpdateCE(TVTLicenceItem user)
        {

            SqlCeConnection SourceConnection = null;

            int Start = 0;

            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();

                    // UPDATE Licences SET Licences.[name]=<name>,Licences.[Param1]=<Param1>,Licences.[Param2]=<Param2>,Licences.[Param3]=<Param3> WHERE ((Licences.Compteur)=<LicenceItem compteur >);
                    string queryString = "UPDATE Licences SET Licences.[name]=?";

                    queryString += ",Licences.[Param1]=?";
                    queryString += ",Licences.[Param2]=?";
                    queryString += ",Licences.[Param3]=?";

                    // compteur is an int written directly into the text; only the text columns go
                    // through ? markers.
                    queryString += " WHERE ((Licences.Compteur)=" + user.compteur.ToString() + ");";

                    // The logged text shows the ? markers, not the values bound to them.
                    TVT.AjouteDebug("TVTLicenceItemUpdate:" + queryString);

                    SqlCeCommand command = new SqlCeCommand(queryString);

                    // The order must match the four ? markers: name, then Param1, Param2 and
                    // Param3.
                    command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    command.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    command.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    command.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;

                    command.Connection = SourceConnection;
                    command.ExecuteNonQuery();

                    command.Dispose();
                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("TVTLicenceUpdate: error:" + this.error);
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceUpdate: duration of SQL: " + elapsed.ToString() + "ms");
            }



        }

        /// <summary>
        /// Saves a licence's item list over one connection. Items in ldi with compteur 0 are
        /// inserted and get their new key, other ldi items are updated by compteur, and then the
        /// items in ldiD are deleted. Returns true only if at least one insert finished; updates
        /// and deletions alone leave the result false.
        /// </summary>
        public bool TVTLicenceItemsUpdateAllCE(TVTLicence dashboard)
        {

            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            // Stays false when ldi is empty or holds only items already stored, even if their
            // updates and the deletions succeed.
            bool retour = false;
            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {

                    SourceConnection.Open();
                    // add LicenceItem

                    if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            TVTLicenceItem dash = dashboard.ldi[i];
                            // compteur 0 marks an item not yet stored. After its insert it holds
                            // the generated key, so saving the same list again updates that item
                            // instead of inserting it a second time; an item with compteur 17 goes
                            // straight to the UPDATE branch.
                            if (dash.compteur == 0)
                            {
                                // not yet exist => INSERT
                                string queryString = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (";
                                queryString += "'" + dash.level.ToString() + "',";
                                queryString += "?,";
                                queryString += "?,";
                                queryString += "?,";
                                queryString += "?);";

                                SqlCeCommand command = new SqlCeCommand(queryString);
                                command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = dash.name;
                                command.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = dash.Param1;
                                command.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = dash.Param2;
                                command.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = dash.Param3;

                                command.Connection = SourceConnection;
                                command.ExecuteNonQuery();

                                queryString = "Select @@Identity";
                                command.CommandText = queryString;

                                // The identity read runs right after this item's INSERT on the
                                // same connection, before the next item's command is built.
                                dash.compteur = Convert.ToInt32(command.ExecuteScalar());

                                command.Dispose();

                                // Set for each insert, so one insert anywhere in the list is
                                // enough for a true result.
                                retour = true;
                            }
                            else
                            {

                                // exist => Update
                                // UPDATE Licences SET Licences.[name]=<name>,Licences.[Param1]=<Param1>,Licences.[Param2]=<Param2>,Licences.[Param3]=<Param3> WHERE ((Licences.Compteur)=<LicenceItem compteur >);
                                string queryString = "UPDATE Licences SET Licences.[name]=?";

                                queryString += ",Licences.[Param1]=?";
                                queryString += ",Licences.[Param2]=?";
                                queryString += ",Licences.[Param3]=?";

                                // The same UPDATE statement as in TVTLicenceItemsUpdateCE, built
                                // here so it runs on this method's already open connection.
                                queryString += " WHERE ((Licences.Compteur)=" + dash.compteur.ToString() + ");";

                                TVT.AjouteDebug("TVTLicenceItemUpdate:" + queryString);

                                SqlCeCommand command = new SqlCeCommand(queryString);

                                command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = dash.name;
                                command.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = dash.Param1;
                                command.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = dash.Param2;
                                command.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = dash.Param3;

                                command.Connection = SourceConnection;
                                command.ExecuteNonQuery();

                                command.Dispose();
                            }

                        }
                    }

                    // Deletions run only after every item in ldi has been inserted or updated,
                    // each as its own DELETE by compteur.
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldiD.Count; i++)
                        {
                            TVTLicenceItem dait = dashboard.ldiD[i];
                            // The key is written into the text as an integer, and each row removed
                            // needs a separate command.
                            string queryString = "DELETE FROM Licences WHERE (((Licences.compteur)=" + dait.compteur.ToString() + "));";

                            SqlCeCommand command = new SqlCeCommand(queryString);
                            command.Connection = SourceConnection;
                            command.ExecuteNonQuery();

                            command.Dispose();

                        }

                    }

                }

            }
            catch (Exception e)
            {
                // An exception stops the remaining items and deletions. Statements that already
                // ran stay applied, and retour keeps whatever value it had reached.
                this.error = e.Message;
                TVT.AjouteDebug("TVTLicenceItemsUpdateAllCE: error:" + this.error);
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceUpdate: duration of SQL: " + elapsed.ToString() + "ms");
            }

            return retour;


    }

        /// <summary>
        /// Removes the Licences row whose compteur equals id. An id that matches no row deletes
        /// nothing and raises no error.
        /// </summary>
        public void TVTLicenceItemDeleteCE(int id)
        {


            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();
                    // DELETE FROM Licences WHERE (((Licences.compteur)=<idf>));
                    string queryString = "DELETE FROM Licences WHERE (((Licences.compteur)=" + id.ToString() + "));";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    command.Connection = SourceConnection;
                    command.ExecuteNonQuery();

                    command.Dispose();

                }

            }
            catch (Exception e)
            {
                // Unlike the update methods, this failure is not logged; it is only stored in
                // this.error.
                this.error = e.Message;
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceDelete: duration of SQL: " + elapsed.ToString() + "ms");
            }


        }

        /// <summary>
        /// Empties the whole Licences table, whatever the level of each row.
        /// </summary>
        public void TVTLicenceItemClearCE()
        {


            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();
                    // DELETE FROM Licences;
                    string queryString = "DELETE FROM Licences;";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    command.Connection = SourceConnection;
                    // There is no WHERE clause, so the licences of every level are removed in one
                    // statement.
                    command.ExecuteNonQuery();

                    command.Dispose();

                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceItemClearCE: duration of SQL: " + elapsed.ToString() + "ms");
            }


        }

        /// <summary>
        /// Deletes every Licences row whose level equals dashboard.level. The item lists on
        /// dashboard are not read.
        /// </summary>
        public void TVTLicenceItemDeleteAllCE(TVTLicence dashboard)
        {

            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();


                    // level
                    // DELETE FROM Licences WHERE (((Licences.level)=1));
                    string queryString = "DELETE FROM Licences WHERE (((Licences.level)=" + dashboard.level.ToString() + "));";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    command.Connection = SourceConnection;
                    command.ExecuteNonQuery();

                    command.Dispose();

                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceDelete: duration of SQL: " + elapsed.ToString() + "ms");
            }



        }


        /// <summary>
        /// Inserts one Licences row from user's level, name and Param1 to Param3, and stores the
        /// generated key in user.compteur. The item's current compteur is not checked, so calling
        /// this twice for the same item creates two rows.
        /// </summary>
        public void TVTLicenceItemAddCE(TVTLicenceItem user)
        {


            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();

                    string queryString = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (";
                    // level is an int but is written as a quoted literal such as '2', the same way
                    // the booking insert writes its numeric columns.
                    queryString += "'" + user.level.ToString() + "',";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?,";
                    queryString += "?);";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    // The order must follow the four ? markers: name, Param1, Param2, Param3.
                    command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    command.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = user.Param1;
                    command.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = user.Param2;
                    command.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = user.Param3;

                    command.Connection = SourceConnection;
                    command.ExecuteNonQuery();

                    queryString = "Select @@Identity";
                    command.CommandText = queryString;

                    // If the insert or the identity read throws, this assignment is skipped and
                    // compteur keeps its old value.
                    user.compteur = Convert.ToInt32(command.ExecuteScalar());

                    command.Dispose();

                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceAdd: duration of SQL: " + elapsed.ToString() + "ms");
            }



        }

        /// <summary>
        /// Inserts every item in dashboard.ldi as a new Licences row, each with its own INSERT and
        /// identity read on one shared connection, and writes each new key into that item's
        /// compteur. No item is checked for an existing key, so items already stored get a second
        /// row instead of an update.
        /// </summary>
        public void TVTLicenceItemAddAllCE(TVTLicence dashboard)
        {

            SqlCeConnection SourceConnection = null;

            int Start = 0;
            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    // ldi is used below without a null check. A null list throws inside the try,
                    // and the failure only reaches this.error.
                    SourceConnection.Open();


                    // add licence items

                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTLicenceItem dash = dashboard.ldi[i];

                        string queryString = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (";
                        queryString += "'" + dash.level.ToString() + "',";
                        queryString += "?,";
                        queryString += "?,";
                        queryString += "?,";
                        queryString += "?);";

                        SqlCeCommand command = new SqlCeCommand(queryString);
                        command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = dash.name;
                        command.Parameters.Add("@Param1", SqlDbType.NVarChar, 255).Value = dash.Param1;
                        command.Parameters.Add("@Param2", SqlDbType.NVarChar, 255).Value = dash.Param2;
                        command.Parameters.Add("@Param3", SqlDbType.NVarChar, 255).Value = dash.Param3;

                        command.Connection = SourceConnection;
                        command.ExecuteNonQuery();

                        queryString = "Select @@Identity";
                        command.CommandText = queryString;

                        // Each item gets its key before the next item is inserted, so if a later
                        // insert fails, the earlier items keep their new keys.
                        dash.compteur = Convert.ToInt32(command.ExecuteScalar());

                        command.Dispose();


                    }

                }

            }
            catch (Exception e)
            {
                // This is not logged; callers must read this.error.
                this.error = e.Message;
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTLicenceAdd: duration of SQL: " + elapsed.ToString() + "ms");
            }

        }
        #endregion

        #region "TVTMessageItemCE"

        /// <summary>
        /// Returns the MMessageItems rows for one dashboard, newest first by dt, as one
        /// TVTMessageItem per row. On error it returns the items read before the failure.
        /// </summary>
        public List<TVTMessageItem> getTVTMessageItemListCE(int dashboard)
        {

            List<TVTMessageItem> result = new List<TVTMessageItem>();

            SqlCeConnection con = null;

            int Start = System.Environment.TickCount & Int32.MaxValue;


            TVT.AjouteDebug("getTVTMessageItemListCE:" + dashboard.ToString());


            // SELECT * FROM MMessageItems WHERE ((MMessageItems.dashboard)=<dashboard>) ORDER BY MMessageItems.dt DESC;
            try
            {
                con = new SqlCeConnection(myConnectionStringRead);

                if (con != null)
                {

                    con.Open();

                    // ORDER BY dt DESC puts the most recent message first. Rows with the same dt
                    // come back in no guaranteed order.
                    string queryString = "SELECT * FROM MMessageItems WHERE ((MMessageItems.dashboard)=" + dashboard.ToString() + ") ORDER BY MMessageItems.dt DESC;";

                    SqlCeCommand command = new SqlCeCommand(queryString);
                    command.Connection = con;

                    // exécute la requête
                    SqlCeDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // extract fields
                        TVTMessageItem item = new TVTMessageItem();

                        // Read by position, which assumes the columns are compteur, dashboard,
                        // type, mid, order, name, Param1 to Param5, then dt. Any NULL leaves that
                        // field at its default value.
                        if (!reader.IsDBNull(0)) item.compteur = reader.GetInt32(0);
                        if (!reader.IsDBNull(1)) item.dashboard = reader.GetInt32(1);
                        if (!reader.IsDBNull(2)) item.type = reader.GetInt32(2);
                        if (!reader.IsDBNull(3)) item.mid = reader.GetInt32(3);
                        if (!reader.IsDBNull(4)) item.order = reader.GetInt32(4);
                        if (!reader.IsDBNull(5)) item.name = reader.GetString(5);
                        if (!reader.IsDBNull(6)) item.Param1 = reader.GetString(6);
                        if (!reader.IsDBNull(7)) item.Param2 = reader.GetString(7);
                        if (!reader.IsDBNull(8)) item.Param3 = reader.GetString(8);
                        if (!reader.IsDBNull(9)) item.Param4 = reader.GetString(9);
                        if (!reader.IsDBNull(10)) item.Param5 = reader.GetString(10);




                        // dt is the twelfth column and is read as a DateTime; if it is NULL, the
                        // item keeps its default DateTime.
                        if (!reader.IsDBNull(11)) item.dt = reader.GetDateTime(11);


                        result.Add(item);


                    }
                    reader.Close();
                    reader.Dispose();
                }

            }
            catch (Exception e)
            {
                this.error = e.Message;
                TVT.AjouteDebug("getTVTMessageList: error:" + this.error);
            }
            finally
            {

                if (con != null)
                {
                    if (con.State == ConnectionState.Open) con.Close();
                    con.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + elapsed.ToString() + "ms");
            }


            return result;

        }

        /// <summary>
        /// Rewrites name, type, mid, order, Param1 to Param5 and dt in the MMessageItems row whose
        /// Compteur equals user.compteur. The dashboard column is not changed.
        /// </summary>
        public void TVTMessageItemsUpdateCE(TVTMessageItem user)
        {

            SqlCeConnection SourceConnection = null;

            int Start = 0;

            if (TVT.traceDuration)
            {
                Start = System.Environment.TickCount & Int32.MaxValue;
            }

            try
            {
                SourceConnection =
                    new SqlCeConnection(myConnectionString);

                if (SourceConnection != null)
                {
                    SourceConnection.Open();

                    // The time goes into the SQL text as a formatted string whose smallest unit is
                    // the minute, so a time of 14:05:37 is stored as 14:05 and the seconds are
                    // lost.
                    string dt = user.dt.ToString("yyyy-MM-dd HH:mm");

                    // UPDATE MMessageItems SET MMessageItems.[name]=<name>,MMessageItems.[type1]=<type1>,MMessageItems.[mid]=<mid>,MMessageItems.[order1]=<order1>,MMessageItems.[Param1]=<Param1>,MMessageItems.[Param2]=<Param2>,MMessageItems.[Param3]=<Param3>,MMessageItems.[Param4]=<Param4>,MMessageItems.[Param5]=<Param5>,MMessageItems.[dt]=<dt> WHERE ((MMessageItems.Compteur)=<MMessageItem compteur >);			 
                    string queryString = "UPDATE MMessageItems SET MMessageItems.[name]=?";
                    // type, mid and order are ints written as quoted literals into the type1, mid
                    // and order1 columns; only the text fields use ? markers.
                    queryString += ",MMessageItems.[type1]='" + user.type.ToString() + "'";
                    queryString += ",MMessageItems.[mid]='" + user.mid.ToString() + "'";
                    queryString += ",MMessageItems.[order1]='" + user.order.ToString() + "'";
                    queryString += ",MMessageItems.[Param1]=?";
                    queryString += ",MMessageItems.[Param2]=?";
                    queryString += ",MMessageItems.[Param3]=?";
                    queryString += ",MMessageItems.[Param4]=?";
                    queryString += ",MMessageItems.[Param5]=?";

                    // dt is written inline between quotes after the ? markers, so it takes no
                    // parameter slot.
                    queryString += ",MMessageItems.[dt]='" + dt + "'";

                    queryString += " WHERE ((MMessageItems.Compteur)=" + user.compteur.ToString() + ");";

                    TVT.AjouteDebug("TVTMessageItemUpdate:" + queryString);

                    SqlCeCommand command = new SqlCeCommand(queryString);

                    // The order must follow the six ? markers: name, then Param1 to Param5. The
                    // inline values between them take no parameters.
                    command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    command.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    command.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    command.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    command.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    command.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    command.Connection = SourceConnection;
                    command.ExecuteNonQuery();

                    command.Dispose();
                }

            }
            catch (Exception e)
            {
                // The error is also logged through AjouteDebug, and the finally block still closes
                // the connection.
                this.error = e.Message;
                TVT.AjouteDebug("TVTMessageUpdate: error:" + this.error);
            }
            finally
            {

                if (SourceConnection != null)
                {
                    if (SourceConnection.State == ConnectionState.Open) SourceConnection.Close();
                    SourceConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int elapsed = (System.Environment.TickCount & Int32.MaxValue) - Start;
                TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + elapsed.ToString() + "ms");
            }



        }

        #endregion

    }
}
