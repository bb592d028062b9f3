/*
 * Stores and loads message folders (MMessages rows) and their items (MMessageItems rows) through
 * OleDb. When TVT.typeDB is 1 or 2, each public method hands the call to its CE or SQL counterpart
 * and returns. Otherwise it opens its own connection and runs SQL that mixes inline literals with
 * positional ? parameters. Any exception message goes to the error field, the connection is always
 * closed, and elapsed milliseconds are logged when TVT.traceDuration is set. Inserts read the new
 * key back into compteur with @@Identity on the same connection. Rows whose level equals a
 * folder's compteur are treated as its sub folders, and TVTMessageDelete1 walks that tree
 * depth-first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{
		/// <summary>
		/// Inserts every item in dashboard.ldi as its own command on one shared connection and
		/// writes each new key back into that item's compteur. There is no transaction: if item 3
		/// of 5 throws, items 1 and 2 stay inserted, the loop stops, and the message goes to error
		/// and the debug log.
		/// </summary>
		public void TVTMessageItemAddAll(TVTMessage dashboard)
		{

			// A value of 1 routes to the CE variant and 2 to the SQL variant; any other value
			// falls through to the OleDb code below.
			switch (TVT.typeDB)
			{
				case 1:
					TVTMessageItemAddAllCE(dashboard);
					return;
				case 2:
					TVTMessageItemAddAllSQL(dashboard);
					return;

				default: break;
			}

			OleDbConnection myConnection = null;
			// Masking with Int32.MaxValue clears the sign bit, so the start tick is never
			// negative; the end tick is masked the same way before subtracting.
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();


					string commandSQL;
					OleDbCommand cmd;

					// Add all items
					for (int i = 0; i < dashboard.ldi.Count; i++)
					{
						TVTMessageItem dashboard1 = dashboard.ldi[i];
						// Formatting keeps only minutes, so 14:05:59 is stored as 14:05; the
						// string is placed between # delimiters as a date literal.
						string adt = dashboard1.dt.ToString("yyyy-MM-dd HH:mm");
						commandSQL = "INSERT INTO MMessageItems([dashboard],[type],[mid],[order],[name],[Param1],[Param2],[Param3],[Param4],[Param5],[dt]) VALUES (";
						commandSQL += "'" + dashboard1.dashboard.ToString() + "',";
						commandSQL += "'" + dashboard1.type.ToString() + "',";
						commandSQL += "'" + dashboard1.mid.ToString() + "',";
						commandSQL += "'" + dashboard1.order.ToString() + "',";
						// The six ? placeholders (name, Param1..Param5) are bound by position, not
						// by their @ names, so the Parameters.Add calls below must stay in this
						// same order.
						commandSQL += "?,";

						commandSQL += "?,";
						commandSQL += "?,";
						commandSQL += "?,";
						commandSQL += "?,";
						commandSQL += "?,";

						commandSQL += "#" + adt + "#);";
						TVT.AjouteDebug("TVTMessageItemAdd:" + dashboard1.name);
						cmd = new OleDbCommand(commandSQL);

						// "name" param
						cmd.Parameters.Add("@name", OleDbType.Char, 255).Value = dashboard1.name;
						cmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = dashboard1.Param1;
						cmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = dashboard1.Param2;
						cmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = dashboard1.Param3;
						cmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = dashboard1.Param4;
						cmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = dashboard1.Param5;

						cmd.Connection = myConnection;
						cmd.ExecuteNonQuery();

						// @@Identity returns the last key generated on this connection, so it must
						// run on the same open connection right after the insert; reusing cmd
						// keeps that connection. The result is cast straight to int.
						commandSQL = "Select @@Identity";
						cmd.CommandText = commandSQL;

						dashboard1.compteur = (int)cmd.ExecuteScalar();
						cmd.Dispose();
					}


				}

			}
			catch (Exception e)
			{
				// Failures are not rethrown; callers see only the error field, and the finally
				// block still releases the connection.
				error = e.Message;
				TVT.AjouteDebug("TVTMessageItemAdd: error: " + error);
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

			if (TVT.traceDuration)
			{
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				// Example: ticks0 = 1000 and ticks1 = 1250 gives kpi = 250, logged as 250ms.
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("TVTMessageItemAdd: duration of SQL: " + kpi.ToString() + "ms");
			}
		}

		/// <summary>
		/// Returns the MMessages rows for company_ID sorted by name, read through
		/// myConnectionStringRead. If the company has none, it inserts a root folder named Master
		/// Level (level 0, dirType 1) and returns it as the only entry. On an exception the list
		/// holds whatever was read before it.
		/// </summary>
		public List<TVTMessage> getTVTMessageList(int company_ID)
		{
			switch (TVT.typeDB)
			{
				case 1:
					return getTVTMessageListCE(company_ID);
				case 2:
					return getTVTMessageListSQL(company_ID);

				default: break;
			}


			List<TVTMessage> ldashboard = new List<TVTMessage>();
			OleDbConnection myConnection = null;
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionStringRead);
				if (myConnection != null)
				{
					myConnection.Open();

					// Tout commence par les messages .. 
					string commandSQL = "SELECT * FROM MMessages WHERE ((MMessages.company_ID)=" + company_ID.ToString() + ") ORDER BY MMessages.name;";
					OleDbCommand cmd = new OleDbCommand(commandSQL);
					cmd.Connection = myConnection;

					OleDbDataReader reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						TVTMessage dashboard = new TVTMessage();
						// Columns are read by index, so this mapping depends on the physical
						// column order of MMessages behind SELECT *; a NULL column leaves the
						// field at its TVTMessage default.
						if (!reader.IsDBNull(0)) dashboard.compteur = reader.GetInt32(0);
						if (!reader.IsDBNull(1)) dashboard.company_ID = reader.GetInt32(1);
						if (!reader.IsDBNull(2)) dashboard.name = reader.GetString(2);
						if (!reader.IsDBNull(3)) dashboard.Bdds = reader.GetString(3);
						if (!reader.IsDBNull(4)) dashboard.level = reader.GetInt32(4);
						if (!reader.IsDBNull(5)) dashboard.Param1 = reader.GetString(5);
						if (!reader.IsDBNull(6)) dashboard.Param2 = reader.GetString(6);
						if (!reader.IsDBNull(7)) dashboard.Param3 = reader.GetString(7);
						if (!reader.IsDBNull(8)) dashboard.Param4 = reader.GetString(8);
						if (!reader.IsDBNull(9)) dashboard.Param5 = reader.GetString(9);
						if (!reader.IsDBNull(10)) dashboard.dirType = reader.GetInt32(10);

						ldashboard.Add(dashboard);
					}
					reader.Close();
					reader.Dispose();

					// Crée le compte Master Level
					if (ldashboard.Count == 0)
					{
						// The seed insert runs on the same connection that was opened with the
						// read connection string; level, dirType and company_ID are literals and
						// only the name is a parameter.
						commandSQL = "INSERT INTO MMessages([name],[level],[dirType],[company_ID]) VALUES (";
						commandSQL += "?,";
						commandSQL += "'0',";
						commandSQL += "'1',";
						commandSQL += "'" + company_ID.ToString() + "');";
						cmd = new OleDbCommand(commandSQL);
						cmd.Parameters.Add("@name", OleDbType.Char, 50).Value = "Master Level";
						cmd.Connection = myConnection;
						cmd.ExecuteNonQuery();
						commandSQL = "Select @@Identity";
						cmd.CommandText = commandSQL;
						TVTMessage lastMessagesFolder = new TVTMessage();
						// The new key is read back and the in-memory copy is filled with the same
						// values rather than reloaded from the table.
						lastMessagesFolder.compteur = (int)cmd.ExecuteScalar();
						lastMessagesFolder.level = 0;
						lastMessagesFolder.name = "Master Level";
						lastMessagesFolder.dirType = 1;
						lastMessagesFolder.company_ID = company_ID;
						ldashboard.Add(lastMessagesFolder);
						cmd.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug(error);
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

			if (TVT.traceDuration)
			{
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + kpi.ToString() + "ms");
			}
			return ldashboard;
		}


		/// <summary>
		/// Overwrites every editable column of the MMessages row whose Compteur equals
		/// user.compteur; company_ID is not touched. A failure is stored in error but, unlike the
		/// other methods here, not written to the debug log.
		/// </summary>
		public void TVTMessageUpdate(TVTMessage user)
		{

			switch (TVT.typeDB)
			{
				case 1:
					TVTMessageUpdateCE(user);
					return;
				case 2:
					TVTMessageUpdateSQL(user);
					return;
				default: break;
			}


			OleDbConnection myConnection = null;
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string commandSQL;

					// Seven ? placeholders bind in the order name, Bdds, Param1..Param5; level and
					// dirType sit between them as quoted literals, and the Add calls below follow
					// the same positional order.
					commandSQL = "UPDATE MMessages SET MMessages.[name]=?,MMessages.[Bdds]=?";
					commandSQL += ",MMessages.[Level]='" + user.level.ToString() + "'";
					commandSQL += ",MMessages.[dirType]='" + user.dirType.ToString() + "'";

					commandSQL += ",MMessages.[Param1]=?";
					commandSQL += ",MMessages.[Param2]=?";
					commandSQL += ",MMessages.[Param3]=?";
					commandSQL += ",MMessages.[Param4]=?";
					commandSQL += ",MMessages.[Param5]=?";
					// If no row has this compteur, the update affects zero rows and raises no
					// error.
					commandSQL += " WHERE ((MMessages.Compteur)=" + user.compteur.ToString() + ");";
					TVT.AjouteDebug("TVTMessage:" + commandSQL);

					OleDbCommand cmd = new OleDbCommand(commandSQL);
					cmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name;
					cmd.Parameters.Add("@Bdds", OleDbType.Char, 255).Value = user.Bdds;
					cmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1;
					cmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2;
					cmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3;
					cmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4;
					cmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5;
					cmd.Connection = myConnection;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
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
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			if (TVT.traceDuration)
			{
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + kpi.ToString() + "ms");
			}
		}

		// Delete 1 row
		public void TVTMessageDelete1(ref OleDbConnection myConnection, int id, int dirType)
		{

			OleDbCommand cmd;
			string commandSQL;

			// Only when dirType is 1 does it look for children, meaning rows whose level equals
			// id. The same dirType is passed down, so each child is searched for its own children
			// and descendants are deleted before their parent. Example: folder 5 has children 7
			// and 9, and 7 has child 12; rows 12, 7, 9 and then 5 go, each after its
			// MMessageItems.
			if (dirType == 1)
			{
				List<int> listRecurse = new List<int>();
				commandSQL = "SELECT * FROM MMessages WHERE ((MMessages.level)=" + id.ToString() + ");";
				cmd = new OleDbCommand(commandSQL);
				cmd.Connection = myConnection;

				// Gets all the sub folders
				OleDbDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					int compteur = 0;
					if (!reader.IsDBNull(0)) compteur = reader.GetInt32(0);
					// A child key of 0 is skipped, so a NULL key never leads to a recursive delete
					// of id 0.
					if (compteur != 0)
					{
						listRecurse.Add(compteur);
					}
				}

				// The reader is closed before recursing, so the nested commands run on this
				// connection with no reader still open on it.
				reader.Close();
				reader.Dispose();

				// delete sub folders
				for (int i = 0; i < listRecurse.Count; i++)
				{
					TVTMessageDelete1(ref myConnection, listRecurse[i], dirType);
				}

			}

			// Delete the message items and the message
			commandSQL = "DELETE * FROM MMessageItems WHERE (((MMessageItems.dashboard)=" + id.ToString() + "));";
			// Items are removed before the message row they reference.
			cmd = new OleDbCommand(commandSQL);
			cmd.Connection = myConnection;
			cmd.ExecuteNonQuery();
			cmd.Dispose();

			commandSQL = "DELETE * FROM MMessages WHERE (((MMessages.compteur)=" + id.ToString() + "));";
			cmd = new OleDbCommand(commandSQL);
			cmd.Connection = myConnection;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Opens one connection and passes it to TVTMessageDelete1, so the whole recursive delete
		/// shares it. There is no transaction, so rows deleted before an error stay deleted.
		/// </summary>
		public void TVTMessageDelete(int id, int dirType)
		{

			TVT.AjouteDebug("TVTMessageDelete id=" + id.ToString());

			switch (TVT.typeDB)
			{
				case 1:
					TVTMessageDeleteCE(id, dirType);
					return;
				case 2:
					TVTMessageDeleteSQL(id, dirType);
					return;

				default: break;
			}

			OleDbConnection myConnection = null;
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();

					TVTMessageDelete1(ref myConnection, id, dirType);

				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("TVTMessageDelete error=" + error);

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

			if (TVT.traceDuration)
			{
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("TVTMessageDelete: duration of SQL: " + kpi.ToString() + "ms");
			}
		}


		/// <summary>
		/// Inserts user as a new MMessages row for company_ID and stores the generated key in
		/// user.compteur; if the call fails before that, compteur keeps its previous value.
		/// </summary>
		public void TVTMessageAdd(TVTMessage user, int company_ID)
		{

			switch (TVT.typeDB)
			{
				case 1:
					TVTMessageAddCE(user, company_ID);
					return;
				case 2:
					TVTMessageAddSQL(user, company_ID);
					return;
				default: break;
			}

			OleDbConnection myConnection = null;
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string commandSQL;

					// The placeholders bind name, Bdds, Param1..Param5 in that order, while
					// company_ID, level and dirType are inlined as quoted literals.
					commandSQL = "INSERT INTO MMessages([company_ID],[name],[Bdds],[Level],[dirType],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
					commandSQL += "'" + company_ID.ToString() + "',";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "'" + user.level.ToString() + "',";
					commandSQL += "'" + user.dirType.ToString() + "',";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?);";
					TVT.AjouteDebug("TVTMessageAdd:" + user.name);

					OleDbCommand cmd = new OleDbCommand(commandSQL);
					cmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name;
					cmd.Parameters.Add("@Bdds", OleDbType.Char, 255).Value = user.Bdds;
					cmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1;
					cmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2;
					cmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3;
					cmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4;
					cmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5;
					cmd.Connection = myConnection;
					cmd.ExecuteNonQuery();

					commandSQL = "Select @@Identity";
					cmd.CommandText = commandSQL;

					user.compteur = (int)cmd.ExecuteScalar();
					cmd.Dispose();

				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("TVTMessageAdd: error: " + error);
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

			if (TVT.traceDuration)
			{
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("TVTMessageAdd: duration of SQL: " + kpi.ToString() + "ms");
			}
		}
	}
}
