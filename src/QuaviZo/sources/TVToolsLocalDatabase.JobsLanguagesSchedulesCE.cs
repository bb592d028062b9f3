/*
 * Stores and loads scheduled jobs, languages, user groups and schedules in a SQL Server Compact
 * database through SqlCeConnection and SqlCeCommand. The public list and save methods each open
 * their own connection: the read string for SELECTs and the writable string for changes. Each
 * closes that connection in finally, records any exception message in the shared error field, and
 * can log its elapsed time when TVT.traceDuration is set. The schedule, element and item helpers
 * instead run on a connection the caller has already opened and pass exceptions up. Schedules own
 * elements through ScheduleID, and elements own items through SEID, so deletes clear children
 * before their parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        #region ScheduledJobs

        /// <summary>
        /// Returns every scheduledJobs row whose company_ID matches the argument, sorted by name,
        /// as ScheduledJobs objects. An empty list means either no rows or a failure; a failure is
        /// told apart only by the error field.
        /// </summary>
        public List<QuaviZo.sources.ScheduledJobs> getScheduledJobsListCE(int company_ID)
        {
            List<ScheduledJobs> ldi = new List<ScheduledJobs>();

            // Masking with Int32.MaxValue clears the sign bit, so the tick count used as the start
            // time is never negative.
            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {

                // Listing uses the read connection string; the methods that change rows use
                // myConnectionString.
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // company_ID is an int, so its ToString() gives only digits and a minus sign
                    // before it goes into the WHERE clause.
                    string sSQLStr = "SELECT * FROM scheduledJobs WHERE ((scheduledJobs.company_ID)=" + company_ID.ToString() + ") ORDER BY scheduledJobs.name;";

                    SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        ScheduledJobs tvt = new ScheduledJobs();

                        // Columns are read by position, so this mapping depends on the column
                        // order that SELECT * returns for scheduledJobs. A NULL column leaves that
                        // field at the value the ScheduledJobs constructor gave it.
                        if (!myReader.IsDBNull(0)) tvt.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) tvt.company_ID = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) tvt.level = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) tvt.name  =  myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) tvt.type = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5)) tvt.recurType = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6)) tvt.recurInterval = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) tvt.beginDate = myReader.GetDateTime(7);
                        if (!myReader.IsDBNull(8)) tvt.endDate = myReader.GetDateTime(8);
                        if (!myReader.IsDBNull(9)) tvt.jobDate = myReader.GetDateTime(9);
                        if (!myReader.IsDBNull(10)) tvt.lastExecuted = myReader.GetDateTime(10);
                        if (!myReader.IsDBNull(11)) tvt.Param1 = myReader.GetString(11);
                        if (!myReader.IsDBNull(12)) tvt.Param2 = myReader.GetString(12);
                        if (!myReader.IsDBNull(13)) tvt.Param3 = myReader.GetString(13);
                        if (!myReader.IsDBNull(14)) tvt.Param4 = myReader.GetString(14);
                        if (!myReader.IsDBNull(15)) tvt.Param5 = myReader.GetString(15);

                        ldi.Add(tvt);
                    }

                    // The reader is closed here, before finally closes the connection it was
                    // reading from.
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                // Rows already added before the exception stay in the returned list, so a failure
                // partway through can yield a partial list.
                error = e.Message;
                TVT.AjouteDebug("getScheduledJobsListCE: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    // The state check covers the case where the constructor succeeded but Open
                    // threw, leaving nothing open to close.
                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                // Elapsed milliseconds are the masked end tick minus the masked start tick. For
                // example, t0 = 1000 and an end of 1250 log 250ms.
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("getScheduledJobsList: duration of SQL: " + dt.ToString() + "ms");
            }

            return ldi;
        }

        /// <summary>
        /// Overwrites every editable column of the scheduledJobs row whose compteur equals
        /// user.compteur. company_ID is not in the SET list, so a job never moves to another
        /// company. If no row matches, nothing changes and no error is raised.
        /// </summary>
        public void ScheduledJobsUpdateCE(ScheduledJobs user)
        {
            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQLStr;
                    SqlCeCommand myCommand;

                    // A missing date is not stored as NULL. beginDate, jobDate and lastExecuted
                    // fall back to a fixed early default, and endDate falls back to a later fixed
                    // default. Every date is formatted to the minute, so seconds and fractions are
                    // dropped.
                    string beginDateSQL = (user.beginDate != null ? user.beginDate.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string endDateSQL = (user.endDate != null ? user.endDate.Value : new DateTime(2040, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string jobDateSQL = (user.jobDate != null ? user.jobDate.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string lastExecutedSQL = (user.lastExecuted != null ? user.lastExecuted.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");

                    // The name and the five Param columns use ? placeholders, while the numbers
                    // and dates are written into the text as quoted literals.
                    sSQLStr = "UPDATE scheduledJobs SET scheduledJobs.[name]=?";
                    sSQLStr += ",scheduledJobs.[level]='" + user.level.ToString() + "'";
                    sSQLStr += ",scheduledJobs.[type]='" + user.type.ToString() + "'";
                    sSQLStr += ",scheduledJobs.[recurType]='" + user.recurType.ToString() + "'";
                    sSQLStr += ",scheduledJobs.[recurInterval]='" + user.recurInterval.ToString() + "'";
                    sSQLStr += ",scheduledJobs.[beginDate]='" + beginDateSQL + "'";
                    sSQLStr += ",scheduledJobs.[endDate]='" + endDateSQL + "'";
                    sSQLStr += ",scheduledJobs.[jobDate]='" + jobDateSQL + "'";
                    sSQLStr += ",scheduledJobs.[lastExecuted]='" + lastExecutedSQL + "'";
                    sSQLStr += ",scheduledJobs.[Param1]=?";
                    sSQLStr += ",scheduledJobs.[Param2]=?";
                    sSQLStr += ",scheduledJobs.[Param3]=?";
                    sSQLStr += ",scheduledJobs.[Param4]=?";
                    sSQLStr += ",scheduledJobs.[Param5]=?";

                    // Only the compteur key picks the row, so a compteur of 0 or an unknown one
                    // updates nothing.
                    sSQLStr += " WHERE ((scheduledJobs.compteur)=" + user.compteur.ToString() + ");";

                    myCommand = new SqlCeCommand(sSQLStr);
                    // The ? placeholders are filled by position, so these Add calls must stay in
                    // the same order as the ? marks above: name first, then Param1 to Param5.
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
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
            catch (Exception e)
            {
                error = e.Message;
                TVT.AjouteDebug("ScheduledJobsUpdate: error: " + error);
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
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("ScheduledJobsUpdate: duration of SQL: " + dt.ToString() + "ms");
            }
        }


        /// <summary>
        /// Runs the delete on a connection the caller has already opened. Exceptions are not caught
        /// here but pass up to the caller.
        /// </summary>
        public void ScheduledJobsDelete1CE(ref SqlCeConnection myConnection, int id)
        {
            string sSQLStr;
            // An id of 0 is a special case that empties the whole scheduledJobs table, for every
            // company, not just one row.
            if (id == 0)
            {
                sSQLStr = "DELETE FROM scheduledJobs;";
            }
            else
            {
                sSQLStr = "DELETE FROM scheduledJobs WHERE (((scheduledJobs.Compteur)=" + id.ToString() + "));";
            }
            SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Wraps ScheduledJobsDelete1CE with its own writable connection, so the same id of 0 also
        /// clears the whole table here.
        /// </summary>
        public void ScheduledJobsDeleteCE(int id)
        {
            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    ScheduledJobsDelete1CE(ref myConnection, id);
                }
            }
            catch (Exception e)
            {
                // Unlike the other methods here, a failure is only stored in error and is not
                // passed to TVT.AjouteDebug.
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

            if (TVT.traceDuration)
            {
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("ScheduledJobsDelete: duration of SQL: " + dt.ToString() + "ms");
            }

        }

        /// <summary>
        /// Inserts a new scheduledJobs row under the given company and writes the new key back into
        /// user.compteur. If the insert fails, compteur keeps its old value and only error reports
        /// the failure.
        /// </summary>
        public void ScheduledJobsAddCE(ScheduledJobs user, int company_ID)
        {
            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQLStr;
                    SqlCeCommand myCommand;

                    string beginDateSQL = (user.beginDate != null ? user.beginDate.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string endDateSQL = (user.endDate != null ? user.endDate.Value : new DateTime(2040, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string jobDateSQL = (user.jobDate != null ? user.jobDate.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");
                    string lastExecutedSQL = (user.lastExecuted != null ? user.lastExecuted.Value : new DateTime(2000, 1, 1)).ToString("yyyy-MM-dd HH:mm");

                    // The VALUES list must follow this column order. name and Param1 to Param5 are
                    // the ? slots, bound in the same order as the Parameters.Add calls below.
                    sSQLStr = "INSERT INTO scheduledJobs([company_ID],[level],[name],[type],[recurType],[recurInterval],[beginDate],[endDate],[jobDate],[lastExecuted],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
                    // The row's company comes from the company_ID argument, not from
                    // user.company_ID.
                    sSQLStr += "'" + company_ID.ToString() + "',";
                    sSQLStr += "'" + user.level.ToString() + "',";
                    sSQLStr += "?,";
                    sSQLStr += "'" + user.type.ToString() + "',";
                    sSQLStr += "'" + user.recurType.ToString() + "',";
                    sSQLStr += "'" + user.recurInterval.ToString() + "',";
                    sSQLStr += "'" + beginDateSQL + "',";
                    sSQLStr += "'" + endDateSQL + "',";
                    sSQLStr += "'" + jobDateSQL + "',";
                    sSQLStr += "'" + lastExecutedSQL + "',";
                    sSQLStr += "?,";
                    sSQLStr += "?,";
                    sSQLStr += "?,";
                    sSQLStr += "?,";
                    sSQLStr += "?);";

                    // The log line holds the plain job name, not the SQL text.
                    TVT.AjouteDebug("ScheduledJobsAdd:" + user.name);
                    myCommand = new SqlCeCommand(sSQLStr);
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = user.name;
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, 4000).Value = user.Param1;
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, 4000).Value = user.Param2;
                    myCommand.Parameters.Add("@Param3", SqlDbType.NVarChar, 4000).Value = user.Param3;
                    myCommand.Parameters.Add("@Param4", SqlDbType.NVarChar, 4000).Value = user.Param4;
                    myCommand.Parameters.Add("@Param5", SqlDbType.NVarChar, 4000).Value = user.Param5;

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // @@Identity returns the last identity value made on this connection. The
                    // command is reused on the same open connection so that it reads the key of
                    // the row just inserted.
                    sSQLStr = "Select @@Identity";
                    myCommand.CommandText = sSQLStr;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                TVT.AjouteDebug("ScheduledJobsAdd: error: " + error);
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
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("ScheduledJobsAdd: duration of SQL: " + dt.ToString() + "ms");
            }
        }

        #endregion // ScheduledJobs

        #region TVTLangue

        /// <summary>
        /// Returns all Languages rows sorted by order1. When the table is empty, it first inserts
        /// one default language row and returns that row alone, so callers never get an empty list
        /// unless a failure occurs.
        /// </summary>
        public List<QuaviZo.sources.TVTLangue> getTVTLangueCE()
        {
            List<TVTLangue> ldi = new List<TVTLangue>();

            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {
                myConnection =    new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQLStr = "SELECT * FROM Languages ORDER BY Languages.order1;";

                    SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTLangue tvt = new TVTLangue();

                        // Columns are read by position: key, name, extension, Default, filename,
                        // then the order1 value stored in order.
                        if (!myReader.IsDBNull(0)) tvt.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) tvt.name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) tvt.extension = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) tvt.Default = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) tvt.filename = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) tvt.order = myReader.GetInt32(5);

                        ldi.Add(tvt);
                    }

                    myReader.Close();
                    myReader.Dispose();

                    // The empty-table branch swaps the read connection for a writable one. The
                    // finally block then closes whichever connection myConnection points to at
                    // that moment.
                    if (ldi.Count == 0)
                    {
                        {
                            // The read connection is closed and disposed before myConnection is
                            // given a new connection, so that the first one is not left open.
                            if (myConnection.State == ConnectionState.Open) myConnection.Close();
                            myConnection.Dispose();
                        }

                        myConnection = new SqlCeConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();

                            // Only name, extension and filename are given. Default and order1 take
                            // whatever the table supplies for omitted columns.
                            sSQLStr = "INSERT INTO Languages([name],[extension],[filename]) VALUES (";
                            sSQLStr += "?,";
                            sSQLStr += "?,";
                            sSQLStr += "?);";

                            myCommand = new SqlCeCommand(sSQLStr);
                            myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "Français";
                            myCommand.Parameters.Add("@extension", SqlDbType.NVarChar, 50).Value = "FR";
                            myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 50).Value = "France.png";
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();

                            sSQLStr = "Select @@Identity";
                            myCommand.CommandText = sSQLStr;

                            // The returned object reflects the inserted text fields and its new
                            // key. Its Default and order stay at the TVTLangue defaults instead of
                            // being read back from the table.
                            TVTLangue tvt = new TVTLangue();
                            tvt.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                            tvt.name = "Français";
                            tvt.extension = "FR";
                            tvt.filename = "France.png";
                            ldi.Add(tvt);

                            myCommand.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                TVT.AjouteDebug("getTVTLangueCE: error:" + error);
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
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("getTVTDashboardList: duration of SQL: " + dt.ToString() + "ms");
            }

            return ldi;
        }

        /// <summary>
        /// Saves a whole edited language list on one writable connection. Entries in ldi with
        /// compteur 0 are inserted and the others are updated by key. Each entry in ldiD is then
        /// deleted by its compteur. Either list may be null or empty.
        /// </summary>
        public bool TVTLangueUpdateAllCE(HeadTVTLangue dashboard)
        {
            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            // The result is true only if at least one row was inserted. Updates and deletes alone
            // leave it false.
            bool isUpdated = false;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    if (dashboard.ldi != null)
                    {
                        if (dashboard.ldi.Count > 0)
                        {
                            for (int i = 0; i < dashboard.ldi.Count; i++)
                            {
                                TVTLangue d = dashboard.ldi[i];

                                string sSQLStr;
                                SqlCeCommand myCommand;

                                // A compteur of 0 marks an entry that has never been saved.
                                if (d.compteur == 0)
                                {
                                    sSQLStr = "INSERT INTO Languages([Default],[order1],[name],[extension],[filename]) VALUES (";
                                    sSQLStr += "'" + d.Default.ToString() + "',";
                                    sSQLStr += "'" + d.order.ToString() + "',";
                                    sSQLStr += "?,";
                                    sSQLStr += "?,";
                                    sSQLStr += "?);";

                                    myCommand = new SqlCeCommand(sSQLStr);
                                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = d.name;
                                    myCommand.Parameters.Add("@extension", SqlDbType.NVarChar, 255).Value = d.extension;
                                    myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = d.filename;

                                    myCommand.Connection = myConnection;
                                    myCommand.ExecuteNonQuery();

                                    sSQLStr = "Select @@Identity";
                                    myCommand.CommandText = sSQLStr;
                                    // The new key is written back into the list entry, so saving
                                    // the same list again updates this row instead of inserting a
                                    // copy.
                                    d.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                                    myCommand.Dispose();

                                    isUpdated = true;
                                }
                                else
                                {
                                    sSQLStr = "UPDATE Languages SET Languages.[name]=?";
                                    sSQLStr += ",Languages.[Default]='" + d.Default.ToString() + "'";
                                    sSQLStr += ",Languages.[order1]='" + d.order.ToString() + "'";
                                    sSQLStr += ",Languages.[extension]=?";
                                    sSQLStr += ",Languages.[filename]=?";

                                    // The row is picked only by Compteur. An entry whose key no
                                    // longer exists updates nothing and is not inserted again.
                                    sSQLStr += " WHERE ((Languages.Compteur)=" + d.compteur.ToString() + ");";

                                    myCommand = new SqlCeCommand(sSQLStr);
                                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = d.name;
                                    myCommand.Parameters.Add("@extension", SqlDbType.NVarChar, 4000).Value = d.extension;
                                    myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 4000).Value = d.filename;

                                    myCommand.Connection = myConnection;
                                    myCommand.ExecuteNonQuery();

                                    myCommand.Dispose();
                                }
                            }
                        }
                    }
                    // Deletions run after all inserts and updates, in list order, on the same
                    // connection.
                    if (dashboard.ldiD != null)
                    {
                        if (dashboard.ldiD.Count > 0)
                        {
                            for (int i = 0; i < dashboard.ldiD.Count; i++)
                            {
                                TVTLangue u = (TVTLangue)dashboard.ldiD[i];

                                string sSQLStr;
                                sSQLStr = "DELETE FROM Languages WHERE (((Languages.compteur)=" + u.compteur.ToString() + "));";

                                SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                myCommand.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception ends the loop early. Rows already written stay written, and the
                // method returns the isUpdated value reached by then.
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

            if (TVT.traceDuration)
            {
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("TVTDashboardUpdate: duration of SQL: " + dt.ToString() + "ms");
            }
            return isUpdated;
        }

        #endregion // TVTLangue

        #region TVTUserGroup

        /// <summary>
        /// Returns all usersgroups rows sorted by name, each with its name, description, log value
        /// and a set of boolean rights.
        /// </summary>
        public List<QuaviZo.sources.TVTUserGroup> getTVTUserGroupListCE()
        {
            List<TVTUserGroup> ldi = new List<TVTUserGroup>();

            int t0 = Environment.TickCount & Int32.MaxValue;

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQLStr = "SELECT * FROM usersgroups ORDER BY usersgroups.name;";

                    SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReader;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTUserGroup tvt = new TVTUserGroup();

                        if (!myReader.IsDBNull(0)) tvt.Compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) tvt.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) tvt.description = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) tvt.log = myReader.GetInt32(3);
                        // The rights come from the columns after log. Loop index i reads column 3
                        // + i into Rights[i], so i = 1 reads column 4 and i = 39 reads column 42.
                        // Rights[0] is never set by this loop.
                        int i = 0;
                        for (i = 1; i < 40; i++)
                        {
                            // The first NULL right stops the loop, so every later slot keeps the
                            // value TVTUserGroup gave it, even if a later column holds a value.
                            if (myReader.IsDBNull(3 + i)) break;
                            tvt.Rights[i] = myReader.GetBoolean(3 + i);
                        }

                        ldi.Add(tvt);
                    }

                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                TVT.AjouteDebug("getTVTUserGroupListCE: error:" + error);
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
                int dt = (Environment.TickCount & Int32.MaxValue) - t0;

                TVT.AjouteDebug("getTVTUserGroupList: duration of SQL: " + dt.ToString() + "ms");
            }

            return ldi;
        }


        #endregion // TVTUserGroup

        #region Schedule


        /// <summary>
        /// Builds a Schedule from the current row of a reader the caller has already positioned.
        /// Columns 0 to 6 must be in this order and non-NULL, because the typed Get calls throw on
        /// a NULL value.
        /// </summary>
        public Schedule readScheduleCE(SqlCeDataReader myReader)
        {
            Schedule s = new Schedule();

            s.CompteurS = myReader.GetInt32(0);
            s.SName = myReader.GetString(1);
            s.SDay = myReader.GetDateTime(2);
            s.SDefaultSchedule = myReader.GetInt32(3);
            s.SType = myReader.GetInt32(4);
            s.SDValid = myReader.GetDateTime(5);
            s.SLevel = myReader.GetInt32(6);
            // The two search fields are not stored in the table and always start at 0 for a
            // freshly read schedule.
            s.STypeTrouve = 0;
            s.TrouveCompteurS = 0;
            return s;
        }

        /// <summary>
        /// Inserts a Schedules row on the caller's open connection and stores the new key in
        /// s.CompteurS. Exceptions pass up to the caller.
        /// </summary>
        public void creeScheduleCE(ref SqlCeConnection myConnection, ref Schedule s)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            // Both dates are written to the minute, so seconds and fractions are lost on the round
            // trip.
            string SDayStr = s.SDay.ToString("yyyy-MM-dd HH:mm");
            string SDValidStr = s.SDValid.ToString("yyyy-MM-dd HH:mm");
            
            sSQLStr = "INSERT INTO Schedules([SName],[SDay],[SDefaultSchedule],[SType],[SDValid],[SLevel]) VALUES (";
            sSQLStr += "?,";
            sSQLStr += "'" + SDayStr + "',";
            sSQLStr += "'" + s.SDefaultSchedule.ToString() + "',";
            sSQLStr += "'" + s.SType.ToString() + "',";
            sSQLStr += "'" + SDValidStr + "',";
            sSQLStr += "'" + s.SLevel.ToString() + "');";

            // The logged SQL still holds the ? placeholder, so the schedule name does not appear
            // in the log.
            TVT.AjouteDebug("creeSchedule:" + sSQLStr);
            // A null name becomes an empty string, and the change is kept in the caller's Schedule
            // through the ref.
            if (s.SName == null) s.SName = "";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Parameters.Add("@SName", SqlDbType.NVarChar, 50).Value = s.SName;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            sSQLStr = "Select @@Identity";
            myCommand.CommandText = sSQLStr;
            s.CompteurS = Convert.ToInt32(myCommand.ExecuteScalar());

            myCommand.Dispose();

        }

        /// <summary>
        /// Rewrites every column of the Schedules row keyed by s.CompteurS on the caller's open
        /// connection. If no row has that key, nothing happens.
        /// </summary>
        public void updateScheduleCE(ref SqlCeConnection myConnection, ref Schedule s)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            string SDayStr = s.SDay.ToString("yyyy-MM-dd HH:mm");
            string SDValidStr = s.SDValid.ToString("yyyy-MM-dd HH:mm");

            sSQLStr = "UPDATE Schedules SET Schedules.[SName]=?,";
            sSQLStr += " Schedules.[SDay]='" + SDayStr + "',";
            sSQLStr += " Schedules.[SDefaultSchedule]='" + s.SDefaultSchedule.ToString() + "',";
            sSQLStr += " Schedules.[SType]='" + s.SType.ToString() + "',";
            sSQLStr += " Schedules.[SDValid]='" + SDValidStr + "',";
            sSQLStr += " Schedules.[SLevel]='" + s.SLevel.ToString() + "'";
            sSQLStr += " WHERE ((Schedules.CompteurS)=" + s.CompteurS.ToString() + ");";


            TVT.AjouteDebug("updateSchedule:" + sSQLStr);
            if (s.SName == null) s.SName = "";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Parameters.Add("@SName", SqlDbType.NVarChar, 50).Value = s.SName;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            myCommand.Dispose();
        }

        /// <summary>
        /// Chooses the save path by key alone. A CompteurS of 0 means the schedule is new and gets
        /// inserted; any other value is updated without checking that the row exists.
        /// </summary>
        public void updateScheduleOuCreeCE(ref SqlCeConnection myConnection, ref Schedule s)
        {
            if (s.CompteurS == 0)
            {
                creeScheduleCE(ref myConnection, ref s);
                return;
            }

            updateScheduleCE(ref myConnection, ref s);
        }

        /// <summary>
        /// Deletes a schedule together with its elements and their items on the caller's open
        /// connection, removing children before parents.
        /// </summary>
        public void detruitScheduleCE(ref SqlCeConnection myConnection, int compteurS)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            // A key of 0 is treated as an unsaved schedule, so there is nothing to delete.
            if (compteurS == 0) return;
            TVT.AjouteDebug("doit detruire Schedule Compteur:" + compteurS.ToString());

            // on cherche les elements enfant
            sSQLStr = "SELECT ScheduleElements.CompteurSE FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + compteurS.ToString() + "));";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            SqlCeDataReader myReader = myCommand.ExecuteReader();
            // The element keys are gathered first because the items are linked to elements by
            // SEID, not to the schedule itself.
            List<int> compteurSEl = new List<int>();
            while (myReader.Read())
            {
                if (!myReader.IsDBNull(0)) compteurSEl.Add(myReader.GetInt32(0));
            }
            // The reader and its command are closed before any DELETE is run on the same
            // connection.
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();

            // on detruit les items enfants
            for (int i = 0; i < compteurSEl.Count; i++)
            {
                // Each element gets its own DELETE. For example, a schedule with elements 5 and 8
                // runs the item delete for SEID 5 and then for SEID 8.
                sSQLStr = "DELETE FROM ScheduleElementItems WHERE ((SEID)=" + compteurSEl[i].ToString() + ");";
                myCommand = new SqlCeCommand(sSQLStr);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }

            // on detruit les elements enfants
            sSQLStr = "DELETE FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + compteurS.ToString() + "));";
            // With every item gone, the elements are removed by ScheduleID. The Schedules row
            // itself is deleted last, after all its children.
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // on detruit le schedule
            sSQLStr = "DELETE FROM Schedules WHERE ((CompteurS)=" + compteurS.ToString() + ");";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Inserts a ScheduleElements row linked to se.ScheduleID and stores the new key in
        /// se.CompteurSE. The caller must set ScheduleID beforehand.
        /// </summary>
        public void creeSElementCE(ref SqlCeConnection myConnection, ref SElement se)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            string StartTimeStr = se._StartTime.ToString("yyyy-MM-dd HH:mm");
            string EndTimeStr = se._EndTime.ToString("yyyy-MM-dd HH:mm");

            sSQLStr = "INSERT INTO ScheduleElements([SEName],[StartTime],[EndTime],[ScheduleID],[paramSE]) VALUES (";
            sSQLStr += "?,";
            sSQLStr += "'" + StartTimeStr + "',";
            sSQLStr += "'" + EndTimeStr + "',";
            sSQLStr += "'" + se.ScheduleID.ToString() + "',";
            sSQLStr += "?);";

            TVT.AjouteDebug("creeSElement:" + sSQLStr);
            // Null name and parameter text become empty strings. The change stays in the caller's
            // element through the ref.
            if (se.SEName == null) se.SEName = "";
            if (se.paramSE == null) se.paramSE = "";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Parameters.Add("@SEName", SqlDbType.NVarChar, 50).Value = se.SEName;
            myCommand.Parameters.Add("@paramSE", SqlDbType.NVarChar, 4000).Value = se.paramSE;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            sSQLStr = "Select @@Identity";
            myCommand.CommandText = sSQLStr;
            // The new key is read with @@Identity on the same connection, right after the insert.
            se.CompteurSE = Convert.ToInt32(myCommand.ExecuteScalar());

            myCommand.Dispose();
        }

        /// <summary>
        /// Rewrites the name, times and paramSE of the element keyed by CompteurSE. ScheduleID is
        /// not in the SET list, so an element stays under its original schedule.
        /// </summary>
        public void updateSElementCE(ref SqlCeConnection myConnection, ref SElement se)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            string StartTimeStr = se._StartTime.ToString("yyyy-MM-dd HH:mm");
            string EndTimeStr = se._EndTime.ToString("yyyy-MM-dd HH:mm");

            sSQLStr = "UPDATE ScheduleElements SET ScheduleElements.[SEName]=?,";
            sSQLStr += " ScheduleElements.[StartTime]='" + StartTimeStr + "',";
            sSQLStr += " ScheduleElements.[EndTime]='" + EndTimeStr + "',";
            sSQLStr += " ScheduleElements.[paramSE]=?";
            sSQLStr += " WHERE ((ScheduleElements.CompteurSE)=" + se.CompteurSE.ToString() + ");";

            TVT.AjouteDebug("updateSElement:" + sSQLStr);
            if (se.SEName == null) se.SEName = "";
            if (se.paramSE == null) se.paramSE = "";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Parameters.Add("@SEName", SqlDbType.NVarChar, 50).Value = se.SEName;
            myCommand.Parameters.Add("@paramSE", SqlDbType.NVarChar, 4000).Value = se.paramSE;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            myCommand.Dispose();
        }

        /// <summary>
        /// Saves an element under scheduleID. A new element with CompteurSE 0 is given that
        /// schedule and inserted; otherwise the key is looked up first to decide between update and
        /// insert.
        /// </summary>
        public void updateSElementOuCreeCE(ref SqlCeConnection myConnection, ref SElement se, int scheduleID)
        {
            if (se.CompteurSE == 0)
            {
                se.ScheduleID = scheduleID;
                creeSElementCE(ref myConnection, ref se);
                return;
            }

            // Reading one row is enough to learn whether the key exists. The reader is closed
            // before the update or insert runs.
            string sSQLStr = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.CompteurSE)=" + se.CompteurSE.ToString() + "));";
            SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            SqlCeDataReader myReader = myCommand.ExecuteReader();
            bool exists = myReader.Read();
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();
            if (exists)
            {
                updateSElementCE(ref myConnection, ref se);
            }
            else
            {
                // In this fallback insert the element keeps the ScheduleID it already carries,
                // because the scheduleID argument is applied only in the CompteurSE 0 case. The
                // insert also replaces CompteurSE with the newly generated key.
                creeSElementCE(ref myConnection, ref se);
            }
        }

        /// <summary>
        /// Removes one element and the items linked to it by SEID on the caller's open connection.
        /// Unlike detruitScheduleCE, there is no guard for a key of 0.
        /// </summary>
        public void detruitSElementCE(ref SqlCeConnection myConnection, int compteurSE)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            TVT.AjouteDebug("doit detruire SElement Compteur:" + compteurSE.ToString());
            // The element row is deleted first, and its items are deleted by SEID right after, on
            // the same connection.
            sSQLStr = "DELETE FROM ScheduleElements WHERE ((CompteurSE)=" + compteurSE.ToString() + ");";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // on detruit les items enfants
            sSQLStr = "DELETE FROM ScheduleElementItems WHERE ((SEID)=" + compteurSE.ToString() + ");";
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Inserts a ScheduleElementItems row under sei.SEID and stores the new key in
        /// sei.CompteurSEI. condSEI and paramSEI are bound as ? parameters, and the other fields
        /// are written as quoted literals.
        /// </summary>
        public void creeSEItemCE(ref SqlCeConnection myConnection, ref SEItem sei)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            // The in-memory order field goes to column order1, _duration to duration and _FlagsWA
            // to FlagsWA.
            sSQLStr = "INSERT INTO ScheduleElementItems([SEID],[MediaItemID],[typeSEI],[order1],[condSEI],[duration],[FlagsWA],[paramSEI]) VALUES (";
            sSQLStr += "'" + sei.SEID.ToString() + "',";
            sSQLStr += "'" + sei.MediaItemID.ToString() + "',";
            sSQLStr += "'" + sei.typeSEI.ToString() + "',";
            sSQLStr += "'" + sei.order.ToString() + "',";
            sSQLStr += "?,";
            sSQLStr += "'" + sei._duration.ToString() + "',";
            sSQLStr += "'" + sei._FlagsWA.ToString() + "',";
            sSQLStr += "?);";

            TVT.AjouteDebug("creeSEItem:" + sSQLStr);
            myCommand = new SqlCeCommand(sSQLStr);
            // Null condition or parameter text is bound as an empty string. Unlike the element
            // methods, the item object itself is left unchanged.
            myCommand.Parameters.Add("@condSEI", SqlDbType.NVarChar, 4000).Value = sei._condSEI ?? "";
            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 4000).Value = sei._paramSEI ?? "";
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            sSQLStr = "Select @@Identity";
            myCommand.CommandText = sSQLStr;
            // The key is taken with @@Identity on the same connection that ran the insert.
            sei.CompteurSEI = Convert.ToInt32(myCommand.ExecuteScalar());

            myCommand.Dispose();
        }

        /// <summary>
        /// Rewrites every column of the item keyed by CompteurSEI except SEID, so an item never
        /// moves to another element here.
        /// </summary>
        public void updateSEItemCE(ref SqlCeConnection myConnection, ref SEItem sei)
        {
            string sSQLStr;
            SqlCeCommand myCommand;

            sSQLStr = "UPDATE ScheduleElementItems SET ScheduleElementItems.[MediaItemID]='" + sei.MediaItemID.ToString() + "'";
            sSQLStr += ",ScheduleElementItems.[typeSEI]='" + sei.typeSEI.ToString() + "'";
            sSQLStr += ",ScheduleElementItems.[order1]='" + sei.order.ToString() + "'";
            sSQLStr += ",ScheduleElementItems.[condSEI]=?";
            sSQLStr += ",ScheduleElementItems.[duration]='" + sei._duration.ToString() + "'";
            sSQLStr += ",ScheduleElementItems.[FlagsWA]='" + sei._FlagsWA.ToString() + "'";
            sSQLStr += ",ScheduleElementItems.[paramSEI]=?";
            sSQLStr += " WHERE ((ScheduleElementItems.CompteurSEI)=" + sei.CompteurSEI.ToString() + ");";

            TVT.AjouteDebug("updateSEItem:" + sSQLStr);
            myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Parameters.Add("@condSEI", SqlDbType.NVarChar, 4000).Value = sei._condSEI ?? "";
            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 4000).Value = sei._paramSEI ?? "";
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            myCommand.Dispose();
        }

        /// <summary>
        /// Saves an item under SEID. A new item with CompteurSEI 0 is given that SEID and inserted;
        /// otherwise its key is checked and the item is updated or inserted.
        /// </summary>
        public void updateSEItemOuCreeCE(ref SqlCeConnection myConnection, ref SEItem sei, int SEID)
        {
            if (sei.CompteurSEI == 0)
            {
                sei.SEID = SEID;
                creeSEItemCE(ref myConnection, ref sei);
                return;
            }

            string sSQLStr = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.CompteurSEI)=" + sei.CompteurSEI.ToString() + "));";
            SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            SqlCeDataReader myReader = myCommand.ExecuteReader();
            bool exists = myReader.Read();
            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();
            if (exists)
            {
                updateSEItemCE(ref myConnection, ref sei);
            }
            else
            {
                // This fallback insert keeps the item's existing SEID and gives it a new
                // CompteurSEI.
                creeSEItemCE(ref myConnection, ref sei);
            }
        }

        /// <summary>
        /// Deletes a single item by its key on the caller's open connection. A key that matches no
        /// row deletes nothing.
        /// </summary>
        public void detruitSEItemCE(ref SqlCeConnection myConnection, int compteurSEI)
        {
            TVT.AjouteDebug("doit detruire SEItem Compteur:" + compteurSEI.ToString());
            string sSQLStr = "DELETE FROM ScheduleElementItems WHERE ((CompteurSEI)=" + compteurSEI.ToString() + ");";
            SqlCeCommand myCommand = new SqlCeCommand(sSQLStr);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        #endregion // Schedule
    }


}
