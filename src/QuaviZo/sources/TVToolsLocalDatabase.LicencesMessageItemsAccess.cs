/*
 * Stores and loads dashboard applications, licence items and message items in a local database,
 * and picks the backend on every call from TVT.typeDB: 1 goes to a CE method, 2 to an SQL method,
 * and any other value runs an OleDb path written inline. Each OleDb path opens its own connection,
 * builds SQL text with integer values pasted in and text fields bound as positional ? parameters,
 * then closes and disposes the connection in a finally block. Exceptions are caught and never
 * rethrown; the message is stored in the shared error field, so callers have to check error to
 * find out that a call failed. Inserts read the new key back with Select @@Identity on the same
 * connection and store it in the item's compteur, and the UpdateAll methods later use that value
 * to choose between INSERT (compteur 0) and UPDATE. When TVT.traceDuration is set, each OleDb path
 * logs how many milliseconds it took.
 */
using System;
using System.Data.SqlServerCe;
using System.Net.Configuration;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using QuaviZo.sources;
using Microsoft.Win32;
using System.Drawing.Imaging;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {

        //-------- TVTDashboard ---------------------------
        public void TVTDashboardAdd(TVTDashboard user, int company_ID)
        {
            // Backend dispatch: 1 delegates to the CE variant, 2 to the SQL variant, and every
            // other value falls through to the OleDb code below. A new backend value has to be
            // added to this switch in every method of the class, or it silently takes the OleDb
            // path.
            switch (TVT.typeDB)
            {
                case 1:
                    TVTDashboardAddCE(user, company_ID);
                    break;
                case 2:
                    TVTDashboardAddSQL(user, company_ID);
                    break;
                default:
                    OleDbConnection conn = null;
                    // Start tick for the duration trace. Masking with Int32.MaxValue clears the
                    // sign bit, so the value stays in 0..Int32.MaxValue even after
                    // Environment.TickCount has wrapped to negative.
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        // Writes use myConnectionString, while the list readers in this class open
                        // myConnectionStringRead.
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            // Integer fields are pasted into the text as quoted literals, and text
                            // fields become ? placeholders. For example, company_ID 12, level 3
                            // and dirType 1 produce VALUES ('12',?,?,'3','1',?,?,?,?,?);
                            string sql = "INSERT INTO Applications([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                            sql += "'" + company_ID.ToString() + "',";
                            sql += "?,"; // name
                            sql += "?,"; // Bdds
                            sql += "'" + user.level.ToString() + "',";
                            sql += "'" + user.dirType.ToString() + "',";
                            sql += "?,"; // Param1
                            sql += "?,"; // Param2
                            sql += "?,"; // Param3
                            sql += "?,"; // Param4
                            sql += "?);"; // Param5

                            TVT.AjouteDebug("TVTDashboardAdd:" + user.name);
                            OleDbCommand dcmd = new OleDbCommand(sql);
                            // OleDb binds ? placeholders by position and ignores the parameter
                            // names, so these Add calls must stay in the order name, Bdds,
                            // Param1..Param5 to match the placeholders. A null string is sent as
                            // "" and never as DBNull.
                            dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                            dcmd.Parameters.Add("@Bdds", OleDbType.Char, 255).Value = user.Bdds ?? "";
                            dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                            dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                            dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                            dcmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                            dcmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";

                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            // The same command object and open connection are reused so that
                            // @@Identity reports the key generated by the INSERT just executed.
                            // Running it after the connection closes, or on another connection,
                            // would not return this row's key.
                            sql = "Select @@Identity";
                            dcmd.CommandText = sql;
                            // The unboxing cast only works if the provider returns a boxed Int32.
                            // Any other type throws here, the catch below records it, and the row
                            // stays inserted while compteur keeps its old value.
                            user.compteur = (int)dcmd.ExecuteScalar();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is recorded only in error and the debug log. The caller gets
                        // no exception, and user.compteur is unchanged if the INSERT or the
                        // identity read failed.
                        error = ex.Message;
                        TVT.AjouteDebug("TVTDashboardAdd: error: " + error);
                    }
                    finally
                    {
                        // Runs on both success and failure, so the connection is closed and
                        // released even when Open or ExecuteNonQuery threw.
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    // Elapsed time is the masked end tick minus the masked start tick. For
                    // example, tc 5000 and an end tick of 5120 log 120ms.
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }

        /// <summary>
        /// SQL Server CE variant of the dashboard insert. It uses the same statement text and the
        /// same parameter order as the OleDb branch, with NVarChar parameters in place of OleDb
        /// Char. The generated key is stored in user.compteur, and failures are only recorded in
        /// error.
        /// </summary>
        public void TVTDashboardAddCE(TVTDashboard user, int company_ID)
        {
            SqlCeConnection conn = null;
            int tc = System.Environment.TickCount & Int32.MaxValue;
            try
            {
                conn = new SqlCeConnection(myConnectionString);
                if (conn != null)
                {
                    conn.Open();
                    string sql = "INSERT INTO Applications([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    sql += "'" + company_ID.ToString() + "',";
                    sql += "?,"; // name
                    sql += "?,"; // Bdds
                    sql += "'" + user.level.ToString() + "',";
                    sql += "'" + user.dirType.ToString() + "',";
                    sql += "?,"; // Param1
                    sql += "?,"; // Param2
                    sql += "?,"; // Param3
                    sql += "?,"; // Param4
                    sql += "?);"; // Param5

                    TVT.AjouteDebug("TVTDashboardAdd:" + user.name);
                    SqlCeCommand dcmd = new SqlCeCommand(sql);
                    // Parameters are added in the same order as the ? placeholders in the
                    // statement: name, Bdds, then Param1..Param5. Null strings become "".
                    dcmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                    dcmd.Parameters.Add("@Bdds", SqlDbType.NVarChar, 255).Value = user.Bdds ?? "";
                    dcmd.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1 ?? "";
                    dcmd.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2 ?? "";
                    dcmd.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3 ?? "";
                    dcmd.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4 ?? "";
                    dcmd.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5 ?? "";

                    dcmd.Connection = conn;
                    dcmd.ExecuteNonQuery();
                    sql = "Select @@Identity";
                    dcmd.CommandText = sql;
                    // Convert.ToInt32 accepts any numeric type the CE provider boxes for
                    // @@Identity, whereas the OleDb branch's unboxing cast requires exactly Int32.
                    user.compteur = Convert.ToInt32(dcmd.ExecuteScalar());
                    dcmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                TVT.AjouteDebug("TVTDashboardAdd: error: " + error);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                int tp = System.Environment.TickCount & Int32.MaxValue;
                tp = tp - tc;
                TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + tp.ToString() + "ms");
            }
        }

        //--------- TVTLicence ----------------------------

        public List<TVTLicenceItem> getTVTLicenceItemList(int dashboard)
        {
            // The CE path takes only the level value. The SQL path is called with two extra
            // arguments, 0 and "", that this method always passes unchanged.
            switch (TVT.typeDB)
            {
                case 1:
                    return getTVTLicenceItemListCE(dashboard);
                case 2:
                    return getTVTLicenceItemListSQL(dashboard, 0, "");
                default:
                    List<TVTLicenceItem> ldv = new List<TVTLicenceItem>();
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        // Reads open myConnectionStringRead rather than the write connection
                        // string.
                        conn = new OleDbConnection(myConnectionStringRead);
                        if (conn != null)
                        {
                            conn.Open();
                            // Selects licence rows whose level column equals the argument. The
                            // integer is concatenated directly, so dashboard 4 gives WHERE
                            // ((Licences.level)=4);
                            string sql = "SELECT * FROM Licences WHERE ((Licences.level)=" + dashboard + ");";
                            OleDbCommand dcmd = new OleDbCommand(sql);
                            dcmd.Connection = conn;
                            OleDbDataReader dreader = dcmd.ExecuteReader();
                            while (dreader.Read())
                            {
                                TVTLicenceItem dv = new TVTLicenceItem();

                                // SELECT * is read by column position, so the table's column order
                                // must be compteur, level, name, Param1, Param2, Param3. A NULL
                                // column leaves the matching field at the value the new
                                // TVTLicenceItem already holds. GetInt32 and GetString require the
                                // stored types to match exactly.
                                if (!dreader.IsDBNull(0)) dv.compteur = dreader.GetInt32(0);
                                if (!dreader.IsDBNull(1)) dv.level = dreader.GetInt32(1);
                                if (!dreader.IsDBNull(2)) dv.name = dreader.GetString(2);
                                if (!dreader.IsDBNull(3)) dv.Param1 = dreader.GetString(3);
                                if (!dreader.IsDBNull(4)) dv.Param2 = dreader.GetString(4);
                                if (!dreader.IsDBNull(5)) dv.Param3 = dreader.GetString(5);

                                ldv.Add(dv);
                            }
                            // The reader is closed and disposed before the finally closes the
                            // connection. An exception thrown mid-read skips these two calls.
                            dreader.Close();
                            dreader.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the method still returns ldv, holding whichever rows were
                        // read before the error, possibly none, so an empty list cannot be told
                        // apart from a failed read without checking error.
                        error = ex.Message;
                        TVT.AjouteDebug(error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("getTVTLicenceList: duration of SQL: " + tp.ToString() + "ms");
                    }
                    return ldv;
            }
        }

        /// <summary>
        /// Writes a licence dashboard's item lists back to the Licences table. ldi items are
        /// inserted or updated according to compteur, then ldiD items are deleted by compteur, all
        /// on one connection. Returns true only when at least one INSERT completed.
        /// </summary>
        public bool TVTLicenceItemsUpdateAll(TVTLicence dashboard)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return TVTLicenceItemsUpdateAllCE(dashboard);
                case 2:
                    return TVTLicenceItemsUpdateAllSQL(dashboard);
                default:
                    bool result = false;
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            // on ajoute ceux qui ne sont pas en base
                            if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                            {
                                // Items are processed in list order, each with its own command. No
                                // transaction is opened, so every statement is committed on its
                                // own.
                                for (int i = 0; i < dashboard.ldi.Count; i++)
                                {
                                    TVTLicenceItem user = dashboard.ldi[i];
                                    // A compteur of 0 marks an item that has not yet been stored.
                                    // Any other value is treated as an existing row key and
                                    // updated.
                                    if (user.compteur == 0)
                                    {
                                        // new entry in database
                                        string sql = "INSERT INTO Licences([level],[name],[Param1],[Param2],[Param3]) VALUES (";
                                        // Only level is pasted in, as a quoted literal; name and
                                        // Param1..Param3 follow as placeholders bound in that
                                        // order below.
                                        sql += "'" + user.level.ToString() + "',";
                                        sql += "?,"; // name
                                        sql += "?,"; // Param1
                                        sql += "?,"; // Param2
                                        sql += "?);"; // Param3

                                        TVT.AjouteDebug("TVTLicenceItemAdd:" + user.name);
                                        // The logged SQL shows only the ? placeholders, not the
                                        // bound values.
                                        TVT.AjouteDebug(sql);
                                        OleDbCommand dcmd = new OleDbCommand(sql);
                                        dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                                        dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                                        dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                                        dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";

                                        dcmd.Connection = conn;
                                        dcmd.ExecuteNonQuery();
                                        sql = "Select @@Identity";
                                        dcmd.CommandText = sql;
                                        // Writing the new key back into the item means that
                                        // calling UpdateAll again on the same list updates this
                                        // row instead of inserting a duplicate.
                                        user.compteur = (int)dcmd.ExecuteScalar();
                                        TVT.AjouteDebug("compteur=" + user.compteur.ToString());
                                        dcmd.Dispose();
                                        // Only inserts set result, so a list holding only existing
                                        // items returns false even when every UPDATE succeeded.
                                        // For example, compteur values [0, 7] give one INSERT, one
                                        // UPDATE and true; values [7, 9] give two UPDATEs and
                                        // false.
                                        result = true;
                                    }
                                    else
                                    {
                                        // data exists : update
                                        string sql = "UPDATE Licences SET Licences.[name]=?";
                                        sql += ",Licences.[Param1]=?";
                                        sql += ",Licences.[Param2]=?";
                                        sql += ",Licences.[Param3]=?";
                                        // The row is matched on Compteur. If no row has that key,
                                        // the UPDATE changes nothing and raises no error.
                                        sql += " WHERE ((Licences.Compteur)=" + user.compteur.ToString() + ");";

                                        TVT.AjouteDebug("TVTLicenceItem:" + sql);
                                        OleDbCommand dcmd = new OleDbCommand(sql);
                                        // Bound in the order of the SET clause: name, Param1,
                                        // Param2, Param3.
                                        dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                                        dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                                        dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                                        dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";

                                        dcmd.Connection = conn;
                                        dcmd.ExecuteNonQuery();
                                        dcmd.Dispose();
                                    }
                                }
                            }
                            // on efface ceux qui n'existent plus
                            if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                            {
                                // Each item in ldiD is deleted by its compteur. The list itself is
                                // left untouched, so calling again repeats the DELETEs, which then
                                // match no rows.
                                for (int i = 0; i < dashboard.ldiD.Count; i++)
                                {
                                    TVTLicenceItem user = dashboard.ldiD[i];
                                    OleDbCommand dcmd;
                                    // DELETE * FROM is the OleDb dialect's form. An item with
                                    // compteur 0 matches no stored row, so nothing is removed for
                                    // it.
                                    string sql = "DELETE * FROM Licences WHERE (((Licences.compteur)=" + user.compteur.ToString() + "));";
                                    dcmd = new OleDbCommand(sql);
                                    dcmd.Connection = conn;
                                    dcmd.ExecuteNonQuery();
                                    dcmd.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If a statement fails, the loop stops there: statements already executed
                        // stay in the database, the rest are skipped, and result keeps whatever
                        // value it had reached, so it can still be true.
                        error = ex.Message;
                        TVT.AjouteDebug("TVTLicenceItemsUpdateAll catch error= " + ex.Message);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + tp.ToString() + "ms");
                    }
                    // Returns false on an exception only if no INSERT had succeeded before it.
                    return result;
            }
        }


        //-------- MMessageItem ---------------------------

        public List<TVTMessageItem> getTVTMessageItemList(int dashboard)
        {
            // Both delegates take only the dashboard key.
            switch (TVT.typeDB)
            {
                case 1:
                    return getTVTMessageItemListCE(dashboard);
                case 2:
                    return getTVTMessageItemListSQL(dashboard);
                default:
                    List<TVTMessageItem> ldv = new List<TVTMessageItem>();
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        // The list read uses myConnectionStringRead.
                        conn = new OleDbConnection(myConnectionStringRead);
                        if (conn != null)
                        {
                            conn.Open();
                            // Rows for one dashboard, sorted by the order column descending, so
                            // the item with the highest order value comes first. The [order]
                            // column name is bracketed because ORDER is an SQL keyword.
                            string sql = "SELECT * FROM MMessageItems WHERE ((MMessageItems.dashboard)=" + dashboard + ") ORDER BY MMessageItems.[order] DESC;";
                            OleDbCommand dcmd = new OleDbCommand(sql);
                            dcmd.Connection = conn;
                            OleDbDataReader dreader = dcmd.ExecuteReader();
                            while (dreader.Read())
                            {
                                TVTMessageItem dv = new TVTMessageItem();

                                // Columns are read by position 0..11 as compteur, dashboard, type,
                                // mid, order, name, Param1..Param5, dt; changing the table's
                                // column order would shift every field. A NULL column leaves that
                                // field at its default.
                                if (!dreader.IsDBNull(0)) dv.compteur = dreader.GetInt32(0);
                                if (!dreader.IsDBNull(1)) dv.dashboard = dreader.GetInt32(1);
                                if (!dreader.IsDBNull(2)) dv.type = dreader.GetInt32(2);
                                if (!dreader.IsDBNull(3)) dv.mid = dreader.GetInt32(3);
                                if (!dreader.IsDBNull(4)) dv.order = dreader.GetInt32(4);
                                if (!dreader.IsDBNull(5)) dv.name = dreader.GetString(5);
                                if (!dreader.IsDBNull(6)) dv.Param1 = dreader.GetString(6);
                                if (!dreader.IsDBNull(7)) dv.Param2 = dreader.GetString(7);
                                if (!dreader.IsDBNull(8)) dv.Param3 = dreader.GetString(8);
                                if (!dreader.IsDBNull(9)) dv.Param4 = dreader.GetString(9);
                                if (!dreader.IsDBNull(10)) dv.Param5 = dreader.GetString(10);
                                // dt must be stored as a date/time column, because GetDateTime
                                // throws on any other type.
                                if (!dreader.IsDBNull(11)) dv.dt = dreader.GetDateTime(11);

                                ldv.Add(dv);
                            }
                            // The reader is closed before the finally closes the connection.
                            dreader.Close();
                            dreader.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in the licence reader, a failure returns the rows read so far, and
                        // error is the only sign that the read failed.
                        error = ex.Message;
                        TVT.AjouteDebug(error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + tp.ToString() + "ms");
                    }
                    return ldv;
            }
        }
        
        /// <summary>
        /// Rewrites one existing message row, matched by user.compteur, with all of the item's
        /// fields except dashboard. Nothing is inserted when no row matches.
        /// </summary>
        public void TVTMessageItemsUpdate(TVTMessageItem user)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTMessageItemsUpdateCE(user);
                    break;
                case 2:
                    TVTMessageItemsUpdateSQL(user);
                    break;
                default:
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            // The date is formatted to minute precision, so seconds and fractions
                            // are lost. For example, a time of 14:05:37 is written as 14:05 and
                            // reads back with zero seconds.
                            string dts = user.dt.ToString("yyyy-MM-dd HH:mm");
                            string sql = "UPDATE MMessageItems SET MMessageItems.[name]=?";
                            // type, mid and order are pasted in as quoted literals; for example,
                            // order 5 gives [order]='5'.
                            sql += ",MMessageItems.[type]='" + user.type.ToString() + "'";
                            sql += ",MMessageItems.[mid]='" + user.mid.ToString() + "'";
                            sql += ",MMessageItems.[order]='" + user.order.ToString() + "'";
                            sql += ",MMessageItems.[Param1]=?";
                            sql += ",MMessageItems.[Param2]=?";
                            sql += ",MMessageItems.[Param3]=?";
                            sql += ",MMessageItems.[Param4]=?";
                            sql += ",MMessageItems.[Param5]=?";
                            // The date is written inline between # delimiters rather than as a
                            // parameter, so it takes no ? slot.
                            sql += ",MMessageItems.[dt]=#" + dts + "#";
                            sql += " WHERE ((MMessageItems.Compteur)=" + user.compteur + ");";

                            TVT.AjouteDebug("TVTMessageItem:" + sql);
                            OleDbCommand dcmd = new OleDbCommand(sql);
                            // Bound positionally to the six ? placeholders in SET order: name,
                            // then Param1..Param5.
                            dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                            dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                            dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                            dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                            dcmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                            dcmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";

                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // This failure path only sets error and writes nothing to the debug log.
                        error = ex.Message;
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }

        /// <summary>
        /// Same write-back as the licence version, applied to the MMessageItems table. ldi items
        /// with compteur 0 are inserted and get their new key, others are updated by key, and ldiD
        /// items are then deleted. Returns true only if at least one INSERT ran.
        /// </summary>
        public bool TVTMessageItemsUpdateAll(TVTMessage dashboard)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return TVTMessageItemsUpdateAllCE(dashboard);
                case 2:
                    return TVTMessageItemsUpdateAllSQL(dashboard);
                default:
                    bool result = false;
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            // on ajoute ceux qui ne sont pas en base
                            if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                            {
                                // Each item is written with its own command and no transaction, so
                                // a failure partway leaves the earlier items saved.
                                for (int i = 0; i < dashboard.ldi.Count; i++)
                                {
                                    TVTMessageItem user = dashboard.ldi[i];
                                    // Computed once per item because both the INSERT and the
                                    // UPDATE branch embed the same minute-precision date literal.
                                    string dts = user.dt.ToString("yyyy-MM-dd HH:mm");
                                    // A compteur of 0 means the item has not yet been stored, so
                                    // it is inserted; any other value is treated as the key of an
                                    // existing row.
                                    if (user.compteur == 0)
                                    {
                                        // new entry in database
                                        string sql = "INSERT INTO MMessageItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
                                        // The item's own dashboard field is stored, not the key of
                                        // the TVTMessage passed in, so each item must already
                                        // carry the right dashboard value.
                                        sql += "'" + user.dashboard.ToString() + "',";
                                        sql += "'" + user.type.ToString() + "',";
                                        sql += "'" + user.mid.ToString() + "',";
                                        sql += "'" + user.order.ToString() + "',";
                                        sql += "?,"; // name
                                        sql += "?,"; // Param1
                                        sql += "?,"; // Param2
                                        sql += "?,"; // Param3
                                        sql += "?,"; // Param4
                                        sql += "?,"; // Param5
                                        // The date literal closes the VALUES list, after the six
                                        // placeholders.
                                        sql += "#" + dts + "#);"; // dt

                                        TVT.AjouteDebug("TVTMessageItemAdd:" + user.name);
                                        OleDbCommand dcmd = new OleDbCommand(sql);
                                        // Six ? placeholders, bound in order name, Param1..Param5.
                                        // The inline integer and date literals take no parameter
                                        // slot.
                                        dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                                        dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                                        dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                                        dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                                        dcmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                                        dcmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";

                                        dcmd.Connection = conn;
                                        dcmd.ExecuteNonQuery();
                                        sql = "Select @@Identity";
                                        dcmd.CommandText = sql;
                                        // The new key is stored in the item so that a later
                                        // UpdateAll on the same list runs an UPDATE for it instead
                                        // of a second INSERT.
                                        user.compteur = (int)dcmd.ExecuteScalar();
                                        dcmd.Dispose();
                                        // Only inserts set result; a pass made only of updates
                                        // returns false.
                                        result = true;
                                    }
                                    else
                                    {
                                        // data exists : update
                                        string sql = "UPDATE MMessageItems SET MMessageItems.[name]=?";
                                        sql += ",MMessageItems.[type]='" + user.type.ToString() + "'";
                                        sql += ",MMessageItems.[mid]='" + user.mid.ToString() + "'";
                                        sql += ",MMessageItems.[order]='" + user.order.ToString() + "'";
                                        sql += ",MMessageItems.[Param1]=?";
                                        sql += ",MMessageItems.[Param2]=?";
                                        sql += ",MMessageItems.[Param3]=?";
                                        sql += ",MMessageItems.[Param4]=?";
                                        sql += ",MMessageItems.[Param5]=?";
                                        sql += ",MMessageItems.[dt]=#" + dts + "#";
                                        // The row is selected by compteur. The dashboard column is
                                        // not part of this SET list, so an existing item cannot be
                                        // moved to another dashboard here.
                                        sql += " WHERE ((MMessageItems.Compteur)=" + user.compteur + ");";

                                        TVT.AjouteDebug("TVTMessageItem:" + sql);
                                        OleDbCommand dcmd = new OleDbCommand(sql);
                                        // Same positional order as the SET clause: name, then
                                        // Param1..Param5.
                                        dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                                        dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                                        dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                                        dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                                        dcmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                                        dcmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";

                                        dcmd.Connection = conn;
                                        dcmd.ExecuteNonQuery();
                                        dcmd.Dispose();
                                    }
                                }
                            }
                            // on efface ceux qui n'existent plus
                            if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                            {
                                // Each item in ldiD is removed by key. ldiD is not emptied
                                // afterwards, and repeated deletes match no rows.
                                for (int i = 0; i < dashboard.ldiD.Count; i++)
                                {
                                    TVTMessageItem user = dashboard.ldiD[i];
                                    OleDbCommand dcmd;
                                    string sql = "DELETE * FROM MMessageItems WHERE (((MMessageItems.compteur)=" + user.compteur.ToString() + "));";
                                    dcmd = new OleDbCommand(sql);
                                    dcmd.Connection = conn;
                                    dcmd.ExecuteNonQuery();
                                    dcmd.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This failure is only recorded in error. Statements already executed stay
                        // applied, and result can still be true if an insert came first.
                        error = ex.Message;
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + tp.ToString() + "ms");
                    }
                    // false means no INSERT completed, either because none was needed or because
                    // every insert attempt failed.
                    return result;
            }
        }

        /// <summary>
        /// Deletes one message row by its compteur key. The OleDb path only records failures in
        /// error.
        /// </summary>
        public void TVTMessageItemDelete(int id)
        {
            // Logged before the switch, so the id is traced for every backend, not just the OleDb
            // one.
            TVT.AjouteDebug("TVTMessageDelete id=" + id.ToString());
            switch (TVT.typeDB)
            {
                case 1:
                    TVTMessageItemDeleteCE(id);
                    break;
                case 2:
                    TVTMessageItemDeleteSQL(id);
                    break;
                default:
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            OleDbCommand dcmd;
                            // The id is concatenated as an integer. An id that matches no row
                            // deletes nothing and raises no error.
                            string sql = "DELETE * FROM MMessageItems WHERE (((MMessageItems.compteur)=" + id + "));";
                            dcmd = new OleDbCommand(sql);
                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        TVT.AjouteDebug("TVTMessageDelete error=" + error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes every message row, whatever dashboard it belongs to.
        /// </summary>
        public void TVTMessageItemClear()
        {
            TVT.AjouteDebug("TVTMessageClear");
            switch (TVT.typeDB)
            {
                case 1:
                    TVTMessageItemClearCE();
                    break;
                case 2:
                    TVTMessageItemClearSQL();
                    break;
                default:
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            OleDbCommand dcmd;
                            // The statement has no WHERE clause, so the whole table is emptied.
                            string sql = "DELETE * FROM MMessageItems;";
                            dcmd = new OleDbCommand(sql);
                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        TVT.AjouteDebug("TVTMessageItemClear error=" + error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageItemClear: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }


        /// <summary>
        /// Removes every message row that belongs to one dashboard, keyed by dashboard.compteur.
        /// The in-memory ldi and ldiD lists are left as they were, so items in ldi keep compteur
        /// values that no longer exist in the table.
        /// </summary>
        public void TVTMessageItemDeleteAll(TVTMessage dashboard)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTMessageItemDeleteAllCE(dashboard);
                    break;
                case 2:
                    TVTMessageItemDeleteAllSQL(dashboard);
                    break;
                default:
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            OleDbCommand dcmd;
                            // Matches on the dashboard column, so dashboard.compteur 8 deletes
                            // every row with dashboard 8.
                            string sql = "DELETE * FROM MMessageItems WHERE (((MMessageItems.dashboard)=" + dashboard.compteur.ToString() + "));";
                            dcmd = new OleDbCommand(sql);
                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        TVT.AjouteDebug("TVTMessageDelete error=" + error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }

        /// <summary>
        /// Inserts one message item and writes the generated key into user.compteur. This is the
        /// single-item form of the INSERT branch in TVTMessageItemsUpdateAll, with the same column
        /// list and parameter order.
        /// </summary>
        public void TVTMessageItemAdd(TVTMessageItem user)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    TVTMessageItemAddCE(user);
                    break;
                case 2:
                    TVTMessageItemAddSQL(user);
                    break;
                default:
                    OleDbConnection conn = null;
                    int tc = System.Environment.TickCount & Int32.MaxValue;
                    try
                    {
                        conn = new OleDbConnection(myConnectionString);
                        if (conn != null)
                        {
                            conn.Open();
                            // Minute-precision date text placed between # delimiters, as in the
                            // update paths; seconds are dropped.
                            string dts = user.dt.ToString("yyyy-MM-dd HH:mm");
                            string sql = "INSERT INTO MMessageItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
                            sql += "'" + user.dashboard.ToString() + "',";
                            sql += "'" + user.type.ToString() + "',";
                            sql += "'" + user.mid.ToString() + "',";
                            sql += "'" + user.order.ToString() + "',";
                            sql += "?,"; // name
                            sql += "?,"; // Param1
                            sql += "?,"; // Param2
                            sql += "?,"; // Param3
                            sql += "?,"; // Param4
                            sql += "?,"; // Param5
                            // The date literal is the last value after the six placeholders,
                            // matching the [dt] column at the end of the column list.
                            sql += "#" + dts +"#);"; // dt

                            TVT.AjouteDebug("TVTMessageItemAdd:" + user.name);
                            OleDbCommand dcmd = new OleDbCommand(sql);
                            dcmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name ?? "";
                            dcmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1 ?? "";
                            dcmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2 ?? "";
                            dcmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3 ?? "";
                            dcmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4 ?? "";
                            dcmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5 ?? "";

                            dcmd.Connection = conn;
                            dcmd.ExecuteNonQuery();
                            sql = "Select @@Identity";
                            dcmd.CommandText = sql;
                            // @@Identity is read on the same open connection right after the
                            // INSERT. The unboxing cast requires a boxed Int32; otherwise the row
                            // stays inserted but compteur keeps its old value.
                            user.compteur = (int)dcmd.ExecuteScalar();
                            dcmd.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        // The caller is not told about the failure except through error, and
                        // user.compteur keeps its previous value.
                        TVT.AjouteDebug("TVTMessageItemAdd: error: " + error);
                    }
                    finally
                    {
                        if (conn != null)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        int tp = System.Environment.TickCount & Int32.MaxValue;
                        tp = tp - tc;
                        TVT.AjouteDebug("TVTMessageItemAdd: duration of SQL: " + tp.ToString() + "ms");
                    }
                    break;
            }
        }


    }
}
