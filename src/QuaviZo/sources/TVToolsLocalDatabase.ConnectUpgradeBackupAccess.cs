/*
 * Keeps the local database's schema current and handles its dated backups, integrity repair,
 * company login and first-time options for a company. On the OLE DB side, updateDatabaseDefinition
 * reads a stored schema version and, when it is below the target, replays a long list of table and
 * column creations and then stamps the target version. backupDatabase first prunes older dated
 * copies through cleanBackupDatabase; then, at most once per calendar day, it compacts an SQL CE
 * file when that engine is selected and copies the database into a backups folder. ConnectCE and
 * CreateOptionsCE each open their own SQL CE connection from the shared myConnectionString and
 * close it in finally. ConnectCE runs the CE schema update before checking credentials and records
 * each successful login in Journal. Failures are reported through the shared error field, through
 * TVT.AjouteDebug, or in repairDatabaseCE's returned text, rather than thrown.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        #region Update Database

        ////////////////////////////////////////////////////////////////
        // updateDatabase
        ////////////////////////////////////////////////////////////////
        public void updateDatabaseDefinition(ref OleDbConnection myConnection)
        {
            // Brings the OLE DB database up to schema version actualDatabaseVersion. The row read
            // from databaseVersion decides whether anything runs. A stored value below the target,
            // a NULL version or an empty table all lead to the full upgrade list. A value at or
            // above the target leaves the schema untouched. The connection is passed by ref and is
            // used as it is: the method neither opens nor closes it.
            try
            {
                string database_chaine_SQL = "SELECT * FROM databaseVersion;";
                OleDbCommand database_commande = new OleDbCommand(database_chaine_SQL);
                database_commande.Connection = myConnection;

                // Target schema version. Databases storing a lower number run the whole creation
                // list below. Raising this constant is what makes existing installations replay
                // the list, including any calls added to it.
                int actualDatabaseVersion = 110;
                // Stays 0 unless a non-NULL stored version is read, so an empty table and a NULL
                // value both count as the oldest schema.
                int databaseVersion = 0;
                // Set to 1 when the upgrade block must run; 0 leaves the database as it is.
                int updated = 0;

                OleDbDataReader database_lecteur = database_commande.ExecuteReader();
                // Only the first row of databaseVersion is read; any further rows are ignored.
                if (database_lecteur.Read())
                {
                    string version = database_lecteur["version"].ToString();
                    // The comparison uses the column at ordinal 1, read as Int32; a NULL there
                    // leaves databaseVersion at 0. Example: a stored 109 gives 109 < 110, so
                    // updated becomes 1, while a stored 110 or more skips the upgrade.
                    if (!database_lecteur.IsDBNull(1))
                    {
                        databaseVersion = database_lecteur.GetInt32(1);
                    }

                    if (databaseVersion < actualDatabaseVersion)
                    {
                        updated = 1;
                    }
                }
                else
                {
                    // Empty table: a row is created holding the current value of databaseVersion,
                    // which is 0 here, and the upgrade is forced. The UPDATE at the end of the
                    // block then rewrites that row to actualDatabaseVersion.
                    database_chaine_SQL = "INSERT INTO databaseVersion([version]) VALUES (";
                    database_chaine_SQL += "'" + databaseVersion.ToString() + "');";
                    database_commande = new OleDbCommand(database_chaine_SQL);
                    database_commande.Connection = myConnection;
                    database_commande.ExecuteNonQuery();
                    database_commande.Dispose();
                    updated = 1;
                }

                // Nothing in this block looks at which earlier version the database came from.
                // Every statement runs on each upgrade, so going from 109 to 110 replays exactly
                // the same calls as starting from an empty table.
                if (updated == 1)
                {
                    // Sets bufMemo1 to an empty string on every row of mainOptions, then does the
                    // same for usersOptions; neither statement has a WHERE clause. OLE DB binds ?
                    // placeholders by position, so the @bufMemo1 name only labels the parameter.
                    database_chaine_SQL = "UPDATE mainOptions SET mainOptions.[bufMemo1]=?;";
                    database_commande = new OleDbCommand(database_chaine_SQL);
                    database_commande.Parameters.Add("@bufMemo1", OleDbType.Char, 255).Value = "";
                    database_commande.Connection = myConnection;
                    database_commande.ExecuteNonQuery();
                    database_commande.Dispose();
                    database_chaine_SQL = "UPDATE usersOptions SET usersOptions.[bufMemo1]=?;";
                    database_commande = new OleDbCommand(database_chaine_SQL);
                    database_commande.Parameters.Add("@bufMemo1", OleDbType.Char, 255).Value = "";
                    database_commande.Connection = myConnection;
                    database_commande.ExecuteNonQuery();
                    database_commande.Dispose();

                    // Each call passes a table name, a column name and a Jet SQL type word (Memo,
                    // Long, Yes/No, datetime, Text(n)). Because the list is replayed in full on
                    // each upgrade, it relies on createField and createTable coping with items
                    // that already exist. An exception escaping any of them jumps to the catch
                    // below and skips the final version update.
                    createField(ref myConnection, "Companies", "key", "Memo");
                    createField(ref myConnection, "MediaItems", "company_ID", "Long");
                    createField(ref myConnection, "MediaItems", "flag", "Yes/No");
                    createField(ref myConnection, "MediaItems", "Duration", "Long");
                    createField(ref myConnection, "MediaItems", "paramSEI", "Memo");
                    createField(ref myConnection, "MediaItems", "condSEI", "Memo");
                    createField(ref myConnection, "MediaItems", "descriptionRTF", "Memo"); //v4.4.10 20-02-28
                    createField(ref myConnection, "MediaItems", "typeIDRens", "Long");
                    createField(ref myConnection, "MediaItems", "realName", "Text(255)");//Ticket #202201262132306.616 : renommer des médias
                    createField(ref myConnection, "MediaItems", "created", "datetime");
                    createField(ref myConnection, "MediaItems", "encoded", "Long");
                    createField(ref myConnection, "ScheduleElements", "paramSE", "Memo");
                    createField(ref myConnection, "ScheduleElementItems", "order", "Long");
                    createField(ref myConnection, "ScheduleElementItems", "condSEI", "Memo");
                    createField(ref myConnection, "ScheduleElementItems", "duration", "Long");
                    createField(ref myConnection, "ScheduleElementItems", "paramSEI", "Memo");
                    // The table is created before the createField calls that add its columns. Keep
                    // that order when adding a new table, since those columns target the table
                    // created here.
                    createTable(ref myConnection, "ScheduleGroups", "compteur");
                    createField(ref myConnection, "ScheduleGroups", "level", "Long");
                    createField(ref myConnection, "ScheduleGroups", "name", "Text(50)");
                    createField(ref myConnection, "ScheduleGroups", "company_ID", "Long");
                    createField(ref myConnection, "ScheduleGroups", "dirType", "Long");
                    createField(ref myConnection, "ScheduleGroups", "Duration", "Long");
                    //v3.3.8.4 AutomSE classes de créneaux
                    createField(ref myConnection, "ScheduleLevels", "paramSL", "Memo");
                    createField(ref myConnection, "mainOptions", "bufMemo1", "Memo");
                    createField(ref myConnection, "mainOptions", "bufMemo2", "Memo");
                    createField(ref myConnection, "usersOptions", "bufMemo1", "Memo");
                    createField(ref myConnection, "usersOptions", "bufMemo2", "Memo");
                    createField(ref myConnection, "users", "startingLevel", "Long");// v3.5.2.2 plus utilisé mais gardé pour compatibilité
                    createField(ref myConnection, "users", "rightString", "Memo");//v3.4.5.1
                    createField(ref myConnection, "ScheduleGroups", "title", "Text(255)");//Ticket#20200627113650824
                    createField(ref myConnection, "ScheduleGroups", "description", "Text(255)");//Ticket#20200627113650824
                    createField(ref myConnection, "ScheduleGroups", "paramSEI", "Memo");//Ticket#20200627113650780 logos, images dates de validité (utilisé avec un flag pour l'instant
                    createField(ref myConnection, "ScheduleGroups", "condSEI", "Memo");//Ticket#202101161622248.528 Ecran designé => Conditions
                    createField(ref myConnection, "users", "startingLevelDesigns", "Long");
                    createField(ref myConnection, "users", "startingLevelVideos", "Long");
                    createField(ref myConnection, "users", "startingLevelGroups", "Long");
                    createField(ref myConnection, "users", "startingLevelTemplates", "Long");
                    // v3.4.13
                    createTable(ref myConnection, "RensCategory", "compteur");
                    createField(ref myConnection, "RensCategory", "catNum", "Long");
                    createField(ref myConnection, "RensCategory", "catName", "Text(50)");
                    // v3.4.13 jobs
                    createTable(ref myConnection, "jobs", "compteur");
                    createField(ref myConnection, "jobs", "typeJob", "Long");
                    createField(ref myConnection, "jobs", "doneJob", "Long");
                    createField(ref myConnection, "jobs", "errorJob", "Memo");
                    createField(ref myConnection, "jobs", "numID", "Long");
                    createField(ref myConnection, "jobs", "user", "Text(255)");
                    createField(ref myConnection, "jobs", "creationDate", "datetime");
                    createField(ref myConnection, "jobs", "effectiveDate", "datetime");
                    createField(ref myConnection, "jobs", "s1", "Text(255)");
                    createField(ref myConnection, "jobs", "s2", "Text(255)");
                    createField(ref myConnection, "jobs", "s3", "Text(255)");
                    createField(ref myConnection, "jobs", "s4", "Text(255)");
                    createField(ref myConnection, "jobs", "s5", "Text(255)");
                    createField(ref myConnection, "jobs", "s6", "Text(255)");
                    createField(ref myConnection, "jobs", "s7", "Text(255)");
                    createField(ref myConnection, "jobs", "s8", "Text(255)");
                    createField(ref myConnection, "jobs", "v1", "Long");
                    createField(ref myConnection, "jobs", "v2", "Long");
                    createField(ref myConnection, "jobs", "v3", "Long");
                    createField(ref myConnection, "jobs", "v4", "Long");
                    createField(ref myConnection, "jobs", "v5", "Long");
                    createField(ref myConnection, "jobs", "v6", "Long");
                    createField(ref myConnection, "jobs", "v7", "Long");
                    createField(ref myConnection, "jobs", "v8", "Long");
                    // Journal
                    createTable(ref myConnection, "Journal", "IDMachine");
                    createField(ref myConnection, "Journal", "user", "Text(255)");
                    createField(ref myConnection, "Journal", "connexionDate", "datetime");
                    createField(ref myConnection, "Journal", "exitDate", "datetime");
                    createField(ref myConnection, "Journal", "param", "Text(255)");
                    createField(ref myConnection, "Journal", "val", "Long");
                    // Journal modif
                    createTable(ref myConnection, "JournalModif", "compteur");
                    createField(ref myConnection, "JournalModif", "IDMachine", "Long");
                    createField(ref myConnection, "JournalModif", "type", "Long");
                    createField(ref myConnection, "JournalModif", "numID", "Long");
                    createField(ref myConnection, "JournalModif", "lockDate", "datetime");
                    createField(ref myConnection, "JournalModif", "unlockDate", "datetime");
                    createField(ref myConnection, "JournalModif", "done", "Long");
                    createField(ref myConnection, "JournalModif", "user", "Text(255)");
                    createField(ref myConnection, "RensListeDef", "defaultValue", "Long");
                    createField(ref myConnection, "RensFields", "paramSEI", "Memo");
                    createTable(ref myConnection, "RensMemo", "compteur");
                    createField(ref myConnection, "RensMemo", "numID", "Long");
                    createField(ref myConnection, "RensMemo", "numeroChamp", "Long");
                    createField(ref myConnection, "RensMemo", "val", "Memo");
                    createField(ref myConnection, "RensCategory", "catOrder", "Long");
                    createField(ref myConnection, "RensCategory", "catColor", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX0", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX1", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX2", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX3", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX4", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX5", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX6", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX7", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX8", "Long");
                    createField(ref myConnection, "RensCategory", "bufVX9", "Long");
                    createField(ref myConnection, "RensCategory", "bufVS0", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS1", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS2", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS3", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS4", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS5", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS6", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS7", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS8", "Text(255)");
                    createField(ref myConnection, "RensCategory", "bufVS9", "Text(255)");
                    //v3.4.35
                    createTable(ref myConnection, "userProfiles", "compteur");
                    createField(ref myConnection, "userProfiles", "profile", "Text(255)");
                    createField(ref myConnection, "userProfiles", "profileName", "Text(255)");
                    // syncCloud
                    createTable(ref myConnection, "Serveurs", "compteur");
                    createField(ref myConnection, "Serveurs", "Company", "Text(255)");
                    createField(ref myConnection, "Serveurs", "key1", "Text(255)");
                    createField(ref myConnection, "Serveurs", "key2", "Text(255)");
                    createField(ref myConnection, "Serveurs", "URL", "Text(255)");
                    // This column name contains a space, so any Jet SQL statement naming it needs
                    // square brackets, as in [Last Connexion].
                    createField(ref myConnection, "Serveurs", "Last Connexion", "Text(255)");
                    createField(ref myConnection, "Serveurs", "Problem", "Long");
                    createField(ref myConnection, "Companies", "key1", "Long");
                    //v3.5.2.2
                    createField(ref myConnection, "users", "startingLevelTemplates1", "Text(255)");
                    //v3.4.42 
                    createField(ref myConnection, "users", "Admin", "Long");
                    createField(ref myConnection, "users", "referencedUser", "Long");
                    // v3.5.0
                    createField(ref myConnection, "users", "startingLevelDatabase", "Long");
                    createField(ref myConnection, "users", "startingLevelTemplates1b", "Long");
                    //v3.5.0 Applications Manager
                    createTable(ref myConnection, "Applications", "compteur");
                    createField(ref myConnection, "Applications", "company_ID", "Long");
                    createField(ref myConnection, "Applications", "name", "Text(255)");
                    createField(ref myConnection, "Applications", "Bdds", "Text(255)");
                    createField(ref myConnection, "Applications", "Level", "Long");
                    createField(ref myConnection, "Applications", "Param1", "Memo");
                    createField(ref myConnection, "Applications", "Param2", "Memo");
                    createField(ref myConnection, "Applications", "Param3", "Memo");
                    createField(ref myConnection, "Applications", "Param4", "Memo");
                    createField(ref myConnection, "Applications", "Param5", "Memo");
                    createField(ref myConnection, "Applications", "dirType", "Long");
                    createTable(ref myConnection, "ApplicationItems", "compteur");
                    createField(ref myConnection, "ApplicationItems", "dashboard", "Long");
                    createField(ref myConnection, "ApplicationItems", "type", "Long");
                    createField(ref myConnection, "ApplicationItems", "mid", "Long");
                    createField(ref myConnection, "ApplicationItems", "order", "Long");
                    createField(ref myConnection, "ApplicationItems", "name", "Text(255)");
                    createField(ref myConnection, "ApplicationItems", "Param1", "Memo");
                    createField(ref myConnection, "ApplicationItems", "Param2", "Memo");
                    createField(ref myConnection, "ApplicationItems", "Param3", "Memo");
                    createField(ref myConnection, "ApplicationItems", "Param4", "Memo");
                    createField(ref myConnection, "ApplicationItems", "Param5", "Memo");
                    createField(ref myConnection, "users", "dashboardNum", "Long");
                    //v3.5.0 Languages
                    createTable(ref myConnection, "Languages", "compteur");
                    createField(ref myConnection, "Languages", "name", "Text(50)");
                    createField(ref myConnection, "Languages", "extension", "Text(50)");
                    createField(ref myConnection, "Languages", "Default", "Long");
                    createField(ref myConnection, "Languages", "filename", "Text(255)");
                    createField(ref myConnection, "Languages", "order", "Long");
                    createField(ref myConnection, "users", "startingLevelDashboard", "Long");
                    createField(ref myConnection, "users", "startingLevelCommands", "Long");
                    createField(ref myConnection, "users", "startingLevelMD", "Long");
                    //v3.5.0 hotFolder
                    createTable(ref myConnection, "scheduledJobs", "compteur");
                    createField(ref myConnection, "scheduledJobs", "company_ID", "Long");
                    createField(ref myConnection, "scheduledJobs", "level", "Long");
                    createField(ref myConnection, "scheduledJobs", "name", "Text(255)");
                    createField(ref myConnection, "scheduledJobs", "type", "Long");
                    createField(ref myConnection, "scheduledJobs", "recurType", "Long");
                    createField(ref myConnection, "scheduledJobs", "recurInterval", "Long");
                    createField(ref myConnection, "scheduledJobs", "beginDate", "datetime");
                    createField(ref myConnection, "scheduledJobs", "endDate", "datetime");
                    createField(ref myConnection, "scheduledJobs", "jobDate", "datetime");
                    createField(ref myConnection, "scheduledJobs", "lastExecuted", "datetime");
                    createField(ref myConnection, "scheduledJobs", "Param1", "Memo");
                    createField(ref myConnection, "scheduledJobs", "Param2", "Memo");
                    createField(ref myConnection, "scheduledJobs", "Param3", "Memo");
                    createField(ref myConnection, "scheduledJobs", "Param4", "Memo");
                    createField(ref myConnection, "scheduledJobs", "Param5", "Memo");
                    //v3.5.0 messageManager
                    createTable(ref myConnection, "MMessages", "compteur");
                    createField(ref myConnection, "MMessages", "company_ID", "Long");
                    createField(ref myConnection, "MMessages", "name", "Text(255)");
                    createField(ref myConnection, "MMessages", "Bdds", "Text(255)");
                    createField(ref myConnection, "MMessages", "Level", "Long");
                    createField(ref myConnection, "MMessages", "Param1", "Memo");
                    createField(ref myConnection, "MMessages", "Param2", "Memo");
                    createField(ref myConnection, "MMessages", "Param3", "Memo");
                    createField(ref myConnection, "MMessages", "Param4", "Memo");
                    createField(ref myConnection, "MMessages", "Param5", "Memo");
                    createField(ref myConnection, "MMessages", "dirType", "Long");
                    createTable(ref myConnection, "MMessageItems", "compteur");
                    createField(ref myConnection, "MMessageItems", "dashboard", "Long");
                    createField(ref myConnection, "MMessageItems", "type", "Long");
                    createField(ref myConnection, "MMessageItems", "mid", "Long");
                    createField(ref myConnection, "MMessageItems", "order", "Long");
                    createField(ref myConnection, "MMessageItems", "name", "Text(255)");
                    createField(ref myConnection, "MMessageItems", "Param1", "Memo");
                    createField(ref myConnection, "MMessageItems", "Param2", "Memo");
                    createField(ref myConnection, "MMessageItems", "Param3", "Memo");
                    createField(ref myConnection, "MMessageItems", "Param4", "Memo");
                    createField(ref myConnection, "MMessageItems", "Param5", "Memo");
                    createField(ref myConnection, "MMessageItems", "dt", "datetime");
                    createField(ref myConnection, "users", "startingLevelMessage", "Long");
                    createField(ref myConnection, "users", "param1", "Memo");
                    createField(ref myConnection, "users", "param2", "Memo");
                    createField(ref myConnection, "users", "param3", "Memo");
                    createField(ref myConnection, "users", "param4", "Memo");
                    createField(ref myConnection, "users", "param5", "Memo");
                    createTable(ref myConnection, "Licences", "compteur");
                    createField(ref myConnection, "Licences", "Level", "Long");
                    createField(ref myConnection, "Licences", "name", "Text(255)");
                    createField(ref myConnection, "Licences", "Param1", "Memo");
                    createField(ref myConnection, "Licences", "Param2", "Memo");
                    createField(ref myConnection, "Licences", "Param3", "Memo");
                    //v3.5.0 Specific treatments to Tunisia
                    createField(ref myConnection, "ScheduleLevels", "ParamSL1", "Memo");
                    //v3.5.0 bookingModule
                    createTable(ref myConnection, "bookingElt", "compteur");
                    createField(ref myConnection, "bookingElt", "company_ID", "Long");
                    createField(ref myConnection, "bookingElt", "filename", "Text(255)");
                    createField(ref myConnection, "bookingElt", "mode", "Long");
                    createField(ref myConnection, "bookingElt", "mode1", "Long");
                    createField(ref myConnection, "bookingElt", "Description", "Memo");
                    createField(ref myConnection, "bookingElt", "nbreJours", "Long");
                    createField(ref myConnection, "bookingElt", "nbreJours1", "Long");
                    createField(ref myConnection, "bookingElt", "url", "Text(255)");
                    createField(ref myConnection, "bookingElt", "user", "Text(255)");
                    createField(ref myConnection, "bookingElt", "password", "Text(255)");
                    createField(ref myConnection, "bookingElt", "logoID", "Long");
                    createField(ref myConnection, "bookingElt", "logo", "Text(255)");
                    createField(ref myConnection, "bookingElt", "calendarNum", "Long");
                    createField(ref myConnection, "bookingElt", "TVTKeyID", "Text(255)");
                    createField(ref myConnection, "bookingElt", "TVTKeyRoomListG", "Text(255)");
                    createField(ref myConnection, "bookingElt", "Flags1", "Long");
                    createField(ref myConnection, "bookingElt", "Flags2", "Long");
                    createField(ref myConnection, "bookingElt", "Param1", "Memo");
                    createField(ref myConnection, "bookingElt", "Param2", "Memo");
                    createField(ref myConnection, "bookingElt", "Param3", "Memo");
                    createField(ref myConnection, "bookingElt", "Param4", "Memo");
                    createField(ref myConnection, "bookingElt", "Param5", "Memo");
                    createTable(ref myConnection, "Site", "compteur");
                    createField(ref myConnection, "Site", "bookingElt", "Long");
                    createField(ref myConnection, "Site", "name", "Text(255)");
                    createField(ref myConnection, "Site", "Description", "Memo");
                    createField(ref myConnection, "Site", "Flags1", "Long");
                    createField(ref myConnection, "Site", "Flags2", "Long");
                    createField(ref myConnection, "Site", "Param1", "Memo");
                    createField(ref myConnection, "Site", "Param2", "Memo");
                    createField(ref myConnection, "Site", "Param3", "Memo");
                    createField(ref myConnection, "Site", "Param4", "Memo");
                    createField(ref myConnection, "Site", "Param5", "Memo");
                    createTable(ref myConnection, "Room", "compteur");
                    createField(ref myConnection, "Room", "site", "Long");
                    createField(ref myConnection, "Room", "name", "Text(255)");
                    createField(ref myConnection, "Room", "Description", "Memo");
                    createField(ref myConnection, "Room", "calendarName", "Text(255)");
                    createField(ref myConnection, "Room", "calendarID", "Text(255)");
                    createField(ref myConnection, "Room", "user", "Text(255)");
                    createField(ref myConnection, "Room", "password", "Text(255)");
                    createField(ref myConnection, "Room", "type", "Long");
                    createField(ref myConnection, "Room", "capacity", "Long");
                    createField(ref myConnection, "Room", "Flags1", "Long");
                    createField(ref myConnection, "Room", "Flags2", "Long");
                    createField(ref myConnection, "Room", "logoID", "Long");
                    createField(ref myConnection, "Room", "logo", "Text(255)");
                    createField(ref myConnection, "Room", "mid", "Long");
                    createField(ref myConnection, "Room", "order", "Long");
                    createField(ref myConnection, "Room", "Param1", "Memo");
                    createField(ref myConnection, "Room", "Param2", "Memo");
                    createField(ref myConnection, "Room", "Param3", "Memo");
                    createField(ref myConnection, "Room", "Param4", "Memo");
                    createField(ref myConnection, "Room", "Param5", "Memo");
                    createField(ref myConnection, "MediaItems", "masterLevel", "Long");
                    createField(ref myConnection, "users", "headLevelDesigns", "Long");
                    createField(ref myConnection, "users", "headLevelVideos", "Long");
                    createField(ref myConnection, "users", "headLevelTemplates", "Long");
                    createField(ref myConnection, "users", "headLevelDatabase", "Long");
                    createField(ref myConnection, "users", "headLevelTemplates1b", "Long");
                    createField(ref myConnection, "users", "headLevel", "Long");
                    createField(ref myConnection, "ScheduleLevels", "masterLevel", "Long");
                    createField(ref myConnection, "users", "bookingConfigurationNum", "Long");

                    // The version is stamped last. If any statement above throws, control goes
                    // straight to the catch and the stored version keeps its old value, so the
                    // whole block runs again on the next call. The value is an int concatenated
                    // into the text, so no parameter is used.
                    database_chaine_SQL = "UPDATE databaseVersion SET databaseVersion.[version]=" + actualDatabaseVersion.ToString() + ";";
                    database_commande = new OleDbCommand(database_chaine_SQL);
                    database_commande.Connection = myConnection;
                    database_commande.ExecuteNonQuery();
                    database_commande.Dispose();
                }
            }
            catch (Exception errorMsg)
            {
                // Every error in the method ends here and is only passed to TVT.AjouteDebug. The
                // caller gets no return value and no exception, so a failed upgrade shows up only
                // through that call.
                TVT.AjouteDebug("updateDatabaseDefinition error:" + errorMsg.Message);
            }
        }

        /// <summary>
        /// Prunes dated backup copies in databasePath\backups. It scans a 28-day window that starts
        /// three days before today and deletes every backup found there except the oldest. Copies
        /// from today, yesterday and the day before fall outside the window and are not touched
        /// here. Copies older than 30 days are never looked at, so they remain.
        /// </summary>
        public void cleanBackupDatabase(string databasePath, string databaseName)
        {
            try
            {
                List<string> backupList = new List<string>();
                DateTime dt = DateTime.Now;
                
                // Splits databaseName at its last dot. A name without a dot gives -1, and
                // Substring(0, -1) then throws ArgumentOutOfRangeException, which the catch
                // reports; no file is deleted in that case. Backup names take TVT.extDB as their
                // extension, not the one found in databaseName.
                int posExt = databaseName.LastIndexOf(".");
                string ext = databaseName.Substring(posExt + 1);
                string shortName = databaseName.Substring(0, posExt);

                // Starts two days back. The loop subtracts a day before building each name, so the
                // first date examined is three days back.
                TimeSpan toSubtract = new TimeSpan(+2, 0, 0, 0, 0);
                dt = dt.Subtract(toSubtract);

                // With today as day D, the 28 iterations check D-3, D-4, down to D-30 in that
                // order, so backupList runs from newest to oldest.
                for (int i=0;i<28;i++)
                {
                    toSubtract = new TimeSpan(+1, 0, 0, 0, 0);
                    dt = dt.Subtract(toSubtract);
                    // This name must match the one built in backupDatabase (short name, dash,
                    // yyyy-MM-dd date, TVT.extDB extension), or existing backups will not be
                    // found.
                    string bckDBName = shortName+"-" + dt.ToString("yyyy-MM-dd") + "."+TVT.extDB;
                    string bckFilename = databasePath + "\\backups\\" + bckDBName;
                    if (TVT.isFileExist(bckFilename))
                    {
                        backupList.Add(bckFilename);
                    }
                }
                // Keeps the last entry, which is the oldest backup found. Example: files for D-3,
                // D-10 and D-25 give a list of three, so indexes 0 and 1 are deleted and D-25
                // stays. When only one file is found, it is left alone.
                if (backupList.Count > 1)
                {
                    for(int j = 0; j < backupList.Count-1; j++)
                    {
                        // If a delete throws, for example on a locked file, the catch ends the
                        // loop, and the later entries in the list stay on disk.
                        File.Delete(backupList[j]);
                    }
                }
            }
            catch (Exception errorMsg) { TVT.AjouteDebug("backupDatabase error:" + errorMsg.Message); }
        }

        /// <summary>
        /// Makes at most one backup per calendar day. It prunes old copies first. Then, if no file
        /// with today's date exists yet, it compacts the SQL CE database when that engine is
        /// selected and copies the database file into the backups folder. A second call on the same
        /// day does only the pruning.
        /// </summary>
        public void backupDatabase(string databasePath, string databaseName)
        {
            // Pruning runs before the new copy and outside the try below. cleanBackupDatabase
            // catches its own exceptions, so a pruning failure does not stop the backup.
            cleanBackupDatabase(databasePath, databaseName);

            try
            {
                DateTime dt = DateTime.Now;
                // Same split as in cleanBackupDatabase. A name without a dot throws here, the
                // catch reports it, and no copy is made.
                int posExt = databaseName.LastIndexOf(".");
                string ext = databaseName.Substring(posExt+1);
                string shortName = databaseName.Substring(0,posExt);

                string bckDBName = shortName + "-" + dt.ToString("yyyy-MM-dd") + "."+TVT.extDB;
                string bckFilename = databasePath +"\\backups\\" + bckDBName;
                string srcFilename = databasePath +"\\" + databaseName;
                // The date in the file name is the existence check. Once today's copy exists,
                // neither compaction nor copy happens again until the date changes.
                if (!TVT.isFileExist(bckFilename))
                {
                    // typeDB 1 selects the SQL CE path. Other values skip compaction and copy the
                    // file as it is.
                    if (TVT.typeDB == 1)
                    {
                        // compact database
                        try
                        {
                            // Compact(null) compacts the file in place, using myConnectionString.
                            // A failure only sets the error field, and the copy below still runs
                            // on the uncompacted file.
                            SqlCeEngine SQLCEng = new SqlCeEngine(myConnectionString);

                            // Perform a databse compaction.
                            SQLCEng.Compact(null);

                            // Dispose the engine once compaction is done.
                            SQLCEng.Dispose();
                        }
                        catch (Exception errorMsg)
                        {
                            error = errorMsg.Message;
                        }
                    }

                    // This runs before File.Copy, which throws if the target folder does not
                    // exist.
                    TVT.creeTousDirectory(bckFilename);
                    // overwrite is true, but the existence check above means the target is
                    // normally absent. A failure here is only reported through the outer catch.
                    File.Copy(srcFilename, bckFilename, true);
                }
            }
            catch (Exception errorMsg) { TVT.AjouteDebug("backupDatabase error:" + errorMsg.Message); }

        }


        /// <summary>
        /// Returns true only when the SQL CE 4.0 assembly loads by its full strong name and a
        /// provider factory is registered under the invariant name System.Data.SqlServerCe.4.0. A
        /// check that fails with one of the caught exception types stores the message in error and
        /// returns false.
        /// </summary>
        public bool IsV40Installed()
        {
            try
            {
                // Only FileNotFoundException is caught here. Other load failures, such as
                // FileLoadException or BadImageFormatException, reach the caller.
                System.Reflection.Assembly.Load("System.Data.SqlServerCe, Version=4.0.0.0, Culture=neutral, PublicKeyToken=89845dcd8080cc91");
            }
            catch (FileNotFoundException errorMsg)
            {
                error = errorMsg.Message;
                return false;
            }
            try
            {
                // The lookup itself is the test. GetFactory throws ArgumentException when the
                // invariant name is not registered, and ConfigurationException when the provider
                // configuration cannot be read.
                System.Data.Common.DbProviderFactory dbFactoryProvider = System.Data.Common.DbProviderFactories.GetFactory("System.Data.SqlServerCe.4.0");
            }
            catch (System.Configuration.ConfigurationException errorMsg)
            {
                error = errorMsg.Message;
                return false;
            }
            catch (ArgumentException errorMsg)
            {
                error = errorMsg.Message;
                return false;
            }
            return true;
        }


        #endregion

        #region Specific SQL CE10 functions

        /// <summary>
        /// Checks the SQL CE file with Verify. If that fails, it repairs the file by deleting
        /// corrupted rows and verifies again. The returned text is a report whose lines are
        /// separated by \r\n. When the database verifies on the first try and mode is true, the
        /// file is also shrunk. Any exception is caught and appended to the report.
        /// </summary>
        public string repairDatabaseCE(bool mode)
        {
            string result = "";
            try
            {
                SqlCeEngine SQLCEng = new SqlCeEngine(myConnectionString);
    
                // Corrupted path: the method returns from inside this block, so mode is ignored
                // and no shrink follows a repair.
                if (!SQLCEng.Verify())
                {
                    result = "repairDatabaseCE: Database is corrupted.";

                    try
                    {
                        // RepairOption.DeleteCorruptedRows discards rows that cannot be recovered,
                        // so a repair can lose data. A failed repair is noted, and the second
                        // Verify still decides the last line of the report.
                        SQLCEng.Repair(null, RepairOption.DeleteCorruptedRows);
                    }
                    catch (Exception errorMsg)
                    {
                        result += "\r\nrepairDatabaseCE exception error:" + errorMsg.Message;
                    }
                    // Example report after a successful repair: "repairDatabaseCE: Database is
                    // corrupted." followed by "Now Database is OK" on the next line.
                    if (!SQLCEng.Verify())
                    {
                        result += "\r\nalways corrupted";
                    }
                    else
                    {
                        result += "\r\nNow Database is OK";
                    }

                    return result;
                }

                // Reached only when the first Verify succeeded.
                result = "repairDatabaseCE: Database is OK";

                if (mode)
                {
                    // Shrink reclaims free pages in place and runs only when mode is true.
                    SQLCEng.Shrink();
                }
            }
            catch (Exception errorMsg)
            {
                // If the engine constructor or the first Verify throws, result is still empty
                // here, so the report starts with a line break.
                result += "\r\nrepairDatabaseCE exception error2:" + errorMsg.Message;
            }
            return result;
        }

        /// <summary>
        /// Logs a company in on the SQL CE database. The return value is the companyID, as a
        /// string, of the first Companies row whose Name and password match. It is "0" when no row
        /// matches, or when an error happens before the match. Through the ref parameters it also
        /// returns prot, parsed from key1; codeServer, from key; and BDDID, the identity of the
        /// Journal row written for a successful login. error is reset on entry and holds the last
        /// exception message.
        /// </summary>
        public string ConnectCE(string myPassword, string myCompany, ref int BDDID, string user, ref string codeServer,ref int prot)
        {
            // All outputs are reset first, so an unmatched or failed login never hands back values
            // left from a previous call.
            error = null;
            prot = 0;
            string result = "0";
            BDDID = 0;
            SqlCeConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit, which keeps the tick count
            // non-negative after Environment.TickCount wraps. The value is used only for the
            // optional duration trace.
            int tickCountBefore = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // The schema update runs on every login, on the same open connection, before
                    // the credentials query. If an exception escapes it, the catch below ends the
                    // login with result "0".
                    updateDatabaseDefinitionCE(ref myConnection);

                    // Name and password are bound as parameters. A null company or password is
                    // sent as an empty string, so it matches only rows whose stored value is an
                    // empty string.
                    string database_chaine_SQL = "SELECT * FROM Companies WHERE ((Name=@name) AND (password=@password));";
                    // Only the query text is traced, not the parameter values.
                    TVT.AjouteDebug("ConnectCE query=" + database_chaine_SQL);
                    SqlCeCommand database_commande = new SqlCeCommand(database_chaine_SQL);
                    database_commande.Parameters.AddWithValue("@name", myCompany ?? "");
                    database_commande.Parameters.AddWithValue("@password", myPassword ?? "");
                    database_commande.Connection = myConnection;

                    SqlCeDataReader database_lecteur = database_commande.ExecuteReader();
                    if (database_lecteur.Read())
                    {
                        // key1 is parsed into prot first; if parsing throws, the exception is
                        // swallowed and prot stays 0. result is then overwritten with companyID,
                        // so key1 never reaches the return value.
                        result = database_lecteur["key1"].ToString();
                        try
                        {
                            prot = myIntParse(result);
                        }
                        catch { }

                        result = database_lecteur["companyID"].ToString();
                        // A NULL key column reads as DBNull, whose ToString gives an empty string.
                        codeServer = database_lecteur["key"].ToString();
                        if (codeServer == null)
                        {
                            codeServer = "";
                        }
                    }
                    database_lecteur.Close();
                    database_lecteur.Dispose();

                    // A result still equal to "0" means no matching row. A row whose companyID is
                    // itself 0 is treated the same way, and no Journal row is written.
                    if (result != "0")
                    {
                        // The login timestamp comes from local time and is inserted as a literal
                        // string in yyyy-MM-dd HH:mm:ss form. Only the user name goes through a
                        // parameter, and a null user is sent as an empty string.
                        string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        database_chaine_SQL = "INSERT INTO Journal([user],[connexionDate]) VALUES (";
                        database_chaine_SQL += "?,";
                        database_chaine_SQL += "'" + date + "');";
                        database_commande = new SqlCeCommand(database_chaine_SQL);
                        if (user == null)
                        {
                            database_commande.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = "";

                        }
                        else
                        {
                            database_commande.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user;
                        }
                        database_commande.Connection = myConnection;
                        database_commande.ExecuteNonQuery();

                        // The same command is reused with new text. @@IDENTITY returns the last
                        // identity value generated on this connection, which is the Journal row
                        // just inserted, and that number is handed back as BDDID.
                        string sqlQuery = "Select @@Identity";

                        database_commande.CommandText = sqlQuery;
                        BDDID = Convert.ToInt32(database_commande.ExecuteScalar());

                        database_commande.Dispose();
                    }
                }
            }
            catch (Exception errorMsg)
            {
                // If the Journal insert or the identity read fails after a match, result already
                // holds the companyID, so the caller gets a company ID while error is set.
                if (errorMsg.Message != null)
                {
                    TVT.AjouteDebug("ConnectCE error:" + errorMsg.Message);
                }
                error = errorMsg.Message;
            }
            finally
            {
                // The connection is closed and disposed whatever happened, so no connection stays
                // open between calls.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            // The trace covers the whole call, including opening the connection and the schema
            // update. Example: ticks of 1000 before and 1250 after log 250ms.
            if (TVT.traceDuration)
            {
                int tickCountAfter = Environment.TickCount & Int32.MaxValue;
                int duration = tickCountAfter - tickCountBefore;
                TVT.AjouteDebug("Connect: duration of SQL: " + duration.ToString() + "ms");
            }
            return result;
        }

        /// <summary>
        /// Creates the options record for company_ID and returns it as read back from the database.
        /// A mainOptions row holding only company_ID is inserted first. Then either the options of
        /// masterCompany_ID or, when that id is 0, a new TVTOptionsEVW are passed to sauveOptions
        /// under company_ID. Finally chargeOptions loads the result.
        /// </summary>
        public TVTOptionsEVW CreateOptionsCE(int company_ID,int masterCompany_ID)
        {
            SqlCeConnection myConnection = null;
            int tickCountBefore = Environment.TickCount & Int32.MaxValue;
            TVTOptionsEVW result = null;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string database_chaine_SQL = "INSERT INTO mainOptions([company_ID]) VALUES (";
                    // company_ID is written as a quoted literal and is the only column given. The
                    // other mainOptions columns are left to the table's defaults or NULL.
                    database_chaine_SQL += "'" + company_ID.ToString() + "');";

                    SqlCeCommand database_commande = new SqlCeCommand(database_chaine_SQL);
                    database_commande.Connection = myConnection;
                    database_commande.ExecuteNonQuery();

                    database_commande.Dispose();
                }
            }
            catch (Exception errorMsg)
            {
                // An insert failure is only recorded. The load and save steps after finally still
                // run.
                error = errorMsg.Message;
                TVT.AjouteDebug("CreateOptionsCE error=" + error.ToString());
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
            if (TVT.traceDuration)
            {
                int tickCountAfter = Environment.TickCount & Int32.MaxValue;
                int duration = tickCountAfter - tickCountBefore;

                TVT.AjouteDebug("CreateOptions: duration of SQL: " + duration.ToString() + "ms");
            }

            // These steps run after the connection above has been closed. Example: company 12 with
            // master 3 saves the options loaded for company 3 under company 12; with master 0, a
            // new TVTOptionsEVW is saved for company 12.
            if (masterCompany_ID != 0)
            {
                result = chargeOptions(masterCompany_ID, false);
                sauveOptions(result, company_ID);
            }
            else
            {
                result = new TVTOptionsEVW();
                sauveOptions(result, company_ID);
            }

            // The returned object is the one reloaded for company_ID, not the one just saved, so
            // it reflects what the database holds after the save.
            result = chargeOptions(company_ID, false);

            return result;
        }
        #endregion
    }
}
