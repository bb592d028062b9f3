/*
 * Reads and writes licence-server rows, schedule levels and schedule groups in SQL Server, with
 * each public method opening its own SqlConnection, running parameterised commands and closing it
 * in a finally block. Lookups connect through myConnectionStringRead, and the methods that change
 * data connect through myConnectionString. On failure a method stores the message in the shared
 * error field, logs it through AjouteDebugSQL and returns 0, null or the list built so far;
 * ScheduleLevelsDelete1SQL has no handler of its own and relies on its caller's. The delete code
 * treats rows whose level equals a row's compteur as its children, and walks that tree to remove
 * levels and their schedules. Updates made for a nonzero user id also write a logs row of type
 * ltUpdateScheduleLevel on the same connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Identity.Client;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        //*******************************
        public int SLicenseAddProfileSQL(string company, string key1)
        {
            // Inserts one Serveurs row holding company and key1 and returns its identity value, or
            // 0 if opening, inserting or reading the identity fails. Null strings are stored as
            // empty strings rather than DBNull.
            SqlConnection myConnection = null;
            int rVal = 0;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString = "INSERT INTO Serveurs([Company],[key1]) VALUES (";
                    queryString += "@company,";
                    queryString += "@key1);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    // A size of -1 maps the parameter to nvarchar(max), so values of any length
                    // are sent whole.
                    myCmd.Parameters.Add("@company", SqlDbType.NVarChar,-1).Value = company ?? "";
                    myCmd.Parameters.Add("@key1", SqlDbType.NVarChar, -1).Value = key1 ?? "";
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();

                    // @@Identity is read on the same open connection right after the insert, so it
                    // returns the identity that this session last generated. The command object is
                    // reused and still carries its two parameters, which this query ignores.
                    queryString = "Select @@Identity";
                    myCmd.CommandText = queryString;
                    rVal = Convert.ToInt32(myCmd.ExecuteScalar());
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed here. The message overwrites any earlier one in the
                // shared error field, and rVal stays 0, so callers see 0 as the failure result.
                error = ex.Message;
                AjouteDebugSQL("SLicenseAddProfileCE error=" + error);
            }
            finally
            {
                // Runs on success and failure alike: the connection is closed only if it is open,
                // and it is disposed in every case, including when Open itself threw.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            return rVal;
        }

        /// <summary>
        /// Deletes the Serveurs row whose compteur equals id. An id with no row deletes nothing and
        /// raises no error. The method returns nothing, so a failure shows only through the error
        /// field and the debug log.
        /// </summary>
        public void SLicenseDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString = "DELETE FROM Serveurs WHERE (((Serveurs.compteur)=@id));";

                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCmd.ExecuteNonQuery();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("SLicenseDeleteCE error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        //*******************************
        public List<ScheduleLevels> getScheduleLevelsListSQL(int company_ID, TVTUser user, int id = 0, int mode = 0, string textToSearch = "")
        {
            // Returns the company's schedule levels: all of them ordered by compteur when id is 0,
            // otherwise the rows that match id by level (modes 1 and 2) or by compteur (any other
            // mode). The rows are then filtered against the user's headLevel. A plain listing that
            // ends up empty creates and returns a Master Level row.
            List<ScheduleLevels> rVal = new List<ScheduleLevels>();
            SqlConnection myConnection = null;
            try
            {
                // The lookup uses the read connection string. The seeding branch below switches to
                // the write string.
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    SqlCommand myCmd;
                    // An id of 0 selects every level of the company whatever mode is given.
                    if (id == 0)
                    {
                        string queryString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=@company_ID)) ORDER BY ScheduleLevels.compteur;";
                        myCmd = new SqlCommand(queryString);
                        myCmd.Connection = myConnection;
                        myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    }
                    else
                    {
                        switch (mode)
                        {
                            // Modes 1 and 2 run the same filter, level equal to id, and differ
                            // only in the parameter name. With id 7, both return the rows whose
                            // level column is 7.
                            case 1:
                                {
                                    string queryString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=@company_ID) AND ((ScheduleLevels.level)=@id));";
                                    myCmd = new SqlCommand(queryString);
                                    myCmd.Connection = myConnection;
                                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                                    break;
                                }
                            case 2:
                                {
                                    string queryString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=@company_ID) AND ((ScheduleLevels.level)=@level));";
                                    myCmd = new SqlCommand(queryString);
                                    myCmd.Connection = myConnection;
                                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                                    myCmd.Parameters.Add("@level", SqlDbType.Int).Value = id;
                                    break;
                                }
                            default:
                                {
                                    // Any other mode, including the default 0, matches id against
                                    // compteur. It returns the row with that key only if the row
                                    // belongs to company_ID.
                                    string queryString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=@company_ID) AND ((ScheduleLevels.compteur)=@compteur));";
                                    myCmd = new SqlCommand(queryString);
                                    myCmd.Connection = myConnection;
                                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                                    myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = id;
                                    break;
                                }
                        }
                    }
                    // Fields are read by ordinal, so this mapping depends on the column order
                    // SELECT * returns: compteur, level, name, description, company_ID, paramSL,
                    // paramSL1, masterLevel, FlagsWA. Reordering or inserting table columns would
                    // shift every assignment below. A NULL column leaves the field at the value
                    // new ScheduleLevels() gave it.
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        var traf = new ScheduleLevels();
                        if (!myReader.IsDBNull(0))
                            traf.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            traf.level = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            traf.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3))
                            traf.description = myReader.GetString(3);
                        if (!myReader.IsDBNull(4))
                            traf.company_ID = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5))
                            traf.paramSL = myReader.GetString(5);
                        if (!myReader.IsDBNull(6))
                            traf.paramSL1 = myReader.GetString(6);
                        if (!myReader.IsDBNull(7))
                            traf.masterLevel = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8))
                            traf.FlagsWA = myReader.GetInt32(8);
                        // A row is dropped only when all four conditions hold: it is not level 0,
                        // a user is given, that user's headLevel is nonzero, and the row's
                        // masterLevel differs from it. For a user with headLevel 5, a row with
                        // level 3 and masterLevel 2 is dropped, one with masterLevel 5 is kept,
                        // and a level-0 row is always kept.
                        bool addIt = true;
                        if (traf.level != 0 && user != null && user.headLevel != 0 && traf.masterLevel != user.headLevel)
                        {
                            addIt = false;
                        }
                        if (addIt)
                        {
                            rVal.Add(traf);
                        }
                    }
                    // The reader and command are released before any seeding, so the connection
                    // they used can be closed and replaced.
                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();
                    // The count is taken after the headLevel filter. A listing whose rows were all
                    // filtered out for this user therefore also reaches the seeding branch when id
                    // and mode are 0.
                    if (rVal.Count == 0)
                    {
                        // Only the plain company listing seeds a row. A lookup by id, or one with
                        // a nonzero mode, that finds nothing returns an empty list.
                        if (id == 0 && mode == 0)
                        {
                            // The read connection is closed and replaced by one on the write
                            // connection string. Because the variable is reassigned, the finally
                            // block disposes the new connection rather than the old one.
                            if (myConnection.State == ConnectionState.Open)
                            {
                                myConnection.Close();
                            }
                            myConnection.Dispose();
                            myConnection = null;
                            myConnection = new SqlConnection(myConnectionString);
                            if (myConnection != null)
                            {
                                myConnection.Open();
                                // Seeds the company's root level named "Master Level" with level
                                // 0. Only name, level and company_ID are supplied, so the other
                                // columns take whatever the table gives them.
                                string queryString = "INSERT INTO ScheduleLevels([name],[level],[company_ID]) VALUES (@name,@level,@company_ID);";
                                myCmd = new SqlCommand(queryString);
                                myCmd.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = "Master Level";
                                myCmd.Parameters.Add("@level", SqlDbType.Int).Value = 0;
                                myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                                myCmd.Connection = myConnection;
                                myCmd.ExecuteNonQuery();

                                queryString = "Select @@Identity";
                                myCmd.CommandText = queryString;

                                // The returned object mirrors the inserted row, using the identity
                                // fetched on the same connection. masterLevel, paramSL, paramSL1
                                // and FlagsWA keep their ScheduleLevels defaults and are not read
                                // back from the table.
                                var sl = new ScheduleLevels();
                                sl.compteur = Convert.ToInt32(myCmd.ExecuteScalar());
                                sl.level = 0; // master level
                                sl.name = "Master Level";
                                sl.description = "";
                                sl.company_ID = company_ID;
                                rVal.Add(sl);
                                myCmd.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure at any stage, seeding included, returns the rows collected before it,
                // which may be only part of the list.
                error = ex.Message;
                AjouteDebugSQL("getScheduleLevelsListCE error=" + error);
            }
            finally
            {
                // Disposes whichever connection is current at this point, either the read
                // connection or its write replacement.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            return rVal;
        }

        /// <summary>
        /// Sets the name of the level whose compteur is id. The match is on compteur alone and no
        /// log entry is written. The name parameter is declared as nvarchar(50), whereas the
        /// four-argument overload declares 255.
        /// </summary>
        public void ScheduleLevelsRenameSQL(int id, string name)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString =
                        "UPDATE ScheduleLevels SET ScheduleLevels.[name]=@name WHERE ((ScheduleLevels.compteur)=@compteur);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name ?? "";
                    myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = id;
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsRenameCE error=" + error);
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
        /// Performs the same rename as the two-argument overload with a 255-character parameter,
        /// and also writes a log entry when the user's Compteur is nonzero.
        /// </summary>
        public void ScheduleLevelsRenameSQL(int company_ID, TVTUser user, int id, string name)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString =
                        "UPDATE ScheduleLevels SET ScheduleLevels.[name]=@name WHERE ((ScheduleLevels.compteur)=@compteur);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = name ?? "";
                    myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = id;
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();
                    myCmd.Dispose();

                    // The update has already run at this point. If reading user.Compteur or
                    // inserting the log fails, the rename stays in place and the failure shows
                    // only in the error field and the debug log.
                    if (user.Compteur != 0)
                    {
                        // The log row records the level's compteur as idElt, the acting user, the
                        // current local time, and "rename " followed by the new name; a null name
                        // gives just "rename ".
                        logs log = new logs();
                        log.dt = DateTime.Now;
                        log.idElt = id;
                        log.idUser = user.Compteur;
                        log.type = (int)LogType.ltUpdateScheduleLevel;
                        log.Param1 = "rename " + name;
                        // logsInsertSQL receives the connection that is still open, so the log
                        // insert runs in the same session as the update.
                        logsInsertSQL(myConnection, log);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsRenameSQL error=" + error);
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
        /// Overwrites name, description, paramSL, paramSL1, masterLevel and FlagsWA of the row
        /// whose compteur is sl.compteur. The level column is changed only through
        /// ScheduleLevelsUpdateLevelSQL.
        /// </summary>
        public void ScheduleLevelsUpdateSQL(ScheduleLevels sl, int idUser)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString =
                                    "UPDATE ScheduleLevels SET ScheduleLevels.[name]=@name,ScheduleLevels.[description]=@description,ScheduleLevels.[paramSL]=@paramSL,ScheduleLevels.[paramSL1]=@paramSL1,ScheduleLevels.[masterLevel]=@masterLevel,ScheduleLevels.[FlagsWA]=@FlagsWA WHERE ((ScheduleLevels.compteur)=@compteur);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = sl.compteur;
                    myCmd.Parameters.Add("@masterLevel", SqlDbType.Int).Value = sl.masterLevel;
                    myCmd.Parameters.Add("@FlagsWA", SqlDbType.Int).Value = sl.FlagsWA;
                    myCmd.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = sl.name ?? "";
                    // A non-empty description is passed through valideLongueur with 255, the same
                    // size as its parameter. The returned value is written back into
                    // sl.description before it is sent.
                    if (sl.description != null && sl.description != "")
                    {
                        sl.description = valideLongueur(sl.description, 255);
                    }
                    // Null text fields are written as empty strings, so reading the row back
                    // yields "" rather than leaving the field unset.
                    myCmd.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = sl.description ?? "";
                    myCmd.Parameters.Add("@paramSL", SqlDbType.NVarChar, -1).Value = sl.paramSL ?? "";
                    myCmd.Parameters.Add("@paramSL1", SqlDbType.NVarChar, -1).Value = sl.paramSL1 ?? "";
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();
                    myCmd.Dispose();

                    // A log entry is written only after the update has succeeded and only for a
                    // nonzero idUser. Its text is "update " followed by the name.
                    if (idUser != 0)
                    {
                        logs log = new logs();
                        log.dt = DateTime.Now;
                        log.idElt = sl.compteur;
                        log.idUser = idUser;
                        log.type = (int)LogType.ltUpdateScheduleLevel;
                        log.Param1 = "update " + sl.name;
                        logsInsertSQL(myConnection, log);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsUpdateCE error=" + error);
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
        /// Changes only the level and masterLevel columns of row sl.compteur. Of the other fields
        /// of sl, only name is used, and only in the log text.
        /// </summary>
        public void ScheduleLevelsUpdateLevelSQL(ScheduleLevels sl, int idUser)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString =
                        "UPDATE ScheduleLevels SET ScheduleLevels.[level]=@level,ScheduleLevels.[masterLevel]=@masterLevel WHERE ((ScheduleLevels.compteur)=@compteur);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Parameters.Add("@level", SqlDbType.Int).Value = sl.level;
                    myCmd.Parameters.Add("@masterLevel", SqlDbType.Int).Value = sl.masterLevel;
                    myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = sl.compteur;
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();
                    myCmd.Dispose();

                    // Follows the same logging rule as ScheduleLevelsUpdateSQL, with the text
                    // "updateLevel " followed by sl.name.
                    if (idUser != 0)
                    {
                        logs log = new logs();
                        log.dt = DateTime.Now;
                        log.idElt = sl.compteur;
                        log.idUser = idUser;
                        log.type = (int)LogType.ltUpdateScheduleLevel;
                        log.Param1 = "updateLevel " + sl.name;
                        logsInsertSQL(myConnection, log);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsUpdateLevelSQL error=" + error);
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
        /// Deletes level id and everything below it, on a connection the caller has already opened.
        /// It first deletes each row whose level equals id, recursively, then each schedule whose
        /// SLevel equals id through detruitScheduleSQL, and finally the row itself. There is no try
        /// block, so exceptions reach the caller, and no transaction, so work done before a failure
        /// is not undone.
        /// </summary>
        public void ScheduleLevelsDelete1SQL(ref SqlConnection myConnection, int id)
        {
            string queryString;
            SqlCommand myCmd;
            // Child ids are collected and the reader is closed before recursing. The recursive
            // calls open their own readers on this same connection, and SqlClient allows only one
            // open reader per connection unless multiple active result sets are enabled.
            List<int> lst = new List<int>();
            queryString = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.level)=@id);";
            myCmd = new SqlCommand(queryString);
            myCmd.Connection = myConnection;
            myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
            SqlDataReader myReader = myCmd.ExecuteReader();
            while (myReader.Read())
            {
                int val = 0;
                // Rows whose column 0 is NULL or 0 are skipped. This matters because a call with
                // id 0 would select every level-0 row of every company, since this query has no
                // company filter.
                if (!myReader.IsDBNull(0))
                    val = myReader.GetInt32(0);
                if (val != 0)
                {
                    lst.Add(val);
                }
            }

            myReader.Close();
            myReader.Dispose();
            myCmd.Dispose();

            // The recursion is depth-first. For a chain 10 → 11 → 12, deleting 10 recurses into 11
            // and then into 12, so 12 and its schedules are removed before 11, and 11 before 10.
            for (int i = 0; i < lst.Count; i++)
            {
                ScheduleLevelsDelete1SQL(ref myConnection, lst[i]);
            }

            lst = new List<int>();
            // Schedules are gathered only after the sub-levels are gone. Their ids are buffered
            // the same way, so detruitScheduleSQL can run its own commands on this connection.
            queryString = "SELECT * FROM Schedules WHERE ((Schedules.SLevel)=@id);";
            myCmd = new SqlCommand(queryString);
            myCmd.Connection = myConnection;
            myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myReader = myCmd.ExecuteReader();
            while (myReader.Read())
            {
                int val = 0;
                if (!myReader.IsDBNull(0))
                    val = myReader.GetInt32(0);
                if (val != 0)
                {
                    lst.Add(val);
                }
            }

            myReader.Close();
            myReader.Dispose();
            myCmd.Dispose();
            for (int i = 0; i < lst.Count; i++)
            {
                detruitScheduleSQL(ref myConnection, lst[i], 0, 0);
            }

            // The row itself is deleted last, after its sub-levels and schedules.
            queryString = "DELETE FROM ScheduleLevels WHERE (((ScheduleLevels.compteur)=@compteur));";
            myCmd = new SqlCommand(queryString);
            myCmd.Parameters.Add("@compteur", SqlDbType.Int).Value = id;
            myCmd.Connection = myConnection;
            myCmd.ExecuteNonQuery();
            myCmd.Dispose();
        }

        /// <summary>
        /// Opens a write connection and runs the recursive delete on it. Any failure becomes the
        /// usual error field value and debug log entry, and whatever was deleted before the failure
        /// stays deleted.
        /// </summary>
        public void ScheduleLevelsDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    ScheduleLevelsDelete1SQL(ref myConnection, id);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsDeleteCE error=" + error);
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
        /// Removes every schedule whose SLevel equals id through detruitScheduleSQL, passing except
        /// on to each call. The level row itself is left untouched.
        /// </summary>
        public void deleteAllSchedulesForLevelSQL(int id, int except)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The ids are buffered and the reader is closed before deleting, for the same
                    // single-reader reason as in ScheduleLevelsDelete1SQL.
                    List<int> lst = new List<int>();
                    string queryString = "SELECT * FROM Schedules WHERE ((Schedules.SLevel)=@id);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        int val = 0;
                        if (!myReader.IsDBNull(0))
                            val = myReader.GetInt32(0);
                        if (val != 0)
                        {
                            lst.Add(val);
                        }
                    }

                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();

                    for (int i = 0; i < lst.Count; i++)
                    {
                        detruitScheduleSQL(ref myConnection, lst[i], 0, except);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("deleteAllSchedulesForLevelSQL error=" + error);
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
        /// Differs from deleteAllSchedulesForLevelSQL in how except is used. Here the schedule
        /// whose id equals except is left out of the list, and each detruitScheduleSQL call
        /// receives 0 instead. With schedules 4, 5 and 6 at the level and except 5, only 4 and 6
        /// are deleted.
        /// </summary>
        public void deleteAllSchedulesForLevel2SQL(int id, int except)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    List<int> lst = new List<int>();
                    string queryString = "SELECT * FROM Schedules WHERE ((Schedules.SLevel)=@id);";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        int val = 0;
                        if (!myReader.IsDBNull(0))
                            val = myReader.GetInt32(0);
                        // An except of 0 excludes nothing beyond the zero ids, which are already
                        // skipped.
                        if (val != 0 && val != except)
                        {
                            lst.Add(val);
                        }
                    }

                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();

                    for (int i = 0; i < lst.Count; i++)
                    {
                        detruitScheduleSQL(ref myConnection, lst[i], 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("deleteAllSchedulesForLevelSQL error=" + error);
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
        /// Inserts a child level. master is stored in the level column, which the delete code
        /// treats as the parent's compteur, and masterLevel in masterLevel. Returns the new row's
        /// identity, or 0 if any step fails.
        /// </summary>
        public int ScheduleLevelsAddSubLevelSQL(int company_ID, int master, string name, string paramSL, int masterLevel)
        {
            int rVal = 0;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString =
                        "INSERT INTO ScheduleLevels([name],[level],[masterLevel],[paramSL],[company_ID]) VALUES (@name,@master,@masterLevel,@paramSL,@company_ID);";
                    if (name == null)
                    {
                        name = "";
                    }

                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = name ?? "";
                    myCmd.Parameters.Add("@master", SqlDbType.Int).Value = master;
                    myCmd.Parameters.Add("@masterLevel", SqlDbType.Int).Value = masterLevel;
                    myCmd.Parameters.Add("@paramSL", SqlDbType.NVarChar, -1).Value = paramSL ?? "";
                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    myCmd.Connection = myConnection;
                    myCmd.ExecuteNonQuery();

                    // The identity is fetched on the same connection directly after the insert, as
                    // in SLicenseAddProfileSQL.
                    queryString = "Select @@Identity";
                    myCmd.CommandText = queryString;
                    rVal = Convert.ToInt32(myCmd.ExecuteScalar());
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("ScheduleLevelsAddSubLevelCE error=" + error);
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
            return rVal;
        }

        /// <summary>
        /// Returns the ScheduleGroups row whose compteur is ID, or null if there is none or the
        /// query fails. Only the first row read is mapped.
        /// </summary>
        public ScheduleGroups getScheduleGroupsSQL(int ID)
        {
            ScheduleGroups rVal = null;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=@ID)) ORDER BY ScheduleGroups.name;";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = ID;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    // Columns are mapped by ordinal in the order compteur, level, name,
                    // company_ID, dirType, _duration, title, description, paramSEI, condSEI,
                    // lastModified. The two group readers below assume the same order.
                    if (myReader.Read())
                    {
                        rVal = new ScheduleGroups();
                        if (!myReader.IsDBNull(0))
                            rVal.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            rVal.level = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            rVal.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3))
                            rVal.company_ID = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4))
                            rVal.dirType = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5))
                            rVal._duration = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6))
                            rVal.title = myReader.GetString(6);
                        if (!myReader.IsDBNull(7))
                            rVal.description = myReader.GetString(7);
                        if (!myReader.IsDBNull(8))
                            rVal.paramSEI = myReader.GetString(8);
                        if (!myReader.IsDBNull(9))
                            rVal.condSEI = myReader.GetString(9);
                        if (!myReader.IsDBNull(10))
                            rVal.lastModified = myReader.GetDateTime(10);

                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getScheduleGroupsCE error=" + error);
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
            return rVal;
        }

        /// <summary>
        /// Returns the compteur of a level-0 group belonging to the company, or 0 if none exists or
        /// the query fails, and the caller cannot tell these cases apart. The query has no ORDER
        /// BY, so if there are several level-0 groups, the one returned is whichever SQL Server
        /// yields first.
        /// </summary>
        public int getRootGroupIDSQL(int company_ID)
        {
            int rVal = 0;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=@company_ID) AND ((ScheduleGroups.level)=0) );";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    // The loop reads one row and breaks, so it acts as an if. A NULL key leaves
                    // rVal at 0.
                    while (myReader.Read())
                    {
                        if (!myReader.IsDBNull(0))
                            rVal = myReader.GetInt32(0);
                        break;
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Here the stored error text carries the method name as a prefix, whereas the
                // other methods store the bare message.
                error = "getRootGroupIDSQL error=" + ex.Message;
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
            return rVal;
        }

        /// <summary>
        /// Returns the group with compteur id only if it belongs to company_ID, and null otherwise.
        /// This company filter is what separates it from getScheduleGroupsSQL.
        /// </summary>
        public ScheduleGroups getScheduleGroupsFromIdSQL(int company_ID, int id)
        {
            SqlConnection myConnection = null;
            ScheduleGroups sg = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {

                    myConnection.Open();
                    string queryString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=@company_ID) AND ((ScheduleGroups.compteur)=@id) );";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        sg = new ScheduleGroups();
                        if (!myReader.IsDBNull(0))
                            sg.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            sg.level = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            sg.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3))
                            sg.company_ID = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4))
                            sg.dirType = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5))
                            sg._duration = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6))
                            sg.title = myReader.GetString(6);
                        if (!myReader.IsDBNull(7))
                            sg.description = myReader.GetString(7);
                        if (!myReader.IsDBNull(8))
                            sg.paramSEI = myReader.GetString(8);
                        if (!myReader.IsDBNull(9))
                            sg.condSEI = myReader.GetString(9);
                        // Both exits break after the first row. A NULL lastModified just stops
                        // before that assignment and leaves the default from new ScheduleGroups(),
                        // so the group is still returned.
                        if (myReader.IsDBNull(10))
                            break;
                        sg.lastModified = myReader.GetDateTime(10);
                        break;
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getScheduleGroupsFromIdSQL error=" + error);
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
            return sg;
        }

        /// <summary>
        /// Lists every group of the company whose level equals id, ordered by name. Returns an
        /// empty list if none match, and the groups read so far if the query fails partway.
        /// </summary>
        public List<ScheduleGroups> getScheduleGroupsFromLevelSQL(int company_ID, int id)
        {
            List<ScheduleGroups> rVal = new List<ScheduleGroups>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string queryString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=@company_ID) AND ((ScheduleGroups.level)=@id) ) ORDER BY ScheduleGroups.name;";
                    SqlCommand myCmd = new SqlCommand(queryString);
                    myCmd.Connection = myConnection;
                    myCmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
                    myCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader = myCmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        var traf = new ScheduleGroups();
                        if (!myReader.IsDBNull(0))
                            traf.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            traf.level = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            traf.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3))
                            traf.company_ID = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4))
                            traf.dirType = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5))
                            traf._duration = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6))
                            traf.title = myReader.GetString(6);
                        if (!myReader.IsDBNull(7))
                            traf.description = myReader.GetString(7);
                        if (!myReader.IsDBNull(8))
                            traf.paramSEI = myReader.GetString(8);
                        if (!myReader.IsDBNull(9))
                            traf.condSEI = myReader.GetString(9);
                        if (!myReader.IsDBNull(10))
                            traf.lastModified = myReader.GetDateTime(10);
                        // Every matching row is added. Unlike getScheduleLevelsListSQL, there is
                        // no user filter and no root row is seeded.
                        rVal.Add(traf);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getScheduleGroupsFromLevelSQL error=" + error);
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
            return rVal;
        }
    }

    /// <summary>
    /// Declares only the value used for schedule-level log entries. It is cast to int before being
    /// stored, so logs.type carries the number 7.
    /// </summary>
    public enum LogType
    {
        ltUpdateScheduleLevel = 7
    }
}
