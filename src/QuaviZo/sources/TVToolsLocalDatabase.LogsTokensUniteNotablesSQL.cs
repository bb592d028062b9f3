/*
 * Reads, writes and purges rows in the SQL Server tables logs, logsStats, TORRILORUniteNotables
 * and TORRILORUniteNotables2, and clears old rows from several other tables. Most operations come
 * in two overloads: one opens its own connection from myConnectionString (writes) or
 * myConnectionStringRead (reads) and closes it in a finally block, and the other runs on a
 * connection the caller has already opened. Every query binds its values as typed parameters and
 * reads result columns by position, so the column order of each table must match the ordinals used
 * here. Failures are not rethrown in most methods: the message goes into the shared error field
 * and to AjouteDebugSQL, and the method returns an empty or partly filled result. logsCleanSQL()
 * is the retention entry point, running the dated deletes and then the token and session-cache
 * purges.
 */
namespace QuaviZo.sources
{
    using System;

    using System.Data;
    using System.Data.SqlClient;
    
    using System.Collections.Generic;

    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Runs one of several fixed queries on the caller's open connection, chosen by mode, and
        /// maps each row to a logs object. Which of id, type, dt, dtEnd and InList are used depends
        /// on mode; the others are ignored. The connection is neither opened nor closed here, so
        /// the caller owns its lifetime.
        /// </summary>
        public List<logs> getlogsSQL(SqlConnection myConnection, int id, int type, int mode, DateTime dt, DateTime dtEnd, string InList)
        {
            List<logs> g = new List<logs>();
            try
            {
                string cmdText = "";//@mode=0-> id=idUser ; @mode=1 --> id=id
                // Modes 0 to 2 filter by user or by id and type, 3 to 6 work on a date range or a
                // list of users, and 10 to 12 add a lower date bound (dt) to the filters of modes
                // 0 to 2.
                switch (mode)
                {
                    case 0:
                        cmdText = "SELECT * FROM logs WHERE logs.idUser=@id ORDER BY logs.dt DESC;";
                        break;
                    case 1:
                        cmdText = "SELECT * FROM logs WHERE (((logs.id)=@id) AND ((logs.type)=@type));";
                        break;
                    case 2:
                        cmdText = "SELECT * FROM logs WHERE (logs.idUser<>0);";
                        break;
                    case 3:
                        cmdText = "SELECT DISTINCT idUser FROM logs WHERE logs.dt>=@maDate;";
                        break;
                    case 4:
                        // InList holds comma-separated user ids, for example "12,40,7";
                        // STRING_SPLIT breaks it on the server and each piece is cast to INT, so a
                        // piece that is not a whole number makes the query fail. BETWEEN includes
                        // both dt and dtEnd.
                        cmdText = "SELECT * FROM logs WHERE (logs.dt BETWEEN @maDate AND @maDateEnd) AND (logs.idUser IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@InList, ',')));";
                        break;
                    case 5:
                        // Same filter as mode 4 but returns each matching idUser only once, so the
                        // reading loop below fills nothing but idUser for this mode.
                        cmdText = "SELECT DISTINCT idUser FROM logs WHERE (logs.dt BETWEEN @maDate AND @maDateEnd) AND (logs.idUser IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@InList, ',')));";
                        break;
                    case 6:
                        cmdText = "SELECT * FROM logs WHERE logs.idUser IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@InList, ','));";
                        break;
                    case 10:
                        // Modes 10, 11 and 12 repeat the filters of modes 0, 1 and 2 but keep only
                        // rows dated on or after dt; mode 10 also drops the DESC ordering that
                        // mode 0 has.
                        cmdText = "SELECT * FROM logs WHERE (((logs.idUser)=@id) AND ((logs.dt)>=@maDate));";
                        break;
                    case 11:
                        cmdText = "SELECT * FROM logs WHERE (((logs.id)=@id)  AND ((logs.dt)>=@maDate) AND ((logs.type)=@type));";
                        break;
                    case 12:
                        cmdText = "SELECT * FROM logs WHERE (logs.idUser<>0  AND ((logs.dt)>=@maDate));";
                        break;
                }

                // Any mode not listed in the switch leaves cmdText empty, so executing it throws,
                // the catch records the message and an empty list comes back.
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                // Each parameter is added only for the modes whose SQL names it; a new mode needs
                // its parameters added here as well as its case above, or the server rejects the
                // undeclared variable.
                if ((mode == 0) || (mode == 1) || (mode == 10) || (mode == 11))
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                if ((mode == 1) || (mode == 11))
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                if ((mode == 3) || (mode == 10) || (mode == 11) || (mode == 12) || (mode == 4) || (mode == 5))
                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                if ((mode == 4) || (mode == 5))
                    myCommand.Parameters.Add("@maDateEnd", SqlDbType.DateTime).Value = dtEnd;
                if ((mode == 4) || (mode == 5) || (mode == 6))
                    myCommand.Parameters.Add("@InList", SqlDbType.NVarChar,-1).Value = InList ?? "";

                SqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    logs user = new logs();
                    // Modes 3 and 5 select a single DISTINCT idUser column, so only ordinal 0
                    // exists and it is stored in idUser; every other field stays at its default.
                    if ((mode == 3)|| (mode == 5))
                    {
                        if (!myReader.IsDBNull(0))
                            user.idUser = myReader.GetInt32(0);
                    }
                    else
                    {
                        // Full rows are read by position: 0 id, 1 type, 2 idElt, 3 idUser, 4 dt, 5
                        // Param1, 6 Param2. A NULL column leaves the matching field at its
                        // default.
                        if (!myReader.IsDBNull(0))
                            user.id = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            user.type = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            user.idElt = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3))
                            user.idUser = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4))
                            user.dt = myReader.GetDateTime(4);
                        if (!myReader.IsDBNull(5))
                            user.Param1 = myReader.GetString(5);
                        if (!myReader.IsDBNull(6))
                            user.Param2 = myReader.GetString(6);
                    }
                    g.Add(user);
                }

                myReader.Close();
                myReader.Dispose();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                // Rows added before the failure stay in g, so a failure in the middle of reading
                // returns a partial list rather than an empty one.
                this.error = error1.Message;
                AjouteDebugSQL("getlogsSQL: error=" + this.error);
            }
            return g;
        }
        /// <summary>
        /// Opens a connection from myConnectionString just for this insert and always closes it;
        /// the new id returned by the other overload is discarded, and any failure is only recorded
        /// in error.
        /// </summary>
        public void logsInsertSQL(logs user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsInsertSQL(myConnection, user);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsInsertSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts one log row on the caller's connection and returns the identity value read back
        /// afterwards. Exceptions are not caught here, so the caller sees them; the connection-less
        /// overload catches them.
        /// </summary>
        public int logsInsertSQL(SqlConnection myConnection, logs user)
        {
            // Returning 0 means no row was written, both for a null user and for the case on the
            // next line, where idElt equals idUser (for example both 5).
            if (user == null) return 0;
            if (user.idElt == user.idUser) //on ne desire pas les logs des actions sur soi-même
                return 0;

            string cmdText = "INSERT INTO logs([type],[idElt],[idUser],[dt],[Param1],[Param2]) VALUES (@type,@idElt,@idUser,@dt,@Param1,@Param2);";
            SqlCommand myCommand = new SqlCommand(cmdText);
            myCommand.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
            myCommand.Parameters.Add("@idElt", SqlDbType.Int).Value = user.idElt;
            myCommand.Parameters.Add("@idUser", SqlDbType.Int).Value = user.idUser;
            // The row is stamped with the current local time; any dt already set on user is not
            // used.
            myCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = DateTime.Now;
            // Null Param1 and Param2 are stored as empty strings, so reads through getlogsSQL get
            // "" back rather than null for these rows.
            myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value =user.Param1 ?? "";
            myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            // The same command object, and so the same connection, runs the identity query
            // straight after the insert, because @@Identity is scoped to the connection that did
            // the insert.
            cmdText = "Select @@Identity";
            myCommand.CommandText = cmdText;
            int newID = Convert.ToInt32(myCommand.ExecuteScalar());
            myCommand.Dispose();
            return newID;
        }
        /// <summary>
        /// Opens its own connection, runs the delete overload on it and closes it in finally;
        /// errors inside that overload are already caught there, so this catch only sees failures
        /// to open the connection.
        /// </summary>
        public void logsDeleteSQL(int id, int type, int mode)//par idUser ou par id et type
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsDeleteSQL(myConnection, id, type, mode);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsDeleteSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Mode 0 deletes every log of the user id, mode 1 deletes the row with this id and type,
        /// and mode 2 empties the logs table with no filter.
        /// </summary>
        public void logsDeleteSQL(SqlConnection myConnection, int id, int type, int mode)//par idUser ou par id et type
        {
            try
            {
                string cmdText = "";
                switch (mode)
                {
                    case 0:
                        cmdText = "DELETE FROM logs WHERE (((logs.idUser)=@id));";
                        break;
                    case 1:
                        cmdText = "DELETE FROM logs WHERE (((logs.id)=@id) AND ((logs.type)=@type));";
                        break;
                    case 2:
                        cmdText = "DELETE FROM logs;";
                        break;
                }
                // Any other mode leaves cmdText empty; the resulting execution error is caught
                // below and nothing is deleted.
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                if ((mode == 0) || (mode == 1))
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                if (mode == 1)
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsDeleteSQL: duration of SQL: " + error1.Message);
            }
        }

        /// <summary>
        /// Deletes all logs whose idUser equals user on the caller's connection; this has the same
        /// effect as logsDeleteSQL with mode 0.
        /// </summary>
        public void logsDeleteAllSQL(SqlConnection myConnection, int user)
        {
            try
            {
                string cmdText = "";

                cmdText = "DELETE FROM logs WHERE ((logs.idUser)=@user);";
                
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@user", SqlDbType.Int).Value = user;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsDeleteAllSQL error:" + error1.Message);
            }
        }
        
        #region cleanup
        /// <summary>
        /// Runs the dated deletes on one connection, closes it, and then runs the token and
        /// session-cache purges, each of which opens its own connection.
        /// </summary>
        public void logsCleanSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsCleanSQL(myConnection);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsCleanSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            // These two calls sit after the finally block, so they still run when opening the
            // connection or the dated deletes fail.
            CleanupExpiredTokens();
            ViewbagCleanupExpiredEntriesSQL();
        }

        /// <summary>
        /// on supprime les logs qui datent de plus de 90 jours
        /// on supprime les jounraux (compteurs) qui datent de plus d'un an
        /// </summary>
        /// <param name="myConnection"></param>
        public void logsCleanSQL(SqlConnection myConnection)
        {
            // All deletes share one try block, so a failure in one statement skips every statement
            // after it; the order here decides which tables are still purged when an earlier
            // delete fails.
            try
            {
                string cmdText;
                SqlCommand myCommand;

                DateTime dt = DateTime.Now;
                // A log is removed once it is 90 days old or more: run at 10:00 on a given day,
                // every row stamped at or before 10:00 ninety days earlier goes, since the
                // comparison is <=.
                dt = dt.AddDays(-90); cmdText = "DELETE FROM logs WHERE (logs.dt<=@maDate);";
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                // Timeouts are raised to 300 seconds, and to 600 for the Journal and
                // EveryWhereTechniciens deletes, because these deletes can touch many rows.
                myCommand.CommandTimeout = 300;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();


                // The same 60-day limit is used for ComputersStates and, in the next statement,
                // ComputersProblems; both compare against stateDate.
                dt = DateTime.Now; dt = dt.AddDays(-60);
                cmdText = "DELETE FROM ComputersStates WHERE (ComputersStates.stateDate<=@maDate);";
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.CommandTimeout = 300;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                cmdText = "DELETE FROM ComputersProblems WHERE (ComputersProblems.stateDate<=@maDate);";
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.CommandTimeout = 300;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                // logsStats keeps a full year: rows dated at or before now minus 365 days are
                // deleted.
                dt = DateTime.Now; dt = dt.AddDays(-365);
                cmdText = "DELETE FROM logsStats WHERE (logsStats.dt<=@maDate);";
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.CommandTimeout = 300;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                //cnx
                dt = DateTime.Now; dt = dt.AddDays(-60);
                // Journal rows are compared on connexionDate with the 60-day limit computed just
                // above.
                cmdText = "DELETE FROM Journal WHERE (Journal.connexionDate<=@maDate);";
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.CommandTimeout = 600;
                myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();

                //supprimer les expiration EndDate<GETDATE() dans EveryWhereTechniciens
                cmdText = "DELETE FROM EveryWhereTechniciens WHERE EndDate IS NOT NULL AND EndDate<GETDATE();";
                // This delete uses the server clock through GETDATE() rather than a parameter, and
                // rows with a NULL EndDate are kept.
                myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.CommandTimeout = 600;
                // No parameters to add
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsCleanSQL error:" + error1.Message);
            }
        }

        /// <summary>
        /// Deletes refresh tokens whose expires_at is earlier than the current UTC time, on a
        /// connection it opens and closes itself; a token expiring exactly now is kept because the
        /// test is strict.
        /// </summary>
        public void CleanupExpiredTokens()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText = "DELETE FROM RefreshTokens WHERE (RefreshTokens.expires_at<@maDate);";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Connection = myConnection;
                    myCommand.CommandTimeout = 300;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.UtcNow;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("CleanupExpiredTokens error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes UserSessionCache rows whose ExpiresAt is earlier than the current local time;
        /// unlike the token purge this compares against DateTime.Now, not UtcNow.
        /// </summary>
        public void ViewbagCleanupExpiredEntriesSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText = "DELETE FROM UserSessionCache WHERE (UserSessionCache.ExpiresAt<@maDate);";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Connection = myConnection;
                    myCommand.CommandTimeout = 300;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("ViewbagCleanupExpiredEntriesSQL error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        #endregion cleanup

        #region logsStats
        /// <summary>
        /// Reads through myConnectionStringRead instead of the write connection string, then
        /// delegates to the overload that takes a connection; on failure the empty list created
        /// first is returned.
        /// </summary>
        public List<logsStats> getlogsStatsSQL(int id, int mode)
        {
            List<logsStats> liste = new List<logsStats>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    liste = getlogsStatsSQL(myConnection, id, mode);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("getlogsStatsSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return liste;
        }
        /// <summary>
        /// Only mode 0 has a query: all counters of user id, oldest first.
        /// </summary>
        public List<logsStats> getlogsStatsSQL(SqlConnection myConnection, int id, int mode)
        {
            List<logsStats> g = new List<logsStats>();
            try
            {
                string cmdText = "";
                if (mode == 0)
                    cmdText = "SELECT * FROM logsStats WHERE (((logsStats.idUser)=@id)) ORDER BY logsStats.dt;";

                // For any mode other than 0 cmdText stays empty, so execution throws and the catch
                // returns an empty list.
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;

                SqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    logsStats user = new logsStats();
                    // Columns are read by position: 0 id, 1 idUser, 2 dt, 3 to 6 compteur1 to
                    // compteur4, 7 Param1, 8 Param2; NULLs leave the field at its default.
                    if (!myReader.IsDBNull(0))
                        user.id = myReader.GetInt32(0);
                    if (!myReader.IsDBNull(1))
                        user.idUser = myReader.GetInt32(1);
                    if (!myReader.IsDBNull(2))
                        user.dt = myReader.GetDateTime(2);
                    if (!myReader.IsDBNull(3))
                        user.compteur1 = myReader.GetInt32(3);
                    if (!myReader.IsDBNull(4))
                        user.compteur2 = myReader.GetInt32(4);
                    if (!myReader.IsDBNull(5))
                        user.compteur3 = myReader.GetInt32(5);
                    if (!myReader.IsDBNull(6))
                        user.compteur4 = myReader.GetInt32(6);
                    if (!myReader.IsDBNull(7))
                        user.Param1 = myReader.GetString(7);
                    if (!myReader.IsDBNull(8))
                        user.Param2 = myReader.GetString(8);
                    g.Add(user);
                }

                myReader.Close();
                myReader.Dispose();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("getlogsStatsSQL: error=" + error);
            }
            return g;
        }

        /// <summary>
        /// Opens a write connection for one insert and closes it in finally; the new id from the
        /// other overload is dropped.
        /// </summary>
        public void logsStatsInsertSQL(logsStats user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsStatsInsertSQL(myConnection, user);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsStatsInsertSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Unlike logsInsertSQL, this keeps user.dt as given and has no self-action check; only a
        /// null user returns 0 without writing.
        /// </summary>
        public int logsStatsInsertSQL(SqlConnection myConnection, logsStats user)
        {
            if (user == null) return 0;
            string cmdText = "INSERT INTO logsStats([idUser],[dt],[compteur1],[compteur2],[compteur3],[compteur4],[Param1],[Param2]) VALUES (@idUser,@dt,@compteur1,@compteur2,@compteur3,@compteur4,@Param1,@Param2);";
            SqlCommand myCommand = new SqlCommand(cmdText);
            myCommand.Parameters.Add("@idUser", SqlDbType.Int).Value = user.idUser;
            myCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
            myCommand.Parameters.Add("@compteur1", SqlDbType.Int).Value = user.compteur1;
            myCommand.Parameters.Add("@compteur2", SqlDbType.Int).Value = user.compteur2;
            myCommand.Parameters.Add("@compteur3", SqlDbType.Int).Value = user.compteur3;
            myCommand.Parameters.Add("@compteur4", SqlDbType.Int).Value = user.compteur4;
            myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
            myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();

            // Identity is read on the same connection right after the insert, as in logsInsertSQL.
            cmdText = "Select @@Identity";
            myCommand.CommandText = cmdText;
            int newID = Convert.ToInt32(myCommand.ExecuteScalar());
            myCommand.Dispose();
            return newID;
        }
        /// <summary>
        /// Opens and closes its own connection around the delete overload, whose own catch handles
        /// query failures.
        /// </summary>
        public void logsStatsDeleteSQL(int id, int type, int mode)//par idUser ou par id et type
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsStatsDeleteSQL(myConnection, id, type, mode);
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsStatsDeleteSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Mode 0 deletes by idUser, mode 1 by id and type, mode 2 empties logsStats; any other
        /// mode leaves cmdText empty and the error is caught.
        /// </summary>
        public void logsStatsDeleteSQL(SqlConnection myConnection, int id, int type, int mode)//par idUser ou par id et type
        {
            try
            {
                string cmdText = "";
                switch (mode)
                {
                    case 0:
                        cmdText = "DELETE FROM logsStats WHERE (((logsStats.idUser)=@id));";
                        break;
                    case 1:
                        cmdText = "DELETE FROM logsStats WHERE (((logsStats.id)=@id) AND ((logsStats.type)=@type));";
                        break;
                    case 2:
                        cmdText = "DELETE FROM logsStats;";
                        break;
                }
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                if ((mode == 0) || (mode == 1))
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                if (mode == 1)
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsStatsDeleteSQL: duration of SQL: " + error1.Message);
            }
        }

        /// <summary>
        /// Deletes every logsStats row of the given user on the caller's connection; same effect as
        /// logsStatsDeleteSQL with mode 0.
        /// </summary>
        public void logsStatsDeleteAllSQL(SqlConnection myConnection, int user)
        {
            try
            {
                string cmdText = "DELETE FROM logsStats WHERE ((logsStats.idUser)=@user);";
                
                SqlCommand myCommand = new SqlCommand(cmdText);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@user", SqlDbType.Int).Value = user;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("logsStatsDeleteAllSQL error:" + error1.Message);
            }
        }
        #endregion logsStats

        #region TORRILORUniteNotables
        /// <summary>
        /// Returns notable entries from TORRILORUniteNotables through a read connection: one entry
        /// when id is non-zero, otherwise all entries or only recent ones depending on nbreJours.
        /// </summary>
        public List<TORRILORUniteNotable> getTORRILORUniteNotablesSQL(int id, int nbreJours)
        {
            List<TORRILORUniteNotable> liste = new List<TORRILORUniteNotable>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText;
                    SqlCommand myCommand;
                    SqlDataReader myReader;
                    if (id == 0)
                    {
                        // With id 0, nbreJours 0 means no date limit; both id-0 queries return the
                        // newest entries first.
                        if (nbreJours == 0)
                        {
                            cmdText = "SELECT * FROM TORRILORUniteNotables ORDER BY TORRILORUniteNotables.dt DESC;";
                            myCommand = new SqlCommand(cmdText);
                            myCommand.Connection = myConnection;
                        }
                        else
                        {
                            DateTime maintenant = DateTime.Now;
                            // The time is cut to midnight before going back, so whole days count:
                            // at 15:20 with nbreJours 3 the lower bound is midnight three days
                            // before today, and everything from that day on is returned.
                            maintenant = new DateTime(maintenant.Year, maintenant.Month, maintenant.Day);
                            maintenant = maintenant.AddDays(-nbreJours);
                            cmdText = "SELECT * FROM TORRILORUniteNotables  WHERE (TORRILORUniteNotables.dt>=@maDate)  ORDER BY TORRILORUniteNotables.dt DESC;";
                            myCommand = new SqlCommand(cmdText);
                            myCommand.Connection = myConnection;
                            myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = maintenant;
                        }
                    }
                    else
                    {
                        // A non-zero id selects by compteur and ignores nbreJours; the result has
                        // at most one entry when compteur is unique.
                        cmdText = "SELECT * FROM TORRILORUniteNotables WHERE (((TORRILORUniteNotables.compteur)=@id));";
                        myCommand = new SqlCommand(cmdText);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TORRILORUniteNotable user = new TORRILORUniteNotable();
                        // Columns are read by position: 0 compteur, 1 Name, 2 dt, 3 unite, 4
                        // Objet, 5 Color, 6 styleText.
                        if (!myReader.IsDBNull(0))
                            user.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            user.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2))
                            user.dt = myReader.GetDateTime(2);
                        if (!myReader.IsDBNull(3))
                            user.unite = myReader.GetString(3);
                        if (!myReader.IsDBNull(4))
                            user.Objet = myReader.GetString(4);
                        if (!myReader.IsDBNull(5))
                            user.Color = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6))
                            user.styleText = myReader.GetInt32(6);
                        liste.Add(user);
                    }

                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("getTORRILORUniteNotablesSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return liste;
        }

        /// <summary>
        /// Overwrites all editable columns of the entry whose compteur matches user.compteur; if
        /// none matches, the update changes no row and no error is raised.
        /// </summary>
        public void TORRILORUniteNotableUpdateSQL(TORRILORUniteNotable user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Name is bound with a 255-character limit and unite with 512, while Objet is
                    // NVARCHAR(MAX) through size -1; null strings are stored as "".
                    string cmdText = "UPDATE TORRILORUniteNotables SET TORRILORUniteNotables.[Name]=@Name,TORRILORUniteNotables.[dt]=@dt,TORRILORUniteNotables.[unite]=@unite,TORRILORUniteNotables.[Objet]=@objet,TORRILORUniteNotables.[Color]=@Color,TORRILORUniteNotables.[styleText]=@styleText WHERE ((TORRILORUniteNotables.compteur)=@compteur);";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    myCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    myCommand.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    myCommand.Parameters.Add("@Objet", SqlDbType.NVarChar,-1).Value = user.Objet ?? "";
                    myCommand.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    myCommand.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    // The full command text goes to the debug log before execution; parameter
                    // values are not included.
                    AjouteDebugSQL("FloorsUpdateSQL:" + cmdText);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("TORRILORUniteNotableUpdateSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Deletes every row of TORRILORUniteNotables with no filter, on its own write connection.
        /// </summary>
        public void TORRILORUniteNotableDeleteAllSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText = "DELETE FROM TORRILORUniteNotables;";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL(" TORRILORUniteNotableDeleteAllSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Deletes the entry whose compteur equals id; an id with no match deletes nothing.
        /// </summary>
        public void TORRILORUniteNotableDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText = "DELETE FROM TORRILORUniteNotables WHERE (((TORRILORUniteNotables.compteur)=@id));";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL(" TORRILORUniteNotableDeleteSQ: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts a new notable entry and writes the generated identity back into user.compteur,
        /// so the caller's object can be used for later updates or deletes.
        /// </summary>
        public void TORRILORUniteNotableAddSQL(TORRILORUniteNotable user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // An empty Name skips the insert; the return still passes through finally, so
                    // the connection is closed. A null Name does not match this test and is stored
                    // as "" by the binding below.
                    if (user.Name == "") return;
                    string cmdText = "INSERT INTO TORRILORUniteNotables([Name],[Color],[styleText],[dt],[unite],[Objet]) VALUES (@Name,@Color,@styleText,@dt,@unite,@Objet);";
                    SqlCommand myCommand = new SqlCommand(cmdText);
                    myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    myCommand.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    myCommand.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    myCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    myCommand.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    myCommand.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    cmdText = "Select @@Identity";
                    myCommand.CommandText = cmdText;
                    // The identity query runs on the same connection straight after the insert; if
                    // it fails, the row exists but user.compteur keeps its previous value.
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL(" TORRILORUniteNotableAddSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        #endregion TORRILORUniteNotables

        #region TORRILORUniteNotables-2
        /// <summary>
        /// Same selection rules and column mapping as getTORRILORUniteNotablesSQL, applied to the
        /// table TORRILORUniteNotables2 and returned as the same TORRILORUniteNotable type.
        /// </summary>
        public List<TORRILORUniteNotable> getTORRILORUniteNotables2SQL(int id, int nbreJours)
        {
            List<TORRILORUniteNotable> liste = new List<TORRILORUniteNotable>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string cmdText;
                    SqlCommand myCommand;
                    SqlDataReader myReader;
                    if (id == 0)
                    {
                        if (nbreJours == 0)
                        {
                            cmdText = "SELECT * FROM TORRILORUniteNotables2 ORDER BY TORRILORUniteNotables2.dt DESC;";
                            myCommand = new SqlCommand(cmdText);
                            myCommand.Connection = myConnection;
                        }
                        else
                        {
                            DateTime maintenant = DateTime.Now;
                            maintenant = new DateTime(maintenant.Year, maintenant.Month, maintenant.Day);
                            maintenant = maintenant.AddDays(-nbreJours);
                            cmdText = "SELECT * FROM TORRILORUniteNotables2  WHERE (TORRILORUniteNotables2.dt>=@maDate)  ORDER BY TORRILORUniteNotables2.dt DESC;";
                            myCommand = new SqlCommand(cmdText);
                            myCommand.Connection = myConnection;
                            myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = maintenant;
                        }
                    }
                    else
                    {
                        cmdText = "SELECT * FROM TORRILORUniteNotables2 WHERE (((TORRILORUniteNotables2.compteur)=@id));";
                        myCommand = new SqlCommand(cmdText);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TORRILORUniteNotable user = new TORRILORUniteNotable();
                        if (!myReader.IsDBNull(0))
                            user.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            user.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2))
                            user.dt = myReader.GetDateTime(2);
                        if (!myReader.IsDBNull(3))
                            user.unite = myReader.GetString(3);
                        if (!myReader.IsDBNull(4))
                            user.Objet = myReader.GetString(4);
                        if (!myReader.IsDBNull(5))
                            user.Color = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6))
                            user.styleText = myReader.GetInt32(6);
                        liste.Add(user);
                    }

                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception error1)
            {
                error = error1.Message;
                AjouteDebugSQL("getTORRILORUniteNotables2SQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return liste;
        }
        #endregion TORRILORUniteNotables-2
    }
}
