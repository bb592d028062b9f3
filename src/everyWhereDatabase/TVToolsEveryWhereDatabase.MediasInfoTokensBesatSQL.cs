/*
 * Reads and writes SQL Server tables for the TVToolsEveryWhereDatabase class: purging
 * DeviceStates, MasterDBVersions, PPCCommands and MediasInfo, listing, inserting and updating
 * MediasInfo rows, storing, reading and revoking refresh tokens, cleaning up expired tokens and
 * registration codes, and reading and writing BesatLogs and Besat rows. Every method opens its own
 * SqlConnection from myConnectionString and runs parameterized or fixed SQL. Each one closes the
 * connection in a finally block or a using statement, so the only state the calls share is
 * myConnectionString and ok. The MediasInfo and Besat methods return early unless ok equals 1 and
 * report failures through the ref errorT string. The token and cleanup methods log through
 * AjouteDebugSQL and signal failure by returning false, null or nothing.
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
        // ============================
        // MediaInfo - scan EveryWhere
        // ============================

        public void deletePlayerPCTableSQL(ref string errorT )
        {
            // Each MediasInfo and Besat method checks ok before doing any database work; when the
            // check fails nothing is touched and errorT is left as the caller passed it.
            if (ok != 1)
                return;
            // Declared outside the try so the finally block can close and dispose it even when
            // Open or a command throws.
            SqlConnection lconnect = null;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    
                    // Each of the three deletes has its own try, so a failure in one still lets
                    // the next run. errorT ends up holding the message of the last delete that
                    // failed; for example, if the first and third both throw, errorT holds the
                    // third one's message.
                    try
                    {
                        // The cutoff comes from the database server's clock, not the
                        // application's. A DeviceStates row last updated three months ago is
                        // removed, while one updated one month ago stays.
                        string sql = "DELETE FROM DeviceStates WHERE LastUpdateTime < DATEADD(MONTH, -2, GETDATE());";
                        using (SqlCommand command = new SqlCommand(sql, lconnect))
                        {
                            command.ExecuteNonQuery();
                        }

                           }
                    catch (System.Exception ex)
                    {
                        AjouteDebugSQL("deleteMediasInfoSQL error1=" + ex.Message);
                        errorT = ex.Message;
                    }
                    


                    try
                    {
                        // There is no WHERE clause, so every MasterDBVersions row is removed on
                        // each call.
                        string sql = "DELETE FROM MasterDBVersions;";
                        SqlCommand lSqlCmd = new SqlCommand(sql);
                        lSqlCmd.Connection = lconnect;
                        lSqlCmd.ExecuteNonQuery();
                        lSqlCmd.Dispose();
                    }
                    catch (System.Exception ex)
                    {
                        AjouteDebugSQL("deleteMediasInfoSQL error2=" + ex.Message);
                        errorT = ex.Message;
                    }
                    




                    try
                    {
                        // Likewise clears PPCCommands completely on every call.
                        string sql = "DELETE FROM PPCCommands;";
                        SqlCommand lSqlCmd = new SqlCommand(sql);
                        lSqlCmd.Connection = lconnect;
                        lSqlCmd.ExecuteNonQuery();
                        lSqlCmd.Dispose();
                    }
                    catch (System.Exception ex)
                    {
                        AjouteDebugSQL("deleteMediasInfoSQL error3=" + ex.Message);
                        errorT = ex.Message;
                    }
                   



                }
            }
            catch (System.Exception ex)
            {
                // Reached only when creating or opening the connection fails, because the inner
                // catches absorb the errors from the three commands.
                AjouteDebugSQL("deleteMediasInfoSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                // Close is called only while the connection is still open; Dispose runs whenever a
                // connection object was created.
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
        }

        /// <summary>
        /// With mode 1, only MediasInfo rows whose startD is more than 15 days before now are
        /// deleted; any other mode value empties the whole table.
        /// </summary>
        public void deleteMediasInfoSQL(ref string errorT, int mode)
        {
            if (ok != 1)
                return;
            SqlConnection lconnect = null;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    string sql = "DELETE FROM MediasInfo;";
                    if (mode == 1)
                    {
                        sql = "DELETE FROM MediasInfo WHERE MediasInfo.startD<@maDate;";
                    }
                    SqlCommand lSqlCmd = new SqlCommand(sql);

                    

                    if (mode==1)
                    {
                        // The cutoff uses the application's local clock: a row whose startD is 16
                        // days old is deleted, and one that is 14 days old is kept. The parameter
                        // is added only in mode 1 because only that SQL text references @maDate.
                        DateTime dt = DateTime.Now;
                        dt = dt.AddDays(-15);
                        lSqlCmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                    }

                    lSqlCmd.Connection = lconnect;
                    // The affected-row count is not kept, so the caller learns only whether an
                    // error message was written to errorT.
                    lSqlCmd.ExecuteNonQuery();
                    lSqlCmd.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                AjouteDebugSQL("deleteMediasInfoSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
        }




        /// <summary>
        /// Returns every MediasInfo row, earliest startD first.
        /// </summary>
        public List<TVToolsResponseMediasInfoEVW> getMediasInfoListSQL(int status, ref string errorT)
        {
            // The list is created before the guard, so callers always get a list, which is empty
            // when the guard fails or the connection cannot open.
            List<TVToolsResponseMediasInfoEVW> listeResult = new List<TVToolsResponseMediasInfoEVW>();
            SqlConnection lconnect = null;
            if (ok != 1)
                return listeResult;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    string sql = "";

                    // SELECT * is read by position below, so the table's column order must stay
                    // compteur, idTVT, Title, filename, startD, endD, maxCount, param1 to param4.
                    // Reordering the columns would put values into the wrong fields or make a
                    // typed getter throw.
                    sql = "SELECT * FROM MediasInfo ORDER BY MediasInfo.startD;";

                    SqlCommand lSqlCmd = new SqlCommand(sql);

                    lSqlCmd.Connection = lconnect;

                  

                    SqlDataReader thisReader = lSqlCmd.ExecuteReader();
                    while (thisReader.Read())
                    {
                        TVToolsResponseMediasInfoEVW Tcredential = new TVToolsResponseMediasInfoEVW();
                        // Each column is checked for DBNull first; a null column leaves that field
                        // at whatever value the TVToolsResponseMediasInfoEVW constructor gave it.
                        if (!thisReader.IsDBNull(0))
                            Tcredential.compteur = thisReader.GetInt32(0);

                        if (!thisReader.IsDBNull(1))
                            Tcredential.idTVT = thisReader.GetInt32(1);

                        if (!thisReader.IsDBNull(2))
                            Tcredential.Title = thisReader.GetString(2);

                        if (!thisReader.IsDBNull(3))
                            Tcredential.filename = thisReader.GetString(3);

                        if (!thisReader.IsDBNull(4))
                            Tcredential.startD = thisReader.GetDateTime(4);

                        if (!thisReader.IsDBNull(5))
                            Tcredential.endD = thisReader.GetDateTime(5);

                        if (!thisReader.IsDBNull(6))
                            Tcredential.maxCount = thisReader.GetInt32(6);

                        if (!thisReader.IsDBNull(7))
                            Tcredential.param1 = thisReader.GetString(7);

                        if (!thisReader.IsDBNull(8))
                            Tcredential.param2 = thisReader.GetString(8);

                        if (!thisReader.IsDBNull(9))
                            Tcredential.param3 = thisReader.GetString(9);

                        if (!thisReader.IsDBNull(10))
                            Tcredential.param4 = thisReader.GetString(10);
                        listeResult.Add(Tcredential);
                        
                    }
                    thisReader.Close();
                    thisReader.Dispose();
                    lSqlCmd.Dispose();
                }
            }
            // On attrape les exceptions s'il y en a
            catch (System.Exception ex)
            {
                // If reading fails partway through, the rows already added are still returned,
                // together with the error in errorT.
                AjouteDebugSQL("getMediasInfoListSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }

            return listeResult;
        }

        /// <summary>
        /// Returns the new row's identity value, or 0 when the guard fails or any step throws.
        /// </summary>
        public int insertMediasInfoSQL(TVToolsResponseMediasInfoEVW computer, ref string errorT)
        {
            SqlConnection lconnect = null;
            int newId = 0;
            if (ok != 1)
                return 0;
            try
            {

                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    // The column list and the VALUES list are built in the same order, so each
                    // optional column added here must be matched by its placeholder at the same
                    // position below. With both dates present, the statement ends with
                    // ,[startD],[endD]) VALUES (...,@param4,@maDate,@maDate1); with neither, those
                    // columns take the table's default or NULL.
                    string sql = "INSERT INTO MediasInfo([idTVT],[Title],[filename],[maxCount],[param1],[param2],[param3],[param4]";
                    if (computer.startD != null)
                        sql += ",[startD]";
                    if (computer.endD != null)
                        sql += ",[endD]";
                    sql += ") VALUES (";
                    sql += "@idTVT,";
                    sql += "@Title,";
                    sql += "@filename,";
                    sql += "@maxCount,";
                    sql += "@param1,";
                    sql += "@param2,";
                    sql += "@param3,";
                    sql += "@param4";
                    if (computer.startD != null)
                        sql += ",@maDate";
                    if (computer.endD != null)
                        sql += ",@maDate1";
                    sql += ");";         
                    SqlCommand lSqlCmd = new SqlCommand(sql);
                    lSqlCmd.Parameters.Add("@idTVT", SqlDbType.Int).Value = computer.idTVT;
                    lSqlCmd.Parameters.Add("@maxCount", SqlDbType.Int).Value = computer.maxCount;
                    // Date parameters are added under the same null checks that added their names
                    // to the SQL, which keeps the parameters and placeholders in step.
                    if (computer.startD != null)
                        lSqlCmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = (DateTime)computer.startD;
                    if (computer.endD != null)
                        lSqlCmd.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = (DateTime)computer.endD;

                    // Null and empty text are both stored as an empty string, never as DBNull. The
                    // declared size is 255 in that empty case and 4000 otherwise, so a longer
                    // value is cut to 4000 characters by the parameter.
                    if (computer.Title == null || computer.Title == "")
                        lSqlCmd.Parameters.Add("@Title", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.Title.Length + 1;
                        lSqlCmd.Parameters.Add("@Title", SqlDbType.NVarChar, 4000).Value = computer.Title;
                    }

                    if (computer.filename == null || computer.filename == "")
                        lSqlCmd.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.filename.Length + 1;
                        lSqlCmd.Parameters.Add("@filename", SqlDbType.NVarChar, 4000).Value = computer.filename;
                    }

                    // param1 to param4 follow the same null-to-empty rule, so reading them back
                    // after these inserts never yields null.
                    if (computer.param1 == null || computer.param1 == "")
                        lSqlCmd.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param1.Length + 1;
                        lSqlCmd.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }

                    if (computer.param2 == null || computer.param2 == "")
                        lSqlCmd.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param2.Length + 1;
                        lSqlCmd.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;

                    }

                    if (computer.param3 == null || computer.param3 == "")
                        lSqlCmd.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param3.Length + 1;
                        lSqlCmd.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;

                    }

                    if (computer.param4 == null || computer.param4 == "")
                        lSqlCmd.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param4.Length + 1;
                        lSqlCmd.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;

                    }

                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.ExecuteNonQuery();
                    // Runs on the same command and the still-open connection, so @@Identity
                    // returns the identity generated in this session by the insert above; a query
                    // on a new connection would not see that value.
                    sql = "Select @@Identity";
                    lSqlCmd.CommandText = sql;
                    // Convert.ToInt32 turns the numeric scalar that SQL Server returns into the
                    // int result.
                    newId = Convert.ToInt32(lSqlCmd.ExecuteScalar());
                    lSqlCmd.Dispose();
                }
            }
            // On attrape les exceptions s'il y en a
            catch (System.Exception se)
            {
                // Unlike the delete and list methods, this method does not log errors; it only
                // writes them to errorT, and newId stays 0.
                errorT = se.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
            return newId;
        }

        /// <summary>
        /// Updates the MediasInfo row whose compteur matches and returns true when the statement
        /// ran without throwing, even if no row matched.
        /// </summary>
        public bool saveMediasInfoSQL(TVToolsResponseMediasInfoEVW computer, ref string errorT)
        {
            SqlConnection lconnect = null;
            var saved = false;
            if (ok != 1)
                return saved;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    // The SET clauses for startD and endD are included only when the object
                    // carries those values, so a missing date keeps the value already in the row
                    // instead of clearing it.
                    string sql = "UPDATE MediasInfo SET [idTVT]=@idTVT,[Title]=@Title,[filename]=@filename";
                    if (computer.startD != null)
                        sql += ",[startD]=@maDate";
                    if (computer.endD != null)
                        sql += ",[endD]=@maDate1";
                    sql += ",[maxCount]=@maxCount,[param1]=@param1,[param2]=@param2,[param3]=@param3,[param4]=@param4";
                    sql += " WHERE (([compteur])=@compteur);";
                    SqlCommand lSqlCmd = new SqlCommand(sql);

                    lSqlCmd.Parameters.Add("@idTVT", SqlDbType.Int).Value = computer.idTVT;
                    lSqlCmd.Parameters.Add("@maxCount", SqlDbType.Int).Value = computer.maxCount;
                    lSqlCmd.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = computer.compteur;

                    if (computer.startD != null)
                        lSqlCmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = (DateTime)computer.startD;
                    if (computer.endD != null)
                        lSqlCmd.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = (DateTime)computer.endD;

                    // Null or empty text fields overwrite the stored value with an empty string,
                    // so the caller must send the full current values to avoid blanking columns.
                    if (computer.Title == null || computer.Title == "")
                        lSqlCmd.Parameters.Add("@Title", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.Title.Length + 1;
                        lSqlCmd.Parameters.Add("@Title", SqlDbType.NVarChar, 4000).Value = computer.Title;
                    }

                    if (computer.filename == null || computer.filename == "")
                        lSqlCmd.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.filename.Length + 1;
                        lSqlCmd.Parameters.Add("@filename", SqlDbType.NVarChar, 4000).Value = computer.filename;
                    }

                    if (computer.param1 == null || computer.param1 == "")
                        lSqlCmd.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param1.Length + 1;
                        lSqlCmd.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }

                    if (computer.param2 == null || computer.param2 == "")
                        lSqlCmd.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param2.Length + 1;
                        lSqlCmd.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;

                    }

                    if (computer.param3 == null || computer.param3 == "")
                        lSqlCmd.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param3.Length + 1;
                        lSqlCmd.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;

                    }

                    if (computer.param4 == null || computer.param4 == "")
                        lSqlCmd.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = computer.param4.Length + 1;
                        lSqlCmd.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;

                    }


                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.ExecuteNonQuery();
                    lSqlCmd.Dispose();
                    // Set only after ExecuteNonQuery returns, so any exception leaves the result
                    // false.
                    saved = true;
                }
            }
            // On attrape les exceptions s'il y en a
            catch (System.Exception se)
            {
                errorT = se.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
            return saved;
        }


        // ============================
        // JWT
        // ============================

        public bool StoreRefreshToken(RefreshToken token)
        {
            // Inserts one RefreshTokens row and returns true on success, or false on any
            // exception, which is logged through AjouteDebugSQL. The token methods do not check
            // ok.
            using (SqlConnection connection = new SqlConnection(myConnectionString))
            {
                try
                {
                    connection.Open();
                    string query = @"
                    INSERT INTO RefreshTokens 
                    (token, user_id, username, issued_at, expires_at, is_revoked, device_info, ip_address, jwt_id)
                    VALUES
                    (@token, @userId, @username, @issuedAt, @expiresAt, @isRevoked, @deviceInfo, @ipAddress, @jwtId)";

                    SqlCommand cmd = new SqlCommand(query, connection);
                    cmd.Parameters.Add("@token", SqlDbType.NVarChar, 512).Value = token.Token;
                    cmd.Parameters.Add("@userId", SqlDbType.Int).Value = token.UserId;
                    // Username and JwtId are stored as empty strings when null. GetRefreshToken
                    // relies on this because it reads them with GetString without a DBNull check.
                    // DeviceInfo and IpAddress are stored as DBNull instead and come back as null.
                    cmd.Parameters.Add("@username", SqlDbType.NVarChar, 255).Value = token.Username ?? "";
                    // Both times are stored as given. CleanupExpiredTokens compares expires_at
                    // with DateTime.UtcNow, so these must be UTC times for the expiry cutoff to
                    // line up.
                    cmd.Parameters.Add("@issuedAt", SqlDbType.DateTime).Value = token.IssuedAt;
                    cmd.Parameters.Add("@expiresAt", SqlDbType.DateTime).Value = token.ExpiresAt;
                    cmd.Parameters.Add("@isRevoked", SqlDbType.Bit).Value = token.IsRevoked;
                    cmd.Parameters.Add("@deviceInfo", SqlDbType.NVarChar, 512).Value = (object)token.DeviceInfo ?? DBNull.Value;
                    cmd.Parameters.Add("@ipAddress", SqlDbType.NVarChar, 255).Value = (object)token.IpAddress ?? DBNull.Value;
                    cmd.Parameters.Add("@jwtId", SqlDbType.NVarChar, 255).Value = token.JwtId ?? "";

                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    return true;
                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("StoreRefreshToken error: " + ex.Message);
                    return false;
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        public RefreshToken GetRefreshToken(string tokenValue)
        {
            // Looks up a token by its exact value and returns null both when no row matches and
            // when the query fails, so callers cannot tell the two cases apart without the log.
            using (SqlConnection connection = new SqlConnection(myConnectionString))
            {
                try
                {
                    connection.Open();
                    string query = "SELECT * FROM RefreshTokens WHERE token = @token";
                    SqlCommand cmd = new SqlCommand(query, connection);
                    cmd.Parameters.Add("@token", SqlDbType.NVarChar, 512).Value = tokenValue;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Columns are resolved by name, so the table's column order does not
                            // matter here, unlike the positional reads in the MediasInfo and
                            // BesatLogs methods.
                            int idxId = reader.GetOrdinal("id");
                            int idxToken = reader.GetOrdinal("token");
                            int idxUserId = reader.GetOrdinal("user_id");
                            int idxUsername = reader.GetOrdinal("username");
                            int idxIssuedAt = reader.GetOrdinal("issued_at");
                            int idxExpiresAt = reader.GetOrdinal("expires_at");
                            int idxIsRevoked = reader.GetOrdinal("is_revoked");
                            int idxDeviceInfo = reader.GetOrdinal("device_info");
                            int idxIpAddress = reader.GetOrdinal("ip_address");
                            int idxJwtId = reader.GetOrdinal("jwt_id");

                            // Only the first matching row is used. Returning from inside the
                            // reader's using block still disposes the reader, and the finally
                            // block closes the connection.
                            return new RefreshToken
                            {
                                Id = reader.GetInt32(idxId),
                                Token = reader.GetString(idxToken),
                                UserId = reader.GetInt32(idxUserId),
                                Username = reader.GetString(idxUsername),
                                IssuedAt = reader.GetDateTime(idxIssuedAt),
                                ExpiresAt = reader.GetDateTime(idxExpiresAt),
                                IsRevoked = reader.GetBoolean(idxIsRevoked),
                                DeviceInfo = reader.IsDBNull(idxDeviceInfo) ? null : reader.GetString(idxDeviceInfo),
                                IpAddress = reader.IsDBNull(idxIpAddress) ? null : reader.GetString(idxIpAddress),
                                JwtId = reader.GetString(idxJwtId)
                            };
                        }
                    }
                    cmd.Dispose();
                    return null;
                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("GetRefreshToken error: " + ex.Message);
                    return null;
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        /// <summary>
        /// Marks the matching token revoked and returns true when at least one row matched. An
        /// unknown token value returns false, as does a database error. A token that is already
        /// revoked still counts as matched, so it returns true.
        /// </summary>
        public bool RevokeRefreshToken(string tokenValue, string reason = "Révocation explicite")
        {
            using (SqlConnection connection = new SqlConnection(myConnectionString))
            {
                try
                {
                    connection.Open();
                    // Rows are only flagged, not deleted, so GetRefreshToken still returns revoked
                    // tokens with IsRevoked set, and the caller must check that flag.
                    string query = "UPDATE RefreshTokens SET is_revoked = 1 WHERE token = @token";
                    SqlCommand cmd = new SqlCommand(query, connection);
                    cmd.Parameters.Add("@token", SqlDbType.NVarChar, 512).Value = tokenValue;
                    int result = cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    return result > 0;
                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("RevokeRefreshToken error: " + ex.Message);
                    return false;
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        /// <summary>
        /// Flags every token for userId and returns true whenever the statement runs, including
        /// when the user has no tokens.
        /// </summary>
        public bool RevokeAllUserRefreshTokens(int userId)
        {
            using (SqlConnection connection = new SqlConnection(myConnectionString))
            {
                try
                {
                    connection.Open();
                    string query = "UPDATE RefreshTokens SET is_revoked = 1 WHERE user_id = @userId";
                    SqlCommand cmd = new SqlCommand(query, connection);
                    cmd.Parameters.Add("@userId", SqlDbType.Int).Value = userId;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    return true;
                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("RevokeAllUserRefreshTokens error: " + ex.Message);
                    return false;
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        /// <summary>
        /// Deletes expired rows outright, including ones that were never revoked. Errors are only
        /// logged, and nothing is returned to the caller.
        /// </summary>
        public void CleanupExpiredTokens()
        {
            using (SqlConnection connection = new SqlConnection(myConnectionString))
            {
                try
                {
                    connection.Open();
                    string query = "DELETE FROM RefreshTokens WHERE expires_at < @now";
                    SqlCommand cmd = new SqlCommand(query, connection);
                    // For example, a token whose expires_at is one minute before the current UTC
                    // time is deleted, while one expiring in one minute stays.
                    cmd.Parameters.Add("@now", SqlDbType.DateTime).Value = DateTime.UtcNow;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("CleanupExpiredTokens error: " + ex.Message);
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as CleanupExpiredTokens for DeviceRegistrationCodes: rows whose
        /// ExpiresAt is earlier than the current UTC time are deleted, so ExpiresAt must be written
        /// in UTC.
        /// </summary>
        public void CleanupExpiredRegistrationCodes()
        {
            using (SqlConnection conn = new SqlConnection(myConnectionString))
            {
                try
                {
                    conn.Open();
                    string query = "DELETE FROM DeviceRegistrationCodes WHERE ExpiresAt < @now";
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.Add("@now", SqlDbType.DateTime).Value = DateTime.UtcNow;
                    int deleted = cmd.ExecuteNonQuery();
                    cmd.Dispose();

                }
                catch (System.Exception ex)
                {
                    AjouteDebugSQL("CleanupExpiredRegistrationCodes error: " + ex.Message);
                }
                finally
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the guard fails. On a query error it returns the
        /// list built so far, with errorT set.
        /// </summary>
        public List<TVToolsResponseSubMediasIEVW> chercheBesatLogsSQL(int idME, int idSEI, ref string errorT)
        {
            SqlConnection lconnect = null;
            if (ok != 1)
                return null;
            List<TVToolsResponseSubMediasIEVW> listeResult = new List<TVToolsResponseSubMediasIEVW>();
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    string sql = "";
                    // Choosing the filter: idME 0 with idSEI 0 returns every row; idSEI 0 filters
                    // on idMEI alone; any other idSEI filters on both. So idME 0 with idSEI 7
                    // selects rows whose idMEI is 0 and whose idSEI is 7.
                    if (idME == 0 && idSEI == 0)
                        sql = "SELECT * FROM BesatLogs;";
                    else
                    if (idSEI == 0)
                        sql = "SELECT * FROM BesatLogs WHERE ((BesatLogs.idMEI)=@idMEI);";
                    else
                        sql = "SELECT * FROM BesatLogs WHERE (((BesatLogs.idMEI)=@idMEI) AND ((BesatLogs.idSEI)=@idSEI));";
                    SqlCommand lSqlCmd = new SqlCommand(sql);
                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.Parameters.Add("@idMEI", SqlDbType.Int).Value = idME;
                    if (idSEI != 0)
                        lSqlCmd.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
                    SqlDataReader thisReader = lSqlCmd.ExecuteReader();
                    while (thisReader.Read())
                    {
                        // Fields are filled by column positions 0 to 4, so the result depends on
                        // the BesatLogs column order; each DBNull column keeps the field's
                        // default.
                        TVToolsResponseSubMediasIEVW cred = new TVToolsResponseSubMediasIEVW();
                        if (!thisReader.IsDBNull(0))
                            cred.compteur = thisReader.GetInt32(0);
                        if (!thisReader.IsDBNull(1))
                            cred.idMediasI = thisReader.GetInt32(1);
                        if (!thisReader.IsDBNull(2))
                            cred.idComputer = thisReader.GetInt32(2);
                        if (!thisReader.IsDBNull(3))
                            cred.startD = thisReader.GetDateTime(3);
                        if (!thisReader.IsDBNull(4))
                            cred.maxCount = thisReader.GetInt32(4);
                        listeResult.Add(cred);
                    }
                    thisReader.Close();
                    thisReader.Dispose();
                    lSqlCmd.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
            return listeResult;
        }



        /// <summary>
        /// Appends one BesatLogs row without checking for duplicates, so repeated calls with the
        /// same arguments add repeated rows.
        /// </summary>
        public void metBesatLogsSQL(int idME, int idSEI, DateTime dt, int mode, ref string errorT)
        {
            SqlConnection lconnect = null;

            if (ok != 1)
                return;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    // dt is stored in the dateDiff column exactly as passed, with no conversion.
                    string sql = "INSERT INTO BesatLogs([idMEI],[idSEI],[dateDiff],[mode]) VALUES (@idME, @idSEI, @maDate, @mode);";
                    SqlCommand lSqlCmd = new SqlCommand(sql);
                    lSqlCmd.Parameters.Add("@idME", SqlDbType.Int).Value = idME;
                    lSqlCmd.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
                    lSqlCmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                    lSqlCmd.Parameters.Add("@mode", SqlDbType.Int).Value = mode;

                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.ExecuteNonQuery();

                    lSqlCmd.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the nbreP and nbreR counts for an idME and idSEI pair, updating the Besat row if
        /// one exists and inserting one otherwise.
        /// </summary>
        public void metBesatInfosSQL(int mode, int idME, int nbreP, int idSEI, int nbreR, ref string errorT)
        {
            SqlConnection lconnect = null;
            if (ok != 1)
                return;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    string sql = "";
                    sql = "SELECT * FROM Besat WHERE (((Besat.idMEI)=@idMEI) AND ((Besat.idSEI)=@idSEI));";

                    SqlCommand lSqlCmd = new SqlCommand(sql);
                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.Parameters.Add("@idMEI", SqlDbType.Int).Value = idME;
                    lSqlCmd.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
                    SqlDataReader thisReader = lSqlCmd.ExecuteReader();
                    // Only the first matching row is considered; if several rows share the pair,
                    // the others keep their old counts.
                    if (thisReader.Read())
                    {
                        // The first column is used as the row key. If it reads as null or 0, no
                        // update happens and errorT gets a fixed message instead.
                        int comp = 0;
                        if (!thisReader.IsDBNull(0))
                            comp = thisReader.GetInt32(0);
                        // The reader must be closed before another command runs on this
                        // connection, because a SqlConnection allows only one open reader at a
                        // time unless multiple active result sets are enabled in the connection
                        // string.
                        thisReader.Close();
                        if (comp != 0)
                        {
                            sql = "UPDATE Besat SET Besat.[nbreP]=@nbreP, Besat.[nbreR]=@nbreR WHERE ((Besat.compteur)=@compteur);";
                            lSqlCmd = new SqlCommand(sql);
                            lSqlCmd.Connection = lconnect;
                            lSqlCmd.Parameters.Add("@nbreP", SqlDbType.Int).Value = nbreP;
                            lSqlCmd.Parameters.Add("@nbreR", SqlDbType.Int).Value = nbreR;
                            lSqlCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = comp;

                            lSqlCmd.ExecuteNonQuery();
                            lSqlCmd.Dispose();
                        }
                        else
                            errorT = "metBesatInfosCE: cannot find compteur!";
                    }
                    else
                    {
                        // Closed on this branch as well, so that the INSERT can use the same
                        // connection.
                        thisReader.Close();
                        sql = "INSERT INTO Besat([idMEI],[idSEI],[nbreP],[nbreR]) VALUES (@idME, @idSEI, @nbreP, @nbreR);";

                        lSqlCmd = new SqlCommand(sql);
                        lSqlCmd.Parameters.Add("@idME", SqlDbType.Int).Value = idME;
                        lSqlCmd.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
                        lSqlCmd.Parameters.Add("@nbreP", SqlDbType.Int).Value = nbreP;
                        lSqlCmd.Parameters.Add("@nbreR", SqlDbType.Int).Value = nbreR;

                        lSqlCmd.Connection = lconnect;
                        lSqlCmd.ExecuteNonQuery();

                        lSqlCmd.Dispose();
                    }
                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
        }
        /// <summary>
        /// Reads nbreP and nbreR for the pair into the ref arguments. Returns true when a row
        /// exists, and false when none does, when the guard fails, or on an error.
        /// </summary>
        public bool chercheBesatInfosSQL(int mode, int idME, ref int nbreP, int idSEI, ref int nbreR, ref string errorT)
        {
            SqlConnection lconnect = null;
            if (ok != 1)
                return false;
            bool found = false;
            try
            {
                lconnect = new SqlConnection(myConnectionString);
                if (lconnect != null)
                {
                    lconnect.Open();
                    string sql = "";
                    sql = "SELECT * FROM Besat WHERE (((Besat.idMEI)=@idMEI) AND ((Besat.idSEI)=@idSEI));";

                    SqlCommand lSqlCmd = new SqlCommand(sql);
                    lSqlCmd.Connection = lconnect;
                    lSqlCmd.Parameters.Add("@idMEI", SqlDbType.Int).Value = idME;
                    lSqlCmd.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
                    SqlDataReader thisReader = lSqlCmd.ExecuteReader();
                    if (thisReader.Read())
                    {
                        found = true;
                        // Values go through ToString and int.Parse. A DBNull column becomes an
                        // empty string, the parse throws, and the empty catch swallows it, so that
                        // ref argument keeps whatever the caller passed in while found is still
                        // true. For example, nbreP stored as 12 and nbreR null gives nbreP 12 and
                        // leaves nbreR unchanged.
                        string text = thisReader["nbreP"].ToString();
                        try{ nbreP = int.Parse(text); } catch{}
                        text = thisReader["nbreR"].ToString();
                        try{ nbreR = int.Parse(text); } catch{}
                    }
                    thisReader.Close();
                    thisReader.Dispose();
                    lSqlCmd.Dispose();
                }
            }
            // On attrape les exceptions s'il y en a
            catch (System.Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (lconnect != null)
                {
                    if (lconnect.State == ConnectionState.Open)
                        lconnect.Close();
                    lconnect.Dispose();
                }
            }
            return found;
        }




    }
}
