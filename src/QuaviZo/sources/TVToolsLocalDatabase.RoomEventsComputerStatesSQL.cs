/*
 * Reads and writes three SQL Server tables: RoomBraraLinEvents, its per-occurrence rows in
 * RoomBraraLinEventsRecur, and ComputersStates. Apart from the dispatcher
 * updateOrCreateTELREVEXComputerStatesSQL, each method opens its own connection, reading through
 * myConnectionStringRead and writing through myConnectionString, and sends values only as typed
 * parameters. Each closes and disposes its connection in finally, and records failures in the
 * shared error field, through AjouteDebugSQL, or both, so callers see an empty or unchanged result
 * rather than an exception. Inserts fetch the new identity with @@Identity on the same connection
 * and store it in the object's compteur, which the update and delete methods then use as their
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Overwrites every listed column of the RoomBraraLinEvents row whose Compteur equals
        /// user.compteur with the object's values. roomId is not in the SET list, so an update
        /// never moves an event to another room. The object's own CreatedDate is written back,
        /// whereas the add method stamps the creation time itself. When no row matches, for example
        /// compteur 0 on an object that was never added, nothing changes and no error is raised.
        /// </summary>
        public void TELREVEXRoomBraraLinEventUpdateSQL(QuaviZo.sources.TVTRoomTVToolsEventBDD user)
        {
            // faitArgument runs on the event before any field is copied into a parameter; its
            // return value is not used here.
            user.faitArgument();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // SQL Server binds these parameters by name, so each @name in the query has
                    // exactly one Parameters.Add below. A new column needs both a SET entry and a
                    // matching parameter, and the order of the Add calls does not matter.
                    string myQuery = "UPDATE RoomBraraLinEvents SET RoomBraraLinEvents.[eventId]=@eventId,RoomBraraLinEvents.[status]=@status,RoomBraraLinEvents.[author]=@author,RoomBraraLinEvents.[authorMail]=@authorMail,RoomBraraLinEvents.[authorId]=@authorId,RoomBraraLinEvents.[StartDate]=@StartDate,RoomBraraLinEvents.[EndDate]=@EndDate,RoomBraraLinEvents.[CreatedDate]=@CreatedDate,RoomBraraLinEvents.[lastModifiedDate]=@lastModifiedDate,RoomBraraLinEvents.[lastModifiedBy]=@lastModifiedBy,RoomBraraLinEvents.[lastModifiedId]=@lastModifiedId,RoomBraraLinEvents.[Param1]=@Param1,RoomBraraLinEvents.[Param2]=@Param2,RoomBraraLinEvents.[Param3]=@Param3,RoomBraraLinEvents.[Param4]=@Param4,RoomBraraLinEvents.[Param5]=@Param5,RoomBraraLinEvents.[title]=@title,RoomBraraLinEvents.[description]=@description,RoomBraraLinEvents.[participants]=@participants,RoomBraraLinEvents.[attachment1]=@attachment1,RoomBraraLinEvents.[attachment2]=@attachment2,RoomBraraLinEvents.[attachment3]=@attachment3,RoomBraraLinEvents.[colorID]=@colorID,RoomBraraLinEvents.[categories]=@categories,RoomBraraLinEvents.[location]=@location,RoomBraraLinEvents.[alterName]=@alterName,RoomBraraLinEvents.[recurrenceType]=@recurrenceType,RoomBraraLinEvents.[recurrence]=@recurrence,RoomBraraLinEvents.[exception]=@exception,RoomBraraLinEvents.[recurringEventId]=@recurringEventId,RoomBraraLinEvents.[placeN]=@placeN,RoomBraraLinEvents.[placeT]=@placeT,RoomBraraLinEvents.[linked]=@linked,RoomBraraLinEvents.[synchro]=@synchro,RoomBraraLinEvents.[confCode]=@confCode,RoomBraraLinEvents.[confirmed]=@confirmed,RoomBraraLinEvents.[batId]=@batId,RoomBraraLinEvents.[solId]=@solId,RoomBraraLinEvents.[doNotShow]=@doNotShow,RoomBraraLinEvents.[anonymous]=@anonymous WHERE ((RoomBraraLinEvents.Compteur)=@compteur);";
                    AjouteDebugSQL("TELREVEXRoomEventBDDUpdateSQL:" + myQuery);
                    SqlCommand myCommand = new SqlCommand(myQuery);

                    // A size of -1 sends eventId as nvarchar(max) text, whereas the recurrence
                    // methods pass eventId as an Int.
                    myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = user.eventId;
                    myCommand.Parameters.Add("@status", SqlDbType.Int).Value = user.status;
                    myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 512).Value = user.author ?? "";
                    myCommand.Parameters.Add("@authorMail", SqlDbType.NVarChar, 255).Value = user.authorMail ?? "";
                    myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = user.authorId;
                    myCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = user.StartDate;
                    myCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = user.EndDate;
                    myCommand.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = user.CreatedDate;
                    myCommand.Parameters.Add("@lastModifiedDate", SqlDbType.DateTime).Value = user.lastModifiedDate;
                    myCommand.Parameters.Add("@lastModifiedBy", SqlDbType.NVarChar, 512).Value = user.lastModifiedBy ?? "";
                    myCommand.Parameters.Add("@lastModifiedId", SqlDbType.Int).Value = user.lastModifiedId;
                    myCommand.Parameters.Add("@Param1", SqlDbType.Text).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.Text).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.Text).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.Text).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.Text).Value = user.Param5;
                    myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 512).Value = user.title ?? "";
                    myCommand.Parameters.Add("@description", SqlDbType.Text).Value = user.description;
                    myCommand.Parameters.Add("@participants", SqlDbType.NVarChar, 512).Value = user.participants ?? "";
                    myCommand.Parameters.Add("@attachment1", SqlDbType.NVarChar, 512).Value = user.attachment1 ?? "";
                    myCommand.Parameters.Add("@attachment2", SqlDbType.NVarChar, 512).Value = user.attachment2 ?? "";
                    myCommand.Parameters.Add("@attachment3", SqlDbType.NVarChar, 512).Value = user.attachment3 ?? "";
                    myCommand.Parameters.Add("@colorID", SqlDbType.NVarChar, 512).Value = user.colorID ?? "";
                    myCommand.Parameters.Add("@categories", SqlDbType.NVarChar, -1).Value = user.categories ?? "";
                    myCommand.Parameters.Add("@location", SqlDbType.NVarChar, 512).Value = user.location ?? "";
                    myCommand.Parameters.Add("@alterName", SqlDbType.NVarChar, 512).Value = user.alterName ?? "";
                    myCommand.Parameters.Add("@recurrenceType", SqlDbType.Int).Value = user.recurrenceType;
                    myCommand.Parameters.Add("@recurrence", SqlDbType.NVarChar, 512).Value = user.recurrence ?? "";
                    myCommand.Parameters.Add("@exception", SqlDbType.NVarChar, 512).Value = user.exception ?? "";
                    myCommand.Parameters.Add("@recurringEventId", SqlDbType.Int).Value = user.recurringEventId;
                    myCommand.Parameters.Add("@placeN", SqlDbType.NVarChar, 512).Value = user.placeN ?? "";
                    myCommand.Parameters.Add("@placeT", SqlDbType.NVarChar, 512).Value = user.placeT ?? "";
                    myCommand.Parameters.Add("@linked", SqlDbType.Int).Value = user.linked;
                    myCommand.Parameters.Add("@synchro", SqlDbType.Int).Value = user.synchro;
                    myCommand.Parameters.Add("@confCode", SqlDbType.Int).Value = user.confCode;
                    myCommand.Parameters.Add("@confirmed", SqlDbType.Int).Value = user.confirmed;
                    myCommand.Parameters.Add("@batId", SqlDbType.Int).Value = user.batId;
                    myCommand.Parameters.Add("@solId", SqlDbType.Int).Value = user.solId;
                    myCommand.Parameters.Add("@doNotShow", SqlDbType.Int).Value = user.doNotShow;
                    myCommand.Parameters.Add("@anonymous", SqlDbType.Int).Value = user.anonymous;
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    myCommand.Connection = myConnection;
                    // ExecuteNonQuery reports no error when zero rows match, so a stale compteur
                    // fails silently.
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TELREVEXRoomBraraLinEventBDDUpdateSQL: error:" + error);
            }
            finally
            {
                // The finally block runs on success and on exception: it closes the connection
                // only if it is still open and always disposes it, and the null guard covers a
                // constructor that threw.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Deletes event rows chosen by mode: 1 matches bookingId against id, 2 matches the eventId
        /// text, and any other value matches compteur against id. Mode 2 removes every row that
        /// shares the eventId, for example all rows stored under "abc" at once, while the other
        /// modes use the integer id and ignore eventId. The occurrence rows in
        /// RoomBraraLinEventsRecur are not touched here; TELREVEXRoomBraraLinEventRecurDeleteSQL
        /// removes those.
        /// </summary>
        public void TELREVEXRoomBraraLinEventDeleteSQL(int id, string eventId, int mode)
        {
            SqlConnection myConnection = null;
            try
            {
                // The log entry is written before connecting, so it appears even when the
                // connection fails.
                AjouteDebugSQL("TELREVEXRoomBraraLinEventDeleteSQL mode=" + mode.ToString() + " eventId=" + eventId);

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    switch (mode)
                    {
                        case 1:
                            myQuery = "DELETE FROM RoomBraraLinEvents WHERE (((RoomBraraLinEvents.bookingId)=@id));";
                            break;
                        case 2:
                            myQuery = "DELETE FROM RoomBraraLinEvents WHERE (RoomBraraLinEvents.eventId=@eventId);";
                            break;
                        default:
                            myQuery = "DELETE FROM RoomBraraLinEvents WHERE (((RoomBraraLinEvents.compteur)=@id));";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);

                    // Only the parameter that the chosen query contains is added.
                    if (mode == 2) myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = eventId ?? "";
                    else myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("TELREVEXRoomBraraLinEventDeleteSQL: exception: " + e.Message);
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts the event with all its fields, including roomId, and returns the same object
        /// with compteur set to the new row's identity. CreatedDate is always the current UTC time,
        /// whatever the object holds, and null strings, including the Param fields and description,
        /// are stored as empty strings. On failure the message goes to error and compteur keeps its
        /// previous value, so for a new object a compteur still at 0 shows that nothing was stored.
        /// </summary>
        public QuaviZo.sources.TVTRoomTVToolsEventBDD TELREVEXRoomBraraLinEventAddSQL(QuaviZo.sources.TVTRoomTVToolsEventBDD user)
        {
            user.faitArgument();
            SqlConnection myConnection = null;
            AjouteDebugSQL("TELREVEXRoomBraraLinEventAddSQL");
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    String myQuery = "INSERT INTO RoomBraraLinEvents([roomId],[eventId],[status],[author],[authorMail],[authorId],[StartDate],[EndDate],[CreatedDate],[lastModifiedDate],[lastModifiedBy],[lastModifiedId],[Param1],[Param2],[Param3],[Param4],[Param5],[title],[description],[participants],[attachment1],[attachment2],[attachment3],[colorID],[categories],[location],[alterName],[recurrenceType],[recurrence],[exception],[recurringEventId],[placeN],[placeT],[linked],[synchro],[confCode],[confirmed],[batId],[solId],[doNotShow],[anonymous]) VALUES (@roomId,@eventId,@status,@author,@authorMail,@authorId,@StartDate,@EndDate,@CreatedDate,@lastModifiedDate,@lastModifiedBy,@lastModifiedId,@Param1,@Param2,@Param3,@Param4,@Param5,@title,@description,@participants,@attachment1,@attachment2,@attachment3,@colorID,@categories,@location,@alterName,@recurrenceType,@recurrence,@exception,@recurringEventId,@placeN,@placeT,@linked,@synchro,@confCode,@confirmed,@batId,@solId,@doNotShow,@anonymous);";

                    AjouteDebugSQL("TELREVEXRoomBraraLinEventAddSQL: myQuery=" + myQuery);
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@roomId", SqlDbType.Int).Value = user.roomId;
                    myCommand.Parameters.Add("@eventId", SqlDbType.NVarChar, -1).Value = user.eventId;
                    myCommand.Parameters.Add("@status", SqlDbType.Int).Value = user.status;
                    myCommand.Parameters.Add("@author", SqlDbType.NVarChar, 512).Value = user.author ?? "";
                    myCommand.Parameters.Add("@authorMail", SqlDbType.NVarChar, 512).Value = user.authorMail ?? "";
                    myCommand.Parameters.Add("@authorId", SqlDbType.Int).Value = user.authorId;
                    myCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = user.StartDate;
                    myCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = user.EndDate;
                    myCommand.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = DateTime.UtcNow;
                    myCommand.Parameters.Add("@lastModifiedDate", SqlDbType.DateTime).Value = user.lastModifiedDate;
                    myCommand.Parameters.Add("@lastModifiedBy", SqlDbType.NVarChar, 512).Value = user.lastModifiedBy ?? "";
                    myCommand.Parameters.Add("@lastModifiedId", SqlDbType.Int).Value = user.lastModifiedId;
                    myCommand.Parameters.Add("@Param1", SqlDbType.Text).Value = user.Param1 ?? "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.Text).Value = user.Param2 ?? "";
                    myCommand.Parameters.Add("@Param3", SqlDbType.Text).Value = user.Param3 ?? "";
                    myCommand.Parameters.Add("@Param4", SqlDbType.Text).Value = user.Param4 ?? "";
                    myCommand.Parameters.Add("@Param5", SqlDbType.Text).Value = user.Param5 ?? "";
                    myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 512).Value = user.title ?? "";
                    myCommand.Parameters.Add("@description", SqlDbType.Text).Value = user.description ?? "";
                    myCommand.Parameters.Add("@participants", SqlDbType.NVarChar, 512).Value = user.participants ?? "";
                    myCommand.Parameters.Add("@attachment1", SqlDbType.NVarChar, 512).Value = user.attachment1 ?? "";
                    myCommand.Parameters.Add("@attachment2", SqlDbType.NVarChar, 512).Value = user.attachment2 ?? "";
                    myCommand.Parameters.Add("@attachment3", SqlDbType.NVarChar, 512).Value = user.attachment3 ?? "";
                    myCommand.Parameters.Add("@colorID", SqlDbType.NVarChar, 512).Value = user.colorID ?? "";
                    myCommand.Parameters.Add("@categories", SqlDbType.NVarChar, -1).Value = user.categories ?? "";
                    myCommand.Parameters.Add("@location", SqlDbType.NVarChar, 512).Value = user.location ?? "";
                    myCommand.Parameters.Add("@alterName", SqlDbType.NVarChar, 512).Value = user.alterName ?? "";
                    myCommand.Parameters.Add("@recurrenceType", SqlDbType.Int).Value = user.recurrenceType;
                    myCommand.Parameters.Add("@recurrence", SqlDbType.NVarChar, 512).Value = user.recurrence ?? "";
                    myCommand.Parameters.Add("@exception", SqlDbType.NVarChar, 512).Value = user.exception ?? "";
                    myCommand.Parameters.Add("@recurringEventId", SqlDbType.Int).Value = user.recurringEventId;
                    myCommand.Parameters.Add("@placeN", SqlDbType.NVarChar, 512).Value = user.placeN ?? "";
                    myCommand.Parameters.Add("@placeT", SqlDbType.NVarChar, 512).Value = user.placeT ?? "";
                    myCommand.Parameters.Add("@linked", SqlDbType.Int).Value = user.linked;
                    myCommand.Parameters.Add("@synchro", SqlDbType.Int).Value = user.synchro;
                    myCommand.Parameters.Add("@confCode", SqlDbType.Int).Value = user.confCode;
                    myCommand.Parameters.Add("@confirmed", SqlDbType.Int).Value = user.confirmed;
                    myCommand.Parameters.Add("@batId", SqlDbType.Int).Value = user.batId;
                    myCommand.Parameters.Add("@solId", SqlDbType.Int).Value = user.solId;
                    myCommand.Parameters.Add("@doNotShow", SqlDbType.Int).Value = user.doNotShow;
                    myCommand.Parameters.Add("@anonymous", SqlDbType.Int).Value = user.anonymous;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The same command object is reused with new text. Select @@Identity on this
                    // still-open connection returns the identity that the insert just produced,
                    // and Convert turns its decimal result into compteur. The insert's parameters
                    // stay attached to the command, but the identity query ignores them.
                    myQuery = "Select @@Identity";
                    myCommand.CommandText = myQuery;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("TELREVEXRoomBraraLinEventAddSQL: error=" + e.Message);
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return user;
        }

        /// <summary>
        /// Returns occurrence rows selected by mode: 0 by compteur, 1 by roomId, 2 by eventId, 4 by
        /// roomId within a start-date window, and 5 by eventId within a start-date window. The list
        /// is created first and returned in every case, so a failure yields the rows read before
        /// it, usually none, with the message in error. Mode 3, or any other value not listed,
        /// leaves the query text empty; execution then throws, and an empty list is returned.
        /// </summary>
        public List<QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD> getTELREVEXRoomBraraLinEventsRecurSQL(int id, int mode, DateTime dt, int nbreJour = 1)
        {
            List<QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD> l = new List<QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD>();
            SqlConnection myConnection = null;
            try
            {
                // mdt marks the windowed modes, which are the only queries that contain the two
                // date parameters.
                int mdt = 0;
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    switch (mode)
                    {
                        case 0:
                            myQuery = "SELECT * FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.compteur=@id;";
                            break;
                        case 1:
                            myQuery = "SELECT * FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.roomId=@id;";
                            break;
                        case 2:
                            myQuery = "SELECT * FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.eventId=@id;";
                            break;
                        case 4:
                            // BETWEEN includes both ends. Example: with dt at midnight and
                            // nbreJour 1, the window covers starts from that midnight up to and
                            // including the next midnight, so an occurrence that starts exactly at
                            // the next midnight appears in the results for both days.
                            myQuery = "SELECT * FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.roomId=@id AND (RoomBraraLinEventsRecur.StartDate BETWEEN @maDate AND @maDateEnd);";
                            mdt = 1;
                            break;
                        case 5:
                            myQuery = "SELECT * FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.eventId=@id AND (RoomBraraLinEventsRecur.StartDate BETWEEN @maDate AND @maDateEnd);";
                            mdt = 1;
                            break;
                    }
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id; // ATTENTION ne gère pas les id de plus de 2 milliards !!!!!

                    if (mdt == 1)
                    {
                        // Only StartDate is tested, so an occurrence that began before dt and is
                        // still running is not returned.
                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                        myCommand.Parameters.Add("@maDateEnd", SqlDbType.DateTime).Value = dt.AddDays(nbreJour);
                    }


                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD user = new QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD();
                        // Columns are read by position, so the table must keep the order compteur,
                        // solId, batId, roomId, eventId, StartDate, EndDate; a NULL column leaves
                        // the new object's default value in place.
                        if (myReader.IsDBNull(0) == false) user.compteur = myReader.GetInt32(0);
                        if (myReader.IsDBNull(1) == false) user.solId = myReader.GetInt32(1);
                        if (myReader.IsDBNull(2) == false) user.batId = myReader.GetInt32(2);
                        if (myReader.IsDBNull(3) == false) user.roomId = myReader.GetInt32(3);
                        if (myReader.IsDBNull(4) == false) user.eventId = myReader.GetInt32(4);
                        if (myReader.IsDBNull(5) == false) user.StartDate = myReader.GetDateTime(5);
                        if (myReader.IsDBNull(6) == false) user.EndDate = myReader.GetDateTime(6);
                        l.Add(user);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return l;
        }

        /// <summary>
        /// Deletes occurrence rows. Mode 1 removes every row of the event whose integer eventId
        /// equals id, and any other mode removes the rows whose compteur equals id. When no row
        /// matches, nothing is deleted and no error is raised.
        /// </summary>
        public void TELREVEXRoomBraraLinEventRecurDeleteSQL(int id, int mode)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery;

                    if (mode == 1) myQuery = "DELETE FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.eventId=@id;";
                    else myQuery = "DELETE FROM RoomBraraLinEventsRecur WHERE RoomBraraLinEventsRecur.compteur=@id;";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("TELREVEXRoomBraraLinEventRecurDeleteSQL: exception: " + e.Message);
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts one RoomBraraLinEventsRecur row per list element on a single connection, with
        /// one command per element. A null or empty list returns before any connection is opened.
        /// There is no transaction: if element 3 of 5 fails, elements 1 and 2 stay inserted, the
        /// rest are skipped and the message goes to error. Identities are not read back, so each
        /// element keeps its compteur.
        /// </summary>
        public void TELREVEXRoomBraraLinEventRecurAddSQL(List<QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD> userl)
        {
            SqlConnection myConnection = null;
            // This entry is logged even for an empty list, because the emptiness check comes after
            // it.
            AjouteDebugSQL("TELREVEXRoomBraraLinEventRecurAddSQL");
            if (userl == null || userl.Count == 0)
            {
                return;
            }

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    {
                        for (int i = 0; i < userl.Count; i++)
                        {
                            QuaviZo.sources.TELREVEXRoomBraraLinEventRecurBDD user = userl[i];
                            // The query text is the same for every element and only the parameter
                            // values change; each command is disposed before the next one is
                            // built.
                            String myQuery = "INSERT INTO RoomBraraLinEventsRecur([solId],[batId],[roomId],[eventId],[StartDate],[EndDate]) VALUES (@solId,@batId,@roomId,@eventId,@StartDate,@EndDate);";
                            AjouteDebugSQL("TELREVEXRoomBraraLinEventRecurAddSQL: myQuery=" + myQuery);
                            SqlCommand myCommand = new SqlCommand(myQuery);
                            myCommand.Parameters.Add("@solId", SqlDbType.Int).Value = user.solId;
                            myCommand.Parameters.Add("@batId", SqlDbType.Int).Value = user.batId;
                            myCommand.Parameters.Add("@roomId", SqlDbType.Int).Value = user.roomId;
                            myCommand.Parameters.Add("@eventId", SqlDbType.Int).Value = user.eventId;
                            myCommand.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = user.StartDate;
                            myCommand.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = user.EndDate;

                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("TELREVEXRoomBraraLinEventRecurAddSQL: error=" + e.Message);
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Returns ComputersStates rows: mode 1 only those whose compteurC equals id, any other
        /// mode the whole table with id ignored. Columns are read by position in the order
        /// compteur, compteurC, compteurEVW, state, stateDate, and NULL columns keep the defaults
        /// of a new TELREVEXComputerState. On failure, the list holds the rows read before the
        /// error.
        /// </summary>
        public List<QuaviZo.sources.TELREVEXComputerState> getTELREVEXComputerStatesSQL(int id, int mode)
        {
            List<QuaviZo.sources.TELREVEXComputerState> l = new List<QuaviZo.sources.TELREVEXComputerState>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    if (mode == 1) myQuery = "SELECT * FROM ComputersStates WHERE ComputersStates.compteurC=@id;";
                    else myQuery = "SELECT * FROM ComputersStates;";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // @id is added only in mode 1, because the unfiltered query has no placeholder
                    // for it.
                    if (mode == 1) myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id; // ATTENTION ne gère pas les id de plus de 2 milliards !!!!!

                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        QuaviZo.sources.TELREVEXComputerState user = new QuaviZo.sources.TELREVEXComputerState();
                        if (myReader.IsDBNull(0) == false) user.compteur = myReader.GetInt32(0);
                        if (myReader.IsDBNull(1) == false) user.compteurC = myReader.GetInt32(1);
                        if (myReader.IsDBNull(2) == false) user.compteurEVW = myReader.GetInt32(2);
                        if (myReader.IsDBNull(3) == false) user.state = myReader.GetInt32(3);
                        if (myReader.IsDBNull(4) == false) user.stateDate = myReader.GetDateTime(4);

                        l.Add(user);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return l;
        }

        public void updateOrCreateTELREVEXComputerStatesSQL(QuaviZo.sources.TELREVEXComputerState user)
        {
            // A compteur of 0 means the state was never stored: it is inserted, and the add writes
            // the new identity into compteur, so a second call with the same object updates that
            // row instead of adding another. Example: a new object gets compteur 17 from the
            // insert, and the next call updates row 17. If the insert fails, compteur stays 0 and
            // the next call tries to insert again.
            if (user.compteur != 0)
            {
                //already exists 
                TELREVEXComputerStateUpdateSQL(user);
            }
            else
            {
                //create new
                TELREVEXComputerStatedAddSQL(user);
            }
        }
        /// <summary>
        /// Overwrites compteurC, compteurEVW, state and stateDate of the row whose Compteur equals
        /// user.compteur. stateDate comes from the object, not from the clock, so the caller
        /// supplies the time. A compteur with no matching row updates nothing and raises no error.
        /// </summary>
        public void TELREVEXComputerStateUpdateSQL(QuaviZo.sources.TELREVEXComputerState user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "UPDATE ComputersStates SET ComputersStates.[compteurC]=@compteurC,ComputersStates.[compteurEVW]=@compteurEVW,ComputersStates.[state]=@state,ComputersStates.[stateDate]=@maDate WHERE ((ComputersStates.Compteur)=@compteur);";
                    AjouteDebugSQL("TELREVEXComputerStateUpdateSQL:" + myQuery);
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@compteurC", SqlDbType.Int).Value = user.compteurC;
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.stateDate;
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("TELREVEXComputerStateUpdateSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Mode 1 deletes every state row whose compteurC equals id, and other modes delete by
        /// compteur. Failures only set error; unlike the other writers in this class, nothing is
        /// logged.
        /// </summary>
        public void TELREVEXComputerStateDeleteSQL(int id, int mode)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    if (mode == 1) myQuery = "DELETE FROM ComputersStates WHERE (((ComputersStates.compteurC)=@id));";
                    else myQuery = "DELETE FROM ComputersStates WHERE (((ComputersStates.compteur)=@id));";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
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
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts a state row and writes its identity into user.compteur;
        /// updateOrCreateTELREVEXComputerStatesSQL depends on that value to switch to updates. A
        /// failure is only logged: error keeps whatever it held before, and compteur keeps its old
        /// value.
        /// </summary>
        public void TELREVEXComputerStatedAddSQL(QuaviZo.sources.TELREVEXComputerState user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    String myQuery = "INSERT INTO ComputersStates([compteurC],[compteurEVW],[state],[stateDate]) VALUES (@compteurC,@compteurEVW,@state,@maDate);";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@compteurC", SqlDbType.Int).Value = user.compteurC;
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.stateDate;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The query runs on the same open connection, so @@Identity refers to the
                    // insert just made in this session.
                    myQuery = "Select @@Identity";
                    myCommand.CommandText = myQuery;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                AjouteDebugSQL("TELREVEXComputerStateAddSql error=" + e.Message);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


    }
}
