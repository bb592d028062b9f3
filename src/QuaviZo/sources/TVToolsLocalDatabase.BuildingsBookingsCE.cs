/*
 * Stores buildings (Site table), their rooms (Room table) and booking elements (bookingElt table)
 * in a local SQL Server Compact database. Each method that opens a connection does so itself from
 * a connection-string field, runs its statements, and closes and disposes the connection in
 * finally; only TVTBookingEltDelete1CE works on a connection handed to it. Errors are caught
 * rather than thrown: the message goes into the shared error field and, for most methods, into
 * TVT.AjouteDebug. Inserts read the new key back with @@Identity and write it into the in-memory
 * object. The bulk add creates all buildings before any rooms, so each room row can reference its
 * building's new id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;

using System.Windows.Forms;
using System.Web;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Security.Principal;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {

        // --------------------------------------------------- Batiment Room -------------------------------- //

        // update batiment all
        public bool BatimentUpdateAllCE(TVTBookingElt b)
        {
            // Saves every building of the booking element. A building with id 0 is inserted under
            // b.idBElt and receives its new key; any other id updates the Site row whose compteur
            // matches. Returns true only if at least one insert ran, so a list holding only stored
            // buildings returns false, as does a null or empty list. Statements run one by one
            // without a transaction, so after an exception the rows already written stay and the
            // remaining ones are skipped.
            SqlCeConnection myConnection = null;
            string sql;

            // TickCount is masked with Int32.MaxValue to clear the sign bit, and the same mask is
            // applied at the end; a start of 1000 and an end of 1250 logs 250 ms.
            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            // Set after each successful insert and never reset, so it stays true even if a later
            // row fails.
            bool b1 = false;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // A null or empty list skips all writes but still opens and closes the
                    // connection, and the method returns false.
                    if (b.Batiments != null && b.Batiments.Count > 0)
                    {
                        for (int i = 0; i < b.Batiments.Count; i++)
                        {
                            Batiment b1_ = b.Batiments[i];
                            // Id 0 marks a building that is not yet stored; the booking element id
                            // is copied onto it first, so the object matches the row about to be
                            // written.
                            if (b1_.id == 0) {
                                b1_.bookingElt = b.idBElt;

                                // Numeric columns are written into the text as quoted literals,
                                // while the free-text columns use positional ? markers. The
                                // markers bind in the order the parameters are added, not by the
                                // names given, so the Parameters.Add calls must keep the order
                                // name, Description, Param1 to Param5.
                                sql = "INSERT INTO Site([bookingElt],[name],[Description],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                                sql += "'" + b.idBElt.ToString() + "',";
                                sql += "?,"; //name
                                sql += "?,"; //desc
                                sql += "'" + b1_.Flags1.ToString() + "',";
                                sql += "'" + b1_.Flags2.ToString() + "',";
                                sql += "?,"; //param1
                                sql += "?,"; //param2
                                sql += "?,"; //param3
                                sql += "?,"; //param4
                                sql += "?);"; //param5
                                SqlCeCommand myCommand = new SqlCeCommand(sql);
                                myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = b1_.name;
                                myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = b1_.description;
                                myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = b1_.Param1;
                                myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = b1_.Param2;
                                myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = b1_.Param3;
                                myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = b1_.Param4;
                                myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = b1_.Param5;

                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                // put id
                                sql = "Select @@Identity";
                                // @@Identity returns the last identity value generated on this
                                // connection, so it must run on the same open connection right
                                // after the insert and before any other insert; reusing the
                                // command keeps that connection.
                                myCommand.CommandText = sql;
                                // The identity is converted to int and stored on the building, so
                                // a later room insert can use it as the site value.
                                b1_.id = Convert.ToInt32(myCommand.ExecuteScalar());
                                myCommand.Dispose();
                                b1 = true;
                            }
                            else
                            { // update
                                // The id is matched against Site.compteur; if no row has that
                                // value, the update changes nothing and raises no error.
                                sql = "UPDATE Site SET Site.[name]=?";
                                sql += ",Site.[Description]=?";
                                sql += ",Site.[Flags1]='" + b1_.Flags1.ToString() + "'";
                                sql += ",Site.[Flags2]='" + b1_.Flags2.ToString() + "'";
                                sql += ",Site.[Param1]=?";
                                sql += ",Site.[Param2]=?";
                                sql += ",Site.[Param3]=?";
                                sql += ",Site.[Param4]=?";
                                sql += ",Site.[Param5]=?";
                                sql += " WHERE ((Site.compteur)=" + b1_.id.ToString() + ");";
                                // Only the SQL text is logged; the string values are behind ?
                                // markers and do not appear in it.
                                TVT.AjouteDebug("BatimentUpdateAllCE:" + sql);
                                SqlCeCommand myCommand = new SqlCeCommand(sql);
                                myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = b1_.name;
                                myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = b1_.description;
                                myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = b1_.Param1;
                                myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = b1_.Param2;
                                myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = b1_.Param3;
                                myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = b1_.Param4;
                                myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = b1_.Param5;

                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                myCommand.Dispose();

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Errors are reported through the error field and the debug log, not thrown, so
                // the caller sees only the return value.
                error = ex.Message;
                TVT.AjouteDebug("BatimentUpdateAllCE error:" + error);

            }
            finally
            {
                // Open can fail after the connection object exists, so the state is checked before
                // closing; Dispose runs either way.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            // Timing is taken after the connection is released, so it includes the time to open
            // and close it.
            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("BatimentUpdateAllCE: duration of SQL: " + dur.ToString() + "ms");
            }
            return b1;

        }


        /// <summary>
        /// Removes the single Site row whose compteur equals id; an id with no matching row deletes
        /// nothing. Only the Site table is touched, so Room rows whose site column holds this id
        /// are not removed by this statement. Failures only set the error field and are not written
        /// to the debug log.
        /// </summary>
        public void BatimentDeleteCE(int id)
        {
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    sql = "DELETE FROM Site WHERE (((Site.compteur)=" + id.ToString() + "));";
                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {

                error = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("BatimentDeleteCE: duration of SQL: " + dur.ToString() + "ms");
            }
        }


        /// <summary>
        /// Removes every Site row of the booking element, matched on b.idBElt rather than on
        /// building ids. Buildings stored in the database but absent from b.Batiments are therefore
        /// removed too. The in-memory list and the ids on it are left as they were.
        /// </summary>
        public void BatimentDeleteAllCE(TVTBookingElt b)
        {
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    sql = "DELETE FROM Site WHERE (((Site.bookingElt)=" + b.idBElt.ToString() + "));";
                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {

                error = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("BatimentDeleteAllCE: duration of SQL: " + dur.ToString() + "ms");
            }
        }

        /// <summary>
        /// Inserts one building as a new Site row under user.bookingElt, which the caller must set
        /// beforehand because nothing here assigns it, then writes the new key into user.id. The id
        /// already on the object is not checked, so calling this twice with the same object creates
        /// two rows.
        /// </summary>
        public void BatimentAddCE(Batiment user)
        {
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    sql = "INSERT INTO Site([bookingElt],[name],[Description],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    sql += "'" + user.bookingElt.ToString() + "',";
                    sql += "?,"; //name
                    sql += "?,"; //desc
                    sql += "'" + user.Flags1.ToString() + "',";
                    sql += "'" + user.Flags2.ToString() + "',";
                    sql += "?,"; //param1
                    sql += "?,"; //param2
                    sql += "?,"; //param3
                    sql += "?,"; //param4
                    sql += "?);"; //param5
                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = user.description;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    // put id
                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;
                    // If anything before this fails, user.id keeps whatever value it had when the
                    // method was called.
                    user.id = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {

                error = ex.Message;
                // Errors and durations here are logged under the TVTDashboardAdd label, so log
                // lines from this method appear under that name.
                TVT.AjouteDebug("TVTDashboardAdd: error:" + error);

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + dur.ToString() + "ms");
            }
        }

        // add all

        public void BatimentAddAllCE(TVTBookingElt b)
        {
            // Inserts every building of b as a new Site row regardless of its current id, setting
            // each one's bookingElt and new id. Only when the whole loop has finished does it
            // insert the rooms of every building through RoomAddAllCE. Rooms must wait because
            // their site column takes the building id, which exists only after the Site insert. If
            // an insert throws, b1 stays false and no rooms are written, although buildings
            // inserted before the failure remain.
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            bool b1 = false;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Unlike BatimentUpdateAllCE there is no null check here; a null list throws
                    // inside the try and ends in the catch with no rows written.
                    for (int i = 0; i < b.Batiments.Count; i++)
                    {
                        Batiment b1_ = b.Batiments[i];
                        // The booking element id is set on the object and also placed in the
                        // VALUES list below, so the object and the row agree.
                        b1_.bookingElt = b.idBElt;

                        sql = "INSERT INTO Site([bookingElt],[name],[Description],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                        sql += "'" + b.idBElt.ToString() + "',";
                        sql += "?,"; //name
                        sql += "?,"; //desc
                        sql += "'" + b1_.Flags1.ToString() + "',";
                        sql += "'" + b1_.Flags2.ToString() + "',";
                        sql += "?,"; //param1
                        sql += "?,"; //param2
                        sql += "?,"; //param3
                        sql += "?,"; //param4
                        sql += "?);"; //param5
                        SqlCeCommand myCommand = new SqlCeCommand(sql);
                        myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = b1_.name;
                        myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = b1_.description;
                        myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = b1_.Param1;
                        myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = b1_.Param2;
                        myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = b1_.Param3;
                        myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = b1_.Param4;
                        myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = b1_.Param5;

                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // put id
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        b1_.id = Convert.ToInt32(myCommand.ExecuteScalar());
                        myCommand.Dispose();
                    }

                    // Reached only if every building insert succeeded; this flag gates the room
                    // inserts below.
                    b1 = true;
                }

            }
            catch (Exception ex)
            {

                error = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("TVTDashboardAdd: duration of SQL: " + dur.ToString() + "ms");
            }
            // Rooms are added after this method's connection is closed, and each RoomAddAllCE call
            // opens its own connection; three buildings mean three more connections.
            if (b1)
            {
                // add rooms
                for (int i = 0; i < b.Batiments.Count; i++)
                {
                    Batiment b1_ = b.Batiments[i];
                    RoomAddAllCE(b1_);

                }
            }

        }

        public void RoomAddAllCE(Batiment b)
        {
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null && b.Rooms != null)
                {
                    myConnection.Open();

                    for (int i = 0; i < b.Rooms.Count; i++)
                    {
                        Room ro = b.Rooms[i];
                        ro.idBElt = b.bookingElt;

                        // Twenty columns in all: site, type, capacity, Flags1, Flags2, logoID, mid
                        // and order are written as quoted literals, and the other twelve are bound
                        // through ? markers in the order the parameters are added below. The
                        // brackets let keywords such as user and order serve as column names.
                        sql = "INSERT INTO Room([site],[name],[Description],[calendarName],[calendarID],[user],[password],[type],[capacity],[Flags1],[Flags2],[logoID],[logo],[mid],[order],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                        sql += "'" + b.id.ToString() + "',";
                        sql += "?,"; //name
                        sql += "?,"; //desc
                        sql += "?,"; //calendarName
                        sql += "?,"; //calendarID
                        sql += "?,"; //user
                        sql += "?,"; //password
                        sql += "'" + ro.type.ToString() + "',";
                        sql += "'" + ro.capacity.ToString() + "',";
                        sql += "'" + ro.Flags1.ToString() + "',";
                        sql += "'" + ro.Flags2.ToString() + "',";
                        sql += "'" + ro.logoID.ToString() + "',";
                        sql += "?,"; //logo
                        sql += "'" + ro.mid.ToString() + "',";
                        sql += "'" + ro.order.ToString() + "',";
                        sql += "?,"; //param1
                        sql += "?,"; //param2
                        sql += "?,"; //param3
                        sql += "?,"; //param4
                        sql += "?);"; //param5
                        SqlCeCommand myCommand = new SqlCeCommand(sql);
                        // Each null string is replaced by an empty string before binding, so these
                        // columns receive "" for a missing value.
                        myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = ro.name ?? "";
                        myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = ro.description ?? "";
                        myCommand.Parameters.Add("@calendarName", SqlDbType.NVarChar, 255).Value = ro.calendarName ?? "";
                        myCommand.Parameters.Add("@calendarID", SqlDbType.NVarChar, 255).Value = ro.calendarID ?? "";
                        myCommand.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = ro.user ?? "";
                        myCommand.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value = ro.password ?? "";
                        myCommand.Parameters.Add("@logo", SqlDbType.NVarChar, 255).Value = ro.logo ?? "";
                        myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = ro.Param1 ?? "";
                        myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = ro.Param2 ?? "";
                        myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = ro.Param3 ?? "";
                        myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = ro.Param4 ?? "";
                        myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = ro.Param5 ?? "";

                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // put id
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        // The new key is written back so the in-memory room matches its row.
                        ro.id = Convert.ToInt32(myCommand.ExecuteScalar());
                        myCommand.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {

                error = ex.Message;
                // A failure stops only the remaining rooms of this building; BatimentAddAllCE
                // ignores the outcome and goes on to the next building.
                TVT.AjouteDebug("RoomAddAllCE: error:" + error);

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("RoomAddAllCE: duration of SQL: " + dur.ToString() + "ms");
            }
        }

        // ------------------------------- bookingElt -------------------------------------------


        // -------------------------------
        // get a list
        public List<TVTBookingElt> getTVTRoomBookingEltsCE(int company_ID)
        {
            // Reads all booking elements of one company, ordered by filename. Columns are read by
            // position from SELECT *, so the table's column order must stay as mapped below, from
            // idBElt at 0 to Param5 at 22; an inserted or reordered column shifts every later
            // field or makes a Get call throw. A database null leaves the field at the default of
            // a new TVTBookingElt. After an error the list still returns the rows read before the
            // failure, and the message is in error.
            List<TVTBookingElt> list = new List<TVTBookingElt>();
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;
            try
            {
                // Reading uses myConnectionStringRead, while the methods that write use
                // myConnectionString.
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    sql = "SELECT * FROM bookingElt WHERE ((bookingElt.company_ID)=" + company_ID.ToString() + ") ORDER BY bookingElt.filename;";

                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTBookingElt sObject = new TVTBookingElt();
                        if (!myReader.IsDBNull(0)) sObject.idBElt = myReader.GetInt32(0); // sql
                        if (!myReader.IsDBNull(1)) sObject.company_ID = myReader.GetInt32(1); // sql
                        if (!myReader.IsDBNull(2)) sObject.filename = myReader.GetString(2); // sql
                        if (!myReader.IsDBNull(3)) sObject.mode = myReader.GetInt32(3); // sql
                        if (!myReader.IsDBNull(4)) sObject.mode1 = myReader.GetInt32(4); // sql
                        if (!myReader.IsDBNull(5)) sObject.Description = myReader.GetString(5); // sql
                        if (!myReader.IsDBNull(6)) sObject.nbreJours = myReader.GetInt32(6); // sql
                        if (!myReader.IsDBNull(7)) sObject.nbreJours1 = myReader.GetInt32(7); // sql

                        if (!myReader.IsDBNull(8)) sObject.url = myReader.GetString(8); // sql
                        if (!myReader.IsDBNull(9)) sObject.user = myReader.GetString(9); // sql
                        if (!myReader.IsDBNull(10)) sObject.password = myReader.GetString(10); // sql
                        if (!myReader.IsDBNull(11)) sObject.logoID = myReader.GetInt32(11); // sql
                        if (!myReader.IsDBNull(12)) sObject.logo = myReader.GetString(12); // sql
                        if (!myReader.IsDBNull(13)) sObject.calendarNum = myReader.GetInt32(13); // sql
                        if (!myReader.IsDBNull(14)) sObject.TVTKeyID = myReader.GetString(14); // sql
                        if (!myReader.IsDBNull(15)) sObject.TVTKeyRoomListG = myReader.GetString(15); // sql

                        if (!myReader.IsDBNull(16)) sObject.Flags1 = myReader.GetInt32(16); // sql
                        if (!myReader.IsDBNull(17)) sObject.Flags2 = myReader.GetInt32(17); // sql
                        if (!myReader.IsDBNull(18)) sObject.Param1 = myReader.GetString(18); // sql
                        if (!myReader.IsDBNull(19)) sObject.Param2 = myReader.GetString(19); // sql
                        if (!myReader.IsDBNull(20)) sObject.Param3 = myReader.GetString(20); // sql
                        if (!myReader.IsDBNull(21)) sObject.Param4 = myReader.GetString(21); // sql
                        if (!myReader.IsDBNull(22)) sObject.Param5 = myReader.GetString(22); // sql



                        list.Add(sObject);
                    }
                    // The reader is closed here only on the normal path; after an exception the
                    // finally block closes the connection it was reading from.
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {

                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;

                TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + dur.ToString() + "ms");
            }
            return list;
        }


        // -------------------------------
        // Update a booking element
        public void TVTBookingEltUpdateCE(TVTBookingElt user, int company_ID)
        {

            // Saves a booking element. An idBElt of 0 means the element is not yet stored, so the
            // work goes to TVTBookingEltAddCE with company_ID, and this method returns without its
            // own timing. Otherwise the row whose Compteur equals idBElt is rewritten; company_ID
            // is not part of the update, so the row keeps its company. Buildings and rooms are not
            // written here.
            if (user.idBElt == 0)
            {
                TVTBookingEltAddCE(user, company_ID);
                return;
            }
            SqlCeConnection myConnection = null;
            string sql;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Thirteen text fields go through ? markers and bind in the order of the
                    // Parameters.Add calls below: filename, Description, url, user, password,
                    // logo, TVTKeyID, TVTKeyRoomListG, then Param1 to Param5. The integer fields
                    // are written into the text as quoted literals.
                    sql = "UPDATE bookingElt SET bookingElt.[filename]=?";
                    sql += ",bookingElt.[mode]='" + user.mode.ToString() + "'";
                    sql += ",bookingElt.[mode1]='" + user.mode1.ToString() + "'";
                    sql += ",bookingElt.[Description]=?";
                    sql += ",bookingElt.[nbreJours]='" + user.nbreJours.ToString() + "'";
                    sql += ",bookingElt.[nbreJours1]='" + user.nbreJours1.ToString() + "'";
                    sql += ",bookingElt.[url]=?";
                    sql += ",bookingElt.[user]=?";
                    sql += ",bookingElt.[password]=?";
                    sql += ",bookingElt.[logoID]='" + user.logoID.ToString() + "'";
                    sql += ",bookingElt.[logo]=?";
                    sql += ",bookingElt.[calendarNum]='" + user.calendarNum.ToString() + "'";
                    sql += ",bookingElt.[TVTKeyID]=?";
                    sql += ",bookingElt.[TVTKeyRoomListG]=?";
                    sql += ",bookingElt.[Flags1]='" + user.Flags1.ToString() + "'";
                    sql += ",bookingElt.[Flags2]='" + user.Flags2.ToString() + "'";
                    sql += ",bookingElt.[Param1]=?";
                    sql += ",bookingElt.[Param2]=?";
                    sql += ",bookingElt.[Param3]=?";
                    sql += ",bookingElt.[Param4]=?";
                    sql += ",bookingElt.[Param5]=?";
                    sql += " WHERE ((bookingElt.Compteur)=" + user.idBElt.ToString() + ");";
                    TVT.AjouteDebug("TVTBookingEltUpdate:" + sql);
                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = user.filename;
                    myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 4000).Value = user.Description;
                    myCommand.Parameters.Add("@url", SqlDbType.NVarChar, 255).Value = user.url;
                    myCommand.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user.user;
                    myCommand.Parameters.Add("@password", SqlDbType.NVarChar, 255).Value = user.password;
                    myCommand.Parameters.Add("@logo", SqlDbType.NVarChar, 255).Value = user.logo;
                    myCommand.Parameters.Add("@TVTKeyID", SqlDbType.NVarChar, 255).Value = user.TVTKeyID;
                    myCommand.Parameters.Add("@TVTKeyRoomListG", SqlDbType.NVarChar, 255).Value = user.TVTKeyRoomListG;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                }

            }
            catch (Exception ex)
            {

                // Errors are logged and stored in error; the caller gets no indication of failure.
                error = ex.Message;
                TVT.AjouteDebug("TVTBookingEltUpdate: error:" + error);

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("TVTBookingEltUpdate: duration of SQL: " + dur.ToString() + "ms");
            }
        }



        // Delete

        public void TVTBookingEltDelete1CE(ref SqlCeConnection myConnection, int id, int dirType)
        {
            // Deletes the bookingElt row whose compteur equals id on a connection the caller has
            // already opened; it neither opens nor closes that connection. It has no try block, so
            // any exception reaches the caller. Only the bookingElt row is removed; Site rows that
            // reference it are not touched here.
            string sql = "DELETE FROM bookingElt WHERE (((bookingElt.compteur)=" + id.ToString() + "));";
            SqlCeCommand myCommand = new SqlCeCommand(sql);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        public void TVTBookingEltDeleteCE(int id, int dirType)
        {
            // Wraps TVTBookingEltDelete1CE with its own connection and error handling; a failure
            // only sets error and is not logged.
            SqlCeConnection myConnection = null;

            int tickCountStart = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    TVTBookingEltDelete1CE(ref myConnection, id, dirType);
                }
            }
            catch (Exception ex)
            {

                error = ex.Message;


            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int dur = (Environment.TickCount & Int32.MaxValue) - tickCountStart;
                TVT.AjouteDebug("TVTDashboardDelete: duration of SQL: " + dur.ToString() + "ms");
            }
        }





    }
}
