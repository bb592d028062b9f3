/*
 * Reads and writes the ScheduleGroups tree of a company and the Companies rows in SQL Server
 * through ADO.NET, with one short-lived connection per call. Groups form a tree through their
 * level column, which holds the compteur of the parent group; 0 marks the root. Deleting walks
 * that tree recursively on one shared connection. A group's own items sit in ScheduleElementItems
 * under the negated group id. Queries that only read open myConnectionStringRead, and anything
 * that writes opens myConnectionString. Each method that opens its own connection catches every
 * exception, stores the message in the error field and returns what it had built so far, so
 * callers must check error or the result to detect failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{
		///////////////////////////////////////Schedule Groups///////////////

		public List<ScheduleGroups> getScheduleGroupsListSQL(int company_ID)
		{
			// Returns the company's groups sorted by name. If the company has none, it inserts a
			// root group and returns a list holding only that root. After an exception, the list
			// holds whatever rows were added before it.
			List<ScheduleGroups> islist = new List<ScheduleGroups>();

			// Creating the connection
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionStringRead);

				// check if the object "connection" is not empty.
				if (myConnection != null)
				{
					// open the connection
					myConnection.Open();

					// The reader loop below maps columns by ordinal, not by name. The table's
					// column order must therefore match ordinals 0 to 10 as read there; adding or
					// reordering columns shifts every field.
					string queryString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=@company_ID)) ORDER BY ScheduleGroups.name;";

					SqlCommand myCommand = new SqlCommand(queryString);

					// set the connection of the command object
					myCommand.Connection = myConnection;

					myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;

					// create SqlDataReader to store the result
					SqlDataReader reader = myCommand.ExecuteReader();

					// click on each results
					while (reader.Read())
					{
						// A NULL column leaves the matching field at whatever the ScheduleGroups
						// constructor set.
						ScheduleGroups ies = new ScheduleGroups();
						if (!reader.IsDBNull(0))
							ies.compteur = ((int)reader.GetInt32(0));
						if (!reader.IsDBNull(1))
							ies.level = ((int)reader.GetInt32(1));
						if (!reader.IsDBNull(2))
							ies.name = ((string)reader.GetString(2));
						if (!reader.IsDBNull(3))
							ies.company_ID = ((int)reader.GetInt32(3));
						if (!reader.IsDBNull(4))
							ies.dirType = ((int)reader.GetInt32(4));
						if (!reader.IsDBNull(5))
							ies._duration = ((int)reader.GetInt32(5));
						if (!reader.IsDBNull(6))
							ies.title = ((string)reader.GetString(6));
						if (!reader.IsDBNull(7))
							ies.description = ((string)reader.GetString(7));
						if (!reader.IsDBNull(8))
							ies.paramSEI = ((string)reader.GetString(8));
						if (!reader.IsDBNull(9))
							ies.condSEI = ((string)reader.GetString(9));
						if (!reader.IsDBNull(10))
							ies.lastModified = ((DateTime)reader.GetDateTime(10));

						islist.Add(ies);
					}

					// close reader
					reader.Close();
					reader.Dispose();
					myCommand.Dispose();

					// An empty result means the company has no root yet, so one is created before
					// returning.
					if (islist.Count == 0)
					{
						AjouteDebugSQL("!!!!!! plus aucun group TVTools !!!!!!!");
						// on fabrique le niveau 0

						// close connection
						if (myConnection.State == ConnectionState.Open)
						{
							myConnection.Close();
						}
						myConnection.Dispose();

						// The insert needs the write connection string, so the read connection is
						// closed and replaced; the finally block then disposes this second
						// connection.
						myConnection = new SqlConnection(myConnectionString);
						if (myConnection != null)
						{
							myConnection.Open();
							// The root row gets name "Groups", level 0 (no parent), dirType 1 and
							// duration 0.
							queryString = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[Duration]) VALUES (@name,@level,@company_ID,@dirType,@duration);";
							myCommand = new SqlCommand(queryString);
							myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = "Groups";
							myCommand.Parameters.Add("@level", SqlDbType.Int).Value = 0;
							myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
							myCommand.Parameters.Add("@dirType", SqlDbType.Int).Value = 1;
							myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = 0;

							myCommand.Connection = myConnection;
							myCommand.ExecuteNonQuery();

							// @@Identity returns the last identity value generated on this
							// connection, so it must run on the same open connection right after
							// the insert. That value becomes the root's compteur.
							queryString = "Select @@Identity";
							myCommand.CommandText = queryString;
							// The returned object mirrors only the inserted values; title,
							// description, paramSEI, condSEI and lastModified are not set because
							// the insert wrote none of them.
							ScheduleGroups ies = new ScheduleGroups();
							ies.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
							ies.level = 0;
							ies.name = "Groups";
							ies.company_ID = company_ID;
							ies.dirType = 1;
							ies._duration = 0;

							islist.Add(ies);

							myCommand.Dispose();
						}

					}
				}
			}
			catch (Exception e1)
			{
				// A failure here, including one during the root insert, is logged and leaves the
				// list as it was at that moment.
				error = e1.Message;
				AjouteDebugSQL("getScheduleGroupsList error=" + error);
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

			return islist;
		}

		/// <summary>
		/// Changes only the name of the group whose compteur is id; a null name is stored as an
		/// empty string. Errors are stored in error and logged.
		/// </summary>
		public void ScheduleGroupsRenameSQL(int id, string name)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string queryString = "UPDATE ScheduleGroups SET ScheduleGroups.[name]=@name WHERE ((ScheduleGroups.compteur)=@compteur);";
					AjouteDebugSQL("ScheduleGroupsRename:" + queryString);
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name != null ? name : "";
					myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = id;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("ScheduleGroupsRename error=" + error);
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
		/// Overwrites name, title, description, paramSEI, condSEI and duration of the row matching
		/// mi.compteur, and stamps lastModified. When idUser is nonzero, it also writes a type 8
		/// log entry on the same connection.
		/// </summary>
		public void updateModifsScheduleGroupsSQL(ScheduleGroups mi, int idUser)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					// valideLongueur receives the same limits as the parameter sizes below (50 and
					// 255). Its result is assigned back into mi, so the caller's object changes
					// too.
					mi.name = valideLongueur(mi.name, 50);
					mi.title = valideLongueur(mi.title, 255);
					mi.description = valideLongueur(mi.description, 255);
					myConnection.Open();
					string queryString = "UPDATE ScheduleGroups SET name=@name,title=@title,description=@description,paramSEI=@paramSEI,condSEI=@condSEI,lastModified=@lastModified,[Duration]=@duration WHERE ((ScheduleGroups.[compteur])=@compteur);";
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Connection = myConnection;
					// The value is read from mi.duration, while getScheduleGroupsListSQL fills the
					// _duration field.
					myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = mi.duration;
					myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = mi.compteur;
					if (mi.name == null || mi.name == "") myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "";
					else myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = (mi.name != null) ? mi.name : "";
					myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = (mi.title != null) ? mi.title : "";
					myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = (mi.description != null) ? mi.description : "";
					myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, -1).Value = (mi.paramSEI != null) ? mi.paramSEI : "";
					myCommand.Parameters.Add("@condSEI", SqlDbType.NVarChar, -1).Value = (mi.condSEI != null) ? mi.condSEI : "";
					// DateTime.Now is local server time, not UTC.
					myCommand.Parameters.Add("@lastModified", SqlDbType.DateTime).Value = DateTime.Now;
					AjouteDebugSQL("updateModifsScheduleGroups:" + queryString);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
					// logsInsertSQL is handed the still-open connection, so logging must stay
					// inside the try, before finally closes it. An idUser of 0 means nothing is
					// logged.
					if (idUser != 0)
					{
						logs log = new logs();
						log.dt = DateTime.Now;
						log.idElt = mi.compteur;
						log.idUser = idUser;
						log.type = 8;
						log.Param1 = "update SG:" + mi.name;
						logsInsertSQL(myConnection, log);
					}
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("updateModifsScheduleGroups error:" + error);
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
		/// Updates only lastModified for the group id. It logs the same type 8 entry as
		/// updateModifsScheduleGroupsSQL, but without Param1.
		/// </summary>
		public void updateLastModifScheduleGroupsSQL(int id, int idUser)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string queryString = "UPDATE ScheduleGroups SET lastModified=@lastModified WHERE ((ScheduleGroups.[compteur])=@id);";
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Connection = myConnection;
					myCommand.Parameters.Add("@lastModified", SqlDbType.DateTime).Value = DateTime.Now;
					myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
					AjouteDebugSQL("updateLastModifScheduleGroupsSQL:" + queryString);
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
					if (idUser != 0)
					{
						logs log = new logs();
						log.dt = DateTime.Now;
						log.idElt = id;
						log.idUser = idUser;
						log.type = 8;
						logsInsertSQL(myConnection, log);
					}
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("updateLastModifScheduleGroupsSQL error:" + error);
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
		/// Deletes group id and, when dirType is 1, all its descendants depth first, on the
		/// caller's already-open connection. It opens, closes and catches nothing, so exceptions
		/// propagate to the caller. An id of 0 returns without deleting anything.
		/// </summary>
		public void ScheduleGroupsDelete1SQL(ref SqlConnection myConnection, int id, int dirType)
		{
			if (id == 0) return;
			if (dirType == 1)
			{
				// on efface le dossier à supprimer
				List<int> compteurs = new List<int>();
				// Direct children are the rows whose level equals this group's compteur.
				string queryString = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.level)=@id);";
				SqlCommand myCommand = new SqlCommand(queryString);
				myCommand.Connection = myConnection;

				myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;

				SqlDataReader reader = myCommand.ExecuteReader();
				while (reader.Read())
				{
					int cle = 0;
					int n1 = 0;
					if (!reader.IsDBNull(0))
						cle = ((int)reader.GetInt32(0));
					// A NULL or 0 compteur is not collected, so it is never passed to the
					// recursion.
					if (cle != 0) compteurs.Add(cle);

					if (!reader.IsDBNull(1))
						n1 = ((int)reader.GetInt32(1));
					// The early return ends only this call: this group and its collected children
					// stay. A parent call still goes on with its remaining children and then
					// deletes itself.
					if (n1 == 0)
					{
						// n'arrive jamais mais au cas ou
						AjouteDebugSQL("!!!!!! ScheduleGroupsDelete: somebody wants to delete root level!!!");
						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
						return;
					}
				}
				// The reader must be closed before recursing. Each recursive call opens its own
				// reader on this same connection, and a SqlConnection without multiple active
				// result sets allows only one open reader at a time.
				reader.Close();
				reader.Dispose();
				myCommand.Dispose();

				// on efface les sous dossiers
				for (int i = 0; i < compteurs.Count; i++)
				{
					// Children receive the caller's dirType rather than their own, so every
					// descendant is also searched for children. For example, deleting 5 with child
					// 8 and grandchild 9 deletes 9, then 8, then 5.
					ScheduleGroupsDelete1SQL(ref myConnection, compteurs[i], dirType);
				}
			}

			// on efface le dossier		
			int idn = -id;
			// Group items are keyed by the negated group id in SEID (group 12 uses SEID -12). They
			// are removed before the group row itself.
			string s;
			s = "DELETE  FROM ScheduleElementItems WHERE ((SEID)=@ID);";
			SqlCommand myCommand1 = new SqlCommand(s);
			myCommand1.Connection = myConnection;
			myCommand1.Parameters.Add("@id", SqlDbType.Int).Value = idn;
			myCommand1.ExecuteNonQuery();
			myCommand1.Dispose();
			s = "DELETE  FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=@id));";
			myCommand1 = new SqlCommand(s);
			myCommand1.Connection = myConnection;
			myCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
			myCommand1.ExecuteNonQuery();
			myCommand1.Dispose();
		}

		/// <summary>
		/// Runs the whole recursive delete on one write connection with no transaction. An
		/// exception at any depth stops the walk where it is, and rows already deleted stay
		/// deleted.
		/// </summary>
		public void ScheduleGroupsDeleteSQL(int id, int dirType)
		{
			// Creating the connection
			SqlConnection myConnection = null;

			try
			{
				// opening the connection
				myConnection = new SqlConnection(myConnectionString);

				// check if the object "connection" is not empty.
				if (myConnection != null)
				{
					// open the connection
					myConnection.Open();

					ScheduleGroupsDelete1SQL(ref myConnection, id, dirType);
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("ScheduleGroupsDelete: error=" + error);
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}
		}

		/// <summary>
		/// Inserts a child group under master, which is stored as its level, and returns it with
		/// its new compteur. It returns null if opening the connection or the insert fails.
		/// lastModified is left unset here.
		/// </summary>
		public ScheduleGroups ScheduleGroupsAddSubLevelSQL(int company_ID, int master, int type, string name)
		{
			ScheduleGroups sg = null;
			// Creating the connection
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);

				// check if the object "connection" is not empty.
				if (myConnection != null)
				{
					// open the connection
					myConnection.Open();

					string queryString;

					queryString = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (@name,@master,@company_ID,@type,@duration);";
					AjouteDebugSQL("ScheduleGroupsAddSubLevel:" + master.ToString() + " name:" + name);
					// The debug line above logs the name before a null is replaced with an empty
					// string.
					if (name == null) name = "";
					SqlCommand myCommand = new SqlCommand(queryString);

					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = name != null ? name : "";
					myCommand.Parameters.Add("@master", SqlDbType.Int).Value = master;
					myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
					myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
					myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = 0;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					// Reuses the same command and open connection so @@Identity sees the insert
					// just made.
					queryString = "Select @@Identity";
					myCommand.CommandText = queryString;
					// sg is created before the identity query, so if only ExecuteScalar fails, the
					// caller still gets a non-null object whose compteur was never assigned.
					sg = new ScheduleGroups();
					sg.company_ID = company_ID;
					sg.dirType = type;
					sg._name = name;
					sg.level = master;
					sg.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("ScheduleGroupsAddSubLevel: error=" + error);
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

			return sg;
		}

		/// <summary>
		/// Performs the same insert as ScheduleGroupsAddSubLevelSQL, but also sets lastModified to
		/// now and takes level directly. Errors are stored in error without a debug log.
		/// </summary>
		public ScheduleGroups creeScheduleGroupSQL(string name, int level, int type, int company_ID)
		{
			ScheduleGroups sg = null;
			// Creating the connection
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);

				// check if the object "connection" is not empty.
				if (myConnection != null)
				{
					// open the connection
					myConnection.Open();

					string queryString;

					queryString = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[lastModified],[duration]) VALUES (@name,@level,@company_ID,@type,@lastModified,@duration);";
					AjouteDebugSQL("ScheduleGroupsAddSubLevel:" + level.ToString() + " name:" + name);
					if (name == null) name = "";
					SqlCommand myCommand = new SqlCommand(queryString);

					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = name != null ? name : "";
					myCommand.Parameters.Add("@level", SqlDbType.Int).Value = level;
					myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
					myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
					myCommand.Parameters.Add("@lastModified", SqlDbType.DateTime).Value = DateTime.Now;
					myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = 0;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					queryString = "Select @@Identity";
					myCommand.CommandText = queryString;
					sg = new ScheduleGroups();
					sg.company_ID = company_ID;
					sg.dirType = type;
					sg._name = name;
					sg.level = level;
					sg.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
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

			return sg;
		}

		/// <summary>
		/// Inserts a group from sg's company_ID, level and name, with dirType forced to 0. It
		/// returns only the new compteur, or 0 when anything fails; sg itself is not updated.
		/// </summary>
		public int ScheduleGroupsCreateGroupSQL(ScheduleGroups sg)
		{
			int id = 0;
			// Creating the connection
			SqlConnection myConnection = null;

			try
			{
				// A null sg throws here inside the try, so the catch runs and the method returns
				// 0.
				int company_ID = sg.company_ID;
				int master = sg.level;
				string name = sg.name;
				myConnection = new SqlConnection(myConnectionString);

				// check if the object "connection" is not empty.
				if (myConnection != null)
				{
					// open the connection
					myConnection.Open();

					string queryString;

					queryString = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[lastModified],[duration]) VALUES (@name,@master,@company_ID,@dirType,@lastModified,@duration);";
					AjouteDebugSQL("ScheduleGroupsAddSubLevel:" + master.ToString() + " name:" + name);
					if (name == null) name = "";
					SqlCommand myCommand = new SqlCommand(queryString);

					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = name != null ? name : "";
					myCommand.Parameters.Add("@master", SqlDbType.Int).Value = master;
					myCommand.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
					myCommand.Parameters.Add("@dirType", SqlDbType.Int).Value = 0;
					myCommand.Parameters.Add("@lastModified", SqlDbType.DateTime).Value = DateTime.Now;
					myCommand.Parameters.Add("@duration", SqlDbType.Int).Value = 0;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					queryString = "Select @@Identity";
					myCommand.CommandText = queryString;
					id = Convert.ToInt32(myCommand.ExecuteScalar());

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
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

			return id;
		}

		/// <summary>
		/// Takes a comma-separated list of media item ids and follows three lookups on one read
		/// connection: media items to SEIDs, SEIDs to ScheduleIDs, then ScheduleIDs to distinct
		/// SLevel values sorted ascending. It returns null when any step finds nothing or an error
		/// occurs.
		/// </summary>
		public List<int> findScheduleLevelsUsedByPlaylists(string param)
		{
			List<int> lst = null;
			SqlConnection myConnection = null;
			AjouteDebugSQL("findScheduleLevelsUsedByPlaylists: param=" + param);

			try
			{
				string s = "";

				// Créer et ouvrir la connexion
				myConnection = new SqlConnection(myConnectionStringRead);
				if (myConnection != null)
				{

					myConnection.Open();

					{
						// STRING_SPLIT turns the list into rows, and CAST makes each entry an int.
						// A non-numeric entry therefore raises an error in this first query, and
						// the method returns null.
						string queryString = @"SELECT DISTINCT ScheduleElementItems.SEID FROM ScheduleElementItems WHERE (ScheduleElementItems.MediaItemID IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@param, ',')));";
						SqlCommand myCommand = new SqlCommand(queryString);
						myCommand.Connection = myConnection;
						myCommand.Parameters.Add("@param", SqlDbType.NVarChar, -1).Value = param != null ? param : "";
						SqlDataReader reader = myCommand.ExecuteReader();
						while (reader.Read())
						{
							int v1 = reader.GetInt32(0);
							// Builds the next step's input as a comma list. For example, SEIDs 12
							// and 15 give "12,15".
							if (s != "") s = s + ",";
							s = s + v1.ToString();
						}
						AjouteDebugSQL("findScheduleLevelsUsedByPlaylists: s=" + s);
						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
					}
					// An empty list means no item matched, so the later queries are skipped and
					// the result stays null.
					if (s != "")
					{
						string queryString = @"SELECT DISTINCT ScheduleElements.ScheduleID FROM ScheduleElements WHERE (ScheduleElements.CompteurSE IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@s, ',')));";
						SqlCommand myCommand = new SqlCommand(queryString);

						myCommand.Connection = myConnection;
						myCommand.Parameters.Add("@s", SqlDbType.NVarChar, -1).Value = s != null ? s : "";
						SqlDataReader reader = myCommand.ExecuteReader();
						// Clearing s after binding does not change the bound parameter, because
						// the string was already assigned to it. s is then rebuilt from this
						// query's rows.
						s = "";
						while (reader.Read())
						{
							int v1 = reader.GetInt32(0);
							if (s != "") s = s + ",";
							s = s + v1.ToString();
						}
						AjouteDebugSQL("findScheduleLevelsUsedByPlaylists: s2=" + s);
						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
						if (s != "")
						{
							queryString = @"SELECT DISTINCT Schedules.SLevel FROM Schedules WHERE (Schedules.CompteurS IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@s, ','))) ORDER BY Schedules.SLevel;";
							myCommand = new SqlCommand(queryString);
							myCommand.Connection = myConnection;
							myCommand.Parameters.Add("@s", SqlDbType.NVarChar, -1).Value = s != null ? s : "";
							reader = myCommand.ExecuteReader();
							s = "";
							while (reader.Read())
							{
								int v1 = reader.GetInt32(0);
								if (s != "") s = s + ",";
								s = s + v1.ToString();
								// lst is created only on the first row, so a final query with no
								// rows still returns null.
								if (lst == null) lst = new List<int>();
								lst.Add(v1);
							}

							reader.Close();
							reader.Dispose();
							myCommand.Dispose();
							AjouteDebugSQL("findScheduleLevelsUsedByPlaylists: s3=" + s);
						}
					}


				}


			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("findScheduleLevelsUsedByPlaylists: error=" + error);
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return lst;
		}

		/// <summary>
		/// Returns the items of group compteur ordered by order1, with each row mapped by
		/// readSEItemSQL. A compteur of 0 returns null before any connection is opened; other
		/// failures return the items read so far.
		/// </summary>
		public List<SEItem> readAllSEItemOfScheduleGroupSQL(int compteur)
		{
			List<SEItem> sl = new List<SEItem>();
			// Creating the connection
			SqlConnection myConnection = null;
			AjouteDebugSQL("readAllSEItemOfScheduleGroup compteur=" + compteur.ToString());

			if (compteur == 0) return null;
			try
			{

				// Créer et ouvrir la connexion
				myConnection = new SqlConnection(myConnectionStringRead);
				if (myConnection != null)
				{

					myConnection.Open();
					// Group items are stored under the negated group id, the same convention
					// ScheduleGroupsDelete1SQL uses when deleting them.
					int idn = -compteur;
					{
						string queryString = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=@ID)) ORDER BY ScheduleElementItems.order1;";
						SqlCommand myCommand = new SqlCommand(queryString);
						myCommand.Connection = myConnection;
						myCommand.Parameters.Add("@id", SqlDbType.Int).Value = idn;
						SqlDataReader reader = myCommand.ExecuteReader();
						while (reader.Read())
						{

							SEItem ie = readSEItemSQL(reader);
							sl.Add(ie);
						}

						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
					}

				}


			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("readAllSEItemOfScheduleGroup: error=" + error);
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return sl;
		}

		/// <summary>
		/// Returns true when at least one ScheduleElementItems row references media item compteur;
		/// only the first row is read. A compteur of 0 returns false without a query, and errors
		/// also return false.
		/// </summary>
		public bool testeSiMediaItemUtiliseSQL(int compteur)
		{
			List<SEItem> sl = new List<SEItem>();
			// Creating the connection
			SqlConnection myConnection = null;
			bool trouve = false;

			if (compteur == 0) return false;
			try
			{

				// Créer et ouvrir la connexion
				myConnection = new SqlConnection(myConnectionStringRead);
				if (myConnection != null)
				{

					myConnection.Open();
					int idn = compteur;
					{
						string queryString = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE ((ScheduleElementItems.MediaItemID)=@ID);";
						SqlCommand myCommand = new SqlCommand(queryString);
						myCommand.Parameters.Add("@id", SqlDbType.Int).Value = compteur;
						myCommand.Connection = myConnection;
						SqlDataReader reader = myCommand.ExecuteReader();
						if (reader.Read())
						{

							trouve = true;
						}

						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
					}

				}


			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("readAllSEItemOfScheduleGroup: error=" + error);
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return trouve;
		}

		public void saveScheduleGroupSQL(ScheduleGroups sg)
		{
			if (sg == null) return;
			SqlConnection myConnection = null;

			try
			{

				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{

					myConnection.Open();
				}


			}
			catch (Exception e1)
			{
				error = e1.Message;
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return;
		}

		/// <summary>
		/// Returns every Companies row, mapped by column ordinals 0 to 4. With no ORDER BY, row
		/// order is whatever the server returns. NULL columns leave the CompaniesLevels defaults.
		/// </summary>
		public List<CompaniesLevels> getCompaniesLevelsListSQL(int company_ID)
		{
			List<CompaniesLevels> islist = new List<CompaniesLevels>();

			// Creating the connection
			SqlConnection myConnection = null;

			try
			{

				// Créer et ouvrir la connexion
				myConnection = new SqlConnection(myConnectionStringRead);
				if (myConnection != null)
				{
					myConnection.Open();
					{
						string queryString = "SELECT * FROM Companies;";
						SqlCommand myCommand = new SqlCommand(queryString);
						myCommand.Connection = myConnection;
						SqlDataReader reader = myCommand.ExecuteReader();
						while (reader.Read())
						{

							CompaniesLevels ies = new CompaniesLevels();
							if (!reader.IsDBNull(0))
								ies.compteur = ((int)reader.GetInt32(0));
							if (!reader.IsDBNull(1))
								ies.name = ((string)reader.GetString(1));
							if (!reader.IsDBNull(2))
								ies.password = ((string)reader.GetString(2));
							if (!reader.IsDBNull(3))
								ies.level = ((int)reader.GetInt32(3));
							if (!reader.IsDBNull(4))
								ies.passwordforRegister = ((string)reader.GetString(4));
							islist.Add(ies);
						}

						reader.Close();
						reader.Dispose();
						myCommand.Dispose();
					}


				}


			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL(error);
			}
			finally
			{
				if (myConnection != null)
				{
					// close connection
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return islist;
		}

		/// <summary>
		/// Writes name into the key column and sets key1 for the company whose companyID is id; a
		/// null name is stored as an empty string.
		/// </summary>
		public void matruSQL(int id, string name)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					// Convert.ToChar(39) is the apostrophe, so key1 receives the literal '0'
					// written into the SQL text; only key and companyID are passed as parameters.
					string queryString = "UPDATE Companies SET Companies.[key]=@key,Companies.[key1]=" + System.Convert.ToChar(39) + "0" + System.Convert.ToChar(39) + " WHERE ((Companies.companyID)=@companyID);";
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Parameters.Add("@companyID", SqlDbType.Int).Value = id;
					myCommand.Parameters.Add("@key", SqlDbType.NVarChar, -1).Value = name != null ? name : "";
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
				AjouteDebugSQL("matruCE: error = " + error);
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
		/// Updates Name and password from cl on the row whose companyID equals cl.compteur; null
		/// values become empty strings. Errors are only stored in error.
		/// </summary>
		public void CompaniesRenameSQL(CompaniesLevels cl)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string queryString = "UPDATE Companies SET Companies.[Name]=@Name,Companies.[password]=@password WHERE ((Companies.companyID)=@compteur);";
					AjouteDebugSQL("CompaniesLevelsRename:" + queryString);
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = cl.name != null ? cl.name : "";
					myCommand.Parameters.Add("@password", SqlDbType.NVarChar, 50).Value = cl.password != null ? cl.password : "";
					myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = cl.compteur;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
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
		/// Changes only the Name of the company whose companyID is id; a null name is stored as an
		/// empty string.
		/// </summary>
		public void CompaniesLevelsRenameSQL(int id, string name)
		{
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string queryString = "UPDATE Companies SET Companies.[Name]=@Name WHERE ((Companies.companyID)=@companyID);";
					AjouteDebugSQL("CompaniesLevelsRename:" + queryString);
					SqlCommand myCommand = new SqlCommand(queryString);
					myCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 50).Value = name != null ? name : "";
					myCommand.Parameters.Add("@companyID", SqlDbType.Int).Value = id;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					myCommand.Dispose();
				}
			}
			catch (Exception e1)
			{
				error = e1.Message;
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
