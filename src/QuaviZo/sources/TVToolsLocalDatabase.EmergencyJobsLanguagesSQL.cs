/*
 * Reads and writes four SQL Server tables for the partial TVToolsLocalDatabase class: emergency
 * time ranges keyed by a databaseID and recordID pair, scheduled jobs per company, interface
 * languages, and user groups with their rights flags. Each public method opens its own
 * SqlConnection and closes and disposes it in a finally block. List readers use
 * myConnectionStringRead and writers use myConnectionString. The Delete1SQL helpers instead run on
 * a connection their caller has already opened, so their exceptions reach the caller's catch.
 * Every other method catches its own exceptions; most store the message in the shared error field
 * or log it through AjouteDebugSQL, and return what they had built so far.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        // EmergencyTimes *************************
        public List<EmergencyTimes> getEmergencyTimesListSQL(int databaseID)
        {
            // The list is created before the try so the catch path can still return it; after a
            // failure midway it holds the rows mapped before the exception.
            List<EmergencyTimes> lst = new List<EmergencyTimes>();
            SqlConnection myConnection = null;
            try
            {
                // List queries use the read connection string, while the update, insert and delete
                // methods below use myConnectionString.
                myConnection = new SqlConnection(this.myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // SELECT * means columns are read by position: 0 compteur, 1 databaseID, 2
                    // recordID, 3 and 4 the start and end times, 5 to 8 the four Param strings.
                    // Reordering or adding table columns ahead of these shifts the whole mapping.
                    string SQL = "SELECT * FROM EmergencyTimes WHERE ((EmergencyTimes.databaseID)=@databaseID);";
                    SqlCommand cmd = new SqlCommand(SQL);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@databaseID", System.Data.SqlDbType.Int).Value = databaseID;
                    // The reader is walked forward once, and each row becomes one EmergencyTimes
                    // in the order the server returns them, since the SELECT has no ORDER BY.
                    SqlDataReader SQLReader = cmd.ExecuteReader();
                    while (SQLReader.Read())
                    {
                        // A NULL column is skipped, so the matching field keeps whatever value a
                        // new EmergencyTimes starts with rather than being cleared.
                        EmergencyTimes et = new EmergencyTimes();
                        if (!SQLReader.IsDBNull(0))
                        {
                            et.compteur = SQLReader.GetInt32(0);
                        }
                        if (!SQLReader.IsDBNull(1))
                        {
                            et.databaseID = SQLReader.GetInt32(1);
                        }
                        if (!SQLReader.IsDBNull(2))
                        {
                            et.recordID = SQLReader.GetInt32(2);
                        }
                        if (!SQLReader.IsDBNull(3))
                        {
                            et.dtStart = SQLReader.GetDateTime(3);
                        }
                        if (!SQLReader.IsDBNull(4))
                        {
                            et.dtEnd = SQLReader.GetDateTime(4);
                        }
                        if (!SQLReader.IsDBNull(5))
                        {
                            et.Param1 = SQLReader.GetString(5);
                        }
                        if (!SQLReader.IsDBNull(6))
                        {
                            et.Param2 = SQLReader.GetString(6);
                        }
                        if (!SQLReader.IsDBNull(7))
                        {
                            et.Param3 = SQLReader.GetString(7);
                        }
                        if (!SQLReader.IsDBNull(8))
                        {
                            et.Param4 = SQLReader.GetString(8);
                        }
                        lst.Add(et);
                    }
                    SQLReader.Close();
                    SQLReader.Dispose();
                    cmd.Dispose();
                }
                // Returning from inside the try still runs the finally block, so the connection is
                // closed on the success path as well.
                return lst;
            }
            catch (Exception ex)
            {
                // The message is kept in the shared error field for callers to inspect, and the
                // empty or partial list is returned below instead of an exception being thrown.
                this.error = ex.Message;
                AjouteDebugSQL("getEmergencyTimesListSQL: error:" + this.error);
            }
            finally
            {
                // Close is called only on an open connection: if Open threw, the state is not Open
                // and only Dispose runs; if the constructor threw, myConnection is still null and
                // nothing runs.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            return lst;
        }

        /// <summary>
        /// Saves one emergency time range keyed by its databaseID and recordID pair: it updates the
        /// existing row when one exists, otherwise inserts a row and fills user.compteur with the
        /// new identity, and returns the same object.
        /// </summary>
        public EmergencyTimes TVTEmergencyTimesUpdateSQL(EmergencyTimes user)
        {
            SqlConnection myConnection = null;
            try
            {
                // Writes use myConnectionString rather than the read connection string used by the
                // list query above.
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // lit le compteur
                    string SQL = "SELECT * FROM EmergencyTimes WHERE ((EmergencyTimes.databaseID=@databaseID) AND (EmergencyTimes.recordID=@recordID));";
                    SqlCommand cmd = new SqlCommand(SQL);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@databaseID", System.Data.SqlDbType.Int).Value = user.databaseID;
                    cmd.Parameters.Add("@recordID", System.Data.SqlDbType.Int).Value = user.recordID;
                    SqlDataReader SQLReader = cmd.ExecuteReader();
                    // createNew stays true only when the SELECT returns no row; primerecord marks
                    // the first row, whose compteur is the one kept and later updated.
                    bool createNew = true;
                    bool primerecord = true;
                    List<int> todelete = null;
                    while (SQLReader.Read())
                    {
                        // Example: rows with compteur 5, 9 and 12 for the same pair, returned in
                        // that order, give user.compteur 5, queue 9 and 12 for deletion, and end
                        // with a single UPDATE on row 5.
                        if (primerecord)
                        {
                            primerecord = false;
                            if (!SQLReader.IsDBNull(0))
                            {
                                user.compteur = SQLReader.GetInt32(0);
                            }
                            createNew = false;
                        }
                        else
                        {
                            // Any row after the first is a duplicate of the same pair; its
                            // compteur is collected so it can be deleted once the reader is
                            // closed. A zero or NULL compteur is not queued.
                            int duplicate = 0;
                            if (!SQLReader.IsDBNull(0))
                            {
                                duplicate = SQLReader.GetInt32(0);
                            }
                            // todelete is created on the second row, so it stays null when at most
                            // one row matched and the delete loop is skipped entirely.
                            if (todelete == null)
                            {
                                todelete = new List<int>();
                            }
                            if (duplicate != 0)
                            {
                                todelete.Add(duplicate);
                            }
                        }
                    }
                    // The reader has to be closed before any further command runs on this
                    // connection, since a SqlConnection without multiple active result sets allows
                    // only one open reader; the DELETE, UPDATE and INSERT below depend on this.
                    SQLReader.Close();
                    SQLReader.Dispose();
                    cmd.Dispose();

                    if (todelete != null)
                    {
                        // Each duplicate is removed by its own DELETE on the primary counter, one
                        // round trip per queued row.
                        for (int i = 0; i < todelete.Count; i++)
                        {
                            SQL = "DELETE FROM EmergencyTimes WHERE (EmergencyTimes.Compteur=@compeur);";
                            cmd = new SqlCommand(SQL);
                            cmd.Connection = myConnection;
                            cmd.Parameters.Add("@compeur", System.Data.SqlDbType.Int).Value = todelete[i];
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }

                    // The kept row is the first one the SELECT returned; with no ORDER BY, which
                    // of several duplicates survives follows the order the server returns.
                    if (!createNew)
                    {
                        // Only the two dates and the four Param strings are rewritten; databaseID
                        // and recordID already match because the row was found by them. Null Param
                        // strings are stored as empty strings.
                        SQL = "UPDATE EmergencyTimes SET EmergencyTimes.[dtStart]=@dtStart,EmergencyTimes.[dtEnd]=@dtEnd,EmergencyTimes.[Param1]=@Param1,EmergencyTimes.[Param2]=@Param2,EmergencyTimes.[Param3]=@Param3,EmergencyTimes.[Param4]=@Param4 WHERE ((EmergencyTimes.Compteur)=@compteur);";
                        AjouteDebugSQL("TVTEmergencyTimesUpdateSQL:" + SQL);
                        cmd = new SqlCommand(SQL);
                        cmd.Parameters.Add("@dtStart", System.Data.SqlDbType.DateTime).Value = user.dtStart;
                        cmd.Parameters.Add("@dtEnd", System.Data.SqlDbType.DateTime).Value = user.dtEnd;
                        // Size -1 declares the parameters as nvarchar(max) here, while the INSERT
                        // branch declares them with length 255.
                        cmd.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, -1).Value = user.Param1 == null ? "" : user.Param1;
                        cmd.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, -1).Value = user.Param2 == null ? "" : user.Param2;
                        cmd.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Param3 == null ? "" : user.Param3;
                        cmd.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, -1).Value = user.Param4 == null ? "" : user.Param4;
                        cmd.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value =user.compteur;
                        cmd.Connection = myConnection;
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                    else
                    {
                        // No row exists yet for this pair, so one is inserted with both key values
                        // and the compteur column is left to the table's identity.
                        SQL = "INSERT INTO EmergencyTimes([databaseID],[recordID],[dtStart],[dtEnd],[Param1],[Param2],[Param3],[Param4]) VALUES (@databaseID,@recordID,@dtStart,@dtEnd,@Param1,@Param2,@Param3,@Param4);";
                        cmd = new SqlCommand(SQL);
                        cmd.Parameters.Add("@databaseID", System.Data.SqlDbType.Int).Value = user.databaseID;
                        cmd.Parameters.Add("@recordID", System.Data.SqlDbType.Int).Value = user.recordID;
                        cmd.Parameters.Add("@dtStart", System.Data.SqlDbType.DateTime).Value = user.dtStart;
                        cmd.Parameters.Add("@dtEnd", System.Data.SqlDbType.DateTime).Value = user.dtEnd;
                        cmd.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, 255).Value = user.Param1 == null ? "" : user.Param1;
                        cmd.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, 255).Value = user.Param2 == null ? "" : user.Param2;
                        cmd.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, 255).Value = user.Param3 == null ? "" : user.Param3;
                        cmd.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, 255).Value = user.Param4 == null ? "" : user.Param4;
                        cmd.Connection = myConnection;
                        cmd.ExecuteNonQuery();
                        //Obtient  compteur
                        SQL = "Select @@Identity";
                        // The same command and connection are reused because @@Identity reports
                        // the last identity generated on this connection, which is the one from
                        // the INSERT just run.
                        cmd.CommandText = SQL;
                        // Obtient l'index du nouvel enregistrement créé
                        user.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                        cmd.Dispose();
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; unlike the list readers this method does not set
                // error, and user is still returned with whatever compteur it held when the
                // exception occurred.
                AjouteDebugSQL("TVTEmergencyTimesUpdateSQL:" + ex.Message);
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

            return user;
        }

        /// <summary>
        /// Deletes every row for the databaseID and recordID pair, duplicates included. It runs on
        /// the caller's already open connection and neither opens, closes nor catches, so any
        /// exception propagates to the caller.
        /// </summary>
        public void TVTEmergencyTimesDelete1SQL(ref SqlConnection myConnection, EmergencyTimes user)
        {
            string SQL = "DELETE FROM EmergencyTimes WHERE ((EmergencyTimes.databaseID=@databaseID) AND (EmergencyTimes.recordID=@recordID));";
            SqlCommand cmd = new SqlCommand(SQL);
            cmd.Connection = myConnection;
            cmd.Parameters.Add("@databaseID", System.Data.SqlDbType.Int).Value = user.databaseID;
            cmd.Parameters.Add("@recordID", System.Data.SqlDbType.Int).Value = user.recordID;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Opens its own write connection, delegates to TVTEmergencyTimesDelete1SQL, and only logs
        /// a failure, leaving error untouched.
        /// </summary>
        public void TVTEmergencyTimesDeleteSQL(EmergencyTimes user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    TVTEmergencyTimesDelete1SQL(ref myConnection, user);
                }
                return;
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("TVTEmergencyTimesDeleteSQL:" + ex.Message);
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
            return;
        }
        // EmergencyTimes *************************

        // ScheduledJobs *************************
        public List<ScheduledJobs> getScheduledJobsListSQL(int company_ID)
        {
            // The list is created before the try so the catch path returns the jobs mapped before
            // any failure.
            List<ScheduledJobs> lst = new List<ScheduledJobs>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Jobs are limited to one company and sorted by name. Columns by position: 0
                    // compteur, 1 company_ID, 2 level, 3 name, 4 type, 5 recurType, 6
                    // recurInterval, 7 to 10 beginDate, endDate, jobDate and lastExecuted, 11 to
                    // 15 Param1 to Param5.
                    string SQL = "SELECT * FROM scheduledJobs WHERE ((scheduledJobs.company_ID)=@company_ID) ORDER BY scheduledJobs.name;";
                    SqlCommand cmd = new SqlCommand(SQL);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
                    SqlDataReader SQLReader = cmd.ExecuteReader();
                    while (SQLReader.Read())
                    {
                        ScheduledJobs user = new ScheduledJobs();
                        if (!SQLReader.IsDBNull(0))
                        {
                            user.compteur = SQLReader.GetInt32(0);
                        }
                        if (!SQLReader.IsDBNull(1))
                        {
                            user.company_ID = SQLReader.GetInt32(1);
                        }
                        if (!SQLReader.IsDBNull(2))
                        {
                            user.level = SQLReader.GetInt32(2);
                        }
                        if (!SQLReader.IsDBNull(3))
                        {
                            user.name = SQLReader.GetString(3);
                        }
                        if (!SQLReader.IsDBNull(4))
                        {
                            user.type = SQLReader.GetInt32(4);
                        }
                        if (!SQLReader.IsDBNull(5))
                        {
                            user.recurType = SQLReader.GetInt32(5);
                        }
                        if (!SQLReader.IsDBNull(6))
                        {
                            user.recurInterval = SQLReader.GetInt32(6);
                        }
                        if (!SQLReader.IsDBNull(7))
                        {
                            // Rows saved through ScheduledJobsUpdateSQL or ScheduledJobsAddSQL
                            // never carry NULL dates, because those methods substitute fixed
                            // dates; such rows come back with 2000-01-01 or 2040-01-01 rather than
                            // an unset value.
                            user.beginDate = SQLReader.GetDateTime(7);
                        }
                        if (!SQLReader.IsDBNull(8))
                        {
                            user.endDate = SQLReader.GetDateTime(8);
                        }
                        if (!SQLReader.IsDBNull(9))
                        {
                            user.jobDate = SQLReader.GetDateTime(9);
                        }
                        if (!SQLReader.IsDBNull(10))
                        {
                            user.lastExecuted = SQLReader.GetDateTime(10);

                        }
                        if (!SQLReader.IsDBNull(11))
                        {
                            user.Param1 = SQLReader.GetString(11);
                        }
                        if (!SQLReader.IsDBNull(12))
                        {
                            user.Param2 = SQLReader.GetString(12);
                        }
                        if (!SQLReader.IsDBNull(13))
                        {
                            user.Param3 = SQLReader.GetString(13);
                        }
                        if (!SQLReader.IsDBNull(14))
                        {
                            user.Param4 = SQLReader.GetString(14);
                        }
                        if (!SQLReader.IsDBNull(15))
                        {
                            user.Param5 = SQLReader.GetString(15);
                        }
                        lst.Add(user);
                    }
                    SQLReader.Close();
                    SQLReader.Dispose();
                    cmd.Dispose();
                }
                return lst;
            }
            catch (Exception ex)
            {
                // The message is kept in error and logged, and the jobs read so far are returned
                // below.
                error = ex.Message;
                AjouteDebugSQL("getScheduledJobsListCE: error:" + error);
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
            return lst;
        }

        /// <summary>
        /// Overwrites every editable column of the job whose compteur matches; company_ID is not
        /// changed. If no row has that compteur, the UPDATE affects nothing and no error is raised.
        /// </summary>
        public void ScheduledJobsUpdateSQL(ScheduledJobs user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string SQL;
                    SqlCommand cmd;
                    DateTime ma_date1;
                    // Null dates are replaced because each date parameter takes a plain DateTime:
                    // beginDate, jobDate and lastExecuted fall back to 2000-01-01 and endDate to
                    // 2040-01-01. Example: a job saved with no dates gets the window 2000-01-01 to
                    // 2040-01-01, which covers every date in between.
                    if (user.beginDate == null)
                        ma_date1 = new DateTime(2000, 1, 1);
                    else
                        ma_date1 = user.beginDate.Value;
                    DateTime ma_date2;
                    if (user.endDate == null)
                        ma_date2 = new DateTime(2040, 1, 1);
                    else
                        ma_date2 = user.endDate.Value;
                    DateTime ma_date3;
                    if (user.jobDate == null)
                        ma_date3 = new DateTime(2000, 1, 1);
                    else
                        ma_date3 = user.jobDate.Value;
                    DateTime ma_date4;
                    if (user.lastExecuted == null)
                        ma_date4 = new DateTime(2000, 1, 1);
                    else
                        ma_date4 = user.lastExecuted.Value;
                    SQL = "UPDATE scheduledJobs SET scheduledJobs.[name]=@name,scheduledJobs.[level]=@level,scheduledJobs.[type]=@type,scheduledJobs.[recurType]=@recurType,scheduledJobs.[recurInterval]=@recurInterval,scheduledJobs.[beginDate]=@maDate1,scheduledJobs.[endDate]=@maDate2,scheduledJobs.[jobDate]=@maDate3,scheduledJobs.[lastExecuted]=@maDate4,scheduledJobs.[Param1]=@Param1,scheduledJobs.[Param2]=@Param2,scheduledJobs.[Param3]=@Param3,scheduledJobs.[Param4]=@Param4,scheduledJobs.[Param5]=@Param5 WHERE ((scheduledJobs.compteur)=@compteur);";
                    cmd = new SqlCommand(SQL);
                    // name is declared with length 255, while the Param strings below use -1, that
                    // is nvarchar(max). Null strings are stored as empty strings.
                    cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = user.name == null ? "" : user.name;
                    cmd.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = user.level;
                    cmd.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = user.type;
                    cmd.Parameters.Add("@recurType", System.Data.SqlDbType.Int).Value = user.recurType;
                    cmd.Parameters.Add("@recurInterval", System.Data.SqlDbType.Int).Value = user.recurInterval;
                    cmd.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = ma_date1;
                    cmd.Parameters.Add("@maDate2", System.Data.SqlDbType.DateTime).Value = ma_date2;
                    cmd.Parameters.Add("@maDate3", System.Data.SqlDbType.DateTime).Value = ma_date3;
                    cmd.Parameters.Add("@maDate4", System.Data.SqlDbType.DateTime).Value = ma_date4;
                    cmd.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, -1).Value = user.Param1 == null ? "" : user.Param1;
                    cmd.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, -1).Value = user.Param2 == null ? "" : user.Param2;
                    cmd.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Param3 == null ? "" : user.Param3;
                    cmd.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, -1).Value = user.Param4 == null ? "" : user.Param4;
                    cmd.Parameters.Add("@Param5", System.Data.SqlDbType.NVarChar, -1).Value = user.Param5 == null ? "" : user.Param5;
                    cmd.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = user.compteur;
                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                return;
            }
            catch (Exception ex)
            {
                // The message is kept in error and logged; the finally block still closes the
                // connection.
                error = ex.Message;
                AjouteDebugSQL("ScheduledJobsUpdate: error: " + error);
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
            return;
        }

        /// <summary>
        /// An id of 0 deletes every row of scheduledJobs, across all companies; any other id
        /// deletes the rows with that compteur. The caller owns the open connection and handles
        /// exceptions.
        /// </summary>
        public void ScheduledJobsDelete1SQL(ref SqlConnection myConnection, int id)
        {
            string SQL;
            if (id == 0)
            {
                SQL = "DELETE FROM scheduledJobs;";
            }
            else
            {
                SQL = "DELETE FROM scheduledJobs WHERE (((scheduledJobs.Compteur)=@id));";
            }
            SqlCommand cmd = new SqlCommand(SQL);
            cmd.Connection = myConnection;
            // The @id parameter is added only when the WHERE clause refers to it, which is when id
            // is not 0.
            if (id != 0)
            {
                cmd.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
            }
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Opens its own write connection and delegates; a failure is stored in error but not
        /// logged.
        /// </summary>
        public void ScheduledJobsDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    ScheduledJobsDelete1SQL(ref myConnection, id);
                }
                return;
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
            return;
        }


        /// <summary>
        /// Inserts a new job under the company_ID argument, not user.company_ID, and then writes
        /// the new identity into user.compteur.
        /// </summary>
        public void ScheduledJobsAddSQL(ScheduledJobs user, int company_ID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string SQL;
                    SqlCommand cmd;
                    DateTime ma_date1;
                    // The same fallback dates as ScheduledJobsUpdateSQL are used, so a job added
                    // and later updated with the same null dates stores the same values.
                    if (user.beginDate == null)
                        ma_date1 = new DateTime(2000, 1, 1);
                    else
                        ma_date1 = user.beginDate.Value;
                    DateTime ma_date2;
                    if (user.endDate == null)
                        ma_date2 = new DateTime(2040, 1, 1);
                    else
                        ma_date2 = user.endDate.Value;
                    DateTime ma_date3;
                    if (user.jobDate == null)
                        ma_date3 = new DateTime(2000, 1, 1);
                    else
                        ma_date3 = user.jobDate.Value;
                    DateTime ma_date4;
                    if (user.lastExecuted == null)
                        ma_date4 = new DateTime(2000, 1, 1);
                    else
                        ma_date4 = user.lastExecuted.Value;
                    SQL = "INSERT INTO scheduledJobs([company_ID],[level],[name],[type],[recurType],[recurInterval],[beginDate],[endDate],[jobDate],[lastExecuted],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (@company_ID,@level,@name,@type,@recurType,@recurInterval,@maDate1,@maDate2,@maDate3,@maDate4,@Param1,@Param2,@Param3,@Param4,@Param5);";
                    // The log line is written before the insert runs, so it appears even when the
                    // insert then fails.
                    AjouteDebugSQL("ScheduledJobsAdd:" + user.name);
                    cmd = new SqlCommand(SQL);
                    cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
                    cmd.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = user.level;
                    cmd.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = user.type;
                    cmd.Parameters.Add("@recurType", System.Data.SqlDbType.Int).Value = user.recurType;
                    cmd.Parameters.Add("@recurInterval", System.Data.SqlDbType.Int).Value = user.recurInterval;
                    cmd.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = ma_date1;
                    cmd.Parameters.Add("@maDate2", System.Data.SqlDbType.DateTime).Value = ma_date2;
                    cmd.Parameters.Add("@maDate3", System.Data.SqlDbType.DateTime).Value = ma_date3;
                    cmd.Parameters.Add("@maDate4", System.Data.SqlDbType.DateTime).Value = ma_date4;
                    cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = user.name == null ? "" : user.name;
                    cmd.Parameters.Add("@Param1", System.Data.SqlDbType.NVarChar, -1).Value = user.Param1 == null ? "" : user.Param1;
                    cmd.Parameters.Add("@Param2", System.Data.SqlDbType.NVarChar, -1).Value = user.Param2 == null ? "" : user.Param2;
                    cmd.Parameters.Add("@Param3", System.Data.SqlDbType.NVarChar, -1).Value = user.Param3 == null ? "" : user.Param3;
                    cmd.Parameters.Add("@Param4", System.Data.SqlDbType.NVarChar, -1).Value = user.Param4 == null ? "" : user.Param4;
                    cmd.Parameters.Add("@Param5", System.Data.SqlDbType.NVarChar, -1).Value = user.Param5 == null ? "" : user.Param5;
                    cmd.Connection = myConnection;
                    cmd.ExecuteNonQuery();
                    // The command and connection are reused so @@Identity reads the identity
                    // produced by this INSERT on this connection.
                    SQL = "Select @@Identity";
                    cmd.CommandText = SQL;
                    // Obtient l'index du nouvel enregistrement créé
                    user.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Dispose();

                }
                return;
            }
            catch (Exception ex)
            {
                // On failure user.compteur keeps its previous value, because the identity is
                // assigned only after both statements succeed.
                error = ex.Message;
                AjouteDebugSQL("ScheduledJobsAdd: error: " + error);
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
            return;
        }
        // ScheduledJobs *************************

        // TVTLangue *************************
        public List<TVTLangue> getTVTLangueSQL()
        {
            // The list is created before the try so the catch path can return it.
            List<TVTLangue> lst = new List<TVTLangue>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // All languages sorted by order1. Columns by position: 0 compteur, 1 name, 2
                    // extension, 3 Default, 4 filename, 5 order1 mapped to order.
                    string SQL = "SELECT * FROM Languages ORDER BY Languages.order1;";
                    SqlCommand cmd = new SqlCommand(SQL);
                    cmd.Connection = myConnection;
                    SqlDataReader SQLReader = cmd.ExecuteReader();
                    while (SQLReader.Read())
                    {
                        TVTLangue user = new TVTLangue();
                        if (!SQLReader.IsDBNull(0))
                        {
                            user.compteur = SQLReader.GetInt32(0);
                        }
                        if (!SQLReader.IsDBNull(1))
                        {
                            user.name = SQLReader.GetString(1);
                        }
                        if (!SQLReader.IsDBNull(2))
                        {
                            user.extension = SQLReader.GetString(2);
                        }
                        if (!SQLReader.IsDBNull(3))
                        {
                            user.Default = SQLReader.GetInt32(3);
                        }
                        if (!SQLReader.IsDBNull(4))
                        {
                            user.filename = SQLReader.GetString(4);
                        }
                        if (!SQLReader.IsDBNull(5))
                        {
                            user.order = SQLReader.GetInt32(5);
                        }
                        lst.Add(user);
                    }
                    SQLReader.Close();
                    SQLReader.Dispose();
                    cmd.Dispose();
                    // An empty Languages table is seeded with one language, so a successful call
                    // returns at least one entry.
                    if (lst.Count == 0)
                    {
                        // The read connection is closed and replaced because the seeding insert
                        // uses the write connection string; the finally block then disposes this
                        // new connection, since the variable now holds it.
                        if (myConnection.State == System.Data.ConnectionState.Open)
                        {
                            myConnection.Close();
                        }
                        myConnection.Dispose();
                        myConnection = new SqlConnection(this.myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // Only name, extension and filename are supplied, so Default and
                            // order1 take whatever the table gives them.
                            SQL = "INSERT INTO Languages([name],[extension],[filename]) VALUES (";
                            SQL += "@name,";
                            SQL += "@extension,";
                            SQL += "@filename);";

                            cmd = new SqlCommand(SQL);
                            cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 50).Value = "Français";
                            cmd.Parameters.Add("@extension", System.Data.SqlDbType.NVarChar, 50).Value = "FR";
                            cmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, 50).Value = "France.png";
                            cmd.Connection = myConnection;
                            cmd.ExecuteNonQuery();
                            SQL = "Select @@Identity";
                            cmd.CommandText = SQL;
                            // The list entry is built from the same literal values instead of
                            // rereading the table, with compteur taken from the identity just
                            // generated; its Default and order fields are left unset.
                            TVTLangue langue = new TVTLangue();
                            langue.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                            langue.name = "Français";
                            langue.extension = "FR";
                            langue.filename = "France.png";
                            lst.Add(langue);
                            cmd.Dispose();
                        }
                    }
                }
                return lst;
            }
            catch (Exception ex)
            {
                // If seeding fails, the list returned is still empty, because the new entry is
                // added only after the insert and the identity read both succeed.
                error = ex.Message;
                AjouteDebugSQL("getTVTLangueCE: error:" + error);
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
            return lst;
        }

        /// <summary>
        /// Applies a batch of language edits on one connection: entries of dashboard.ldi are
        /// inserted when compteur is 0 and updated by compteur otherwise, then entries of
        /// dashboard.ldiD are deleted by compteur. Returns true only if at least one insert ran, so
        /// a batch of only updates or deletes returns false even when it succeeds.
        /// </summary>
        public bool TVTLangueUpdateAllSQL(HeadTVTLangue dashboard)
        {
            SqlConnection myConnection = null;
            bool ret = false;
            try
            {
                myConnection = new SqlConnection(this.myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            // The cast requires every element of ldi to be a TVTLangue; any other
                            // type throws into the catch, leaving the rows already processed
                            // written.
                            TVTLangue langue = (TVTLangue)dashboard.ldi[i];
                            // compteur 0 marks a language not yet stored; after the insert its new
                            // identity is written into langue.compteur.
                            if (langue.compteur == 0)
                            {
                                string SQL = "INSERT INTO Languages([Default],[order1],[name],[extension],[filename]) VALUES (@default,@order,@name,@extension,@filename);";
                                SqlCommand cmd = new SqlCommand(SQL);
                                cmd.Parameters.Add("@default", System.Data.SqlDbType.Int).Value = langue.Default;
                                cmd.Parameters.Add("@order", System.Data.SqlDbType.Int).Value = langue.order;
                                cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = langue.name == null ? "" : langue.name;
                                cmd.Parameters.Add("@extension", System.Data.SqlDbType.NVarChar, 255).Value = langue.extension == null ? "" : langue.extension;
                                cmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, 255).Value = langue.filename == null ? "" : langue.filename;
                                cmd.Connection = myConnection;
                                cmd.ExecuteNonQuery();
                                SQL = "Select @@Identity";
                                cmd.CommandText = SQL;
                                langue.compteur = Convert.ToInt32(cmd.ExecuteScalar());
                                cmd.Dispose();
                                ret = true;
                            }
                            else
                            {
                                // Every field is rewritten; a compteur with no matching row
                                // updates nothing and does not insert.
                                string SQL = "UPDATE Languages SET Languages.[name]=@name,Languages.[Default]=@Default,Languages.[order1]=@order1,Languages.[extension]=@extension,Languages.[filename]=@filename WHERE ((Languages.Compteur)=@Compteur);";
                                SqlCommand cmd = new SqlCommand(SQL);
                                cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar, 255).Value = langue.name == null ? "" : langue.name;
                                cmd.Parameters.Add("@Default", System.Data.SqlDbType.Int).Value = langue.Default;
                                cmd.Parameters.Add("@order1", System.Data.SqlDbType.Int).Value = langue.order;
                                cmd.Parameters.Add("@extension", System.Data.SqlDbType.NVarChar, -1).Value = langue.extension == null ? "" : langue.extension;
                                cmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, -1).Value = langue.filename == null ? "" : langue.filename;
                                cmd.Parameters.Add("@Compteur", System.Data.SqlDbType.Int).Value = langue.compteur;
                                cmd.Connection = myConnection;
                                cmd.ExecuteNonQuery();
                                cmd.Dispose();
                            }
                        }
                    }
                    // Deletes run after all inserts and updates, so a language listed in both ldi
                    // and ldiD ends up deleted.
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldiD.Count; i++)
                        {
                            TVTLangue langue = (TVTLangue)dashboard.ldiD[i];
                            string SQL = "DELETE FROM Languages WHERE (((Languages.compteur)=@compteur));";
                            SqlCommand cmd = new SqlCommand(SQL);
                            cmd.Connection = myConnection;
                            cmd.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = langue.compteur;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Not logged. Statements already run stay applied, since no transaction groups
                // them, and ret still reports whether an insert ran before the failure.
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
            return ret;
        }
        // TVTLangue *************************

        // TVTUserGroup *************************
        public List<TVTUserGroup> getTVTUserGroupListSQL()
        {
            // The list is created before the try so the catch path returns the groups read before
            // a failure.
            List<TVTUserGroup> lst = new List<TVTUserGroup>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(this.myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // All groups sorted by name; columns 0 to 3 are compteur, name, description
                    // and log, and the rights flags follow from column 4 onward.
                    string SQL = "SELECT * FROM usersgroups ORDER BY usersgroups.name;";
                    SqlCommand cmd = new SqlCommand(SQL);
                    cmd.Connection = myConnection;
                    SqlDataReader SQLReader = cmd.ExecuteReader();
                    while (SQLReader.Read())
                    {
                        TVTUserGroup userGroup = new TVTUserGroup();
                        if (!SQLReader.IsDBNull(0))
                        {
                            userGroup.Compteur = SQLReader.GetInt32(0);
                        }
                        if (!SQLReader.IsDBNull(1))
                        {
                            userGroup.Name = SQLReader.GetString(1);
                        }
                        if (!SQLReader.IsDBNull(2))
                        {
                            userGroup.description = SQLReader.GetString(2);
                        }
                        if (!SQLReader.IsDBNull(3))
                        {
                            userGroup.log = SQLReader.GetInt32(3);
                        }
                        // Column 3+i goes to Rights[i] for i from 1 to 39, so column 4 fills
                        // Rights[1] and column 42 fills Rights[39]; Rights[0] is never written
                        // here. Each row needs columns up to 42 unless a NULL stops the loop
                        // earlier, and Rights must hold at least 40 entries; otherwise the
                        // exception reaches the catch.
                        int i = 0;
                        for (i = 1; i < 40; i++)
                        {
                            // The first NULL flag ends the loop: if column 6 is NULL, Rights[1]
                            // and Rights[2] are set and Rights[3] onward keep their initial
                            // values, even where later columns hold data.
                            if (SQLReader.IsDBNull(3 + i))
                                break;
                            // GetBoolean expects bit columns; a column of another type throws into
                            // the catch.
                            userGroup.Rights[i] = SQLReader.GetBoolean(3 + i);
                        }
                        lst.Add(userGroup);
                    }
                    SQLReader.Close();
                    SQLReader.Dispose();
                    cmd.Dispose();
                }
                return lst;
            }
            catch (Exception ex)
            {
                // The message is kept in error and logged; groups fully read before the failure
                // are returned, and the group being read when it occurred is dropped.
                error = ex.Message;
                AjouteDebugSQL("getTVTUserGroupListCE: error:" + error);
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
            return lst;
        }
        // TVTUserGroup *************************
    }
}
