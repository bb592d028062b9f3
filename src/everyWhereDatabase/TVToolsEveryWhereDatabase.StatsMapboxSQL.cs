/*
 * Reads and writes SQL Server rows for five tables: customers, statsMDB and its child rows in
 * statsMDBSub, statsDiffs, and MapBox. Each method opens its own SqlConnection from
 * myConnectionString, runs one parameterized statement (the inserts also run a second one to read
 * back the new id), and closes and disposes the connection in a finally block. The shared ok field
 * gates every method: unless it equals 1, the method returns its default result without touching
 * the database. Exceptions are caught, not rethrown. The message is copied into the ref errorT
 * argument, and the method returns false, 0, or the list built so far. errorT is never written on
 * success, so callers must start with their own empty value to tell outcomes apart.
 */
using System;
using System.Collections.Generic;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {

        #region Customer

        /// <summary>
        /// Overwrites the Customers row whose compteur equals computer.counter with the fields
        /// carried by computer. Returns true once the UPDATE has executed. The affected-row count
        /// is never read, so a counter that matches no row still returns true. Returns false when
        /// ok is not 1, and false with the exception message in errorT when opening, building or
        /// executing fails.
        /// </summary>
        public bool saveCustomerSQL(QuaviZo.sources.TVToolsResponseCustomerEVW computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;
            // Any ok value other than 1 ends the call here with false and errorT untouched, so the
            // caller cannot tell this case from a failed update except by errorT staying
            // unchanged.
            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    // Columns that are always written come first. The two optional date columns
                    // are spliced in next and the rest follow, so every appended fragment starts
                    // with its own comma to keep the SET list valid.
                    String q = "UPDATE Customers SET  [Title]=@Title,[FirstName]=@FirstName,[LastName]=@LastName,[Address1]=@Address1,[Address2]=@Address2,[Town]=@Town,[Zip]=@Zip,[State]=@State,[Country]=@Country,[Language]=@Language,[Tariff]=@Tariff,[Status]=@Status,[PIN]=@PIN";
                    // A null RightStart leaves [RightStart] out of the SET list, so the stored
                    // value is kept instead of being cleared to NULL. @maDate is declared further
                    // down under the same null check, and the two checks must stay in step or the
                    // SQL would name a parameter that was never added.
                    if (computer.RightStart != null)
                    {
                        q = q + ",[RightStart]=@maDate";
                    }
                    // Same rule for RightEnd and @maDate1: null means keep the current column
                    // value.
                    if (computer.RightEnd != null)
                    {
                        q = q + ",[RightEnd]=@maDate1";
                    }
                    q = q + ",[Location]=@Location,[LocationName]=@LocationName,[TariffName]=@TariffName,[customerGroup]=@customerGroup,[customerGroupName]=@customerGroupName,[company]=@company,[companyName]=@companyName,[kodiLanguage]=@kodiLanguage";
                    // The WHERE clause is the only filter, so exactly the rows whose compteur
                    // equals computer.counter change. Normally that is one row, and none if the
                    // counter is unknown.
                    q = q + " WHERE (([compteur])=@counter);";
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    // Numeric customer fields are bound as Int parameters straight from computer,
                    // with no default substitution, so whatever value the object holds, including
                    // 0, is written.
                    w.Parameters.Add("@Title", System.Data.SqlDbType.Int).Value = computer.Title;
                    w.Parameters.Add("@Country", System.Data.SqlDbType.Int).Value = computer.Country;
                    w.Parameters.Add("@Language", System.Data.SqlDbType.Int).Value = computer.Language;
                    w.Parameters.Add("@Tariff", System.Data.SqlDbType.Int).Value = computer.Tariff;
                    w.Parameters.Add("@Status", System.Data.SqlDbType.Int).Value = computer.Status;
                    w.Parameters.Add("@Location", System.Data.SqlDbType.Int).Value = computer.Location;
                    w.Parameters.Add("@customerGroup", System.Data.SqlDbType.Int).Value = computer.customerGroup;
                    w.Parameters.Add("@company", System.Data.SqlDbType.Int).Value = computer.company;
                    w.Parameters.Add("@kodiLanguage", System.Data.SqlDbType.Int).Value = computer.kodiLanguage;
                    w.Parameters.Add("@counter", System.Data.SqlDbType.NVarChar, 255).Value = computer.counter;


                    if (computer.RightStart != null)
                    {
                        // Reached only when RightStart has a value, so reading .Value here cannot
                        // throw.
                        w.Parameters.Add("@maDate", System.Data.SqlDbType.DateTime).Value = computer.RightStart.Value;
                    }

                    if (computer.RightEnd != null)
                    {
                        w.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = computer.RightEnd.Value;
                    }

                    // Every text column below follows one rule: null or "" is bound as an empty
                    // string of size 255, and any other value is bound as given with size 4000.
                    // For example, a null FirstName is stored as '' rather than SQL NULL, so
                    // readers see an empty name, not a missing one.
                    if (computer.FirstName == null || computer.FirstName == "")
                    {
                        w.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.FirstName.Length;
                        l = l + 1;
                        w.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.FirstName;
                    }

                    if (computer.LastName == null || computer.LastName == "")
                    {
                        w.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.LastName.Length;
                        l = l + 1;
                        w.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.LastName;
                    }

                    if (computer.Address1 == null || computer.Address1 == "")
                    {
                        w.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.Address1.Length;
                        l = l + 1;
                        w.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Address1;
                    }

                    if (computer.Address2 == null || computer.Address2 == "")
                    {
                        w.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.Address2.Length;
                        l = l + 1;
                        w.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Address2;
                    }

                    if (computer.Town == null || computer.Town == "")
                    {
                        w.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.Town.Length;
                        l = l + 1;
                        w.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Town;
                    }

                    if (computer.Zip == null || computer.Zip == "")
                    {
                        w.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.Zip.Length;
                        l = l + 1;
                        w.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Zip;
                    }

                    if (computer.State == null || computer.State == "")
                    {
                        w.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.State.Length;
                        l = l + 1;
                        w.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 4000).Value = computer.State;
                    }

                    // PIN gets the same treatment as the name fields: a missing PIN becomes '' in
                    // the row, which overwrites any PIN stored before.
                    if (computer.PIN == null || computer.PIN == "")
                    {
                        w.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.PIN.Length;
                        l = l + 1;
                        w.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, 4000).Value = computer.PIN;
                    }

                    if (computer.LocationName == null || computer.LocationName == "")
                    {
                        w.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.LocationName.Length;
                        l = l + 1;
                        w.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.LocationName;
                    }

                    if (computer.TariffName == null || computer.TariffName == "")
                    {
                        w.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.TariffName.Length;
                        l = l + 1;
                        w.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.TariffName;
                    }

                    if (computer.customerGroupName == null || computer.customerGroupName == "")
                    {
                        w.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.customerGroupName.Length;
                        l = l + 1;
                        w.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.customerGroupName;
                    }

                    if (computer.companyName == null || computer.companyName == "")
                    {
                        w.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.companyName.Length;
                        l = l + 1;
                        w.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.companyName;
                    }

                    // The connection is attached only after every parameter is in place, and the
                    // command is executed exactly once.
                    w.Connection = c;
                    w.ExecuteNonQuery();
                    w.Dispose();
                    // tt becomes true only after ExecuteNonQuery returns normally, so any thrown
                    // error leaves the false result.
                    tt = true;
                }
            }
            catch (Exception ex)
            {
                // This method does not log through AjouteDebugSQL. The only trace of a failure is
                // the message handed back in errorT.
                errorT = ex.Message;
            }
            finally
            {
                // Runs on success and on failure. c is still null only when the SqlConnection
                // constructor itself threw, for example on a malformed connection string, so the
                // null check protects the cleanup.
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        #endregion

        #region Stats MDB

        /// <summary>
        /// Returns statsMDB rows as objects: every row when id is 0, otherwise the row whose
        /// compteur equals id. Returns an empty list when ok is not 1. On a failure it logs, fills
        /// errorT and returns whatever rows were read before the error.
        /// </summary>
        public List<QuaviZo.sources.statsMDB> getStatsMDBSQL(Int32 id, ref String errorT)
        {
            List<QuaviZo.sources.statsMDB> tt = new List<QuaviZo.sources.statsMDB>();
            System.Data.SqlClient.SqlConnection c = null;
            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "";
                    // id 0 acts as the "no filter" value, so a real row with compteur 0 can never
                    // be fetched on its own. The parameter is added only for nonzero ids to match
                    // whichever text was chosen.
                    if (id == 0)
                    {
                        q = "SELECT * FROM statsMDB;";
                    }
                    else
                    {
                        q = "SELECT * FROM statsMDB WHERE statsMDB.compteur=@compteur;";
                    }
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    if (id != 0)
                    {
                        w.Parameters.Add("@compteur", System.Data.SqlDbType.Int).Value = id;
                    }
                    // Fields are read by column position from SELECT *: 0 compteur into counter, 1
                    // mdbId, 2 mdbName, 3 mdbRecordId, 4 Title, 5 lastModified. The table's column
                    // order must keep this layout, or the typed getters will read the wrong column
                    // or throw on a type mismatch.
                    System.Data.SqlClient.SqlDataReader r = w.ExecuteReader();
                    while (r.Read())
                    {
                        QuaviZo.sources.statsMDB e = new QuaviZo.sources.statsMDB();
                        // A NULL column is skipped, so the field keeps whatever default a new
                        // statsMDB gives it rather than receiving a placeholder.
                        if (!r.IsDBNull(0))
                        {
                            e.counter = r.GetInt32(0);
                        }
                        if (!r.IsDBNull(1))
                        {
                            e.mdbId = r.GetInt32(1);
                        }
                        if (!r.IsDBNull(2))
                        {
                            e.mdbName = r.GetString(2);
                        }
                        if (!r.IsDBNull(3))
                        {
                            e.mdbRecordId = r.GetInt32(3);
                        }
                        if (!r.IsDBNull(4))
                        {
                            e.Title = r.GetString(4);
                        }
                        if (!r.IsDBNull(5))
                        {
                            e.lastModified = r.GetDateTime(5);
                        }
                        tt.Add(e);
                    }
                    // Cleanup of the reader and command happens only on the success path. On an
                    // exception, control jumps to catch, and the finally block still closes the
                    // connection.
                    r.Close();
                    r.Dispose();
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Read and insert failures are both logged with the method name as prefix and
                // returned through errorT.
                AjouteDebugSQL("getStatsMDBSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Inserts one statsMDB row and returns the id the database generated for it. Returns 0
        /// when ok is not 1 or when any step throws. compteur is not in the column list, so
        /// computer.counter is ignored and the database supplies the key.
        /// </summary>
        public int insertStatsMDBSQL(QuaviZo.sources.statsMDB computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            int tt = 0;
            if (ok != 1)
            {
                return 0;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "INSERT INTO statsMDB([mdbId],[mdbName],[mdbRecordId],[Title],[lastModified]) VALUES (@mdbId, @mdbName, @mdbRecordId, @Title, @lastModified);";
                    // lastModified is stamped with the local clock at insert time, so any
                    // lastModified already set on computer is ignored.
                    DateTime dt = DateTime.Now;
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Parameters.Add("@mdbId", System.Data.SqlDbType.Int).Value = computer.mdbId;
                    // mdbName is bound as given at size 512, without the null-to-empty replacement
                    // that Title receives below.
                    w.Parameters.Add("@mdbName", System.Data.SqlDbType.NVarChar, 512).Value = computer.mdbName;
                    w.Parameters.Add("@mdbRecordId", System.Data.SqlDbType.Int).Value = computer.mdbRecordId;
                    w.Parameters.Add("@lastModified", System.Data.SqlDbType.DateTime).Value = dt;

                    // A null or empty Title is stored as ''. Any other Title is bound at size
                    // 4000.
                    if (computer.Title == null || computer.Title == "")
                    {
                        w.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int l = computer.Title.Length;
                        l = l + 1;
                        w.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 4000).Value = (computer.Title ?? "");
                    }

                    w.Connection = c;
                    w.ExecuteNonQuery();
                    // The same command and still-open connection are reused, so @@Identity is read
                    // in the session that ran the INSERT and returns the last identity value
                    // generated in that session. The old parameters stay attached but are not
                    // named by the new text.
                    q = "Select @@Identity";
                    w.CommandText = q;
                    // If the scalar cannot be converted, Convert throws, the assignment never
                    // completes, and tt stays 0 while catch fills errorT.
                    tt = Convert.ToInt32(w.ExecuteScalar());
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("insertStatsMDBSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Changes only Title and lastModified of the statsMDB row whose compteur equals
        /// computer.counter. mdbId, mdbName and mdbRecordId in the row are left as they were.
        /// Returns true whenever the UPDATE executed, whether or not a row matched.
        /// </summary>
        public bool updateStatsMDBSQL(QuaviZo.sources.statsMDB computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;

            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "UPDATE statsMDB SET [Title]=@Title,[lastModified]=@lastModified WHERE (([compteur])=@counter);";
                    // Every update restamps lastModified with the current local time, even when
                    // Title is unchanged.
                    DateTime dt = DateTime.Now;

                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Parameters.Add("@counter", System.Data.SqlDbType.NVarChar, 255).Value = computer.counter;
                    w.Parameters.Add("@lastModified", System.Data.SqlDbType.DateTime).Value = dt;

                    // Same rule as the insert: null or "" clears Title to '' instead of keeping
                    // the old value.
                    if (computer.Title == null || computer.Title=="")
                    {
                        w.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    } else
                    {
                        int l = computer.Title.Length;
                        l = l + 1;
                        w.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 4000).Value = (computer.Title ?? "");
                    }
                    w.Connection = c;
                    w.ExecuteNonQuery();
                    w.Dispose();
                    // The affected-row count is discarded, so true means the statement ran, not
                    // that a row changed.
                    tt = true;                    
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("updateStatsMDBSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }
            return tt;
        }


        /// <summary>
        /// Deletes the statsMDB row whose compteur equals id and returns true when the DELETE ran.
        /// Unlike getStatsMDBSQL, id 0 is not a wildcard here: it only matches a row whose compteur
        /// is 0. statsMDBSub rows pointing at the deleted row are not touched; deleteStatsMDBSubSQL
        /// removes them by the same id. Failures are reported only through errorT, without a debug
        /// log entry.
        /// </summary>
        public bool deleteStatsMDBSQL(Int32 id, ref String errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;
            if (ok != 1)
            {
                return tt;
            }

            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "DELETE FROM statsMDB WHERE ((statsMDB.compteur)=@id);";
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    w.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                    w.ExecuteNonQuery();
                    w.Dispose();
                    tt = true;
                }
            }
            catch (Exception ex)
            {
                // Only errorT records the failure; nothing is passed to AjouteDebugSQL in this
                // method.
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Returns statsMDBSub rows: all of them when statsMDBId is 0, otherwise the children of
        /// the one statsMDB row with that compteur. Returns an empty list when ok is not 1, and the
        /// rows read so far plus errorT and a log entry on failure.
        /// </summary>
        public List<QuaviZo.sources.statsMDBSub> getStatsMDBSubSQL(Int32 statsMDBId, ref String errorT)
        {
            List<QuaviZo.sources.statsMDBSub> tt = new List<QuaviZo.sources.statsMDBSub>();

            System.Data.SqlClient.SqlConnection c = null;
            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "";
                    // As in getStatsMDBSQL, 0 means "no filter", and the parameter is bound only
                    // when the filtered text is used.
                    if (statsMDBId == 0)
                    {
                        q = "SELECT * FROM statsMDBSub;";
                    }
                    else
                    {
                        q = "SELECT * FROM statsMDBSub WHERE statsMDBSub.statsMDBId=@statsMDBId;";
                    }
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    if (statsMDBId != 0)
                    {
                        w.Parameters.Add("@statsMDBId", System.Data.SqlDbType.Int).Value = statsMDBId;
                    }
                    // Fields are read by column position: 0 compteur into counter, 1 statsMDBId, 2
                    // idComputer, 3 startD, 4 version. This relies on the table keeping that
                    // column order.
                    System.Data.SqlClient.SqlDataReader r = w.ExecuteReader();
                    while (r.Read())
                    {
                        QuaviZo.sources.statsMDBSub e = new QuaviZo.sources.statsMDBSub();
                        // NULL columns are skipped, leaving the new object's defaults in place.
                        if (!r.IsDBNull(0))
                        {
                            e.counter = r.GetInt32(0);
                        }
                        if (!r.IsDBNull(1))
                        {
                            e.statsMDBId = r.GetInt32(1);
                        }
                        if (!r.IsDBNull(2))
                        {
                            e.idComputer = r.GetInt32(2);
                        }

                        if (!r.IsDBNull(3))
                        {
                            e.startD = r.GetDateTime(3);
                        }
                        if (!r.IsDBNull(4))
                        {
                            e.version = r.GetInt32(4);
                        }
                        tt.Add(e);
                    }
                    r.Close();
                    r.Dispose();
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("getStatsMDBSubSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Inserts one statsMDBSub row and returns its generated id, or 0 when ok is not 1 or a
        /// step throws. statsMDBId should hold the compteur of an existing statsMDB row for
        /// getStatsMDBSubSQL and deleteStatsMDBSubSQL to find the child by its parent.
        /// </summary>
        public int insertStatsMDBSubSQL(QuaviZo.sources.statsMDBSub computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            int tt = 0;
            if (ok != 1)
            {
                return 0;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "INSERT INTO statsMDBSub([statsMDBId],[idComputer],[startD],[version]) VALUES (@statsMDBId, @idComputer, @startD, @version);";
                    // startD is always the local time of the insert, so computer.startD is
                    // ignored.
                    DateTime dt = DateTime.Now;
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Parameters.Add("@statsMDBId", System.Data.SqlDbType.Int).Value = computer.statsMDBId;
                    w.Parameters.Add("@idComputer", System.Data.SqlDbType.Int).Value = computer.idComputer;
                    w.Parameters.Add("@startD", System.Data.SqlDbType.DateTime).Value = dt;
                    w.Parameters.Add("@version", System.Data.SqlDbType.Int).Value = computer.version;

                    w.Connection = c;
                    w.ExecuteNonQuery();
                    // The id is read back with @@Identity on the same connection, the same way as
                    // insertStatsMDBSQL, so the last identity produced in that session is
                    // returned.
                    q = "Select @@Identity";
                    w.CommandText = q;
                    tt = Convert.ToInt32(w.ExecuteScalar());
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("insertStatsMDBSubSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }
            return tt;
        }

        /// <summary>
        /// Deletes every statsMDBSub row whose statsMDBId equals the argument, so all children of
        /// one statsMDB row go in a single statement. Passing 0 removes only rows with statsMDBId
        /// 0, not the whole table. Returns true when the DELETE ran, even if no rows matched.
        /// </summary>
        public bool deleteStatsMDBSubSQL(Int32 statsMDBId, ref String errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;
            if (ok != 1)
            {
                return tt;
            }

            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "DELETE FROM statsMDBSub WHERE ((statsMDBSub.statsMDBId)=@statsMDBId);";
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    w.Parameters.Add("@statsMDBId", System.Data.SqlDbType.Int).Value = statsMDBId;
                    w.ExecuteNonQuery();
                    w.Dispose();
                    tt = true;
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        #endregion

        #region statsDiffs

        /// <summary>
        /// Returns statsDiffs rows chosen by type. Type 0 filters by mdbId and a day range. Type 1
        /// adds diffId to that filter. Type 3 is type 1 limited to mdbType 0. Type 2 lists each
        /// distinct (diffId, mdbId) pair with mdbType 0 and ignores id, idDiff and both dates.
        /// Returns an empty list when ok is not 1, and the rows read so far plus errorT and a log
        /// entry on failure.
        /// </summary>
        public List<QuaviZo.sources.statsDiffs> getStatsDiffsSQL(Int32 id, Int32 idDiff, Int32 type, DateTime startDate, DateTime endDate, ref String errorT)
        {
            List<QuaviZo.sources.statsDiffs> tt = new List<QuaviZo.sources.statsDiffs>();
            System.Data.SqlClient.SqlConnection c = null;
            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "";
                    switch (type)
                    {
                        case 0:
                            {
                                // CONVERT(date, lastModified) drops the time of day before the
                                // inclusive BETWEEN. If endDate is midnight of a given day, a row
                                // stamped that same day at 18:00 becomes that day's midnight and
                                // still matches.
                                q = "SELECT * FROM statsDiffs WHERE (mdbId=@mdbId AND (CONVERT(date,[lastModified]) BETWEEN @maStartDate AND @maEndDate));";
                                break;
                            }
                        case 1:
                            {
                                q = "SELECT * FROM statsDiffs WHERE (mdbId=@mdbId AND diffId=@diffId AND (CONVERT(date,[lastModified]) BETWEEN @maStartDate AND @maEndDate));";
                                break;
                            }
                        case 2:
                            {
                                // Only the two columns diffId and mdbId come back, deduplicated,
                                // so repeated statistics for the same pair collapse into one item.
                                q = "SELECT DISTINCT diffId,mdbId FROM statsDiffs WHERE mdbType=0;";
                                break;
                            }
                        case 3:
                            {
                                q = "SELECT * FROM statsDiffs WHERE (mdbType=0 AND mdbId=@mdbId AND diffId=@diffId AND (CONVERT(date,[lastModified]) BETWEEN @maStartDate AND @maEndDate));";
                                break;
                            }
                    }
                    // Any type other than 0 to 3 leaves q empty. Executing a command with no text
                    // throws, so the caller gets an empty list and the message in errorT.
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    // Type 2's text has no placeholders, so nothing is bound. The other types
                    // receive all four parameters, including @diffId, which type 0's text does not
                    // reference.
                    if (type != 2)
                    {
                        w.Parameters.Add("@mdbId", System.Data.SqlDbType.Int).Value = id;
                        w.Parameters.Add("@diffId", System.Data.SqlDbType.Int).Value = idDiff;
                        w.Parameters.Add("@maStartDate", System.Data.SqlDbType.DateTime).Value = startDate;
                        w.Parameters.Add("@maEndDate", System.Data.SqlDbType.DateTime).Value = endDate;
                    }
                    System.Data.SqlClient.SqlDataReader r = w.ExecuteReader();
                    while (r.Read())
                    {
                        QuaviZo.sources.statsDiffs e = new QuaviZo.sources.statsDiffs();
                        // For type 2, the reader has only diffId at position 0 and mdbId at
                        // position 1, and counter, mdbType and lastModified keep their defaults.
                        // The other types read SELECT * by position: 0 compteur into counter, 1
                        // diffId, 2 mdbId, 3 mdbType, 4 lastModified.
                        if (type == 2)
                        {
                            if (!r.IsDBNull(0))
                            {
                                e.diffId = r.GetInt32(0);
                            }
                            if (!r.IsDBNull(1))
                            {
                                e.mdbId = r.GetInt32(1);
                            }
                        }
                        else
                        {
                            if (!r.IsDBNull(0))
                            {
                                e.counter = r.GetInt32(0);
                            }
                            if (!r.IsDBNull(1))
                            {
                                e.diffId = r.GetInt32(1);
                            }
                            if (!r.IsDBNull(2))
                            {
                                e.mdbId = r.GetInt32(2);
                            }
                            if (!r.IsDBNull(3))
                            {
                                e.mdbType = r.GetInt32(3);
                            }
                            if (!r.IsDBNull(4))
                            {
                                e.lastModified = r.GetDateTime(4);
                            }
                        }
                        tt.Add(e);
                    }
                    r.Close();
                    r.Dispose();
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("getStatsDiffsSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Inserts one statsDiffs row with the caller's own timestamp dt, unlike the statsMDB
        /// inserts, which stamp the current time. Returns the generated id, or 0 when ok is not 1,
        /// when a step throws, or when the id query yields no value.
        /// </summary>
        public int insertStatsDiffsSQL(Int32 diffId, Int32 mdbId, Int32 mdbType,DateTime dt, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            int tt = 0;
            if (ok != 1)
            {
                return 0;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    // compteur is left out of the column list, so the database supplies the key
                    // that is read back below.
                    String q = "INSERT INTO statsDiffs([diffId],[mdbId],[mdbType],[lastModified]) VALUES (@diffId, @mdbId, @mdbType, @lastModified)";

                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Parameters.Add("@diffId", System.Data.SqlDbType.Int).Value = diffId;
                    w.Parameters.Add("@mdbId", System.Data.SqlDbType.Int).Value = mdbId;
                    w.Parameters.Add("@mdbType", System.Data.SqlDbType.Int).Value = mdbType;
                    w.Parameters.Add("@lastModified", System.Data.SqlDbType.DateTime).Value = dt;


                    w.Connection = c;
                    w.ExecuteNonQuery();
                    // The id is read with SCOPE_IDENTITY cast to INT, through the same command on
                    // the same open connection.
                    q = "SELECT CAST(SCOPE_IDENTITY() AS INT)";
                    w.CommandText = q;
                    object tmp = w.ExecuteScalar();

                    // A null or DBNull scalar maps to 0 instead of throwing. A 0 result with
                    // errorT unchanged therefore means the insert ran but no id came back, while a
                    // 0 result with errorT set means an exception.
                    tt = (tmp != null && tmp != System.DBNull.Value) ? Convert.ToInt32(tmp) : 0;
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("insertStatsDiffsSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }
        /// <summary>
        /// Removes every statsDiffs row with mdbType 0, the same subset that types 2 and 3 of
        /// getStatsDiffsSQL read. Rows of any other mdbType are kept. Returns true when the DELETE
        /// ran, with failures reported only through errorT.
        /// </summary>
        public bool deleteStatsDiffsSQL(ref String errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;
            if (ok != 1)
            {
                return tt;
            }

            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "DELETE FROM statsDiffs WHERE mdbType=0;";
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    w.ExecuteNonQuery();
                    w.Dispose();
                    tt = true;
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        /// <summary>
        /// Purges statsDiffs rows of every mdbType whose lastModified is older than 94 days before
        /// the current local time. Returns true when the DELETE ran, with failures reported only
        /// through errorT.
        /// </summary>
        public bool menageStatsDiffsSQL(ref String errorT)
        {
            System.Data.SqlClient.SqlConnection c = null;
            bool tt = false;
            if (ok != 1)
            {
                return tt;
            }

            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "DELETE FROM statsDiffs WHERE lastModified < @maDate;";
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    DateTime dt = DateTime.Now;
                    // The cutoff keeps the current time of day. For example, at 10:00 a row
                    // stamped 95 days ago is deleted and one stamped 93 days ago stays. A row
                    // stamped 94 days ago at 09:00 is deleted, while one stamped 94 days ago at
                    // 11:00 stays.
                    dt=dt.AddDays(-94);
                    w.Parameters.Add("@maDate", System.Data.SqlDbType.DateTime).Value = dt;                    
                    w.ExecuteNonQuery();
                    w.Dispose();
                    tt = true;
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }

        #endregion

        #region mapbox
        /// <summary>
        /// Returns MapBox rows: all of them when param is exactly "", otherwise only those whose
        /// param1 equals param. Columns are read by position: 0 compteur into counter, 1 type, 2 to
        /// 5 into param1 to param4, 6 asked, 7 last, with NULL columns left at their defaults.
        /// Returns an empty list when ok is not 1, and the rows read so far plus errorT and a log
        /// entry on failure.
        /// </summary>
        public List<QuaviZo.sources.mapBoxItem> getMapboxItemSQL(String param, ref String errorT)
        {
            List<QuaviZo.sources.mapBoxItem> tt = new List<QuaviZo.sources.mapBoxItem>();

            System.Data.SqlClient.SqlConnection c = null;
            if (ok != 1)
            {
                return tt;
            }
            try
            {
                c = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (c != null)
                {
                    c.Open();
                    String q = "";
                    // Only the exact empty string selects the whole table. Any other value, even
                    // whitespace, takes the filtered branch.
                    if (param=="")
                    {
                        q = "SELECT * FROM MapBox;";
                    }
                    else
                    {
                        q = "SELECT * FROM MapBox WHERE MapBox.param1=@myParam;";
                    }
                    System.Data.SqlClient.SqlCommand w = new System.Data.SqlClient.SqlCommand(q);
                    w.Connection = c;
                    if (param != "")
                    {
                        // The filter value is bound at size 4000 and compared against param1 for
                        // equality, so partial matches are not returned.
                        w.Parameters.Add("@myParam", System.Data.SqlDbType.NVarChar, 4000).Value = param;
                    }
                                           
                    System.Data.SqlClient.SqlDataReader r = w.ExecuteReader();
                    while (r.Read())
                    {
                        QuaviZo.sources.mapBoxItem e = new QuaviZo.sources.mapBoxItem();
                        if (!r.IsDBNull(0))
                        {
                            e.counter = r.GetInt32(0);
                        }
                        if (!r.IsDBNull(1))
                        {
                            e.type = r.GetInt32(1);
                        }
                        if (!r.IsDBNull(2))
                        {
                            e.param1 = r.GetString(2);
                        }
                        if (!r.IsDBNull(3))
                        {
                            e.param2 = r.GetString(3);
                        }
                        if (!r.IsDBNull(4))
                        {
                            e.param3 = r.GetString(4);
                        }
                        if (!r.IsDBNull(5))
                        {
                            e.param4 = r.GetString(5);
                        }
                        if (!r.IsDBNull(6))
                        {
                            e.asked = r.GetDateTime(6);
                        }
                        if (!r.IsDBNull(7))
                        {
                            e.last = r.GetDateTime(7);
                        }
                        tt.Add(e);
                    }
                    r.Close();
                    r.Dispose();
                    w.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the method name and also returned in errorT, matching
                // the other read methods.
                AjouteDebugSQL("getMapboxItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {
                if (c != null)
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                    }
                    c.Dispose();
                }
            }

            return tt;
        }


        #endregion

    }
}
