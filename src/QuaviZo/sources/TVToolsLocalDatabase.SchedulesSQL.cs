/*
 * Reads and writes rows of the Schedules table and resolves which schedule applies to a given day
 * and level. Public methods without a connection argument open their own SqlConnection, delegate
 * to an overload taking a ref SqlConnection, record any exception in the error field (most also
 * send it to AjouteDebugSQL), and close and dispose the connection in finally. The ref overloads
 * expect an already open connection, and the create, update and delete ones let exceptions reach
 * their caller. Day lookups go through trouveScheduleSQL, a cascade of exact date, per-weekday
 * type and generic type 1. chercheSemaineSQL calls that cascade once per day, then loads each
 * distinct schedule's elements only once.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Data.SqlClient;


namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {

        /// <summary>
        /// Builds one entry per requested day for a level, in one of three modes, over a single
        /// read connection that is shared by every lookup in the call. A day with no schedule gets
        /// a null entry, so index i of the result always matches day i. An unknown mode returns an
        /// empty list.
        /// </summary>
        public List<Schedule> chercheSemaineSQL(DateTime debutJournee, int levelID, int dayNumber, int mode)
        {
            List<Schedule> result = new List<Schedule>();
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    // Mode 0 walks real calendar days from debutJournee. Mode 1 uses the single
                    // schedule stored at 1 January 1900. Mode 2 walks the seven dates 1 to 7
                    // February 1900, starting from the one given in debutJournee.
                    switch (mode)
                    {
                        case 0:
                            for (int i = 0; i < dayNumber; i++)
                            {
                                long ticks = debutJournee.Ticks;
                                // Adds i whole days as ticks, where one day is 24*3600*10,000,000
                                // ticks. For i = 2 that is 1,728,000,000,000 ticks, so
                                // debutJournee plus two days, with the time of day kept.
                                ticks = ticks + (i * 24 * 3600 * (long)10000000);
                                DateTime dt2 = new DateTime(ticks);
                                int numeroJour = (int)dt2.DayOfWeek;
                                // Converts DayOfWeek, where Sunday is 0, into a Monday-based
                                // index: Monday gives 0, Saturday gives 5 and Sunday gives 6.
                                // trouveScheduleSQL adds 2 to this index to pick the SType to
                                // search for.
                                if (numeroJour == 0) { numeroJour = 6; }
                                else { numeroJour--; }
                                Schedule schedule2 = trouveScheduleSQL(ref myConnectionSQL, dt2, numeroJour, levelID);
                                if (schedule2 != null)
                                {
                                    // If an earlier day already resolved to the same CompteurS,
                                    // this entry is marked STypeTrouve = 4, and TrouveCompteurS
                                    // holds the list index of that first occurrence instead of an
                                    // ID.
                                    int isTrouve = 0;
                                    if (result.Count > 0)
                                    {
                                        for (int ii = 0; ii < result.Count; ii++)
                                        {
                                            if ((result[ii] != null) && (schedule2.CompteurS == result[ii].CompteurS))
                                            {
                                                schedule2.STypeTrouve = 4;
                                                schedule2.TrouveCompteurS = ii;
                                                isTrouve = 1;
                                                break;
                                            }
                                        }
                                    }
                                    // Elements are read only for the first occurrence of each
                                    // schedule. Duplicates stay without elements, and callers must
                                    // follow TrouveCompteurS to the entry that has them.
                                    if (isTrouve == 0)
                                    {
                                        readAllSElementOfScheduleSQL(ref myConnectionSQL, schedule2);
                                    }
                                    result.Add(schedule2);
                                }
                                else
                                {
                                    result.Add(null);
                                }
                            }
                            break;
                        case 1:
                            DateTime dt4 = new DateTime(1900, 1, 1);
                            // Passing -2 as the day index turns off the weekday and type 1
                            // fallbacks in trouveScheduleSQL. Only a row dated exactly 1 January
                            // 1900 for this level, or the schedule it points to, is found.
                            Schedule schedule4 = trouveScheduleSQL(ref myConnectionSQL, dt4.Date, -2, levelID);
                            if (schedule4 != null)
                            {
                                readAllSElementOfScheduleSQL(ref myConnectionSQL, schedule4);
                                result.Add(schedule4);
                                // The other days get copies marked as duplicates of index 0. A
                                // dayNumber of 0 or 1 still returns one entry, and if no schedule
                                // is found the list holds a single null whatever dayNumber is.
                                if (dayNumber > 1)
                                {
                                    for (int i = 1; i < dayNumber; i++)
                                    {
                                        Schedule s = schedule4.copySchedule();
                                        s.STypeTrouve = 4;
                                        s.TrouveCompteurS = 0;
                                        result.Add(s);
                                    }
                                }
                            }
                            else
                            {
                                result.Add(null);
                            }
                            break;
                        case 2:
                            // Maps debutJournee 1 to 7 February 1900 onto offsets 0 to 6. Any
                            // other date leaves the offset at 0, so the walk starts at 1 February.
                            int firstWeekDayOffset = 0;
                            // offset entre le jour suivant (1er, 2ème) et 
                            // le premier jour de la semaine
                            if (debutJournee == new DateTime(1900, 2, 1)) { firstWeekDayOffset = 0; }
                            if (debutJournee == new DateTime(1900, 2, 2)) { firstWeekDayOffset = 1; }
                            if (debutJournee == new DateTime(1900, 2, 3)) { firstWeekDayOffset = 2; }
                            if (debutJournee == new DateTime(1900, 2, 4)) { firstWeekDayOffset = 3; }
                            if (debutJournee == new DateTime(1900, 2, 5)) { firstWeekDayOffset = 4; }
                            if (debutJournee == new DateTime(1900, 2, 6)) { firstWeekDayOffset = 5; }
                            if (debutJournee == new DateTime(1900, 2, 7)) { firstWeekDayOffset = 6; }

                            for (int i = 0; i < dayNumber; i++)
                            {
                                // Wraps around the seven stored days. With debutJournee 3 February
                                // 1900 the offset is 2, so i = 0 reads 3 February and i = 5 gives
                                // (2+5)%7 = 0, which is 1 February.
                                int offset = (firstWeekDayOffset + i) % 7;

                                DateTime dt3 = new DateTime(1900, 2, offset + 1);
                                // As in mode 1, -2 limits the lookup to the exact stored date and
                                // its referenced parent schedule.
                                Schedule schedule3 = trouveScheduleSQL(ref myConnectionSQL, dt3.Date, -2, levelID);
                                if (schedule3 != null)
                                {
                                    int isTrouve = 0;
                                    if (result.Count > 0)
                                    {
                                        for (int ii = 0; ii < result.Count; ii++)
                                        {
                                            if ((result[ii] != null) && (schedule3.CompteurS == result[ii].CompteurS))
                                            {
                                                schedule3.STypeTrouve = 4;
                                                schedule3.TrouveCompteurS = ii;
                                                isTrouve = 1;
                                                break;
                                            }
                                        }
                                    }
                                    if (isTrouve == 0)
                                    {
                                        readAllSElementOfScheduleSQL(ref myConnectionSQL, schedule3);
                                    }
                                    result.Add(schedule3);
                                }
                                else
                                {
                                    result.Add(null);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the days built so far are returned. The list can then be
                // shorter than dayNumber, and error holds the message.
                error = ex.Message;
                AjouteDebugSQL("dans ChercheSemaine Error:" + error);
            }
            finally
            {
                // Closing only when the state is Open keeps a failed Open from throwing again.
                // Dispose runs in both cases.
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Sets SDay of schedule id to the 1900 February date matching today's weekday. Errors go
        /// to error and the debug log, not to the caller.
        /// </summary>
        public void modifieScheduleDemoSQL(int id)
        {

            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    string sqlString;
                    SqlCommand myCommand;

                    DateTime curDate = DateTime.Now;
                    int numeroJour = (int)curDate.DayOfWeek;
                    // Here Sunday becomes 7 and Monday to Saturday stay 1 to 6. On a Wednesday,
                    // DayOfWeek is 3, so SDay becomes 3 February 1900, and chercheSemaineSQL mode
                    // 2 reads that date at offset 2.
                    if (numeroJour == 0) { numeroJour = 7; }
                    DateTime newDate = new DateTime(1900, 2, numeroJour);
                    sqlString = "UPDATE Schedules SET Schedules.[SDay]=@maDate WHERE ((Schedules.CompteurS)=@compteurS);";
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = newDate;
                    myCommand.Parameters.Add("@compteurS", SqlDbType.Int).Value = id;
                    myCommand.Connection = myConnectionSQL;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("modifieScheduleDemo:" + error);
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the CompteurS of a schedule stored exactly at date1 for the level, or 0 if none
        /// exists or the query fails. With mustDelete it also deletes that schedule and still
        /// returns its former ID.
        /// </summary>
        public int trouveSiScheduleExisteSQL(DateTime date1, int levelID, bool mustDelete)
        {
            int result = 0;
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    string sqlString;
                    SqlCommand myCommand;
                    // levelID is an int and is formatted into the SQL text, while the date goes
                    // through a typed parameter.
                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules WHERE (((Schedules.SDay)=@maDate) AND ((Schedules.SLevel)=" + levelID.ToString() + ") );";
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnectionSQL;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = date1;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        Schedule s = readScheduleSQL(myReader);
                        if (s != null)
                        {
                            result = s.CompteurS;
                        }
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();

                    // The reader and command are already disposed, so the read connection can be
                    // closed. Deletion then runs on a new connection built from
                    // myConnectionString.
                    if ((mustDelete) && (result != 0))
                    {
                        if (myConnectionSQL.State == ConnectionState.Open)
                        {
                            myConnectionSQL.Close();
                        }
                        myConnectionSQL.Dispose();

                        myConnectionSQL = new SqlConnection(myConnectionString);
                        if (myConnectionSQL != null)
                        {
                            myConnectionSQL.Open();

                            // idUser 0 skips the deletion log entry, and except 0 deletes every
                            // element of the schedule. If the delete throws, result still holds
                            // the ID found.
                            detruitScheduleSQL(ref myConnectionSQL, result, 0, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("trouveSiScheduleExisteCE error=" + error.ToString());
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// Mode 1 fetches by schedule ID. Any other mode treats scheduleID as a level value and
        /// takes the first row of that level. Elements are not loaded, and null is returned when
        /// nothing matches or on error.
        /// </summary>
        public Schedule getScheduleSQL(int scheduleID, int mode)
        {
            Schedule result = null;
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    string sqlString;
                    SqlCommand myCommand;
                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules WHERE ((Schedules.SLevel)=@scheduleID);";
                    if (mode == 1) { sqlString = "SELECT Schedules.* FROM Schedules WHERE ((Schedules.CompteurS)=@scheduleID);"; }
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnectionSQL;
                    myCommand.Parameters.Add("@scheduleID", SqlDbType.Int).Value = scheduleID;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        result = readScheduleSQL(myReader);
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();

                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("trouveSiScheduleExisteCE error=" + error.ToString());
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return result;
        }


        /// <summary>
        /// Lists every schedule of a level ordered by SDay, without elements. An exception stops
        /// the loop and returns the rows read so far.
        /// </summary>
        public List<Schedule> getAllSchedulesSQL(int scheduleLevel)
        {
            List<Schedule> ss = new List<Schedule>();
            Schedule s = null;
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    string sqlString;
                    SqlCommand myCommand;
                    sqlString = "SELECT Schedules.* FROM Schedules WHERE ((Schedules.SLevel)=@SLevel) ORDER BY Schedules.SDay;";
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnectionSQL;
                    myCommand.Parameters.Add("@SLevel", SqlDbType.Int).Value = scheduleLevel;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        s = readScheduleSQL(myReader);
                        ss.Add(s);
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("trouveSiScheduleExisteCE error=" + error.ToString());
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return ss;
        }

        /// <summary>
        /// Runs the lookup cascade on its own connection. The inner overload catches its own query
        /// errors, so this catch only sees a failure to open the connection. The result is null in
        /// that case.
        /// </summary>
        public Schedule trouveScheduleSQL(DateTime curDate, int numeroJour, int levelID)
        {
            Schedule s = null;
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    s = trouveScheduleSQL(ref myConnectionSQL, curDate, numeroJour, levelID);
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("trouveScheduleSQ error: " + ex.Message);
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return s;
        }
        /// <summary>
        /// Finds only a schedule stored at exactly curDate for the level, with no fallbacks.
        /// numeroJour is not used in this method.
        /// </summary>
        public Schedule trouveExactScheduleSQL(DateTime curDate, int numeroJour, int levelID)
        {
            string sqlString;
            Schedule result = null;
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules ";
                    sqlString = sqlString + "WHERE (((Schedules.SDay)=@maDate) AND ((Schedules.SLevel)=" + levelID.ToString() + ") ) ";
                    sqlString = sqlString + "ORDER BY Schedules.SDay DESC;";

                    SqlCommand myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnectionSQL;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = curDate;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        result = readScheduleSQL(myReader);
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();

                    if (result != null)
                    {
                        // A row with a non-zero SDefaultSchedule points to another schedule. That
                        // pointer is not followed here: the method returns null instead, and it
                        // loads elements only for a row that has its own content.
                        if (result.SDefaultSchedule != 0)
                        {
                            result = null;
                        }
                        else
                        {
                            readAllSElementOfScheduleSQL(ref myConnectionSQL, result);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("trouveExactScheduleSQL error=" + error.ToString());
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
            return result;
        }



        /// <summary>
        /// Resolves the schedule for curDate and level through up to three queries on the caller's
        /// open connection. The connection stays open afterwards. STypeTrouve records which step
        /// matched, and elements are not loaded. Any exception is stored in error and whatever was
        /// found before it is returned.
        /// </summary>
        public Schedule trouveScheduleSQL(ref SqlConnection myConnection, DateTime curDate, int numeroJour, int levelID)
        {
            string sqlString;
            Schedule s = null;

            try
            {
                if (s == null)
                {
                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules ";
                    sqlString = sqlString + "WHERE (((Schedules.SDay)=@maDate) AND ((Schedules.SLevel)=" + levelID.ToString() + ") ) ";
                    sqlString = sqlString + "ORDER BY Schedules.SDay DESC;";

                    SqlCommand myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = curDate;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        s = readScheduleSQL(myReader);
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();
                    // A non-zero SDefaultSchedule makes the exact-date row an alias. Its ID is
                    // kept before s is replaced by the schedule it points to.
                    if ((s != null) && (s.SDefaultSchedule != 0))
                    {
                        int myParentScheduleID = s.CompteurS;
                        // cherche grille parent.
                        sqlString = "SELECT Schedules.* FROM Schedules ";
                        sqlString = sqlString + "WHERE (((Schedules.CompteurS)=@CompteurS));";

                        myCommand = new SqlCommand(sqlString);
                        myCommand.Connection = myConnection;
                        // SDefaultSchedule is already an int, so the round trip through ToString
                        // and int.Parse yields the same value.
                        myCommand.Parameters.Add("@CompteurS", SqlDbType.Int).Value = int.Parse(s.SDefaultSchedule.ToString());
                        myReader = myCommand.ExecuteReader();
                        if (myReader.Read())
                        {
                            s = readScheduleSQL(myReader);
                            // STypeTrouve 1 marks a schedule reached through an alias.
                            // TrouveCompteurS keeps the alias row's ID, while CompteurS is the
                            // parent's ID. Because of this, chercheSemaineSQL treats days aliasing
                            // the same parent as duplicates.
                            s.STypeTrouve = 1;
                            s.TrouveCompteurS = myParentScheduleID;
                        }
                        else
                        {
                            // A dangling reference is reported through error. s becomes null, so
                            // the weekday and type 1 fallbacks still get a chance.
                            error = "DB ERROR (trouveScheduleCourant): cannot find schedule id:" + s.SDefaultSchedule.ToString();
                            s = null;
                        }
                        myReader.Close(); myReader.Dispose();
                        myCommand.Dispose();
                    }
                }
                // The weekday fallback runs when no exact match exists or when an alias could not
                // be followed. A day index of -2 skips it.
                if ((s == null) && (numeroJour != -2))
                {
                    // The SType searched for is the Monday-based index plus 2, so Monday (0) looks
                    // for SType 2 and Sunday (6) for SType 8. The query takes the most recent such
                    // row dated on or before curDate.
                    int td = numeroJour + 2;
                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules ";
                    sqlString = sqlString + "WHERE (((Schedules.SDay)<=@maDate) AND ((Schedules.SType)=" + td.ToString() + ") ";
                    sqlString = sqlString + " AND ((Schedules.SLevel)=" + levelID.ToString() + "))";
                    sqlString = sqlString + "ORDER BY Schedules.SDay DESC;";
                    SqlCommand myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = curDate;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        s = readScheduleSQL(myReader);
                        if (s != null)
                        {
                            s.STypeTrouve = 2;
                            DateTime d = new DateTime(1901, 1, 1);
                            // An SDValid of 1 January 1901 means no end date. Any other SDValid
                            // earlier than curDate rejects the row, and then the type 1 query
                            // below runs.
                            if ((s.SDValid != d) && (s.SDValid < curDate))
                            {
                                s = null;
                            }
                        }
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();
                }
                // The last fallback is the most recent SType 1 row on or before curDate. It is
                // reached even when numeroJour is -2 but the exact lookup found nothing.
                if (s == null)
                {
                    sqlString = "SELECT TOP 1 Schedules.* FROM Schedules ";
                    sqlString = sqlString + "WHERE (((Schedules.SDay)<=@maDate) AND ((Schedules.SType)=1)  ";
                    sqlString = sqlString + "AND ((Schedules.SLevel)=" + levelID.ToString() + "))";
                    sqlString = sqlString + "ORDER BY Schedules.SDay DESC;";
                    SqlCommand myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = curDate;
                    SqlDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        s = readScheduleSQL(myReader);
                        if (s != null)
                        {
                            // STypeTrouve 3 marks a generic match. It uses the same SDValid rule
                            // as the weekday step, so an expired row here gives a null result.
                            s.STypeTrouve = 3;
                            DateTime d = new DateTime(1901, 1, 1); ;
                            if ((s.SDValid != d) && (s.SDValid < curDate))
                            {
                                s = null;
                            }
                        }
                    }
                    myReader.Close(); myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("trouveScheduleCE error=" + error.ToString());
            }
            return s;
        }

        /// <summary>
        /// Maps the current reader row to a Schedule by column position. It relies on Schedules.*
        /// returning ID, name, day, default schedule, type, validity, level and last-modified in
        /// that order. The typed getters throw if any of the first seven is NULL.
        /// </summary>
        public Schedule readScheduleSQL(SqlDataReader myReader)
        {
            Schedule s = new Schedule();
            s.CompteurS = myReader.GetInt32(0);
            s.SName = myReader.GetString(1);
            s.SDay = myReader.GetDateTime(2);
            s.SDefaultSchedule = myReader.GetInt32(3);
            s.SType = myReader.GetInt32(4);
            s.SDValid = myReader.GetDateTime(5);
            s.SLevel = myReader.GetInt32(6);

            // lastModified is the only nullable column read, and it keeps the Schedule default
            // when the column is NULL.
            if (!myReader.IsDBNull(7))
            {
                s.lastModified = myReader.GetDateTime(7);
            }

            // These two fields are reset so that each caller sets them for the lookup step that
            // matched.
            s.STypeTrouve = 0;
            s.TrouveCompteurS = 0;
            return s;
        }

        /// <summary>
        /// Inserts s on the caller's open connection and writes the new identity back into
        /// s.CompteurS, which is why s is passed by ref. Insert errors propagate, and the
        /// last-modified column gets the current time.
        /// </summary>
        public void creeScheduleSQL(ref SqlConnection myConnection, ref Schedule s, int idUser)
        {
            string sqlString = "INSERT INTO Schedules(";
            sqlString = sqlString + "[SName],";
            sqlString = sqlString + "[SDay],";
            sqlString = sqlString + "[SDefaultSchedule],";
            sqlString = sqlString + "[SType],";
            sqlString = sqlString + "[SDValid],";
            sqlString = sqlString + "[lastModifiedDate],";
            sqlString = sqlString + "[SLevel]";
            sqlString = sqlString + ") VALUES (";
            sqlString = sqlString + "@SName,";
            sqlString = sqlString + "@maDate1,";
            sqlString = sqlString + "@SDefaultSchedule,";
            sqlString = sqlString + "@SType,";
            sqlString = sqlString + "@maDate2,";
            sqlString = sqlString + "@maDate3,";
            sqlString = sqlString + "@SLevel";
            sqlString = sqlString + ");";
            // A null name becomes an empty string on s itself, so the caller sees the change too.
            if (s.SName == null) { s.SName = ""; }
            SqlCommand myCommand = new SqlCommand(sqlString);
            myCommand.Parameters.Add("@SName", SqlDbType.NVarChar, -1).Value = s.SName != null ? s.SName : "";
            myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = s.SDay;
            myCommand.Parameters.Add("@SDefaultSchedule", SqlDbType.Int).Value = s.SDefaultSchedule;
            myCommand.Parameters.Add("@SType", SqlDbType.Int).Value = s.SType;
            myCommand.Parameters.Add("@maDate2", SqlDbType.DateTime).Value = s.SDValid;
            myCommand.Parameters.Add("@maDate3", SqlDbType.DateTime).Value = DateTime.Now;
            myCommand.Parameters.Add("@SLevel", SqlDbType.Int).Value = s.SLevel;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            // Select @@Identity runs on the same connection right after the insert and returns the
            // identity it generated. The command is reused with its parameters still attached.
            sqlString = "Select @@Identity";
            myCommand.CommandText = sqlString;
            s.CompteurS = Convert.ToInt32(myCommand.ExecuteScalar());
            myCommand.Dispose();


            // Only a non-zero user ID is logged. The log text formats SDay as dd/MM/yyyy in fr-FR,
            // so 5 March gives 05/03. A failing log write is swallowed so the insert is not
            // reported as failed.
            if (idUser != 0)
            {
                try
                {
                    logs log = new logs();
                    log.dt = DateTime.Now;
                    log.idElt = s.CompteurS;
                    log.idUser = idUser;
                    log.type = 1;
                    CultureInfo provider = new CultureInfo("fr-FR");
                    log.Param1 = "create schedule name=" + s.SName + " date=" + s.SDay.ToString("dd/MM/yyyy", provider) + ",level=" + s.SLevel.ToString();
                    logsInsertSQL(myConnection, log);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets lastModifiedDate of schedule id to dt on its own connection. An id of 0 or less
        /// returns before connecting.
        /// </summary>
        public void updateScheduleLastModifiedSQL(int id, DateTime dt)
        {
            if (id <= 0) { return; }
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    updateScheduleLastModifiedSQL(ref myConnectionSQL, id, dt);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("updateScheduleLastModifiedSQL error1:" + ex.Message);
                
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
        }
        /// <summary>
        /// Same update on the caller's connection. An id of 0 or less is ignored, and exceptions
        /// are logged here and not rethrown, so callers cannot tell whether the row changed.
        /// </summary>
        public void updateScheduleLastModifiedSQL(ref SqlConnection myConnection, int id, DateTime dt)
        {
            if (id <= 0) { return; }
            AjouteDebugSQL("updateScheduleLastModifiedSQL id=" + id.ToString());
            try
            {
                string sqlString = "UPDATE Schedules SET Schedules.[lastModifiedDate]=@maDate WHERE ((Schedules.CompteurS)=@compteurS);";
                SqlCommand myCommand = null;
                myCommand = new SqlCommand(sqlString);
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.Parameters.Add("@compteurS", SqlDbType.Int).Value = id;
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("updateScheduleLastModifiedSQL error:" + ex.Message);
            }

        }
        /// <summary>
        /// Overwrites every column of the row whose CompteurS equals s.CompteurS. No matching row
        /// means no change and no error. Database errors propagate to the caller.
        /// </summary>
        public void updateScheduleSQL(ref SqlConnection myConnection, ref Schedule s, int idUser)
        {
            string sqlString = "UPDATE Schedules SET Schedules.[SName]=@SName,Schedules.[SDay]=@maDate1,Schedules.[SDefaultSchedule]=@sDefaultSchedule,Schedules.[SType]=@sType,Schedules.[SDValid]=@maDate2,Schedules.[lastModifiedDate]=@maDate3,Schedules.[SLevel]=@sLevel WHERE ((Schedules.CompteurS)=@compteurS);";
            if (s.SName == null) { s.SName = ""; }
            SqlCommand myCommand = new SqlCommand(sqlString);
            myCommand.Parameters.Add("@SName", SqlDbType.NVarChar, 50).Value = s.SName != null ? s.SName : "";
            myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = s.SDay;
            myCommand.Parameters.Add("@sDefaultSchedule", SqlDbType.Int).Value = s.SDefaultSchedule;
            myCommand.Parameters.Add("@sType", SqlDbType.Int).Value = s.SType;
            myCommand.Parameters.Add("@maDate2", SqlDbType.DateTime).Value = s.SDValid;
            // lastModifiedDate is always set to the current time, not to s.lastModified.
            myCommand.Parameters.Add("@maDate3", SqlDbType.DateTime).Value = DateTime.Now;
            myCommand.Parameters.Add("@sLevel", SqlDbType.Int).Value = s.SLevel;
            myCommand.Parameters.Add("@compteurS", SqlDbType.Int).Value = s.CompteurS;

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();


            // Logged with the same type 1 as a creation and told apart only by the message text. A
            // failure here is swallowed like in creeScheduleSQL.
            if (idUser != 0)
            {
                try
                {
                    logs log = new logs();
                    log.dt = DateTime.Now;
                    log.idElt = s.CompteurS;
                    log.idUser = idUser;
                    log.type = 1;
                    CultureInfo provider = new CultureInfo("fr-FR");
                    log.Param1 = "update schedule " + s.SName + " date=" + s.SDay.ToString("dd/MM/yyyy", provider) + ",level=" + s.SLevel.ToString();
                    logsInsertSQL(myConnection, log);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Saves s on its own connection. Failures are only stored in error, without a debug log
        /// entry.
        /// </summary>
        public void updateScheduleOuCreeSQL(ref Schedule s, int idUser)
        {
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionStringRead);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    // A CompteurS of 0 means the schedule was never stored: it is inserted and
                    // receives its new ID through the ref parameter. Any other value updates the
                    // existing row.
                    if (s.CompteurS == 0)
                    {
                        creeScheduleSQL(ref myConnectionSQL, ref s, idUser);
                    }
                    else
                    {
                        updateScheduleSQL(ref myConnectionSQL, ref s, idUser);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
        }
        /// <summary>
        /// Same insert-or-update choice on the caller's open connection, with exceptions left to
        /// the caller.
        /// </summary>
        public void updateScheduleOuCreeSQL(ref SqlConnection myConnection, ref Schedule s, int idUser)
        {
            if (s.CompteurS == 0)
            {
                creeScheduleSQL(ref myConnection, ref s, idUser);
            }
            else
            {
                updateScheduleSQL(ref myConnection, ref s, idUser);
            }
        }

        /// <summary>
        /// Deletes a schedule together with its elements and their items. except names one element
        /// ID to leave in place. An ID of 0 does nothing. The deletes run one by one on the
        /// caller's connection without a transaction, so an exception midway leaves earlier deletes
        /// applied.
        /// </summary>
        public void detruitScheduleSQL(ref SqlConnection myConnection, int compteurS, int idUser, int except)
        {
            if (compteurS == 0) { return; }

            AjouteDebugSQL("doit detruire Schedule Compteur:" + compteurS.ToString());
            string sqlString;


            sqlString = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=@ScheduleID));";
            SqlCommand myCommand = new SqlCommand(sqlString);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@ScheduleID", SqlDbType.Int).Value = compteurS;
            SqlDataReader myReader;
            myReader = myCommand.ExecuteReader();

            // on doit lister pour détruire les scheduleElementItems avant les dettruire!
            List<int> ls = new List<int>();
            // IDs are collected first because the reader must be closed before any DELETE can run
            // on the same connection.
            while (myReader.Read())
            {
                SElement se = readSElementSQL(myReader);

                // The excepted element keeps both its row and its items, while every other element
                // of the schedule is removed.
                if (except != 0)
                {
                    if (se.CompteurSE != except)
                    {
                        ls.Add(se.CompteurSE);
                    }
                }
                else
                {
                    ls.Add(se.CompteurSE);

                }
            }
            myReader.Close(); myReader.Dispose();
            myCommand.Dispose();

            if (ls.Count > 0)
            {
                for (int i = 0; i < ls.Count; i++)
                {

                    // Items are deleted before their element so no item row is left pointing to a
                    // removed element.
                    sqlString = "DELETE FROM ScheduleElementItems WHERE SEID=@SEID;";
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@SEID", SqlDbType.Int).Value = ls[i];
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    sqlString = "DELETE FROM ScheduleElements WHERE (((ScheduleElements.CompteurSE)=@CompteurSE));";
                    myCommand = new SqlCommand(sqlString);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@CompteurSE", SqlDbType.Int).Value = ls[i];
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            // The schedule row is deleted last, once its elements are gone.
            sqlString = "DELETE FROM Schedules WHERE ((CompteurS)=@compteurS);";
            myCommand = new SqlCommand(sqlString);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@compteurS", SqlDbType.Int).Value = compteurS;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // Log type 6 is written without a try, so a logging failure reaches the caller after
            // the deletion has already happened.
            if (idUser != 0)
            {
                logs log = new logs();
                log.dt = DateTime.Now;
                log.idElt = compteurS;
                log.idUser = idUser;
                log.type = 6;
                logsInsertSQL(myConnection, log);
            }
        }

        /// <summary>
        /// Opens a connection and runs the copy overload with the same arguments. mode and
        /// scheduleLevelDest are passed through unchanged. The type 12 log entry is keyed on
        /// CompteurS and is written only if the copy returns without throwing.
        /// </summary>
        public void copyScheduleElementsSQL(int copyCompteurS, int CompteurS, int idUser, int mode = 0, int scheduleLevelDest = 0)
        {
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();
                    copyScheduleElementsSQL(ref myConnectionSQL, copyCompteurS, CompteurS, idUser, mode, scheduleLevelDest);
                    if (idUser != 0)
                    {
                        logs log = new logs();
                        log.dt = DateTime.Now;
                        log.idElt = CompteurS;
                        log.idUser = idUser;
                        log.type = 12;
                        logsInsertSQL(myConnectionSQL, log);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("copyScheduleElementsSQL error:" + error);
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens a connection and runs the import overload with the given parameters and company
        /// ID. Failures are stored in error and written to the debug log.
        /// </summary>
        public void importerDatabasePartieSQL(exportDatabaseParameters myParams, int myCompanyID)
        {
            AjouteDebugSQL("importerDatabasePartieSQL P1");
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    importerDatabasePartieSQL(ref myConnectionSQL, myParams, myCompanyID);
                }
                else
                {
                    AjouteDebugSQL("importerDatabasePartieSQL P2");
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("importerDatabasePartieSQL error:" + error);
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }
        }
        /// <summary>
        /// Opens a connection and runs the export overload for schedule compteurS. Errors are
        /// stored in error and written to the debug log.
        /// </summary>
        public void exportScheduleElementsSQL(exportDatabaseParameters myParams, int compteurS)
        {
            SqlConnection myConnectionSQL = null;
            try
            {
                myConnectionSQL = new SqlConnection(myConnectionString);
                if (myConnectionSQL != null)
                {
                    myConnectionSQL.Open();

                    exportScheduleElementsSQL(ref myConnectionSQL, myParams, compteurS);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("exportScheduleElementsSQL error:" + error);
            }
            finally
            {
                if (myConnectionSQL != null)
                {
                    if (myConnectionSQL.State == ConnectionState.Open)
                    {
                        myConnectionSQL.Close();
                    }
                    myConnectionSQL.Dispose();
                }
            }

        }
    }
}
