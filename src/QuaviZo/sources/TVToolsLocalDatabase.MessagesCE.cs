/*
 * Persists messages and their items in a local SQL Server Compact database, using the MMessages
 * table for messages and MMessageItems for items, which point at a message through their dashboard
 * column. Every method except TVTMessageDelete1CE opens its own connection, runs its statements,
 * and closes and disposes that connection in a finally block, so no connection outlives the call.
 * In those methods an exception does not reach the caller: its message is stored in the shared
 * error field, and some of them also log it through TVT.AjouteDebug. A new row's key is read back
 * with Select @@Identity and written into the object's compteur, and later updates and deletes use
 * compteur as the row key. When TVT.traceDuration is set, each of those methods logs how many
 * milliseconds its work took.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Saves the items of one message in two passes. Each entry of ldi whose compteur is 0 is
        /// inserted and gets its new key written back; every other entry updates the row with that
        /// key. Then each entry of ldiD is deleted by key. Returns true once any insert has reached
        /// its key read, even if a later statement fails, and false when nothing was inserted,
        /// which includes a run made only of updates and deletes.
        /// </summary>
        public bool TVTMessageItemsUpdateAllCE(TVTMessage dashboard)
        {
            SqlCeConnection myConnection = null;
            // TickCount is masked with Int32.MaxValue so the start stamp is never negative. The
            // end stamp is masked the same way and the difference is the elapsed time: a start of
            // 1000 and an end of 1250 log 250ms.
            int div = Environment.TickCount & Int32.MaxValue;
            bool toRetB = false;

            try
            {
                // The connection belongs to this call alone; once it exists, the finally block
                // closes it and disposes it.
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // A null or empty ldi skips straight to the deletions and leaves toRetB false.
                    if (dashboard.ldi != null)
                        if (dashboard.ldi.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            TVTMessageItem user = dashboard.ldi[i];

                            // The date is stored as text to the minute, so seconds are dropped and
                            // two saves within the same minute store the same dt.
                            string myDt = user.dt.ToString("yyyy-MM-dd HH:mm");
                            string q;
                            // A compteur of 0 marks an item with no row yet; any other value is
                            // taken as the key of an existing row.
                            if (user.compteur == 0)
                            {
                                // The numeric fields are written into the statement as quoted
                                // text, while name and the five Param strings go through the ?
                                // markers. The markers are filled in the order the parameters are
                                // added below, so that order must follow the column list: name,
                                // then Param1 to Param5.
                                q = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
                                q = q + "'" + user.dashboard.ToString() + "',";
                                q = q + "'" + user.type.ToString() + "',";
                                q = q + "'" + user.mid.ToString() + "',";
                                q = q + "'" + user.order.ToString() + "',";
                                q = q + "?,";
                                q = q + "?,";
                                q = q + "?,";
                                q = q + "?,";
                                q = q + "?,";
                                q = q + "?,";
                                q = q + "'" + myDt + "');";

                                // The parameter declarations limit name to 255 characters and each
                                // Param to 4000.
                                SqlCeCommand Commande = new SqlCeCommand(q);
                                Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                                Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                                Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                                Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                                Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                                Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                                Commande.Connection = myConnection;
                                Commande.ExecuteNonQuery();

                                // Select @@Identity runs on the same open connection right after
                                // the insert, so it returns the key that insert just generated.
                                q = "Select @@Identity";
                                Commande.CommandText = q;
                                // Writing the key back moves this item onto the UPDATE path the
                                // next time the same message is saved.
                                user.compteur = Convert.ToInt32(Commande.ExecuteScalar());
                                Commande.Dispose();
                                // Set only after both the insert and its key read have succeeded.
                                toRetB = true;
                            }
                            else
                            {
                                // Same ordering rule as the insert: the first marker is name and
                                // the next five are Param1 to Param5, matching the Add calls
                                // below.
                                q = "UPDATE MMessageItems SET MMessageItems.[name]=?";
                                q = q + ",MMessageItems.[type1]='" + user.type.ToString() + "'";
                                q = q + ",MMessageItems.[mid]='" + user.mid.ToString() + "'";
                                q = q + ",MMessageItems.[order1]='" + user.order.ToString() + "'";
                                q = q + ",MMessageItems.[Param1]=?";
                                q = q + ",MMessageItems.[Param2]=?";
                                q = q + ",MMessageItems.[Param3]=?";
                                q = q + ",MMessageItems.[Param4]=?";
                                q = q + ",MMessageItems.[Param5]=?";
                                q = q + ",MMessageItems.[dt]='" + myDt + "'";
                                // The row is chosen by compteur alone, so a key that matches no
                                // row updates nothing and raises no error.
                                q = q + " WHERE ((MMessageItems.Compteur)=" + user.compteur.ToString() + ");";
                                // The logged text shows the ? markers, not the values of name and
                                // the Params.
                                TVT.AjouteDebug("TVTMessageItemUpdate:" + q);

                                SqlCeCommand Commande = new SqlCeCommand(q);
                                Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                                Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                                Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                                Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                                Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                                Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                                Commande.Connection = myConnection;
                                Commande.ExecuteNonQuery();
                                Commande.Dispose();
                            }
                        }
                    }
                    // Deletions run after all inserts and updates, on the same connection. No
                    // transaction wraps the statements, so a failure partway leaves earlier
                    // statements applied and skips the rest.
                    if (dashboard.ldiD != null)
                        if (dashboard.ldiD.Count > 0)
                        {
                            for (int i = 0; i < dashboard.ldiD.Count; i++)
                            {
                                TVTMessageItem user = dashboard.ldiD[i];

                                string q;
                                // Only the stored row is removed, by its key; the ldiD list itself
                                // is left as it is.
                                q = "DELETE FROM MMessageItems WHERE (((MMessageItems.compteur)=" + user.compteur.ToString() + "));";

                                SqlCeCommand Commande = new SqlCeCommand(q);
                                Commande.Connection = myConnection;
                                Commande.ExecuteNonQuery();
                                Commande.Dispose();
                            }
                        }
                }
            }
            catch (Exception myerror)
            {
                // The exception is swallowed here, so callers learn of it only through the error
                // field. This method does not clear error when it succeeds.
                this.error = myerror.Message;
                TVT.AjouteDebug("TVTMessageItemsUpdateAllCE: error:" + this.error);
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

            // The timing is logged under the TVTMessageUpdate label.
            if (TVT.traceDuration)
            {
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + div2.ToString() + "ms");
            }

            return toRetB;
        }
        /// <summary>
        /// Deletes the single item row whose compteur equals id. An id with no row deletes nothing,
        /// and errors go to the error field without a log line.
        /// </summary>
        public void TVTMessageItemDeleteCE(int id)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    q = "DELETE FROM MMessageItems WHERE (((MMessageItems.compteur)=" + id.ToString() + "));";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();
                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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

            // Logged under the same TVTMessageDelete label that TVTMessageItemDeleteAllCE and
            // TVTMessageDeleteCE use.
            if (TVT.traceDuration)
            {
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + div2.ToString() + "ms");
            }
        }

        //---- mode CE
        public void TVTMessageItemClearCE()
        {
            // Empties the item table for every message at once, not for a single dashboard.
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    // With no WHERE clause, items of every message are removed; MMessages rows
                    // stay.
                    q = "DELETE FROM MMessageItems;";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();
                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageItemClearCE: duration of SQL: " + div2.ToString() + "ms");
            }
        }
        /// <summary>
        /// Removes every item whose dashboard column equals the message's compteur. Only
        /// dashboard.compteur is read; the message row and its ldi list in memory are left
        /// untouched.
        /// </summary>
        public void TVTMessageItemDeleteAllCE(TVTMessage dashboard)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    q = "DELETE FROM MMessageItems WHERE (((MMessageItems.dashboard)=" + dashboard.compteur.ToString() + "));";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();
                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + div2.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts one item whether or not its compteur is already set, then overwrites compteur
        /// with the new key. If anything fails before the key is read, compteur keeps its old value
        /// and the reason is left in error.
        /// </summary>
        public void TVTMessageItemAddCE(TVTMessageItem user)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    // Same minute-precision date text as in TVTMessageItemsUpdateAllCE.
                    string myDt = user.dt.ToString("yyyy-MM-dd HH:mm");
                    q = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
                    q = q + "'" + user.dashboard.ToString() + "',";
                    q = q + "'" + user.type.ToString() + "',";
                    q = q + "'" + user.mid.ToString() + "',";
                    q = q + "'" + user.order.ToString() + "',";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "'" + myDt + "');";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();

                    // The key read must follow the insert on this connection, before the
                    // connection closes.
                    q = "Select @@Identity";
                    Commande.CommandText = q;
                    user.compteur = Convert.ToInt32(Commande.ExecuteScalar());
                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageAdd: duration of SQL: " + div2.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts every entry of ldi as a new row without looking at compteur, and replaces each
        /// entry's compteur with the key of its new row. ldi must not be null: a null list throws
        /// inside the try, nothing is inserted, and the exception ends up in error.
        /// </summary>
        public void TVTMessageItemAddAllCE(TVTMessage dashboard)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    // Each item gets its own command. A failure stops the loop, so items before it
                    // keep their new keys and later ones keep their old compteur.
                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTMessageItem user = dashboard.ldi[i];

                        string myDt = user.dt.ToString("yyyy-MM-dd HH:mm");
                        q = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
                        q = q + "'" + user.dashboard.ToString() + "',";
                        q = q + "'" + user.type.ToString() + "',";
                        q = q + "'" + user.mid.ToString() + "',";
                        q = q + "'" + user.order.ToString() + "',";
                        q = q + "?,";
                        q = q + "?,";
                        q = q + "?,";
                        q = q + "?,";
                        q = q + "?,";
                        q = q + "?,";
                        q = q + "'" + myDt + "');";

                        SqlCeCommand Commande = new SqlCeCommand(q);
                        Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                        Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                        Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                        Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                        Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                        Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                        Commande.Connection = myConnection;
                        Commande.ExecuteNonQuery();

                        q = "Select @@Identity";
                        Commande.CommandText = q;
                        user.compteur = Convert.ToInt32(Commande.ExecuteScalar());
                        Commande.Dispose();
                    }
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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

            // Logged as TVTMessageAdd, the same label TVTMessageItemAddCE and TVTMessageAddCE use.
            if (TVT.traceDuration)
            {
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageAdd: duration of SQL: " + div2.ToString() + "ms");
            }
        }

        //---- Mode CE
        public List<TVTMessage> getTVTMessageListCE(int company_ID)
        {
            // Returns one company's messages ordered by name. When the company has none, it
            // creates a root "Master Level" message, so the caller gets at least one entry unless
            // an error occurs.
            List<TVTMessage> mesLDI = new List<TVTMessage>();
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                // The read uses myConnectionStringRead; the write connection is opened only if a
                // root row has to be created.
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;
                    // SELECT * ties the reader below to the column order of MMessages. It assumes
                    // 0 compteur, 1 company_ID, 2 name, 3 Bdds, 4 level, 5 to 9 Param1 to Param5,
                    // and 10 dirType.
                    q = "SELECT * FROM MMessages WHERE ((MMessages.company_ID)=" + company_ID.ToString() + ") ORDER BY MMessages.name;";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Connection = myConnection;
                    SqlCeDataReader dr = Commande.ExecuteReader();

                    while (dr.Read())
                    {
                        TVTMessage user = new TVTMessage();
                        // Each column is copied only when it is not NULL, so a NULL leaves the
                        // field at whatever new TVTMessage() sets.
                        if (!dr.IsDBNull(0))
                        {
                            user.compteur = dr.GetInt32(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            user.company_ID = dr.GetInt32(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            user.name = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            user.Bdds = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            user.level = dr.GetInt32(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            user.Param1 = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            user.Param2 = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            user.Param3 = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            user.Param4 = dr.GetString(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            user.Param5 = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            user.dirType = dr.GetInt32(10);
                        }

                        mesLDI.Add(user);
                    }

                    // The reader is closed before the connection is swapped below.
                    dr.Close();
                    dr.Dispose();
                    // An empty result means the company has no messages yet. The read connection
                    // is released and a write connection is opened in its place; the finally block
                    // then disposes that one.
                    if (mesLDI.Count == 0)
                    {
                        if (myConnection.State == ConnectionState.Open)
                        {
                            myConnection.Close();
                        }
                        myConnection.Dispose();

                        myConnection = new SqlCeConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // The root row gets level 0 and dirType 1. TVTMessageDelete1CE finds
                            // children by matching level against a parent's compteur, so 0 puts
                            // this row at the top, and dirType 1 makes deleting it cascade to its
                            // children.
                            q = "INSERT INTO MMessages([name],[level],[dirType],[company_ID]) VALUES (";
                            q = q + "?,";
                            q = q + "'0',";
                            q = q + "'1',";
                            q = q + "'" + company_ID.ToString() + "');";

                            Commande = new SqlCeCommand(q);
                            // The name parameter is declared with length 50 here, against 255 for
                            // name everywhere else.
                            Commande.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "Master Level";

                            Commande.Connection = myConnection;
                            Commande.ExecuteNonQuery();

                            q = "Select @@Identity";
                            Commande.CommandText = q;
                            // The returned object is filled from the values just written rather
                            // than read back from the row; Bdds and the Params stay unset.
                            TVTMessage user = new TVTMessage();
                            user.compteur = Convert.ToInt32(Commande.ExecuteScalar());
                            user.level = 0;
                            user.dirType = 1;
                            user.name = "Master Level";
                            user.company_ID = company_ID;

                            mesLDI.Add(user);
                            Commande.Dispose();
                        }
                    }
                }
            }
            catch (Exception myerror)
            {
                // On error the list holds whatever rows were read before the failure, possibly
                // none.
                this.error = myerror.Message;
                TVT.AjouteDebug("getTVTMessageListCE: error:" + this.error);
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + div2.ToString() + "ms");
            }

            return mesLDI;
        }
        /// <summary>
        /// Rewrites the stored columns of one message, chosen by compteur. company_ID is not
        /// changed, and a compteur with no row updates nothing.
        /// </summary>
        public void TVTMessageUpdateCE(TVTMessage user)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;

                    // Seven markers in this order: name, Bdds, then Param1 to Param5, matching the
                    // Add calls below. Level and dirType are written as quoted text.
                    q = "UPDATE MMessages SET MMessages.[name]=?,MMessages.[Bdds]=?";
                    q = q + ",MMessages.[Level]='" + user.level.ToString() + "'";
                    q = q + ",MMessages.[dirType]='" + user.dirType.ToString() + "'";
                    q = q + ",MMessages.[Param1]=?";
                    q = q + ",MMessages.[Param2]=?";
                    q = q + ",MMessages.[Param3]=?";
                    q = q + ",MMessages.[Param4]=?";
                    q = q + ",MMessages.[Param5]=?";
                    q = q + " WHERE ((MMessages.Compteur)=" + user.compteur.ToString() + ");";
                    // Logged before execution, with markers in place of the string values.
                    TVT.AjouteDebug("TVTMessageUpdate:" + q);

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    Commande.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds;
                    Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();

                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + div2.ToString() + "ms");
            }
        }
        /// <summary>
        /// Deletes message id and its items on a connection the caller has already opened. With
        /// dirType 1 it first deletes, depth first, every message whose level equals id, passing
        /// dirType 1 down so the whole subtree goes. Exceptions are not caught here and propagate
        /// to the caller. Example: 5 has children 8 and 9, and 8 has child 12; the order is 12,
        /// then 8, then 9, then 5, each with its items removed first.
        /// </summary>
        public void TVTMessageDelete1CE(ref SqlCeConnection myConnection, int id, int dirType)
        {
            string q;

            if (dirType == 1)
            {
                // on détruit  tous les éléments qu'il y en dessous avant 
                List<int> mesLDI = new List<int>();

                // Children are the rows whose level column equals this message's compteur.
                q = "SELECT * FROM MMessages WHERE ((MMessages.level)=" + id.ToString() + ");";

                SqlCeCommand CommandeS = new SqlCeCommand(q);
                CommandeS.Connection = myConnection;
                SqlCeDataReader drS = CommandeS.ExecuteReader();

                while (drS.Read())
                {
                    // A NULL or 0 key is skipped. Recursing with 0 would select every row whose
                    // level is 0, which are the root rows.
                    int icompteur = 0;
                    if (!drS.IsDBNull(0))
                    {
                        icompteur = drS.GetInt32(0);
                    }
                    if (icompteur != 0)
                    {
                        mesLDI.Add(icompteur);
                    }
                }
                // The keys are buffered in mesLDI and the reader is closed before recursing, so
                // the nested commands on this connection never run while the reader is open.
                drS.Close();
                drS.Dispose();

                // recursivité
                for (int i = 0; i < mesLDI.Count; i++)
                {
                    // The child is deleted with the parent's dirType, not the dirType stored in
                    // its own row.
                    TVTMessageDelete1CE(ref myConnection, mesLDI[i], dirType);
                }
            }

            // Items go before the message row, so no item is left pointing at a deleted message.
            q = "DELETE FROM MMessageItems WHERE (((MMessageItems.dashboard)=" + id.ToString() + "));";

            SqlCeCommand Commande = new SqlCeCommand(q);
            Commande.Connection = myConnection;
            Commande.ExecuteNonQuery();
            Commande.Dispose();

            q = "DELETE FROM MMessages WHERE (((MMessages.Compteur)=" + id.ToString() + "));";

            Commande = new SqlCeCommand(q);
            Commande.Connection = myConnection;
            Commande.ExecuteNonQuery();

            Commande.Dispose();
        }
        /// <summary>
        /// Opens the write connection and hands it to TVTMessageDelete1CE for the whole recursive
        /// delete. An exception at any depth stops the delete there, leaves the rows removed so far
        /// deleted, and ends up in the error field.
        /// </summary>
        public void TVTMessageDeleteCE(int id, int dirType)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Passed by ref, but the callee never reassigns it, so the finally block here
                    // still disposes the same connection.
                    TVTMessageDelete1CE(ref myConnection, id, dirType);
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + div2.ToString() + "ms");
            }
        }
        /// <summary>
        /// Inserts one message under the company_ID argument, not user.company_ID, and writes the
        /// new key into user.compteur; user.company_ID is left as it was.
        /// </summary>
        public void TVTMessageAddCE(TVTMessage user, int company_ID)
        {
            SqlCeConnection myConnection = null;
            int div = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q;

                    // Seven markers in the order name, Bdds, Param1 to Param5. Level and dirType
                    // sit between them as quoted text, so the parameter order skips those two
                    // columns.
                    q = "INSERT INTO MMessages([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    q = q + "'" + company_ID.ToString() + "',";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "'" + user.level.ToString() + "',";
                    q = q + "'" + user.dirType.ToString() + "',";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?,";
                    q = q + "?);";

                    SqlCeCommand Commande = new SqlCeCommand(q);
                    Commande.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    Commande.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds;
                    Commande.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    Commande.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    Commande.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    Commande.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    Commande.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    Commande.Connection = myConnection;
                    Commande.ExecuteNonQuery();

                    q = "Select @@Identity";
                    Commande.CommandText = q;
                    // compteur is set only when both the insert and the key read succeed; on
                    // failure it keeps its prior value.
                    user.compteur = Convert.ToInt32(Commande.ExecuteScalar());

                    Commande.Dispose();
                }
            }
            catch (Exception myerror)
            {
                this.error = myerror.Message;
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
                int div2 = (Environment.TickCount & Int32.MaxValue) - div;
                TVT.AjouteDebug("TVTMessageAdd: duration of SQL: " + div2.ToString() + "ms");
            }
        }
    }
}
