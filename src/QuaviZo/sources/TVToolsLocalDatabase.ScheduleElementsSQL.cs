/*
 * Stores and moves a three-level tree in SQL Server: schedules belong to a schedule level through
 * SLevel, schedule elements belong to a schedule through ScheduleID, and element items belong to
 * an element through SEID. Readers map rows by column position into SElement and SEItem objects.
 * The overloads that take a connection work on a connection that is already open. The overloads
 * without one open a connection from myConnectionStringRead, delegate, store any exception message
 * in error and close the connection in finally. Export gathers one level's subtree into
 * exportDatabaseParameters lists, import re-creates those lists under another level while
 * remapping every exported id to its new id, and copy duplicates a subtree or an element's items
 * directly in the database. Each reader is closed before another command runs on the same
 * connection, so child rows are queried only after the parent rows have been buffered.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Re-creates the exported levels, schedules, elements and items of myParams under
        /// myParams.destScheduleLevel. The four phases must run in this order, because each one
        /// finds the new id of a parent by matching the exported id that the previous phase saved
        /// in tempId. When a parent cannot be matched, the row is logged with AjouteDebugSQL.
        /// Schedules, elements and items are then skipped, while a level created in the first pass
        /// is kept but not re-parented. Nothing runs if myParams is null.
        /// </summary>
        public void importerDatabasePartieSQL(ref System.Data.SqlClient.SqlConnection myConnection, exportDatabaseParameters myParams, int myCompanyID)
        {
            AjouteDebugSQL("importerDatabasePartieSQL");
            if (myParams != null)
            {
                if (myParams.scheduleLevels != null && myParams.scheduleLevels.Count > 0)
                {
                    for (int i = 0; i < myParams.scheduleLevels.Count; i++)
                    {
                        // First pass: keeps the exported id in tempId and the exported parent id
                        // in tempLevelId, creates the level under destScheduleLevel and stores the
                        // id returned by ScheduleLevelsAddSubLevelSQL in compteur. Parents are
                        // fixed only in the second pass, because a parent may come later in the
                        // list and would not have its new id yet.
                        ScheduleLevels s = myParams.scheduleLevels[i];
                        myParams.scheduleLevels[i].tempId = s.compteur;
                        myParams.scheduleLevels[i].tempLevelId = s.level;
                        myParams.scheduleLevels[i].compteur = ScheduleLevelsAddSubLevelSQL(myCompanyID, myParams.destScheduleLevel, s.name, s.paramSL, myParams.destScheduleLevel);
                    }
                    AjouteDebugSQL("importerDatabasePartieSQL have created " + myParams.scheduleLevels.Count.ToString() + " schedule levels");

                    // Second pass: finds each level's new parent. Example: level 10 with parent 0
                    // becomes 501 and level 11 with parent 10 becomes 502; for level 11 the lookup
                    // finds tempId 10, reads its compteur 501 and sets level to 501.
                    for (int i = 0; i < myParams.scheduleLevels.Count; i++)
                    {
                        int tL = 0;
                        ScheduleLevels s = myParams.scheduleLevels[i];
                        // An exported parent of 0 is attached to destScheduleLevel but logged as
                        // unexpected.
                        if (s.level == 0)
                        {
                            tL = myParams.destScheduleLevel;
                            AjouteDebugSQL("!!! not normal importerDatabasePartieSQL head level found for " + s.name);
                        }
                        else if (myParams.scheduleLevelIDs != null && myParams.scheduleLevelIDs.Count > 0)
                        {
                            // Levels whose exported id appears in scheduleLevelIDs are attached
                            // directly under destScheduleLevel instead of under an exported
                            // parent.
                            for (int j = 0; j < myParams.scheduleLevelIDs.Count; j++)
                            {
                                if (myParams.scheduleLevelIDs[j] == s.tempId)
                                {
                                    tL = myParams.destScheduleLevel;
                                    break;
                                }
                            }
                        }
                        // Otherwise the parent must be another exported level: its old id is
                        // matched against tempId and its new id is taken from compteur.
                        if (tL == 0)
                        {
                            for (int j = 0; j < myParams.scheduleLevels.Count; j++)
                            {
                                if (myParams.scheduleLevels[j].tempId == s.tempLevelId)
                                {
                                    tL = myParams.scheduleLevels[j].compteur;
                                    break;
                                }
                            }
                        }
                        // tL is still 0 when the parent was not part of the export; the level is
                        // then left as the first pass created it.
                        if (tL == 0)
                        {
                            AjouteDebugSQL("!!! not normal1 importerDatabasePartieSQL for " + s.name);
                        }
                        else
                        {
                            // masterLevel becomes destScheduleLevel for every level re-parented
                            // here, whatever its depth in the imported tree.
                            s.level = tL;
                            s.masterLevel = myParams.destScheduleLevel;
                            ScheduleLevelsUpdateSQL(s, 0);
                            ScheduleLevelsUpdateLevelSQL(s, 0);
                        }
                    }
                }
                // Schedule phase: each schedule is inserted under the new id of its exported
                // level.
                if (myParams.schedules != null && myParams.schedules.Count > 0)
                {
                    AjouteDebugSQL("myParams.schedules.Count=" + myParams.schedules.Count.ToString());
                    for (int i = 0; i < myParams.schedules.Count; i++)
                    {
                        int tL = 0;
                        Schedule s = myParams.schedules[i];
                        // Maps the schedule's exported SLevel to the new level id; there is no
                        // break, so if two levels carried the same tempId the last one wins.
                        for (int j = 0; j < myParams.scheduleLevels.Count; j++)
                        {
                            if (myParams.scheduleLevels[j].tempId == s.SLevel)
                            {
                                tL = myParams.scheduleLevels[j].compteur;
                            }
                        }
                        // tL is 0 when the schedule's exported level was not among the imported
                        // levels, so the schedule is not created.
                        if (tL == 0)
                        {
                            AjouteDebugSQL("!!! not normal2 importerDatabasePartieSQL SLevel=0 for " + s.CompteurS.ToString() + " level=" + s.SLevel.ToString() + " last Modified=" + s.lastModified.ToShortDateString());
                        }
                        else
                        {
                            // Saves the exported ids before SLevel is overwritten. The element
                            // phase finds a schedule by tempId and reads CompteurS as its new id,
                            // so creeScheduleSQL has to leave the inserted id in CompteurS.
                            s.tempId = s.CompteurS;
                            s.tempLevelId = s.SLevel;
                            s.SLevel = tL;
                            creeScheduleSQL(ref myConnection, ref s, 0);
                            updateScheduleSQL(ref myConnection, ref s, 0);
                        }
                    }
                }
                if (myParams.selements != null && myParams.selements.Count > 0)
                {
                    AjouteDebugSQL("myParams.selements.Count=" + myParams.selements.Count.ToString());

                    for (int i = 0; i < myParams.selements.Count; i++)
                    {
                        int tL = 0;
                        int tS = 0;
                        SElement s = myParams.selements[i];
                        // Looks up the parent schedule by its exported id and takes both its new
                        // id and its new level; without a break, the last match wins.
                        for (int j = 0; j < myParams.schedules.Count; j++)
                        {
                            if (myParams.schedules[j].tempId == s.ScheduleID)
                            {
                                tS = myParams.schedules[j].CompteurS;
                                tL = myParams.schedules[j].SLevel;
                            }
                        }
                        // Either value being 0 means the parent schedule was not imported, and the
                        // element is skipped.
                        if (tS == 0 || tL == 0)
                        {
                            AjouteDebugSQL("!!! not normal3 importerDatabasePartieSQL SLevel=0 for " + s.CompteurSE.ToString());
                        }
                        else
                        {
                            // tempId keeps the exported CompteurSE so the item phase can match it;
                            // creeSElementSQL then replaces CompteurSE with the identity of the
                            // inserted row.
                            s.tempId = s.CompteurSE;
                            s.scheduleLevel = tL;
                            s.ScheduleID = tS;
                            creeSElementSQL(ref myConnection, ref s);
                            updateSElementSQL(ref myConnection, ref s);
                        }

                    }
                }
                // Only logs media items that have no new id in tempId; items that point at such
                // media are skipped below with the not normal5 message.
                for (int i = 0; i < myParams.mediaItems.Count; i++)
                {
                    if (myParams.mediaItems[i].tempId == 0)
                    {
                        AjouteDebugSQL("!!! pas trouvé tempID for=" + myParams.mediaItems[i].compteur.ToString() + " name=" + myParams.mediaItems[i].name);
                    }
                }

                if (myParams.seitems != null && myParams.seitems.Count > 0)
                {
                    for (int i = 0; i < myParams.seitems.Count; i++)
                    {
                        int tL = 0;
                        int tS = 0;
                        int tSE = 0;
                        int tM = 0;
                        SEItem s = myParams.seitems[i];

                        // Finds the new element, schedule and level through the item's exported
                        // SEID; without a break, the last matching element wins.
                        for (int j = 0; j < myParams.selements.Count; j++)
                        {
                            if (myParams.selements[j].tempId == s.SEID)
                            {
                                tSE = myParams.selements[j].CompteurSE;
                                tS = myParams.selements[j].ScheduleID;
                                tL = myParams.selements[j].scheduleLevel;
                            }
                        }
                        // For media items compteur is the exported id and tempId the new one, the
                        // reverse of how the other lists use these two fields.
                        for (int j = 0; j < myParams.mediaItems.Count; j++)
                        {
                            if (myParams.mediaItems[j].compteur == s.MediaItemID)
                            {
                                tM = myParams.mediaItems[j].tempId;
                                break;
                            }
                        }
                        // Missing parents and missing media are reported with different messages;
                        // either one skips the item.
                        if (tS == 0 || tL == 0 || tSE == 0)
                        {
                            AjouteDebugSQL("!!! not normal4 importerDatabasePartieSQL for " + s.CompteurSEI.ToString());
                        }
                        else if (tM == 0)
                        {
                            AjouteDebugSQL("!!! not normal5 importerDatabasePartieSQL MediaItemID=0 for " + s.CompteurSEI.ToString());
                        }
                        else
                        {
                            // Only scheduleLevel, SEID and MediaItemID are remapped; the schedule
                            // id found in tS is used only as a check.
                            s.scheduleLevel = tL;
                            s.SEID = tSE;
                            s.MediaItemID = tM;
                            creeSEItemSQL(ref myConnection, ref s);
                            updateSEItemSQL(ref myConnection, ref s);
                        }

                    }
                }

            }
        }
        /// <summary>
        /// Collects the schedules directly under level compteurS, their elements and those
        /// elements' items, and appends them to myParams.schedules, selements and seitems, which
        /// must already exist. Rows keep their database ids, which importerDatabasePartieSQL later
        /// saves in tempId to rebuild the links. Only this one level is queried, not its
        /// sub-levels. The connection must be open, and a compteurS of 0 does nothing.
        /// </summary>
        public void exportScheduleElementsSQL(ref System.Data.SqlClient.SqlConnection myConnection, exportDatabaseParameters myParams, int compteurS)
        {

            if (compteurS == 0) return;

            AjouteDebugSQL("exportScheduleElementsSQL Compteur:" + compteurS.ToString());


            string requete;
            System.Data.SqlClient.SqlCommand myCommand;
            System.Data.SqlClient.SqlDataReader myReader;

            List<Schedule> liste = new List<Schedule>();

            requete = "SELECT Schedules.* FROM Schedules WHERE ((Schedules.SLevel)=@SLevel);";
            myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@SLevel", System.Data.SqlDbType.Int).Value = compteurS;

            // All schedules are buffered and the reader is closed before their elements are
            // queried, because a SqlConnection normally allows only one open reader at a time.
            myReader = myCommand.ExecuteReader();

            while (myReader.Read())
            {
                Schedule s = readScheduleSQL(myReader);
                myParams.schedules.Add(s);
                liste.Add(s);
            }

            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();

            if (liste.Count > 0)
            {
                for (int i = 0; i < liste.Count; i++)
                {
                    Schedule s = liste[i];
                    int tempSCompteurS = s.CompteurS;
                    requete = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=@ScheduleID));";
                    myCommand = new System.Data.SqlClient.SqlCommand(requete);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@ScheduleID", System.Data.SqlDbType.Int).Value = s.CompteurS;

                    myReader = myCommand.ExecuteReader();
                    // liste2 holds this schedule's elements so their items can be read once the
                    // reader is closed.
                    List<SElement> liste2 = new List<SElement>();
                    while (myReader.Read())
                    {
                        SElement t = readSElementSQL(myReader);
                        liste2.Add(t);
                        myParams.selements.Add(t);
                    }

                    myReader.Close();

                    myReader.Dispose();

                    myCommand.Dispose();
                    if (liste2.Count > 0)
                    {
                        for (int j = 0; j < liste2.Count; j++)
                        {
                            SElement t = liste2[j];
                            int leComp = t.CompteurSE;
                            // Items are added straight to myParams.seitems, each keeping SEID and
                            // MediaItemID as stored, for the import to remap.
                            requete = "SELECT * FROM ScheduleElementItems WHERE SEID=@SEID;";
                            myCommand = new System.Data.SqlClient.SqlCommand(requete);
                            myCommand.Connection = myConnection;
                            myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = t.CompteurSE;
                            myReader = myCommand.ExecuteReader();
                            List<SEItem> liste3 = new List<SEItem>();
                            while (myReader.Read())
                            {
                                SEItem u = readSEItemSQL(myReader);
                                myParams.seitems.Add(u);
                            }
                            myReader.Close();
                            myReader.Dispose();
                            myCommand.Dispose();

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copies rows inside the database. With mode 1, copyCompteurS and CompteurS are element
        /// ids, and the source element's items are appended to the destination element. With any
        /// other mode they are level ids, and every schedule under the source level is duplicated
        /// under the destination level together with all its elements and items. Inserted rows get
        /// new identity ids. The connection must be open, and a copyCompteurS of 0 does nothing.
        /// </summary>
        public void copyScheduleElementsSQL(ref System.Data.SqlClient.SqlConnection myConnection, int copyCompteurS, int CompteurS, int idUser, int mode, int scheduleLevelDest)
        {

            if (copyCompteurS == 0) return;

            AjouteDebugSQL("copyScheduleElementsSQL Compteur:" + copyCompteurS.ToString() + " mode=" + mode.ToString());


            string requete;
            System.Data.SqlClient.SqlCommand myCommand;
            System.Data.SqlClient.SqlDataReader myReader;

            if (mode == 1)
            {
                requete = "SELECT * FROM ScheduleElementItems WHERE SEID=@SEID;";
                myCommand = new System.Data.SqlClient.SqlCommand(requete);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = CompteurS;
                myReader = myCommand.ExecuteReader();
                // Finds the highest order already used in the destination element, so copied items
                // are placed after it.
                int plusGrandord = 0;
                while (myReader.Read())
                {
                    SEItem t = readSEItemSQL(myReader);
                    if (t.order > plusGrandord) plusGrandord = t.order;
                }
                myReader.Close();
                myReader.Dispose();
                myCommand.Dispose();
                // Example: destination orders 1, 2 and 5 give 5, then 6, so three copied items get
                // 6, 7 and 8; an empty destination starts at 1.
                plusGrandord++;
                requete = "SELECT * FROM ScheduleElementItems WHERE SEID=@SEID;";
                myCommand = new System.Data.SqlClient.SqlCommand(requete);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = copyCompteurS;
                myReader = myCommand.ExecuteReader();
                List<SEItem> liste3 = new List<SEItem>();
                while (myReader.Read())
                {
                    SEItem t = readSEItemSQL(myReader);
                    liste3.Add(t);
                }
                myReader.Close();
                myReader.Dispose();
                myCommand.Dispose();
                if (liste3.Count > 0)
                {
                    for (int j = 0; j < liste3.Count; j++)
                    {
                        SEItem u = liste3[j];
                        // Post-increment: the item takes the current value and the next item gets
                        // one more.
                        u.order = plusGrandord++;
                        u.SEID = CompteurS;
                        // scheduleLevelDest is written as given; it is not derived from the
                        // destination element.
                        u.scheduleLevel = scheduleLevelDest;
                        creeSEItemSQL(ref myConnection, ref u);
                        updateSEItemSQL(ref myConnection, ref u);
                    }
                }
                // Mode 1 ends here and never touches schedules or elements.
                return;
            }

            List<Schedule> liste = new List<Schedule>();

            requete = "SELECT Schedules.* FROM Schedules WHERE ((Schedules.SLevel)=@SLevel);";
            myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@SLevel", System.Data.SqlDbType.Int).Value = copyCompteurS;

            myReader = myCommand.ExecuteReader();

            while (myReader.Read())
            {
                Schedule s = readScheduleSQL(myReader);

                liste.Add(s);
            }

            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();

            if (liste.Count > 0)
            {
                for (int i = 0; i < liste.Count; i++)
                {
                    Schedule s = liste[i];
                    // The source schedule id is kept because the elements are read by it after s
                    // has been inserted as a new schedule, and s.CompteurS is then used as the new
                    // schedule's id.
                    int tempSCompteurS = s.CompteurS;
                    s.SLevel = CompteurS;
                    creeScheduleSQL(ref myConnection, ref s, idUser);
                    updateScheduleSQL(ref myConnection, ref s, idUser);

                    requete = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=@ScheduleID));";
                    myCommand = new System.Data.SqlClient.SqlCommand(requete);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@ScheduleID", System.Data.SqlDbType.Int, -1).Value = tempSCompteurS;

                    myReader = myCommand.ExecuteReader();
                    List<SElement> liste2 = new List<SElement>();
                    while (myReader.Read())
                    {
                        SElement t = readSElementSQL(myReader);

                        liste2.Add(t);
                    }

                    myReader.Close();

                    myReader.Dispose();

                    myCommand.Dispose();
                    if (liste2.Count > 0)
                    {
                        for (int j = 0; j < liste2.Count; j++)
                        {
                            SElement t = liste2[j];
                            // leComp keeps the source element id, because creeSElementSQL
                            // overwrites CompteurSE with the new identity while the items are
                            // still stored under the old one.
                            int leComp = t.CompteurSE;
                            t.ScheduleID = s.CompteurS;
                            creeSElementSQL(ref myConnection, ref t);
                            updateSElementSQL(ref myConnection, ref t);

                            requete = "SELECT * FROM ScheduleElementItems WHERE SEID=@SEID;";
                            myCommand = new System.Data.SqlClient.SqlCommand(requete);
                            myCommand.Connection = myConnection;
                            myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = leComp;
                            myReader = myCommand.ExecuteReader();
                            List<SEItem> liste3 = new List<SEItem>();
                            while (myReader.Read())
                            {
                                SEItem u = readSEItemSQL(myReader);

                                liste3.Add(u);
                            }

                            myReader.Close();

                            myReader.Dispose();

                            myCommand.Dispose();
                            if (liste3.Count > 0)
                            {
                                for (int k = 0; k < liste3.Count; k++)
                                {
                                    SEItem u = liste3[k];
                                    // Each copied item points at the new element and takes the
                                    // destination level from s.SLevel, which was set to CompteurS
                                    // above.
                                    u.SEID = t.CompteurSE;
                                    u.scheduleLevel = s.SLevel;
                                    creeSEItemSQL(ref myConnection, ref u);
                                    updateSEItemSQL(ref myConnection, ref u);
                                }
                            }

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Maps one ScheduleElements row by column position: 0 CompteurSE, 1 SEName, 2 StartTime, 3
        /// EndTime, 4 ScheduleID, 5 paramSE. A NULL column leaves the field as a new SElement has
        /// it. Callers use SELECT *, so this relies on the table's column order.
        /// </summary>
        public SElement readSElementSQL(System.Data.SqlClient.SqlDataReader myReader)
        {
            SElement SE = new SElement();
            if (!myReader.IsDBNull(0)) SE.CompteurSE = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1)) SE.SEName = myReader.GetString(1);
            if (!myReader.IsDBNull(2)) SE._StartTime = myReader.GetDateTime(2);
            if (!myReader.IsDBNull(3)) SE._EndTime = myReader.GetDateTime(3);
            if (!myReader.IsDBNull(4)) SE.ScheduleID = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5)) SE.paramSE = myReader.GetString(5);

            return SE;

        }

        /// <summary>
        /// Opens its own connection and returns one schedule's elements sorted by StartTime, each
        /// with its items loaded. On an exception the message goes to error, and the list is
        /// returned with whatever was read before the failure, possibly empty; it is never null.
        /// </summary>
        public List<SElement> getScheduleElementsSQL(int ScheduleID)
        {
            List<SElement> liste = new List<SElement>();
            SElement SE = null;
            System.Data.SqlClient.SqlConnection myConnection = null;
            
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string requete = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=@ScheduleID)) ORDER BY ScheduleElements.StartTime;";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@ScheduleID", System.Data.SqlDbType.Int).Value = ScheduleID;
                    System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        SE = readSElementSQL(myReader);
                        liste.Add(SE);
                    }

                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                    // Items are loaded only after the element reader is closed, on the same
                    // connection.
                    if (liste.Count > 0)
                    {
                        for (int i = 0; i < liste.Count; i++)
                        {
                            readAllSEItemOfSElementSQL(ref myConnection, liste[i]);
                        }
                    }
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
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
            return liste;
        }

        /// <summary>
        /// Rebuilds s.sel on an open connection: clears it, adds the schedule's elements by
        /// StartTime, then loads each element's items. s.sel must already exist, since elements are
        /// added to it even when the clear is skipped.
        /// </summary>
        public void readAllSElementOfScheduleSQL(ref System.Data.SqlClient.SqlConnection myConnection,Schedule s)
        {
            if (s.sel != null) s.sel.Clear();

            string requete = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=@ScheduleID)) ORDER BY ScheduleElements.StartTime;";
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@ScheduleID", System.Data.SqlDbType.Int).Value = s.CompteurS;
            System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();

            while (myReader.Read())
            {
                SElement SE = readSElementSQL(myReader);
                s.sel.Add(SE);
            }

            myReader.Close();
            myReader.Dispose();
            myCommand.Dispose();
            if (s.sel.Count > 0)
            {
                for (int i = 0; i < s.sel.Count; i++)
                {
                    readAllSEItemOfSElementSQL(ref myConnection,s.sel[i]);
                }
            }

        }

        /// <summary>
        /// Opens a connection for the overload above and logs any error; s.sel keeps whatever was
        /// read before a failure.
        /// </summary>
        public void readAllSElementOfScheduleSQL(Schedule s)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    readAllSElementOfScheduleSQL(ref myConnection, s);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("readAllSElementOfScheduleSQL error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Opens a connection and appends the element's items to se._seil; errors are stored in
        /// error and logged.
        /// </summary>
        public void readAllSEItemOfSElementSQL(ref SElement se)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;

            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    readAllSEItemOfSElementSQL(ref myConnection, se);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("readAllSEItemOfSElementSQL error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Opens a connection and inserts se; on success se.CompteurSE holds the new id, and on
        /// failure error holds the message.
        /// </summary>
        public void creeSElementSQL(ref SElement se)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
            
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    creeSElementSQL(ref myConnection, ref se);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("creeSElementSQL error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Saves se's fields and then sets the parent schedule's last-modified date to dt, both on
        /// one connection; if the update throws, the date is not touched.
        /// </summary>
        public void updateSElementSQL(ref SElement se, DateTime dt)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
          
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    updateSElementSQL(ref myConnection, ref se);
                    updateScheduleLastModifiedSQL(ref myConnection, se.ScheduleID, dt);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("updateSElement error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        public void creeSElementSQL(ref System.Data.SqlClient.SqlConnection myConnection, ref SElement se)
        {
            string requete = "INSERT INTO ScheduleElements([SEName],[StartTime],[EndTime],[ScheduleID],[paramSE]) VALUES (@SEName,@maDate1,@maDate2,@scheduleID,@paramSE);";
            if (se.SEName == null) se.SEName = "";
            if (se.paramSE == null) se.paramSE = "";
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
            // With size 50, a longer name is cut to 50 characters when sent; paramSE uses -1, the
            // unlimited nvarchar(max) size.
            myCommand.Parameters.Add("@SEName", System.Data.SqlDbType.NVarChar, 50).Value = se.SEName == null ? "" : se.SEName;

            myCommand.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = se._StartTime;
            myCommand.Parameters.Add("@maDate2", System.Data.SqlDbType.DateTime).Value = se._EndTime;
            myCommand.Parameters.Add("@scheduleID", System.Data.SqlDbType.Int).Value = se.ScheduleID;
            myCommand.Parameters.Add("@paramSE", System.Data.SqlDbType.NVarChar, -1).Value = se.paramSE == null ? "" : se.paramSE;

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            // Reuses the same command; the insert parameters stay attached but are not referenced
            // by this text.
            requete = "Select @@Identity";
            myCommand.CommandText = requete;
            // @@Identity comes back as a decimal, so Convert.ToInt32 turns it into the int id.
            se.CompteurSE = Convert.ToInt32(myCommand.ExecuteScalar());
            myCommand.Dispose();
        }

        /// <summary>
        /// Updates the name, times and paramSE of the row with se.CompteurSE. ScheduleID is not
        /// written here, so moving an element to another schedule goes through
        /// updateSElementLevelSQL. If no row matches, nothing changes and no error is raised.
        /// </summary>
        public void updateSElementSQL(ref System.Data.SqlClient.SqlConnection myConnection, ref SElement se)
        {
            string requete = "UPDATE ScheduleElements SET [SEName]=@SEName,[StartTime]=@maDate1,[EndTime]=@maDate2,[paramSE]=@paramSE WHERE (([CompteurSE])=@compteurSE);";
            if (se.SEName == null) se.SEName = "";
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Parameters.Add("@SEName", System.Data.SqlDbType.NVarChar, 50).Value = se.SEName == null ? "" : se.SEName;

            myCommand.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = se._StartTime;
            myCommand.Parameters.Add("@maDate2", System.Data.SqlDbType.DateTime).Value = se._EndTime;
            myCommand.Parameters.Add("@compteurSE", System.Data.SqlDbType.Int).Value = se.CompteurSE;

            myCommand.Parameters.Add("@paramSE", System.Data.SqlDbType.NVarChar, -1).Value = se.paramSE == null ? "" : se.paramSE;

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Opens a connection and changes only which schedule the element belongs to; failures only
        /// set error.
        /// </summary>
        public void updateSElementLevelSQL(SElement se)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
          
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string requete = "UPDATE ScheduleElements SET [ScheduleID]=@ScheduleID WHERE (([CompteurSE])=@CompteurSE);";
                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
                    myCommand.Parameters.Add("@ScheduleID", System.Data.SqlDbType.Int).Value = se.ScheduleID;
                    myCommand.Parameters.Add("@CompteurSE", System.Data.SqlDbType.Int).Value = se.CompteurSE;

                    myCommand.Connection = myConnection;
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
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Opens a connection, saves or creates se through updateSElementOuCreeSQL, then stamps
        /// schedule scheduleID with dt.
        /// </summary>
        public void updateSElementSQL(ref SElement se, int scheduleID, int idUser, DateTime dt)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
           
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    updateSElementOuCreeSQL(ref myConnection, ref se, scheduleID, idUser);
                    updateScheduleLastModifiedSQL(ref myConnection, scheduleID, dt);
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
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Updates se if its id exists, otherwise inserts it. An id of 0 means a new element, which
        /// is first placed under scheduleID. A nonzero id that is not found is inserted under
        /// se.ScheduleID as it stands and gets a new id.
        /// </summary>
        public void updateSElementOuCreeSQL(ref System.Data.SqlClient.SqlConnection myConnection, ref SElement se, int scheduleID, int idUser)
        {
            if (se.CompteurSE == 0)
            {
                se.ScheduleID = scheduleID;
                creeSElementSQL(ref myConnection, ref se);
            }
            else
            {

                string requete = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.CompteurSE)=@CompteurSE));";
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
                myCommand.Connection = myConnection;
                myCommand.Parameters.Add("@CompteurSE", System.Data.SqlDbType.Int).Value = se.CompteurSE;

                System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();

                // The reader is closed in both branches before the update or insert runs, since
                // those use the same connection.
                if (myReader.Read())
                {
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                    updateSElementSQL(ref myConnection, ref se);
                }
                else
                {
                    myReader.Close();

                    myReader.Dispose();

                    myCommand.Dispose();
                    creeSElementSQL(ref myConnection, ref se);
                }
            }
            // Runs after either branch, so the type 2 log row records the final CompteurSE,
            // whether new or existing.
            if (idUser != 0)
            {
                logs log = new logs();
                log.dt = DateTime.Now;
                log.idElt = se.CompteurSE;
                log.idUser = idUser;
                log.type = 2;
                logsInsertSQL(myConnection, log);
            }
            
            
        }

        /// <summary>
        /// Opens a connection for the delete below; errors only set error.
        /// </summary>
        public void detruitSElementSQL(int compteurSE, int idUser)
        {
            System.Data.SqlClient.SqlConnection myConnection = null;
           
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    detruitSElementSQL(ref myConnection, compteurSE, idUser);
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
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
        }

        /// <summary>
        /// Deletes the element row, then all of its items by SEID, then writes a log row of type 4
        /// even when idUser is 0.
        /// </summary>
        public void detruitSElementSQL(ref System.Data.SqlClient.SqlConnection myConnection, int compteurSE, int idUser)
        {

            AjouteDebugSQL("doit detruire SElement Compteur1:" + compteurSE.ToString());

            string requete = "DELETE FROM ScheduleElements WHERE ((CompteurSE)=@compteurSE);";
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@compteurSE", System.Data.SqlDbType.Int).Value = compteurSE;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
            requete = "DELETE FROM ScheduleElementItems WHERE ((SEID)=@compteurSE);";
            myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@compteurSE", System.Data.SqlDbType.Int).Value = compteurSE;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            logs log = new logs();
            log.dt = DateTime.Now;
            log.idElt = compteurSE;
            log.idUser = idUser;
            log.type = 4;
            logsInsertSQL(myConnection, log);
        }

        /// <summary>
        /// Maps one ScheduleElementItems row by position: 0 CompteurSEI, 1 SEID, 2 MediaItemID, 3
        /// typeSEI, 4 order, 5 _condSEI, 6 _duration, 7 _paramSEI, 8 _FlagsWA. NULL columns keep
        /// the defaults of a new SEItem.
        /// </summary>
        public SEItem readSEItemSQL(System.Data.SqlClient.SqlDataReader myReader)
        {
            SEItem SEI = new SEItem();
            if (!myReader.IsDBNull(0)) SEI.CompteurSEI = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1)) SEI.SEID = myReader.GetInt32(1);
            if (!myReader.IsDBNull(2)) SEI.MediaItemID = myReader.GetInt32(2);
            if (!myReader.IsDBNull(3)) SEI.typeSEI = myReader.GetInt32(3);
            if (!myReader.IsDBNull(4)) SEI.order = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5)) SEI._condSEI = myReader.GetString(5);
            if (!myReader.IsDBNull(6)) SEI._duration = myReader.GetInt32(6);
            if (!myReader.IsDBNull(7)) SEI._paramSEI = myReader.GetString(7);
            if (!myReader.IsDBNull(8)) SEI._FlagsWA = myReader.GetInt32(8);
            return SEI;

        }

        /// <summary>
        /// Appends the element's items, sorted by order1, to se._seil without clearing it, so
        /// calling it twice on the same element lists each item twice. se._seil must already exist.
        /// </summary>
        public void readAllSEItemOfSElementSQL(ref System.Data.SqlClient.SqlConnection myConnection,SElement se)
        {

            int leComp = se.CompteurSE;
            string requete = "SELECT * FROM ScheduleElementItems WHERE SEID=@SEID ORDER BY order1;";
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
            myCommand.Connection = myConnection;
            myCommand.Parameters.Add("@SEID", System.Data.SqlDbType.Int).Value = leComp;
            System.Data.SqlClient.SqlDataReader myReader;
            myReader = myCommand.ExecuteReader();
    
            while (myReader.Read())
            {
                SEItem SEI = readSEItemSQL(myReader);

                se._seil.Add(SEI);
                    
            }
                    

            myReader.Close();

            myReader.Dispose();

            myCommand.Dispose();


        }

        /// <summary>
        /// Opens a connection and returns the element whose CompteurSE equals ID, without its
        /// items. It returns null when no row matches or when an exception occurs; in that case the
        /// message goes to error and to the debug log.
        /// </summary>
        public SElement getScheduleElementSQL(int ID)
        {

            SElement s = null;
            System.Data.SqlClient.SqlConnection myConnection = null;
           
            try
            {
                myConnection = new System.Data.SqlClient.SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string requete = "SELECT * FROM ScheduleElements WHERE CompteurSE=@ID;";

                    System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(requete);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = ID;
                    System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();

                    // If several rows matched, the last one read would be kept.
                    while (myReader.Read())
                    {
                        s = readSElementSQL(myReader);
                    }

                    myReader.Close();

                    myReader.Dispose();

                    myCommand.Dispose();
                }

            }
            catch (Exception e)
            {
                error = e.Message;
                AjouteDebugSQL("getScheduleElementSQL error=" + e.Message);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
                    myConnection.Dispose();
                }

            }
            return s;
        }

    }
}
