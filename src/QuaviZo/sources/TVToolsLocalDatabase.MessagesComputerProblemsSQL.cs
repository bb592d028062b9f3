/*
 * Persistence for messages, their items and computer problems, kept in the SQL Server tables
 * MMessages, MMessageItems and ComputersProblems. Most methods open their own SqlConnection: the
 * read connection string for queries and the write one for changes. Each runs parameterised
 * commands and, on any exception, stores the message in the shared error field (sometimes also
 * logging it through AjouteDebugSQL) instead of throwing; a finally block then closes and disposes
 * the connection. A compteur of 0 marks an object that has never been saved; after an INSERT,
 * @@Identity is read on the same connection and written back into compteur. Item rows point at
 * their message through the dashboard column. When deleting, messages whose level holds another
 * message's compteur are treated as that message's children and are removed recursively.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Web.UI;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Overwrites the editable columns of the single MMessageItems row chosen by user.compteur.
        /// The dashboard column is not in the SET list, so an item cannot be moved to another
        /// message this way. A compteur that matches no row changes nothing and records no error.
        /// </summary>
        public void TVTMessageItemsUpdateSQL(TVTMessageItem user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "UPDATE MMessageItems SET MMessageItems.[name]=@name,MMessageItems.[type1]=@type1,MMessageItems.[mid]=@mid,MMessageItems.[order1]=@order1,MMessageItems.[Param1]=@Param1,MMessageItems.[Param2]=@Param2,MMessageItems.[Param3]=@Param3,MMessageItems.[Param4]=@Param4,MMessageItems.[Param5]=@Param5,MMessageItems.[dt]=@maDate WHERE ((MMessageItems.Compteur)=@compteur);";
                    // Only the statement text with its @ placeholders is logged, not the bound
                    // values.
                    AjouteDebugSQL("TVTMessageItemUpdate:" + req);
                    SqlCommand Command = new SqlCommand(req);
                    // Null strings are sent as empty strings, so these columns get "" rather than
                    // NULL. A size of -1 on the Param parameters declares nvarchar(max).
                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                    Command.Parameters.Add("@type1", SqlDbType.Int).Value = user.type;
                    Command.Parameters.Add("@mid", SqlDbType.Int).Value = user.mid;
                    Command.Parameters.Add("@order1", SqlDbType.Int).Value = user.order;
                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                    // A dt below the SQL datetime range, such as default(DateTime), makes the
                    // command throw, and the catch then records it in error.
                    Command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                    Command.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                    Command.Connection = myConnection;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed: callers learn of the failure only by reading error.
                // No method here clears error on success, so it keeps the most recent failure
                // message.
                error = e.Message;
                AjouteDebugSQL("TVTMessageUpdate: error:" + error);
            }
            finally
            {
                // Runs on both success and failure, so the connection is released even when Open
                // or the command threw.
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
        /// Saves one message's item edits on a single connection. Items in ldi with compteur 0 are
        /// inserted and receive their new identity; other items in ldi are updated in place. After
        /// that, every item in ldiD is deleted by compteur. The result is true only if at least one
        /// insert ran: updates and deletes alone return false, and so does an exception raised
        /// before the first insert.
        /// </summary>
        public bool TVTMessageItemsUpdateAllSQL(TVTMessage dashboard)
        {
            SqlConnection myConnection = null;
            bool udpdated = false;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Either list may be null. Those lists are skipped, and the other list is
                    // still processed.
                    if (dashboard.ldi != null)
                    {
                        if (dashboard.ldi.Count > 0)
                        {
                            for (int i = 0; i < dashboard.ldi.Count; i++)
                            {
                                TVTMessageItem user = dashboard.ldi[i];
                                // Example: ldi holds items with compteur 0 and 57. The first is
                                // INSERTed and its compteur becomes the new identity; the second
                                // UPDATEs row 57.
                                if (user.compteur == 0)
                                {
                                    string req = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (@dashboard,@type,@mid,@order,@name,@Param1,@Param2,@Param3,@Param4,@Param5,@maDate);";
                                    SqlCommand Command = new SqlCommand(req);
                                    // The dashboard column comes from the item's own dashboard
                                    // field, not from the message's compteur, so the caller must
                                    // have set it on each new item.
                                    Command.Parameters.Add("@dashboard", SqlDbType.Int).Value = user.dashboard;
                                    Command.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                                    Command.Parameters.Add("@mid", SqlDbType.Int).Value = user.mid;
                                    Command.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                                    Command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                                    Command.Connection = myConnection;
                                    Command.ExecuteNonQuery();
                                    // @@Identity is scoped to the session, so it must run on the
                                    // same open connection right after the INSERT. Reusing Command
                                    // keeps that connection.
                                    req = @"Select @@Identity";
                                    Command.CommandText = req;
                                    // @@Identity comes back as a numeric value, hence the
                                    // Convert.ToInt32. Writing it into the item lets a later save
                                    // take the UPDATE branch instead of inserting again.
                                    user.compteur = Convert.ToInt32(Command.ExecuteScalar());
                                    Command.Dispose();
                                    // Only the insert branch sets the flag. An exception later in
                                    // the loop still leaves it true, because earlier inserts have
                                    // already taken effect.
                                    udpdated = true;
                                }
                                else
                                {
                                    string req = "UPDATE MMessageItems SET MMessageItems.[name]=@name,MMessageItems.[type1]=@type,MMessageItems.[mid]=@mid,MMessageItems.[order1]=@order,MMessageItems.[Param1]=@Param1,MMessageItems.[Param2]=@Param2,MMessageItems.[Param3]=@Param3,MMessageItems.[Param4]=@Param4,MMessageItems.[Param5]=@Param5,MMessageItems.[dt]=@maDate WHERE ((MMessageItems.Compteur)=@compteur);";
                                    // Only the update branch logs its statement.
                                    AjouteDebugSQL("TVTMessageItemUpdate:" + req);
                                    SqlCommand Command = new SqlCommand(req);
                                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                                    Command.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                                    Command.Parameters.Add("@mid", SqlDbType.Int).Value = user.mid;
                                    Command.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                                    Command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                                    Command.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                                    Command.Connection = myConnection;
                                    Command.ExecuteNonQuery();
                                    Command.Dispose();
                                }
                            }
                        }
                    }
                    // Deletions run after all inserts and updates, each one matched on compteur
                    // alone.
                    if (dashboard.ldiD != null)
                    {
                        if (dashboard.ldiD.Count > 0)
                        {
                            for (int i = 0; i < dashboard.ldiD.Count; i++)
                            {
                                TVTMessageItem user = dashboard.ldiD[i];
                                string req = "DELETE FROM MMessageItems WHERE (((MMessageItems.compteur)=@compteur));";
                                SqlCommand Command = new SqlCommand(req);
                                Command.Connection = myConnection;
                                Command.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                                Command.ExecuteNonQuery();
                                Command.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TVTMessageItemsUpdateAllCE: error:" + error);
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
            // Returned after the finally block has released the connection, whether or not an
            // exception occurred.
            return udpdated;
        }

        /// <summary>
        /// Deletes one item by compteur. A missing id is a no-op, and failures are recorded in
        /// error without being logged.
        /// </summary>
        public void TVTMessageItemDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "DELETE FROM MMessageItems WHERE (((MMessageItems.compteur)=@id));";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Connection = myConnection;
                    Command.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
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
        /// Removes every row of MMessageItems, for all messages and all companies.
        /// </summary>
        public void TVTMessageItemClearSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "DELETE FROM MMessageItems;";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Connection = myConnection;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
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
        /// Removes all items whose dashboard column equals this message's compteur. The MMessages
        /// row itself and the in-memory ldi list are left untouched.
        /// </summary>
        public void TVTMessageItemDeleteAllSQL(TVTMessage dashboard)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "DELETE FROM MMessageItems WHERE (((MMessageItems.dashboard)=@compteur));";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Connection = myConnection;
                    Command.Parameters.Add("@compteur", SqlDbType.Int).Value = dashboard.compteur;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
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
        /// Inserts one item and writes its new identity into user.compteur, so later update calls
        /// target the right row. If anything fails, compteur keeps its previous value.
        /// </summary>
        public void TVTMessageItemAddSQL(TVTMessageItem user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (@dashboard,@type,@mid,@order,@name,@Param1,@Param2,@Param3,@Param4,@Param5,@maDate);";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Parameters.Add("@dashboard", SqlDbType.Int).Value = user.dashboard;
                    Command.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                    Command.Parameters.Add("@mid", SqlDbType.Int).Value = user.mid;
                    Command.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                    Command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                    Command.Connection = myConnection;
                    Command.ExecuteNonQuery();
                    req = @"Select @@Identity";
                    Command.CommandText = req;
                    user.compteur = Convert.ToInt32(Command.ExecuteScalar());
                    Command.Dispose();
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
        /// Inserts every item in ldi whatever its current compteur, overwriting each compteur with
        /// the identity just created. If ldi is null, the Count access throws and the catch records
        /// it. If an insert fails midway, the earlier items stay inserted with their new ids and
        /// the later ones keep their old compteur.
        /// </summary>
        public void TVTMessageItemAddAllSQL(TVTMessage dashboard)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    for (int i = 0; i < dashboard.ldi.Count; i++)
                    {
                        TVTMessageItem user = dashboard.ldi[i];
                        string req = "INSERT INTO MMessageItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (@dashboard,@type,@mid,@order,@name,@Param1,@Param2,@Param3,@Param4,@Param5,@maDate);";
                        SqlCommand Command = new SqlCommand(req);
                        Command.Parameters.Add("@dashboard", SqlDbType.Int).Value = user.dashboard;
                        Command.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                        Command.Parameters.Add("@mid", SqlDbType.Int).Value = user.mid;
                        Command.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                        Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                        Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                        Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                        Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                        Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                        Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                        Command.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                        Command.Connection = myConnection;
                        Command.ExecuteNonQuery();
                        req = @"Select @@Identity";
                        Command.CommandText = req;
                        user.compteur = Convert.ToInt32(Command.ExecuteScalar());
                        Command.Dispose();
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
        /// Lists a company's messages sorted by name through the read connection. If the company
        /// has none, it creates a root message "Master Level" (level 0, dirType 1) through the
        /// write connection and returns a list holding just that message. The result is empty or
        /// partial only when an exception was recorded in error.
        /// </summary>
        public List<TVTMessage> getTVTMessageListSQL(int company_ID)
        {
            List<TVTMessage> x = new List<TVTMessage>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // SELECT * is read by position below. The mapping assumes the column order
                    // compteur, company_ID, name, Bdds, level, Param1 to Param5, dirType;
                    // reordering the table's columns shifts every field.
                    string req = "SELECT * FROM MMessages WHERE ((MMessages.company_ID)=@company_ID) ORDER BY MMessages.name;";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Connection = myConnection;
                    Command.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    SqlDataReader RDR = Command.ExecuteReader();
                    while (RDR.Read())
                    {
                        TVTMessage atask = new TVTMessage();
                        // Each IsDBNull guard leaves the field at its default when the column is
                        // NULL, instead of letting the typed getter throw.
                        if (!RDR.IsDBNull(0)) atask.compteur = RDR.GetInt32(0);
                        if (!RDR.IsDBNull(1)) atask.company_ID = RDR.GetInt32(1);
                        if (!RDR.IsDBNull(2)) atask.name = RDR.GetString(2);
                        if (!RDR.IsDBNull(3)) atask.Bdds = RDR.GetString(3);
                        if (!RDR.IsDBNull(4)) atask.level = RDR.GetInt32(4);
                        if (!RDR.IsDBNull(5)) atask.Param1 = RDR.GetString(5);
                        if (!RDR.IsDBNull(6)) atask.Param2 = RDR.GetString(6);
                        if (!RDR.IsDBNull(7)) atask.Param3 = RDR.GetString(7);
                        if (!RDR.IsDBNull(8)) atask.Param4 = RDR.GetString(8);
                        if (!RDR.IsDBNull(9)) atask.Param5 = RDR.GetString(9);
                        if (!RDR.IsDBNull(10)) atask.dirType = RDR.GetInt32(10);
                        x.Add(atask);
                    }
                    RDR.Close();
                    RDR.Dispose();
                    Command.Dispose();
                    // An empty result means the company has no messages yet, so the root message
                    // is created here.
                    if (x.Count == 0)
                    {
                        // The read connection is closed and disposed before the variable is
                        // reassigned. This leaves the finally block only the new write connection
                        // to release.
                        if (myConnection.State == ConnectionState.Open)
                        {
                            myConnection.Close();
                        }
                        myConnection.Dispose();
                        // The write connection string is needed because this branch inserts.
                        myConnection = new SqlConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            req = "INSERT INTO MMessages([name],[level],[dirType],[company_ID]) VALUES (@name,@level,@dirType,@company_ID);";
                            Command = new SqlCommand(req);
                            Command.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = "Master Level";
                            Command.Parameters.Add("@level", SqlDbType.Int).Value = 0;
                            Command.Parameters.Add("@dirType", SqlDbType.Int).Value = 1;
                            Command.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                            Command.Connection = myConnection;
                            Command.ExecuteNonQuery();
                            req = @"Select @@Identity";
                            Command.CommandText = req;
                            // The returned object is built from the values just inserted rather
                            // than read back, so Bdds and the Param fields keep their defaults.
                            TVTMessage atask = new TVTMessage();
                            atask.compteur = Convert.ToInt32(Command.ExecuteScalar());
                            atask.level = 0;
                            atask.dirType = 1;
                            atask.name = "Master Level";
                            atask.company_ID = company_ID;
                            x.Add(atask);
                            Command.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("getTVTMessageListCE: error:" + error);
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
            return x;
        }

        /// <summary>
        /// Updates one MMessages row by compteur. company_ID is not in the SET list, so a message
        /// stays with its company.
        /// </summary>
        public void TVTMessageUpdateSQL(TVTMessage user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "UPDATE MMessages SET MMessages.[name]=@name,MMessages.[Bdds]=@Bdds,MMessages.[Level]=@level,MMessages.[dirType]=@dirType,MMessages.[Param1]=@Param1,MMessages.[Param2]=@Param2,MMessages.[Param3]=@Param3,MMessages.[Param4]=@Param4,MMessages.[Param5]=@Param5 WHERE ((MMessages.Compteur)=@compteur);";
                    AjouteDebugSQL("TVTMessageUpdate:" + req);
                    SqlCommand Command = new SqlCommand(req);
                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                    Command.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = (user.Bdds ?? "");
                    Command.Parameters.Add("@level", SqlDbType.Int).Value = user.level;
                    Command.Parameters.Add("@dirType", SqlDbType.Int).Value = user.dirType;
                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                    Command.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                    Command.Connection = myConnection;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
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
        /// Deletes a message and its items using an already open connection that the caller owns
        /// and releases. There is no try/catch, so any exception propagates to the caller. With
        /// dirType 1, it first removes the children depth-first: messages whose level equals id.
        /// Example: message 5 has child 8 (level 5), which has child 12 (level 8). The call for 5
        /// recurses into 8, then into 12; 12's items and row go first, then 8's, then 5's. Every
        /// child gets the same dirType passed down, whatever dirType it has stored. With any other
        /// dirType, only this message and its items are removed.
        /// </summary>
        public void TVTMessageDelete1SQL(ref SqlConnection myConnection, int id, int dirType)
        {
            string req;
            SqlCommand Command = null;
            if (dirType == 1)
            {
                List<int> arrMessages = new List<int>();
                // Only column 0, the child's compteur, is used from this SELECT *.
                req = "SELECT * FROM MMessages WHERE ((MMessages.level)=@id);";
                Command = new SqlCommand(req);
                Command.Connection = myConnection;
                Command.Parameters.Add("@id", SqlDbType.Int).Value = id;
                SqlDataReader RDR = Command.ExecuteReader();
                while (RDR.Read())
                {
                    int compteur = 0;
                    if (!RDR.IsDBNull(0)) compteur = RDR.GetInt32(0);
                    // Zero is skipped because a recursive call with id 0 would select every
                    // message whose level is 0, which is the root level created by
                    // getTVTMessageListSQL.
                    if (compteur != 0)
                        arrMessages.Add(compteur);
                }
                // The child ids are buffered and the reader is closed before recursing. The
                // recursive calls run commands on this same connection, which cannot execute while
                // a reader on it is still open.
                RDR.Close();
                RDR.Dispose();
                Command.Dispose();
                for (int i = 0; i < arrMessages.Count; i++)
                {
                    TVTMessageDelete1SQL(ref myConnection, arrMessages[i], dirType);
                }
            }
            // The items that point at this message through dashboard are removed before the
            // message row itself.
            req = "DELETE FROM MMessageItems WHERE (((MMessageItems.dashboard)=@id));";
            Command = new SqlCommand(req);
            Command.Connection = myConnection;
            Command.Parameters.Add("@id", SqlDbType.Int).Value = id;
            Command.ExecuteNonQuery();
            Command.Dispose();
            req = "DELETE FROM MMessages WHERE (((MMessages.Compteur)=@id));";
            Command = new SqlCommand(req);
            Command.Connection = myConnection;
            Command.Parameters.Add("@id", SqlDbType.Int).Value = id;
            Command.ExecuteNonQuery();
            Command.Dispose();

        }


        /// <summary>
        /// Entry point for deleting a message tree. It opens a write connection, hands it to the
        /// recursive helper and records any failure in error. The statements run without a
        /// transaction, so deletions completed before a failure remain.
        /// </summary>
        public void TVTMessageDeleteSQL(int id, int dirType)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    TVTMessageDelete1SQL(ref myConnection, id, dirType);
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
        /// Inserts a message under the given company_ID (user.company_ID is ignored) and writes the
        /// new identity into user.compteur.
        /// </summary>
        public void TVTMessageAddSQL(TVTMessage user, int company_ID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "INSERT INTO MMessages([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@company_ID,@name,@Bdds,@level,@dirType,@Param1,@Param2,@Param3,@Param4,@Param5);";
                    SqlCommand Command = new SqlCommand(req);
                    Command.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    Command.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = (user.name ?? "");
                    Command.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = (user.Bdds ?? "");
                    Command.Parameters.Add("@level", SqlDbType.Int).Value = user.level;
                    Command.Parameters.Add("@dirType", SqlDbType.Int).Value = user.dirType;
                    Command.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = (user.Param1 ?? "");
                    Command.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = (user.Param2 ?? "");
                    Command.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = (user.Param3 ?? "");
                    Command.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = (user.Param4 ?? "");
                    Command.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = (user.Param5 ?? "");
                    Command.Connection = myConnection;
                    Command.ExecuteNonQuery();
                    req = @"Select @@Identity";
                    Command.CommandText = req;
                    user.compteur = Convert.ToInt32(Command.ExecuteScalar());
                    Command.Dispose();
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
        /// Reads ComputersProblems rows through the read connection, with mode selecting the
        /// filter. Mode 1 reads by compteur; mode 2 reads all rows for one compteurEVW, newest dt
        /// first; mode 3 reads only the newest of those. Mode 4 reads up to 2000 rows for a
        /// comma-separated list of compteurEVW values passed in name. Any other mode reads the
        /// whole table, newest first.
        /// </summary>
        public List<TVTComputerProblem> getTVTComputerProblemsSQL(int id, string name, int mode)
        {
            List<TVTComputerProblem> x = new List<TVTComputerProblem>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "";
                    switch(mode)
                    {
                        case 1: req = "SELECT * FROM ComputersProblems WHERE ComputersProblems.compteur=@id;"; break;
                        case 2: req = "SELECT * FROM ComputersProblems WHERE ComputersProblems.compteurEVW=@id ORDER BY ComputersProblems.dt DESC;"; break;
                        case 3: req = "SELECT TOP 1 * FROM ComputersProblems WHERE ComputersProblems.compteurEVW=@id ORDER BY ComputersProblems.dt DESC;"; break;
                        // Example: name "12,40" is split by STRING_SPLIT into "12" and "40", which
                        // are cast to int; the query returns rows whose compteurEVW is 12 or 40,
                        // newest first, at most 2000. A non-numeric entry makes the CAST fail, and
                        // the exception lands in the catch.
                        case 4: req = "SELECT TOP 2000 * FROM ComputersProblems WHERE ComputersProblems.compteurEVW IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@name, ',')) ORDER BY ComputersProblems.dt DESC;"; break;
                        default: req = "SELECT * FROM ComputersProblems ORDER BY ComputersProblems.dt DESC;"; break;
                    }
                    SqlCommand Command = new SqlCommand(req);
                    Command.Connection = myConnection;
                    // Parameters are added only for the modes whose SQL references them. The
                    // default query takes none.
                    if ((mode==1)||(mode==2) || (mode==3))
                    {
                        Command.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (mode==4)
                    {
                        Command.Parameters.Add("@name", SqlDbType.NVarChar,-1).Value = (name??"");
                    }
                    SqlDataReader RDR = Command.ExecuteReader();
                    while (RDR.Read())
                    {
                        TVTComputerProblem atask = new TVTComputerProblem();
                        // As with MMessages, SELECT * is read by position, so this mapping depends
                        // on the table's column order.
                        if (!RDR.IsDBNull(0)) atask.compteur = RDR.GetInt32(0);
                        if (!RDR.IsDBNull(1)) atask.compteurEVW = RDR.GetInt32(1);
                        if (!RDR.IsDBNull(2)) atask.dt = RDR.GetDateTime(2);
                        if (!RDR.IsDBNull(3)) atask.type = RDR.GetInt32(3);
                        if (!RDR.IsDBNull(4)) atask.state = RDR.GetInt32(4);
                        if (!RDR.IsDBNull(5)) atask.stateDate = RDR.GetDateTime(5);
                        if (!RDR.IsDBNull(6)) atask.infos = RDR.GetString(6);
                        if (!RDR.IsDBNull(7)) atask.mails = RDR.GetString(7);
                        if (!RDR.IsDBNull(8)) atask.Param1 = RDR.GetString(8);
                        if (!RDR.IsDBNull(9)) atask.Param2 = RDR.GetString(9);
                        x.Add(atask);
                    }
                    RDR.Close();
                    RDR.Dispose();
                    Command.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                // Only the bare exception message is logged here, without a method tag.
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
            return x;
        }

        /// <summary>
        /// Dispatches on compteur: a non-zero value means the row already exists and is updated,
        /// while 0 means it has never been saved and is added. The row is chosen entirely by
        /// compteur.
        /// </summary>
        public void updateOrCreateTVTComputerProblemsSQL(TVTComputerProblem user)
        {
            if(user.compteur!=0)
            {
                TVTComputerProblemUpdateSQL(user);
            }else
            {
                TVTComputerProblemdAddSQL(user);
            }
        }
    }

}
