/*
 * Loads, updates, inserts and deletes rows of the scheduledJobs table through OleDb. When
 * TVT.typeDB is 1 the call goes to the CE method, 2 sends it to the SQL method, and any other
 * value runs the OleDb code here. Each call opens and always closes its own connection, stores any
 * exception message in error instead of throwing, and logs elapsed milliseconds when
 * TVT.traceDuration is set. Update and insert turn the four dates into #yyyy-MM-dd HH:mm#
 * literals, substituting fixed defaults for null, while name and Param1..Param5 go through
 * positional ? parameters. Deleting with id 0 clears the whole table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace QuaviZo.sources
{
	public partial class TVToolsLocalDatabase
	{
		// SQL functions  

		// Select ScheduledJobs
		public List<ScheduledJobs> getScheduledJobsList(int company_ID)
		{

			// Unlike getTVTMessageList, an empty result is returned as it is; nothing is seeded.
			switch (TVT.typeDB)
			{
				case 1:
					return getScheduledJobsListCE(company_ID);
				case 2:
					return getScheduledJobsListSQL(company_ID);

				default: break;
			}


			// Holds the rows for company_ID sorted by name; on an exception it holds only the rows
			// read before it.
			List<ScheduledJobs> lscheduledJobs = new List<ScheduledJobs>();
			OleDbConnection myConnection = null;
			int ticks0 = Environment.TickCount & Int32.MaxValue;
			try
			{
				myConnection = new OleDbConnection(myConnectionStringRead);
				if (myConnection != null)
				{
					myConnection.Open();

					// Tout commence par les scheduledJobss .. 
					string commandSQL = "SELECT * FROM scheduledJobs WHERE ((scheduledJobs.company_ID)=" + company_ID.ToString() + ") ORDER BY scheduledJobs.name;";
					OleDbCommand cmd = new OleDbCommand(commandSQL);
					cmd.Connection = myConnection;

					OleDbDataReader reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						ScheduledJobs scheduledJobs = new ScheduledJobs();
						// Sixteen columns are read by index 0..15, so the mapping follows the
						// physical column order of scheduledJobs behind SELECT *. A NULL column
						// leaves the field at its ScheduledJobs default, and the four date columns
						// are read with GetDateTime.
						if (!reader.IsDBNull(0)) scheduledJobs.compteur = reader.GetInt32(0);
						if (!reader.IsDBNull(1)) scheduledJobs.company_ID = reader.GetInt32(1);
						if (!reader.IsDBNull(2)) scheduledJobs.level = reader.GetInt32(2);
						if (!reader.IsDBNull(3)) scheduledJobs.name = reader.GetString(3);
						if (!reader.IsDBNull(4)) scheduledJobs.type = reader.GetInt32(4);
						if (!reader.IsDBNull(5)) scheduledJobs.recurType = reader.GetInt32(5);
						if (!reader.IsDBNull(6)) scheduledJobs.recurInterval = reader.GetInt32(6);
						if (!reader.IsDBNull(7)) scheduledJobs.beginDate = reader.GetDateTime(7);
						if (!reader.IsDBNull(8)) scheduledJobs.endDate = reader.GetDateTime(8);
						if (!reader.IsDBNull(9)) scheduledJobs.jobDate = reader.GetDateTime(9);
						if (!reader.IsDBNull(10)) scheduledJobs.lastExecuted = reader.GetDateTime(10);
						if (!reader.IsDBNull(11)) scheduledJobs.Param1 = reader.GetString(11);
						if (!reader.IsDBNull(12)) scheduledJobs.Param2 = reader.GetString(12);
						if (!reader.IsDBNull(13)) scheduledJobs.Param3 = reader.GetString(13);
						if (!reader.IsDBNull(14)) scheduledJobs.Param4 = reader.GetString(14);
						if (!reader.IsDBNull(15)) scheduledJobs.Param5 = reader.GetString(15);

						lscheduledJobs.Add(scheduledJobs);
					}
					reader.Close();
					reader.Dispose();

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
				// Example: ticks0 = 40000 and ticks1 = 40035 gives 35, logged as 35ms.
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + kpi.ToString() + "ms");
			}
			return lscheduledJobs;
		}



		// Update scheduledJobs parameters
		public void ScheduledJobsUpdate(ScheduledJobs user)
		{


			switch (TVT.typeDB)
			{
				case 1:
					ScheduledJobsUpdateCE(user);
					return;
				case 2:
					ScheduledJobsUpdateSQL(user);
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
					OleDbCommand cmd;

					// Null dates are replaced before formatting: beginDate, jobDate and
					// lastExecuted default to 2000-01-01 00:00 and endDate to 2040-01-01 00:00, so
					// this method never writes a NULL date. Formatting to minutes drops seconds,
					// e.g. 08:30:45 is stored as 08:30.
					DateTime begin = (user.beginDate != null) ? (DateTime)user.beginDate : new DateTime(2000, 1, 1);
					string s_begin = begin.ToString("yyyy-MM-dd HH:mm");
					DateTime end = (user.endDate != null) ? (DateTime)user.endDate : new DateTime(2040, 1, 1);
					string s_end = end.ToString("yyyy-MM-dd HH:mm");
					DateTime jobDate = (user.jobDate != null) ? (DateTime)user.jobDate : new DateTime(2000, 1, 1);
					string s_jobDate = jobDate.ToString("yyyy-MM-dd HH:mm");
					DateTime lastExecution = (user.lastExecuted != null) ? (DateTime)user.lastExecuted : new DateTime(2000, 1, 1);
					string s_lastExecution = lastExecution.ToString("yyyy-MM-dd HH:mm");


					// Only name and Param1..Param5 are ? placeholders, bound by position, so the
					// six Add calls must follow this order. The integer fields and dates are
					// inlined as literals, and company_ID is left unchanged.
					commandSQL = "UPDATE scheduledJobs SET scheduledJobs.[name]=?";
					commandSQL += ",scheduledJobs.[level]='" + user.level.ToString() + "'";
					commandSQL += ",scheduledJobs.[type]='" + user.type.ToString() + "'";
					commandSQL += ",scheduledJobs.[recurType]='" + user.recurType.ToString() + "'";
					commandSQL += ",scheduledJobs.[recurInterval]='" + user.recurInterval.ToString() + "'";
					commandSQL += ",scheduledJobs.[beginDate]=#" + s_begin + "#";
					commandSQL += ",scheduledJobs.[endDate]=#" + s_end + "#";
					commandSQL += ",scheduledJobs.[jobDate]=#" + s_jobDate + "#";
					commandSQL += ",scheduledJobs.[lastExecuted]=#" + s_lastExecution + "#";

					commandSQL += ",scheduledJobs.[Param1]=?";
					commandSQL += ",scheduledJobs.[Param2]=?";
					commandSQL += ",scheduledJobs.[Param3]=?";
					commandSQL += ",scheduledJobs.[Param4]=?";
					commandSQL += ",scheduledJobs.[Param5]=?";

					// Matches on compteur; an unknown key updates zero rows without error.
					commandSQL += " WHERE ((scheduledJobs.compteur)=" + user.compteur.ToString() + ");";

					cmd = new OleDbCommand(commandSQL);
					cmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name;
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
				// Failures are recorded in error and the debug log, not rethrown; the finally
				// block still closes the connection.
				error = e.Message;
				TVT.AjouteDebug("ScheduledJobsUpdate: error: " + error);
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
				TVT.AjouteDebug("ScheduledJobsUpdate: duration of SQL: " + kpi.ToString() + "ms");
			}
		}


		// Delete 1 row
		public void ScheduledJobsDelete1(ref OleDbConnection myConnection, int id)
		{

			// Delete ScheduledJob
			string commandSQL;
			OleDbCommand cmd;
			// id 0 means every row of scheduledJobs, across all companies, since no company filter
			// is applied. Any other id deletes only the row with that compteur, and a missing id
			// deletes nothing.
			if (id == 0)
			{
				commandSQL = "DELETE * FROM scheduledJobs;";
			}
			else
			{
				commandSQL = "DELETE * FROM scheduledJobs WHERE (((scheduledJobs.compteur)=" + id.ToString() + "));";
			}
			cmd = new OleDbCommand(commandSQL);
			cmd.Connection = myConnection;
			cmd.ExecuteNonQuery();
			cmd.Dispose();

		}


		// Delete a scheduledJobs id=0 => all
		public void ScheduledJobsDelete(int id)
		{

			// The id is logged before dispatch, so calls routed to the CE and SQL paths are logged
			// too.
			TVT.AjouteDebug("ScheduledJobsDelete id=" + id.ToString());

			switch (TVT.typeDB)
			{
				case 1:
					ScheduledJobsDeleteCE(id);
					return;
				case 2:
					ScheduledJobsDeleteSQL(id);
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

					// The connection opened here is handed to the helper, which runs its single
					// DELETE on it.
					ScheduledJobsDelete1(ref myConnection, id);

				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("ScheduledJobsDelete error=" + error);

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
				TVT.AjouteDebug("ScheduledJobsDelete: duration of SQL: " + kpi.ToString() + "ms");
			}
		}


		/// <summary>
		/// Inserts user as a new scheduledJobs row for company_ID and writes the generated key to
		/// user.compteur; if the call fails before that, compteur keeps its old value.
		/// </summary>
		public void ScheduledJobsdAdd(ScheduledJobs user, int company_ID)
		{

			switch (TVT.typeDB)
			{
				case 1:
					ScheduledJobsAddCE(user, company_ID);
					return;
				case 2:
					ScheduledJobsAddSQL(user, company_ID);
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
					OleDbCommand cmd;

					// Uses the same null-date defaults as ScheduledJobsUpdate, so a job inserted
					// without an endDate gets 2040-01-01 00:00.
					DateTime begin = (user.beginDate != null) ? (DateTime)user.beginDate : new DateTime(2000, 1, 1);
					string s_begin = begin.ToString("yyyy-MM-dd HH:mm");
					DateTime end = (user.endDate != null) ? (DateTime)user.endDate : new DateTime(2040, 1, 1);
					string s_end = end.ToString("yyyy-MM-dd HH:mm");
					DateTime jobDate = (user.jobDate != null) ? (DateTime)user.jobDate : new DateTime(2000, 1, 1);
					string s_jobDate = jobDate.ToString("yyyy-MM-dd HH:mm");
					DateTime lastExecution = (user.lastExecuted != null) ? (DateTime)user.lastExecuted : new DateTime(2000, 1, 1);
					string s_lastExecution = lastExecution.ToString("yyyy-MM-dd HH:mm");

					// Fifteen columns: company_ID, level, type, recurType, recurInterval and the
					// four dates are literals, and the six ? placeholders bind name and then
					// Param1..Param5 in the order of the Add calls below.
					commandSQL = "INSERT INTO scheduledJobs([company_ID],[level],[name],[type],[recurType],[recurInterval],[beginDate],[endDate],[jobDate],[lastExecuted],[Param1],[Param2],[Param3],[Param4],[Param5]) VALUES (";
					commandSQL += "'" + company_ID.ToString() + "',";
					commandSQL += "'" + user.level.ToString() + "',";
					commandSQL += "?,";
					commandSQL += "'" + user.type.ToString() + "',";
					commandSQL += "'" + user.recurType.ToString() + "',";
					commandSQL += "'" + user.recurInterval.ToString() + "',";

					commandSQL += "#" + s_begin + "#,";
					commandSQL += "#" + s_end + "#,";
					commandSQL += "#" + s_jobDate + "#,";
					commandSQL += "#" + s_lastExecution + "#,";

					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?,";
					commandSQL += "?);";
					TVT.AjouteDebug("ScheduledJobsAdd:" + user.name);

					cmd = new OleDbCommand(commandSQL);
					cmd.Parameters.Add("@name", OleDbType.Char, 255).Value = user.name;
					cmd.Parameters.Add("@Param1", OleDbType.Char, 4000).Value = user.Param1;
					cmd.Parameters.Add("@Param2", OleDbType.Char, 4000).Value = user.Param2;
					cmd.Parameters.Add("@Param3", OleDbType.Char, 4000).Value = user.Param3;
					cmd.Parameters.Add("@Param4", OleDbType.Char, 4000).Value = user.Param4;
					cmd.Parameters.Add("@Param5", OleDbType.Char, 4000).Value = user.Param5;
					cmd.Connection = myConnection;
					cmd.ExecuteNonQuery();

					// @@Identity is read on the same still-open connection straight after the
					// insert, which is why cmd is reused rather than a new command being built on
					// another connection.
					commandSQL = "Select @@Identity";
					cmd.CommandText = commandSQL;

					user.compteur = (int)cmd.ExecuteScalar();
					cmd.Dispose();

				}
			}
			catch (Exception e)
			{
				error = e.Message;
				TVT.AjouteDebug("ScheduledJobsAdd: error: " + error);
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
				// Both ticks are masked to non-negative values and their difference is the elapsed
				// time, e.g. 5000 to 5120 logs 120ms.
				int ticks1 = Environment.TickCount & Int32.MaxValue;
				int kpi = ticks1 - ticks0;
				TVT.AjouteDebug("ScheduledJobsAdd: duration of SQL: " + kpi.ToString() + "ms");
			}
		}
	}
}
