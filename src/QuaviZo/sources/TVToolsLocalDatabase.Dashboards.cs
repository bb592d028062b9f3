/*
 * Stores and loads Applications rows (held as TVTDashboard) and ApplicationItems rows (held as
 * TVTDashboardItem), choosing a backend from TVT.typeDB: 1 hands the call to the methods ending in
 * CE over SqlCeConnection, 2 to the methods ending in SQL over SqlConnection, and any other value
 * runs the inline OleDb code. Most entry points open their own connection, using
 * myConnectionStringRead for the reads and myConnectionString for the writes, and close and
 * dispose it in a finally block. The recursive delete helpers and the SQL overloads that take a
 * connection work on one their caller has already opened. The wrapping methods catch every
 * exception and store its message in the shared error field, so callers see an empty or partial
 * list, an unchanged object or a false result instead of an exception. Inserts read the new key
 * back with Select @@Identity on the same connection and write it into compteur, which the update
 * and delete paths then use as the row key.
 */
using System.Data.OleDb;
using System.Collections.Generic;

using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;

namespace QuaviZo.sources {
    // Class for accessing the database

    // This class manages the interactions between the application and the tables on the database


    public partial class TVToolsLocalDatabase {

        /// <summary>
        /// Returns the ApplicationItems rows whose dashboard column equals the argument, sorted by
        /// their order column, each copied into a new TVTDashboardItem.
        /// </summary>
        public List<TVTDashboardItem> getTVTDashboardItemList(int dashboard) {
            // The backend check comes first, so the OleDb code below runs only when typeDB is
            // neither 1 nor 2.
            if (TVT.typeDB == 1) {
                return getTVTDashboardItemListCE(dashboard);
            }
            if (TVT.typeDB == 2) {
                return getTVTDashboardItemListSQL(dashboard);
            }
            // Created before the try so that an open or read failure still returns a list: an
            // empty one, or the rows read before the failure.
            List<TVTDashboardItem> Item = new List<TVTDashboardItem>();
            OleDbConnection        myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit, so the start value stays in
            // 0..Int32.MaxValue; a raw TickCount of -100 becomes 2147483548.
            int                    tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                // Reads use the separate read connection string, while every write method in this
                // class uses myConnectionString.
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null) {
                    myConnection.Open();
                    // dashboard is an int, so its ToString output is plain digits; SELECT * means
                    // the reader ordinals below follow the table's physical column order.
                    string            sql = "SELECT * FROM ApplicationItems WHERE ((ApplicationItems.dashboard)=" + dashboard.ToString() + ") ORDER BY ApplicationItems.order;";
                    OleDbCommand      myCommand = new OleDbCommand(sql);
                    myCommand.Connection = myConnection;
                    OleDbDataReader reader = myCommand.ExecuteReader();
                    while(reader.Read()) {
                        TVTDashboardItem UI = new TVTDashboardItem();
                        // Ordinals 0 to 10 are tied to the column order of ApplicationItems; a
                        // NULL column leaves the field at whatever the new TVTDashboardItem starts
                        // with.
                        if (!reader.IsDBNull(0)) { UI.compteur = reader.GetInt32(0); }
                        if (!reader.IsDBNull(1)) { UI.dashboard = reader.GetInt32(1); }
                        if (!reader.IsDBNull(2)) { UI.type = reader.GetInt32(2); }
                        if (!reader.IsDBNull(3)) { UI.mid = reader.GetInt32(3); }
                        if (!reader.IsDBNull(4)) { UI.order = reader.GetInt32(4); }
                        if (!reader.IsDBNull(5)) { UI.name = reader.GetString(5); }
                        if (!reader.IsDBNull(6)) { UI.Param1 = reader.GetString(6); }
                        if (!reader.IsDBNull(7)) { UI.Param2 = reader.GetString(7); }
                        if (!reader.IsDBNull(8)) { UI.Param3 = reader.GetString(8); }
                        if (!reader.IsDBNull(9)) { UI.Param4 = reader.GetString(9); }
                        if (!reader.IsDBNull(10)) { UI.Param5 = reader.GetString(10); }
                        Item.Add(UI);
                    }
                    // The reader is closed here and the connection only in finally; on an
                    // exception the reader is not closed explicitly and goes away with the
                    // connection.
                    reader.Close();
                    reader.Dispose();
                }
            } catch(Exception ex) {
                // The message overwrites the shared error field and is passed to TVT.AjouteDebug;
                // the method still returns whatever was added to Item before the failure.
                error = ex.Message;
                TVT.AjouteDebug(error);
            } finally {
                // The State check means Close runs only on a connection that actually opened;
                // Dispose runs in either case.
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // The duration is only computed and reported when TVT.traceDuration is set; it covers
            // the open, the query and the close.
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
            // Return list
            return Item;
        }

