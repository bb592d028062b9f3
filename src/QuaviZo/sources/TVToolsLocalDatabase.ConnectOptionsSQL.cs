/*
 * Stores and loads per-company and per-user option records and checks whether a SQL Server
 * instance or database can be reached, mostly on SQL Server with a SQL Server Compact path for the
 * company options. The instance methods that open a connection each create their own, record any
 * exception message in the shared error field, log it, and close and dispose the connection in
 * finally. ConnectSQL checks a company's name and password and inserts a Journal row;
 * sauveUserOptionsSQL later uses that row's identity to stamp the exit time. chargeOptions and
 * sauveOptions choose the Compact or SQL Server routine from TVT.typeDB. The two search-preset
 * classes at the end turn their fields into comma-separated argument strings and read them back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;
using QuaviZo.sources;

namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{
		/// <summary>
		/// Asks the server for db_id of the given name. SQL Server returns NULL for an unknown
		/// database, which ExecuteScalar hands back as DBNull.Value, so the result is true only
		/// when the database has an id. Any exception, including a refused connection, gives false.
		/// The ref error string collects the markers P1 to P4 as each step passes, so after a false
		/// result the last marker shows how far the call got: ending at P3 means Open failed.
		/// </summary>
		public static bool CheckDatabaseExists(string connectionString, string databaseName, ref string error)
		{
			try
			{
				error = "P1\r\n";
				using (SqlConnection sqlConnection = new SqlConnection(connectionString))
				{
					error += "P2\r\n";
					string sqlCreateDBQuery = "SELECT db_id(@databaseName)";
					using (SqlCommand cmd = new SqlCommand(sqlCreateDBQuery, sqlConnection))
					{
						// A null name is sent as an empty string; the NVarChar size of 128 is the
						// length limit SQL Server puts on database names.
						cmd.Parameters.Add("@databaseName", System.Data.SqlDbType.NVarChar, 128).Value = databaseName ?? "";
						error += "P3\r\n";
						sqlConnection.Open();
						error += "P4\r\n";
						return cmd.ExecuteScalar() != DBNull.Value;
					}
				}
			}
			catch { }
			return false;
		}

		/// <summary>
		/// Reports whether a connection can be opened with the given string. No command runs; the
		/// connection is only opened and then disposed. Any exception, from a malformed string or
		/// an unreachable server, yields false.
		/// </summary>
		public static bool CheckServerExists(string connectionString)
		{
			bool ok = false;
			try
			{
				using (SqlConnection sqlConnection = new SqlConnection(connectionString))
				{
					sqlConnection.Open();
					ok = true;
				}
			}
			catch (Exception) { }
			return ok;
		}

		/// <summary>
		/// The SQL Server routines in this class log through this method, while the Compact
		/// routines call TVT.AjouteDebug directly.
		/// </summary>
		public void AjouteDebugSQL(string mess)
		{
			TVT.AjouteDebug(mess);
		}

		// Routine pour vérifier l'état de la base de données
		public string repairDatabaseSQL(bool mode)
		{
			string error = "repairDatabaseSQL: Database is OK";
			return error;
		}

		// Routine pour la connexion au serveur SQL

		public string ConnectSQL(string myPassword, string myCompany, ref int BDDID, string user, ref string codeServer, ref int prot, bool force)
		{
			// Looks up the Companies row that matches both name and password and returns its
			// companyID as text; "0" means that no row matched or the query failed, and in the
			// second case error holds the message. On a match it also reads key1 into prot and key
			// into codeServer, then inserts a Journal row for the user at the local time and puts
			// that row's identity into BDDID. Example: a match whose companyID is 12 returns "12",
			// and BDDID becomes the new Journal identity, which sauveUserOptionsSQL later uses to
			// set the exit date.
			error = null;
			// prot and BDDID are reset before connecting, so a failed or unmatched call reports 0
			// for both rather than values from an earlier call.
			prot = 0;
			string companyID = "0";
			BDDID = 0;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionString);

				if (conn != null)
				{
					conn.Open();

					// SQL version
					string myQuery = "SELECT * FROM Companies WHERE ((Name=@myCompany) AND (password=@myPassword));";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Connection = conn;
					cmd.Parameters.Add("@myCompany", System.Data.SqlDbType.NVarChar, -1).Value = myCompany ?? "";
					cmd.Parameters.Add("@myPassword", System.Data.SqlDbType.NVarChar, -1).Value = myPassword ?? "";
					SqlDataReader reader = cmd.ExecuteReader();
					if (reader.Read())
					{
						// key1 goes through companyID only as a temporary for parsing the prot
						// value; if myIntParse throws, prot stays 0, and companyID is overwritten
						// on the next step anyway.
						companyID = reader["key1"].ToString();
						try
						{
							prot = myIntParse(companyID);
						}
						catch { }
						companyID = reader["companyID"].ToString();
						codeServer = reader["key"].ToString();
						if (codeServer == null)
							codeServer = "";
					}
					// The reader is closed before any further command because a SqlConnection
					// without multiple active result sets allows only one open reader, and the
					// Journal insert below reuses this connection.
					reader.Close();
					reader.Dispose();

					cmd.Dispose();

					// The Journal row is written only on a match; a row whose companyID column
					// holds 0 is treated the same as no match.
					if (companyID != "0")
					{
						// Ecrit dans Journal
						myQuery = "INSERT INTO Journal([user],[connexionDate]) VALUES (";
						myQuery += "@user,";
						myQuery += "@maDate);";
						cmd = new SqlCommand(myQuery);
						if (user == null)
							cmd.Parameters.Add("@user", System.Data.SqlDbType.NVarChar, 255).Value = "";
						else
							cmd.Parameters.Add("@user", System.Data.SqlDbType.NVarChar, 255).Value = user ?? "";
						cmd.Parameters.Add("@maDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
						// On the same open connection, @@Identity gives the identity that the
						// insert above produced in this session; Convert turns the returned
						// decimal into BDDID.
						myQuery = "Select @@Identity";
						cmd.CommandText = myQuery;
						BDDID = Convert.ToInt32(cmd.ExecuteScalar());

						cmd.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				if (e.Message != null) AjouteDebugSQL("Connect SQL error:" + e.Message);
				error = e.Message;
			}
			finally
			{
				// The finally block runs on success, on no match and on exception. It closes the
				// connection only if it is still open and then disposes it; the null test covers a
				// constructor that threw.
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
			return companyID;
		}

		// Routine pour mettre à jour la description de la base SQL si un champ a été rajouté
		public string updateDatabaseDefinitionSQL()
		{
			// Opens a write connection and passes it by reference to the two-argument overload
			// with only set to false. It returns null on success or the exception message.
			// chargeOptionsSQL calls the same overload with true on its own read connection.
			error = null;
			bool only = false;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionString);
				if (conn != null)
				{
					conn.Open();
					updateDatabaseDefinitionSQL(ref conn, only);
				}
			}
			catch (Exception e)
			{
				if (e.Message != null) AjouteDebugSQL("Connect SQL error:" + e.Message);
				error = e.Message;
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
			return error;
		}

		/// <summary>
		/// Creates the option record for company_ID and fills it. A non-zero masterCompany_ID
		/// copies that company's options, and zero saves a freshly constructed TVTOptionsEVW. The
		/// initial insert always goes to SQL Server, while the copy and the final reload go through
		/// chargeOptions and sauveOptions, which pick the engine by TVT.typeDB. The returned object
		/// is read back from storage, or it is null when that load fails. Example:
		/// CreateOptionsSQL(5, 2) inserts a row for 5, loads company 2's options, saves them under
		/// 5 and returns company 5's options.
		/// </summary>
		public TVTOptionsEVW CreateOptionsSQL(int company_ID, int masterCompany_ID)
		{
			SqlConnection conn = null;
			TVTOptionsEVW tvto = null;
			try
			{
				conn = new SqlConnection(myConnectionString);

				if (conn != null)
				{
					conn.Open();
					// The bare row holds only company_ID so the following UPDATE has a row to
					// target. If this insert fails, the message is logged and the copy below still
					// runs, because it sits after the try block.
					string myQuery = "INSERT INTO mainOptions([company_ID]) VALUES (@company_ID);";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("CreateOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}

			if (masterCompany_ID != 0)
			{
				// special is false here, so no schema update runs. Saving the master's object
				// under the new id copies every value the savers write; this leaves out bufSX1 and
				// bufSX2, because both savers start their text loop at bufSX3.
				tvto = chargeOptions(masterCompany_ID, false);
				sauveOptions(tvto, company_ID);
			}
			else
			{
				tvto = new TVTOptionsEVW();
				sauveOptions(tvto, company_ID);
			}

			tvto = chargeOptions(company_ID, false);

			return tvto;
		}

		/// <summary>
		/// Reads the mainOptions row of company_ID into a new TVTOptionsEVW through
		/// myConnectionStringRead, while the savers use myConnectionString. It returns null when no
		/// row exists or the read fails. With special set, the schema overload runs first on this
		/// same open connection, before the SELECT.
		/// </summary>
		public TVTOptionsEVW chargeOptionsSQL(int company_ID, bool special)
		{
			TVTOptionsEVW tvto = null;
			error = null;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionStringRead);

				if (conn != null)
				{
					conn.Open();

					// il faut s'assurer que la base soit à jour!
					// Ceci est speciale
					if (special) updateDatabaseDefinitionSQL(ref conn, true);

					string myQuery = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=@company_ID);";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Connection = conn;
					cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
					// CloseConnection makes closing the reader also close the connection, so the
					// finally block finds it closed and only disposes it.
					SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

					if (reader.Read())
					{
						tvto = new TVTOptionsEVW();

						if (reader["tvtoolsLocalDir"] != null)
						{
							tvto.tvtoolsLocalDir = reader["tvtoolsLocalDir"].ToString();
						}
						else
						{
							tvto.tvtoolsLocalDir = null;
						}

						int i = 0;
						// Column names are 1-based while the arrays are 0-based: index i reads
						// bufSX{i+1} and bufVX{i+1}, so i = 0 reads bufSX1 and bufVX1. bufVX
						// values go through their text form and myIntParse rather than a typed
						// getter.
						for (i = 0; i < tvto.optionsNumber; i++)
						{
							string myS = "bufSX" + (i + 1).ToString();

							if (reader[myS] != null)
							{
								tvto.bufSX[i] = reader[myS].ToString();
							}
							else
							{
								tvto.bufSX[i] = null;
							}

							myS = "bufVX" + (i + 1).ToString();
							if (reader[myS] != null)
							{
								string mySS = reader[myS].ToString();
								tvto.bufVX[i] = myIntParse(mySS);
							}
							else
							{
								tvto.bufVX[i] = 0;
							}
						}
						// This is a fallback for the twelfth text option. When bufSX12 is empty
						// and bufSX11 is set, bufSX12 becomes bufSX11 plus "/videos", so
						// "D:/media" gives "D:/media/videos". The value is set only in memory;
						// nothing is written back.
						if (tvto.bufSX[11] == null || tvto.bufSX[11] == "")
						{
							if (tvto.bufSX[10] != null && tvto.bufSX[10] != "")
							{
								tvto.bufSX[11] = tvto.bufSX[10] + "/videos";
							}
						}
						// rajout pour 2016
						try
						{
							// The memo columns are read inside their own try. For a table without
							// these columns, the reader's indexer throws for the unknown name, but
							// the options loaded above are still returned and the memos stay
							// unset.
							String myS = "bufMemo1";
							if (reader[myS] != null)
							{
								tvto.bufMemo1 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo1 = null;
							}
							myS = "bufMemo2";
							if (reader[myS] != null)
							{
								tvto.bufMemo2 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo2 = null;
							}
						}
						catch { }
						// ok is a shared field. It is set to 1 only when a row is found and read,
						// and nothing in this method resets it.
						ok = 1;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("chargeOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}

			return tvto;
		}

		// Routine pour sauver les options
		public void sauveAdminCredentialsSQL(string user, string password, int company_ID)
		{
			// Writes the admin user into bufSX1 and the password into bufSX2 of the company's
			// mainOptions row. An empty password updates only bufSX1 and keeps the stored
			// password. A null password is not equal to "", so it takes the first branch and is
			// stored as an empty string. The general savers skip these two columns, since their
			// text loops start at bufSX3. Nothing is inserted here: with no row for company_ID the
			// UPDATE changes nothing and raises no error.
			error = null;
			SqlConnection conn = null;
			AjouteDebugSQL("sauveAdminCredentialsSQL user=" + user);
			try
			{
				conn = new SqlConnection(myConnectionString);
				if (conn != null)
				{
					conn.Open();
					if (password != "")
					{
						string myQuery = "UPDATE mainOptions SET mainOptions.[bufSX1]=@bufSX1,mainOptions.[bufSX2]=@bufSX2 WHERE ((mainOptions.company_ID)=@company_ID);";
						AjouteDebugSQL("sauveAdminCredentialsSQL myQuery=" + myQuery);
						SqlCommand cmd = new SqlCommand(myQuery);
						cmd.Connection = conn;
						cmd.Parameters.Add("@bufSX1", System.Data.SqlDbType.NVarChar, -1).Value = user ?? "";
						cmd.Parameters.Add("@bufSX2", System.Data.SqlDbType.NVarChar, -1).Value = password ?? "";
						cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					else
					{
						string myQuery = "UPDATE mainOptions SET mainOptions.[bufSX1]=@bufSX1 WHERE ((mainOptions.company_ID)=@company_ID);";
						AjouteDebugSQL("sauveAdminCredentialsSQL1 myQuery=" + myQuery);
						SqlCommand cmd = new SqlCommand(myQuery);
						cmd.Connection = conn;
						cmd.Parameters.Add("@bufSX1", System.Data.SqlDbType.NVarChar, -1).Value = user ?? "";
						cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("sauveAdminCredentialsSQL error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
		}

		/// <summary>
		/// Saves a TVTOptionsEVW into the company's mainOptions row. If none exists it first
		/// inserts an empty row, then runs one UPDATE built for optionsNumber entries. The UPDATE
		/// writes tvtoolsLocalDir, every bufVX, bufSX3 onward and both memos, and null strings are
		/// stored as empty strings.
		/// </summary>
		public void sauveOptionsSQL(TVTOptionsEVW tvto, int company_ID)
		{
			error = null;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionString);

				if (conn != null)
				{
					conn.Open();
					// si les option n'existent pas on les crée
					string myQuery = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=@company_ID);";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
					cmd.Connection = conn;
					// The existence check must finish and its reader must be closed before the
					// insert or the update can run on the same connection.
					bool bCreateOptions = false;
					SqlDataReader reader = cmd.ExecuteReader();
					if (!reader.Read())
					{
						bCreateOptions = true;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
					if (bCreateOptions)
					{
						AjouteDebugSQL("cannot find Options in mainOptions Table. ReCreate Options for this company");
						myQuery = "INSERT INTO mainOptions([company_ID]) VALUES (@company_ID);";
						cmd = new SqlCommand(myQuery);
						cmd.Connection = conn;
						cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}

					myQuery = "UPDATE mainOptions SET ";
					myQuery += "tvtoolsLocalDir=@tvtoolsLocalDir,";
					int i = 0;
					// Each loop entry ends with a comma, which is valid because the memo
					// assignments always come last. Example with optionsNumber 3: the SET list
					// reads tvtoolsLocalDir, [bufVX1], [bufVX2], [bufVX3], [bufSX3], then bufMemo1
					// and bufMemo2.
					for (i = 0; i < tvto.optionsNumber; i++)
						myQuery += " [bufVX" + (i + 1).ToString() + "]=@bufVX" + (i + 1).ToString() + ",";
					// The text loop starts at index 2, that is at column bufSX3, so bufSX1 and
					// bufSX2 stay as sauveAdminCredentialsSQL wrote them.
					for (i = 2; i < tvto.optionsNumber; i++)
						myQuery += " [bufSX" + (i + 1).ToString() + "]=@bufSX" + (i + 1).ToString() + ",";

					myQuery += " [bufMemo1]=@bufMemo1,[bufMemo2]=@bufMemo2 WHERE ((mainOptions.company_ID)=@company_ID);";
					cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@tvtoolsLocalDir", System.Data.SqlDbType.NVarChar, -1).Value = tvto.tvtoolsLocalDir ?? "";
					cmd.Parameters.Add("@company_ID", System.Data.SqlDbType.Int).Value = company_ID;
					// Parameter names use the same 1-based numbering and the same start indexes as
					// the query loops, so each placeholder gets exactly one parameter; changing a
					// loop bound in one place means changing it in the other.
					for (i = 0; i < tvto.optionsNumber; i++)
					{
						String name = "@bufVX" + (i + 1).ToString();
						cmd.Parameters.Add(name, System.Data.SqlDbType.Int).Value = tvto.bufVX[i];
					}
					for (i = 2; i < tvto.optionsNumber; i++)
					{
						String name = "@bufSX" + (i + 1).ToString();
						cmd.Parameters.Add(name, System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufSX[i] ?? "";
					}
					cmd.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufMemo1 ?? "";
					cmd.Parameters.Add("@bufMemo2", System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufMemo2 ?? "";
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("sauveOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
		}

		public TVTOptionsEVW chargeOptions(int company_ID, bool special)
		{
			// Dispatches on TVT.typeDB: 1 uses the Compact loader, 2 the SQL Server loader, and
			// any other value returns null without touching a database.
			switch (TVT.typeDB)
			{
				case 1:
					return chargeOptionsCE(company_ID, special);
				case 2:
					return chargeOptionsSQL(company_ID, special);
			}
			return null;
		}

		public void sauveOptions(TVTOptionsEVW tvto, int company_ID)
		{
			// Uses the same dispatch for saving; any typeDB other than 1 or 2 saves nothing and
			// sets no error.
			switch (TVT.typeDB)
			{
				case 1:
					sauveOptionsCE(tvto, company_ID);
					return;
				case 2:
					sauveOptionsSQL(tvto, company_ID);
					return;
			}
		}

		/// <summary>
		/// Compact counterpart of chargeOptionsSQL, with the same column mapping, the same bufSX12
		/// fallback and the same separate memo read; it returns null when no row is found or on
		/// failure. With special set, it runs updateDatabaseDefinitionCE on the open connection
		/// first. company_ID is put into the query text as digits rather than as a parameter.
		/// </summary>
		public TVTOptionsEVW chargeOptionsCE(int company_ID, bool special)
		{
			TVTOptionsEVW tvto = null;
			error = null;
			SqlCeConnection conn = null;
			try
			{
				conn = new SqlCeConnection(myConnectionStringRead);

				if (conn != null)
				{
					conn.Open();

					// il faut s'assurer que la base soit à jour!
					if (special) updateDatabaseDefinitionCE(ref conn);

					string myQuery = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
					SqlCeCommand cmd = new SqlCeCommand(myQuery);
					cmd.Connection = conn;
					SqlCeDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

					if (reader.Read())
					{
						tvto = new TVTOptionsEVW();

						if (reader["tvtoolsLocalDir"] != null)
						{
							tvto.tvtoolsLocalDir = reader["tvtoolsLocalDir"].ToString();
						}
						else
						{
							tvto.tvtoolsLocalDir = null;
						}

						int i = 0;
						for (i = 0; i < tvto.optionsNumber; i++)
						{
							string myS = "bufSX" + (i + 1).ToString();

							if (reader[myS] != null)
							{
								tvto.bufSX[i] = reader[myS].ToString();
							}
							else
							{
								tvto.bufSX[i] = null;
							}

							myS = "bufVX" + (i + 1).ToString();
							if (reader[myS] != null)
							{
								string mySS = reader[myS].ToString();
								tvto.bufVX[i] = myIntParse(mySS);
							}
							else
							{
								tvto.bufVX[i] = 0;
							}
						}
						if (tvto.bufSX[11] == null || tvto.bufSX[11] == "")
						{
							if (tvto.bufSX[10] != null && tvto.bufSX[10] != "")
							{
								tvto.bufSX[11] = tvto.bufSX[10] + "/videos";
							}
						}
						try
						{
							String myS = "bufMemo1";
							if (reader[myS] != null)
							{
								tvto.bufMemo1 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo1 = null;
							}
							myS = "bufMemo2";
							if (reader[myS] != null)
							{
								tvto.bufMemo2 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo2 = null;
							}
						}
						catch { }
						ok = 1;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("chargeOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}

			return tvto;
		}

		/// <summary>
		/// Compact counterpart of sauveOptionsSQL. It checks for the row, inserts one if missing,
		/// then updates the same columns. bufVX values are written into the query as quoted
		/// literals, while tvtoolsLocalDir, the bufSX columns and the memos use ? placeholders.
		/// </summary>
		public void sauveOptionsCE(TVTOptionsEVW tvto, int company_ID)
		{
			error = null;
			SqlCeConnection conn = null;
			try
			{
				conn = new SqlCeConnection(myConnectionString);

				if (conn != null)
				{
					conn.Open();
					// si les option n'existent pas on les crée
					string myQuery = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
					SqlCeCommand cmd = new SqlCeCommand(myQuery);
					cmd.Connection = conn;
					bool bCreateOptions = false;
					SqlCeDataReader reader = cmd.ExecuteReader();
					if (!reader.Read())
					{
						bCreateOptions = true;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
					if (bCreateOptions)
					{
						TVT.AjouteDebug("cannot find Options in mainOptions Table. ReCreate Options for this company");
						myQuery = "INSERT INTO mainOptions([company_ID]) VALUES ('" + company_ID.ToString() + "');";
						cmd = new SqlCeCommand(myQuery);
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}

					// The ? markers are bound in the order the parameters are added, not by name.
					// The additions below must therefore follow the query order: tvtoolsLocalDir,
					// bufSX3 to the last bufSX, bufMemo1, bufMemo2. A column inserted into the
					// middle of the SET list needs its parameter added at the same position.
					myQuery = "UPDATE mainOptions SET ";
					myQuery += "mainOptions.[tvtoolsLocalDir]=?,";
					int i = 0;
					for (i = 0; i < tvto.optionsNumber; i++)
						myQuery += " mainOptions.[bufVX" + (i + 1).ToString() + "]='" + tvto.bufVX[i].ToString() + "',";
					for (i = 2; i < tvto.optionsNumber; i++)
						myQuery += " mainOptions.[bufSX" + (i + 1).ToString() + "]=?,";

					myQuery += " mainOptions.[bufMemo1]=?,mainOptions.[bufMemo2]=? WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
					cmd = new SqlCeCommand(myQuery);
					cmd.Parameters.Add("@tvtoolsLocalDir", System.Data.SqlDbType.NVarChar, 255).Value = tvto.tvtoolsLocalDir ?? "";
					for (i = 2; i < tvto.optionsNumber; i++)
					{
						String name = "@bufSX" + (i + 1).ToString();
						cmd.Parameters.Add(name, System.Data.SqlDbType.NVarChar, 255).Value = tvto.bufSX[i] ?? "";
					}
					cmd.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, 4000).Value = tvto.bufMemo1 ?? "";
					cmd.Parameters.Add("@bufMemo2", System.Data.SqlDbType.NVarChar, 4000).Value = tvto.bufMemo2 ?? "";
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("sauveOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
		}

		// Comme options mais pas dans la table mainOptions
		// mais dans la table usersOptions
		public TVTUserOptions chargeUserOptionsSQL(int userNum)
		{
			// Loads the usersOptions row for userNum into a new TVTUserOptions, or returns null
			// when no row exists or the read fails. Unlike the company loaders, missing values
			// become empty strings instead of null, and each bufSX read has its own try, so an
			// unreadable column gives "" and the loop continues. There is also no bufSX12
			// fallback. A bufVX column that cannot be read still ends the whole load through the
			// outer catch.
			TVTUserOptions tvto = null;
			error = null;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionStringRead);

				if (conn != null)
				{
					conn.Open();
					string myQuery = "SELECT * FROM usersOptions WHERE ((usersOptions.userNum)=@userNum);";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@userNum", System.Data.SqlDbType.Int).Value = userNum;
					cmd.Connection = conn;
					SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
					if (reader.Read())
					{
						tvto = new TVTUserOptions();
						int i = 0;
						for (i = 0; i < tvto.optionsNumber; i++)
						{
							string myS = "bufSX" + (i + 1).ToString();
							try
							{
								if (reader[myS] != null)
								{
									tvto.bufSX[i] = reader[myS].ToString();
								}
								else
								{
									tvto.bufSX[i] = "";
								}
							}
							catch
							{
								tvto.bufSX[i] = "";
							}

							myS = "bufVX" + (i + 1).ToString();
							if (reader[myS] != null)
							{
								string mySS = reader[myS].ToString();
								tvto.bufVX[i] = myIntParse(mySS);
							}
							else
							{
								tvto.bufVX[i] = 0;
							}
						}
						// rajout pour 2016
						try
						{
							String myS = "bufMemo1";
							if (reader[myS] != null)
							{
								tvto.bufMemo1 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo1 = "";
							}
							myS = "bufMemo2";
							if (reader[myS] != null)
							{
								tvto.bufMemo2 = reader[myS].ToString();
							}
							else
							{
								tvto.bufMemo2 = "";
							}
						}
						catch { }
						ok = 1;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("chargeUserOptionsCE error=" + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
			return tvto;
		}

		// Routine pour sauver les options
		public void sauveUserOptionsSQL(TVTUserOptions tvto, int userNum, int BDDID)
		{
			// Saves a user's options and closes that user's Journal session. The row for userNum
			// is created if absent. One UPDATE then writes every bufSX and bufVX from index 1,
			// which unlike mainOptions includes bufSX1 and bufSX2, plus both memos. Last, the
			// Journal row whose IDMachine equals BDDID, the value ConnectSQL returned, gets the
			// current local time as its exit date. If the options update throws, the Journal
			// update is skipped.
			error = null;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(myConnectionString);

				if (conn != null)
				{
					conn.Open();
					// si les option n'existent pas on les crée
					string myQuery = "SELECT * FROM usersOptions WHERE ((usersOptions.userNum)=@userNum);";
					SqlCommand cmd = new SqlCommand(myQuery);
					cmd.Connection = conn;
					cmd.Parameters.Add("@userNum", System.Data.SqlDbType.Int).Value = userNum;
					SqlDataReader reader = cmd.ExecuteReader();
					// Despite its name, bCreateOptions becomes 1 when the row already exists; the
					// insert runs only while it is still 0.
					int bCreateOptions = 0;
					if (reader.Read())
					{
						bCreateOptions = 1;
					}
					reader.Close();
					reader.Dispose();
					cmd.Dispose();
					if (bCreateOptions == 0)
					{
						myQuery = "INSERT INTO usersOptions([userNum]) VALUES (@userNum);";
						cmd = new SqlCommand(myQuery);
						cmd.Connection = conn;
						cmd.Parameters.Add("@userNum", System.Data.SqlDbType.Int).Value = userNum;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}

					myQuery = "UPDATE usersOptions SET";
					int i = 0;
					// Each pass adds both the text and the number assignment for the same 1-based
					// position; for example, i = 0 gives [bufSX1]=@bufSX1 and [bufVX1]=@bufVX1,
					// and the parameters below use the same names.
					for (i = 0; i < tvto.optionsNumber; i++)
					{
						myQuery += " usersOptions.[bufSX" + (i + 1).ToString() + "]=@bufSX" + (i + 1).ToString() + ",";
						myQuery += " usersOptions.[bufVX" + (i + 1).ToString() + "]=@bufVX" + (i + 1).ToString() + ",";
					}
					myQuery += " usersOptions.[bufMemo1]=@bufMemo1,usersOptions.[bufMemo2]=@bufMemo2 WHERE ((usersOptions.userNum)=@userNum);";
					cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@userNum", System.Data.SqlDbType.Int).Value = userNum;
					cmd.Parameters.Add("@bufMemo1", System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufMemo1 ?? "";
					cmd.Parameters.Add("@bufMemo2", System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufMemo2 ?? "";
					for (i = 0; i < tvto.optionsNumber; i++)
					{
						String name = "@bufSX" + (i + 1).ToString();
						cmd.Parameters.Add(name, System.Data.SqlDbType.NVarChar, -1).Value = tvto.bufSX[i] ?? "";
						name = "@bufVX" + (i + 1).ToString();
						cmd.Parameters.Add(name, System.Data.SqlDbType.Int).Value = tvto.bufVX[i];
					}
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					// BDDID ties this step to the Journal row that ConnectSQL inserted; the exit
					// time uses the local clock, like the connection time written there.
					myQuery = "UPDATE Journal SET Journal.[exitDate]=@maDate WHERE ((Journal.IDMachine)=@BDDID);";
					cmd = new SqlCommand(myQuery);
					cmd.Parameters.Add("@maDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
					cmd.Parameters.Add("@BDDID", System.Data.SqlDbType.Int).Value = BDDID;
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				AjouteDebugSQL("sauveUserOptionsCE error= " + error.ToString());
			}
			finally
			{
				if (conn != null)
				{
					if (conn.State == System.Data.ConnectionState.Open)
						conn.Close();
					conn.Dispose();
				}
			}
		}


		public class DatabaseFileList
		{
			public string DataName = "";
			public string LogName = "";
		}

	}

	// *********************************************************************
	// Routines d'encodage des données pour les sauvegardes et les restorations
	// *********************************************************************
	[global::System.Reflection.Obfuscation(Exclude = true)]
	public class changementsBase
	{
		public int type = 0;
		public int id = 0;
		public int IDMachine = 0;
	}

	/// <summary>
	/// The lists all start as null and nothing here creates them, so any code that reads one must
	/// check for null first.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true)]
	public class changements
	{
		public List<Schedule> sl = null;
		public List<ScheduleLevels> list_sll = null;
		public List<ScheduleGroups> list_sgl = null;
		public List<MediaItems> list_mil = null;

		public List<Champs> m_nomsChamps = null;
		public List<rensCategory> m_rensCategory = null;
		public List<RensListeDef> m_RensListeDef = null;

		public List<changementsBase> m_changementsBase = null;
	}


	// *********************************************************************
	[global::System.Reflection.Obfuscation(Exclude = true)]
	public class RechercheElementInfoPresetElt : basicParametersClass
	{
		/// <summary>
		/// Holds ten search criteria. faitArgument writes them as one comma-separated string and
		/// metArgument reads them back in the same field order. A parsing problem is stored in
		/// error and not thrown.
		/// </summary>
		public int _CompteurNomsChamps = 0;
		public int _critere = 0;
		public int _type = 0;
		public int _categorie = 0;
		public int _compteurRens = 0;
		public string _textToSearch = "";
		public DateTime _dt = DateTime.Now;
		public int _numToSearch = 0;
		public int _sort = 0;
		public int _andOr = 0;

		public string presetName = "";

		public string error = "";
		/// <summary>
		/// The field order is fixed and must match metArgument. Commas in the search text become
		/// "&amp;#44;" so they cannot split the string, and the date is written as day/month/year
		/// without padding. Example: counters 1 to 5, text "a,b", a date on day 5 of month 3, then
		/// 0, 0, 0 gives "1,2,3,4,5,a&amp;#44;b,5/3/" followed by the four-digit year and ",0,0,0".
		/// A null search text throws, so error is set and the part built so far is returned.
		/// </summary>
		public string faitArgument()
		{
			string retS = "";
			try
			{
				retS = _CompteurNomsChamps.ToString();
				retS = retS + "," + _critere.ToString();
				retS = retS + "," + _type.ToString();
				retS = retS + "," + _categorie.ToString();
				retS = retS + "," + _compteurRens.ToString();
				retS = retS + "," + _textToSearch.Replace(",", "&#44;");
				retS = retS + "," + _dt.Day.ToString() + "/" + _dt.Month.ToString() + "/" + _dt.Year.ToString();
				retS = retS + "," + _numToSearch.ToString();
				retS = retS + "," + _sort.ToString();
				retS = retS + "," + _andOr.ToString();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			return retS;
		}

		/// <summary>
		/// Restores the fields from a string made by faitArgument, using getNumberOfArgument and
		/// getSubArgument from the base class. A field is read only while i is below the count, so
		/// a shorter string fills the leading fields and leaves the rest unchanged. An empty param
		/// leaves every field as it was.
		/// </summary>
		public void metArgument(string param)
		{
			if (param != "")
			{
				try
				{
					int nb = getNumberOfArgument(param);
					if (nb > 0)
					{
						int i = 0;
						// _CompteurNomsChamps
						if (i < nb)
						{
							// The first five integers skip an empty part, but a non-numeric part
							// throws straight to the outer catch, and every later field then keeps
							// its old value.
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								_CompteurNomsChamps = int.Parse(bufS);
							}
						}
						// _critere
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								_critere = int.Parse(bufS);
							}
						}
						// _type
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								_type = int.Parse(bufS);
							}
						}
						// _categorie
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								_categorie = int.Parse(bufS);
							}
						}
						// _compteurRens
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								_compteurRens = int.Parse(bufS);
							}
						}
						// _textToSearch
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							// The search text is always assigned, even when empty, and the comma
							// escape written by faitArgument is undone.
							_textToSearch = bufS.Replace("&#44;", ",");
						}
						// _dt
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							if (bufS != "")
							{
								try
								{
									// The d/M/yyyy pattern with a French culture reads the format
									// that faitArgument writes; a date that fails to parse keeps
									// the previous _dt and only sets error.
									var dateCulture = new System.Globalization.CultureInfo("fr-FR");
									_dt = DateTime.ParseExact(bufS,
										"d/M/yyyy", dateCulture);
								}
								catch (Exception e)
								{
									error = e.Message;
								}
							}
						}
						// _numToSearch
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							// The last three integers each have their own try: a bad part keeps
							// the old value, sets error and lets parsing go on. Unlike the first
							// five, an empty part here also sets error, because int.Parse rejects
							// "".
							try
							{
								_numToSearch = int.Parse(bufS);
							}
							catch (Exception e)
							{
								error = e.Message;
							}
						}
						// _sort
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							try
							{
								_sort = int.Parse(bufS);
							}
							catch (Exception e)
							{
								error = e.Message;
							}
						}
						// _andOr
						if (i < nb)
						{
							string bufS = getSubArgument(param, i, nb); i++;
							try
							{
								_andOr = int.Parse(bufS);
							}
							catch (Exception e)
							{
								error = e.Message;
							}
						}
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
		}
	}

	// *********************************************************************
	[global::System.Reflection.Obfuscation(Exclude = true)]
	public class RechercheElementInfoPreset : basicParametersClass
	{
		/// <summary>
		/// A named list of element criteria stored as indexed base-class arguments: index 1 is
		/// presetName, 2 is the element count, and 3 onward holds one element string each. Example:
		/// a preset with two elements writes arguments 1 to 4, with element 0 at 3 and element 1 at
		/// 4.
		/// </summary>
		public List<RechercheElementInfoPresetElt> elt = new List<RechercheElementInfoPresetElt>();
		public string presetName = "";

		public string faitArgument()
		{
			string retS = "";
			try
			{
				// 1 presetName
				retS = addArgument(retS, 1, presetName);
				// 2 elt.Count
				retS = addArgument(retS, 2, elt.Count.ToString());
				// 3 "
				for (int i = 0; i < elt.Count; i++)
					retS = addArgument(retS, 3 + i, elt[i].faitArgument());
			}
			catch { }
			// Any exception is swallowed and the part built so far is returned.
			return retS;
		}

		/// <summary>
		/// Rebuilds the preset from arguments 1, 2 and 3 onward. An empty name keeps the current
		/// presetName. The element list is replaced only after the name and count are read, so a
		/// count that fails to parse keeps the old list. Empty element arguments are skipped, so
		/// the new list can be shorter than the stored count. Any exception stops silently, keeping
		/// whatever was added so far.
		/// </summary>
		public void metArgument(string param)
		{
			try
			{
				if (param != "")
				{
					string bufS = "";
					// presetName
					bufS = getArgument(param, 1);
					if (bufS != "")
					{
						presetName = bufS;
					}
					int nb = 0;
					// Nombre d'elt
					bufS = getArgument(param, 2);
					if (bufS != "")
					{
						nb = int.Parse(bufS);
					}
					// les "
					elt = new List<RechercheElementInfoPresetElt>();
					for (int i = 0; i < nb; i++)
					{
						bufS = getArgument(param, 3 + i);
						if (bufS != "")
						{
							RechercheElementInfoPresetElt bufElt = new RechercheElementInfoPresetElt();
							bufElt.metArgument(bufS);
							elt.Add(bufElt);
						}
					}
				}
			}
			catch { }
		}
	}
}
