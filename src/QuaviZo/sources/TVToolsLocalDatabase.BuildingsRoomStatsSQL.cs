/*
 * Reads and writes the SQL Server tables for buildings (Site), their IPX800 rows, rooms, floors,
 * resource rows and per-room statistics, mapping each result row onto the program's objects by
 * column position. Most public methods open their own SqlConnection, close and dispose it in
 * finally, and on failure store the exception message in the shared error field instead of
 * throwing; most also log it through AjouteDebugSQL. Overloads that take a SqlConnection expect
 * the caller to have opened it and leave closing to the caller. getBatimentSQL ties the rest
 * together: it loads Site rows, attaches resources on the same connection, then calls the IPX800,
 * sensor, room and floor readers per building and links sensors to rooms. Inserts read back the
 * new key with SELECT @@Identity on the same connection and write it into the object passed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Loads IPX800 rows into objects. With mode 0, site is a building id and rows come back
        /// ordered by name; with any other mode, site is matched against the row key compteur. On
        /// failure it returns whatever rows were read before the exception, possibly an empty list,
        /// with the message left in error.
        /// </summary>
        public List<IPX800> getIPX800SQL(int site, int mode)
        {
            // Created before the try so the method can return a list even when opening the
            // connection or running the query fails.
            List<IPX800> mesIPX800s = new List<IPX800>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText;

                    // Any mode other than 0 takes the key-lookup branch, so mode 1 and mode -1
                    // both select by compteur.
                    if (mode == 0)
                    {
                        // ORDER BY applies only in this branch; the compteur lookup returns rows
                        // in whatever order the server chooses.
                        myCommandText = "SELECT * FROM IPX800 WHERE ((IPX800.batimentId)=@site) ORDER BY IPX800.name;";
                    }
                    else
                    {
                        myCommandText = "SELECT * FROM IPX800 WHERE ((IPX800.compteur)=@site);";
                    }
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    // The same @site parameter serves both query texts, so what site means changes
                    // with mode while its type stays int.
                    myCommand.Parameters.Add("@site", SqlDbType.Int).Value = site;
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    // Columns are read by position from SELECT *, so the table's column order must
                    // stay: 0 key, 1 batimentId, 2 name, 3 description, 4–5 flags, 6–10
                    // Param1–Param5, 11 state, 12 stateLastModified, 13–14 outputs, 15–16 inputs,
                    // 17 valsLastModified. Adding or reordering columns shifts every mapping after
                    // the change.
                    while (myReader.Read())
                    {
                        IPX800 mIPX800 = new IPX800();


                        // Each field is set only when its column is not NULL, so a NULL leaves the
                        // property at whatever value a new IPX800 object starts with.
                        if (!myReader.IsDBNull(0))
                        {
                            mIPX800.id = myReader.GetInt32(0);
                        }
                        if (!myReader.IsDBNull(1))
                        {
                            mIPX800.batimentId = myReader.GetInt32(1);
                        }
                        if (!myReader.IsDBNull(2))
                        {
                            mIPX800.name = myReader.GetString(2);
                        }
                        if (!myReader.IsDBNull(3))
                        {
                            mIPX800.description = myReader.GetString(3);
                        }
                        if (!myReader.IsDBNull(4))
                        {
                            mIPX800.Flags1 = myReader.GetInt32(4);
                        }
                        if (!myReader.IsDBNull(5))
                        {
                            mIPX800.Flags2 = myReader.GetInt32(5);
                        }
                        if (!myReader.IsDBNull(6))
                        {
                            mIPX800.Param1 = myReader.GetString(6);
                        }
                        if (!myReader.IsDBNull(7))
                        {
                            mIPX800.Param2 = myReader.GetString(7);
                        }
                        if (!myReader.IsDBNull(8))
                        {
                            mIPX800.Param3 = myReader.GetString(8);
                        }
                        if (!myReader.IsDBNull(9))
                        {
                            mIPX800.Param4 = myReader.GetString(9);
                        }
                        if (!myReader.IsDBNull(10))
                        {
                            mIPX800.Param5 = myReader.GetString(10);
                        }
                        if (!myReader.IsDBNull(11))
                        {
                            mIPX800.state = myReader.GetInt32(11);
                        }
                        if (!myReader.IsDBNull(12))
                        {
                            mIPX800.stateLastModified = myReader.GetDateTime(12);
                        }
                        if (!myReader.IsDBNull(13))
                        {
                            mIPX800.output1 = myReader.GetInt32(13);
                        }
                        if (!myReader.IsDBNull(14))
                        {
                            mIPX800.output2 = myReader.GetInt32(14);
                        }
                        if (!myReader.IsDBNull(15))
                        {
                            mIPX800.input1 = myReader.GetInt32(15);
                        }
                        if (!myReader.IsDBNull(16))
                        {
                            mIPX800.input2 = myReader.GetInt32(16);
                        }
                        if (!myReader.IsDBNull(17))
                        {
                            mIPX800.valsLastModified = myReader.GetDateTime(17);
                        }

                        // Every row becomes a new object; the list keeps the row order the query
                        // produced.
                        mesIPX800s.Add(mIPX800);

                    }
                    // The reader and command are released here, before the connection is closed in
                    // finally.
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown: callers see only the partial list, and the
                // message stays in the shared error field until another failure overwrites it.
                error = ex.Message;
                AjouteDebugSQL("getIPX800SQL: error=" + error);
            }
            finally
            {
                // Runs on success and on failure; the State check skips Close for a connection
                // whose Open failed, and Dispose follows in both cases.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            return mesIPX800s;
        }
        
        /// <summary>
        /// Opens a write connection and delegates to the overload that takes a connection. Because
        /// that overload catches its own exceptions, the catch here only sees failures to create or
        /// open the connection.
        /// </summary>
        public void IPX800UpdateSQL(IPX800 user)
        {
            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The connection stays open only for this single update and is closed in
                    // finally.
                    IPX800UpdateSQL(myConnection, user);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800UpdateSQL: error:" + error);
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

        /// <summary>
        /// Updates the existing IPX800 row whose compteur equals user.id. Only name, description,
        /// the two flag fields and Param1–Param5 are written; batimentId, state, inputs, outputs
        /// and the timestamps keep their stored values. The caller owns myConnection and must pass
        /// it already open.
        /// </summary>
        public void IPX800UpdateSQL(SqlConnection myConnection, IPX800 user)
        {
            try
            {
                string myCommandText = "UPDATE IPX800 SET IPX800.[name]=@name,IPX800.[Description]=@Description,IPX800.[Flags1]=@Flags1,IPX800.[Flags2]=@Flags2,IPX800.[Param1]=@Param1,IPX800.[Param2]=@Param2,IPX800.[Param3]=@Param3,IPX800.[Param4]=@Param4,IPX800.[Param5]=@Param5 WHERE ((IPX800.compteur)=@id);";
                AjouteDebugSQL("IPX800UpdateSQL:" + myCommandText);
                AjouteDebugSQL("IPX800UpdateSQL Param1:" + user.Param1);

                SqlCommand myCommand = new SqlCommand(myCommandText);
                // Null strings are sent as empty strings, so after an update the column holds ""
                // rather than NULL.
                myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                // Size -1 declares the parameter as nvarchar(max); name above is declared with
                // length 255.
                myCommand.Parameters.Add("@Description", SqlDbType.NVarChar, -1).Value = user.description ?? "";
                myCommand.Parameters.Add("@Flags1", SqlDbType.Int).Value = user.Flags1;
                myCommand.Parameters.Add("@Flags2", SqlDbType.Int).Value = user.Flags2;
                myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";
                // If user.id is 0 or matches no row, ExecuteNonQuery changes nothing and no error
                // is reported.
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = user.id;
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the method returns nothing, so the only trace
                // of a failed update is the error field and the debug log.
                error = ex.Message;
                AjouteDebugSQL("IPX800UpdateSQL error:" + error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Deletes the IPX800 row whose compteur equals id, on a connection the caller has already
        /// opened and will close.
        /// </summary>
        public  void IPX800DeleteSQL(SqlConnection myConnection, int id)
        {

            try
            {
                // Zero matching rows is not an error; the DELETE simply affects nothing.
                string myCommandText = "DELETE FROM IPX800 WHERE (((IPX800.compteur)=@id));";
                SqlCommand myCommand = new SqlCommand(myCommandText);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800DeleteSQL: duration of SQL: " + ex.Message);
            }
        }


        /// <summary>
        /// Deletes every IPX800 row attached to building id through batimentId, on a caller-opened
        /// connection. Together with IPX800DeleteSQL this gives per-row and per-building removal.
        /// </summary>
        public void IPX800DeleteAllSQL(SqlConnection myConnection, int id)
        {

            try
            {
                string myCommandText = "DELETE FROM IPX800 WHERE (((IPX800.batimentId)=@id));";
                SqlCommand myCommand = new SqlCommand(myCommandText);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800DeleteAllSQL error:" + ex.Message);
            }
        }
        /// <summary>
        /// Opens a write connection, inserts the object through the overload below and returns its
        /// new key. Returns 0 when the connection cannot be opened or the insert fails, so 0
        /// doubles as the failure value.
        /// </summary>
        public int IPX800AddSQL(IPX800 user)
        {
            int id = 0;
            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The inner overload also stores the new key in user.id, so the caller's
                    // object is updated in place.
                    id = IPX800AddSQL(myConnection, user);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800UpdateSQL: error:" + error);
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
            return id;
        }

        /// <summary>
        /// Inserts a new IPX800 row and returns its generated key, also writing it into user.id.
        /// Unlike the update, batimentId is set here, which attaches the row to a building. Returns
        /// 0 on any failure; if the INSERT itself throws, user.id is left as it was.
        /// </summary>
        public  int IPX800AddSQL(SqlConnection myConnection, IPX800 user)
        {

            try
            {
                // The key column is not listed, so the database generates it; state, inputs,
                // outputs and their timestamps are not set by this insert.
                string myCommandText = "INSERT INTO IPX800([name],[batimentId],[Description],[Flags1],[Flags2],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@name,@batimentId,@description,@Flags1,@Flags2,@Param1,@Param2,@Param3,@Param4,@Param5);";
                AjouteDebugSQL("IPX800AddSql:" + myCommandText);
                SqlCommand myCommand = new SqlCommand(myCommandText);
                myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name ?? "";
                myCommand.Parameters.Add("@batimentId", SqlDbType.Int).Value = user.batimentId;
                myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = user.description ?? "";
                myCommand.Parameters.Add("@Flags1", SqlDbType.Int).Value = user.Flags1;
                myCommand.Parameters.Add("@Flags2", SqlDbType.Int).Value = user.Flags2;
                myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 ?? "";
                myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 ?? "";
                myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 ?? "";
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();

                // @@IDENTITY returns the last identity value generated in this session, so it has
                // to run on the same open connection right after the INSERT. The command object is
                // reused; its parameters stay attached, but the new text does not reference them.
                myCommandText = "Select @@Identity";
                myCommand.CommandText = myCommandText;
                // Convert.ToInt32 turns the scalar into an int; a returned identity of 42 becomes
                // user.id = 42 and is the return value.
                user.id = Convert.ToInt32(myCommand.ExecuteScalar());
                myCommand.Dispose();
                return user.id;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800AddSql: error:" + error);
            }
            finally
            {
            }
            // Reached only after the catch, since the try block returns directly on success.
            return 0;
        }
        //==================================================

        public List<RoomStat> getRoomStatAllSQL(String eventId="")
        {
            // Returns all roomStats rows when eventId is the default "", and otherwise only the
            // rows whose evId equals eventId. A null eventId is not "", so it takes the filtered
            // branch, and the ?? below sends "", which matches rows whose evId is an empty string.
            List<RoomStat> mesRoomStats = new List<RoomStat>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myCommandText = "SELECT * FROM roomStats;";
                    // The same test is repeated when the parameter is added, so the query text and
                    // its parameter list always agree.
                    if (eventId != "")
                    {
                        myCommandText = "SELECT * FROM roomStats WHERE roomStats.evId=@evId;";
                    }
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    if (eventId != "")
                    {
                        myCommand.Parameters.Add("@evId", SqlDbType.NVarChar, -1).Value = eventId ?? "";
                    }
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    // Column positions: 0 key, 1 roomID, 2 startDate, 3 endDate, 4 hdeb, 5 hfin, 6
                    // jour, 7 jourM, 8 title, 9 author, 10 authorId, 11 batId, 12 solId, 13 evId.
                    // The INSERT and UPDATE in RoomStatsUpdateSQL write the same fields, so a new
                    // column has to be added in all of these places.
                    while (myReader.Read())
                    {
                        RoomStat mRoomStat = new RoomStat();


                        // A NULL column leaves the matching RoomStat property at the value a new
                        // object starts with.
                        if (!myReader.IsDBNull(0))
                        {
                            mRoomStat.id = myReader.GetInt32(0);
                        }
                        if (!myReader.IsDBNull(1))
                        {
                            mRoomStat.roomID = myReader.GetInt32(1);
                        }
                        if (!myReader.IsDBNull(2))
                        {
                            mRoomStat.startDate = myReader.GetDateTime(2);
                        }
                        if (!myReader.IsDBNull(3))
                        {
                            mRoomStat.endDate = myReader.GetDateTime(3);
                        }
                        if (!myReader.IsDBNull(4))
                        {
                            mRoomStat.hdeb = myReader.GetInt32(4);
                        }
                        if (!myReader.IsDBNull(5))
                        {
                            mRoomStat.hfin = myReader.GetInt32(5);
                        }
                        if (!myReader.IsDBNull(6))
                        {
                            mRoomStat.jour = myReader.GetInt32(6);
                        }
                        if (!myReader.IsDBNull(7))
                        {
                            mRoomStat.jourM = myReader.GetInt32(7);
                        }
                        if (!myReader.IsDBNull(8))
                        {
                            mRoomStat.title = myReader.GetString(8);
                        }
                        if (!myReader.IsDBNull(9))
                        {
                            mRoomStat.author = myReader.GetString(9);
                        }
                        if (!myReader.IsDBNull(10))
                        {
                            mRoomStat.authorId = myReader.GetInt32(10);
                        }
                        if (!myReader.IsDBNull(11))
                        {
                            mRoomStat.batId = myReader.GetInt32(11);
                        }
                        if (!myReader.IsDBNull(12))
                        {
                            mRoomStat.solId = myReader.GetInt32(12);
                        }
                        if (!myReader.IsDBNull(13))
                        {
                            mRoomStat.eventId = myReader.GetString(13);
                        }

                        mesRoomStats.Add(mRoomStat);

                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Rows read before a failure stay in the returned list.
                error = ex.Message;
                AjouteDebugSQL("getRoomStatSQL: error:" + error);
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
            return mesRoomStats;
        }

        /// <summary>
        /// Returns the stats of one room whose whole interval lies inside the given window:
        /// startDate on or after startTime and endDate on or before endTime. For a window of
        /// 08:00–12:00, a stat from 09:00 to 10:00 is returned, while one from 11:00 to 13:00 is
        /// left out because its end passes 12:00.
        /// </summary>
        public List<RoomStat> getRoomStatSQL(int idRoom, DateTime startTime, DateTime endTime)
        {
            List<RoomStat> mesRoomStats = new List<RoomStat>();
            SqlConnection myConnection = null;
            AjouteDebugSQL("getRoomStatSQL");
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Both bounds are inclusive, so a stat that starts exactly at startTime or
                    // ends exactly at endTime is included.
                    string myCommandText = "SELECT * FROM roomStats WHERE ( ((roomStats.roomID)=@idRoom) AND (roomStats.startDate>=@startDate) AND (roomStats.endDate<=@endDate) );";
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@idRoom", SqlDbType.Int).Value = idRoom;
                    // DateTime values are sent as they are, with no time-zone conversion in this
                    // code.
                    myCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startTime;
                    myCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endTime;
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    // Same positional mapping as getRoomStatAllSQL; both readers have to change
                    // together with the table.
                    while (myReader.Read())
                    {
                        RoomStat mRoomStat = new RoomStat();


                        if (!myReader.IsDBNull(0))
                        {
                            mRoomStat.id = myReader.GetInt32(0);
                        }
                        if (!myReader.IsDBNull(1))
                        {
                            mRoomStat.roomID = myReader.GetInt32(1);
                        }
                        if (!myReader.IsDBNull(2))
                        {
                            mRoomStat.startDate = myReader.GetDateTime(2);
                        }
                        if (!myReader.IsDBNull(3))
                        {
                            mRoomStat.endDate = myReader.GetDateTime(3);
                        }
                        if (!myReader.IsDBNull(4))
                        {
                            mRoomStat.hdeb = myReader.GetInt32(4);
                        }
                        if (!myReader.IsDBNull(5))
                        {
                            mRoomStat.hfin = myReader.GetInt32(5);
                        }
                        if (!myReader.IsDBNull(6))
                        {
                            mRoomStat.jour = myReader.GetInt32(6);
                        }
                        if (!myReader.IsDBNull(7))
                        {
                            mRoomStat.jourM = myReader.GetInt32(7);
                        }
                        if (!myReader.IsDBNull(8))
                        {
                            mRoomStat.title = myReader.GetString(8);
                        }
                        if (!myReader.IsDBNull(9))
                        {
                            mRoomStat.author = myReader.GetString(9);
                        }
                        if (!myReader.IsDBNull(10))
                        {
                            mRoomStat.authorId = myReader.GetInt32(10);
                        }
                        if (!myReader.IsDBNull(11))
                        {
                            mRoomStat.batId = myReader.GetInt32(11);
                        }
                        if (!myReader.IsDBNull(12))
                        {
                            mRoomStat.solId = myReader.GetInt32(12);
                        }
                        if (!myReader.IsDBNull(13))
                        {
                            mRoomStat.eventId = myReader.GetString(13);
                        }

                        mesRoomStats.Add(mRoomStat);

                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getRoomStatSQL: error:" + error);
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
            return mesRoomStats;
        }

        /// <summary>
        /// Saves a list of RoomStat objects on one connection. An id of 0 means a new row to
        /// insert; any other id updates the row whose compteur equals it. Returns true only if at
        /// least one insert ran, so a list holding only updates returns false even when they
        /// succeed: ids [0, 5] give true, ids [5, 9] give false.
        /// </summary>
        public bool RoomStatsUpdateSQL(List<RoomStat> lrs)
        {
            SqlConnection myConnection = null;
            bool retour = false;
            try
            {

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // A null or empty list opens and closes the connection and returns false.
                    if (lrs != null && lrs.Count > 0)
                    {
                        // Rows are written one by one with no transaction. If one fails, the
                        // earlier ones stay saved and the remaining ones are skipped by the jump
                        // to catch.
                        for (int i = 0; i < lrs.Count; i++)
                        {
                            var rs = lrs[i];
                            var myCommandText = "";
                            SqlCommand myCommand;

                            // The choice rests only on id: an object that was read from the
                            // database and then had its id reset to 0 would be inserted again as a
                            // new row.
                            if (rs.id == 0)
                            {
                                myCommandText = "INSERT INTO roomStats([roomID],[startDate],[endDate],[hdeb],[hfin],[jour],[jourM],[title],[author],[authorId],[batId],[solId],[evId]) VALUES (@roomID,@startDate,@endDate,@hdeb,@hfin,@jour,@jourM,@title,@author,@authorId,@batId,@solId,@evId);";
                                myCommand = new SqlCommand(myCommandText);
                                myCommand.Parameters.Add("@roomID", SqlDbType.Int).Value = rs.roomID;
                                myCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = rs.startDate;
                                myCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = rs.endDate;
                                myCommand.Parameters.Add("@hdeb", SqlDbType.Int).Value = rs.hdeb;
                                myCommand.Parameters.Add("@hfin", SqlDbType.Int).Value = rs.hfin;
                                myCommand.Parameters.Add("@jour", SqlDbType.Int).Value = rs.jour;
                                myCommand.Parameters.Add("@jourM", SqlDbType.Int).Value = rs.jourM;
                                myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = rs.title ?? "";
                                myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 255).Value = rs.author ?? "";
                                myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = rs.authorId;
                                myCommand.Parameters.Add("@batId", SqlDbType.Int).Value = rs.batId;
                                myCommand.Parameters.Add("@solId", SqlDbType.Int).Value = rs.solId;
                                // Null strings become "", so evId is stored as an empty string
                                // when no event is set; getRoomStatAllSQL with a null eventId
                                // matches exactly these rows.
                                myCommand.Parameters.Add("@evId", SqlDbType.NVarChar, -1).Value = rs.eventId ?? "";
                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();

                                // The identity is read on the same connection as the INSERT
                                // because @@IDENTITY is per session. Storing it into rs.id means
                                // that saving the same list again issues updates rather than
                                // duplicate inserts.
                                myCommandText = "Select @@Identity";
                                myCommand.CommandText = myCommandText;
                                rs.id = Convert.ToInt32(myCommand.ExecuteScalar());

                                myCommand.Dispose();

                                // Set after each insert; updates never change it.
                                retour = true;
                            }
                            else
                            {
                                // Every column except the key is overwritten, so the object must
                                // carry all current values, not only the changed ones.
                                myCommandText = "UPDATE roomStats SET roomStats.[roomID]=@roomID,roomStats.[startDate]=@startDate,roomStats.[endDate]=@endDate,roomStats.[hdeb]=@hdeb,roomStats.[hfin]=@hfin,roomStats.[jour]=@jour,roomStats.[jourM]=@jourM,roomStats.[title]=@title,roomStats.[author]=@author,roomStats.[authorId]=@authorId,roomStats.[batId]=@batId,roomStats.[solId]=@solId,roomStats.[evId]=@evId WHERE ((roomStats.compteur)=@id);";
                                // Only the statement text is logged, not the values.
                                AjouteDebugSQL("RoomStatUpdate:" + myCommandText);
                                myCommand = new SqlCommand(myCommandText);
                                myCommand.Parameters.Add("@roomID", SqlDbType.Int).Value = rs.roomID;
                                myCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = rs.startDate;
                                myCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = rs.endDate;
                                myCommand.Parameters.Add("@hdeb", SqlDbType.Int).Value = rs.hdeb;
                                myCommand.Parameters.Add("@hfin", SqlDbType.Int).Value = rs.hfin;
                                myCommand.Parameters.Add("@jour", SqlDbType.Int).Value = rs.jour;
                                myCommand.Parameters.Add("@jourM", SqlDbType.Int).Value = rs.jourM;
                                myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = rs.title ?? "";
                                myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 255).Value = rs.author ?? "";
                                myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = rs.authorId;
                                myCommand.Parameters.Add("@batId", SqlDbType.Int).Value = rs.batId;
                                myCommand.Parameters.Add("@solId", SqlDbType.Int).Value = rs.solId;
                                myCommand.Parameters.Add("@evId", SqlDbType.NVarChar, -1).Value = rs.eventId ?? "";

                                // @id binds to compteur in the WHERE clause; a non-zero id with no
                                // matching row updates nothing and raises no error.
                                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = rs.id;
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
                // The loop stops at the failing row. retour keeps the value it had before the
                // failure, so true can still come back after an error if an insert ran earlier.
                error = ex.Message;
                AjouteDebugSQL("RoomStatsUpdateSQL: error:" + error);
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
            return retour;


        }

        /// <summary>
        /// Deletes all roomStats rows whose roomID equals id. The argument is therefore a room id,
        /// and every statistic of that room is removed, not one stat row.
        /// </summary>
        public  void RoomStatDeleteSQL(int id)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText = "DELETE FROM roomStats WHERE (((roomStats.roomID)=@id));";
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Failures set error but are not written to the debug log.
                error = ex.Message;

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
        /// <summary>
        /// Deletes every row in roomStats with no filter; on an empty table it affects nothing.
        /// </summary>
        public void RoomStatClearSQL()
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText = "DELETE FROM roomStats;";
                    SqlCommand myCommand = new SqlCommand(myCommandText);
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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Loads buildings from Site and fills each with its resources, IPX800 rows, sensors, rooms
        /// and floors, then links sensors to rooms. With mode 0, bookingElt is matched against
        /// Site.bookingElt and rows are sorted by name; any other mode matches Site.compteur. Child
        /// data is loaded only if the Site query and the resource loading both finish without an
        /// exception.
        /// </summary>
        public List<Batiment> getBatimentSQL(int bookingElt, int mode)
        {
            List<Batiment> mesBatiments = new List<Batiment>();
            SqlConnection myConnection = null;
            // Becomes true only when the whole try block completes; it gates the second phase,
            // which runs after the connection is closed.
            bool batimentAlongFound = false;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText;
                    if (mode == 0)
                    {
                        myCommandText = "SELECT * FROM Site WHERE ((Site.bookingElt)=@bookingElt) ORDER BY Site.name;";
                    }
                    else
                    {
                        myCommandText = "SELECT * FROM Site WHERE ((Site.compteur)=@bookingElt);";
                    }
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@bookingElt", SqlDbType.Int).Value = bookingElt;
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        Batiment mBatiment = new Batiment();


                        // Column positions: 0 key, 1 bookingElt, 2 name, 3 description, 4–5 flags,
                        // 6–10 Param1–Param5, 11 capteurLastModified, 12 ubeeState, 13
                        // ubeeStateLastModified, 14 lastModifiedEvent.
                        if (!myReader.IsDBNull(0))
                        {
                            mBatiment.id = myReader.GetInt32(0);
                        }
                        if (!myReader.IsDBNull(1))
                        {
                            mBatiment.bookingElt = myReader.GetInt32(1);
                        }
                        if (!myReader.IsDBNull(2))
                        {
                            mBatiment.name = myReader.GetString(2);
                        }
                        if (!myReader.IsDBNull(3))
                        {
                            mBatiment.description = myReader.GetString(3);
                        }
                        if (!myReader.IsDBNull(4))
                        {
                            mBatiment.Flags1 = myReader.GetInt32(4);
                        }
                        if (!myReader.IsDBNull(5))
                        {
                            mBatiment.Flags2 = myReader.GetInt32(5);
                        }
                        if (!myReader.IsDBNull(6))
                        {
                            mBatiment.Param1 = myReader.GetString(6);
                        }
                        if (!myReader.IsDBNull(7))
                        {
                            mBatiment.Param2 = myReader.GetString(7);
                        }
                        if (!myReader.IsDBNull(8))
                        {
                            mBatiment.Param3 = myReader.GetString(8);
                        }
                        if (!myReader.IsDBNull(9))
                        {
                            mBatiment.Param4 = myReader.GetString(9);
                        }
                        if (!myReader.IsDBNull(10))
                        {
                            mBatiment.Param5 = myReader.GetString(10);
                        }
                        if (!myReader.IsDBNull(11))
                        {
                            mBatiment.capteurLastModified = myReader.GetDateTime(11);
                        }
                        if (!myReader.IsDBNull(12))
                        {
                            mBatiment.ubeeState = myReader.GetInt32(12);
                        }
                        if (!myReader.IsDBNull(13))
                        {
                            mBatiment.ubeeStateLastModified = myReader.GetDateTime(13);
                        }
                        if (!myReader.IsDBNull(14))
                        {
                            mBatiment.lastModifiedEvent = myReader.GetDateTime(14);
                        }

                        mesBatiments.Add(mBatiment);

                    }
                    // The reader has to be closed before getressourcesSQL runs on the same
                    // connection, because a SqlConnection without multiple active result sets
                    // allows only one open reader at a time.
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();

                    if (mesBatiments != null && mesBatiments.Count > 0)
                    {
                        for (int b = 0; b < mesBatiments.Count; b++)
                        {

                            // Owner type 2 with mode 0 selects resources whose ownerId is this
                            // building and whose ownerType is 2. getressourcesSQL does not catch,
                            // so an error here jumps to the catch below, which leaves
                            // batimentAlongFound false and skips all child loading.
                            mesBatiments[b].ressources = getressourcesSQL(myConnection, mesBatiments[b].id, 2, 0);

                        }
                    }

                    // Reached only after every building has its resources.
                    batimentAlongFound = true;

                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getBatimentCE: error=" + error);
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

            // Runs after the connection is closed; each reader called below opens its own
            // connection, so each building costs four more connections.
            if (batimentAlongFound)
            {
                if (mesBatiments != null && mesBatiments.Count > 0)
                {
                    for (int b = 0; b < mesBatiments.Count; b++)
                    {
                        // Mode 0 in each call means rows that belong to this building id.
                        // getIPX800SQL, getRoomSQL and getFloorsSQL catch their own errors and
                        // return partial lists, so a failure in them does not stop this loop.
                        mesBatiments[b].IPX800s = getIPX800SQL(mesBatiments[b].id, 0);

                        mesBatiments[b].capteurs = getCapteursSQL(mesBatiments[b].id, 0);

                        mesBatiments[b].Rooms = getRoomSQL(mesBatiments[b].id, 0);

                        if (mesBatiments[b].Rooms != null && mesBatiments[b].Rooms.Count > 0)
                        {
                            for (int r = 0; r < mesBatiments[b].Rooms.Count; r++)
                            {
                                 // Copies the building's bookingElt onto each of its rooms, so
                                 // rooms carry it without another query.
                                 mesBatiments[b].Rooms[r].idBElt = mesBatiments[b].bookingElt;

                            }
                        }
                        // Floors are loaded after rooms but are not linked to them here.
                        mesBatiments[b].Floors = getFloorsSQL(mesBatiments[b].id, 0);
                        //add room idCapteurs
                        if (mesBatiments[b].capteurs != null && mesBatiments[b].capteurs.Count > 0)
                        {
                            // Sensor linking needs both lists to be non-empty; otherwise the rooms
                            // keep idCapteur and idCapteurLum as they were loaded.
                            if (mesBatiments[b].Rooms != null && mesBatiments[b].Rooms.Count > 0)
                            {
                                for (int cap = 0; cap < mesBatiments[b].capteurs.Count; cap++)
                                {
                                    // A sensor is matched to a room by comparing its roomID with
                                    // the room's id. The first matching room wins because of
                                    // break, and when several sensors point to one room, the later
                                    // sensor in the list overwrites the earlier one.
                                    var mCap = mesBatiments[b].capteurs[cap];
                                    // A roomID of 0 means the sensor is not tied to a room, and it
                                    // is skipped for presence linking.
                                    if (mCap.roomID != 0)
                                    {
                                        // Types 0 and 21 are the only ones that can set idCapteur.
                                        if (mCap.ctype == 0 || mCap.ctype == 21) //capteur pres
                                        {
                                            // Bit 1 of Flags decides the role: getBitFromValue
                                            // tests mask 2, so Flags 3 (binary 11) qualifies while
                                            // Flags 1 does not.
                                            var rolePres = getBitFromValue(mCap.Flags, 1);
                                            if (rolePres == true)
                                            {
                                                for (int r = 0; r < mesBatiments[b].Rooms.Count; r++)
                                                {
                                                    Room ro = mesBatiments[b].Rooms[r];
                                                    if (ro.id == mCap.roomID)
                                                    {
                                                        ro.idCapteur = mCap.id;

                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // This test is outside the roomID check, so it runs for every
                                    // sensor of type 1 or 22, and no flag bit is checked. The room
                                    // search still needs a room whose id equals mCap.roomID.
                                    if (mCap.ctype == 1 || mCap.ctype == 22) //ambiants optiques
                                    {
                                        for (int r = 0; r < mesBatiments[b].Rooms.Count; r++)
                                        {
                                            Room ro = mesBatiments[b].Rooms[r];
                                            if (ro.id == mCap.roomID)
                                            {
                                                // Stores the sensor's id, not the object; the
                                                // building's capteurs list keeps the object itself.
                                                ro.idCapteurLum = mCap.id;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // The list is returned even after a failure; buildings read before the error are
            // included, possibly without child data.
            return mesBatiments;
        }

        /// <summary>
        /// Sets Site.capteurLastModified to the current time for the building whose compteur equals
        /// id. It opens its own connection and delegates to BatimentUpdateCapteurLastModifiedSQL1.
        /// </summary>
        public void BatimentUpdateCapteurLastModifiedSQL(int id)
        {
            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    BatimentUpdateCapteurLastModifiedSQL1(myConnection, id);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("BatimentUpdateCapteurLastModifiedSQ=" + error);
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

        /// <summary>
        /// Writes DateTime.Now, the local time of the machine running this code, not the database
        /// server's time. The caller passes an open connection and closes it afterwards.
        /// </summary>
        public  void BatimentUpdateCapteurLastModifiedSQL1(SqlConnection myConnection, int id)
        {
            try
            {
                string myCommandText = "UPDATE Site SET Site.[capteurLastModified]=@maDate WHERE ((Site.compteur)=@id);";
                SqlCommand myCommand = new SqlCommand(myCommandText);
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("BatimentUpdateCapteurLastModifiedSQL1" + error);
            }
        }

        /// <summary>
        /// Records a new state value com for the IPX800 row whose compteur equals id and stamps
        /// stateLastModified with the current local time, through the overload that takes a
        /// connection.
        /// </summary>
        public void IPX800UpdateLastModifiedSQL(int id, int com)
        {
            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    IPX800UpdateLastModifiedSQL1(myConnection, id, com);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800UpdateLastModifiedSQL=" + error);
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

        /// <summary>
        /// Both fields are set in one statement, so the state and its timestamp change together.
        /// The caller opens and closes myConnection.
        /// </summary>
        public void IPX800UpdateLastModifiedSQL1(SqlConnection myConnection, int id, int com)
        {
            try
            {
                string myCommandText = "UPDATE IPX800 SET IPX800.[stateLastModified]=@maDate,IPX800.[state]=@com WHERE ((IPX800.compteur)=@id);";
                SqlCommand myCommand = new SqlCommand(myCommandText);
                myCommand.Parameters.Add("@com", SqlDbType.Int).Value = com;
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800UpdateLastModifiedSQL1" + error);
            }
        }

        /// <summary>
        /// Same pattern as the IPX800 state update, but on Site: ubeeState becomes com and
        /// ubeeStateLastModified the current local time, for the Site row whose compteur equals id.
        /// The work is done inline rather than through a connection overload.
        /// </summary>
        public void BatimentUpdateUbeeLastModifiedSQL(int id, int com)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText = "UPDATE Site SET Site.[ubeeStateLastModified]=@maDate,Site.[ubeeState]=@com WHERE ((Site.compteur)=@id);";
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Parameters.Add("@com", SqlDbType.Int).Value = com;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("BatimentUpdateUbeeLastModifiedSQL=" + error);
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

        /// <summary>
        /// Stores the two input and two output values for the IPX800 row whose compteur equals id,
        /// with a current local timestamp. The column names in the statement are used as they
        /// stand; getIPX800SQL reads these values back by position, 13 to 17.
        /// </summary>
        public void IPX800ValsLastModifiedSQL(int id, int i1, int i2, int o1, int o2)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // All four values are written together, so changing only the inputs or only
                    // the outputs still requires passing the current values of the others.
                    string myCommandText = "UPDATE IPX800 SET IPX800.[valslastModified]=@maDate,IPX800.[intput1]=@i1,IPX800.[intput2]=@i2,IPX800.[output1]=@o1,IPX800.[output2]=@o2 WHERE ((IPX800.compteur)=@id);";
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Parameters.Add("@i1", SqlDbType.Int).Value = i1;
                    myCommand.Parameters.Add("@i2", SqlDbType.Int).Value = i2;
                    myCommand.Parameters.Add("@o1", SqlDbType.Int).Value = o1;
                    myCommand.Parameters.Add("@o2", SqlDbType.Int).Value = o2;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("IPX800ValsLastModifiedSQL=" + error);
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

        /// <summary>
        /// Loads rooms. With mode 0, site is a building id matched against Room.site and results
        /// are ordered by name; any other mode matches Room.compteur. Errors leave a partial list
        /// and set error.
        /// </summary>
        public List<Room> getRoomSQL(int site, int mode)
        {
            List<Room> mesRooms = new List<Room>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText;
                    if (mode == 0)
                    {
                        myCommandText = "SELECT * FROM Room WHERE ((Room.site)=@site) ORDER BY Room.name;";
                    }
                    else
                    {
                        myCommandText = "SELECT * FROM Room WHERE ((Room.compteur)=@site);";
                    }
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@site", SqlDbType.Int).Value = site;
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        Room mRoom = new Room();

                        // Columns 0 to 28 map by position onto the Room fields, so these lines
                        // must follow the table's column order; a NULL column leaves the field at
                        // the value a new Room starts with.
                        if (!myReader.IsDBNull(0)) mRoom.id = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) mRoom.site = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) mRoom.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) mRoom.description = myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) mRoom.calendarName = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) mRoom.calendarID = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) mRoom.user = myReader.GetString(6);
                        if (!myReader.IsDBNull(7)) mRoom.password = myReader.GetString(7);
                        if (!myReader.IsDBNull(8)) mRoom.type = myReader.GetInt32(8);
                        if (!myReader.IsDBNull(9)) mRoom.capacity = myReader.GetInt32(9);
                        if (!myReader.IsDBNull(10)) mRoom.Flags1 = myReader.GetInt32(10);
                        if (!myReader.IsDBNull(11)) mRoom.Flags2 = myReader.GetInt32(11);
                        if (!myReader.IsDBNull(12)) mRoom.logoID = myReader.GetInt32(12);
                        if (!myReader.IsDBNull(13)) mRoom.logo = myReader.GetString(13);
                        if (!myReader.IsDBNull(14)) mRoom.mid = myReader.GetInt32(14);
                        if (!myReader.IsDBNull(15)) mRoom.order = myReader.GetInt32(15);
                        if (!myReader.IsDBNull(16)) mRoom.Param1 = myReader.GetString(16);
                        if (!myReader.IsDBNull(17)) mRoom.Param2 = myReader.GetString(17);
                        if (!myReader.IsDBNull(18)) mRoom.Param3 = myReader.GetString(18);
                        if (!myReader.IsDBNull(19)) mRoom.Param4 = myReader.GetString(19);
                        if (!myReader.IsDBNull(20)) mRoom.Param5 = myReader.GetString(20);
                        if (!myReader.IsDBNull(21)) mRoom.lastStat = myReader.GetDateTime(21);
                        if (!myReader.IsDBNull(22)) mRoom.lastError = myReader.GetDateTime(22);
                        if (!myReader.IsDBNull(23)) mRoom.signageName = myReader.GetString(23);
                        if (!myReader.IsDBNull(24)) mRoom.Param6 = myReader.GetString(24);
                        if (!myReader.IsDBNull(25)) mRoom.occupied = myReader.GetInt32(25);
                        if (!myReader.IsDBNull(26)) mRoom.lastModifiedEvent = myReader.GetDateTime(26);
                        if (!myReader.IsDBNull(27)) mRoom.clign = myReader.GetInt32(27);
                        if (!myReader.IsDBNull(28)) mRoom.clign1 = myReader.GetInt32(28);

                        // Rooms are added in query order, which for mode 0 is by name;
                        // getBatimentSQL relies on this list when linking sensors.
                        mesRooms.Add(mRoom);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getRoomSQL: error=" + error);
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
            return mesRooms;
        }

        /// <summary>
        /// Loads floors. With mode 0, site is a building id matched against Floors.idBat and rows
        /// are ordered by the order column; any other mode matches Floors.compteur. Errors leave a
        /// partial list and set error.
        /// </summary>
        public List<TELREVEXFloor> getFloorsSQL(int site, int mode)
        {
            List<TELREVEXFloor> mesFloors = new List<TELREVEXFloor>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myCommandText;
                    if (mode == 0)
                    {
                        // order is in brackets because ORDER is a reserved word in T-SQL.
                        myCommandText = "SELECT * FROM Floors WHERE ((Floors.idBat)=@site) ORDER BY Floors.[order];";
                    }
                    else
                    {
                        myCommandText = "SELECT * FROM Floors WHERE ((Floors.compteur)=@site);";
                    }
                    SqlCommand myCommand = new SqlCommand(myCommandText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@site", SqlDbType.Int).Value = site;
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        TELREVEXFloor mFloor = new TELREVEXFloor();

                        if (!myReader.IsDBNull(0)) mFloor.id = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) mFloor.idBat = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) mFloor.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) mFloor.description = myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) mFloor.order = myReader.GetInt32(4);
                        // Only some positions are mapped; 5, 7 to 11 and 13 are fetched but
                        // ignored. The query needs at least 15 columns, otherwise IsDBNull(14)
                        // throws and the method logs the error.
                        if (!myReader.IsDBNull(6)) mFloor.planName = myReader.GetString(6);
                        if (!myReader.IsDBNull(12)) mFloor.planName2 = myReader.GetString(12);
                        if (!myReader.IsDBNull(14)) mFloor.planMask = myReader.GetString(14);

                        mesFloors.Add(mFloor);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getFloorsSQL: error=" + error);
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
            return mesFloors;
        }

        /// <summary>
        /// Loads resources on a connection the caller has already opened and that no other reader
        /// is using. With mode 0 it returns the rows for one owner id and owner type, ordered by
        /// Name; with any other mode, owner is matched against compteur and ownerType plays no
        /// part. There is no try/catch here, so SQL errors reach the caller.
        /// </summary>
        public List<ressource> getressourcesSQL(SqlConnection myConnection, int owner, int ownerType, int mode)
        {
            List<ressource> mesRessources = new List<ressource>();
            string myCommandText;
            if (mode == 0)
            {
                myCommandText = "SELECT * FROM ressourcesTVT WHERE ((ressourcesTVT.ownerId)=@owner AND (ressourcesTVT.ownerType)=@ownerType) ORDER BY ressourcesTVT.Name;";
            }
            else
            {
                myCommandText = "SELECT * FROM ressourcesTVT WHERE ((ressourcesTVT.compteur)=@owner);";
            }
            SqlCommand myCommand = new SqlCommand(myCommandText);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@owner", SqlDbType.Int).Value = owner;
            // Always added; in the compteur query @ownerType is bound but not referenced.
            myCommand.Parameters.Add("@ownerType", SqlDbType.Int).Value = ownerType;
            SqlDataReader myReader = myCommand.ExecuteReader();

            while (myReader.Read())
            {
                ressource mRessource = new ressource();

                // Positions 0 to 10 map onto key, ownerId, ownerType, Type, Name, Param1–Param5
                // and Flags.
                if (!myReader.IsDBNull(0)) mRessource.id = myReader.GetInt32(0);
                if (!myReader.IsDBNull(1)) mRessource.ownerId = myReader.GetInt32(1);
                if (!myReader.IsDBNull(2)) mRessource.ownerType = myReader.GetInt32(2);
                if (!myReader.IsDBNull(3)) mRessource.Type = myReader.GetInt32(3);
                if (!myReader.IsDBNull(4)) mRessource.Name = myReader.GetString(4);
                if (!myReader.IsDBNull(5)) mRessource.Param1 = myReader.GetString(5);
                if (!myReader.IsDBNull(6)) mRessource.Param2 = myReader.GetString(6);
                if (!myReader.IsDBNull(7)) mRessource.Param3 = myReader.GetString(7);
                if (!myReader.IsDBNull(8)) mRessource.Param4 = myReader.GetString(8);
                if (!myReader.IsDBNull(9)) mRessource.Param5 = myReader.GetString(9);
                if (!myReader.IsDBNull(10)) mRessource.Flags = myReader.GetInt32(10);

                mesRessources.Add(mRessource);
            }
            // The reader is closed before returning, so the caller can run another command on the
            // same connection.
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();
            return mesRessources;
        }

        /// <summary>
        /// Returns whether bit numByte of val is set, counting from 0 at the least significant bit.
        /// For val 6 (binary 110) and numByte 1, toTest is 2 and 6 &amp; 2 = 2, so the result is
        /// true; with numByte 0 the mask is 1 and 6 &amp; 1 = 0, so it is false.
        /// </summary>
        public bool getBitFromValue(int val, int numByte)
        {
            // For an int, C# uses only the low five bits of the shift count, so numByte 33 tests
            // the same bit as numByte 1.
            int toTest = 1 << numByte;
            if ((val & toTest) != 0) return true;
            return false;
        }
    }
}
