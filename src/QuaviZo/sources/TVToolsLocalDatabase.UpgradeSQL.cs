/*
 * Brings a SQL Server database's tables, columns, defaults, indexes and stored procedures up to
 * the layout the program expects, using a version number kept in the databaseVersion table as the
 * gate. updateDatabaseDefinitionSQL is the entry point. On the caller's open connection it blanks
 * the names of some root MediaItems rows and compares the stored version with its built-in one.
 * When the stored version is lower, or force is set, it runs the schema pass and then records the
 * new version. Each small helper checks the catalog before making its change, so a rerun only adds
 * what is missing, while the procedure and level-index helpers open their own connection from
 * myConnectionString. Helpers that catch their own errors store the message in error and log it
 * through AjouteDebugSQL, so the pass goes on; any other failure ends the pass in the outer catch
 * before the version is written.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{
		/// <summary>
		/// Takes the caller's connection by reference and runs every statement on it in sequence.
		/// The connection must already be open, because nothing in this method opens it. The force
		/// flag makes the schema pass run even when the stored version already matches. Nothing is
		/// returned: success or failure shows only through the error field and the AjouteDebugSQL
		/// messages.
		/// </summary>
		public void updateDatabaseDefinitionSQL(ref System.Data.SqlClient.SqlConnection myConnection, bool force)
		{
			// One try covers the whole method, so an exception from any statement not wrapped by
			// its own helper ends the upgrade at that point. Because the version row is written
			// last, it then keeps its old value and the next call repeats the pass.
			try
			{
				// update databases for new versions
				// no more reference to database == empty name
				SqlCommand myCommand;
				string sqlt;

				// folders
				sqlt = "UPDATE MediaItems SET MediaItems.[name]='' WHERE (MediaItems.[type]=1 AND MediaItems.[dirType]=1 AND MediaItems.[level]=0);";
				// This update and the next one run on every call, before the version is even read,
				// so they are repeated each time the method is entered. Only root rows (level 0)
				// with dirType 1 are touched, here those of type 1.
				myCommand = new SqlCommand(sqlt);
				myCommand.Connection = myConnection;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();

				// Same blanking for root rows of type 0; rows of any other type keep their name.
				sqlt = "UPDATE MediaItems SET MediaItems.[name]='' WHERE (MediaItems.[type]=0 AND MediaItems.[dirType]=1 AND MediaItems.[level]=0);";
				myCommand = new SqlCommand(sqlt);
				myCommand.Connection = myConnection;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();

				// get current version
				sqlt = "SELECT * FROM databaseVersion;";
				// The whole table is selected but only the first row is read, so the version is
				// taken from whichever row the server returns first.
				myCommand = new SqlCommand(sqlt);
				myCommand.Connection = myConnection;
				// The version the schema code below targets; raising it makes every database whose
				// stored value is lower run the schema pass again on its next call. Example: a
				// stored 240 is below 243, so update becomes 1. A stored 243 with force false
				// leaves update at 0, and the method ends after the two MediaItems updates.
				int QuaviZoVersion = 243;
				int databaseVersion = 0;
				int update = 0;
				// databaseVersion stays 0 unless a non-NULL value is found, and update stays 0
				// unless one of the branches below sets it to 1.
				SqlDataReader myReader2 = myCommand.ExecuteReader();
				if (myReader2.Read())
				{
					string buf = myReader2["version"].ToString();
					// The value is read from the column at ordinal 1, the second column of the
					// row. A NULL there leaves databaseVersion at 0, which is below QuaviZoVersion
					// and so triggers the pass.
					if (!myReader2.IsDBNull(1))
					{ databaseVersion = myReader2.GetInt32(1); }

					// The reader is closed before any other command runs, since without multiple
					// active result sets an open reader blocks further commands on the same
					// connection.
					myReader2.Close();
					myReader2.Dispose();
					myCommand.Dispose();
					// set it
					if (databaseVersion < QuaviZoVersion || force == true)
					{
						update = 1;
					}
				}
				else
				{
					// An empty databaseVersion table is treated as a new database: the reader is
					// released, a row is inserted, and the schema pass always runs.
					myReader2.Close();
					myReader2.Dispose();
					myCommand.Dispose();
					sqlt = "INSERT INTO databaseVersion([version]) VALUES (@version);";
					myCommand = new SqlCommand(sqlt);
					myCommand.Connection = myConnection;
					// databaseVersion is still 0 here, so the new row first holds 0; the UPDATE at
					// the end of the pass replaces it with QuaviZoVersion.
					myCommand.Parameters.Add("@version", System.Data.SqlDbType.Int).Value = databaseVersion;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
					update = 1;
				}

				// All schema work sits behind this check. Each step inside looks for what it
				// creates before creating it, so running it again, for example with force, only
				// adds what is missing. The two option updates are the exception and are applied
				// again every time.
				if (update == 1)
				{
					// Logged before any change, so the two versions that led to the upgrade appear
					// in the debug output.
					AjouteDebugSQL("updateDatabaseDefinitionSQL QuaviZoVersion=" + QuaviZoVersion.ToString() + " databaseVersion = " + databaseVersion.ToString());
					// Créer la procédure stockée si elle n'existe pas
						
					EnsureStoredProcedureExists();
					// This call and the three procedure helpers around it open their own
					// connections from myConnectionString instead of using myConnection. They
					// therefore work on the same database only if that string points to it, and
					// their failures are caught inside them rather than stopping this method.
					EnsureLevelIndexExists(); // Add index for better performance
					EnsureFindDuplicateMediaItemsProcedureExists(); // Create duplicate media items finder procedure
					EnsureGetFullScheduleLevelNameProcedureExists(); // Create GetFullScheduleLevelName procedure
					EnsureGetScheduleLevelIdFromPathProcedureExists(); // Create GetScheduleLevelIdFromPath procedure
					//
					// OPTIONS
					//
					sqlt = "UPDATE mainOptions SET mainOptions.[bufMemo1]=@bufMemo1;";
					// Clears bufMemo1 on every mainOptions row, because the statement has no
					// WHERE; it runs on each upgrade, not only the first.
					myCommand = new SqlCommand(sqlt);
					myCommand.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, 255).Value = "";
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					//
					// USERS
					//
					sqlt = "UPDATE usersOptions SET usersOptions.[bufMemo1]=@bufMemo1;";
					// Same clearing for every row of usersOptions.
					myCommand = new SqlCommand(sqlt);
					myCommand.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, 255).Value = "";
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					//
					// TABLES
					//
					createTableSQL(ref myConnection, "userProfiles", "compteur");
					// A column is added only when no column of that name exists. An existing
					// column keeps its current type even if the type given here differs, since
					// only the name is compared.
					createFieldSQL(ref myConnection, "userProfiles", "profile", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "userProfiles", "profileName", "NVARCHAR(255)");


					// Each createFieldSQL call costs one query on the table plus, when needed, one
					// ALTER. Long lists like these therefore turn the pass into many small round
					// trips on the same connection.
					createTableSQL(ref myConnection, "Serveurs", "compteur");
					createFieldSQL(ref myConnection, "Serveurs", "Company", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Serveurs", "key1", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Serveurs", "key2", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Serveurs", "URL", "NVARCHAR(255)");
					// The column name contains a space. createFieldSQL wraps names in brackets,
					// which is what lets such names be added, along with reserved words like
					// order, user or Default further down.
					createFieldSQL(ref myConnection, "Serveurs", "Last Connexion", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Serveurs", "Problem", "INT");

					// Companies is not created here, so it must already exist. If it does not, the
					// lookup query in DoesFieldExistSQL throws and createFieldSQL logs the error
					// instead of adding the column. The same holds below for users, MediaItems,
					// jobs, ScheduleLevels, ScheduleGroups, Schedules and ScheduleElementItems.
					createFieldSQL(ref myConnection, "Companies", "key1", "INT");

					// Applications and MMessages share one column layout, and ApplicationItems and
					// MMessageItems share another. A column added to one table of a pair reaches
					// its twin only if a call is written for each.
					createTableSQL(ref myConnection, "Applications", "compteur");
					createFieldSQL(ref myConnection, "Applications", "company_ID", "INT");
					createFieldSQL(ref myConnection, "Applications", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Applications", "Bdds", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Applications", "Level", "INT");
					createFieldSQL(ref myConnection, "Applications", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Applications", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Applications", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Applications", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Applications", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Applications", "dirType", "INT");

					// The Param1 to Param5 columns use NVARCHAR(4000), the largest fixed length
					// NVARCHAR accepts. Longer values need a column of type text or NVARCHAR(MAX),
					// such as those used elsewhere in this list.
					createTableSQL(ref myConnection, "ApplicationItems", "compteur");
					createFieldSQL(ref myConnection, "ApplicationItems", "dashboard", "INT");
					createFieldSQL(ref myConnection, "ApplicationItems", "type1", "INT");
					createFieldSQL(ref myConnection, "ApplicationItems", "mid", "INT");
					createFieldSQL(ref myConnection, "ApplicationItems", "order1", "INT");
					createFieldSQL(ref myConnection, "ApplicationItems", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "ApplicationItems", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ApplicationItems", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ApplicationItems", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ApplicationItems", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ApplicationItems", "Param5", "NVARCHAR(4000)");

					createTableSQL(ref myConnection, "MMessages", "compteur");
					createFieldSQL(ref myConnection, "MMessages", "company_ID", "INT");
					createFieldSQL(ref myConnection, "MMessages", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "MMessages", "Bdds", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "MMessages", "Level", "INT");
					createFieldSQL(ref myConnection, "MMessages", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessages", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessages", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessages", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessages", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessages", "dirType", "INT");

					createTableSQL(ref myConnection, "MMessageItems", "compteur");
					createFieldSQL(ref myConnection, "MMessageItems", "dashboard", "INT");
					createFieldSQL(ref myConnection, "MMessageItems", "type1", "INT");
					createFieldSQL(ref myConnection, "MMessageItems", "mid", "INT");
					createFieldSQL(ref myConnection, "MMessageItems", "order1", "INT");
					createFieldSQL(ref myConnection, "MMessageItems", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "MMessageItems", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessageItems", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessageItems", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessageItems", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "MMessageItems", "Param5", "NVARCHAR(4000)");

					// dt is added after the Param columns. Each ALTER appends its column at the
					// end, so on a table created by this pass dt ends up last in column order.
					createFieldSQL(ref myConnection, "MMessageItems", "dt", "DATETIME");

					createTableSQL(ref myConnection, "Languages", "compteur");
					createFieldSQL(ref myConnection, "Languages", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Languages", "extension", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Languages", "Default", "INT");
					createFieldSQL(ref myConnection, "Languages", "filename", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Languages", "order1", "INT");

					// users can gain many columns in one run when a database is far behind. Each
					// of them is nullable, since no NOT NULL appears in the type, so rows already
					// present simply read NULL in the new columns.
					createFieldSQL(ref myConnection, "users", "flag", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelTemplates1", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "users", "Admin", "INT");
					createFieldSQL(ref myConnection, "users", "referencedUser", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelDatabase", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelTemplates1b", "INT");
					createFieldSQL(ref myConnection, "users", "dashboardNum", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelDashboard", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelMessage", "INT");
					createFieldSQL(ref myConnection, "users", "param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "headLevelDesigns", "INT");
					createFieldSQL(ref myConnection, "users", "headLevelVideos", "INT");
					createFieldSQL(ref myConnection, "users", "headLevelTemplates", "INT");
					createFieldSQL(ref myConnection, "users", "headLevelDatabase", "INT");
					createFieldSQL(ref myConnection, "users", "headLevelTemplates1b", "INT");
					createFieldSQL(ref myConnection, "users", "headLevel", "INT");
					createFieldSQL(ref myConnection, "users", "bookingConfigurationNum", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelCommands", "INT");
					createFieldSQL(ref myConnection, "users", "startingLevelMD", "INT");
					createFieldSQL(ref myConnection, "users", "param6", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param7", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "param8", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "users", "userType", "INT");
					createFieldSQL(ref myConnection, "users", "var1", "INT");
					createFieldSQL(ref myConnection, "users", "var2", "INT");
					createFieldSQL(ref myConnection, "users", "NameForSearch", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "users", "fullName", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "users", "AIApiKey", "NVARCHAR(255)");

					createTableSQL(ref myConnection, "scheduledJobs", "compteur");
					createFieldSQL(ref myConnection, "scheduledJobs", "company_ID", "INT");
					createFieldSQL(ref myConnection, "scheduledJobs", "level", "INT");
					createFieldSQL(ref myConnection, "scheduledJobs", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "scheduledJobs", "type", "INT");
					createFieldSQL(ref myConnection, "scheduledJobs", "recurType", "INT");
					createFieldSQL(ref myConnection, "scheduledJobs", "recurInterval", "INT");
					createFieldSQL(ref myConnection, "scheduledJobs", "beginDate", "DATETIME");
					createFieldSQL(ref myConnection, "scheduledJobs", "endDate", "DATETIME");
					createFieldSQL(ref myConnection, "scheduledJobs", "jobDate", "DATETIME");
					createFieldSQL(ref myConnection, "scheduledJobs", "lastExecuted", "DATETIME");
					createFieldSQL(ref myConnection, "scheduledJobs", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "scheduledJobs", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "scheduledJobs", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "scheduledJobs", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "scheduledJobs", "Param5", "NVARCHAR(4000)");

					// New MediaItems columns. Rows that exist before the upgrade read NULL in
					// encoded and masterLevel until they are written, so code reading them has to
					// allow for NULL.
					createFieldSQL(ref myConnection, "MediaItems", "encoded", "INT");
					createFieldSQL(ref myConnection, "MediaItems", "masterLevel", "INT");
					// Param6 and canvaId use the text type, which has no 4000-character cap,
					// unlike the NVARCHAR(4000) Param columns.
					createFieldSQL(ref myConnection, "MediaItems", "Param6", "text");
					createFieldSQL(ref myConnection, "MediaItems", "canvaId", "text");
					createFieldSQL(ref myConnection, "MediaItems", "createdBy", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "MediaItems", "lastModifiedBy", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "MediaItems", "nameForSearch", "NVARCHAR(255)");

					// user is a reserved word in T-SQL. It can be added only because
					// createFieldSQL brackets it, and queries that read the column need the
					// brackets too.
					createFieldSQL(ref myConnection, "jobs", "user", "NVARCHAR(255)");

					// Licences
					createTableSQL(ref myConnection, "Licences", "compteur");
					// Like every table from createTableSQL, Licences has an identity key that the
					// server fills, so inserts leave compteur out unless IDENTITY_INSERT is
					// switched on.
					createFieldSQL(ref myConnection, "Licences", "Level", "INT");
					createFieldSQL(ref myConnection, "Licences", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Licences", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Licences", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Licences", "Param3", "NVARCHAR(4000)");

					// ScheduleLevels only gains columns here. The procedures created above read
					// compteur, name, level and company_ID from it, and none of those are added by
					// this pass, so they have to exist already.
					createFieldSQL(ref myConnection, "ScheduleLevels", "ParamSL1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ScheduleLevels", "masterLevel", "INT");
					createFieldSQL(ref myConnection, "ScheduleLevels", "FlagsWA", "INT");

					// bookingElt
					createTableSQL(ref myConnection, "bookingElt", "compteur");
					// A table created on an earlier run receives only the columns it lacks. A
					// database upgraded from an older version therefore ends with the same set of
					// bookingElt columns as a new one, though possibly in a different column
					// order.
					createFieldSQL(ref myConnection, "bookingElt", "company_ID", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "filename", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "mode", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "mode1", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "Description", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "nbreJours", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "nbreJours1", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "url", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "user", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "password", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "logoID", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "logo", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "calendarNum", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "TVTKeyID", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "TVTKeyRoomListG", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "bookingElt", "Flags1", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "Flags2", "INT");
					createFieldSQL(ref myConnection, "bookingElt", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "bookingElt", "Param6", "text");

					// Site.bookingElt is a plain INT column. No foreign key constraint is declared
					// anywhere in this pass, so the server does not check links between these
					// tables.
					createTableSQL(ref myConnection, "Site", "compteur");
					createFieldSQL(ref myConnection, "Site", "bookingElt", "INT");
					createFieldSQL(ref myConnection, "Site", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Site", "Description", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "Flags1", "INT");
					createFieldSQL(ref myConnection, "Site", "Flags2", "INT");
					createFieldSQL(ref myConnection, "Site", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Site", "capteurLastModified", "DATETIME");
					createFieldSQL(ref myConnection, "Site", "ubeeState", "INT");
					createFieldSQL(ref myConnection, "Site", "ubeeStateLastModified", "DATETIME");
					createFieldSQL(ref myConnection, "Site", "lastModifiedEvent", "DATETIME");

					// state with stateLastModified, and the value columns with valslastModified,
					// come as a value plus a DATETIME. All of them are nullable, so a freshly
					// added pair starts as NULL on every existing row.
					createTableSQL(ref myConnection, "IPX800", "compteur");
					createFieldSQL(ref myConnection, "IPX800", "batimentId", "INT");
					createFieldSQL(ref myConnection, "IPX800", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "IPX800", "Description", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "Flags1", "INT");
					createFieldSQL(ref myConnection, "IPX800", "Flags2", "INT");
					createFieldSQL(ref myConnection, "IPX800", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "IPX800", "state", "INT");
					createFieldSQL(ref myConnection, "IPX800", "stateLastModified", "DATETIME");
					createFieldSQL(ref myConnection, "IPX800", "output1", "INT");
					createFieldSQL(ref myConnection, "IPX800", "output2", "INT");
					createFieldSQL(ref myConnection, "IPX800", "intput1", "INT");
					createFieldSQL(ref myConnection, "IPX800", "intput2", "INT");
					createFieldSQL(ref myConnection, "IPX800", "valslastModified", "DATETIME");

					createTableSQL(ref myConnection, "Room", "compteur");
					createFieldSQL(ref myConnection, "Room", "site", "INT");
					createFieldSQL(ref myConnection, "Room", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "Description", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "calendarName", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "calendarID", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "user", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "password", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "type", "INT");
					createFieldSQL(ref myConnection, "Room", "capacity", "INT");
					createFieldSQL(ref myConnection, "Room", "Flags1", "INT");
					createFieldSQL(ref myConnection, "Room", "Flags2", "INT");
					createFieldSQL(ref myConnection, "Room", "logoID", "INT");
					createFieldSQL(ref myConnection, "Room", "logo", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "mid", "INT");
					createFieldSQL(ref myConnection, "Room", "order", "INT");
					createFieldSQL(ref myConnection, "Room", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Room", "lastStat", "DATETIME");
					createFieldSQL(ref myConnection, "Room", "lastError", "DATETIME");
					createFieldSQL(ref myConnection, "Room", "signageName", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Room", "Param6", "text");
					createFieldSQL(ref myConnection, "Room", "occupied", "INT");
					createFieldSQL(ref myConnection, "Room", "lastModifiedEvent", "DATETIME");
					createFieldSQL(ref myConnection, "Room", "clign", "INT");
					createFieldSQL(ref myConnection, "Room", "clign1", "INT");

					createTableSQL(ref myConnection, "roomStats", "compteur");
					createFieldSQL(ref myConnection, "roomStats", "roomID", "INT");
					createFieldSQL(ref myConnection, "roomStats", "startDate", "DATETIME");
					createFieldSQL(ref myConnection, "roomStats", "endDate", "DATETIME");
					createFieldSQL(ref myConnection, "roomStats", "hdeb", "INT");
					createFieldSQL(ref myConnection, "roomStats", "hfin", "INT");
					createFieldSQL(ref myConnection, "roomStats", "jour", "INT");
					createFieldSQL(ref myConnection, "roomStats", "jourM", "INT");
					createFieldSQL(ref myConnection, "roomStats", "title", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "roomStats", "author", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "roomStats", "authorId", "INT");
					createFieldSQL(ref myConnection, "roomStats", "batId", "INT");
					createFieldSQL(ref myConnection, "roomStats", "solId", "INT");
					createFieldSQL(ref myConnection, "roomStats", "evId", "NVARCHAR(4000)");

					createTableSQL(ref myConnection, "capteurs", "compteur");
					createFieldSQL(ref myConnection, "capteurs", "IEEE", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "capteurs", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "capteurs", "batID", "INT");
					createFieldSQL(ref myConnection, "capteurs", "roomID", "INT");
					createFieldSQL(ref myConnection, "capteurs", "bat", "INT");
					createFieldSQL(ref myConnection, "capteurs", "batDate", "DATETIME");
					createFieldSQL(ref myConnection, "capteurs", "occupancy", "INT");
					createFieldSQL(ref myConnection, "capteurs", "occupancyDate", "DATETIME");
					createFieldSQL(ref myConnection, "capteurs", "lastMessage", "DATETIME");
					createFieldSQL(ref myConnection, "capteurs", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "capteurs", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "capteurs", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "capteurs", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "capteurs", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "capteurs", "flags", "INT");
					createFieldSQL(ref myConnection, "capteurs", "ctype", "INT");
					createFieldSQL(ref myConnection, "capteurs", "ipx800ID", "INT");
					createFieldSQL(ref myConnection, "capteurs", "ipx800Port", "INT");

					createTableSQL(ref myConnection, "Floors", "compteur");
					createFieldSQL(ref myConnection, "Floors", "idBat", "INT");
					createFieldSQL(ref myConnection, "Floors", "name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Floors", "description", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "order", "INT");
					createFieldSQL(ref myConnection, "Floors", "planID", "INT");
					createFieldSQL(ref myConnection, "Floors", "planName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Floors", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "Floors", "planName2", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Floors", "planID2", "INT");
					createFieldSQL(ref myConnection, "Floors", "planMask", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Floors", "planID3", "INT");
					createFieldSQL(ref myConnection, "Floors", "lastModified", "DATETIME");

					// Four tables with the same layout are created one after another. Only the
					// third and the fourth get myorder, so the four do not share an identical
					// column set.
					createTableSQL(ref myConnection, "TORRILORUniteNotables", "compteur");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "unite", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "Objet", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "Color", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables", "styleText", "INT");

					createTableSQL(ref myConnection, "TORRILORUniteNotables2", "compteur");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "unite", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "Objet", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "Color", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables2", "styleText", "INT");

					createTableSQL(ref myConnection, "TORRILORUniteNotables3", "compteur");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "unite", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "Objet", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "Color", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "styleText", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables3", "myorder", "INT");

					createTableSQL(ref myConnection, "TORRILORUniteNotables4", "compteur");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "unite", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "Objet", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "Color", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "styleText", "INT");
					createFieldSQL(ref myConnection, "TORRILORUniteNotables4", "myorder", "INT");

					createTableSQL(ref myConnection, "TORRILOR", "compteur");
					createFieldSQL(ref myConnection, "TORRILOR", "dt", "DATETIME");

					createTableSQL(ref myConnection, "TORRIDORSites", "compteur");
					createFieldSQL(ref myConnection, "TORRIDORSites", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "Centre", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "Designation", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "Centre1", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "fermetures", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "jour", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "specialite", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "horaire", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "TORRIDORSites", "telephone", "NVARCHAR(255)");

					// Holds only idSite and idUser next to its key. No unique index is created on
					// the pair here, so the same pair can be stored twice.
					createTableSQL(ref myConnection, "TORRIDORSiteUsers", "compteur");
					createFieldSQL(ref myConnection, "TORRIDORSiteUsers", "idSite", "INT");
					createFieldSQL(ref myConnection, "TORRIDORSiteUsers", "idUser", "INT");

					createTableSQL(ref myConnection, "ressourcesTVT", "compteur");
					createFieldSQL(ref myConnection, "ressourcesTVT", "ownerId", "INT");
					createFieldSQL(ref myConnection, "ressourcesTVT", "ownerType", "INT");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Type", "INT");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesTVT", "Flags", "INT");

					createTableSQL(ref myConnection, "ressourcesMess", "compteur");
					createFieldSQL(ref myConnection, "ressourcesMess", "idRoom", "INT");
					createFieldSQL(ref myConnection, "ressourcesMess", "idBat", "INT");
					createFieldSQL(ref myConnection, "ressourcesMess", "idBElt", "INT");
					createFieldSQL(ref myConnection, "ressourcesMess", "categorie", "INT");
					createFieldSQL(ref myConnection, "ressourcesMess", "Type", "INT");
					createFieldSQL(ref myConnection, "ressourcesMess", "Name", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "ressourcesMess", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesMess", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesMess", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesMess", "Param4", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesMess", "Param5", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ressourcesMess", "dt", "DATETIME");

					// Param1 and Param2 here are NVARCHAR(512), not the NVARCHAR(4000) used by
					// most Param columns.
					createTableSQL(ref myConnection, "logs", "compteur");
					createFieldSQL(ref myConnection, "logs", "type", "INT");
					createFieldSQL(ref myConnection, "logs", "idElt", "INT");
					createFieldSQL(ref myConnection, "logs", "idUser", "INT");
					createFieldSQL(ref myConnection, "logs", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "logs", "Param1", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "logs", "Param2", "NVARCHAR(512)");

					createFieldSQL(ref myConnection, "ScheduleGroups", "lastModified", "DATETIME");

					createFieldSQL(ref myConnection, "Schedules", "lastModifiedDate", "DATETIME");

					createFieldSQL(ref myConnection, "ScheduleElementItems", "FlagsWA", "INT");

					createTableSQL(ref myConnection, "databaseValidation", "compteur");
					createFieldSQL(ref myConnection, "databaseValidation", "databaseId", "INT");
					createFieldSQL(ref myConnection, "databaseValidation", "databaseLevelId", "INT");
					createFieldSQL(ref myConnection, "databaseValidation", "type", "INT");
					createFieldSQL(ref myConnection, "databaseValidation", "databaseName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "databaseValidation", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "databaseValidation", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "databaseValidation", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "databaseValidation", "recordId", "INT");

					createTableSQL(ref myConnection, "masterDBKeywords", "compteur");
					createFieldSQL(ref myConnection, "masterDBKeywords", "databaseID", "INT");
					createFieldSQL(ref myConnection, "masterDBKeywords", "dbKeyword", "NVARCHAR(255)");

					createTableSQL(ref myConnection, "EmergencyTimes", "compteur");
					createFieldSQL(ref myConnection, "EmergencyTimes", "databaseID", "INT");
					createFieldSQL(ref myConnection, "EmergencyTimes", "recordID", "INT");
					createFieldSQL(ref myConnection, "EmergencyTimes", "dtStart", "DATETIME");
					createFieldSQL(ref myConnection, "EmergencyTimes", "dtEnd", "DATETIME");
					createFieldSQL(ref myConnection, "EmergencyTimes", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "EmergencyTimes", "Param2", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "EmergencyTimes", "Param3", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "EmergencyTimes", "Param4", "NVARCHAR(4000)");

					// Computers stores its five Param columns as text rather than NVARCHAR(4000).
					// Its compteurEVW column shares its name with those of ComputersStates and
					// ComputersProblems below, but nothing in this pass ties them together.
					createTableSQL(ref myConnection, "Computers", "compteur");
					createFieldSQL(ref myConnection, "Computers", "company_ID", "INT");
					createFieldSQL(ref myConnection, "Computers", "PCName", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "type", "INT");
					createFieldSQL(ref myConnection, "Computers", "machineCode", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "MAC", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "Level", "INT");
					createFieldSQL(ref myConnection, "Computers", "Param1", "text");
					createFieldSQL(ref myConnection, "Computers", "Param2", "text");
					createFieldSQL(ref myConnection, "Computers", "Param3", "text");
					createFieldSQL(ref myConnection, "Computers", "Param4", "text");
					createFieldSQL(ref myConnection, "Computers", "Param5", "text");
					createFieldSQL(ref myConnection, "Computers", "lastModified", "DATETIME");
					createFieldSQL(ref myConnection, "Computers", "compteurEVW", "INT");
					createFieldSQL(ref myConnection, "Computers", "dateCommande", "DATETIME");
					createFieldSQL(ref myConnection, "Computers", "dateFinGarantie", "DATETIME");
					createFieldSQL(ref myConnection, "Computers", "numeroSerie", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "numeroCommande", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "site", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Computers", "state", "INT");

					createTableSQL(ref myConnection, "ComputersStates", "compteur");
					createFieldSQL(ref myConnection, "ComputersStates", "compteurC", "INT");
					createFieldSQL(ref myConnection, "ComputersStates", "compteurEVW", "INT");
					createFieldSQL(ref myConnection, "ComputersStates", "state", "INT");
					createFieldSQL(ref myConnection, "ComputersStates", "stateDate", "DATETIME");

					createTableSQL(ref myConnection, "logsStats", "compteur");
					createFieldSQL(ref myConnection, "logsStats", "idUser", "INT");
					createFieldSQL(ref myConnection, "logsStats", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "logsStats", "compteur1", "INT");
					createFieldSQL(ref myConnection, "logsStats", "compteur2", "INT");
					createFieldSQL(ref myConnection, "logsStats", "compteur3", "INT");
					createFieldSQL(ref myConnection, "logsStats", "compteur4", "INT");
					createFieldSQL(ref myConnection, "logsStats", "Param1", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "logsStats", "Param2", "NVARCHAR(512)");

					createTableSQL(ref myConnection, "ComputersProblems", "compteur");
					createFieldSQL(ref myConnection, "ComputersProblems", "compteurEVW", "INT");
					createFieldSQL(ref myConnection, "ComputersProblems", "dt", "DATETIME");
					createFieldSQL(ref myConnection, "ComputersProblems", "type", "INT");
					createFieldSQL(ref myConnection, "ComputersProblems", "state", "INT");
					createFieldSQL(ref myConnection, "ComputersProblems", "stateDate", "DATETIME");
					createFieldSQL(ref myConnection, "ComputersProblems", "infos", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ComputersProblems", "mails", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "ComputersProblems", "Param1", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "ComputersProblems", "Param2", "NVARCHAR(4000)");

					// MediasDatabases and MediasDatabases2 have identical columns, yet the pass
					// handles each on its own, so a column must be added to both explicitly.
					createTableSQL(ref myConnection, "MediasDatabases", "compteur");
					createFieldSQL(ref myConnection, "MediasDatabases", "mediaId", "INT");
					createFieldSQL(ref myConnection, "MediasDatabases", "dataBaseId", "INT");
					createFieldSQL(ref myConnection, "MediasDatabases", "recordId", "INT");

					createTableSQL(ref myConnection, "MediasDatabases2", "compteur");
					createFieldSQL(ref myConnection, "MediasDatabases2", "mediaId", "INT");
					createFieldSQL(ref myConnection, "MediasDatabases2", "dataBaseId", "INT");
					createFieldSQL(ref myConnection, "MediasDatabases2", "recordId", "INT");

					// No index or uniqueness rule is created on uniqueId or userId here, so the
					// server accepts repeated values.
					createTableSQL(ref myConnection, "uniqueIDs", "compteur");
					createFieldSQL(ref myConnection, "uniqueIDs", "uniqueId", "INT");
					createFieldSQL(ref myConnection, "uniqueIDs", "userId", "INT");

					// eventId is NVARCHAR(4000) here but INT in RoomBraraLinEventsRecur further
					// down, so comparing the two needs a conversion.
					createTableSQL(ref myConnection, "RoomEvents", "compteur");
					createFieldSQL(ref myConnection, "RoomEvents", "roomId", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "eventId", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "RoomEvents", "status", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "author", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomEvents", "authorId", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "StartDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomEvents", "EndDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomEvents", "CreatedDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomEvents", "lastModifiedDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomEvents", "lastModifiedBy", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomEvents", "lastModifiedId", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "Param1", "text");
					createFieldSQL(ref myConnection, "RoomEvents", "Param2", "text");
					createFieldSQL(ref myConnection, "RoomEvents", "Param3", "text");
					createFieldSQL(ref myConnection, "RoomEvents", "Param4", "text");
					createFieldSQL(ref myConnection, "RoomEvents", "Param5", "text");
					createFieldSQL(ref myConnection, "RoomEvents", "bookingId", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "siteId", "INT");
					createFieldSQL(ref myConnection, "RoomEvents", "siteName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomEvents", "roomName", "NVARCHAR(512)");

					// RoomBraraLinEvents repeats the RoomEvents columns and adds many more. Since
					// each table has its own list, a column added to one of them is not added to
					// the other.
					createTableSQL(ref myConnection, "RoomBraraLinEvents", "compteur");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "roomId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "eventId", "NVARCHAR(4000)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "status", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "author", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "authorMail", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "authorId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "StartDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "EndDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "CreatedDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "lastModifiedDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "lastModifiedBy", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "lastModifiedId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "Param1", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "Param2", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "Param3", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "Param4", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "Param5", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "title", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "description", "text");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "participants", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "attachment1", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "attachment2", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "attachment3", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "colorID", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "categories", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "location", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "alterName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "recurrenceType", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "recurrence", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "exception", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "recurringEventId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "placeN", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "placeT", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "linked", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "synchro", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "confCode", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "confirmed", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "batId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "solId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "doNotShow", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEvents", "anonymous", "INT");

					createTableSQL(ref myConnection, "RoomBraraLinEventsRecur", "compteur");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "solId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "batId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "roomId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "eventId", "INT");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "StartDate", "DATETIME");
					createFieldSQL(ref myConnection, "RoomBraraLinEventsRecur", "EndDate", "DATETIME");

					// TicketID is a plain INT column. The Sequences row named TicketID that is
					// seeded later in this pass is a separate counter, and nothing here links the
					// two.
					createTableSQL(ref myConnection, "Demandes", "compteur");
					createFieldSQL(ref myConnection, "Demandes", "userLevelId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "demandParentId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "Created", "DATETIME");
					createFieldSQL(ref myConnection, "Demandes", "CreatedId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "CreatedName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "LastUpdated", "DATETIME");
					createFieldSQL(ref myConnection, "Demandes", "LastUpdatedId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "LastUpdatedName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "Status", "INT");
					createFieldSQL(ref myConnection, "Demandes", "AssigneeId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "AssigneeName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "Priority", "INT");
					createFieldSQL(ref myConnection, "Demandes", "AuthorId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "AuthorName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "Title", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "ContentForFrontEnd", "text");
					createFieldSQL(ref myConnection, "Demandes", "Extra", "text");
					createFieldSQL(ref myConnection, "Demandes", "StoreName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "CategoryId", "INT");
					createFieldSQL(ref myConnection, "Demandes", "CategoryName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "Demandes", "TicketID", "INT");

					createTableSQL(ref myConnection, "EveryWhereTechniciens", "compteur");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "TechnicienId", "INT");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "TechnicienFullName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "userLevelId", "INT");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "userLevelName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "Created", "DATETIME");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "CreatedId", "INT");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "CreatedName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "LastUpdated", "DATETIME");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "LastUpdatedId", "INT");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "LastUpdatedName", "NVARCHAR(512)");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "StartDate", "DATETIME");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "EndDate", "DATETIME");
					createFieldSQL(ref myConnection, "EveryWhereTechniciens", "Extra", "text");

					// Création de la table de cache des sessions utilisateurs
					createTableSQL(ref myConnection, "UserSessionCache", "compteur");
					// These columns carry NOT NULL without a DEFAULT, which SQL Server accepts
					// only while the table has no rows. Once rows exist, adding a missing column
					// of this kind fails and createFieldSQL logs the error.
					createFieldSQL(ref myConnection, "UserSessionCache", "GuidId", "NVARCHAR(50) NOT NULL");
					createFieldSQL(ref myConnection, "UserSessionCache", "UserEmail", "NVARCHAR(255) NOT NULL");
					createFieldSQL(ref myConnection, "UserSessionCache", "UserId", "INT NOT NULL");
					createFieldSQL(ref myConnection, "UserSessionCache", "UserData", "NVARCHAR(MAX) NOT NULL");
					createFieldSQL(ref myConnection, "UserSessionCache", "LastAccess", "DATETIME NOT NULL");
					createFieldSQL(ref myConnection, "UserSessionCache", "ExpiresAt", "DATETIME NOT NULL");
					// Création de la table Sequences si elle n'existe pas
					createTableSQL(ref myConnection, "Sequences", "compteur");
					// The unique index and the TicketID row created further down both depend on
					// SequenceName, CurrentValue and the date columns being added here first.
					createFieldSQL(ref myConnection, "Sequences", "SequenceName", "NVARCHAR(100)");
					createFieldSQL(ref myConnection, "Sequences", "CurrentValue", "INT");
					createFieldSQL(ref myConnection, "Sequences", "Description", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "Sequences", "Created", "DATETIME");
					createFieldSQL(ref myConnection, "Sequences", "LastUpdated", "DATETIME");

					// Création de la table RecordSetCache
					createTableSQL(ref myConnection, "RecordSetCache", "Id");
					// RecordSetCache is keyed by an identity column named Id instead of compteur.
					// Its DATETIME2 columns give a wider range and finer precision than the
					// DATETIME used elsewhere.
					createFieldSQL(ref myConnection, "RecordSetCache", "SourceUrl", "NVARCHAR(2000)");
					createFieldSQL(ref myConnection, "RecordSetCache", "UrlHash", "VARCHAR(64)");
					createFieldSQL(ref myConnection, "RecordSetCache", "CachePath", "NVARCHAR(500)");
					createFieldSQL(ref myConnection, "RecordSetCache", "LastFetch", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "LastAccess", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "RefCount", "INT");
					createFieldSQL(ref myConnection, "RecordSetCache", "ExpiresAt", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "SourceType", "VARCHAR(50)");
					createFieldSQL(ref myConnection, "RecordSetCache", "UpdateFrequency", "INT");
					createFieldSQL(ref myConnection, "RecordSetCache", "Title", "NVARCHAR(255)");
					// IsPrivate, IsActive and IsFeatured are BIT columns. Their defaults are
					// attached below only after all columns exist, because a default constraint
					// names an existing column.
					createFieldSQL(ref myConnection, "RecordSetCache", "IsPrivate", "BIT");
					createFieldSQL(ref myConnection, "RecordSetCache", "MediaRootId", "INT");
					createFieldSQL(ref myConnection, "RecordSetCache", "MediaRootPath", "NVARCHAR(500)");
					createFieldSQL(ref myConnection, "RecordSetCache", "CreatorUserId", "INT");
					createFieldSQL(ref myConnection, "RecordSetCache", "IsActive", "BIT");
					createFieldSQL(ref myConnection, "RecordSetCache", "LastDeviceAccess", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "DeactivatedDate", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "DeactivationReason", "VARCHAR(50)");
					createFieldSQL(ref myConnection, "RecordSetCache", "ScheduledDeletionDate", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "IsFeatured", "BIT");
					createFieldSQL(ref myConnection, "RecordSetCache", "FeaturedOrder", "INT");
					createFieldSQL(ref myConnection, "RecordSetCache", "FeaturedDate", "DATETIME2");
					createFieldSQL(ref myConnection, "RecordSetCache", "FeaturedByUserId", "INT");
					// Defaults are added after the columns because each constraint refers to its
					// column by name. A column that does not exist makes the ALTER fail, which
					// AddDefaultConstraintSQL logs before moving on. A default applies to rows
					// inserted afterwards; existing rows keep their NULLs.
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "RefCount", "0");
					// GETUTCDATE() is passed as text and placed as written inside DEFAULT ( ). The
					// server evaluates it at insert time, so each new row gets the UTC time of its
					// own insertion.
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "LastFetch", "GETUTCDATE()");
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "LastAccess", "GETUTCDATE()");
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "DownloadDate", "GETUTCDATE()");
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "IsPrivate", "0");
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "IsActive", "1");
					AddDefaultConstraintSQL(ref myConnection, "RecordSetCache", "IsFeatured", "0");

					// Créer les index nécessaires
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_UrlHash", "UrlHash");
					// Single-column, non-unique indexes. CreateIndexSQL checks the name against
					// this table only, so an index of the same name on another table does not
					// block creation.
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_LastAccess", "LastAccess");
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_RecordSetCache_RefCount", "RefCount");
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_RecordSetCache_Title", "Title");
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_RecordSetCache_MediaRootId", "MediaRootId");
					CreateIndexSQL(ref myConnection, "RecordSetCache", "IX_RecordSetCache_IsActive", "IsActive");

					// Créer un index unique sur SequenceName si pas déjà créé
					string sqlIndex = @"
    IF NOT EXISTS (
        SELECT * FROM sys.indexes 
        WHERE name='IX_Sequences_SequenceName' AND object_id = OBJECT_ID('Sequences')
    )
    BEGIN
        CREATE UNIQUE INDEX IX_Sequences_SequenceName ON Sequences(SequenceName);
    END";
					// UNIQUE makes the server reject a second row with an existing SequenceName,
					// so each counter name maps to one row. Creating the index fails if duplicate
					// names are already stored, and that failure ends the upgrade in the outer
					// catch.
					SqlCommand cmdIndex = new SqlCommand(sqlIndex, myConnection);
					cmdIndex.ExecuteNonQuery();

					// Initialiser la séquence TicketID si elle n'existe pas
					string sqlInit = @"
    IF NOT EXISTS (SELECT 1 FROM Sequences WHERE SequenceName = 'TicketID')
    BEGIN
        INSERT INTO Sequences (SequenceName, CurrentValue, Description, Created, LastUpdated) 
        VALUES ('TicketID', 1000, 'Séquence pour les numéros de tickets', GETUTCDATE(), GETUTCDATE());
    END";
					// Seeds TicketID with CurrentValue 1000 only when no row of that name exists,
					// so an existing counter keeps its value across upgrades. Both timestamps come
					// from GETUTCDATE() on the server.
					SqlCommand cmdInit = new SqlCommand(sqlInit, myConnection);
					cmdInit.ExecuteNonQuery();

					// Create indexes for UserSessionCache
					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_UserSessionCache_GuidId') CREATE UNIQUE INDEX IX_UserSessionCache_GuidId ON UserSessionCache(GuidId);";
					// Unlike CreateIndexSQL, these checks search sys.indexes by name alone, across
					// every table, so an index with the same name on any other table also skips
					// creation. GuidId is unique, so two stored sessions cannot share a GuidId.
					myCommand = new SqlCommand(sqlt, myConnection);
					myCommand.ExecuteNonQuery();
					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_UserSessionCache_UserId') CREATE INDEX IX_UserSessionCache_UserId ON UserSessionCache(UserId);";
					// The same command object is reused by replacing its text; its connection
					// stays set.
					myCommand.CommandText = sqlt;
					myCommand.ExecuteNonQuery();

					// Création de la table RefreshTokens
					createTableSQL(ref myConnection, "RefreshTokens", "id");
					// RefreshTokens is keyed by an identity named id. is_revoked and
					// is_trustedDevice are BIT columns with no default added, so they read NULL
					// until written.
					createFieldSQL(ref myConnection, "RefreshTokens", "token", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "RefreshTokens", "user_id", "INT");
					createFieldSQL(ref myConnection, "RefreshTokens", "username", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "RefreshTokens", "issued_at", "DATETIME");
					createFieldSQL(ref myConnection, "RefreshTokens", "expires_at", "DATETIME");
					createFieldSQL(ref myConnection, "RefreshTokens", "is_revoked", "BIT");
					createFieldSQL(ref myConnection, "RefreshTokens", "device_info", "NVARCHAR(1000)");
					createFieldSQL(ref myConnection, "RefreshTokens", "ip_address", "NVARCHAR(50)");
					createFieldSQL(ref myConnection, "RefreshTokens", "jwt_id", "NVARCHAR(255)");
					createFieldSQL(ref myConnection, "RefreshTokens", "is_trustedDevice", "BIT");
					createFieldSQL(ref myConnection, "RefreshTokens", "logasEmail", "NVARCHAR(255)");

					// Création des index pour la table RefreshTokens
					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_Token') CREATE UNIQUE INDEX IX_RefreshTokens_Token ON RefreshTokens(token);";
						
					// The token column gets a unique index, so inserting a token that is already
					// stored fails, and SQL Server's unique index also allows only one row with a
					// NULL token. The three indexes that follow are non-unique lookups on user_id,
					// expires_at and jwt_id, checked by name alone like the UserSessionCache ones.
					myCommand = new SqlCommand(sqlt, myConnection);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_UserId') CREATE INDEX IX_RefreshTokens_UserId ON RefreshTokens(user_id);";
					myCommand = new SqlCommand(sqlt, myConnection);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_ExpiresAt') CREATE INDEX IX_RefreshTokens_ExpiresAt ON RefreshTokens(expires_at);";
					myCommand = new SqlCommand(sqlt, myConnection);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					sqlt = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_JwtId') CREATE INDEX IX_RefreshTokens_JwtId ON RefreshTokens(jwt_id);";
					myCommand = new SqlCommand(sqlt, myConnection);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					// set it
					sqlt = "UPDATE databaseVersion SET databaseVersion.[version]=@version;";
					// Every row of databaseVersion gets QuaviZoVersion, since there is no WHERE.
					// Reaching this line means no statement outside the helpers threw. Failures
					// the helpers caught and logged do not stop the version from being written, so
					// those steps are not retried unless force is set or QuaviZoVersion is raised.
					myCommand = new SqlCommand(sqlt);
					myCommand.Connection = myConnection;
					myCommand.Parameters.Add("@version", System.Data.SqlDbType.Int).Value = QuaviZoVersion;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();


				}
			}
			catch (Exception err)
			{
				// Any exception that escapes the statements above lands here: its message is
				// logged under a Connect SQL prefix and kept in error, and the method returns
				// normally. The helpers also write error when they catch, so its content alone
				// does not show whether the pass stopped here.
				if (err.Message != null)
				{
					AjouteDebugSQL("Connect SQL error:" + err.Message);
				}
				error = err.Message;
			}
		}

		/// <summary>
		/// Asks the connection's schema collection for Tables with only the third restriction, the
		/// table name, set. The null catalog, owner and type restrictions match any value, so a
		/// matching name in any schema counts, and any row found means true. The connection must be
		/// open, and errors are not caught here, so they reach the caller.
		/// </summary>
		public bool DoesTableExistSQL(ref SqlConnection myConnection, string tblName)
		{
			bool res = false;
			String[] restrictions = new String[3];
			restrictions[2] = tblName;

			DataTable fromdt = myConnection.GetSchema("Tables", restrictions);
			if (fromdt.Rows.Count == 0)
			{
				res = false;
			}
			else
			{
				res = true;
			}
			fromdt.Dispose();
			return res;
		}

		/// <summary>
		/// Reads at most one row only to get the table's column list: Fill builds the DataTable's
		/// columns from the result even when the table has no rows, and the name is then looked up
		/// among them. The table name is spliced into the query text unbracketed. A missing table
		/// makes the query throw, and this method leaves that exception to its caller.
		/// </summary>
		public bool DoesFieldExistSQL(ref SqlConnection myConnection, string tblName, string fldName)
		{
			bool res = false;
			DataTable fromdt = new DataTable();
			string requete = "Select TOP 1 * from " + tblName;
			SqlDataAdapter myAdapter = new SqlDataAdapter(requete, myConnection);
			myAdapter.Fill(fromdt);

			int idx = fromdt.Columns.IndexOf(fldName);
			if (idx == -1)
			{
				res = false;
			}
			else
			{
				res = true;
			}
			fromdt.Dispose();
			return res;
		}

		/// <summary>
		/// Creates the table only when DoesTableExistSQL finds none of that name, with a single
		/// column named indexName as an IDENTITY(1,1) primary key, so the first row inserted gets 1
		/// and the next 2. Every other column comes from later createFieldSQL calls. There is no
		/// try here, so a failure propagates to the catch in updateDatabaseDefinitionSQL and stops
		/// the rest of the pass.
		/// </summary>
		public void createTableSQL(ref SqlConnection myConnection, string tableName, string indexName)
		{
			if (DoesTableExistSQL(ref myConnection, tableName) == false)
			{
				string requete = "CREATE TABLE " + tableName + " ([" + indexName + "] INTEGER IDENTITY(1,1) PRIMARY KEY);";
				SqlCommand myCommand = new SqlCommand(requete);
				myCommand.Connection = myConnection;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Builds ALTER TABLE table ADD [field] type, with fieldType inserted as written, so it may
		/// carry extra clauses such as NOT NULL. Example: (users, fullName, NVARCHAR(255)) gives
		/// ALTER TABLE users ADD [fullName] NVARCHAR(255);. Any exception, including a missing
		/// table reported by DoesFieldExistSQL, is caught, stored in error and logged, so the
		/// caller carries on with its next column.
		/// </summary>
		public void createFieldSQL(ref SqlConnection myConnection, string tableName, string fieldName, string fieldType)
		{
			try
			{
				if (DoesFieldExistSQL(ref myConnection, tableName, fieldName) == false)
				{
					string requete = "ALTER TABLE " + tableName + " ADD [" + fieldName + "] " + fieldType + ";";
					SqlCommand myCommand = new SqlCommand(requete);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			}
			catch (Exception myErr)
			{
				error = myErr.Message;
				AjouteDebugSQL("createFieldSQL error:" + error);
			}
		}

		/// <summary>
		/// Sends one batch. A guard looks in sys.default_constraints for any default already bound
		/// to the column, whatever its name, and the ALTER then adds one named DF_table_field.
		/// Example: (RecordSetCache, IsActive, 1) adds DF_RecordSetCache_IsActive with DEFAULT (1)
		/// on IsActive. defaultValue is inserted unquoted, so a string default must carry its own
		/// quotes. Table and column names are parameters in the guard but spliced into the ALTER.
		/// </summary>
		public void AddDefaultConstraintSQL(ref SqlConnection myConnection, string tableName, string fieldName, string defaultValue)
		{
			try
			{
				string requete = "IF NOT EXISTS (SELECT * FROM sys.default_constraints dc INNER JOIN sys.columns c ON dc.parent_object_id = c.object_id AND dc.parent_column_id = c.column_id WHERE dc.parent_object_id = OBJECT_ID(@tableName) AND c.name = @fieldName) ";
				requete += "ALTER TABLE [" + tableName + "] ADD CONSTRAINT [DF_" + tableName + "_" + fieldName + "] DEFAULT (" + defaultValue + ") FOR [" + fieldName + "];";
				SqlCommand myCommand = new SqlCommand(requete);
				myCommand.Connection = myConnection;
				myCommand.Parameters.Add("@tableName", SqlDbType.NVarChar, 255).Value = tableName;
				myCommand.Parameters.Add("@fieldName", SqlDbType.NVarChar, 255).Value = fieldName;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}
			catch (Exception myErr)
			{
				error = myErr.Message;
				AjouteDebugSQL("AddDefaultConstraintSQL error:" + error);
			}
		}

		/// <summary>
		/// Same shape: a guard on sys.indexes by index name and table object id, then a plain
		/// non-unique index on one column. Example: (MediaItems, IX_MediaItems_level, level) yields
		/// CREATE INDEX [IX_MediaItems_level] ON [MediaItems]([level]);. If the table is missing,
		/// OBJECT_ID gives NULL and the guard finds nothing; the CREATE then fails and the error is
		/// logged.
		/// </summary>
		public void CreateIndexSQL(ref SqlConnection myConnection, string tableName, string indexName, string fieldName)
		{
			try
			{
				string requete = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = @indexName AND object_id = OBJECT_ID(@tableName)) ";
				requete += "CREATE INDEX [" + indexName + "] ON [" + tableName + "]([" + fieldName + "]);";
				SqlCommand myCommand = new SqlCommand(requete);
				myCommand.Connection = myConnection;
				myCommand.Parameters.Add("@indexName", SqlDbType.NVarChar, 255).Value = indexName;
				myCommand.Parameters.Add("@tableName", SqlDbType.NVarChar, 255).Value = tableName;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}
			catch (Exception myErr)
			{
				error = myErr.Message;
				AjouteDebugSQL("CreateIndexSQL error:" + error);
			}
		}

		// crée la procédure stockée procedureName si elle n'existe pas encore
		public void createProcedureSQL(string procedureName, string procedureSql)
		{
			// Uses a connection of its own built from myConnectionString, opened here and closed
			// and disposed in finally, so the caller's connection is not touched. OBJECT_ID with
			// type P yields NULL when no procedure of that name exists, and ExecuteScalar reports
			// that as DBNull.Value, so both null and DBNull count as absent. An existing procedure
			// is never altered or replaced, so editing the SQL text passed in changes only
			// databases that do not yet have the procedure.
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();

					bool procedureExists = false;
					SqlCommand cmdCheck = new SqlCommand("SELECT OBJECT_ID(@procedureName, 'P')", myConnection);
					cmdCheck.Parameters.Add("@procedureName", SqlDbType.NVarChar, 255).Value = procedureName;
					object result = cmdCheck.ExecuteScalar();
					procedureExists = (result != null && result != DBNull.Value);
					cmdCheck.Dispose();

					if (procedureExists == false)
					{
						// The procedure text is sent as its own batch because CREATE PROCEDURE
						// must be the only statement in its batch.
						SqlCommand myCommand = new SqlCommand(procedureSql, myConnection);
						myCommand.ExecuteNonQuery();
						myCommand.Dispose();
						AjouteDebugSQL("Procédure " + procedureName + " créée");
					}
				}
			}
			catch (Exception ex)
			{
				error = ex.Message;
				AjouteDebugSQL("createProcedureSQL " + procedureName + " error=" + error);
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

		// GetMediaItemsHierarchy : un média (ou dossier) et tous ses enfants, récursivement par MediaItems.level
		public void EnsureStoredProcedureExists()
		{
			// The recursive CTE starts from the row whose compteur is @id and keeps adding rows
			// whose level equals a compteur already in the set, that is, children of rows already
			// found. Example: with rows 7 and 9 having level 5 and row 12 having level 7, @id 5
			// returns rows 5, 7, 9 and 12. MAXRECURSION 0 lifts the default limit of 100 recursion
			// levels. An @id with no matching row returns an empty result.
			string storedProcedureSql = @"
        CREATE PROCEDURE GetMediaItemsHierarchy
            @id INT
        AS
        BEGIN
            SET NOCOUNT ON;

            WITH MediaHierarchy AS (
                SELECT compteur, level, dirType FROM MediaItems WHERE compteur = @id
                UNION ALL
                SELECT mi.compteur, mi.level, mi.dirType
                FROM MediaItems mi
                INNER JOIN MediaHierarchy mh ON mi.level = mh.compteur
            )
            SELECT MediaItems.* FROM MediaItems
            WHERE compteur IN (SELECT compteur FROM MediaHierarchy)
            ORDER BY level, compteur
            OPTION (MAXRECURSION 0);
        END";
			createProcedureSQL("GetMediaItemsHierarchy", storedProcedureSql);
		}

		/// <summary>
		/// Opens its own connection like createProcedureSQL and indexes the level column of
		/// MediaItems and ScheduleLevels, the column the hierarchy procedures match against parent
		/// compteur values. CreateIndexSQL catches its own errors, so this catch sees failures from
		/// creating or opening the connection.
		/// </summary>
		public void EnsureLevelIndexExists()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					CreateIndexSQL(ref myConnection, "MediaItems", "IX_MediaItems_level", "level");
					CreateIndexSQL(ref myConnection, "ScheduleLevels", "IX_ScheduleLevels_level", "level");
				}
			}
			catch (Exception ex)
			{
				error = ex.Message;
				AjouteDebugSQL("EnsureLevelIndexExists error=" + error);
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

		// FindDuplicateMediaItems : les médias d'une société qui ont le même nom, type et dirType dans le même dossier
		public void EnsureFindDuplicateMediaItemsProcedureExists()
		{
			// The inner query groups one company's MediaItems by level, type, dirType and name and
			// keeps groups with more than one row. Joining back lists every member of each group,
			// not just the extra copies. Example: two rows named a in folder 10 with type 1 and
			// dirType 0 are both returned, sorted by folder, name and compteur. Rows with a NULL
			// in name, type, dirType or level are never returned, because the equality join does
			// not match NULL to NULL.
			string storedProcedureSql = @"
        CREATE PROCEDURE FindDuplicateMediaItems
            @company_ID INT
        AS
        BEGIN
            SET NOCOUNT ON;

            SELECT mi.compteur, mi.type, mi.level, mi.name, mi.title, mi.dirType
            FROM MediaItems mi
            INNER JOIN (
                SELECT level, type, dirType, name
                FROM MediaItems
                WHERE company_ID = @company_ID
                GROUP BY level, type, dirType, name
                HAVING COUNT(*) > 1
            ) d ON mi.level = d.level AND mi.type = d.type AND mi.dirType = d.dirType AND mi.name = d.name
            WHERE mi.company_ID = @company_ID
            ORDER BY mi.level, mi.name, mi.compteur;
        END";
			createProcedureSQL("FindDuplicateMediaItems", storedProcedureSql);
		}

		// GetFullScheduleLevelName : le chemin d'un niveau depuis la racine (non comprise), noms séparés par '\'
		public void EnsureGetFullScheduleLevelNameProcedureExists()
		{
			// Walks upward from @id, reading each row's name and its parent from level. It stops
			// as soon as a row has no parent (NULL or 0) without adding that row's name, which
			// keeps the root out. Example: root 1 has level 0, A is 2 with level 1, and B is 3
			// with level 2, so @id 3 yields A\B. An @id with no row, or the root itself, returns
			// an empty string.
			string storedProcedureSql = @"
        CREATE PROCEDURE GetFullScheduleLevelName
            @id INT
        AS
        BEGIN
            SET NOCOUNT ON;

            DECLARE @fullName NVARCHAR(4000) = '';
            DECLARE @current INT = @id;
            DECLARE @name NVARCHAR(255);
            DECLARE @parent INT;

            WHILE @current IS NOT NULL AND @current <> 0
            BEGIN
                SET @name = NULL;
                SET @parent = NULL;
                SELECT @name = name, @parent = level FROM ScheduleLevels WHERE compteur = @current;
                IF @parent IS NULL OR @parent = 0
                    BREAK;
                IF @fullName = ''
                    SET @fullName = ISNULL(@name, '');
                ELSE
                    SET @fullName = ISNULL(@name, '') + '\' + @fullName;
                SET @current = @parent;
            END

            SELECT @fullName AS fullName;
        END";
			createProcedureSQL("GetFullScheduleLevelName", storedProcedureSql);
		}

		// GetScheduleLevelIdFromPath : l'inverse, le compteur du niveau désigné par un chemin '\' depuis la racine de la société (0 si absent)
		public void EnsureGetScheduleLevelIdFromPathProcedureExists()
		{
			// Starts at the company's root, the lowest compteur among its rows with level 0. It
			// then consumes the path one backslash-separated segment at a time, moving to the
			// child of the current row that has that name, taking the lowest compteur first if
			// names repeat. Empty segments from doubled or trailing backslashes are skipped.
			// Example with the tree above: A\B goes 1, 2, 3 and returns 3. An empty path returns
			// the root. Any missing segment, or a company with no root, leaves @id NULL, which
			// ends the loop and returns 0.
			string storedProcedureSql = @"
        CREATE PROCEDURE GetScheduleLevelIdFromPath
            @company_ID INT,
            @path NVARCHAR(4000)
        AS
        BEGIN
            SET NOCOUNT ON;

            DECLARE @id INT;
            DECLARE @next INT;
            DECLARE @rest NVARCHAR(4000) = ISNULL(@path, '');
            DECLARE @part NVARCHAR(255);
            DECLARE @pos INT;

            SELECT TOP 1 @id = compteur FROM ScheduleLevels WHERE company_ID = @company_ID AND level = 0 ORDER BY compteur;

            WHILE @id IS NOT NULL AND LEN(@rest) > 0
            BEGIN
                SET @pos = CHARINDEX('\', @rest);
                IF @pos = 0
                BEGIN
                    SET @part = @rest;
                    SET @rest = '';
                END
                ELSE
                BEGIN
                    SET @part = LEFT(@rest, @pos - 1);
                    SET @rest = SUBSTRING(@rest, @pos + 1, 4000);
                END
                IF @part <> ''
                BEGIN
                    SET @next = NULL;
                    SELECT TOP 1 @next = compteur FROM ScheduleLevels WHERE company_ID = @company_ID AND level = @id AND name = @part ORDER BY compteur;
                    SET @id = @next;
                END
            END

            SELECT ISNULL(@id, 0) AS id;
        END";
			createProcedureSQL("GetScheduleLevelIdFromPath", storedProcedureSql);
		}
	}
}
