/*
 * Reads and writes user profile rows, licence rows in the Serveurs table, schedule levels and
 * single schedule groups for three storage back ends. Each dispatching method checks TVT.typeDB.
 * SQL CE goes to its CE twin here, SQL Server goes to the matching SQL method, and any other value
 * runs the OLE DB code inline. Each dispatching method opens its own connection and closes it in
 * finally. Failures are caught and their message is stored in the shared error field. The default
 * result is then returned: 0, the list built so far, or null. Timings go to TVT.AjouteDebug when
 * TVT.traceDuration is set.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlServerCe;
using System.Data.Odbc;
using System.Data;

namespace QuaviZo.sources {
	public partial class TVToolsLocalDatabase {

		/// <summary>
		/// Inserts a userProfiles row holding profile and profileName and returns the identity the
		/// database assigned to it. It returns 0 when the insert or the identity read fails.
		/// </summary>
		public int TVTUserProfilePersonaliseAddProfile(String profile, String profileName) {
			// The CE and SQL Server branches return directly, so only a typeDB value other than
			// these two reaches the OLE DB code below.
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return TVTUserProfilePersonaliseAddProfileCE(profile, profileName);
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return TVTUserProfilePersonaliseAddProfileSQL(profile, profileName);
			}
			int id = 0;
			OleDbConnection myConnection = null;
			// Start tick for the optional timing log. Masking off the sign bit keeps the value in
			// 0..Int32.MaxValue even after TickCount has wrapped negative.
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// OLE DB binds ? placeholders by position, not by name. The two Parameters.Add
					// calls below must stay in the same order as the columns listed here: profile,
					// then profileName.
					String cmdString = "INSERT INTO userProfiles([profile],[profileName]) VALUES (";
					cmdString += "?,";
					cmdString += "?);";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					// Null and empty both store an empty string with a fixed size of 255, so this
					// method never writes DBNull to the column.
					if (profile == null || profile == "")
						myCommand.Parameters.Add("@profile", OleDbType.Char, 255).Value = "";
					else {
						int lg = profile.Length;
						// The size is (length + 1) * 2. For a 10-character profile that gives 22.
						lg++;
						myCommand.Parameters.Add("@profile", OleDbType.Char, lg * 2).Value = profile;
					}

					// profileName follows the same rule as profile and is added second to match
					// the second placeholder.
					if (profileName == null || profileName == "")
						myCommand.Parameters.Add("@profileName", OleDbType.Char, 255).Value = "";
					else {
						int lg = profileName.Length;
						lg++;
						myCommand.Parameters.Add("@profileName", OleDbType.Char, lg * 2).Value = profileName;
					}

					// The connection is attached only after both parameters are bound;
					// ExecuteNonQuery needs it set.
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					// The same command and the still-open connection are reused. @@Identity
					// reports the last identity generated on this connection, so it returns the
					// key of the row just inserted.
					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					// The direct (int) cast succeeds only if the provider boxes the identity as
					// Int32. Any other type throws and lands in the catch, leaving id at 0 even
					// though the row was inserted.
					id = (int)myCommand.ExecuteScalar();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				// Errors are not rethrown. Callers learn of a failure only through the shared
				// error field and the 0 return.
				error = exp1.Message;
			} finally {
				// The connection is closed and disposed here whatever happened in the try. After a
				// failed Open, State is not Open, so only Dispose runs.
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				// Elapsed milliseconds. If TickCount wraps between the two reads, the masked end
				// value is smaller than the start and the difference comes out negative.
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsAddSubLevel: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// Deletes the userProfiles row whose compteur equals id. An id matching no row deletes
		/// nothing and raises no error.
		/// </summary>
		public void TVTUserProfilePersonaliseDelete(int id) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					TVTUserProfilePersonaliseDeleteCE(id);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					TVTUserProfilePersonaliseDeleteSQL(id);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// id is an int, so formatting it into the text yields only digits and an
					// optional minus sign. The OLE DB path uses the DELETE * form, while the CE
					// path uses plain DELETE FROM.
					String cmdString = "DELETE * FROM userProfiles WHERE (((userProfiles.compteur)=" + id.ToString() + "));";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("TVTUserProfilePersonaliseDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Returns every Serveurs row as an SLicense, ordered by Company. An empty table gives an
		/// empty list, and a failure gives whatever rows were read before it.
		/// </summary>
		public List<SLicense> getSLicenseList() {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return getSLicenseListCE();
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return getSLicenseListSQL();
			}

			List<SLicense> scheduleLevels1 = new List<SLicense>();
			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// SELECT * is read by column position below, so the mapping depends on the
					// table's column order: compteur, Company, key1, key2, URL, LastConnexion,
					// Problem.
					String cmdString = "SELECT * FROM Serveurs ORDER BY Serveurs.Company;";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Connection = myConnection;
					OleDbDataReader myReader = myCommand.ExecuteReader();

					// Each row becomes a new SLicense. Nothing is cached between calls, so every
					// call re-reads the whole table.
					while (myReader.Read()) {
						SLicense sl = new SLicense();

						// Each field is set only when its column is not NULL, so a NULL column
						// leaves the SLicense default in place.
						if (!myReader.IsDBNull(0))
							sl.compteur = myReader.GetInt32(0);
						if (!myReader.IsDBNull(1))
							sl.Company = myReader.GetString(1);
						if (!myReader.IsDBNull(2))
							sl.key1 = myReader.GetString(2);
						if (!myReader.IsDBNull(3))
							sl.key2 = myReader.GetString(3);
						if (!myReader.IsDBNull(4))
							sl.URL = myReader.GetString(4);
						// LastConnexion is read with GetString, so the column must hold text.
						// GetString on any other type throws, which ends the loop and returns the
						// rows collected so far.
						if (!myReader.IsDBNull(5))
							sl.LastConnexion = myReader.GetString(5);
						if (!myReader.IsDBNull(6))
							sl.Problem = myReader.GetInt32(6);


						scheduleLevels1.Add(sl);
					}

					// The reader is closed before the finally block closes the connection.
					myReader.Close();
					myReader.Dispose();


				}

			} catch (Exception exp1) {
				// Read failures on this path are logged through AjouteDebug as well as stored in
				// error.
				error = exp1.Message;
				TVT.AjouteDebug(error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("getScheduleLevelsList: duration of SQL: " + duration.ToString() + "ms");
			}

			// The list is returned in every case; it is never null.
			return scheduleLevels1;
		}

		/// <summary>
		/// Writes Company, key1, key2, URL and Problem back to the Serveurs row identified by
		/// sl.compteur. LastConnexion is not written.
		/// </summary>
		public void SLicenseUpdateProfile(SLicense sl) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					SLicenseUpdateProfileCE(sl);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					SLicenseUpdateProfileSQL(sl);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// Problem is formatted into the text as a quoted literal, so the database
					// converts it rather than a parameter. The four ? placeholders take Company,
					// key1, key2 and URL in that order.
					String cmdString = "UPDATE Serveurs SET Serveurs.[Company]=?,Serveurs.[key1]=?,Serveurs.[key2]=?,Serveurs.[URL]=?,Serveurs.[Problem]='" + sl.Problem.ToString() + "'";
					// sl.compteur selects the row. A compteur matching no row updates nothing and
					// gives no error.
					cmdString += " WHERE ((Serveurs.compteur)=" + sl.compteur.ToString() + ");";
					OleDbCommand myCommand = new OleDbCommand(cmdString);


					// Each text field follows the insert rule: null or empty binds an empty string
					// at size 255. Otherwise the size is (length + 1) * 2, so 'abc' binds at 8.
					if (sl.Company == null || sl.Company == "")
						myCommand.Parameters.Add("@Company", OleDbType.Char, 255).Value = "";
					else {
						int lg = sl.Company.Length;
						lg++;
						myCommand.Parameters.Add("@Company", OleDbType.Char, lg * 2).Value = sl.Company;
					}

					// key1 is added second, key2 third and URL fourth, matching the placeholder
					// order above.
					if (sl.key1 == null || sl.key1 == "")
						myCommand.Parameters.Add("@key1", OleDbType.Char, 255).Value = "";
					else {
						int lg = sl.key1.Length;
						lg++;
						myCommand.Parameters.Add("@key1", OleDbType.Char, lg * 2).Value = sl.key1;
					}

					if (sl.key2 == null || sl.key2 == "")
						myCommand.Parameters.Add("@key2", OleDbType.Char, 255).Value = "";
					else {
						int lg = sl.key2.Length;
						lg++;
						myCommand.Parameters.Add("@key2", OleDbType.Char, lg * 2).Value = sl.key2;
					}

					if (sl.URL == null || sl.URL == "")
						myCommand.Parameters.Add("@URL", OleDbType.Char, 255).Value = "";
					else {
						int lg = sl.URL.Length;
						lg++;
						myCommand.Parameters.Add("@URL", OleDbType.Char, lg * 2).Value = sl.URL;
					}

					myCommand.Connection = myConnection;
					// The result of ExecuteNonQuery is discarded, so the caller cannot tell
					// whether any row matched.
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsUpdate: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Creates a Serveurs row with only Company and key1 filled and returns its new identity,
		/// or 0 on failure. The other columns take their database defaults.
		/// </summary>
		public int SLicenseAddProfile(String company, String key1) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return SLicenseAddProfileCE(company, key1);
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return SLicenseAddProfileSQL(company, key1);
			}

			int id = 0;
			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// Two placeholders in order: Company, then key1.
					String cmdString = "INSERT INTO Serveurs([Company],[key1]) VALUES (";
					cmdString += "?,";
					cmdString += "?);";
					OleDbCommand myCommand = new OleDbCommand(cmdString);

					if (company == null || company == "")
						myCommand.Parameters.Add("@company", OleDbType.Char, 255).Value = "";
					else {
						int lg = company.Length;
						lg++;
						myCommand.Parameters.Add("@company", OleDbType.Char, lg * 2).Value = company;
					}

					if (key1 == null || key1 == "")
						myCommand.Parameters.Add("@key1", OleDbType.Char, 255).Value = "";
					else {
						int lg = key1.Length;
						lg++;
						myCommand.Parameters.Add("@key1", OleDbType.Char, lg * 2).Value = key1;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					// The new key is read from @@Identity on the same open connection, as in the
					// profile insert.
					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					id = (int)myCommand.ExecuteScalar();

					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsAddSubLevel: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// Removes the Serveurs row whose compteur equals id. No other table is touched.
		/// </summary>
		public void SLicenseDelete(int id) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					SLicenseDeleteCE(id);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					SLicenseDeleteSQL(id);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// id is formatted into the text as digits, in the same way as the profile
					// delete.
					String cmdString = "DELETE * FROM Serveurs WHERE (((Serveurs.compteur)=" + id.ToString() + "));";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("SLicenseDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Returns the schedule levels of one company ordered by compteur, and seeds a 'Master
		/// Level' row when the company has none. The SQL Server branch receives the extra fixed
		/// arguments 0, 0 and "".
		/// </summary>
		public List<ScheduleLevels> getScheduleLevelsList(int company_ID, TVTUser user) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return getScheduleLevelsListCE(company_ID, user);
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return getScheduleLevelsListSQL(company_ID, user, 0, 0, "");
			}

			List<ScheduleLevels> scheduleLevels1 = new List<ScheduleLevels>();
			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// company_ID is an int formatted into the filter, so it contributes only
					// digits.
					String cmdString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=" + company_ID.ToString() + ")) ORDER BY ScheduleLevels.compteur;";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Connection = myConnection;
					OleDbDataReader myReader = myCommand.ExecuteReader();

					while (myReader.Read()) {
						ScheduleLevels sl = new ScheduleLevels();

						// Columns by position: 0 compteur, 1 level (the parent level's compteur, 0
						// for the root), 2 name, 3 description, 4 company_ID, 5 paramSL, 6
						// paramSL1, 7 masterLevel.
						if (!myReader.IsDBNull(0))
							sl.compteur = myReader.GetInt32(0);
						if (!myReader.IsDBNull(1))
							sl.level = myReader.GetInt32(1);
						if (!myReader.IsDBNull(2))
							sl.name = myReader.GetString(2);

						if (!myReader.IsDBNull(3))
							sl.description = myReader.GetString(3);

						if (!myReader.IsDBNull(4))
							sl.company_ID = myReader.GetInt32(4);
						if (!myReader.IsDBNull(5))
							sl.paramSL = myReader.GetString(5);
						if (!myReader.IsDBNull(6))
							sl.paramSL1 = myReader.GetString(6);
						if (!myReader.IsDBNull(7))
							sl.masterLevel = myReader.GetInt32(7);


						scheduleLevels1.Add(sl);
					}

					// The reader must be closed before the seeding insert below runs on the same
					// connection.
					myReader.Close();
					myReader.Dispose();

					// An empty result seeds a root row named 'Master Level' with level 0 on the
					// same open connection. The company therefore comes back with at least one
					// level unless this insert fails.
					if (scheduleLevels1.Count == 0) {
						cmdString = "INSERT INTO ScheduleLevels([name],[level],[company_ID]) VALUES (";
						cmdString += "?,";
						cmdString += "'0',";
						cmdString += "'" + company_ID.ToString() + "');";
						myCommand = new OleDbCommand(cmdString);
						// Only name is bound. Level 0 and company_ID are formatted into the text
						// as quoted literals.
						myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = "Master Level";
						myCommand.Connection = myConnection;
						myCommand.ExecuteNonQuery();

						cmdString = "Select @@Identity";
						myCommand.CommandText = cmdString;
						ScheduleLevels sl = new ScheduleLevels();
						// The returned object is built locally rather than re-read. compteur comes
						// from @@Identity, level, name, description and company_ID are set to
						// match the insert, and paramSL, paramSL1 and masterLevel keep their
						// defaults.
						sl.compteur = (int)myCommand.ExecuteScalar();
						sl.level = 0;
						sl.name = "Master Level";
						sl.description = "";
						sl.company_ID = company_ID;
						scheduleLevels1.Add(sl);
						myCommand.Dispose();
					}
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug(error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("getScheduleLevelsList: duration of SQL: " + duration.ToString() + "ms");
			}

			return scheduleLevels1;
		}

		/// <summary>
		/// Sets only the name column of the ScheduleLevels row whose compteur is id.
		/// </summary>
		public void ScheduleLevelsRename(int id, String name) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					ScheduleLevelsRenameCE(id, name);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					ScheduleLevelsRenameSQL(id, name);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "UPDATE ScheduleLevels SET ScheduleLevels.[name]=?";
					cmdString += " WHERE ((ScheduleLevels.compteur)=" + id.ToString() + ");";
					// This trace of the command text is written on every call, not only when
					// TVT.traceDuration is set.
					TVT.AjouteDebug("ScheduleLevelsRename:" + cmdString);
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					// The name is bound at size 50, the same size used when levels are inserted.
					myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsRename: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Writes name, description, paramSL, paramSL1 and masterLevel for the level sl.compteur.
		/// idUser is passed only to the SQL Server branch. The CE branch also writes FlagsWA, which
		/// this OLE DB path does not.
		/// </summary>
		public void ScheduleLevelsUpdate(ScheduleLevels sl, int idUser) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					ScheduleLevelsUpdateCE(sl);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					ScheduleLevelsUpdateSQL(sl, idUser);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// masterLevel is formatted into the text. The four placeholders take name,
					// description, paramSL and paramSL1 in that order, and the Add calls below
					// follow it.
					String cmdString = "UPDATE ScheduleLevels SET ScheduleLevels.[name]=?,ScheduleLevels.[description]=?,ScheduleLevels.[paramSL]=?,ScheduleLevels.[paramSL1]=?,ScheduleLevels.[masterLevel] = '" + sl.masterLevel.ToString() + "'";
					cmdString += " WHERE ((ScheduleLevels.compteur)=" + sl.compteur.ToString() + ");";
					// Like the rename, this trace of the command text is written on every call.
					TVT.AjouteDebug("ScheduleLevelsRename:" + cmdString);
					OleDbCommand myCommand = new OleDbCommand(cmdString);

					myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = sl.name;

					if (sl.description == null || sl.description == "")
						myCommand.Parameters.Add("@description", OleDbType.Char, 255).Value = "";
					else {
						// The truncation to 255 characters is written back into sl.description, so
						// the caller's object changes too. A 300-character description is stored
						// and kept as its first 255 characters.
						sl.description = valideLongueur(sl.description, 255);
						myCommand.Parameters.Add("@description", OleDbType.Char, 255).Value = sl.description;
					}

					if (sl.paramSL == null || sl.paramSL == "")
						myCommand.Parameters.Add("@paramSL", OleDbType.Char, 255).Value = "";
					else {
						// paramSL and paramSL1 are not truncated. Their bound size follows their
						// length, (length + 1) * 2, so a 99-character value binds at 200.
						int lg = sl.paramSL.Length;
						lg++;
						myCommand.Parameters.Add("@paramSL", OleDbType.Char, lg * 2).Value = sl.paramSL;
					}

					if (sl.paramSL1 == null || sl.paramSL1 == "")
						myCommand.Parameters.Add("@paramSL1", OleDbType.Char, 255).Value = "";
					else {
						int lg = sl.paramSL1.Length;
						lg++;
						myCommand.Parameters.Add("@paramSL1", OleDbType.Char, lg * 2).Value = sl.paramSL1;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsUpdate: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Deletes a level and everything under it, depth first, on a connection the caller has
		/// already opened. Sub-levels (rows whose level equals id) go first, recursively, then the
		/// schedules whose SLevel equals id, then the level row itself. Exceptions are not caught
		/// here and reach the caller's catch. Neither this method nor ScheduleLevelsDelete opens a
		/// transaction, so rows deleted before a failure stay deleted.
		/// </summary>
		public void ScheduleLevelsDelete1(ref OleDbConnection myConnection, int id) {
			String cmdString = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.level)=" + id.ToString() + ");";
			OleDbCommand myCommand = new OleDbCommand(cmdString);
			myCommand.Connection = myConnection;
			List<int> listIds = new List<int>();

			// Child ids are collected into a list and the reader is closed before any recursive
			// call or delete runs on the same connection.
			OleDbDataReader myReader = myCommand.ExecuteReader();
			while (myReader.Read()) {
				int idt = 0;
				// Column 0 is taken as the id. Rows with a NULL or 0 id are skipped.
				if (!myReader.IsDBNull(0))
					idt = myReader.GetInt32(0);
				if (idt != 0)
					listIds.Add(idt);
			}
			myReader.Close();
			myReader.Dispose();

			// The recursion handles any depth. For level 5 with child 8, which has child 12, level
			// 12 is deleted before 8, and 8 before 5.
			for (int i = 0; i < listIds.Count; i++)
				ScheduleLevelsDelete1(ref myConnection, listIds[i]);

			listIds = new List<int>();
			// Schedules attached to this level are gathered in the same way, after its sub-levels
			// are gone.
			cmdString = "SELECT * FROM Schedules WHERE ((Schedules.SLevel)=" + id.ToString() + ");";
			myCommand = new OleDbCommand(cmdString);
			myCommand.Connection = myConnection;

			myReader = myCommand.ExecuteReader();
			while (myReader.Read()) {
				int idt = 0;
				if (!myReader.IsDBNull(0))
					idt = myReader.GetInt32(0);
				if (idt != 0)
					listIds.Add(idt);
			}
			myReader.Close();
			myReader.Dispose();


			// Each collected schedule id is handed to detruitSchedule on the same connection,
			// passed by reference.
			for (int i = 0; i < listIds.Count; i++)
				detruitSchedule(ref myConnection, listIds[i]);

			// The level row is deleted last, after its sub-levels and schedules have been removed.
			cmdString = "DELETE * FROM ScheduleLevels WHERE (((ScheduleLevels.compteur)=" + id.ToString() + "));";
			myCommand = new OleDbCommand(cmdString);
			myCommand.Connection = myConnection;
			myCommand.ExecuteNonQuery();
			myCommand.Dispose();
		}

		/// <summary>
		/// Opens a connection and runs the cascading delete for id from ScheduleLevelsDelete1. Any
		/// error in the cascade ends it and is stored in error.
		/// </summary>
		public void ScheduleLevelsDelete(int id) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					ScheduleLevelsDeleteCE(id);
					return;
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					ScheduleLevelsDeleteSQL(id);
					return;
			}

			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// The whole cascade, including every recursive level, shares this one
					// connection.
					ScheduleLevelsDelete1(ref myConnection, id);
				}
			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// Inserts a child level under the level whose compteur is master and returns the new
		/// compteur, or 0 on failure. master goes into the level column and masterLevel into the
		/// masterLevel column. description and paramSL1 are left to their defaults.
		/// </summary>
		public int ScheduleLevelsAddSubLevel(int company_ID, int master, String name, String paramSL, int masterLevel) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return ScheduleLevelsAddSubLevelCE(company_ID, master, name, paramSL, masterLevel);
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return ScheduleLevelsAddSubLevelSQL(company_ID, master, name, paramSL, masterLevel);
			}

			int id = 0;
			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// Placeholders in order are name, then paramSL. master, masterLevel and
					// company_ID are quoted literals.
					String cmdString = "INSERT INTO ScheduleLevels([name],[level],[masterLevel],[paramSL],[company_ID]) VALUES (";
					cmdString += "?,";
					cmdString += "'" + master.ToString() + "',";
					cmdString += "'" + masterLevel.ToString() + "',";
					cmdString += "?,";
					cmdString += "'" + company_ID.ToString() + "');";
					// This is logged before the null check. C# string concatenation turns a null
					// name into empty text in the trace.
					TVT.AjouteDebug("ScheduleLevelsAddSubLevel:" + master.ToString() + " name:" + name);
					// A null name becomes an empty string, so the bound name is never null.
					if (name == null)
						name = "";

					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;

					// paramSL uses the usual rule: empty or null is bound at size 255, otherwise
					// at (length + 1) * 2.
					if (paramSL == null || paramSL == "")
						myCommand.Parameters.Add("@paramSL", OleDbType.Char, 255).Value = "";
					else {
						int lg = paramSL.Length;
						lg++;
						myCommand.Parameters.Add("@paramSL", OleDbType.Char, lg * 2).Value = paramSL;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					// As with the other inserts, the key comes from @@Identity on the same
					// connection, read with a direct int cast.
					id = (int)myCommand.ExecuteScalar();

					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsAddSubLevel: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// Returns the ScheduleGroups row whose compteur is ID. It returns null when no such row
		/// exists or the read fails, so callers must handle null.
		/// </summary>
		public ScheduleGroups getScheduleGroups(int ID) {
			switch (TVT.typeDB) {
				case masterTVTClass.DATABASE_IS_SQL_CE:
					return getScheduleGroupsCE(ID);
				case masterTVTClass.DATABASE_IS_SQL_SERVEUR:
					return getScheduleGroupsSQL(ID);
			}

			ScheduleGroups scheduleGroup = null;
			OleDbConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// Only the first row returned is mapped. If several rows shared this compteur,
					// the one first by name would be used.
					String cmdString = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=" + ID.ToString() + ")) ORDER BY ScheduleGroups.name;";
					OleDbCommand myCommand = new OleDbCommand(cmdString);
					myCommand.Connection = myConnection;
					OleDbDataReader myReader = myCommand.ExecuteReader();

					// The object is created only when a row exists; otherwise scheduleGroup stays
					// null.
					if (myReader.Read()) {
						scheduleGroup = new ScheduleGroups();

						// Columns by position: compteur, level, name, company_ID, dirType,
						// _duration, title, description, paramSEI, condSEI. NULL columns leave the
						// defaults in place.
						if (!myReader.IsDBNull(0))
							scheduleGroup.compteur = myReader.GetInt32(0);
						if (!myReader.IsDBNull(1))
							scheduleGroup.level = myReader.GetInt32(1);
						if (!myReader.IsDBNull(2))
							scheduleGroup.name = myReader.GetString(2);
						if (!myReader.IsDBNull(3))
							scheduleGroup.company_ID = myReader.GetInt32(3);
						if (!myReader.IsDBNull(4))
							scheduleGroup.dirType = myReader.GetInt32(4);
						if (!myReader.IsDBNull(5))
							scheduleGroup._duration = myReader.GetInt32(5);
						if (!myReader.IsDBNull(6))
							scheduleGroup.title = myReader.GetString(6);
						if (!myReader.IsDBNull(7))
							scheduleGroup.description = myReader.GetString(7);
						if (!myReader.IsDBNull(8))
							scheduleGroup.paramSEI = myReader.GetString(8);
						if (!myReader.IsDBNull(9))
							scheduleGroup.condSEI = myReader.GetString(9);
					}
					myReader.Close();
					myReader.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug(error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("getScheduleGroupsList: duration of SQL: " + duration.ToString() + "ms");
			}

			return scheduleGroup;
		}

		/// <summary>
		/// SQL CE version of the profile insert. It uses NVarChar parameters, converts the identity
		/// with Convert.ToInt32 and logs its error through AjouteDebug.
		/// </summary>
		public int TVTUserProfilePersonaliseAddProfileCE(String profile, String profileName) {
			int id = 0;
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "INSERT INTO userProfiles([profile],[profileName]) VALUES (";
					cmdString += "?,";
					cmdString += "?);";
					// The placeholder order is the same as on the OLE DB path: profile first, then
					// profileName.
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					if (profile == null || profile == "")
						myCommand.Parameters.Add("@profile", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = profile.Length;
						lg++;
						myCommand.Parameters.Add("@profile", SqlDbType.NVarChar, lg * 2).Value = profile;
					}

					if (profileName == null || profileName == "")
						myCommand.Parameters.Add("@profileName", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = profileName.Length;
						lg++;
						myCommand.Parameters.Add("@profileName", SqlDbType.NVarChar, lg * 2).Value = profileName;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					// Convert.ToInt32 accepts any boxed numeric value, unlike a direct (int) cast,
					// so the identity's provider type does not matter as long as it fits in an
					// int.
					id = Convert.ToInt32(myCommand.ExecuteScalar());
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("TVTUserProfilePersonaliseAddProfileCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("TVTUserProfilePersonaliseAddProfile: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// Deletes the userProfiles row with compteur id through SQL CE and logs any error.
		/// </summary>
		public void TVTUserProfilePersonaliseDeleteCE(int id) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// SQL CE takes the plain DELETE FROM form, with id formatted as digits.
					String cmdString = "DELETE FROM userProfiles WHERE (((userProfiles.compteur)=" + id.ToString() + "));";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("TVTUserProfilePersonaliseDeleteCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("TVTUserProfilePersonaliseDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE licence list with the same positional column mapping and Company ordering as
		/// getSLicenseList.
		/// </summary>
		public List<SLicense> getSLicenseListCE() {
			List<SLicense> sLicenses = new List<SLicense>();
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				// This is the only method here that connects with myConnectionStringRead rather
				// than myConnectionString.
				myConnection = new SqlCeConnection(myConnectionStringRead);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "SELECT * FROM Serveurs ORDER BY Serveurs.Company;";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					SqlCeDataReader myReader = myCommand.ExecuteReader();

					while (myReader.Read()) {
						SLicense sl = new SLicense();

						if (!myReader.IsDBNull(0))
							sl.compteur = myReader.GetInt32(0);
						if (!myReader.IsDBNull(1))
							sl.Company = myReader.GetString(1);
						if (!myReader.IsDBNull(2))
							sl.key1 = myReader.GetString(2);
						if (!myReader.IsDBNull(3))
							sl.key2 = myReader.GetString(3);
						if (!myReader.IsDBNull(4))
							sl.URL = myReader.GetString(4);
						if (!myReader.IsDBNull(5))
							sl.LastConnexion = myReader.GetString(5);
						if (!myReader.IsDBNull(6))
							sl.Problem = myReader.GetInt32(6);

						sLicenses.Add(sl);
					}

					myReader.Close();
					myReader.Dispose();
					// Here the command is disposed as well as the reader before the connection
					// closes.
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("getSLicenseListCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("getSLicenseList: duration of SQL: " + duration.ToString() + "ms");
			}

			return sLicenses;
		}

		/// <summary>
		/// SQL CE update of a Serveurs row. It uses the same columns, the same placeholder order
		/// and the same size rule as SLicenseUpdateProfile, with Problem formatted into the text.
		/// </summary>
		public void SLicenseUpdateProfileCE(SLicense sl) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "UPDATE Serveurs SET Serveurs.[Company]=?,Serveurs.[key1]=?,Serveurs.[key2]=?,Serveurs.[URL]=?,Serveurs.[Problem]='" + sl.Problem.ToString() + "'";
					cmdString += " WHERE ((Serveurs.compteur)=" + sl.compteur.ToString() + ");";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);

					if (sl.Company == null || sl.Company == "")
						myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.Company.Length;
						lg++;
						myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, lg * 2).Value = sl.Company;
					}

					if (sl.key1 == null || sl.key1 == "")
						myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.key1.Length;
						lg++;
						myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, lg * 2).Value = sl.key1;
					}

					if (sl.key2 == null || sl.key2 == "")
						myCommand.Parameters.Add("@key2", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.key2.Length;
						lg++;
						myCommand.Parameters.Add("@key2", SqlDbType.NVarChar, lg * 2).Value = sl.key2;
					}

					if (sl.URL == null || sl.URL == "")
						myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.URL.Length;
						lg++;
						myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, lg * 2).Value = sl.URL;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("SLicenseUpdateProfileCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("SLicenseUpdateProfile: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE insert of a Serveurs row with Company and key1. It returns the new compteur, or 0
		/// on failure.
		/// </summary>
		public int SLicenseAddProfileCE(String company, String key1) {
			int id = 0;
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "INSERT INTO Serveurs([Company],[key1]) VALUES (";
					cmdString += "?,";
					cmdString += "?);";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);

					if (company == null || company == "")
						myCommand.Parameters.Add("@company", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = company.Length;
						lg++;
						myCommand.Parameters.Add("@company", SqlDbType.NVarChar, lg * 2).Value = company;
					}

					if (key1 == null || key1 == "")
						myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = key1.Length;
						lg++;
						myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, lg * 2).Value = key1;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					// The identity is converted with Convert.ToInt32, so a non-Int32 numeric
					// result still yields the key.
					id = Convert.ToInt32(myCommand.ExecuteScalar());

					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("SLicenseAddProfileCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("SLicenseAddProfile: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// SQL CE delete of the Serveurs row with compteur id. A non-matching id is not an error.
		/// </summary>
		public void SLicenseDeleteCE(int id) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "DELETE FROM Serveurs WHERE (((Serveurs.compteur)=" + id.ToString() + "));";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("SLicenseDeleteCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("SLicenseDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE level list for a company. Unlike the OLE DB version, it also reads FlagsWA from
		/// column 8 and hides sub-levels that do not belong to the user's head level.
		/// </summary>
		public List<ScheduleLevels> getScheduleLevelsListCE(int company_ID, TVTUser user) {
			List<ScheduleLevels> scheduleLevels1 = new List<ScheduleLevels>();
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "SELECT * FROM ScheduleLevels WHERE (((ScheduleLevels.company_ID)=" + company_ID.ToString() + ")) ORDER BY ScheduleLevels.compteur;";
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					SqlCeDataReader myReader = myCommand.ExecuteReader();

					while (myReader.Read()) {
						ScheduleLevels sl = new ScheduleLevels();

						if (!myReader.IsDBNull(0))
							sl.compteur = myReader.GetInt32(0);
						if (!myReader.IsDBNull(1))
							sl.level = myReader.GetInt32(1);
						if (!myReader.IsDBNull(2))
							sl.name = myReader.GetString(2);
						if (!myReader.IsDBNull(3))
							sl.description = myReader.GetString(3);
						if (!myReader.IsDBNull(4))
							sl.company_ID = myReader.GetInt32(4);
						if (!myReader.IsDBNull(5))
							sl.paramSL = myReader.GetString(5);
						if (!myReader.IsDBNull(6))
							sl.paramSL1 = myReader.GetString(6);
						if (!myReader.IsDBNull(7))
							sl.masterLevel = myReader.GetInt32(7);
						// FlagsWA is column 8. The table needs at least nine columns, or this read
						// throws and the partial list is returned.
						if (!myReader.IsDBNull(8))
							sl.FlagsWA = myReader.GetInt32(8);

						// Root rows (level 0) are always kept. Other rows are dropped only when
						// user is set, user.headLevel is non-zero and masterLevel differs from it.
						// With headLevel 4, a row with level 7 and masterLevel 9 is skipped, and
						// one with masterLevel 4 is kept.
						if (sl.level != 0 && user != null && user.headLevel != 0 && sl.masterLevel != user.headLevel)
							continue;

						scheduleLevels1.Add(sl);
					}

					myReader.Close();
					myReader.Dispose();

					// Level-0 rows are never filtered out, so the seed insert runs only when the
					// company has no root row and none of its other rows passed the filter.
					if (scheduleLevels1.Count == 0) {
						cmdString = "INSERT INTO ScheduleLevels([name],[level],[company_ID]) VALUES (";
						cmdString += "?,";
						cmdString += "'0',";
						cmdString += "'" + company_ID.ToString() + "');";
						myCommand = new SqlCeCommand(cmdString);
						myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "Master Level";
						myCommand.Connection = myConnection;
						myCommand.ExecuteNonQuery();

						cmdString = "Select @@Identity";
						myCommand.CommandText = cmdString;
						// The seeded object leaves FlagsWA, paramSL, paramSL1 and masterLevel at
						// their defaults, matching the columns the insert did not set.
						ScheduleLevels sl = new ScheduleLevels();
						sl.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
						sl.level = 0;
						sl.name = "Master Level";
						sl.description = "";
						sl.company_ID = company_ID;
						scheduleLevels1.Add(sl);
						myCommand.Dispose();
					}
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("getScheduleLevelsListCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("getScheduleLevelsList: duration of SQL: " + duration.ToString() + "ms");
			}

			return scheduleLevels1;
		}

		/// <summary>
		/// SQL CE rename. A null name is stored as an empty string, and the command text is traced
		/// on every call.
		/// </summary>
		public void ScheduleLevelsRenameCE(int id, String name) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					String cmdString = "UPDATE ScheduleLevels SET ScheduleLevels.[name]=?";
					cmdString += " WHERE ((ScheduleLevels.compteur)=" + id.ToString() + ");";
					TVT.AjouteDebug("ScheduleLevelsRename:" + cmdString);
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name ?? "";
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("ScheduleLevelsRenameCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsRename: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE update of a level. Unlike the OLE DB path, it also writes FlagsWA, and a null
		/// name binds as an empty string.
		/// </summary>
		public void ScheduleLevelsUpdateCE(ScheduleLevels sl) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// masterLevel and FlagsWA are formatted into the text as quoted literals. The
					// four placeholders take name, description, paramSL and paramSL1 in that
					// order.
					String cmdString = "UPDATE ScheduleLevels SET ScheduleLevels.[name]=?,ScheduleLevels.[description]=?,ScheduleLevels.[paramSL]=?,ScheduleLevels.[paramSL1]=?,ScheduleLevels.[masterLevel]='" + sl.masterLevel.ToString() + "',ScheduleLevels.[FlagsWA]='" + sl.FlagsWA.ToString() + "'";
					cmdString += " WHERE ((ScheduleLevels.compteur)=" + sl.compteur.ToString() + ");";
					TVT.AjouteDebug("ScheduleLevelsUpdate:" + cmdString);
					SqlCeCommand myCommand = new SqlCeCommand(cmdString);

					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = sl.name ?? "";

					if (sl.description == null || sl.description == "")
						myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = "";
					else {
						// Same 255-character truncation as the OLE DB path, and the cut value is
						// likewise written back into sl.description.
						sl.description = valideLongueur(sl.description, 255);
						myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = sl.description;
					}

					if (sl.paramSL == null || sl.paramSL == "")
						myCommand.Parameters.Add("@paramSL", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.paramSL.Length;
						lg++;
						// paramSL and paramSL1 are bound at (length + 1) * 2 without truncation.
						myCommand.Parameters.Add("@paramSL", SqlDbType.NVarChar, lg * 2).Value = sl.paramSL;
					}

					if (sl.paramSL1 == null || sl.paramSL1 == "")
						myCommand.Parameters.Add("@paramSL1", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = sl.paramSL1.Length;
						lg++;
						myCommand.Parameters.Add("@paramSL1", SqlDbType.NVarChar, lg * 2).Value = sl.paramSL1;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("ScheduleLevelsUpdateCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsUpdate: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE cascade delete for a level on an already open connection. Schedules are removed
		/// inline: for each schedule, its element items go first, then its elements, then the
		/// schedule row. The level row itself is deleted last. Exceptions propagate to
		/// ScheduleLevelsDeleteCE.
		/// </summary>
		public void ScheduleLevelsDelete1CE(ref SqlCeConnection myConnection, int id) {
			String cmdString = "SELECT * FROM ScheduleLevels WHERE ((ScheduleLevels.level)=" + id.ToString() + ");";
			SqlCeCommand myCommand = new SqlCeCommand(cmdString);
			myCommand.Connection = myConnection;
			List<int> listIds = new List<int>();

			SqlCeDataReader myReader = myCommand.ExecuteReader();
			while (myReader.Read()) {
				int idt = 0;
				if (!myReader.IsDBNull(0))
					idt = myReader.GetInt32(0);
				if (idt != 0)
					listIds.Add(idt);
			}
			myReader.Close();
			myReader.Dispose();
			// Each reader and command is disposed before the recursive calls reuse the connection.
			myCommand.Dispose();

			// Sub-levels are deleted first, recursively, as in ScheduleLevelsDelete1.
			for (int i = 0; i < listIds.Count; i++)
				ScheduleLevelsDelete1CE(ref myConnection, listIds[i]);

			listIds = new List<int>();
			// Schedules for this level are collected only after its sub-levels are gone. Column 0
			// is their id, and NULL or 0 ids are skipped.
			cmdString = "SELECT * FROM Schedules WHERE ((Schedules.SLevel)=" + id.ToString() + ");";
			myCommand = new SqlCeCommand(cmdString);
			myCommand.Connection = myConnection;

			myReader = myCommand.ExecuteReader();
			while (myReader.Read()) {
				int idt = 0;
				if (!myReader.IsDBNull(0))
					idt = myReader.GetInt32(0);
				if (idt != 0)
					listIds.Add(idt);
			}
			myReader.Close();
			myReader.Dispose();
			myCommand.Dispose();

			for (int i = 0; i < listIds.Count; i++) {
				// on detruit le schedule avec ses elements et leurs items
				TVT.AjouteDebug("doit detruire Schedule Compteur:" + listIds[i].ToString());
				// The element ids of this schedule are read into a list, and the reader is closed
				// before any delete runs on the connection.
				List<int> compteurSEl = new List<int>();
				cmdString = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + listIds[i].ToString() + "));";
				myCommand = new SqlCeCommand(cmdString);
				myCommand.Connection = myConnection;
				myReader = myCommand.ExecuteReader();
				while (myReader.Read()) {
					int idt = 0;
					if (!myReader.IsDBNull(0))
						idt = myReader.GetInt32(0);
					if (idt != 0)
						compteurSEl.Add(idt);
				}
				myReader.Close();
				myReader.Dispose();
				myCommand.Dispose();

				// For each element, its items (rows whose SEID is the element's id) are deleted
				// before the element row itself, so no item row is left pointing at a removed
				// element.
				for (int j = 0; j < compteurSEl.Count; j++) {
					cmdString = "DELETE FROM ScheduleElementItems WHERE ((SEID)=" + compteurSEl[j].ToString() + ");";
					myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();

					cmdString = "DELETE FROM ScheduleElements WHERE (((ScheduleElements.CompteurSE)=" + compteurSEl[j].ToString() + "));";
					myCommand = new SqlCeCommand(cmdString);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}

				// The schedule row, keyed by CompteurS, is removed only after all of its elements.
				cmdString = "DELETE FROM Schedules WHERE ((CompteurS)=" + listIds[i].ToString() + ");";
				myCommand = new SqlCeCommand(cmdString);
				myCommand.Connection = myConnection;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}

			// The level row goes last, after its sub-levels and its schedules with their elements
			// and items.
			cmdString = "DELETE FROM ScheduleLevels WHERE (((ScheduleLevels.compteur)=" + id.ToString() + "));";
			myCommand = new SqlCeCommand(cmdString);
			myCommand.Connection = myConnection;
			myCommand.ExecuteNonQuery();
			myCommand.Dispose();
		}

		/// <summary>
		/// SQL CE entry point for deleting a level and everything under it. A failure part-way
		/// leaves earlier deletions in place, and the message is stored and logged.
		/// </summary>
		public void ScheduleLevelsDeleteCE(int id) {
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					ScheduleLevelsDelete1CE(ref myConnection, id);
				}
			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("ScheduleLevelsDeleteCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsDelete: duration of SQL: " + duration.ToString() + "ms");
			}
		}

		/// <summary>
		/// SQL CE insert of a child level. It uses the same column layout, placeholder order and
		/// null handling as ScheduleLevelsAddSubLevel.
		/// </summary>
		public int ScheduleLevelsAddSubLevelCE(int company_ID, int master, String name, String paramSL, int masterLevel) {
			int id = 0;
			SqlCeConnection myConnection = null;
			int compteur2 = System.Environment.TickCount & Int32.MaxValue;

			try {
				myConnection = new SqlCeConnection(myConnectionString);
				if (myConnection != null) {
					myConnection.Open();
					// master goes into the level column, which makes the new row a child found by
					// the cascade delete's level = id query.
					String cmdString = "INSERT INTO ScheduleLevels([name],[level],[masterLevel],[paramSL],[company_ID]) VALUES (";
					cmdString += "?,";
					cmdString += "'" + master.ToString() + "',";
					cmdString += "'" + masterLevel.ToString() + "',";
					cmdString += "?,";
					cmdString += "'" + company_ID.ToString() + "');";
					TVT.AjouteDebug("ScheduleLevelsAddSubLevel:" + master.ToString() + " name:" + name);
					if (name == null)
						name = "";

					SqlCeCommand myCommand = new SqlCeCommand(cmdString);
					// name has already been replaced by an empty string if it was null, so the
					// bound value is never null.
					myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;

					if (paramSL == null || paramSL == "")
						myCommand.Parameters.Add("@paramSL", SqlDbType.NVarChar, 255).Value = "";
					else {
						int lg = paramSL.Length;
						lg++;
						myCommand.Parameters.Add("@paramSL", SqlDbType.NVarChar, lg * 2).Value = paramSL;
					}

					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();

					cmdString = "Select @@Identity";
					myCommand.CommandText = cmdString;
					// The identity is converted with Convert.ToInt32, as in the other CE inserts.
					// It stays 0 if anything above throws.
					id = Convert.ToInt32(myCommand.ExecuteScalar());

					myCommand.Dispose();
				}

			} catch (Exception exp1) {
				error = exp1.Message;
				TVT.AjouteDebug("ScheduleLevelsAddSubLevelCE error=" + error);
			} finally {
				if (myConnection != null) {
					if (myConnection.State == System.Data.ConnectionState.Open) {
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration) {
				int duration = (System.Environment.TickCount & Int32.MaxValue) - compteur2;
				TVT.AjouteDebug("ScheduleLevelsAddSubLevel: duration of SQL: " + duration.ToString() + "ms");
			}

			return id;
		}

		/// <summary>
		/// Cuts s to at most longueurMax characters. Null and shorter strings come back unchanged.
		/// For example, 'abcdef' with 4 gives 'abcd', and a 4-character string with 4 is returned
		/// as is.
		/// </summary>
		public string valideLongueur(string s, int longueurMax) {
			// Length is checked only after the null test, so a null input never reaches Substring.
			if (s != null && s.Length > longueurMax)
				return s.Substring(0, longueurMax);
			return s;
		}
	}
}