        /// <summary>
        /// Writes the name, type, mid, order and the five Param strings of one item back to the
        /// ApplicationItems row whose Compteur equals user.compteur.
        /// </summary>
        public void TVTDashboardItemsUpdate(TVTDashboardItem user) {
            if (TVT.typeDB == 1) {
                TVTDashboardItemsUpdateCE(user);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardItemsUpdateSQL(user);
                return;
            }
            OleDbConnection myConnection = null;
            int tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    string sql;
                    // The text fields go through ? placeholders, while type, mid and order are
                    // written into the SQL as quoted literals built with ToString.
                    sql = "UPDATE ApplicationItems SET ApplicationItems.[name]=?";
                    sql += ",ApplicationItems.[type]='" + user.type.ToString() + "'";
                    sql += ",ApplicationItems.[mid]='" + user.mid.ToString() + "'";
                    sql += ",ApplicationItems.[order]='" + user.order.ToString() + "'";
                    sql += ",ApplicationItems.[Param1]=?";
                    sql += ",ApplicationItems.[Param2]=?";
                    sql += ",ApplicationItems.[Param3]=?";
                    sql += ",ApplicationItems.[Param4]=?";
                    sql += ",ApplicationItems.[Param5]=?";
                    // If no row has this Compteur, for example a compteur of 0 on an item never
                    // inserted, the statement changes nothing and no error is raised.
                    sql += " WHERE ((ApplicationItems.Compteur)=" + user.compteur.ToString() + ");";
                    // The full statement text is handed to TVT.AjouteDebug before it runs.
                    TVT.AjouteDebug("TVTDashboardItem:" + sql);

                    OleDbCommand updateCommand = new OleDbCommand(sql);
                    // OleDb binds ? placeholders by position, not by name, so these Add calls must
                    // stay in the same order as the placeholders: name first, then Param1 to
                    // Param5. A null string is sent as an empty string.
                    updateCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                    updateCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                    updateCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                    updateCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                    updateCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                    updateCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";
                    updateCommand.Connection = myConnection;

                    // The number of affected rows is discarded, so the caller cannot tell a missed
                    // row from a success.
                    updateCommand.ExecuteNonQuery();
                    updateCommand.Dispose();
                }
            } catch(Exception ex) {
                // Unlike the read path, a failure here only sets the error field and is not passed
                // to TVT.AjouteDebug.
                error = ex.Message;
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        // UPDATE ALL

        public bool TVTDashboardItemsUpdateAll(TVTDashboard dashboard) {

            // The dashboard row itself is saved first, before the backend check, so this one call
            // also covers the CE and SQL variants.
            TVTDashboardUpdate(dashboard);

            if (TVT.typeDB == 1) {
                return TVTDashboardItemsUpdateAllCE(dashboard);
            }
            if (TVT.typeDB == 2) {
                return TVTDashboardItemsUpdateAllSQL(dashboard);
            }
            // ret becomes true only when at least one item was inserted, so a call that only
            // updates or deletes returns false even when it succeeds.
            bool        ret = false;
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();

                    // Add all
                    if (dashboard.ldi != null) {
                        // A null or empty ldi skips the save pass; the delete pass below still
                        // runs.
                        if (dashboard.ldi.Count > 0) {

                            // All items to add

                            for (int i = 0; i < dashboard.ldi.Count; i++) {
                                TVTDashboardItem item = dashboard.ldi[i];
                                string sql;

                                // A compteur of 0 marks an item not yet in the table; any other
                                // value is taken as an existing row key.
                                if (item.compteur == 0) {
                                    // Numeric columns go in as quoted literals and the six text
                                    // columns as placeholders, in column-list order: name, Param1
                                    // to Param5.
                                    sql = "INSERT INTO ApplicationItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                                    sql += "'" + item.dashboard.ToString() + "',";
                                    sql += "'" + item.type.ToString() + "',";
                                    sql += "'" + item.mid.ToString() + "',";
                                    sql += "'" + item.order.ToString() + "',";
                                    sql += "?,";
                                    sql += "?,";
                                    sql += "?,";
                                    sql += "?,";
                                    sql += "?,";
                                    sql += "?);";
                                    TVT.AjouteDebug("TVTDashboardItemAdd:" + item.name);
                                    OleDbCommand insertCommand = new OleDbCommand(sql);
                                    // The parameter order here must match the placeholder order in
                                    // the VALUES list above, because OleDb ignores the names.
                                    insertCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = item.name ?? "";
                                    insertCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = item.Param1 ?? "";
                                    insertCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = item.Param2 ?? "";
                                    insertCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = item.Param3 ?? "";
                                    insertCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = item.Param4 ?? "";
                                    insertCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = item.Param5 ?? "";
                                    insertCommand.Connection = myConnection;

                                    // issue the insert
                                    insertCommand.ExecuteNonQuery();

                                    // retrieve the record ID
                                    sql = "Select @@Identity";
                                    // The same command and connection are reused so that
                                    // @@Identity reports the key generated by the insert just run
                                    // on this connection.
                                    insertCommand.CommandText = sql;
                                    // The new key is written into the item itself; if the insert
                                    // gave 42, a later save of the same dashboard sends this item
                                    // down the update branch with WHERE Compteur=42.
                                    item.compteur = (int)(insertCommand.ExecuteScalar());
                                    insertCommand.Dispose();
                                    // Set per inserted item; it only ever goes from false to true.
                                    ret = true;
                                } else {

                                    // Same statement shape and parameter order as
                                    // TVTDashboardItemsUpdate; the dashboard column itself is not
                                    // rewritten.
                                    sql = "UPDATE ApplicationItems SET ApplicationItems.[name]=?";
                                    sql += ",ApplicationItems.[type]='" + item.type.ToString() + "'";
                                    sql += ",ApplicationItems.[mid]='" + item.mid.ToString() + "'";
                                    sql += ",ApplicationItems.[order]='" + item.order.ToString() + "'";
                                    sql += ",ApplicationItems.[Param1]=?";
                                    sql += ",ApplicationItems.[Param2]=?";
                                    sql += ",ApplicationItems.[Param3]=?";
                                    sql += ",ApplicationItems.[Param4]=?";
                                    sql += ",ApplicationItems.[Param5]=?";
                                    sql += " WHERE ((ApplicationItems.Compteur)=" + item.compteur.ToString() + ");";
                                    TVT.AjouteDebug("TVTDashboardItem:" + sql);

                                    OleDbCommand updateCommand = new OleDbCommand(sql);
                                    updateCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = item.name ?? "";
                                    updateCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = item.Param1 ?? "";
                                    updateCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = item.Param2 ?? "";
                                    updateCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = item.Param3 ?? "";
                                    updateCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = item.Param4 ?? "";
                                    updateCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = item.Param5 ?? "";
                                    updateCommand.Connection = myConnection;

                                    updateCommand.ExecuteNonQuery();
                                    updateCommand.Dispose();
                                }
                            }

                        }

                    }
                    // Delete all
                    if (dashboard.ldiD != null) {
                        // Deletes run only after every save in ldi has been issued, on the same
                        // connection.
                        if (dashboard.ldiD.Count > 0) {
                            for (int i = 0; i < dashboard.ldiD.Count; i++) {
                                TVTDashboardItem item = dashboard.ldiD[i];
                                OleDbCommand      deleteCommand;
                                // DELETE * FROM is the Access form of the statement; each item is
                                // removed by its compteur, and a compteur of 0 matches no row.
                                string            sql = "DELETE * FROM ApplicationItems WHERE (((ApplicationItems.compteur)=" + item.compteur.ToString() + "));";
                                deleteCommand = new OleDbCommand(sql);
                                deleteCommand.Connection = myConnection;
                                deleteCommand.ExecuteNonQuery();
                                deleteCommand.Dispose();
                            }
                        }
                    }
                }
            } catch(Exception ex) {
                // No transaction wraps these statements, so anything executed before a failure
                // stays in the database while the rest is skipped.
                error = ex.Message;
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
            // ret is returned even after an exception, so true can mean some inserts succeeded
            // before a later statement failed.
            return ret;
        }

        /// <summary>
        /// Removes the single ApplicationItems row whose compteur equals id.
        /// </summary>
        public void TVTDashboardItemDelete(int id) {
            // The debug message is sent before the backend check, so it is emitted for all three
            // backends.
            TVT.AjouteDebug("TVTDashboardDelete id=" + id.ToString());
            if (TVT.typeDB == 1) {
                TVTDashboardItemDeleteCE(id);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardItemDeleteSQL(id);
                return;
            }
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    OleDbCommand deleteCommand;
                    // The id is an int, so the statement holds plain digits; an id that matches
                    // nothing deletes nothing.
                    string       sql = "DELETE * FROM ApplicationItems WHERE (((ApplicationItems.compteur)=" + id.ToString() + "));";
                    deleteCommand = new OleDbCommand(sql);
                    deleteCommand.Connection = myConnection;
                    deleteCommand.ExecuteNonQuery();
                    deleteCommand.Dispose();
                }
            } catch(Exception ex) {
                // The message is stored in error and passed to TVT.AjouteDebug under the
                // TVTDashboardDelete label.
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardDelete error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// Removes every item that belongs to the given dashboard, leaving the Applications row
        /// itself in place.
        /// </summary>
        public void TVTDashboardItemDeleteAll(TVTDashboard dashboard) {
            if (TVT.typeDB == 1) {
                TVTDashboardItemDeleteAllCE(dashboard);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardItemDeleteAllSQL(dashboard);
                return;
            }
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    OleDbCommand deleteCommand;
                    // Rows are matched on ApplicationItems.dashboard against dashboard.compteur,
                    // so a dashboard with compteur 0 deletes only items stored with dashboard 0.
                    string       sql = "DELETE * FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=" + dashboard.compteur.ToString() + "));";
                    deleteCommand = new OleDbCommand(sql);
                    deleteCommand.Connection = myConnection;
                    deleteCommand.ExecuteNonQuery();
                    deleteCommand.Dispose();
                }
            } catch(Exception ex) {
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardDelete error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts one item as a new ApplicationItems row and, on success, stores the generated key
        /// in user.compteur.
        /// </summary>
        public void TVTDashboardItemAdd(TVTDashboardItem user) {
            if (TVT.typeDB == 1) {
                TVTDashboardItemAddCE(user);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardItemAddSQL(user);
                return;
            }
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // Column order in this list sets the meaning of each value and placeholder
                    // that follows.
                    string sql = "INSERT INTO ApplicationItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    sql += "'" + user.dashboard.ToString() + "',";
                    sql += "'" + user.type.ToString() + "',";
                    sql += "'" + user.mid.ToString() + "',";
                    sql += "'" + user.order.ToString() + "',";
                    sql += "?,";
                    sql += "?,";
                    sql += "?,";
                    sql += "?,";
                    sql += "?,";
                    sql += "?);";
                    // Only the item name is passed to the debug output, not the statement.
                    TVT.AjouteDebug("TVTDashboardItemAdd:" + user.name);
                    OleDbCommand insertCommand = new OleDbCommand(sql);
                    // Parameters are added in placeholder order: name, then Param1 to Param5.
                    insertCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                    insertCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                    insertCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                    insertCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                    insertCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                    insertCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";
                    insertCommand.Connection = myConnection;
                    // issue the insert
                    insertCommand.ExecuteNonQuery();
                    // retrieve the record ID
                    sql = "Select @@Identity";
                    // Switching the command text while keeping the connection open is what lets
                    // @@Identity refer to this insert.
                    insertCommand.CommandText = sql;
                    // The (int) cast expects the scalar to come back as a boxed Int32; anything
                    // else throws and is caught below, leaving compteur unchanged.
                    user.compteur = (int)(insertCommand.ExecuteScalar());
                    insertCommand.Dispose();
                }
            } catch(Exception ex) {
                // On failure compteur keeps its previous value, normally 0, which marks the item
                // as not saved.
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardItemAdd: error: " + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardItemAdd: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts every item in dashboard.ldi as a new row, whatever its current compteur, and
        /// replaces each compteur with the generated key.
        /// </summary>
        public void TVTDashboardItemAddAll(TVTDashboard dashboard) {
            if (TVT.typeDB == 1) {
                TVTDashboardItemAddAllCE(dashboard);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardItemAddAllSQL(dashboard);
                return;
            }
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // Add all
                    for (int i = 0; i < dashboard.ldi.Count; i++) {
                        // dashboard.ldi is read without a null check, so a null list raises inside
                        // the try and only sets error.
                        TVTDashboardItem item = dashboard.ldi[i];
                        string sql = "INSERT INTO ApplicationItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                        sql += "'" + item.dashboard.ToString() + "',";
                        sql += "'" + item.type.ToString() + "',";
                        sql += "'" + item.mid.ToString() + "',";
                        sql += "'" + item.order.ToString() + "',";
                        sql += "?,";
                        sql += "?,";
                        sql += "?,";
                        sql += "?,";
                        sql += "?,";
                        sql += "?);";
                        TVT.AjouteDebug("TVTDashboardItemAdd:" + item.name);
                        OleDbCommand insertCommand = new OleDbCommand(sql);
                        insertCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = item.name ?? "";
                        insertCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = item.Param1 ?? "";
                        insertCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = item.Param2 ?? "";
                        insertCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = item.Param3 ?? "";
                        insertCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = item.Param4 ?? "";
                        insertCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = item.Param5 ?? "";
                        insertCommand.Connection = myConnection;
                        // issue the insert
                        insertCommand.ExecuteNonQuery();
                        // retrieve the record ID
                        sql = "Select @@Identity";
                        insertCommand.CommandText = sql;
                        // Overwrites any existing compteur, so calling this on items already
                        // stored creates second copies with new keys.
                        item.compteur = (int)(insertCommand.ExecuteScalar());
                        insertCommand.Dispose();
                    }
                }
            } catch(Exception ex) {
                // Items before the failing one are already inserted and carry their new keys; the
                // failing item and those after it keep their old values.
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardItemAdd: error: " + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardItemAdd: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// Returns the Applications rows of one company_ID sorted by name, creating a first row
        /// named Master Level when the company has none.
        /// </summary>
        public List<TVTDashboard> getTVTDashboardList(int company_ID) {
            if (TVT.typeDB == 1) {
                return getTVTDashboardListCE(company_ID);
            }
            if (TVT.typeDB == 2) {
                return getTVTDashboardListSQL(company_ID);
            }
            List<TVTDashboard> Item = new List<TVTDashboard>();
            OleDbConnection    myConnection = null;
            int                tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                // The read connection string is used for the whole method, including the insert of
                // the seed row below.
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null) {
                    myConnection.Open();
                    // company_ID is an int, so the statement contains plain digits.
                    string           sql = "SELECT * FROM Applications WHERE ((Applications.company_ID)=" + company_ID.ToString() + ") ORDER BY Applications.name;";
                    OleDbCommand     myCommand = new OleDbCommand(sql);
                    myCommand.Connection = myConnection;
                    OleDbDataReader reader = myCommand.ExecuteReader();
                    while(reader.Read()) {
                        TVTDashboard UI = new TVTDashboard();
                        // Ordinals follow the Applications column order: key, company_ID, name,
                        // Bdds, level, Param1 to Param5, then dirType at ordinal 10.
                        if (!reader.IsDBNull(0)) { UI.compteur = reader.GetInt32(0); }
                        if (!reader.IsDBNull(1)) { UI.company_ID = reader.GetInt32(1); }
                        if (!reader.IsDBNull(2)) { UI.name = reader.GetString(2); }
                        if (!reader.IsDBNull(3)) { UI.Bdds = reader.GetString(3); }
                        if (!reader.IsDBNull(4)) { UI.level = reader.GetInt32(4); }
                        if (!reader.IsDBNull(5)) { UI.Param1 = reader.GetString(5); }
                        if (!reader.IsDBNull(6)) { UI.Param2 = reader.GetString(6); }
                        if (!reader.IsDBNull(7)) { UI.Param3 = reader.GetString(7); }
                        if (!reader.IsDBNull(8)) { UI.Param4 = reader.GetString(8); }
                        if (!reader.IsDBNull(9)) { UI.Param5 = reader.GetString(9); }
                        if (!reader.IsDBNull(10)) { UI.dirType = reader.GetInt32(10); }
                        Item.Add(UI);
                    }
                    reader.Close();
                    reader.Dispose();

                    // An empty result seeds the company with one row, so a successful call returns
                    // at least one dashboard.
                    if (Item.Count == 0) {
                        // Add level 0
                        string       sql2 = "INSERT INTO Applications([name],[level],[dirType],[company_ID]) VALUES (";
                        // Only the name uses a placeholder; level 0, dirType 1 and the company id
                        // are written as literals in column-list order.
                        sql2 += "?,";
                        sql2 += "'0',";
                        sql2 += "'1',";
                        sql2 += "'" + company_ID.ToString() + "');";
                        OleDbCommand insertCommand = new OleDbCommand(sql2);
                        // The name parameter is 50 characters long here, against 255 in the update
                        // paths; Master Level fits in either.
                        insertCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = "Master Level";
                        insertCommand.Connection = myConnection;
                        // issue the insert
                        insertCommand.ExecuteNonQuery();
                        // retrieve the record ID
                        sql2 = "Select @@Identity";
                        insertCommand.CommandText = sql2;
                        TVTDashboard UI = new TVTDashboard();
                        // The seed object is built from the values just inserted plus the key from
                        // @@Identity, without reading the row back.
                        UI.compteur      = (int)(insertCommand.ExecuteScalar());
                        UI.level         = 0;
                        UI.name          = "Master Level";
                        UI.dirType       = 1;
                        UI.company_ID    = company_ID;
                        // The list returned then holds exactly this one seeded dashboard.
                        Item.Add(UI);
                        insertCommand.Dispose();
                    }
                }
            } catch(Exception ex) {
                // If the insert or identity read fails, the list is returned empty and no seed row
                // is added to it.
                error = ex.Message;
                TVT.AjouteDebug(error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
            // Return list
            return Item;
        }

        /// <summary>
        /// Writes name, Bdds, level, dirType and the five Param strings to the Applications row
        /// whose Compteur equals user.compteur; company_ID is not touched.
        /// </summary>
        public void TVTDashboardUpdate(TVTDashboard user) {
            if (TVT.typeDB == 1) {
                TVTDashboardUpdateCE(user);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardUpdateSQL(user);
                return;
            }
            OleDbConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    string sql;
                    // name and Bdds are the first two placeholders; level and dirType follow as
                    // quoted literals.
                    sql = "UPDATE Applications SET Applications.[name]=?,Applications.[Bdds]=?";
                    sql += ",Applications.[Level]='" + user.level.ToString() + "'";
                    sql += ",Applications.[dirType]='" + user.dirType.ToString() + "'";
                    sql += ",Applications.[Param1]=?";
                    sql += ",Applications.[Param2]=?";
                    sql += ",Applications.[Param3]=?";
                    sql += ",Applications.[Param4]=?";
                    sql += ",Applications.[Param5]=?";
                    sql += " WHERE ((Applications.Compteur)=" + user.compteur.ToString() + ");";
                    // The statement text is passed to TVT.AjouteDebug before execution.
                    TVT.AjouteDebug("TVTDashboard:" + sql);

                    OleDbCommand updateCommand = new OleDbCommand(sql);
                    // Positional binding order is name, Bdds, Param1, Param2, Param3, Param4,
                    // Param5, matching the placeholders above.
                    updateCommand.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                    updateCommand.Parameters.Add("@Bdds", OleDbType.Char, 255).Value = user.Bdds ?? "";
                    updateCommand.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                    updateCommand.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                    updateCommand.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                    updateCommand.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                    updateCommand.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";
                    updateCommand.Connection = myConnection;

                    updateCommand.ExecuteNonQuery();
                    updateCommand.Dispose();
                }
            } catch(Exception ex) {
                // On the OleDb path a failure here only sets error; nothing is sent to
                // TVT.AjouteDebug.
                error = ex.Message;
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// Deletes one Applications row and its items on a connection the caller has already
        /// opened, first walking down to children when dirType is 1.
        /// </summary>
        public void TVTDashboardDelete1(ref OleDbConnection myConnection, int id, int dirType) {
            OleDbCommand deleteCommand;
            string       sql;
            // With dirType 1, rows whose level column holds this id are treated as children and
            // deleted before this row.
            if (dirType == 1) {
                List<int> ldi = new List<int>();
                // Only column 0 of each child row is used; the SELECT * result just provides it.
                sql = "SELECT * FROM Applications WHERE ((Applications.level)=" + id.ToString() + ");";
                deleteCommand = new OleDbCommand(sql);
                deleteCommand.Connection = myConnection;
                OleDbDataReader reader = deleteCommand.ExecuteReader();
                while(reader.Read()) {
                    int dashboard = 0;
                    // A NULL or 0 key is skipped, so a child row without a key is not recursed
                    // into.
                    if (!reader.IsDBNull(0)) { dashboard = reader.GetInt32(0); }
                    if (dashboard != 0) {
                        ldi.Add(dashboard);
                    }
                }
                // The reader is closed before the recursive calls because they issue further
                // commands on this same connection.
                reader.Close();
                reader.Dispose();
                // Recursion is depth first: with children 7 and 9 of id 5, and 12 under 7, the
                // order is items and row of 12, then 7, then 9, then 5.
                for (int i = 0; i < ldi.Count; i++) {
                    TVTDashboardDelete1(ref myConnection, ldi[i], dirType);
                }
            }
            // Items are removed before their dashboard row, so no ApplicationItems rows are left
            // pointing at a deleted key.
            sql = "DELETE * FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=" + id.ToString() + "));";
            deleteCommand = new OleDbCommand(sql);
            deleteCommand.Connection = myConnection;
            deleteCommand.ExecuteNonQuery();
            deleteCommand.Dispose();
            // The row itself is removed last, by its compteur; an id with no row makes both
            // deletes no-ops.
            sql = "DELETE * FROM Applications WHERE (((Applications.compteur)=" + id.ToString() + "));";
            deleteCommand = new OleDbCommand(sql);
            deleteCommand.Connection = myConnection;
            deleteCommand.ExecuteNonQuery();
            deleteCommand.Dispose();
        }

        /// <summary>
        /// Deletes a dashboard and its items, and with dirType 1 all rows below it through the
        /// level column.
        /// </summary>
        public void TVTDashboardDelete(int id, int dirType) {
            TVT.AjouteDebug("TVTDashboardDelete id=" + id.ToString());
            if (TVT.typeDB == 1) {
                TVTDashboardDeleteCE(id, dirType);
                return;
            }
            if (TVT.typeDB == 2) {
                TVTDashboardDeleteSQL(id, dirType);
                return;
            }
            OleDbConnection myConnection = null;
            int tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // The whole recursive delete shares one connection, and no transaction wraps
                    // it, so rows deleted before a failure stay deleted.
                    TVTDashboardDelete1(ref myConnection, id, dirType);
                }
            } catch(Exception ex) {
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardDelete error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// SQL Server version of the item list read, with no duration trace.
        /// </summary>
        public List<TVTDashboardItem> getTVTDashboardItemListSQL(int dashboard) {
            List<TVTDashboardItem> Item = new List<TVTDashboardItem>();
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null) {
                    myConnection.Open();
                    // On SQL Server the sort column is named order1, and the dashboard id goes in
                    // as a named parameter.
                    string sql = "SELECT * FROM ApplicationItems WHERE ((ApplicationItems.dashboard)=@dashboard) ORDER BY ApplicationItems.order1;";
                    SqlCommand myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    // Unlike OleDb, SqlCommand binds by name, so the @dashboard placeholder and
                    // this parameter name must match.
                    myCommand.Parameters.Add("@dashboard", SqlDbType.Int).Value = dashboard;
                    SqlDataReader reader = myCommand.ExecuteReader();
                    while(reader.Read()) {
                        TVTDashboardItem UI = new TVTDashboardItem();
                        // Same column ordinals as the OleDb path, so the SQL Server table must
                        // keep the same column order.
                        if (!reader.IsDBNull(0)) { UI.compteur = reader.GetInt32(0); }
                        if (!reader.IsDBNull(1)) { UI.dashboard = reader.GetInt32(1); }
                        if (!reader.IsDBNull(2)) { UI.type = reader.GetInt32(2); }
                        if (!reader.IsDBNull(3)) { UI.mid = reader.GetInt32(3); }
                        if (!reader.IsDBNull(4)) { UI.order = reader.GetInt32(4); }
                        if (!reader.IsDBNull(5)) { UI.name = reader.GetString(5); }
                        if (!reader.IsDBNull(6)) { UI.Param1 = reader.GetString(6); }
                        if (!reader.IsDBNull(7)) { UI.Param2 = reader.GetString(7); }
                        if (!reader.IsDBNull(8)) { UI.Param3 = reader.GetString(8); }
                        if (!reader.IsDBNull(9)) { UI.Param4 = reader.GetString(9); }
                        if (!reader.IsDBNull(10)) { UI.Param5 = reader.GetString(10); }
                        Item.Add(UI);
                    }
                    reader.Close();
                    reader.Dispose();
                    // The command is disposed here too, which the OleDb read path does not do.
                    myCommand.Dispose();
                }
            } catch(Exception ex) {
                error = ex.Message;
                // Errors on the SQL Server path go to AjouteDebugSQL instead of TVT.AjouteDebug.
                AjouteDebugSQL("getTVTDashboardItemListSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // An empty list can mean either no items or a failure; only the error field tells them
            // apart.
            return Item;
        }

        /// <summary>
        /// Updates one item on an already open connection owned by the caller; exceptions are not
        /// caught here and reach that caller.
        /// </summary>
        public void TVTDashboardItemsUpdateSQL(SqlConnection myConnection, TVTDashboardItem item) {
            // The SQL Server table names its type and order columns type1 and order1, unlike the
            // OleDb statements.
            string sql = "UPDATE ApplicationItems SET ApplicationItems.[name]=@name,ApplicationItems.[type1]=@type1,ApplicationItems.[mid]=@mid,ApplicationItems.[order1]=@order1,ApplicationItems.[Param1]=@Param1,ApplicationItems.[Param2]=@Param2,ApplicationItems.[Param3]=@Param3,ApplicationItems.[Param4]=@Param4,ApplicationItems.[Param5]=@Param5 WHERE ((ApplicationItems.Compteur)=@compteur);";
            SqlCommand cmd = new SqlCommand(sql);
            cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = item.name ?? "";
            cmd.Parameters.Add("@type1", SqlDbType.Int).Value = item.type;
            cmd.Parameters.Add("@mid", SqlDbType.Int).Value = item.mid;
            cmd.Parameters.Add("@order1", SqlDbType.Int).Value = item.order;
            // A size of -1 declares the parameter as nvarchar(max), so the Param strings are not
            // cut to a fixed length.
            cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = item.Param1 ?? "";
            cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = item.Param2 ?? "";
            cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = item.Param3 ?? "";
            cmd.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = item.Param4 ?? "";
            cmd.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = item.Param5 ?? "";
            cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = item.compteur;
            cmd.Connection = myConnection;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Inserts one item on the caller's open connection and writes the new key into
        /// item.compteur; exceptions reach the caller.
        /// </summary>
        public void TVTDashboardItemAddSQL(SqlConnection myConnection, TVTDashboardItem item) {
            string sql = "INSERT INTO ApplicationItems([dashboard],[type1],[mid],[order1],[name],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@dashboard,@type1,@mid,@order1,@name,@Param1,@Param2,@Param3,@Param4,@Param5);";
            SqlCommand cmd = new SqlCommand(sql);
            cmd.Parameters.Add("@dashboard", SqlDbType.Int).Value = item.dashboard;
            cmd.Parameters.Add("@type1", SqlDbType.Int).Value = item.type;
            cmd.Parameters.Add("@mid", SqlDbType.Int).Value = item.mid;
            cmd.Parameters.Add("@order1", SqlDbType.Int).Value = item.order;
            cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = item.name ?? "";
            cmd.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = item.Param1 ?? "";
            cmd.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = item.Param2 ?? "";
            cmd.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = item.Param3 ?? "";
            cmd.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = item.Param4 ?? "";
            cmd.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = item.Param5 ?? "";
            cmd.Connection = myConnection;
            cmd.ExecuteNonQuery();

            // Runs on the same connection right after the insert so @@Identity refers to that row.
            sql = "Select @@Identity";
            cmd.CommandText = sql;
            // Convert.ToInt32 is used because SQL Server returns @@IDENTITY as a numeric value
            // rather than an Int32, so a direct cast would fail.
            item.compteur = Convert.ToInt32(cmd.ExecuteScalar());
            cmd.Dispose();
        }

        /// <summary>
        /// Opens a write connection, runs the connection-taking overload, and keeps any failure in
        /// error.
        /// </summary>
        public void TVTDashboardItemsUpdateSQL(TVTDashboardItem user) {
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // Passing the open connection lets the overload be shared with the batch
                    // method below.
                    TVTDashboardItemsUpdateSQL(myConnection, user);
                }
            } catch(Exception ex) {
                error = ex.Message;
                AjouteDebugSQL("TVTDashboardItemsUpdateSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// SQL Server batch save: inserts items with compteur 0, updates the rest, then deletes
        /// those in ldiD; the dashboard row was already saved by TVTDashboardItemsUpdateAll.
        /// </summary>
        public bool TVTDashboardItemsUpdateAllSQL(TVTDashboard dashboard) {
            bool ret = false;
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    if (dashboard.ldi != null && dashboard.ldi.Count > 0) {
                        for (int i = 0; i < dashboard.ldi.Count; i++) {
                            TVTDashboardItem item = dashboard.ldi[i];
                            // Same rule as the OleDb path: 0 means insert, and the insert writes
                            // the new key back into the item.
                            if (item.compteur == 0) {
                                TVTDashboardItemAddSQL(myConnection, item);
                                ret = true;
                            } else {
                                TVTDashboardItemsUpdateSQL(myConnection, item);
                            }
                        }
                    }
                    // Deletes run only after every insert and update in ldi has been issued.
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0) {
                        for (int i = 0; i < dashboard.ldiD.Count; i++) {
                            TVTDashboardItem item = dashboard.ldiD[i];
                            // SQL Server uses DELETE FROM without the star that the Access
                            // statements carry.
                            string sql = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.compteur)=@id));";
                            SqlCommand deleteCommand = new SqlCommand(sql);
                            deleteCommand.Connection = myConnection;
                            deleteCommand.Parameters.Add("@id", SqlDbType.Int).Value = item.compteur;
                            deleteCommand.ExecuteNonQuery();
                            deleteCommand.Dispose();
                        }
                    }
                }
            } catch(Exception ex) {
                error = ex.Message;
                AjouteDebugSQL("TVTDashboardItemsUpdateAllSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // As in the OleDb path, true means at least one insert ran, even if a later statement
            // failed.
            return ret;
        }

        /// <summary>
        /// Deletes one ApplicationItems row by compteur on its own SQL Server connection.
        /// </summary>
        public void TVTDashboardItemDeleteSQL(int id) {
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // The key is passed as the @id parameter; an id matching no row deletes
                    // nothing.
                    string sql = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.compteur)=@id));";
                    SqlCommand deleteCommand = new SqlCommand(sql);
                    deleteCommand.Connection = myConnection;
                    deleteCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    deleteCommand.ExecuteNonQuery();
                    deleteCommand.Dispose();
                }
            } catch(Exception ex) {
                error = ex.Message;
                AjouteDebugSQL("TVTDashboardItemDeleteSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes all items of one dashboard on SQL Server, leaving the Applications row.
        /// </summary>
        public void TVTDashboardItemDeleteAllSQL(TVTDashboard dashboard) {
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    string sql = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=@dashboard));";
                    SqlCommand deleteCommand = new SqlCommand(sql);
                    deleteCommand.Connection = myConnection;
                    // The items are matched against dashboard.compteur, the key of the
                    // Applications row.
                    deleteCommand.Parameters.Add("@dashboard", SqlDbType.Int).Value = dashboard.compteur;
                    deleteCommand.ExecuteNonQuery();
                    deleteCommand.Dispose();
                }
            } catch(Exception ex) {
                error = ex.Message;
                AjouteDebugSQL("TVTDashboardItemDeleteAllSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens a write connection and inserts one item through the connection-taking overload,
        /// leaving the new key in user.compteur on success.
        /// </summary>
        public void TVTDashboardItemAddSQL(TVTDashboardItem user) {
            SqlConnection myConnection = null;
            try {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    TVTDashboardItemAddSQL(myConnection, user);
                }
            } catch(Exception ex) {
                error = ex.Message;
                AjouteDebugSQL("TVTDashboardItemAddSQL error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// SQL Server CE version of the dashboard list read, with the same seeding of a Master
        /// Level row when the company has none.
        /// </summary>
        public List<TVTDashboard> getTVTDashboardListCE(int company_ID) {
            List<TVTDashboard> Item = new List<TVTDashboard>();
            SqlCeConnection    myConnection = null;
            int                tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null) {
                    myConnection.Open();
                    // company_ID is an int, so the statement holds plain digits.
                    string           sql = "SELECT * FROM Applications WHERE ((Applications.company_ID)=" + company_ID.ToString() + ") ORDER BY Applications.name;";
                    SqlCeCommand     myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader reader = myCommand.ExecuteReader();
                    while(reader.Read()) {
                        TVTDashboard UI = new TVTDashboard();
                        // Same ordinal layout as the OleDb read: dirType is read from ordinal 10.
                        if (!reader.IsDBNull(0)) { UI.compteur = reader.GetInt32(0); }
                        if (!reader.IsDBNull(1)) { UI.company_ID = reader.GetInt32(1); }
                        if (!reader.IsDBNull(2)) { UI.name = reader.GetString(2); }
                        if (!reader.IsDBNull(3)) { UI.Bdds = reader.GetString(3); }
                        if (!reader.IsDBNull(4)) { UI.level = reader.GetInt32(4); }
                        if (!reader.IsDBNull(5)) { UI.Param1 = reader.GetString(5); }
                        if (!reader.IsDBNull(6)) { UI.Param2 = reader.GetString(6); }
                        if (!reader.IsDBNull(7)) { UI.Param3 = reader.GetString(7); }
                        if (!reader.IsDBNull(8)) { UI.Param4 = reader.GetString(8); }
                        if (!reader.IsDBNull(9)) { UI.Param5 = reader.GetString(9); }
                        if (!reader.IsDBNull(10)) { UI.dirType = reader.GetInt32(10); }
                        Item.Add(UI);
                    }
                    reader.Close();
                    reader.Dispose();

                    // For the seed insert the read connection is closed and disposed, and a new
                    // one is opened with the write connection string.
                    if (Item.Count == 0) {
                        if (myConnection.State == System.Data.ConnectionState.Open) {
                            myConnection.Close();
                        }
                        myConnection.Dispose();

                        // myConnection now refers to the write connection, so the finally block
                        // below closes this one and not the read connection.
                        myConnection = new SqlCeConnection(myConnectionString);
                        if (myConnection != null) {
                            myConnection.Open();
                            // Add level 0
                            string       sql2 = "INSERT INTO Applications([name],[level],[dirType],[company_ID]) VALUES (";
                            // The name is the one placeholder; level 0, dirType 1 and company_ID
                            // are literals.
                            sql2 += "?,";
                            sql2 += "'0',";
                            sql2 += "'1',";
                            sql2 += "'" + company_ID.ToString() + "');";
                            SqlCeCommand insertCommand = new SqlCeCommand(sql2);
                            // The parameter is added in the position of the single ? placeholder.
                            insertCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "Master Level";
                            insertCommand.Connection = myConnection;
                            insertCommand.ExecuteNonQuery();
                            sql2 = "Select @@Identity";
                            insertCommand.CommandText = sql2;
                            TVTDashboard UI = new TVTDashboard();
                            // Convert.ToInt32 turns the @@Identity scalar into the key without
                            // relying on its boxed type.
                            UI.compteur      = Convert.ToInt32(insertCommand.ExecuteScalar());
                            UI.level         = 0;
                            UI.name          = "Master Level";
                            UI.dirType       = 1;
                            UI.company_ID    = company_ID;
                            Item.Add(UI);
                            insertCommand.Dispose();
                        }
                    }
                }
            } catch(Exception ex) {
                error = ex.Message;
                TVT.AjouteDebug("getTVTDashboardListCE error=" + error);
            } finally {
                // Whichever connection myConnection last pointed to is closed here, the read one
                // or the reopened write one.
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
            return Item;
        }

        /// <summary>
        /// SQL Server CE version of the dashboard row update, with the same statement shape and
        /// placeholder order as the OleDb version.
        /// </summary>
        public void TVTDashboardUpdateCE(TVTDashboard user) {
            SqlCeConnection myConnection = null;
            int             tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    string sql;
                    // name and Bdds come first among the placeholders; level and dirType are
                    // written as quoted literals.
                    sql = "UPDATE Applications SET Applications.[name]=?,Applications.[Bdds]=?";
                    sql += ",Applications.[Level]='" + user.level.ToString() + "'";
                    sql += ",Applications.[dirType]='" + user.dirType.ToString() + "'";
                    sql += ",Applications.[Param1]=?";
                    sql += ",Applications.[Param2]=?";
                    sql += ",Applications.[Param3]=?";
                    sql += ",Applications.[Param4]=?";
                    sql += ",Applications.[Param5]=?";
                    sql += " WHERE ((Applications.Compteur)=" + user.compteur.ToString() + ");";
                    TVT.AjouteDebug("TVTDashboard:" + sql);

                    SqlCeCommand updateCommand = new SqlCeCommand(sql);
                    // Parameters are added in placeholder order: name, Bdds, then Param1 to
                    // Param5, each limited to 4000 characters.
                    updateCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    updateCommand.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds ?? "";
                    updateCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1 ?? "";
                    updateCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2 ?? "";
                    updateCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3 ?? "";
                    updateCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4 ?? "";
                    updateCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5 ?? "";
                    updateCommand.Connection = myConnection;

                    updateCommand.ExecuteNonQuery();
                    updateCommand.Dispose();
                }
            } catch(Exception ex) {
                error = ex.Message;
                // On the CE path a failure is both stored in error and passed to TVT.AjouteDebug.
                TVT.AjouteDebug("TVTDashboardUpdateCE error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

        /// <summary>
        /// SQL Server CE version of the recursive delete, sharing the caller's open connection
        /// across every level of recursion.
        /// </summary>
        public void TVTDashboardDelete1CE(ref SqlCeConnection myConnection, int id, int dirType) {
            SqlCeCommand deleteCommand;
            string       sql;
            if (dirType == 1) {
                List<int> ldi = new List<int>();
                sql = "SELECT * FROM Applications WHERE ((Applications.level)=" + id.ToString() + ");";
                deleteCommand = new SqlCeCommand(sql);
                deleteCommand.Connection = myConnection;
                SqlCeDataReader reader = deleteCommand.ExecuteReader();
                while(reader.Read()) {
                    int dashboard = 0;
                    // A NULL or 0 key in column 0 is skipped and not recursed into.
                    if (!reader.IsDBNull(0)) { dashboard = reader.GetInt32(0); }
                    if (dashboard != 0) {
                        ldi.Add(dashboard);
                    }
                }
                reader.Close();
                reader.Dispose();
                // The select command is disposed before the recursion so only the reader's
                // results, held in ldi, are carried forward.
                deleteCommand.Dispose();
                for (int i = 0; i < ldi.Count; i++) {
                    // Children are fully deleted, with their own subtrees, before this row's items
                    // and row are removed.
                    TVTDashboardDelete1CE(ref myConnection, ldi[i], dirType);
                }
            }
            // Items go before the row so that no item is left referring to a deleted dashboard
            // key.
            sql = "DELETE FROM ApplicationItems WHERE (((ApplicationItems.dashboard)=" + id.ToString() + "));";
            deleteCommand = new SqlCeCommand(sql);
            deleteCommand.Connection = myConnection;
            deleteCommand.ExecuteNonQuery();
            deleteCommand.Dispose();
            sql = "DELETE FROM Applications WHERE (((Applications.compteur)=" + id.ToString() + "));";
            deleteCommand = new SqlCeCommand(sql);
            deleteCommand.Connection = myConnection;
            deleteCommand.ExecuteNonQuery();
            deleteCommand.Dispose();
        }

        /// <summary>
        /// Opens a write connection, runs the recursive CE delete, and reports the failure message
        /// and, when enabled, the duration.
        /// </summary>
        public void TVTDashboardDeleteCE(int id, int dirType) {
            SqlCeConnection myConnection = null;
            int tickCountStart = System.Environment.TickCount & Int32.MaxValue;
            try {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null) {
                    myConnection.Open();
                    // One connection serves the whole tree; deletes done before a failure are not
                    // rolled back.
                    TVTDashboardDelete1CE(ref myConnection, id, dirType);
                }
            } catch(Exception ex) {
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardDeleteCE error=" + error);
            } finally {
                if (myConnection != null) {
                    if (myConnection.State == System.Data.ConnectionState.Open) {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // The reported duration covers the open, every recursive statement and the close.
            if (TVT.traceDuration) {
                int tickCountEnd = System.Environment.TickCount & Int32.MaxValue;
                TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + (tickCountEnd - tickCountStart).ToString() + "ms");
            }
        }

    }
}
