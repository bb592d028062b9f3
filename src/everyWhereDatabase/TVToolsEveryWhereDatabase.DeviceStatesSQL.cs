/*
 * Reads and writes the DeviceStates table, and reads MasterDBVersions, on SQL Server. Rows become
 * PlayerPCState summaries, full DeviceState objects or version dictionaries, and DeviceState
 * objects are saved back with MERGE upserts. Every method first checks the shared ok field; unless
 * it equals 1, the method does nothing or returns an empty, default or null result. Each call
 * opens its own SqlConnection from myConnectionString and disposes it before returning, so no
 * connection is shared between calls. Failures go to AjouteDebugSQL and are swallowed, except in
 * UpdateDeviceStatesBatch, which rolls back and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using QuaviZo.sources;
namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {

        /// <summary>
        /// Returns every MasterDBVersions row keyed by VersionId, built from Count and CurrentValue
        /// in that order. Callers always get a dictionary, never null: it is empty when ok is not
        /// 1, and holds only the rows read before a failure when the query throws.
        /// </summary>
        public Dictionary<int, MasterDBVersion> GetMasterDBVersionAll()
        {
            
            var versions = new Dictionary<int, MasterDBVersion>();
            SqlConnection myConnection=null;
            
            // Unlike GetAllDeviceStatesSQL and GetAllDeviceStatesDicSQL, the disabled case here
            // yields an empty dictionary rather than null.
            if (ok != 1) return versions;
       
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    using (SqlCommand cmd = myConnection.CreateCommand())
                    {
                        // Columns are read by ordinal below: 0 is the key, 1 is Count and 2 is
                        // CurrentValue. GetInt32 throws on a NULL in any of them, which ends the
                        // loop through the catch.
                        cmd.CommandText = @"
                    SELECT VersionId, Count, CurrentValue
                    FROM MasterDBVersions";

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int id = reader.GetInt32(0);
                                var version = new MasterDBVersion(
                                    reader.GetInt32(1),
                                    reader.GetInt32(2)
                                );
                                // Add throws on a repeated VersionId, and the catch then logs it.
                                // The method returns the entries gathered so far, so ids 1, 2, 2
                                // yield only entries 1 and 2, with the first row's values for 2.
                                versions.Add(id, version);
                            }
                        }
                    }

                }
            }
            catch(Exception e)
            {
                AjouteDebugSQL("GetMasterDBVersionAll error:" + e.Message);
            }
            finally
            {
                // Cleanup pattern shared by the methods in this class: close only if Open
                // succeeded, then dispose. It runs whether the query finished, threw, or returned
                // early from inside a reader block.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }

            }
            
            return versions;
        }
        
        /// <summary>
        /// Returns a short status for one device: seconds since its StartTime plus its three state
        /// strings. The caller always gets an object. When ok is not 1, no row matches or the query
        /// fails, a blank state carrying the requested deviceId is returned instead.
        /// </summary>
        public PlayerPCState GetOneDeviceStateSQL(int deviceId)
        {
            SqlConnection myConnection=null;
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            // ISNULL turns null state columns into empty strings, so the GetString
                            // calls below never meet DBNull, and a null StartTime gives delay 0
                            // instead of a DATEDIFF. NOLOCK reads without waiting on writers'
                            // locks and can return uncommitted values. With TOP 1 and no ORDER BY,
                            // which row comes back when several share the id is not specified.
                            cmd.CommandText = @"
                SELECT TOP 1
                    d.DeviceId as id,
                    CASE 
                        WHEN d.StartTime IS NULL THEN 0
                        ELSE DATEDIFF(SECOND, d.StartTime, GETUTCDATE())
                    END as delay,
                    ISNULL(d.CurrentState, '') as state,
                    ISNULL(d.ErrorState, '') as stateE,
                    ISNULL(d.DownloadState, '') as stateD,
                    '' as mess
                FROM DeviceStates d WITH (NOLOCK)
                WHERE d.DeviceId = @DeviceId";

                            cmd.Parameters.Add("@DeviceId", SqlDbType.Int).Value = deviceId;

                            // A five-second timeout raises an exception, which the catch logs, and
                            // the blank default below is returned.
                            cmd.CommandTimeout = 5;

                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    int delay = reader.GetInt32(1);
                                    // A StartTime later than the server's UTC clock makes DATEDIFF
                                    // negative. For example, a StartTime 30 seconds ahead gives
                                    // -30, which is stored as 0.
                                    if (delay < 0) delay = 0;

                                    // Returning here still runs the finally block, so the
                                    // connection is closed before the caller receives the state.
                                    return new PlayerPCState
                                    {
                                        id = reader.GetInt32(0),
                                        delay = delay,
                                        state = reader.GetString(2),
                                        stateE = reader.GetString(3),
                                        stateD = reader.GetString(4),
                                        mess = reader.GetString(5)
                                    };
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("GetOneDeviceStateSQL error=" + ex.Message);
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
            // Valeur par défaut si pas de résultat
            return new PlayerPCState
            {
                id = deviceId,
                delay = 0,
                state = "",
                stateE = "",
                stateD = "",
                mess = ""
            };
        }

        /// <summary>
        /// Loads the full DeviceState row for one device. It returns null when ok is not 1, no row
        /// exists or the query fails, so callers must handle null, unlike with
        /// GetOneDeviceStateSQL.
        /// </summary>
        public DeviceState GetOneDeviceStateFullSQL(int deviceId)
        {
            SqlConnection myConnection = null;
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            // The initializer reads columns by position, so this select list must
                            // keep the order of ordinals 0 to 7 used there.
                            cmd.CommandText = @"
               SELECT TOP 1
                   DeviceId,
                   LastUpdateTime,
                   CompanyId,
                   CurrentState,
                   ErrorState,
                   DownloadState,
                   StartTime,
                   StateData
               FROM DeviceStates WITH (NOLOCK)
               WHERE DeviceId = @DeviceId";

                            cmd.Parameters.Add("@DeviceId", SqlDbType.Int).Value = deviceId;

                            cmd.CommandTimeout = 5;

                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    // LastUpdateTime and CompanyId are read without null checks,
                                    // so a null in either column throws and the method returns
                                    // null. A null StartTime is replaced by the current UTC time
                                    // rather than left at its default.
                                    DeviceState device = new DeviceState
                                    {
                                        DeviceId = reader.GetInt32(0),
                                        LastUpdateTime = reader.GetDateTime(1),
                                        CompanyId = reader.GetInt32(2),
                                        CurrentState = reader.IsDBNull(3) ? null : reader.GetString(3),
                                        ErrorState = reader.IsDBNull(4) ? null : reader.GetString(4),
                                        DownloadState = reader.IsDBNull(5) ? null : reader.GetString(5),
                                        StartTime = reader.IsDBNull(6) ? DateTime.UtcNow : reader.GetDateTime(6)

                                    };

                                    // DESERIALISATION DE L'XML PROPRE
                                    if (!reader.IsDBNull(7))
                                    {
                                        // The raw StateData text is assigned to the StateData
                                        // property. When the column is null, a new empty
                                        // ExtraDeviceState is assigned to Extra instead.
                                        device.StateData = reader.GetString(7);
                                    }
                                    else
                                    {
                                        device.Extra = new ExtraDeviceState(); // Extra vide
                                    }

                                    return device;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("GetOneDeviceStateSQL error=" + ex.Message);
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
            return null;
        }

        /// <summary>
        /// Loads every DeviceStates row as a full DeviceState, using the same column mapping as
        /// GetOneDeviceStateFullSQL. It returns an empty list when ok is not 1. If reading fails
        /// partway, the devices built before the error are returned, and only the debug log tells a
        /// partial list from a short table.
        /// </summary>
        public List<DeviceState> GetAllDeviceStateFullSQL()
        {
            List<DeviceState> allstate=new List<DeviceState>();
            SqlConnection myConnection = null;

            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            cmd.CommandText = @"
                       SELECT
                           DeviceId,
                           LastUpdateTime,
                           CompanyId,
                           CurrentState,
                           ErrorState,
                           DownloadState,
                           StartTime,
                           StateData
                       FROM DeviceStates WITH (NOLOCK)";

                            cmd.CommandTimeout = 5;

                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // A row with a null LastUpdateTime or CompanyId throws here
                                    // and stops the loop, leaving the list with the rows read
                                    // before it.
                                    DeviceState device = new DeviceState
                                    {
                                        DeviceId = reader.GetInt32(0),
                                        LastUpdateTime = reader.GetDateTime(1),
                                        CompanyId = reader.GetInt32(2),
                                        CurrentState = reader.IsDBNull(3) ? null : reader.GetString(3),
                                        ErrorState = reader.IsDBNull(4) ? null : reader.GetString(4),
                                        DownloadState = reader.IsDBNull(5) ? null : reader.GetString(5),
                                        StartTime = reader.IsDBNull(6) ? DateTime.UtcNow : reader.GetDateTime(6)

                                    };

                                    // DESERIALISATION DE L'XML PROPRE
                                    if (!reader.IsDBNull(7))
                                    {
                                        device.StateData = reader.GetString(7);
                                    }
                                    else
                                    {
                                        device.Extra = new ExtraDeviceState(); // Extra vide
                                    }

                                    allstate.Add(device);
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("GetAllDeviceStateFullSQL error=" + ex.Message);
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
            return allstate;
        }

        /// <summary>
        /// Returns the short status of every device as a list. When ok is not 1 the result is null
        /// rather than an empty list, so callers must test for both. When the query fails, the list
        /// holds whatever rows were read before the error.
        /// </summary>
        public List<PlayerPCState> GetAllDeviceStatesSQL()
        {
            SqlConnection myConnection = null;
            if (ok != 1) { return null; };
            var states = new List<PlayerPCState>();
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    using (SqlCommand cmd = myConnection.CreateCommand())
                    {
                        // Same projection as GetOneDeviceStateSQL, without TOP 1 or the id filter.
                        // The mess column is always an empty string.
                        cmd.CommandText = @"
               SELECT 
                   d.DeviceId as id,
                   CASE 
                       WHEN d.StartTime IS NULL THEN 0
                       ELSE DATEDIFF(SECOND, d.StartTime, GETUTCDATE())
                   END as delay,
                   ISNULL(d.CurrentState, '') as state,
                   ISNULL(d.ErrorState, '') as stateE,
                   ISNULL(d.DownloadState, '') as stateD,
                   '' as mess
               FROM DeviceStates d WITH (NOLOCK)";

                        cmd.CommandTimeout = 5;

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int delay = reader.GetInt32(1);
                                // Negative ages are clamped to zero, as in GetOneDeviceStateSQL.
                                if (delay < 0) delay = 0;

                                states.Add(new PlayerPCState
                                {
                                    id = reader.GetInt32(0),
                                    delay = delay,
                                    state = reader.GetString(2),
                                    stateE = reader.GetString(3),
                                    stateD = reader.GetString(4),
                                    mess = reader.GetString(5)
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("GetAllDeviceStates error=" + ex.Message);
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
            return states;
        }

        /// <summary>
        /// Same query as GetAllDeviceStatesSQL, but the rows are indexed by device id for lookups.
        /// Null is returned when ok is not 1, and a failed query returns the entries read so far.
        /// </summary>
        public Dictionary<int, PlayerPCState> GetAllDeviceStatesDicSQL()
        {
            SqlConnection myConnection = null;
            if (ok != 1) { return null; };
            var states = new Dictionary<int, PlayerPCState>();
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    using (SqlCommand cmd = myConnection.CreateCommand())
                    {
                        cmd.CommandText = @"
               SELECT 
                   d.DeviceId as id,
                   CASE 
                       WHEN d.StartTime IS NULL THEN 0
                       ELSE DATEDIFF(SECOND, d.StartTime, GETUTCDATE())
                   END as delay,
                   ISNULL(d.CurrentState, '') as state,
                   ISNULL(d.ErrorState, '') as stateE,
                   ISNULL(d.DownloadState, '') as stateD,
                   '' as mess
               FROM DeviceStates d WITH (NOLOCK)";

                        cmd.CommandTimeout = 5;

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int delay = reader.GetInt32(1);
                                if (delay < 0) delay = 0;

                                PlayerPCState pcstate= new PlayerPCState
                                {
                                    id = reader.GetInt32(0),
                                    delay = delay,
                                    state = reader.GetString(2),
                                    stateE = reader.GetString(3),
                                    stateD = reader.GetString(4),
                                    mess = reader.GetString(5)
                                };
                                // Uses the indexer rather than Add, so a repeated DeviceId does
                                // not throw; the row read last replaces the earlier one.
                                states[pcstate.id] = pcstate;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("GetAllDeviceStates error=" + ex.Message);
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
            return states;
        }
        /// <summary>
        /// Upserts one DeviceState by DeviceId and changes the passed object in place. Out-of-range
        /// dates are replaced, UpdateExtraState is run, and with mode 0 StartTime is reset to now,
        /// so the caller sees these values afterwards. Errors are logged and not rethrown, so the
        /// caller cannot tell whether the row was written.
        /// </summary>
        public void UpdateDeviceStateSQL(DeviceState state,int mode)
        {
            SqlConnection myConnection = null;
            // Returns before touching the state, so when ok is not 1 no dates are adjusted and
            // UpdateExtraState is not run.
            if (ok != 1) return;
            

            // Validation des dates avant sauvegarde
            DateTime now = DateTime.UtcNow;

            // SqlDbType.DateTime accepts only 1753-01-01 through 9999-12-31, so a default DateTime
            // in year 1 would make the command fail; it is swapped for the current UTC time. The
            // upper bound is midnight starting the last day, so any later time on 9999-12-31 is
            // also replaced.
            if (state.LastUpdateTime < new DateTime(1753, 1, 1) || state.LastUpdateTime > new DateTime(9999, 12, 31))
            {
                state.LastUpdateTime = now;
            }
            if (state.StartTime < new DateTime(1753, 1, 1) || state.StartTime > new DateTime(9999, 12, 31))
            {
                state.StartTime = now;
            }
            // Called before StateData is read further down, so whatever UpdateExtraState changes
            // on the object is part of what gets saved.
            state.UpdateExtraState();
            ExtraDeviceState extra=state.Extra;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // Sérialisation ici aussi
                    var stateData = state.StateData;

                    // Mode 0 restarts the device's clock by setting StartTime to now after the
                    // range check, so the delay read back by the status queries starts again from
                    // 0. Any other mode keeps the validated StartTime passed in.
                    if (mode==0)
                            state.StartTime = DateTime.UtcNow;
                                                                                
                    using (SqlCommand cmd = myConnection.CreateCommand())
                    {
                        // MERGE matches on DeviceId. An existing row has every column overwritten
                        // with the supplied values, nulls included, and a missing row is inserted,
                        // so one call serves both the first report and later updates.
                        cmd.CommandText = @"
                MERGE DeviceStates AS target
                USING (VALUES (@DeviceId, @LastUpdateTime, @CompanyId,
                             @CurrentState, @ErrorState, @DownloadState,
                             @StartTime, @StateData))
                AS source (DeviceId, LastUpdateTime, CompanyId, CurrentState,
                          ErrorState, DownloadState, StartTime, StateData)
                ON target.DeviceId = source.DeviceId
                WHEN MATCHED THEN
                    UPDATE SET
                        -- Champs indexés en premier pour optimisation
                        LastUpdateTime = @LastUpdateTime,
                        CurrentState = @CurrentState,
                        ErrorState = @ErrorState,
                        DownloadState = @DownloadState,
                        -- Autres champs
                        CompanyId = @CompanyId,
                        StartTime = @StartTime,
                        StateData = @StateData
                WHEN NOT MATCHED THEN
                    INSERT
                        (DeviceId, LastUpdateTime, CompanyId, CurrentState,
                         ErrorState, DownloadState, StartTime, StateData)
                    VALUES
                        (@DeviceId, @LastUpdateTime, @CompanyId, @CurrentState,
                         @ErrorState, @DownloadState, @StartTime, @StateData);";

                        cmd.Parameters.Add("@DeviceId", SqlDbType.Int).Value = state.DeviceId;
                        cmd.Parameters.Add("@LastUpdateTime", SqlDbType.DateTime).Value = state.LastUpdateTime;
                        // Null strings are sent as DBNull.Value because SqlClient treats a
                        // parameter whose Value is null as not supplied, and the command would
                        // fail.
                        cmd.Parameters.Add("@CurrentState", SqlDbType.NVarChar, 4000).Value = (object)state.CurrentState ?? DBNull.Value;
                        cmd.Parameters.Add("@ErrorState", SqlDbType.NVarChar, 4000).Value = (object)state.ErrorState ?? DBNull.Value;
                        cmd.Parameters.Add("@DownloadState", SqlDbType.NVarChar, 4000).Value = (object)state.DownloadState ?? DBNull.Value;

                        cmd.Parameters.Add("@CompanyId", SqlDbType.Int).Value = state.CompanyId;
                        cmd.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = state.StartTime;

                        // Si stateData est null, utiliser DBNull.Value
                        cmd.Parameters.AddWithValue("@StateData", (object)stateData ?? DBNull.Value);
                        cmd.CommandTimeout = 5;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("UpdateDeviceStateSQL error=" + ex.Message);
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
        /// Upserts many DeviceState objects in one transaction on one connection, reusing a single
        /// MERGE command and replacing its parameter values for each state. Either all rows are
        /// saved or, on any failure, the transaction is rolled back and the exception is logged and
        /// rethrown. Each state is adjusted in place as in UpdateDeviceStateSQL, except that
        /// StartTime is never reset to now.
        /// </summary>
        public void UpdateDeviceStatesBatch(IEnumerable<DeviceState> states)
        {
            // Checked before anything else, so the states are left unmodified when ok is not 1.
            if (ok != 1) return;

            SqlConnection myConnection = null;
            SqlTransaction transaction = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                // A failure in Open or BeginTransaction reaches the catch with transaction still
                // null, so no rollback is attempted and the exception is rethrown.
                myConnection.Open();
                transaction = myConnection.BeginTransaction();

                using (SqlCommand cmd = myConnection.CreateCommand())
                {
                    // SqlClient rejects a command run on a connection with a pending local
                    // transaction unless the command's Transaction is set to it.
                    cmd.Transaction = transaction;

                    cmd.CommandText = @"
                MERGE DeviceStates AS target
                USING (VALUES (@DeviceId, @LastUpdateTime, @CompanyId,
                             @CurrentState, @ErrorState, @DownloadState,
                             @StartTime, @StateData))
                AS source (DeviceId, LastUpdateTime, CompanyId, CurrentState,
                          ErrorState, DownloadState, StartTime, StateData)
                ON target.DeviceId = source.DeviceId
                WHEN MATCHED THEN
                    UPDATE SET
                        LastUpdateTime = @LastUpdateTime,
                        CurrentState = @CurrentState,
                        ErrorState = @ErrorState,
                        DownloadState = @DownloadState,
                        CompanyId = @CompanyId,
                        StartTime = @StartTime,
                        StateData = @StateData
                WHEN NOT MATCHED THEN
                    INSERT
                        (DeviceId, LastUpdateTime, CompanyId, CurrentState,
                         ErrorState, DownloadState, StartTime, StateData)
                    VALUES
                        (@DeviceId, @LastUpdateTime, @CompanyId, @CurrentState,
                         @ErrorState, @DownloadState, @StartTime, @StateData);";

                    // Créer les paramètres une seule fois
                    cmd.Parameters.Add("@DeviceId", SqlDbType.Int);
                    cmd.Parameters.Add("@LastUpdateTime", SqlDbType.DateTime);
                    cmd.Parameters.Add("@CurrentState", SqlDbType.NVarChar, 4000);
                    cmd.Parameters.Add("@ErrorState", SqlDbType.NVarChar, 4000);
                    cmd.Parameters.Add("@DownloadState", SqlDbType.NVarChar, 4000);
                    cmd.Parameters.Add("@CompanyId", SqlDbType.Int);
                    cmd.Parameters.Add("@StartTime", SqlDbType.DateTime);
                    // StateData is declared as Xml here, whereas UpdateDeviceStateSQL lets
                    // AddWithValue infer the type from the string.
                    cmd.Parameters.Add("@StateData", SqlDbType.Xml);

                    // Thirty seconds, applied to each ExecuteNonQuery in the loop rather than to
                    // the batch as a whole.
                    cmd.CommandTimeout = 30;

                    // An empty sequence skips the loop and commits an empty transaction. A null
                    // argument throws here and goes through the rollback-and-rethrow path.
                    foreach (var state in states)
                    {
                        // Validation des dates avant sauvegarde
                        DateTime now = DateTime.UtcNow;
                        // Same SQL DateTime range guard as in UpdateDeviceStateSQL. The
                        // replacement time is taken per state, so replaced dates differ slightly
                        // across the batch.
                        if (state.LastUpdateTime < new DateTime(1753, 1, 1) || state.LastUpdateTime > new DateTime(9999, 12, 31))
                        {
                            state.LastUpdateTime = now;
                        }
                        if (state.StartTime < new DateTime(1753, 1, 1) || state.StartTime > new DateTime(9999, 12, 31))
                        {
                            state.StartTime = now;
                        }

                        // Run per state before its StateData is read for the @StateData value.
                        state.UpdateExtraState();

                        // Sérialisation
                        var stateData = state.StateData;
                        

                        // Mettre à jour les valeurs des paramètres
                        cmd.Parameters["@DeviceId"].Value = state.DeviceId;
                        // Every parameter is reassigned on each pass, so no value from the
                        // previous state carries over into the next row.
                        cmd.Parameters["@LastUpdateTime"].Value = state.LastUpdateTime;
                        cmd.Parameters["@CurrentState"].Value = (object)state.CurrentState ?? DBNull.Value;
                        cmd.Parameters["@ErrorState"].Value = (object)state.ErrorState ?? DBNull.Value;
                        cmd.Parameters["@DownloadState"].Value = (object)state.DownloadState ?? DBNull.Value;
                        cmd.Parameters["@CompanyId"].Value = state.CompanyId;
                        cmd.Parameters["@StartTime"].Value = state.StartTime;
                        cmd.Parameters["@StateData"].Value = (object)stateData ?? DBNull.Value;

                        // Each MERGE stays uncommitted until Commit, so a failure on the fifth
                        // state also undoes the first four.
                        cmd.ExecuteNonQuery();
                    }
                }

                // Reached only after every state's MERGE has succeeded.
                transaction.Commit();


            }
            catch (Exception ex)
            {
                if (transaction != null)
                {
                    // Rollback errors are ignored so that the original exception, not a rollback
                    // failure, reaches the log and the caller.
                    try { transaction.Rollback(); } catch { }
                }
                AjouteDebugSQL("UpdateDeviceStatesBatch error=" + ex.Message);
                // The bare throw keeps the original stack trace, and the finally block still
                // closes the connection first.
                throw;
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
        /// Sets the NotificationStatus text inside the ExtraDeviceState XML to the given status, in
        /// every row that has StateData, with one UPDATE. It then logs the number of rows affected.
        /// The XML is edited in the database rather than through DeviceState, so UpdateExtraState
        /// is not involved.
        /// </summary>
        public void UpdateAllDevicesNotificationStatusSQL(int status)
        {
            SqlConnection myConnection = null;
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();
                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            // XML DML replaces only the first NotificationStatus text node of each
                            // document. sql:variable brings the integer parameter into the XQuery,
                            // and the doubled quotes escape its name inside the verbatim string.
                            cmd.CommandText = @"
                       UPDATE DeviceStates
                       SET StateData.modify('
                           replace value of (/ExtraDeviceState/NotificationStatus/text())[1]
                           with sql:variable(""@Status"")
                       ')
                       WHERE StateData is not null";

                            // Bound as an int, so the replaced text becomes its decimal form; for
                            // example, status 2 writes "2".
                            cmd.Parameters.Add("@Status", SqlDbType.Int).Value = status;
                            
                            cmd.CommandTimeout = 5;
                            // The count is the number of rows matched by the WHERE clause, that
                            // is, every row with non-null StateData.
                            int rowsAffected = cmd.ExecuteNonQuery();
                            AjouteDebugSQL($"UpdateAllDevicesNotificationStatus: {rowsAffected} devices updated to status {status}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("UpdateAllDevicesNotificationStatus error:" + ex.Message);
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
        }

        /// <summary>
        /// Sets NotificationStatus to 1 in every device whose XML scheduleLevel equals level. Only
        /// the level is chosen by the caller; the status value is fixed.
        /// </summary>
        public void UpdateNotificationStatusForLevelSQL(int level)
        {
            SqlConnection myConnection = null;
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();
                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            // value() reads the first scheduleLevel as an int. A row lacking that
                            // element yields NULL, which never equals @Level, so the row is
                            // skipped. For level 3, only documents whose first scheduleLevel is 3
                            // are changed.
                            cmd.CommandText = @"
                       UPDATE DeviceStates
                       SET StateData.modify('
                           replace value of (/ExtraDeviceState/NotificationStatus/text())[1]
                           with sql:variable(""@Status"")
                       ')
                       WHERE StateData.value('(/ExtraDeviceState/scheduleLevel)[1]', 'int') = @Level
                       AND StateData is not null";

                            cmd.Parameters.Add("@Status", SqlDbType.Int).Value = 1; // toujours success
                            cmd.Parameters.Add("@Level", SqlDbType.Int).Value = level;
                            cmd.CommandTimeout = 5;
                            int rowsAffected = cmd.ExecuteNonQuery();
                            AjouteDebugSQL($"UpdateNotificationStatusForLevel: {rowsAffected} devices updated for level {level}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL($"UpdateNotificationStatusForLevel error for level {level}:" + ex.Message);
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
        }

        /// <summary>
        /// Queues a command on every device of a room that has no pending command yet. It reads the
        /// matching rows, sets PendingCommand and CommandTime in each device's Extra, then writes
        /// each StateData back with its own UPDATE. Devices already holding a command keep it.
        /// Nothing is returned, and errors are only logged.
        /// </summary>
        public void UpdatePendingCommandForRoomSQL(int roomId, string command)
        {
            SqlConnection myConnection = null;
            if (ok == 1)
            {
                try
                {
                    myConnection = new SqlConnection(myConnectionString);
                    if (myConnection != null)
                    {
                        myConnection.Open();

                        // Rows are collected into a list first because, by default, a connection
                        // cannot run the UPDATE commands while a reader is still open on it.
                        var devices = new List<DeviceState>();
                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            // Both XML filters read the first DeviceType and RoomId elements. A
                            // document missing DeviceType gives NULL, and NULL != 1 is not true,
                            // so such devices are excluded along with those of type 1. NOLOCK
                            // means the list can include uncommitted data.
                            cmd.CommandText = @"
                    SELECT DeviceId,
                   LastUpdateTime,
                   CompanyId,
                   CurrentState,
                   ErrorState,
                   DownloadState,
                   StartTime,
                   StateData FROM DeviceStates WITH (NOLOCK)
                    WHERE StateData IS NOT NULL
                    AND StateData.value('(/ExtraDeviceState/DeviceType)[1]', 'int') != 1
                    AND StateData.value('(/ExtraDeviceState/RoomId)[1]', 'int') = @RoomId";

                            cmd.Parameters.Add("@RoomId", SqlDbType.Int).Value = roomId;

                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    DeviceState device = new DeviceState
                                    {
                                        DeviceId = reader.GetInt32(0),
                                        LastUpdateTime = reader.GetDateTime(1),
                                        CompanyId = reader.GetInt32(2),
                                        CurrentState = reader.IsDBNull(3) ? null : reader.GetString(3),
                                        ErrorState = reader.IsDBNull(4) ? null : reader.GetString(4),
                                        DownloadState = reader.IsDBNull(5) ? null : reader.GetString(5),
                                        StartTime = reader.IsDBNull(6) ? DateTime.UtcNow : reader.GetDateTime(6)

                                    };

                                    // DESERIALISATION DE L'XML PROPRE
                                    if (!reader.IsDBNull(7))
                                    {
                                        device.StateData = reader.GetString(7);
                                    }
                                    else
                                    {
                                        device.Extra = new ExtraDeviceState(); // Extra vide
                                    }

                                    // Only devices whose PendingCommand is null or empty are
                                    // queued. Calling twice with different commands therefore
                                    // leaves the first command in place.
                                    if (string.IsNullOrEmpty(device.Extra.PendingCommand))
                                    {
                                        devices.Add(device);
                                    }
                                }
                            }
                        }

                        // Mise à jour
                        foreach (var device in devices)
                        {
                            // CommandTime is stamped with UTC now per device inside the loop, so
                            // devices get slightly different values.
                            device.Extra.PendingCommand = command;
                            device.Extra.CommandTime = DateTime.UtcNow;

                            // Run before StateData is read for the UPDATE, the same order
                            // UpdateDeviceStateSQL uses.
                            device.UpdateExtraState(); // Met à jour la syntheses

                            using (SqlCommand cmd = myConnection.CreateCommand())
                            {
                                // Only StateData is written, and the other columns keep their
                                // database values. The whole XML is replaced, so a change made to
                                // that row's StateData between the SELECT and this UPDATE does not
                                // survive. Each UPDATE runs outside any transaction, so if one
                                // fails, devices already written keep the command.
                                cmd.CommandText = @"
                        UPDATE DeviceStates 
                        SET StateData = @StateData 
                        WHERE DeviceId = @DeviceId";

                                cmd.Parameters.Add("@DeviceId", SqlDbType.Int).Value = device.DeviceId;
                                cmd.Parameters.AddWithValue("@StateData", (object)device.StateData ?? DBNull.Value);

                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("UpdatePendingCommandForRoomSQL error:" + ex.Message);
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
        }

        /// <summary>
        /// Same flow as UpdatePendingCommandForRoomSQL without the room filter. Every device with
        /// StateData, a DeviceType other than 1 and an empty PendingCommand gets the command and a
        /// fresh CommandTime. The count of updated devices is then logged along with the command.
        /// </summary>
        public void UpdatePendingCommandForAllDevicesSQL(string command)
        {
            if (ok != 1) return;

            try
            {
                // The using block disposes the connection on every path, in place of the finally
                // cleanup used by the other methods.
                using (var myConnection = new SqlConnection(myConnectionString))
                {
                    myConnection.Open();

                    var devices = new List<DeviceState>();
                    using (SqlCommand cmd = myConnection.CreateCommand())
                    {
                        cmd.CommandText = @"
                   SELECT DeviceId,
                   LastUpdateTime,
                   CompanyId,
                   CurrentState,
                   ErrorState,
                   DownloadState,
                   StartTime,
                   StateData FROM DeviceStates WITH (NOLOCK)
                   WHERE StateData IS NOT NULL
                   AND StateData.value('(/ExtraDeviceState/DeviceType)[1]', 'int') != 1";

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                DeviceState device = new DeviceState
                                {
                                    DeviceId = reader.GetInt32(0),
                                    LastUpdateTime = reader.GetDateTime(1),
                                    CompanyId = reader.GetInt32(2),
                                    CurrentState = reader.IsDBNull(3) ? null : reader.GetString(3),
                                    ErrorState = reader.IsDBNull(4) ? null : reader.GetString(4),
                                    DownloadState = reader.IsDBNull(5) ? null : reader.GetString(5),
                                    StartTime = reader.IsDBNull(6) ? DateTime.UtcNow : reader.GetDateTime(6)

                                };

                                // DESERIALISATION DE L'XML PROPRE
                                if (!reader.IsDBNull(7))
                                {
                                    device.StateData = reader.GetString(7);
                                }
                                else
                                {
                                    device.Extra = new ExtraDeviceState(); // Extra vide
                                }

                                if (string.IsNullOrEmpty(device.Extra.PendingCommand))
                                {
                                    devices.Add(device);
                                }
                            }
                        }
                    }

                    // Runs only after the reader above is disposed, since the same connection is
                    // reused for each UPDATE.
                    foreach (var device in devices)
                    {
                        device.Extra.PendingCommand = command;
                        device.Extra.CommandTime = DateTime.UtcNow;
                        device.UpdateExtraState(); // Met à jour la syntheses

                        using (SqlCommand cmd = myConnection.CreateCommand())
                        {
                            cmd.CommandText = @"
                       UPDATE DeviceStates 
                       SET StateData = @StateData 
                       WHERE DeviceId = @DeviceId";

                            cmd.Parameters.Add("@DeviceId", SqlDbType.Int).Value = device.DeviceId;
                            cmd.Parameters.AddWithValue("@StateData", (object)device.StateData ?? DBNull.Value);

                            cmd.ExecuteNonQuery();
                        }
                    }

                    // The count is of devices selected for update. It is logged only when every
                    // UPDATE succeeded, since an exception jumps straight to the catch.
                    AjouteDebugSQL("UpdatePendingCommandForAllDevices: " + devices.Count + " devices updated with command " + command);
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("UpdatePendingCommandForAllDevices error:" + ex.Message);
            }
        }
    }
}
