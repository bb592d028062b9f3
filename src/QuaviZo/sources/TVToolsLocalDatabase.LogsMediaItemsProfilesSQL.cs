/*
 * Reads and writes SQL Server rows for logs, media items, user profiles and the Serveurs table,
 * with one path that inserts media items into SQL Server Compact instead. Most public methods open
 * their own connection from myConnectionString, or from myConnectionStringRead for the two list
 * reads, run parameterized commands, and close and dispose the connection in finally. Exceptions
 * are caught, their message goes into the shared error field and a debug log, and the caller gets
 * a default result instead of an exception. MediaItemsDeleteSQL hands its open connection to
 * MediaItemsDelete1SQL, which walks child items through the level column and clears dependent
 * tables. Deletes and archive changes are recorded through logsInsertSQL using logType codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Text;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using System.Security.Policy;
using Newtonsoft.Json;
using System.Net.Http;
using QuaviZo.sources;
using System.Drawing.Imaging;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;

using System.Net.Http.Headers;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {




        // *****************************************************************************
        // ************************  LIST OF QUERIES ***********************************
        // *****************************************************************************


        public void sauveLogsSQL(logs log, int idUser)
        {
            // Writes one log record on a connection opened only for this call. Any failure is
            // swallowed and only shows up in error and the debug log, so callers cannot tell
            // whether the row was inserted.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    logsInsertSQL(myConnection, log);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("sauveLogsSQL error: " + error);
            }
            finally
            {
                // Open may have thrown, so the connection is closed only if it actually reached
                // the Open state, while Dispose runs in every case.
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

        /// <summary>
        /// A userID of 0 means every log row is deleted, and any other value limits the delete to
        /// that user's rows.
        /// </summary>
        public void deleteLogsSQL(int userID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q;
                    // For example, userID 0 runs "DELETE FROM logs;", while userID 5 runs the
                    // WHERE form with @userID bound to 5.
                    if (userID == 0)
                        q = "DELETE FROM logs;";
                    else
                        q = "DELETE FROM logs WHERE (logs.idUser=@userID);";

                    SqlCommand cmd = new SqlCommand(q);
                    cmd.Connection = myConnection;

                    // The parameter is added only when the query text refers to @userID, which
                    // keeps the command and its text in step.
                    if (userID != 0)
                        cmd.Parameters.Add("@userID", SqlDbType.Int).Value = userID;

                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("deleteLogsSQL error: " + error);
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

        /// <summary>
        /// Needs a connection that the caller has already opened, and does not catch exceptions
        /// itself, so a failure surfaces in MediaItemsDeleteSQL. Items whose level equals this id
        /// are treated as its children. When dirType is 1, those children are deleted first, and
        /// each child is also searched with dirType 1 whatever its own type. After that, the item's
        /// rows in each dependent table and its MediaItems row are removed, and one MEDIADELETE log
        /// row is written for it.
        /// </summary>
        public void MediaItemsDelete1SQL(ref SqlConnection myConnection, int id, int dirType, int idUser, string name)
        {
            string q;
            SqlCommand myCommand;
            List<int> lc;
            SqlDataReader myReader;

            if (dirType == 1)
            { // trouver les sous-elements
                lc = new List<int>();

                q = "SELECT * FROM MediaItems WHERE ((MediaItems.level)=@id);";
                myCommand = new SqlCommand(q);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                // The reader is fully drained into lc and closed before any further command runs,
                // because a SqlConnection without multiple active result sets cannot execute
                // another command while a reader is still open.
                myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    int aj = 0;
                    if (!myReader.IsDBNull(0)) aj = myReader.GetInt32(0);
                    // Takes the first column of each child row as its id. Null and 0 are skipped,
                    // so the recursion never runs for id 0.
                    if (aj != 0) lc.Add(aj);
                }
                myReader.Close();
                myReader.Dispose();
                myCommand.Dispose();
                // supprimer les elements
                if (lc.Count > 0)
                {
                    for (int t = 0; t < lc.Count; t++)
                    {
                        // The recursion is depth first, so every descendant is deleted and logged
                        // before the parent's own rows. Children are logged with idUser 0 and an
                        // empty name. Nothing wraps the steps in a transaction, so an exception
                        // partway leaves the deletions already done in place.
                        MediaItemsDelete1SQL(ref myConnection, lc[t], dirType, 0, "");
                    }
                }
            }
            // enlever le media des emergency text
            q = "DELETE FROM EmergencyTimes WHERE (((EmergencyTimes.databaseID)=@id));";
            // Each DELETE below matches the same id through a different column (databaseID,
            // compteur, numId, MediaItemID or databaseId). A table with no matching rows simply
            // affects zero rows, and execution continues.
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // This removes the MediaItems row itself. The child lookup above had to run before
            // this point.
            q = "DELETE FROM MediaItems WHERE (((MediaItems.compteur)=@id));";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // The four Rens tables (date, number, string and memo) are each cleared of rows whose
            // numId matches the item.
            q = "DELETE FROM RensDate WHERE (((RensDate.numId)=@id));";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            q = "DELETE FROM RensNum WHERE (((RensNum.numId)=@id));";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            q = "DELETE FROM RensString WHERE (((RensString.numId)=@id));";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            q = "DELETE FROM RensMemo WHERE (((RensMemo.numId)=@id));";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // supprimer les ScheduleElementItems associes
            q = "DELETE FROM ScheduleElementItems WHERE ((ScheduleElementItems.MediaItemID)=@id);";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // supprimer les masterDBKeywords associes
            q = "DELETE FROM databaseValidation WHERE ((databaseValidation.databaseId)=@id);";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            q = "DELETE FROM masterDBKeywords WHERE ((masterDBKeywords.databaseID)=@id);";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            q = "DELETE FROM MediasDatabases WHERE ((MediasDatabases.databaseId)=@id);";
            myCommand = new SqlCommand(q);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // log de la suppression
            logs log = new logs();
            // idElt is left at 0 and the item is identified in the log only by the name passed in,
            // since its row no longer exists.
            log.dt = DateTime.Now;
            log.idElt = 0;
            log.idUser = idUser;
            log.type = (int)logType.MEDIADELETE;
            log.Param1 = name;
            // The log insert reuses the caller's open connection and runs only if every delete
            // above succeeded.
            logsInsertSQL(myConnection, log);
        }

        /// <summary>
        /// Entry point for deleting a media item. It owns the connection for the whole recursive
        /// delete, and any exception thrown at any depth is caught here and reported only through
        /// error and the debug log.
        /// </summary>
        public void MediaItemsDeleteSQL(int id, int dirType, int idUser, string name)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    MediaItemsDelete1SQL(ref myConnection, id, dirType, idUser, name);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("MediaItemsDeleteCE error=" + error.ToString());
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

        /// <summary>
        /// Archive/Unarchive a MediaItem (set archived flag and metadata)
        /// </summary>
        public void MediaItemsArchiveSQL(int id, bool archived, int idUser, string userEmail = "", int archiveType = 0)
        {
            // Updates one MediaItems row chosen by compteur, then logs the action. An id that
            // matches no row still produces a log entry.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q = @"UPDATE MediaItems
                        SET archived = @archived,
                            archivedDate = @archivedDate,
                            archiveType = @archiveType,
                            archivedBy = @archivedBy,
                            archivedByEmail = @archivedByEmail
                        WHERE compteur = @id";

                    SqlCommand cmd = new SqlCommand(q);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    cmd.Parameters.Add("@archived", SqlDbType.Bit).Value = archived;
                    // When unarchiving, the date, user and email columns are set to NULL.
                    // archiveType is still written with the value passed in, so archived=false
                    // with the default archiveType stores archived 0 and archiveType 0.
                    cmd.Parameters.Add("@archivedDate", SqlDbType.DateTime).Value = archived ? (object)DateTime.Now : DBNull.Value;
                    cmd.Parameters.Add("@archiveType", SqlDbType.Int).Value = archiveType;
                    cmd.Parameters.Add("@archivedBy", SqlDbType.Int).Value = archived ? (object)idUser : DBNull.Value;
                    // When archiving, a null email is stored as an empty string rather than NULL.
                    cmd.Parameters.Add("@archivedByEmail", SqlDbType.NVarChar, 255).Value = archived ? (object)(userEmail ?? "") : DBNull.Value;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    // Log the archive action
                    logs log = new logs();
                    log.dt = DateTime.Now;
                    log.idElt = id;
                    log.idUser = idUser;
                    // The log type is 21 (MEDIAARCHIVE) or 22 (MEDIAUNARCHIVE). Param1 records the
                    // type, for example "archiveType=2".
                    log.type = archived ? (int)logType.MEDIAARCHIVE : (int)logType.MEDIAUNARCHIVE;
                    log.Param1 = "archiveType=" + archiveType.ToString();
                    logsInsertSQL(myConnection, log);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("MediaItemsArchiveSQL error=" + error.ToString());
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

        /// <summary>
        /// Archive/Unarchive a MediaItem and all its children recursively (for directories)
        /// </summary>
        public int MediaItemsArchiveRecursiveSQL(int id, bool archived, int idUser, string userEmail = "", int archiveType = 0)
        {
            // result holds the number of MediaItems rows updated. It stays 0 when the id does not
            // exist or when anything throws.
            int result = 0;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Use CTE to get all child IDs recursively, then update them all
                    string q = @"
                        WITH MediaHierarchy AS (
                            SELECT compteur, level, dirType FROM MediaItems WHERE compteur = @id
                            UNION ALL
                            SELECT mi.compteur, mi.level, mi.dirType
                            FROM MediaItems mi
                            INNER JOIN MediaHierarchy mh ON mi.level = mh.compteur
                        )
                        UPDATE MediaItems
                        SET archived = @archived,
                            archivedDate = @archivedDate,
                            archiveType = @archiveType,
                            archivedBy = @archivedBy,
                            archivedByEmail = @archivedByEmail
                        WHERE compteur IN (SELECT compteur FROM MediaHierarchy)";

                    SqlCommand cmd = new SqlCommand(q);
                    cmd.Connection = myConnection;
                    cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    cmd.Parameters.Add("@archived", SqlDbType.Bit).Value = archived;
                    cmd.Parameters.Add("@archivedDate", SqlDbType.DateTime).Value = archived ? (object)DateTime.Now : DBNull.Value;
                    cmd.Parameters.Add("@archiveType", SqlDbType.Int).Value = archiveType;
                    cmd.Parameters.Add("@archivedBy", SqlDbType.Int).Value = archived ? (object)idUser : DBNull.Value;
                    cmd.Parameters.Add("@archivedByEmail", SqlDbType.NVarChar, 255).Value = archived ? (object)(userEmail ?? "") : DBNull.Value;
                    // ExecuteNonQuery returns the number of rows changed by the UPDATE, which
                    // becomes the method's result and the count written to the log.
                    result = cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    // Log the archive action
                    logs log = new logs();
                    log.dt = DateTime.Now;
                    log.idElt = id;
                    log.idUser = idUser;
                    log.type = archived ? (int)logType.MEDIAARCHIVE : (int)logType.MEDIAUNARCHIVE;
                    // Param1 carries both the type and the count, for example "recursive
                    // archiveType=1 count=4". idElt is the root id only, not each descendant.
                    log.Param1 = "recursive archiveType=" + archiveType.ToString() + " count=" + result.ToString();
                    logsInsertSQL(myConnection, log);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("MediaItemsArchiveRecursiveSQL error=" + error.ToString());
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
            return result;
        }

        /// <summary>
        /// Inserts a top-level item with level 0, type 1 and dirType 2, then reads back its new id.
        /// dirName goes to the name column and name goes to title. Unlike createMediaItemsSQL, this
        /// insert does not write nameForSearch, createdBy or encoded.
        /// </summary>
        public MediaItems createRootDirectorySQL(string dirName, string name, int company_ID)
        {
            // cam is returned even when the insert fails, in which case compteur keeps whatever
            // default MediaItems gives it.
            MediaItems cam = new MediaItems();

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    cam.level = 0;
                    cam.type = 1;
                    cam.dirType = 2;
                    cam.company_ID = company_ID;
                    cam.name = dirName;
                    cam.title = name;
                    cam.lastModified = DateTime.Now;
                    cam.duration = 0;

                    string q = "INSERT INTO MediaItems([type],[level],[name],[dirType],[title],[subtype],[sizex],[sizey],[lastModified],[created],[company_ID],[Duration]) VALUES (@type,@level,@name,@dirType,@title,@subtype,@sizex,@sizey,@maDate,@maDate1,@company_ID,@duration);";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = cam.type;
                    myCommand.Parameters.Add("@level", SqlDbType.Int).Value = cam.level;
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = cam.name ?? "";
                    myCommand.Parameters.Add("@dirType", SqlDbType.Int).Value = cam.dirType;
                    myCommand.Parameters.Add("@title", SqlDbType.NVarChar, -1).Value = cam.title ?? "";
                    myCommand.Parameters.Add("@subtype", SqlDbType.NVarChar, -1).Value = cam.subtype ?? "";
                    myCommand.Parameters.Add("@sizex", SqlDbType.Int).Value = cam.sizex;
                    myCommand.Parameters.Add("@sizey", SqlDbType.Int).Value = cam.sizey;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = cam.lastModified;
                    // @maDate1 also takes lastModified, so created and lastModified are stored
                    // with the same timestamp.
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = cam.lastModified;
                    myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = cam.company_ID;
                    myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = cam.duration;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // @@Identity is read on the same open connection straight after the insert,
                    // which gives the identity value generated last in that session and so the new
                    // row's compteur.
                    q = "Select @@Identity";
                    myCommand.CommandText = q;
                    cam.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("createRootDirectoryC error=" + error.ToString());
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
            return (cam);
        }

        /// <summary>
        /// Builds the searchable form of a name. null returns null and "" returns "". A non-empty
        /// title replaces the name when the name starts with "ID". Underscores and dots become
        /// spaces and the ends are trimmed, while inner runs of spaces are kept.
        /// </summary>
        public string getNameForSearch(string name, string title)
        {
            if (name == null)
                return null;
            if (name == "")
                return "";

            string rslt = "";
            // For example, name "ID42_clip.mp4" with title "Evening_news" gives "Evening news".
            // Name "my_clip.mp4" gives "my clip mp4", whatever the title is.
            if (title != "" && title != null && name.StartsWith("ID"))
            {
                rslt = title.Replace('_', ' ');
            }
            else
            {
                rslt = name.Replace('_', ' ');
            }
            // Dots are replaced after the source string is chosen, so the rule applies to the
            // title as well as the name.
            rslt = rslt.Replace('.', ' ');
            // TrimStart followed by TrimEnd strips whitespace from both ends, so "_a.b_" becomes "
            // a b " and then "a b".
            rslt = rslt.TrimStart();
            rslt = rslt.TrimEnd();

            return (rslt);
        }

        /// <summary>
        /// The name argument is stored as title and filename is stored as name. The new row's id is
        /// read back into compteur. On failure the partly filled object is returned with compteur
        /// left at its default.
        /// </summary>
        public MediaItems createMediaItemsSQL(int level, int type, int dirType, int company_ID, string name, string filename, int duration, int encoded, string user = "")
        {
            MediaItems cam = new MediaItems();

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    cam.level = level;
                    cam.type = type;
                    cam.dirType = dirType;
                    cam.company_ID = company_ID;
                    cam.name = filename;
                    cam.title = name;
                    // An item with type 1 and dirType 1 gets lastModified set to 1900-01-01 at
                    // midnight, while every other item gets the current time.
                    if (cam.type == 1 && cam.dirType == 1) // directory de livres
                    {
                        
                        cam.lastModified = new DateTime(1900, 1, 1, 0, 0, 0, 0);
                    }
                    else
                    {
                        cam.lastModified = DateTime.Now;
                    }
                    cam.created = DateTime.Now;
                    cam.createdBy = user;
                    cam.duration = duration;
                    cam.encoded = encoded;
                    // Guarantees that the subtype column receives an empty string rather than
                    // NULL.
                    if (cam.subtype == null)
                        cam.subtype = "";

                    string q = "INSERT INTO MediaItems([type],[level],[name],[nameForSearch],[dirType],[title],[subtype],[sizex],[sizey],[lastModified],[created],[createdBy],[company_ID],[Duration],[encoded]) VALUES (@type,@level,@name,@nameForSearch,@dirType,@title,@subtype,@sizex,@sizey,@maDate,@maDate1,@createdBy,@company_ID,@duration,@encoded);";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = cam.type;
                    myCommand.Parameters.Add("@level", SqlDbType.Int).Value = cam.level;
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = cam.name ?? "";
                    // nameForSearch is derived from the stored filename and title. For example,
                    // filename "ID42.mp4" with title "Morning_show" stores "Morning show".
                    myCommand.Parameters.Add("@nameForSearch", SqlDbType.NVarChar, -1).Value = getNameForSearch(cam.name, cam.title) ?? "";
                    myCommand.Parameters.Add("@dirType", SqlDbType.Int).Value = cam.dirType;
                    myCommand.Parameters.Add("@title", SqlDbType.NVarChar, -1).Value = cam.title ?? "";
                    myCommand.Parameters.Add("@subtype", SqlDbType.NVarChar, -1).Value = cam.subtype ?? "";
                    myCommand.Parameters.Add("@sizex", SqlDbType.Int).Value = cam.sizex;
                    myCommand.Parameters.Add("@sizey", SqlDbType.Int).Value = cam.sizey;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = cam.lastModified;
                    // @maDate1 takes lastModified, so the stored created column equals
                    // lastModified, which is 1900-01-01 for items with type 1 and dirType 1.
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = cam.lastModified;
                    myCommand.Parameters.Add("@createdBy", SqlDbType.NVarChar, -1).Value = cam.createdBy ?? "";
                    myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = cam.company_ID;
                    myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = cam.duration;
                    myCommand.Parameters.Add("@encoded", SqlDbType.Int).Value = cam.encoded;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    q = "Select @@Identity";
                    myCommand.CommandText = q;
                    // Reads the session's last identity on the same connection, so it must run
                    // before the connection is closed.
                    cam.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("createMediaItemsCE error=" + error.ToString());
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
            return (cam);
        }

        /// <summary>
        /// Chooses the backend from TVT.typeDB, where 1 means SQL Server Compact and 2 means SQL
        /// Server. Any other value returns null, so callers must handle a null result.
        /// </summary>
        public MediaItems createMediaItems(int level, int type, int dirType, int company_ID, string name, string filename, int duration, int encoded, string user = "")
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return createMediaItemsCE(level, type, dirType, company_ID, name, filename, duration, encoded, user);
                case 2:
                    return createMediaItemsSQL(level, type, dirType, company_ID, name, filename, duration, encoded, user);
            }
            return null;
        }

        /// <summary>
        /// Same field setup as createMediaItemsSQL, but it uses a SqlCeConnection on the same
        /// myConnectionString and writes errors to TVT.AjouteDebug instead of AjouteDebugSQL.
        /// </summary>
        public MediaItems createMediaItemsCE(int level, int type, int dirType, int company_ID, string name, string filename, int duration, int encoded, string user = "")
        {
            MediaItems cam = new MediaItems();

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    cam.level = level;
                    cam.type = type;
                    cam.dirType = dirType;
                    cam.company_ID = company_ID;
                    cam.name = filename;
                    cam.title = name;
                    if (cam.type == 1 && cam.dirType == 1) // directory de livres
                    {
                        cam.lastModified = new DateTime(1900, 1, 1, 0, 0, 0, 0);
                    }
                    else
                    {
                        cam.lastModified = DateTime.Now;
                    }
                    cam.created = DateTime.Now;
                    cam.createdBy = user;
                    cam.duration = duration;
                    cam.encoded = encoded;
                    if (cam.subtype == null)
                        cam.subtype = "";

                    // Numbers and dates are written into the SQL text as quoted literals, while
                    // the five text columns use ? markers. The markers are filled in order: name,
                    // nameForSearch, title, subtype, createdBy. The Parameters.Add calls below
                    // must keep that same order.
                    string q = "INSERT INTO MediaItems([type],[level],[name],[nameForSearch],[dirType],[title],[subtype],[sizex],[sizey],[lastModified],[created],[createdBy],[company_ID],[Duration],[encoded]) VALUES (";
                    q += "'" + cam.type.ToString() + "',";
                    q += "'" + cam.level.ToString() + "',";
                    q += "?,"; // name
                    q += "?,"; // nameForSearch
                    q += "'" + cam.dirType.ToString() + "',";
                    q += "?,"; // title
                    q += "?,"; // subtype
                    q += "'" + cam.sizex.ToString() + "',";
                    q += "'" + cam.sizey.ToString() + "',";
                    // The date literals keep whole seconds only, so a time of 14:05:09.750 is
                    // stored as 14:05:09. In this version [created] receives cam.created.
                    q += "'" + cam.lastModified.ToString("yyyy-MM-dd HH:mm:ss") + "',";
                    q += "'" + cam.created.ToString("yyyy-MM-dd HH:mm:ss") + "',";
                    q += "?,"; // createdBy
                    q += "'" + cam.company_ID.ToString() + "',";
                    q += "'" + cam.duration.ToString() + "',";
                    q += "'" + cam.encoded.ToString() + "');";

                    SqlCeCommand myCommand = new SqlCeCommand(q);
                    // Text parameters here are declared as NVarChar of size 255, where the SQL
                    // Server version uses -1 (max).
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = cam.name ?? "";
                    myCommand.Parameters.Add("@nameForSearch", SqlDbType.NVarChar, 255).Value = getNameForSearch(cam.name, cam.title) ?? "";
                    myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = cam.title ?? "";
                    myCommand.Parameters.Add("@subtype", SqlDbType.NVarChar, 255).Value = cam.subtype ?? "";
                    myCommand.Parameters.Add("@createdBy", SqlDbType.NVarChar, 255).Value = cam.createdBy ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    q = "Select @@Identity";
                    myCommand.CommandText = q;
                    cam.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                TVT.AjouteDebug("createMediaItemsCE error=" + error.ToString());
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
            return (cam);
        }

        /// <summary>
        /// Values stored in the type field of log rows: 20 for a media delete, 21 for an archive
        /// and 22 for an unarchive.
        /// </summary>
        public enum logType
        {
            MEDIADELETE = 20,
            MEDIAARCHIVE = 21,
            MEDIAUNARCHIVE = 22
        }

        

        /// <summary>
        /// Sets lastModified to the same moment on every listed item, running one UPDATE per item
        /// on a single connection. A null or empty list only writes a debug line and never opens a
        /// connection.
        /// </summary>
        public void updateLastModifiedDate(List<MediaItems> cam)
        {
            if (cam == null || cam.Count <= 0)
            {
                AjouteDebugSQL("updateLastModifiedDate return null");
                return;
            }

            SqlConnection myConnection = null;
            string q = "";
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q1;
                    // now is captured once before the loop, so all items share one identical
                    // timestamp, however long the loop takes.
                    DateTime now = DateTime.Now;
                    for (int t = 0; t < cam.Count; t++)
                    {
                        q1 = "UPDATE MediaItems SET [lastModified]=@maDate WHERE ((MediaItems.[compteur])=@compteur);";
                        q = q1;
                        SqlCommand myCommand = new SqlCommand(q);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = now;
                        myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = cam[t].compteur;
                        // An exception stops the loop, and items updated before it keep the new
                        // date.
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // q holds only the fixed UPDATE text, so the message does not say which compteur
                // failed. Unlike most methods here, this one leaves the error field unchanged.
                AjouteDebugSQL("updateLastModifiedDate error for " + q + " error:" + ex.Message);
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

        /// <summary>
        /// Sets the Duration column of the MediaItems row whose compteur equals numID. An unknown
        /// id updates zero rows and is not reported.
        /// </summary>
        public void setMediaItemsDurationSQL(int numID, int duration)
        {
            SqlConnection myConnection = null;
            string q = "";
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    q = "UPDATE MediaItems SET MediaItems.[Duration]=@duration WHERE ((MediaItems.[compteur])=@numID);";
                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = duration;
                    myCommand.Parameters.Add("@numID", SqlDbType.Int).Value = numID;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("error for " + q + " error:" + ex.Message);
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

        /// <summary>
        /// Reads every row of userProfiles, ordered by profileName, through the read-only
        /// connection string. Columns are taken by position (0 Compteur, 1 Profile, 2 ProfileName),
        /// so this depends on the table's column order. NULL columns leave the object's defaults in
        /// place.
        /// </summary>
        public List<TVTUserProfilePersonalise> getTVTUserProfilePersonaliseListSQL()
        {
            List<TVTUserProfilePersonalise> cam = new List<TVTUserProfilePersonalise>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q = "SELECT * FROM userProfiles ORDER BY userProfiles.profileName;";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Connection = myConnection;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTUserProfilePersonalise sl = new TVTUserProfilePersonalise();
                        if (!myReader.IsDBNull(0)) sl.Compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) sl.Profile = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) sl.ProfileName = myReader.GetString(2);

                        cam.Add(sl);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getTVTUserProfilePersonaliseListCE error=" + error);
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
            // On error the list holds whatever rows were read before the failure, which may be
            // none.
            return (cam);
        }

        /// <summary>
        /// Rewrites profile and profileName for the row whose compteur matches sl.Compteur. Null
        /// strings are stored as empty strings.
        /// </summary>
        public void TVTUserProfilePersonaliseUpdateProfileSQL(TVTUserProfilePersonalise sl)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q = "UPDATE userProfiles SET userProfiles.[profile]=@profile,";
                    q += "userProfiles.[profileName]=@profileName ";
                    q += "WHERE ((userProfiles.compteur)=@compteur);";

                    SqlCommand myCommand = new SqlCommand(q);

                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = sl.Compteur;
                    myCommand.Parameters.Add("@profile", SqlDbType.NVarChar, -1).Value = sl.Profile ?? "";
                    myCommand.Parameters.Add("@profileName", SqlDbType.NVarChar, -1).Value = sl.ProfileName ?? "";

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTUserProfilePersonaliseUpdateProfileCE error=" + error);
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

        public int TVTUserProfilePersonaliseAddProfileSQL(string profile, string profileName)
        {
            SqlConnection myConnection = null;
            int rslt = 0;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q;
                    q = "INSERT INTO userProfiles([profile],[profileName]) VALUES (";
                    q += "@profile,";
                    q += "@profileName);";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Parameters.Add("@profile", SqlDbType.NVarChar, -1).Value = profile ?? "";
                    myCommand.Parameters.Add("@profileName", SqlDbType.NVarChar, -1).Value = profileName ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    q = "Select @@Identity";
                    myCommand.CommandText = q;
                    rslt = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTUserProfilePersonaliseAddProfileCE error=" + error);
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
            return (rslt);
        }

        /// <summary>
        /// Deletes the userProfiles row with this compteur. An unknown id removes nothing and is
        /// not reported.
        /// </summary>
        public void TVTUserProfilePersonaliseDeleteSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string q = "DELETE FROM userProfiles WHERE (((userProfiles.compteur)=@id));";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("TVTUserProfilePersonaliseDeleteCE error=" + error);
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


        /// <summary>
        /// Reads the whole Serveurs table ordered by Company, mapping columns 0 to 6 by position.
        /// Column 5 is read as a string and column 6 as an int, so the table's column order and
        /// types must match these reads. Failures return the rows read up to that point.
        /// </summary>
        public List<SLicense> getSLicenseListSQL()
        {
            List<SLicense> cam = new List<SLicense>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q = "SELECT * FROM Serveurs ORDER BY Serveurs.Company;";

                    SqlCommand myCommand = new SqlCommand(q);
                    myCommand.Connection = myConnection;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        SLicense sl = new SLicense();
                        if (!myReader.IsDBNull(0)) sl.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) sl.Company = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) sl.key1 = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) sl.key2 = myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) sl.URL = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) sl.LastConnexion = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) sl.Problem = myReader.GetInt32(6);

                        cam.Add(sl);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("getSLicenseListCE error=" + error);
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
            return (cam);
        }

        /// <summary>
        /// Updates Company, key1, key2, URL and Problem for the row matching sl.compteur.
        /// LastConnexion is not written. Parameters are bound by name, so the order in which they
        /// are added does not have to follow the SQL text.
        /// </summary>
        public void SLicenseUpdateProfileSQL(SLicense sl)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string q = "UPDATE Serveurs SET Serveurs.[Company]=@Company,";
                    q += "Serveurs.[key1]=@key1,";
                    q += "Serveurs.[key2]=@key2,";
                    q += "Serveurs.[URL]=@URL,";
                    q += "Serveurs.[Problem]=@Problem ";
                    q += "WHERE ((Serveurs.compteur)=@compteur);";

                    SqlCommand myCommand = new SqlCommand(q);

                    myCommand.Parameters.Add("@Problem", SqlDbType.Int).Value = sl.Problem;
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = sl.compteur;
                    myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, -1).Value = sl.Company ?? "";
                    myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, -1).Value = sl.key1 ?? "";
                    myCommand.Parameters.Add("@key2", SqlDbType.NVarChar, -1).Value = sl.key2 ?? "";
                    myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, -1).Value = sl.URL ?? "";

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                AjouteDebugSQL("SLicenseUpdateProfileCE error=" + error);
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

    }
}
