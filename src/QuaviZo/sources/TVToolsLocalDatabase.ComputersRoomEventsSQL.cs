/*
 * Reads and writes rows of the Computers, RoomEvents and RoomBraraLinEvents tables in SQL Server,
 * mapping them to TVTComputer, TVTRoomEventBDD and TVTRoomTVToolsEventBDD objects. Each method
 * opens its own SqlConnection and binds every value as a typed parameter. Writes go through
 * myConnectionString, reads through myConnectionStringRead, and each connection is closed in a
 * finally block. The compteur field serves as the row key: zero means not yet stored, so the
 * updateOrCreate methods choose an insert or an update keyed on compteur. An insert then writes
 * the new identity back into the object. Exceptions raised inside each try block are not rethrown:
 * the message is kept in the shared error field, several methods also log it through
 * AjouteDebugSQL, and readers return whatever list was built so far.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{

        /// <summary>
        /// Chooses between update and insert by compteur alone. A non-zero value is taken as an
        /// existing Computers row and rewritten in place. Zero sends the object to
        /// TVTComputerdAddSQL with its own company_ID, and that method then fills compteur with the
        /// new identity. So a second call on the same object updates instead of inserting again,
        /// provided the first insert succeeded. No lookup by name or MAC is made.
        /// </summary>
        public void updateOrCreateTVTComputersSQL(TVTComputer user)
        {
            if (user.compteur != 0)
            {
                TVTComputerUpdateSQL(user);
            }
            else
            {
                TVTComputerdAddSQL(user, user.company_ID);
            }
        }

        /// <summary>
        /// Overwrites the editable columns of the Computers row whose Compteur equals
        /// user.compteur. company_ID is not in the SET list, so this call never moves a computer to
        /// another company. If no row has that key, nothing changes and nothing is recorded in
        /// error.
        /// </summary>
        public void TVTComputerUpdateSQL(TVTComputer user)
        {
            SqlConnection myConnection = null;

            try
            {
                // One connection per call; the finally block below closes and disposes it whether
                // or not the command succeeds.
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string ok = @"UPDATE Computers SET Computers.[PCName]=@name,Computers.[type]=@type,Computers.[machineCode]=@machineCode,Computers.[MAC]=@MAC,Computers.[Level]=@Level,Computers.[state]=@state,Computers.[lastModified]=@maDate,Computers.[compteurEVW]=@compteurEVW,Computers.[dateCommande]=@maDate1,Computers.[dateFinGarantie]=@maDate2,Computers.[numeroSerie]=@numeroSerie,Computers.[numeroCommande]=@numeroCommande,Computers.[site]=@site,Computers.[Param1]=@Param1,Computers.[Param2]=@Param2,Computers.[Param3]=@Param3,Computers.[Param4]=@Param4,Computers.[Param5]=@Param5 WHERE ((Computers.Compteur)=@compteur);";
                    SqlCommand myCommand = new SqlCommand(ok);

                    // Null strings are sent as empty strings, so these columns receive '' rather
                    // than NULL.
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.PCName != null ? user.PCName : "";
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                    myCommand.Parameters.Add("@machineCode", SqlDbType.NVarChar, 255).Value = user.machineCode != null ? user.machineCode : "";
                    myCommand.Parameters.Add("@MAC", SqlDbType.NVarChar, 255).Value = user.MAC != null ? user.MAC : "";
                    myCommand.Parameters.Add("@Level", SqlDbType.Int).Value = user.Level;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    // lastModified is stamped with the local clock at the moment of the update,
                    // not taken from the object.
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = System.DateTime.Now;
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    // dateCommande and dateFinGarantie go out as SQL DateTime, which only accepts
                    // dates from the year 1753 on. A DateTime left at its default makes
                    // ExecuteNonQuery throw, and the catch turns that into a message in error with
                    // no row changed.
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = user.dateCommande;
                    myCommand.Parameters.Add("@maDate2", SqlDbType.DateTime).Value = user.dateFinGarantie;
                    myCommand.Parameters.Add("@numeroSerie", SqlDbType.NVarChar, 255).Value = user.numeroSerie != null ? user.numeroSerie : "";
                    myCommand.Parameters.Add("@numeroCommande", SqlDbType.NVarChar, 255).Value = user.numeroCommande != null ? user.numeroCommande : "";
                    // A size of -1 maps to nvarchar(max) for site and the five Param columns. site
                    // is passed as it stands, without the empty-string substitution used for the
                    // other text values.
                    myCommand.Parameters.Add("@site", SqlDbType.NVarChar, -1).Value = user.site;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 != null ? user.Param1 : "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 != null ? user.Param2 : "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 != null ? user.Param3 : "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 != null ? user.Param4 : "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 != null ? user.Param5 : "";
                    // @compteur picks the single row to rewrite. SqlClient matches parameters by
                    // name, so their order in the collection does not have to follow the SQL text.
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();


                }

            }
            catch (Exception ex)
            {
                // The caller gets no exception; a failed update is visible only through error and
                // the debug log.
                error = ex.Message;
                AjouteDebugSQL("TVTComputerUpdateSQL: error:" + error);
            }
            finally
            {
                // Close is only called when Open got as far as opening; Dispose runs in every
                // case.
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
        /// Removes the Computers row whose compteur equals id. An id with no row deletes nothing
        /// and is not reported. Failures are stored in error without a debug log entry.
        /// </summary>
        public void TVTComputerDeleteSQL(int id, int dirType)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();


                    string ok = @"DELETE FROM Computers WHERE (((Computers.compteur)=@id));";



                    SqlCommand myCommand = new SqlCommand(ok);
                    myCommand.Connection = myConnection;


                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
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
        /// Inserts a new Computers row and writes the generated key back into user.compteur, which
        /// is how updateOrCreateTVTComputersSQL later switches the same object to updates. The
        /// company comes from the company_ID argument, not from the object, though the caller in
        /// this class passes user.company_ID.
        /// </summary>
        public void TVTComputerdAddSQL(TVTComputer user, int company_ID)
        {

            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The column list and the VALUES list must stay in the same order. compteur is
                    // absent because its value comes back from @@Identity below.
                    string ok = @"INSERT INTO Computers([company_ID],[PCName],[type],[machineCode],[MAC],[Level],[state],[lastModified],[compteurEVW],[dateCommande],[dateFinGarantie],[numeroSerie],[numeroCommande],[site],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@company_ID,@name,@type,@machineCode,@MAC,@Level,@state,@maDate,@compteurEVW,@maDate1,@maDate2,@numeroSerie,@numeroCommande,@site,@Param1,@Param2,@Param3,@Param4,@Param5);";
                    SqlCommand myCommand = new SqlCommand(ok);
                    myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.PCName != null ? user.PCName : "";
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                    myCommand.Parameters.Add("@machineCode", SqlDbType.NVarChar, 255).Value = user.machineCode != null ? user.machineCode : "";
                    myCommand.Parameters.Add("@MAC", SqlDbType.NVarChar, 255).Value = user.MAC != null ? user.MAC : "";
                    myCommand.Parameters.Add("@Level", SqlDbType.Int).Value = user.Level;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = System.DateTime.Now;
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = user.dateCommande;
                    myCommand.Parameters.Add("@maDate2", SqlDbType.DateTime).Value = user.dateFinGarantie;
                    myCommand.Parameters.Add("@numeroSerie", SqlDbType.NVarChar, 255).Value = user.numeroSerie != null ? user.numeroSerie : "";
                    myCommand.Parameters.Add("@numeroCommande", SqlDbType.NVarChar, 255).Value = user.numeroCommande != null ? user.numeroCommande : "";
                    myCommand.Parameters.Add("@site", SqlDbType.NVarChar, -1).Value = user.site;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 != null ? user.Param1 : "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 != null ? user.Param2 : "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 != null ? user.Param3 : "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 != null ? user.Param4 : "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 != null ? user.Param5 : "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // Reuses the same command and open connection for SELECT @@Identity. This
                    // returns the last identity value generated in this session, so it has to run
                    // on this connection right after the insert. It covers every scope of the
                    // session, triggers included.
                    ok = "Select @@Identity";
                    myCommand.CommandText = ok;
                    // @@Identity comes back as a decimal, which Convert.ToInt32 turns into the int
                    // key: 1042m becomes 1042. If the insert threw, this line never runs and
                    // compteur keeps its previous value.
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {
                // Failures are only stored in error; nothing is logged here.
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
        /// Returns RoomEvents rows selected by mode: 0 by compteur, 1 by roomId and 3 by bookingId,
        /// each using id, and 2 by eventId as text. The returned list is never null. No match, an
        /// unknown mode or an exception yields an empty or partly filled list, with any message
        /// kept in error.
        /// </summary>
        public List<TVTRoomEventBDD> getTVTRoomEventsSQL(int id, string eventId, int mode)
        {
            List<TVTRoomEventBDD> users = new List<TVTRoomEventBDD>();
            SqlConnection myConnection = null;
            try
            {
                // Set for modes 2 and 3, which then bind @eventId below.
                bool bEventId = false;
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();


                    string ok = "";
                    // A mode outside 0 to 3 leaves ok empty, so ExecuteReader throws and the catch
                    // hands back the empty list.
                    switch (mode)
                    {
                        case 0: ok = @"SELECT * FROM RoomEvents WHERE RoomEvents.compteur=@id;"; break;
                        case 1: ok = @"SELECT * FROM RoomEvents WHERE RoomEvents.roomId=@id;"; break;
                        case 2: ok = @"SELECT * FROM RoomEvents WHERE (RoomEvents.eventId=@eventId);"; bEventId = true; break;
                        case 3: ok = @"SELECT * FROM RoomEvents WHERE RoomEvents.bookingId=@id;"; bEventId = true; break;
                    }

                    SqlCommand myCommand = new SqlCommand(ok);
                    myCommand.Connection = myConnection;
                    // id is ignored in mode 2, which is why updateOrCreateTVTRoomEventsSQL can
                    // pass 0 there.
                    if (mode == 0 || mode == 1 || mode == 3)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (bEventId)
                    {
                        // A null eventId is bound as '', so it matches rows whose eventId is an
                        // empty string.
                        myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = eventId != null ? eventId : "";
                    }

                    SqlDataReader myReader = myCommand.ExecuteReader();

                    // Columns are read by ordinal from SELECT *, so these indexes depend on the
                    // physical column order of RoomEvents: 0 is compteur, 1 roomId, 2 eventId, and
                    // so on up to 20 roomName. Adding or moving a table column shifts every field
                    // after it. NULL columns are skipped, leaving that field at its default in the
                    // new object.
                    while (myReader.Read())
                    {
                        TVTRoomEventBDD user = new TVTRoomEventBDD();
                        if (!myReader.IsDBNull(0)) { user.compteur = myReader.GetInt32(0); }
                        if (!myReader.IsDBNull(1)) { user.roomId = myReader.GetInt32(1); }
                        if (!myReader.IsDBNull(2)) { user.eventId = myReader.GetString(2); }
                        if (!myReader.IsDBNull(3)) { user.status = myReader.GetInt32(3); }
                        if (!myReader.IsDBNull(4)) { user.author = myReader.GetString(4); }
                        if (!myReader.IsDBNull(5)) { user.authorId = myReader.GetInt32(5); }
                        if (!myReader.IsDBNull(6)) { user.StartDate = myReader.GetDateTime(6); }
                        if (!myReader.IsDBNull(7)) { user.EndDate = myReader.GetDateTime(7); }
                        if (!myReader.IsDBNull(8)) { user.CreatedDate = myReader.GetDateTime(8); }
                        if (!myReader.IsDBNull(9)) { user.lastModifiedDate = myReader.GetDateTime(9); }
                        if (!myReader.IsDBNull(10)) { user.lastModifiedBy = myReader.GetString(10); }
                        if (!myReader.IsDBNull(11)) { user.lastModifiedId = myReader.GetInt32(11); }
                        if (!myReader.IsDBNull(12)) { user.Param1 = myReader.GetString(12); }
                        if (!myReader.IsDBNull(13)) { user.Param2 = myReader.GetString(13); }
                        if (!myReader.IsDBNull(14)) { user.Param3 = myReader.GetString(14); }
                        if (!myReader.IsDBNull(15)) { user.Param4 = myReader.GetString(15); }
                        if (!myReader.IsDBNull(16)) { user.Param5 = myReader.GetString(16); }
                        if (!myReader.IsDBNull(17)) { user.bookingId = myReader.GetInt32(17); }
                        if (!myReader.IsDBNull(18)) { user.siteId = myReader.GetInt32(18); }
                        if (!myReader.IsDBNull(19)) { user.siteName = myReader.GetString(19); }
                        if (!myReader.IsDBNull(20)) { user.roomName = myReader.GetString(20); }

                        users.Add(user);
                    }
                    // Reader and command are released only on the success path; after an exception
                    // the finally block still closes the connection.
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();

                }

            }
            catch (Exception ex)
            {
                // The log entry holds the bare message without the method name, and the caller
                // still receives the list built up to the failure.
                error = ex.Message;
                AjouteDebugSQL(error);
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

            return users;

        }

        /// <summary>
        /// Stores a RoomEvents object, matching it first by compteur and then by eventId. With
        /// compteur 0 it searches by eventId (mode 2). If a row is found, that row's compteur is
        /// copied into the object and the row is updated; otherwise a new row is inserted. Example:
        /// compteur 0 and eventId "A1" already stored under compteur 57 gives user.compteur = 57,
        /// and TVTRoomEventUpdateSQL rewrites row 57. Only the first match is used. A failed lookup
        /// returns an empty list, which leads to an insert.
        /// </summary>
        public void updateOrCreateTVTRoomEventsSQL(TVTRoomEventBDD user)
        {
            AjouteDebugSQL("updateOrCreateTVTRoomEventsSQL " + user.title + " compteur=" + user.compteur.ToString());
            if (user.compteur != 0)
            {
                TVTRoomEventUpdateSQL(user);
            }
            else
            {
                List<TVTRoomEventBDD> users = getTVTRoomEventsSQL(0, user.eventId, 2);//2=searched with $eventId
                if (users != null && users.Count > 0)
                {
                    AjouteDebugSQL("updateOrCreateTVTRoomEventsSQL found");
                    user.compteur = users[0].compteur;
                    TVTRoomEventUpdateSQL(user);
                }
                else
                {
                    AjouteDebugSQL("updateOrCreateTVTRoomEventsSQL not found");
                    TVTRoomEventAddSQL(user);
                }
            }
        }

        /// <summary>
        /// Rewrites status, author, the dates, the last-modified fields and Param1 to Param5 of the
        /// RoomEvents row whose Compteur equals user.compteur. roomId, eventId, bookingId, siteId,
        /// siteName, roomName and CreatedDate are not in the SET list, so they keep their inserted
        /// values. lastModifiedDate comes from the object, not from the clock.
        /// </summary>
        public void TVTRoomEventUpdateSQL(TVTRoomEventBDD user)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string ok = @"UPDATE RoomEvents SET RoomEvents.[status]=@status,RoomEvents.[author]=@author,RoomEvents.[authorId]=@authorId,RoomEvents.[StartDate]=@StartDate,RoomEvents.[EndDate]=@EndDate,RoomEvents.[lastModifiedDate]=@lastModifiedDate,RoomEvents.[lastModifiedBy]=@lastModifiedBy,RoomEvents.[lastModifiedId]=@lastModifiedId,RoomEvents.[Param1]=@Param1,RoomEvents.[Param2]=@Param2,RoomEvents.[Param3]=@Param3,RoomEvents.[Param4]=@Param4,RoomEvents.[Param5]=@Param5 WHERE ((RoomEvents.Compteur)=@compteur);";
                    // Only the SQL text with its placeholders is logged; parameter values do not
                    // appear in the debug output.
                    AjouteDebugSQL("TVTRoomEventBDDUpdateSQL:"+ok);
                    SqlCommand myCommand = new SqlCommand(ok);

                    myCommand.Parameters.Add("@status", SqlDbType.Int).Value = user.status;
                    myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 512).Value = user.author != null ? user.author : "";
                    myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = user.authorId;
                    // StartDate, EndDate and lastModifiedDate must fall in the SQL DateTime range.
                    // An unset DateTime makes the command throw, and the failure ends up only in
                    // error and the log.
                    myCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = user.StartDate;
                    myCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = user.EndDate;
                    myCommand.Parameters.Add("@lastModifiedDate", SqlDbType.DateTime).Value = user.lastModifiedDate;
                    myCommand.Parameters.Add("@lastModifiedBy", SqlDbType.NVarChar, 512).Value = user.lastModifiedBy != null ? user.lastModifiedBy : "";
                    myCommand.Parameters.Add("@lastModifiedId", SqlDbType.Int).Value = user.lastModifiedId;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 != null ? user.Param1 : "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 != null ? user.Param2 : "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 != null ? user.Param3 : "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 != null ? user.Param4 : "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 != null ? user.Param5 : "";
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();


                }

            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTRoomEventBDDUpdateSQL: error:" + error);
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
        /// Deletes RoomEvents rows by mode: 0 by compteur, 1 by bookingId, 2 by eventId. Any other
        /// mode uses the compteur statement. Modes 1 and 2 can remove several rows at once, since
        /// bookingId and eventId are not the key. The affected-row count from ExecuteNonQuery is
        /// discarded, so callers cannot tell whether anything was deleted.
        /// </summary>
        public void TVTRoomEventDeleteSQL(int id, string eventId, int mode)
        {
            SqlConnection myConnection = null;

            try
            {
                // Log entries from this method, here and in the catch, carry the TVTComputerDelete
                // prefix.
                AjouteDebugSQL("TVTComputerDelete mode=" + mode.ToString() + " eventId=" + eventId);
                myConnection = new SqlConnection(myConnectionString);
                
                if (myConnection != null)
                {
                    myConnection.Open();

                    string ok;
                    switch (mode)
                    {
                        case 0: ok = @"DELETE FROM RoomEvents WHERE (((RoomEvents.compteur)=@id));"; break;
                        case 1: ok = @"DELETE FROM RoomEvents WHERE (((RoomEvents.bookingId)=@id));"; break;
                        case 2: ok = @"DELETE FROM RoomEvents WHERE (RoomEvents.eventId=@eventId);"; break;
                        default: ok = @"DELETE FROM RoomEvents WHERE (((RoomEvents.compteur)=@id));"; break;
                    }
                    SqlCommand myCommand = new SqlCommand(ok);
                    
                    // Binding follows the switch: id for modes 0 and 1, eventId for mode 2, with a
                    // null eventId sent as ''.
                    if(mode==1 || mode==0) myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    if (mode== 2) myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = eventId != null ? eventId : "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                }

            }
            catch (Exception ex)
            {
                AjouteDebugSQL("TVTComputerDelete: exception: " + ex.Message);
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

        public void TVTRoomEventAddSQL(TVTRoomEventBDD user)
        {

            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Column order and VALUES order must match; each value reaches its placeholder
                    // through its parameter name.
                    string ok = @"INSERT INTO RoomEvents([bookingId],[siteId],[roomId],[eventId],[status],[author],[authorId],[StartDate],[EndDate],[CreatedDate],[lastModifiedDate],[lastModifiedBy],[lastModifiedId],[siteName],[roomName],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@bookingId,@siteId,@roomId,@eventId,@status,@author,@authorId,@StartDate,@EndDate,@CreatedDate,@lastModifiedDate,@lastModifiedBy,@lastModifiedId,@siteName,@roomName,@Param1,@Param2,@Param3,@Param4,@Param5);";
                    
                    SqlCommand myCommand = new SqlCommand(ok);
                    
                    myCommand.Parameters.Add("@bookingId", SqlDbType.Int).Value = user.bookingId;
                    myCommand.Parameters.Add("@siteId", SqlDbType.Int).Value = user.siteId;
                    myCommand.Parameters.Add("@roomId", SqlDbType.Int).Value = user.roomId;
                    // A null eventId is stored as '', the same value the eventId lookup in
                    // updateOrCreateTVTRoomEventsSQL binds for a null. A later object with no
                    // eventId is therefore matched to this row.
                    myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = user.eventId != null ? user.eventId : "";
                    myCommand.Parameters.Add("@status", SqlDbType.Int).Value = user.status;
                    myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 512).Value = user.author != null ? user.author : "";
                    myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = user.authorId;
                    myCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = user.StartDate;
                    myCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = user.EndDate;
                    myCommand.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = user.CreatedDate;
                    myCommand.Parameters.Add("@lastModifiedDate", SqlDbType.DateTime).Value = user.lastModifiedDate;
                    myCommand.Parameters.Add("@lastModifiedBy", SqlDbType.NVarChar, 512).Value = user.lastModifiedBy != null ? user.lastModifiedBy : "";
                    myCommand.Parameters.Add("@lastModifiedId", SqlDbType.Int).Value = user.lastModifiedId;
                    myCommand.Parameters.Add("@siteName", SqlDbType.NVarChar, -1).Value = user.siteName != null ? user.siteName : "";
                    myCommand.Parameters.Add("@roomName", SqlDbType.NVarChar, 512).Value = user.roomName != null ? user.roomName : "";
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 != null ? user.Param1 : "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 != null ? user.Param2 : "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, -1).Value = user.Param3 != null ? user.Param3 : "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, -1).Value = user.Param4 != null ? user.Param4 : "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, -1).Value = user.Param5 != null ? user.Param5 : "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The same identity read-back as in TVTComputerdAddSQL; it must stay right
                    // after the insert on this connection.
                    ok = "Select @@Identity";
                    myCommand.CommandText = ok;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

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
        /// Reads RoomBraraLinEvents rows into TVTRoomTVToolsEventBDD objects through the read
        /// connection. Modes 0, 1, 3 and 4 filter with id on compteur, roomId or bookingId; mode 2
        /// filters on eventId. Modes 5 and 6 return the events of a batId or roomId that overlap
        /// the window from dt to dt plus nbreJour days. Any other mode, no match or an exception
        /// gives an empty list; a failure mid-read returns the rows gathered so far.
        /// </summary>
        public List<TVTRoomTVToolsEventBDD> getTVTRoomTVToolsEventsSQL(int id, string eventId, int mode, DateTime dt, int nbreJour = 1)
        {
            List<TVTRoomTVToolsEventBDD> users = new List<TVTRoomTVToolsEventBDD>();
            SqlConnection myConnection = null;
            try
            {
                int bEventId = 0;//0 no including id; 1 for eventId; 2 for dt
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();


                    string ok = "";
                    switch (mode)
                    {
                        case 0: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.compteur=@id;"; break;
                        case 1: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.roomId=@id;"; break;
                        case 2: ok = @"SELECT * FROM RoomBraraLinEvents WHERE (RoomBraraLinEvents.eventId=@eventId);"; bEventId = 1; break;
                        case 3: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.bookingId=@id;"; bEventId = 1; break;
                        case 4: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.bookingId=@id;"; bEventId = 1; break;
                        // The four OR branches together select events overlapping the window:
                        // fully inside it, starting before and running past its start, running
                        // past its end, or covering it entirely. Example with dt = day 1 10:00 and
                        // nbreJour = 1, so the window ends day 2 10:00. An event from 08:00 to
                        // 12:00 on day 1 matches the second branch. One from day 2 09:00 to 11:00
                        // matches the third. One from 09:00 to 10:00 on day 1 only touches the
                        // start and is excluded.
                        case 5: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.batId=@id AND ((RoomBraraLinEvents.StartDate >= @maDate AND RoomBraraLinEvents.EndDate <= @maDateEnd) OR (RoomBraraLinEvents.StartDate < @maDate AND RoomBraraLinEvents.EndDate > @maDate) OR (RoomBraraLinEvents.StartDate < @maDateEnd AND RoomBraraLinEvents.EndDate > @maDateEnd) OR (RoomBraraLinEvents.StartDate < @maDate AND RoomBraraLinEvents.EndDate > @maDateEnd));"; bEventId = 2; break;
                        // The same overlap test, keyed on roomId instead of batId.
                        case 6: ok = @"SELECT * FROM RoomBraraLinEvents WHERE RoomBraraLinEvents.roomId=@id AND ((RoomBraraLinEvents.StartDate >= @maDate AND RoomBraraLinEvents.EndDate <= @maDateEnd) OR (RoomBraraLinEvents.StartDate < @maDate AND RoomBraraLinEvents.EndDate > @maDate) OR (RoomBraraLinEvents.StartDate < @maDateEnd AND RoomBraraLinEvents.EndDate > @maDateEnd) OR (RoomBraraLinEvents.StartDate < @maDate AND RoomBraraLinEvents.EndDate > @maDateEnd));"; bEventId = 2; break;
                    }

                    SqlCommand myCommand = new SqlCommand(ok);
                    myCommand.Connection = myConnection;
                    // id is bound for every listed mode except 2.
                    if (mode == 0 || mode == 1 || mode == 3 || mode == 4 || mode == 5 || mode == 6)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (bEventId == 1)
                    {
                        myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = eventId != null ? eventId : "";
                    }
                    if (bEventId == 2)
                    {
                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                        // @maDateEnd is dt plus nbreJour whole days, with dt keeping its time of
                        // day. With the default of 1, dt = day 1 14:30 gives a window ending day 2
                        // 14:30.
                        myCommand.Parameters.Add("@maDateEnd", SqlDbType.DateTime).Value = dt.AddDays(nbreJour);
                    }

                    SqlDataReader myReader = myCommand.ExecuteReader();

                    // Ordinals again depend on the table's column order, here 0 compteur up to 41
                    // anonymous. Column 5 is authorMail, so every index from authorId on is one
                    // higher than in getTVTRoomEventsSQL. Each Get call must match the SQL column
                    // type, or it throws and the partial list is returned.
                    while (myReader.Read())
                    {
                        TVTRoomTVToolsEventBDD user = new TVTRoomTVToolsEventBDD();
                        if (!myReader.IsDBNull(0)) { user.compteur = myReader.GetInt32(0); }
                        if (!myReader.IsDBNull(1)) { user.roomId = myReader.GetInt32(1); }
                        if (!myReader.IsDBNull(2)) { user.eventId = myReader.GetString(2); }
                        if (!myReader.IsDBNull(3)) { user.status = myReader.GetInt32(3); }
                        if (!myReader.IsDBNull(4)) { user.author = myReader.GetString(4); }
                        if (!myReader.IsDBNull(5)) { user.authorMail = myReader.GetString(5); }
                        if (!myReader.IsDBNull(6)) { user.authorId = myReader.GetInt32(6); }
                        if (!myReader.IsDBNull(7)) { user.StartDate = myReader.GetDateTime(7); }
                        if (!myReader.IsDBNull(8)) { user.EndDate = myReader.GetDateTime(8); }
                        if (!myReader.IsDBNull(9)) { user.CreatedDate = myReader.GetDateTime(9); }
                        if (!myReader.IsDBNull(10)) { user.lastModifiedDate = myReader.GetDateTime(10); }
                        if (!myReader.IsDBNull(11)) { user.lastModifiedBy = myReader.GetString(11); }
                        if (!myReader.IsDBNull(12)) { user.lastModifiedId = myReader.GetInt32(12); }
                        if (!myReader.IsDBNull(13)) { user.Param1 = myReader.GetString(13); }
                        if (!myReader.IsDBNull(14)) { user.Param2 = myReader.GetString(14); }
                        if (!myReader.IsDBNull(15)) { user.Param3 = myReader.GetString(15); }
                        if (!myReader.IsDBNull(16)) { user.Param4 = myReader.GetString(16); }
                        if (!myReader.IsDBNull(17)) { user.Param5 = myReader.GetString(17); }
                        if (!myReader.IsDBNull(18)) { user.title = myReader.GetString(18); }
                        if (!myReader.IsDBNull(19)) { user.description = myReader.GetString(19); }
                        if (!myReader.IsDBNull(20)) { user.participants = myReader.GetString(20); }
                        if (!myReader.IsDBNull(21)) { user.attachment1 = myReader.GetString(21); }
                        if (!myReader.IsDBNull(22)) { user.attachment2 = myReader.GetString(22); }
                        if (!myReader.IsDBNull(23)) { user.attachment3 = myReader.GetString(23); }
                        if (!myReader.IsDBNull(24)) { user.colorID = myReader.GetString(24); }
                        if (!myReader.IsDBNull(25)) { user.categories = myReader.GetString(25); }
                        if (!myReader.IsDBNull(26)) { user.location = myReader.GetString(26); }
                        if (!myReader.IsDBNull(27)) { user.alterName = myReader.GetString(27); }
                        if (!myReader.IsDBNull(28)) { user.recurrenceType = myReader.GetInt32(28); }
                        if (!myReader.IsDBNull(29)) { user.recurrence = myReader.GetString(29); }
                        if (!myReader.IsDBNull(30)) { user.exception = myReader.GetString(30); }
                        if (!myReader.IsDBNull(31)) { user.recurringEventId = myReader.GetInt32(31); }
                        if (!myReader.IsDBNull(32)) { user.placeN = myReader.GetString(32); }
                        if (!myReader.IsDBNull(33)) { user.placeT = myReader.GetString(33); }
                        if (!myReader.IsDBNull(34)) { user.linked = myReader.GetInt32(34); }
                        if (!myReader.IsDBNull(35)) { user.synchro = myReader.GetInt32(35); }
                        if (!myReader.IsDBNull(36)) { user.confCode = myReader.GetInt32(36); }
                        if (!myReader.IsDBNull(37)) { user.confirmed = myReader.GetInt32(37); }
                        if (!myReader.IsDBNull(38)) { user.batId = myReader.GetInt32(38); }
                        if (!myReader.IsDBNull(39)) { user.solId = myReader.GetInt32(39); }
                        if (!myReader.IsDBNull(40)) { user.doNotShow = myReader.GetInt32(40); }
                        if (!myReader.IsDBNull(41)) { user.anonymous = myReader.GetInt32(41); }

                        bool bAdd = true;
                        if (bAdd) users.Add(user);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();

                }

            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL(error);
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

            // Returned even after a failure, so callers must check error to tell an empty result
            // from a failed read.
            return users;

        }



    }
}
