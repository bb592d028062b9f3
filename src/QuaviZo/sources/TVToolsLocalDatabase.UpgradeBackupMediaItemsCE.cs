/*
 * Maintains the local database through two parallel sets of methods: one for SQL Server Compact
 * (the CE methods) and one for SQL Server (the SQL methods). The CE set writes masterLevel values,
 * upgrades the schema when the stored version is below 110, and rotates dated backup copies of the
 * database file. The SQL set writes encoded and masterLevel values, maps a MediaItems row to an
 * object by column position, and finds a media item by name inside one level and type. Each public
 * method opens its own connection and closes it in a finally block, except the ref overload of
 * updateDatabaseDefinitionCE, which works on a connection its caller has already opened. Failures
 * are caught and logged; most methods also copy the message into the shared error field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Sets masterLevel on the one ScheduleLevels row whose compteur matches, through a
        /// connection it opens and closes itself. The level is written quoted inside the statement,
        /// so compteur 12 and level 3 give "UPDATE ScheduleLevels SET
        /// ScheduleLevels.[masterLevel]='3' WHERE ((ScheduleLevels.[compteur])=12);". A compteur
        /// that matches no row changes nothing and raises no error.
        /// </summary>
        public void updateSLLEltCE( int compteur, int level)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE ScheduleLevels";
                    req = req + " SET ScheduleLevels.[masterLevel]='" + level.ToString() + "'";
                    req = req + " WHERE ((ScheduleLevels.[compteur])=" + compteur.ToString() + ");";

                    SqlCeCommand cmd0 = new SqlCeCommand(req);

                    cmd0.Connection = myConnection;
                    cmd0.ExecuteNonQuery();
                    cmd0.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Exceptions never leave the method; the caller can only learn of a failure from
                // the log or from error.
                if (ex.Message != null)
                {
                    TVT.AjouteDebug("updateSLLEltCE1 error:" + ex.Message);
                }
                // error is written only on failure and is never cleared here, so after a
                // successful call it still holds whatever an earlier call left in it.
                error = ex.Message;
            }
            finally
            {
                // Runs whether or not Open or the update threw. Close is attempted only on an open
                // connection, and Dispose follows in every case.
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
        /// Same contract as updateSLLEltCE, but it writes masterLevel on the MediaItems row with
        /// the given compteur. The column it writes is added by the upgrade further down.
        /// </summary>
        public void updateMILEltCE( int compteur, int level)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE MediaItems";
                    req = req + " SET MediaItems.[masterLevel]='" + level.ToString() + "'";
                    req = req + " WHERE ((MediaItems.[compteur])=" + compteur.ToString() + ");";

                    SqlCeCommand cmd0 = new SqlCeCommand(req);

                    cmd0.Connection = myConnection;
                    cmd0.ExecuteNonQuery();
                    cmd0.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != null)
                {
                    TVT.AjouteDebug("updateMILEltCE1 error:" + ex.Message);
                }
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
        /// Wrapper around the schema upgrade that owns the connection. It clears error first, so
        /// the returned value is null when the upgrade succeeded and is the exception message when
        /// any step failed.
        /// </summary>
        public string updateDatabaseDefinitionCE()
        {
            error = null;
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    // The ref overload uses this already open connection and lets its exceptions
                    // propagate, so they are caught and recorded just below.
                    updateDatabaseDefinitionCE(ref myConnection);
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != null)
                {
                    TVT.AjouteDebug("updateDatabaseDefinitionCE error:" + ex.Message);
                }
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
            return error;
        }

        /// <summary>
        /// Upgrades the schema on a connection the caller must already have opened. It reads the
        /// first databaseVersion row and, if the stored version is below newVersion or the table is
        /// empty, runs every create step and then stamps the new version. It has no try block: any
        /// failing step throws out to the caller and leaves the stored version unchanged.
        /// </summary>
        public void updateDatabaseDefinitionCE(ref SqlCeConnection myConnection)
        {
            string req = "SELECT * FROM databaseVersion;";

            SqlCeCommand cmd = new SqlCeCommand(req);

            cmd.Connection = myConnection;

            // Target version. The whole upgrade block runs for any database that stores a lower
            // number, so a stored 105 is upgraded and stamped 110, while a stored 110 or higher
            // skips everything.
            int newVersion = 110;
            int version = 0;
            int flag = 0;

            SqlCeDataReader myReader = cmd.ExecuteReader();
            if (myReader.Read())
            {
                string s = myReader["version"].ToString();
                // Ordinal 1 of SELECT * is read as the version. A null value leaves version at 0,
                // which is below 110, so the upgrade runs.
                if (!myReader.IsDBNull(1))
                {
                    version = myReader.GetInt32(1);
                }
                if (version < newVersion)
                {
                    flag = 1;
                }
            }
            else
            {  // rien, il faut créer la tables
                // An empty table gets a row holding the current version, still 0 here. This row is
                // needed because the final UPDATE at the end of the block changes existing rows
                // only and would otherwise record nothing.
                req = "INSERT INTO databaseVersion([version]) VALUES (";
                req = req + "'" + version.ToString() + "');";
                cmd = new SqlCeCommand(req);
                cmd.Connection = myConnection;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                flag = 1;
            }
            if (flag == 1)
            {
                // Before any schema change, every row of mainOptions, and then of usersOptions,
                // gets an empty bufMemo1. The value is passed as a parameter bound to the ?
                // placeholder.
                req = "UPDATE mainOptions SET mainOptions.[bufMemo1]=?;";
                cmd = new SqlCeCommand(req);
                cmd.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                cmd.Connection = myConnection;
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                req = "UPDATE usersOptions SET usersOptions.[bufMemo1]=?;";
                cmd = new SqlCeCommand(req);
                cmd.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                cmd.Connection = myConnection;
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                // Schema steps follow. Each createTableCE, which names compteur as the key column,
                // comes before the createFieldCE calls that add columns to that table, so keep
                // this pairing when adding new entries.
                createFieldCE(ref myConnection, "users", "flag", "INT");
                createTableCE(ref myConnection, "userProfiles", "compteur");
                createFieldCE(ref myConnection, "userProfiles", "profile", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "userProfiles", "profileName", "NVARCHAR(255)");
                createTableCE(ref myConnection, "Serveurs", "compteur");
                createFieldCE(ref myConnection, "Serveurs", "Company", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Serveurs", "key1", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Serveurs", "key2", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Serveurs", "URL", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Serveurs", "Last Connexion", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Serveurs", "Problem", "INT");
                createFieldCE(ref myConnection, "Companies", "key1", "INT");

                createFieldCE(ref myConnection, "users", "startingLevelTemplates1", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "users", "Admin", "INT");
                createFieldCE(ref myConnection, "users", "referencedUser", "INT");
                createFieldCE(ref myConnection, "users", "startingLevelDatabase", "INT");
                createFieldCE(ref myConnection, "users", "startingLevelTemplates1b", "INT");
                createTableCE(ref myConnection, "Applications", "compteur");
                createFieldCE(ref myConnection, "Applications", "company_ID", "INT");
                createFieldCE(ref myConnection, "Applications", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Applications", "Bdds", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Applications", "Level", "INT");
                createFieldCE(ref myConnection, "Applications", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Applications", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Applications", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Applications", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Applications", "Param5", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Applications", "dirType", "INT");

                createTableCE(ref myConnection, "ApplicationItems", "compteur");
                createFieldCE(ref myConnection, "ApplicationItems", "dashboard", "INT");
                createFieldCE(ref myConnection, "ApplicationItems", "type1", "INT");
                createFieldCE(ref myConnection, "ApplicationItems", "mid", "INT");
                createFieldCE(ref myConnection, "ApplicationItems", "order1", "INT");
                createFieldCE(ref myConnection, "ApplicationItems", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "ApplicationItems", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "ApplicationItems", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "ApplicationItems", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "ApplicationItems", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "ApplicationItems", "Param5", "NVARCHAR(4000)");
                createTableCE(ref myConnection, "MMessages", "compteur");
                createFieldCE(ref myConnection, "MMessages", "company_ID", "INT");
                createFieldCE(ref myConnection, "MMessages", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "MMessages", "Bdds", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "MMessages", "Level", "INT");
                createFieldCE(ref myConnection, "MMessages", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessages", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessages", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessages", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessages", "Param5", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessages", "dirType", "INT");

                createTableCE(ref myConnection, "MMessageItems", "compteur");
                createFieldCE(ref myConnection, "MMessageItems", "dashboard", "INT");
                createFieldCE(ref myConnection, "MMessageItems", "type1", "INT");
                createFieldCE(ref myConnection, "MMessageItems", "mid", "INT");
                createFieldCE(ref myConnection, "MMessageItems", "order1", "INT");
                createFieldCE(ref myConnection, "MMessageItems", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "MMessageItems", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessageItems", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessageItems", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessageItems", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessageItems", "Param5", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "MMessageItems", "dt", "DATETIME");
                createFieldCE(ref myConnection, "users", "dashboardNum", "INT");
                createTableCE(ref myConnection, "Languages", "compteur");
                createFieldCE(ref myConnection, "Languages", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Languages", "extension", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Languages", "Default", "INT");
                createFieldCE(ref myConnection, "Languages", "filename", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Languages", "order1", "INT");
                createFieldCE(ref myConnection, "users", "startingLevelDashboard", "INT");
                createFieldCE(ref myConnection, "users", "startingLevelCommands", "INT");
                createFieldCE(ref myConnection, "users", "startingLevelMD", "INT");
                createTableCE(ref myConnection, "scheduledJobs", "compteur");
                createFieldCE(ref myConnection, "scheduledJobs", "company_ID", "INT");
                createFieldCE(ref myConnection, "scheduledJobs", "level", "INT");
                createFieldCE(ref myConnection, "scheduledJobs", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "scheduledJobs", "type", "INT");
                createFieldCE(ref myConnection, "scheduledJobs", "recurType", "INT");
                createFieldCE(ref myConnection, "scheduledJobs", "recurInterval", "INT");
                createFieldCE(ref myConnection, "scheduledJobs", "beginDate", "DATETIME");
                createFieldCE(ref myConnection, "scheduledJobs", "endDate", "DATETIME");
                createFieldCE(ref myConnection, "scheduledJobs", "jobDate", "DATETIME");
                createFieldCE(ref myConnection, "scheduledJobs", "lastExecuted", "DATETIME");
                createFieldCE(ref myConnection, "scheduledJobs", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "scheduledJobs", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "scheduledJobs", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "scheduledJobs", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "scheduledJobs", "Param5", "NVARCHAR(4000)");
                // Adds the encoded column that updateMediaItemsEncodedSQL writes and
                // getMediaItemSQL reads at ordinal 20.
                createFieldCE(ref myConnection, "MediaItems", "encoded", "INT");
                createFieldCE(ref myConnection, "jobs", "user", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "users", "startingLevelMessage", "INT");
                createFieldCE(ref myConnection, "users", "param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "users", "param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "users", "param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "users", "param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "users", "param5", "NVARCHAR(4000)");
                createTableCE(ref myConnection, "Licences", "compteur");
                createFieldCE(ref myConnection, "Licences", "Level", "INT");
                createFieldCE(ref myConnection, "Licences", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Licences", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Licences", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Licences", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "ScheduleLevels", "ParamSL1", "NVARCHAR(4000)");

                createTableCE(ref myConnection, "bookingElt", "compteur");
                createFieldCE(ref myConnection, "bookingElt", "company_ID", "INT");
                createFieldCE(ref myConnection, "bookingElt", "filename", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "mode", "INT");
                createFieldCE(ref myConnection, "bookingElt", "mode1", "INT");
                createFieldCE(ref myConnection, "bookingElt", "Description", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "bookingElt", "nbreJours", "INT");
                createFieldCE(ref myConnection, "bookingElt", "nbreJours1", "INT");
                createFieldCE(ref myConnection, "bookingElt", "url", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "user", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "password", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "logoID", "INT");
                createFieldCE(ref myConnection, "bookingElt", "logo", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "calendarNum", "INT");
                createFieldCE(ref myConnection, "bookingElt", "TVTKeyID", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "TVTKeyRoomListG", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "bookingElt", "Flags1", "INT");
                createFieldCE(ref myConnection, "bookingElt", "Flags2", "INT");
                createFieldCE(ref myConnection, "bookingElt", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "bookingElt", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "bookingElt", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "bookingElt", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "bookingElt", "Param5", "NVARCHAR(4000)");


                createTableCE(ref myConnection, "Site", "compteur");
                createFieldCE(ref myConnection, "Site", "bookingElt", "INT");
                createFieldCE(ref myConnection, "Site", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Site", "Description", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Site", "Flags1", "INT");
                createFieldCE(ref myConnection, "Site", "Flags2", "INT");
                createFieldCE(ref myConnection, "Site", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Site", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Site", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Site", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Site", "Param5", "NVARCHAR(4000)");

                createTableCE(ref myConnection, "Room", "compteur");
                createFieldCE(ref myConnection, "Room", "site", "INT");
                createFieldCE(ref myConnection, "Room", "name", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "Description", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Room", "calendarName", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "calendarID", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "user", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "password", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "type", "INT");
                createFieldCE(ref myConnection, "Room", "capacity", "INT");
                createFieldCE(ref myConnection, "Room", "Flags1", "INT");
                createFieldCE(ref myConnection, "Room", "Flags2", "INT");
                createFieldCE(ref myConnection, "Room", "logoID", "INT");
                createFieldCE(ref myConnection, "Room", "logo", "NVARCHAR(255)");
                createFieldCE(ref myConnection, "Room", "mid", "INT");
                createFieldCE(ref myConnection, "Room", "order", "INT");
                createFieldCE(ref myConnection, "Room", "Param1", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Room", "Param2", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Room", "Param3", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Room", "Param4", "NVARCHAR(4000)");
                createFieldCE(ref myConnection, "Room", "Param5", "NVARCHAR(4000)");
                // Adds the MediaItems masterLevel column that updateMILEltCE and updateMILEltSQL
                // write. The ScheduleLevels counterpart a few lines below serves the SLL methods.
                createFieldCE(ref myConnection, "MediaItems", "masterLevel", "INT");
                createFieldCE(ref myConnection, "users", "headLevelDesigns", "INT");
                createFieldCE(ref myConnection, "users", "headLevelVideos", "INT");
                createFieldCE(ref myConnection, "users", "headLevelTemplates", "INT");
                createFieldCE(ref myConnection, "users", "headLevelDatabase", "INT");
                createFieldCE(ref myConnection, "users", "headLevelTemplates1b", "INT");
                createFieldCE(ref myConnection, "users", "headLevel", "INT");
                createFieldCE(ref myConnection, "ScheduleLevels", "masterLevel", "INT");
                createFieldCE(ref myConnection, "users", "bookingConfigurationNum", "INT");

                // The version is stamped only after every step has succeeded, so an exception
                // partway through leaves the old number and the next call runs the whole block
                // again.
                req = "UPDATE databaseVersion SET databaseVersion.[version]=" + newVersion.ToString() + ";";
                cmd = new SqlCeCommand(req);
                cmd.Connection = myConnection;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Prunes dated backups in the backups subfolder. It checks the 28 days running from 3 to
        /// 30 days ago, newest first, collects the files that exist, and deletes all but the last
        /// one collected, which is the oldest. With backups aged 3, 10 and 20 days, it deletes the
        /// 3 and 10 day files and keeps the 20 day one. Today's and the previous two days' files
        /// are never examined.
        /// </summary>
        public void cleanBackupDatabaseCE(string databasePath, string databaseName)
        {
            try
            {
                List<string> l = new List<string>();
                DateTime dt = DateTime.Now;
                // The base name is everything before the last dot. A name with no dot gives p =
                // -1, so Substring(0, -1) throws, and the catch below logs it.
                int p = databaseName.LastIndexOf(".");
                string extention = databaseName.Substring(p + 1);
                string basename = databaseName.Substring(0, p);
                TimeSpan t = new TimeSpan(2, 0, 0, 0, 0);
                // Starts two days back; the loop subtracts one more day before its first check, so
                // j = 0 looks at 3 days ago and j = 27 at 30 days ago.
                dt = dt.Subtract(t);
                for (int j = 0; j < 28; j++)
                {
                    t = new TimeSpan(1, 0, 0, 0, 0);
                    dt = dt.Subtract(t);
                    // Builds the same basename-yyyy-MM-dd name, using TVT.extDB as the extension,
                    // that backupDatabaseCE creates, so only backups made that way are found.
                    string n = basename + "-" + dt.ToString("yyyy-MM-dd") + "." + TVT.extDB;
                    string fileName = databasePath + "\\backups\\" + n;
                    if (TVT.isFileExist(fileName))
                    {
                        l.Add(fileName);
                    }
                }
                // With zero or one file found, nothing is deleted.
                if (l.Count > 1)
                {
                    for (int j = 0; j < l.Count - 1; j++)
                    {
                        File.Delete(l[j]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including a failed File.Delete partway through the list, are only
                // logged. Files already deleted stay deleted.
                TVT.AjouteDebug("backupDatabase error:" + ex.Message);
            }
        }

        /// <summary>
        /// Calls cleanBackupDatabase with the same arguments first, then copies the database file
        /// to backups\basename-yyyy-MM-dd with today's date. The copy is skipped when that file
        /// already exists, so at most one backup is made per day, and the first call of the day
        /// sets its content.
        /// </summary>
        public void backupDatabaseCE(string databasePath, string databaseName)
        {
            cleanBackupDatabase(databasePath, databaseName);
            try
            {
                DateTime dt = DateTime.Now;
                int p = databaseName.LastIndexOf(".");
                string extention = databaseName.Substring(p + 1);
                string basename = databaseName.Substring(0, p);
                string n = basename + "-" + dt.ToString("yyyy-MM-dd") + "." + TVT.extDB;
                string fileName = databasePath + "\\backups\\" + n;
                // fileName1 is the live database file; fileName is the dated copy in the backups
                // subfolder.
                string fileName1 = databasePath + "\\" + databaseName;
                // on sauvegarde la banque de données si le fichier n'est pas déjà là
                if (!TVT.isFileExist(fileName))
                {
                    TVT.creeTousDirectory(fileName);
                    // The overwrite flag has no effect on the normal path, because this line is
                    // reached only when the target does not exist.
                    File.Copy(fileName1, fileName, true);
                }
            }
            catch (Exception ex)
            {
                // Errors from the copy are only logged; the caller gets no indication.
                TVT.AjouteDebug("backupDatabase error:" + ex.Message);
            }
        }

    
        /// <summary>
        /// SQL Server counterpart that sets encoded on the MediaItems row with the given compteur.
        /// Both values are bound as Int parameters. On failure the message is logged but, unlike
        /// the other update methods, the error field is not set.
        /// </summary>
        public void updateMediaItemsEncodedSQL( int compteur, int level)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE MediaItems";
                    req = req + " SET MediaItems.[encoded]=@level";
                    req = req + " WHERE ((MediaItems.[compteur])=@compteur);";
                    SqlCommand cmd0 = new SqlCommand(req);

                    cmd0.Connection = myConnection;
                    cmd0.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = level;
                    cmd0.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = compteur;
                    cmd0.ExecuteNonQuery();
                    cmd0.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("updateMediaItemsEncodedCE error: " + ex.Message);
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
        /// Copies the current row of an already advanced reader into a new MediaItems object by
        /// column ordinal, so it depends on the column order that SELECT * returns from MediaItems.
        /// A null column leaves that field at its default, and ordinal 12 is not read. The reader
        /// is not advanced.
        /// </summary>
        public MediaItems getMediaItemSQL(ref SqlDataReader myReader)
        {
            MediaItems m = new MediaItems();
            if (!myReader.IsDBNull(0))
            {
                m.compteur = myReader.GetInt32(0);
            }
            if (!myReader.IsDBNull(1))
            {
                m.type = myReader.GetInt32(1);
            }
            if (!myReader.IsDBNull(2))
            {
                m.level = myReader.GetInt32(2);
            }
            if (!myReader.IsDBNull(3))
            {
                m.name = myReader.GetString(3);
            }
            if (!myReader.IsDBNull(4))
            {
                m.dirType = myReader.GetInt32(4);
            }
            if (!myReader.IsDBNull(5))
            {
                m.title = myReader.GetString(5);
            }
            if (!myReader.IsDBNull(6))
            {
                m.description = myReader.GetString(6);
            }
            if (!myReader.IsDBNull(7))
            {
                m.subtype = myReader.GetString(7);
            }
            if (!myReader.IsDBNull(8))
            {
                m.sizex = myReader.GetInt32(8);
            }
            if (!myReader.IsDBNull(9))
            {
                m.sizey = myReader.GetInt32(9);
            }
            if (!myReader.IsDBNull(10))
            {
                m.lastModified = myReader.GetDateTime(10);
            }
            if (!myReader.IsDBNull(11))
            {
                m.company_ID = myReader.GetInt32(11);
            }
            if (!myReader.IsDBNull(13))
            {
                m.duration = myReader.GetInt32(13);
            }
            if (!myReader.IsDBNull(14))
            {
                m.paramSEI = myReader.GetString(14);
            }
            if (!myReader.IsDBNull(15))
            {
                m.condSEI = myReader.GetString(15);
            }
            if (!myReader.IsDBNull(16))
            {
                m.descriptionRTF = myReader.GetString(16);
            }
            if (!myReader.IsDBNull(17))
            {
                m._typeIDRens = myReader.GetInt32(17);
            }
            if (!myReader.IsDBNull(18))
            {
                m.realName = myReader.GetString(18);
            }
            if (!myReader.IsDBNull(19))
            {
                m.created = myReader.GetDateTime(19);
            }
            if (!myReader.IsDBNull(20))
            {
                m.encoded = myReader.GetInt32(20);
            }
            if (!myReader.IsDBNull(21))
            {
                m.masterLevel = myReader.GetInt32(21);
            }
            if (!myReader.IsDBNull(22))
            {
                m.Param6 = myReader.GetString(22);
            }
            if (!myReader.IsDBNull(23))
            {
                m.canvaId = myReader.GetString(23);
            }
            if (!myReader.IsDBNull(24))
            {
                m.createdBy = myReader.GetString(24);
            }
            if (!myReader.IsDBNull(25))
            {
                m.lastModifiedBy = myReader.GetString(25);
            }
            if (!myReader.IsDBNull(26))
            {
                m.nameForSearch = myReader.GetString(26);
            }

            // New archive columns - handle gracefully if they don't exist yet
            try
            {
                // Each FieldCount check lets rows from a table without the archive columns load
                // with default archive values. If one of these reads throws, the catch leaves it
                // and every later archive field unread.
                if (myReader.FieldCount > 27 && !myReader.IsDBNull(27))
                {
                    m.archived = myReader.GetBoolean(27);
                }
                if (myReader.FieldCount > 28 && !myReader.IsDBNull(28))
                {
                    m.archivedDate = myReader.GetDateTime(28);
                }
                if (myReader.FieldCount > 29 && !myReader.IsDBNull(29))
                {
                    m.archiveType = myReader.GetInt32(29);
                }
                if (myReader.FieldCount > 30 && !myReader.IsDBNull(30))
                {
                    m.archivedBy = myReader.GetInt32(30);
                }
                if (myReader.FieldCount > 31 && !myReader.IsDBNull(31))
                {
                    m.archivedByEmail = myReader.GetString(31);
                }
            }
            catch
            {
                // Archive columns don't exist yet, use defaults
            }

            // Marks the freshly loaded object as unchanged.
            m.change = false;
            return (m);
        }

        /// <summary>
        /// Returns the compteur of the first row, in compteur order, with the given level and type
        /// whose name equals name ignoring case. It returns 0 when there is no match or when the
        /// query fails. Rows are filtered by level and type in SQL, and names are compared in
        /// memory. If "Intro" is at compteur 4 and "intro" at compteur 9, it returns 4; if row 4 is
        /// archived and includeArchived is false, it returns 9.
        /// </summary>
        public int chercheMediaItemIDFromNameSQL(string name, int level, int type, bool includeArchived = false)
        {
            int mediaID = 0;
            SqlConnection myConnection = null;
            try
            {
                // Queries through myConnectionStringRead, whereas the update methods use
                // myConnectionString.
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "SELECT * FROM MediaItems";
                    req = req + " WHERE (((MediaItems.level)=@level) AND ((MediaItems.type)=@type))";
                    req = req + " ORDER BY MediaItems.compteur;";

                    SqlCommand cmd = new SqlCommand(req);

                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = level;
                    cmd.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;

                    SqlDataReader myReader = cmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        MediaItems m = getMediaItemSQL(ref myReader);

                        // Filter out archived items unless explicitly requested
                        if (!includeArchived && m.archived)
                        {
                            continue;
                        }

                        if (String.Compare(m.name, name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            mediaID = m.compteur;
                            break;
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                // error is set only on failure and not cleared on success. In that case the method
                // still returns the default 0 after the finally block.
                error = "chercheMediaItemIDFromNameSQL error=" + ex.Message;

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
            return (mediaID);
        }

        /// <summary>
        /// Same search as chercheMediaItemIDFromNameSQL, but it returns the whole loaded MediaItems
        /// object, or null when nothing matches or the query fails.
        /// </summary>
        public MediaItems chercheMediaItemFromNameSQL(string name, int level, int type, bool includeArchived = false)
        {
            MediaItems myMedia = null;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string req = "SELECT * FROM MediaItems";
                    req = req + " WHERE (((MediaItems.level)=@level) AND ((MediaItems.type)=@type))";
                    req = req + " ORDER BY MediaItems.compteur;";

                    SqlCommand cmd = new SqlCommand(req);

                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = level;
                    cmd.Parameters.Add("@type", System.Data.SqlDbType.Int).Value = type;

                    SqlDataReader myReader = cmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        MediaItems m = getMediaItemSQL(ref myReader);
                        // Filter out archived items unless explicitly requested
                        if (!includeArchived && m.archived)
                        {
                            continue;
                        }

                        // The loop stops at the first match, so a later row with the same name in
                        // the same level and type is never returned.
                        if (String.Compare(m.name, name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            myMedia = m;
                            break;
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = "chercheMediaItemIDFromNameSQL error=" + ex.Message;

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
            return (myMedia);
        }



        /// <summary>
        /// SQL Server counterpart of updateSLLEltCE, with level and compteur bound as Int
        /// parameters instead of being written into the text. It has the same error contract:
        /// logged, copied into error, never thrown.
        /// </summary>
        public void updateSLLEltSQL(int compteur, int level)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE ScheduleLevels";
                    req = req + " SET ScheduleLevels.[masterLevel]=@level";
                    req = req + " WHERE ((ScheduleLevels.[compteur])=@compteur);";
                    SqlCommand cmd0 = new SqlCommand(req);

                    cmd0.Connection = myConnection;
                    cmd0.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = level;
                    cmd0.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = compteur;
                    cmd0.ExecuteNonQuery();
                    cmd0.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != null)
                {
                    AjouteDebugSQL("updateSLLEltSQL error:" + ex.Message);
                }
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
        /// SQL Server counterpart of updateMILEltCE, writing MediaItems masterLevel with
        /// parameters. Failures are logged and stored in error, and the connection is always closed
        /// in finally.
        /// </summary>
        public void updateMILEltSQL(int compteur, int level)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string req = "UPDATE MediaItems";
                    req = req + " SET MediaItems.[masterLevel]=@level";
                    req = req + " WHERE ((MediaItems.[compteur])=@compteur);";
                    SqlCommand cmd0 = new SqlCommand(req);

                    cmd0.Connection = myConnection;
                    cmd0.Parameters.Add("@level", System.Data.SqlDbType.Int).Value = level;
                    cmd0.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = compteur;
                    cmd0.ExecuteNonQuery();
                    cmd0.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != null)
                {
                    AjouteDebugSQL("updateMILEltSQL error:" + ex.Message);
                }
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
    }
}
