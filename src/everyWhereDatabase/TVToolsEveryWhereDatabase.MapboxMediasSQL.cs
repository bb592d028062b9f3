/*
 * Reads and writes rows of three SQL Server tables, MapBox, MapBoxMT and MediasI, for the partial
 * class TVToolsEveryWhereDatabase, with one public method per operation. Every method first checks
 * the shared field ok and does nothing unless it equals 1. Otherwise it opens a new SqlConnection
 * from the shared myConnectionString, runs one parameterised command and closes the connection in
 * a finally block. Exceptions are caught: the message goes into the caller's ref errorT string,
 * and most methods also pass it to AjouteDebugSQL. Inserts return the new identity value or 0,
 * updates and deletes return a bool, and reads return a list that may be empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;




using QuaviZo.sources;




namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {


        /// <summary>
        /// Inserts one MapBox row from the item's type, param1 and param2, stamps both dates with
        /// the current time and returns the identity of the new row. It returns 0 when ok is not 1
        /// or when any step throws; in the throwing case errorT holds the exception message.
        /// </summary>
        public int insertMapboxItemSQL(QuaviZo.sources.mapBoxItem computer, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            int retour = 0;
            // Gate shared by every method here: unless ok is exactly 1, nothing touches the
            // database and the method returns its default result (0 here). errorT is left
            // unchanged.
            if (ok != 1)
            {

                return 0;
            }

            try
            {


                // Each call opens and disposes its own connection, so no connection state is
                // shared between calls. Any connection pooling is up to SqlClient and the
                // connection string.
                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    // Only five columns are listed. param3, param4 and the other columns of the
                    // new row get whatever the table gives unlisted columns.
                    string myQueryt = "INSERT INTO MapBox([type],[param1],[param2],[asked],[last]) VALUES (@type, @param1, @param2, @asked, @lastDate);";

                    // One DateTime.Now value feeds both @asked and @lastDate, so a newly inserted
                    // row has asked equal to last.
                    DateTime today = DateTime.Now;
                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    // SqlClient binds parameters by name, so the order of these Add calls does not
                    // need to match the order of the placeholders in the query text.
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = computer.type;

                    myCommand.Parameters.Add("@asked", SqlDbType.DateTime).Value = today;
                    myCommand.Parameters.Add("@lastDate", SqlDbType.DateTime).Value = today;

                   
                    // Null and empty are treated alike and stored as an empty string rather than
                    // DBNull. For example, a null param1 is read back later as "", not as a
                    // missing value.
                    if (computer.param1 == null || computer.param1 == "")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        // Non-empty text is sent as NVarChar with a declared size of 4000, while
                        // the empty case declares 255. The declared size does not change the
                        // stored value for empty strings.
                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    // Same null-or-empty rule as param1: both cases store "".
                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }

                   
                    // The connection is attached only after all parameters are added. It must be
                    // set before ExecuteNonQuery, or the command has nothing to run on.
                    myCommand.Connection = myConnectiono;

                    myCommand.ExecuteNonQuery();

                    //gets the id
                    myQueryt = "Select @@Identity";
                    // The same command object and the still-open connection are reused, so Select
                    // @@Identity runs in the session that just did the INSERT and sees its
                    // identity value.
                    myCommand.CommandText = myQueryt;
                    // @@Identity comes back as a numeric value, and Convert.ToInt32 turns it into
                    // the int result. For example, a new row numbered 57 makes the method return
                    // 57.
                    retour = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {


                // On any exception retour keeps its initial 0, so a caller tells failure apart
                // from success by the 0 result together with errorT.
                AjouteDebugSQL("insertMapboxItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                // Runs on success, on a caught exception and after an early exit from the try.
                // Close is called only when Open succeeded, and Dispose is called in every case
                // where the connection object exists.
                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }





        /// <summary>
        /// Overwrites an existing MapBox row, selected by its compteur column, with all four text
        /// params and the type. It returns true once the UPDATE has run without throwing, and false
        /// when ok is not 1 or an exception occurs.
        /// </summary>
        public bool updateMapboxItemSQL(QuaviZo.sources.mapBoxItem computer, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            bool retour = false;
            if (ok != 1)
            {

                return retour;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    // The WHERE clause matches on compteur alone, so exactly the row whose
                    // compteur equals the item's counter is rewritten, if such a row exists.
                    string myQueryt = "UPDATE MapBox SET  [type]=@type,[param1]=@param1,[param2]=@param2,[param3]=@param3,[param4]=@param4,[asked]=@asked,[last]=@lastDate WHERE (([compteur])=@compteur);";


                    DateTime today = DateTime.Now;
                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = computer.type;
                    // counter is sent as an NVarChar(255) parameter, the same way the delete
                    // methods send their id as text.
                    myCommand.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = computer.counter;
                    // Unlike the insert, asked is taken from the item, so it keeps the value the
                    // caller read. Only last is refreshed to the current time.
                    myCommand.Parameters.Add("@asked", SqlDbType.DateTime).Value = computer.asked;
                    myCommand.Parameters.Add("@lastDate", SqlDbType.DateTime).Value = today;

                
                    // Every text column is rewritten, so a null or empty param on the item clears
                    // that column to "".
                    if (computer.param1 == null || computer.param1 == "")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }



                    // param3 and param4 are written by this update even though insertMapboxItemSQL
                    // never sets them.
                    if (computer.param3 == null || computer.param3 == "")
                    {

                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param3.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;
                    }



                    if (computer.param4 == null || computer.param4 == "")
                    {

                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param4.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;
                    }



                    myCommand.Connection = myConnectiono;

                    // The affected-row count from ExecuteNonQuery is not checked. An item whose
                    // counter matches no row, for example counter 999 in a table without it, still
                    // yields true.
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                    retour = true;
                }

            }
            catch (Exception ex)
            {

                // The exception text is logged with the method name prefixed and also handed back
                // through errorT; retour stays false.
                AjouteDebugSQL("updateMapboxItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }



        /// <summary>
        /// Deletes the MapBox row whose compteur equals id. It returns true once the DELETE has run
        /// without throwing, whether or not a row matched.
        /// </summary>
        public bool deleteMapboxItemSQL(int id, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            bool retour = false;
            if (ok != 1)
            {

                return retour;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    string myQueryt = "DELETE FROM MapBox WHERE ((MapBox.compteur)=@compteur);";



                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Connection = myConnectiono;
                    // The int id is sent as text: id 42 becomes the NVarChar value "42" compared
                    // against compteur.
                    myCommand.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = id.ToString();

                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                    // As with the updates, zero deleted rows still counts as success.
                    retour = true;
                }

            }
            catch (Exception ex)
            {

                // Only errorT records the failure here; this method does not call AjouteDebugSQL.
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }






        /// <summary>
        /// Reads MapBoxMT rows into mapBoxMTItem objects, either all of them or only those whose
        /// param1 equals param. An empty list comes back when ok is not 1, when no row matches, or
        /// when the query fails before the first row.
        /// </summary>
        public List<mapBoxMTItem> getMapBoxMTItemSQL(string param, ref string errorT)
        {

            List<mapBoxMTItem> liste = new List<mapBoxMTItem>();

            SqlConnection myConnectiono = null;
            if (ok != 1)
            {

                return liste;
            }
            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    string myQueryt = "";

                    // The empty string is the "no filter" value. For example, param "" selects
                    // every row, and param "abc" selects only rows whose param1 is exactly "abc".
                    if (param == "")
                    {
                        myQueryt = "SELECT * FROM MapBoxMT;";
                    }
                    else
                    {
                        myQueryt = "SELECT * FROM MapBoxMT WHERE MapBoxMT.param1=@myParam;";
                    }
                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Connection = myConnectiono;

                    // The parameter is added under the same condition that put @myParam into the
                    // query, so the query text and the parameter list always agree.
                    if (param != "")
                    {
                        myCommand.Parameters.Add("@myParam", SqlDbType.NVarChar, 4000).Value = param;
                    }

                    SqlDataReader reader = myCommand.ExecuteReader();

                    while (reader.Read())
                    {
                        mapBoxMTItem ligne = new mapBoxMTItem();



                        // Columns are read by position from SELECT *, so the mapping depends on
                        // the table's physical column order: 0 counter, 1 type, 2 to 5 param1 to
                        // param4, 6 asked, 7 last, 8 authorized, 9 refreshEvery, 10
                        // maxCallsPerDay, 11 to 14 iparam1 to iparam4. A NULL column leaves that
                        // property at the value a new mapBoxMTItem starts with.
                        if (!reader.IsDBNull(0))
                        {
                            ligne.counter = reader.GetInt32(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            ligne.type = reader.GetInt32(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            ligne.param1 = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            ligne.param2 = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            ligne.param3 = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            ligne.param4 = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            ligne.asked = reader.GetDateTime(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            ligne.last = reader.GetDateTime(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            // The integer columns are read with GetInt32, so each must be an int
                            // column; another SQL type makes GetInt32 throw, which ends the loop
                            // through the catch block.
                            ligne.authorized = reader.GetInt32(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            ligne.refreshEvery = reader.GetInt32(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            ligne.maxCallsPerDay = reader.GetInt32(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            ligne.iparam1 = reader.GetInt32(11);
                        }                        
                        if (!reader.IsDBNull(12))
                        {
                            ligne.iparam2 = reader.GetInt32(12);
                        }
                        if (!reader.IsDBNull(13))
                        {
                            ligne.iparam3 = reader.GetInt32(13);
                        }
                        if (!reader.IsDBNull(14))
                        {
                            ligne.iparam4 = reader.GetInt32(14);
                        }

                        // Rows are added in the order the reader returns them; the query has no
                        // ORDER BY.
                        liste.Add(ligne);
                    }

                    // The reader is closed before the command is disposed, and both happen before
                    // the finally block closes the connection.
                    reader.Close();

                    reader.Dispose();

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {

                // If an exception stops the loop part way, rows already added stay in liste and
                // are still returned, alongside the message in errorT.
                AjouteDebugSQL("getMapBoxMTItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return liste;


        }





        /// <summary>
        /// Inserts a MapBoxMT row from every field of the item except counter, sets asked and last
        /// to the current time, and returns the new identity, or 0 on the ok gate or on an
        /// exception.
        /// </summary>
        public int insertMapBoxMTItemSQL(QuaviZo.sources.mapBoxMTItem computer, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            int retour = 0;
            if (ok != 1)
            {

                return 0;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    // The column list and the VALUES list are built separately and are matched by
                    // position: 14 columns and 14 placeholders in the same order. Adding or moving
                    // a column means editing both lists the same way.
                    string myQueryt = "INSERT INTO MapBoxMT([type],[param1],[param2],[param3],[param4],[asked],[last],[authorized],[refreshEvery],[maxCallsPerDay],[iparam1],[iparam2],[iparam3],[iparam4]";
                    myQueryt += ") VALUES (";
                    myQueryt += "@type,";
                    myQueryt += "@param1,";
                    myQueryt += "@param2,";
                    myQueryt += "@param3,";
                    myQueryt += "@param4,";
                    myQueryt += "@asked,";
                    myQueryt += "@lastDate,";
                    myQueryt += "@authorized,";
                    myQueryt += "@refreshEvery,";
                    myQueryt += "@maxCallsPerDay,";
                    myQueryt += "@iparam1,";
                    myQueryt += "@iparam2,";
                    myQueryt += "@iparam3,";
                    myQueryt += "@iparam4";
                    myQueryt += ");";

                    DateTime today = DateTime.Now;
                    SqlCommand myCommand = new SqlCommand(myQueryt);


                    // A single DateTime.Now value is used for both dates, so asked equals last on
                    // a new row.
                    myCommand.Parameters.Add("@asked", SqlDbType.DateTime).Value = today;
                    myCommand.Parameters.Add("@lastDate", SqlDbType.DateTime).Value = today;

                    // The integer fields are sent as they are, including 0, so a
                    // default-constructed item stores 0 in each of these columns rather than NULL.
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = computer.type;
                    myCommand.Parameters.Add("@authorized", SqlDbType.Int).Value = computer.authorized;
                    myCommand.Parameters.Add("@refreshEvery", SqlDbType.Int).Value = computer.refreshEvery;
                    myCommand.Parameters.Add("@maxCallsPerDay", SqlDbType.Int).Value = computer.maxCallsPerDay;
                    myCommand.Parameters.Add("@iparam1", SqlDbType.Int).Value = computer.iparam1;
                    myCommand.Parameters.Add("@iparam2", SqlDbType.Int).Value = computer.iparam2;
                    myCommand.Parameters.Add("@iparam3", SqlDbType.Int).Value = computer.iparam3;
                    myCommand.Parameters.Add("@iparam4", SqlDbType.Int).Value = computer.iparam4;




                    // The null-or-empty rule stores "" for a missing param1; the same rule is
                    // applied to param2, param3 and param4 below.
                    if (computer.param1 == null || computer.param1 == "")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }



                    if (computer.param3 == null || computer.param3 == "")
                    {

                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param3.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;
                    }



                    if (computer.param4 == null || computer.param4 == "")
                    {

                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param4.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;
                    }






                    // The connection is attached last, just before execution, after all 16
                    // parameters are in place.
                    myCommand.Connection = myConnectiono;

                    myCommand.ExecuteNonQuery();

                    //gets the id
                    myQueryt = "Select @@Identity";
                    myCommand.CommandText = myQueryt;
                    // The follow-up query reuses the same command and open connection, so the
                    // identity is the one produced by this session's INSERT and is converted to
                    // int for the return value.
                    retour = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {


                // The failure is logged under this method's name, errorT gets the message and the
                // return value stays 0.
                AjouteDebugSQL("insertMapBoxMTItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }


        /// <summary>
        /// Rewrites every MapBoxMT column except compteur for the row whose compteur equals the
        /// item's counter. It returns true once the UPDATE runs without throwing.
        /// </summary>
        public bool updateMapBoxMTItemSQL(QuaviZo.sources.mapBoxMTItem computer, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            bool retour = false;
            if (ok != 1)
            {

                return retour;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    // The SET list is assembled in three pieces before the WHERE clause. Each
                    // placeholder it names needs a matching parameter added below, or the server
                    // rejects the command.
                    string myQueryt = "UPDATE MapBoxMT SET  [type]=@type,[param1]=@param1,[param2]=@param2,[param3]=@param3,[param4]=@param4,[asked]=@asked,[last]=@lastDate";
                    myQueryt += ",[authorized]=@authorized,[refreshEvery]=@refreshEvery,[maxCallsPerDay]=@maxCallsPerDay";
                    myQueryt += ",[iparam1]=@iparam1,[iparam2]=@iparam2,[iparam3]=@iparam3,[iparam4]=@iparam4";

                    myQueryt += " WHERE (([compteur])=@compteur);";


                    DateTime today = DateTime.Now;
                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = computer.type;
                    myCommand.Parameters.Add("@authorized", SqlDbType.Int).Value = computer.authorized;
                    myCommand.Parameters.Add("@refreshEvery", SqlDbType.Int).Value = computer.refreshEvery;
                    myCommand.Parameters.Add("@maxCallsPerDay", SqlDbType.Int).Value = computer.maxCallsPerDay;
                    myCommand.Parameters.Add("@iparam1", SqlDbType.Int).Value = computer.iparam1;
                    myCommand.Parameters.Add("@iparam2", SqlDbType.Int).Value = computer.iparam2;
                    myCommand.Parameters.Add("@iparam3", SqlDbType.Int).Value = computer.iparam3;
                    myCommand.Parameters.Add("@iparam4", SqlDbType.Int).Value = computer.iparam4;

                    // counter is bound as NVarChar(255), matching how the MapBox update and both
                    // delete methods send the row key.
                    myCommand.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = computer.counter;
                    // asked is carried over from the item, while last is set to now, so repeated
                    // updates advance only last.
                    myCommand.Parameters.Add("@asked", SqlDbType.DateTime).Value = computer.asked;
                    myCommand.Parameters.Add("@lastDate", SqlDbType.DateTime).Value = today;


                    // A null or empty param1 clears the stored text to ""; param2 to param4 follow
                    // below with the same rule.
                    if (computer.param1 == null || computer.param1 == "")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }



                    if (computer.param3 == null || computer.param3 == "")
                    {

                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param3.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;
                    }



                    if (computer.param4 == null || computer.param4 == "")
                    {

                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param4.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;
                    }



                    myCommand.Connection = myConnectiono;

                    // The number of rows changed is ignored, so an unknown counter still leads to
                    // true.
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                    retour = true;
                }

            }
            catch (Exception ex)
            {

                // Logged with this method's name; errorT receives the same message and retour
                // stays false.
                AjouteDebugSQL("updateMapBoxMTItemSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }



        /// <summary>
        /// Deletes the MapBoxMT row whose compteur equals id, sending id as text. For example, 7 is
        /// sent as "7". It returns true after the command runs, even if nothing was deleted.
        /// </summary>
        public bool deleteMapBoxMTItemSQL(int id, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            bool retour = false;
            if (ok != 1)
            {

                return retour;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    string myQueryt = "DELETE FROM MapBoxMT WHERE ((MapBoxMT.compteur)=@compteur);";



                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Connection = myConnectiono;
                    myCommand.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = id.ToString();

                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                    retour = true;
                }

            }
            catch (Exception ex)
            {

                // Failures are reported only through errorT and the false return, with no
                // AjouteDebugSQL call.
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }



        /// <summary>
        /// Returns every MediasI row, sorted by Title, as TVToolsResponseMediasIEVW objects. The
        /// status argument is not used by the query, so all rows are returned whatever its value.
        /// </summary>
        public List<TVToolsResponseMediasIEVW> getMediasIListSQL(int status, ref string errorT)
        { 

            List<TVToolsResponseMediasIEVW> liste = new List<TVToolsResponseMediasIEVW>();

            SqlConnection myConnectiono = null;
            if (ok != 1)
            {

                return liste;
            }
            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    string myQueryt = "";

                 
                        // No WHERE clause: the whole table is read and sorted by Title on the
                        // server.
                        myQueryt = "SELECT * FROM MediasI ORDER BY MediasI.Title;";
                    
                 
                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Connection = myConnectiono;

                   

                    SqlDataReader reader = myCommand.ExecuteReader();

                    while (reader.Read())
                    {
                        TVToolsResponseMediasIEVW ligne = new TVToolsResponseMediasIEVW();



                        // Positional mapping from SELECT *: 0 compteur, 1 idTVT, 2 Title, 3
                        // filename, 4 startD, 5 endD, 6 maxCount, 7 to 10 param1 to param4. NULL
                        // columns leave the property at its initial value.
                        if (!reader.IsDBNull(0))
                        {
                            ligne.compteur = reader.GetInt32(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            ligne.idTVT = reader.GetInt32(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            ligne.Title = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            ligne.filename = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            // startD and endD are read only when not NULL, so a row without dates
                            // keeps whatever the new object starts with for those fields.
                            ligne.startD = reader.GetDateTime(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            ligne.endD = reader.GetDateTime(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            ligne.maxCount = reader.GetInt32(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            ligne.param1 = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            ligne.param2 = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            ligne.param3 = reader.GetString(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            ligne.param4 = reader.GetString(10);
                        }

                        // The list keeps the Title order produced by the ORDER BY.
                        liste.Add(ligne);
                    }

                    reader.Close();

                    reader.Dispose();

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {

                // If reading fails, rows collected so far are returned along with the message in
                // errorT.
                AjouteDebugSQL("getMediasIListSQL error=" + ex.Message);
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return liste;


        }





        /// <summary>
        /// Inserts a MediasI row and returns its identity, or 0 on the ok gate or any exception.
        /// startD and endD are included only when they are not null, so a missing date is left to
        /// the table for that column.
        /// </summary>
        public int insertMediasISQL(TVToolsResponseMediasIEVW computer, ref string errorT)
        {

            SqlConnection myConnectiono = null;

            int retour = 0;
            if (ok != 1)
            {

                return 0;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();
                    // The eight columns that are always written come first; the optional date
                    // columns are appended after them.
                    string myQueryt = "INSERT INTO MediasI([idTVT],[Title],[filename],[maxCount],[param1],[param2],[param3],[param4]";

                    // Each optional column is appended here and its placeholder further down,
                    // under the same null test and in the same order. With both dates set, the
                    // statement ends ...,[param4],[startD],[endD]) VALUES
                    // (...,@param4,@maDate,@maDate1). With only endD set, it ends [param4],[endD])
                    // VALUES (...,@param4,@maDate1).
                    if (computer.startD != null)
                    {
                        myQueryt += ",[startD]";
                    }

                    if (computer.endD != null)
                    {
                        myQueryt += ",[endD]";
                    }

                    // From here the VALUES list repeats the column order above: idTVT, Title,
                    // filename, maxCount, param1 to param4.
                    myQueryt += ") VALUES (";
                    myQueryt += "@idTVT,";                  
                    myQueryt += "@Title,";
                    myQueryt += "@filename,";

                    myQueryt += "@maxCount,";

                    myQueryt += "@param1,";
                    myQueryt += "@param2,";
                    myQueryt += "@param3,";
                    myQueryt += "@param4";


                    // These checks must mirror the ones in the column list; otherwise the column
                    // and value counts differ and the INSERT fails.
                    if (computer.startD != null)
                    {

                        myQueryt += ",@maDate";

                    }
                    if (computer.endD != null)
                    {

                        myQueryt += ",@maDate1";

                    }
                    myQueryt += ");";

                    SqlCommand myCommand = new SqlCommand(myQueryt);


                    
                    myCommand.Parameters.Add("@idTVT", SqlDbType.Int).Value = computer.idTVT;
                   

                    myCommand.Parameters.Add("@maxCount", SqlDbType.Int).Value = computer.maxCount;

                    // Date parameters are added only when their placeholders are in the query,
                    // again under the same null tests.
                    if (computer.startD != null)
                    {

                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = computer.startD;

                    }
                    if (computer.endD != null)
                    {

                        myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = computer.endD;

                    }


                    // Title follows the same null-or-empty rule as the params: a missing title is
                    // stored as "".
                    if (computer.Title == null || computer.Title == "")
                    {

                        myCommand.Parameters.Add("@Title", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                   

                        myCommand.Parameters.Add("@Title", SqlDbType.NVarChar, 4000).Value = computer.Title==null? "" : computer.Title ;
                    }


                    // filename gets the same treatment: null or empty becomes "", anything else is
                    // sent as NVarChar(4000).
                    if (computer.filename == null || computer.filename == "")
                    {

                        myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.filename.Length;
                        testLen = testLen + 1;

                        myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 4000).Value = computer.filename;
                    }

                   

                    // param1 to param4 below each store "" when null or empty.
                    if (computer.param1 == null || computer.param1=="")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }



                    if (computer.param3 == null || computer.param3=="")
                    {

                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param3.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;
                    }



                    if (computer.param4 == null || computer.param4=="")
                    {

                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param4.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;
                    }





                    // The connection is attached only after every parameter, including the
                    // optional dates, has been added.
                    myCommand.Connection = myConnectiono;

                    myCommand.ExecuteNonQuery();

                    //gets the id
                    myQueryt = "Select @@Identity";
                    myCommand.CommandText = myQueryt;
                    // Same-session identity lookup on the reused command and open connection,
                    // converted to the int return value.
                    retour = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }

            }
            catch (Exception ex)
            {


                // Only errorT reports the failure here; retour stays 0.
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            return retour;

        }


        /// <summary>
        /// Updates the MediasI row whose compteur equals the item's compteur, and returns true once
        /// the UPDATE runs without throwing. A date that is null on the item is left out of the SET
        /// list, so the stored startD or endD keeps its current value rather than being cleared.
        /// </summary>
        public bool saveMediasISQL(TVToolsResponseMediasIEVW computer, ref string errorT)
        {
            

            SqlConnection myConnectiono = null;

            bool retour = false;
            if (ok != 1)
            {

                return retour;
            }

            try
            {


                myConnectiono = new SqlConnection(myConnectionString);
                if (myConnectiono != null)
                {

                    myConnectiono.Open();


                    // The SET list starts with the always-written columns; the optional dates are
                    // inserted before maxCount and the params.
                    string myQueryt = "UPDATE MediasI SET [idTVT]=@idTVT,[Title]=@Title,[filename]=@filename";
                    // Example: with startD null and endD set, the text becomes
                    // ...[filename]=@filename,[endD]=@maDate1,[maxCount]=..., so startD in the
                    // table stays as it was.
                    if (computer.startD != null)
                    {

                        myQueryt += ",[startD]=@maDate";
                    }
                    if (computer.endD != null)
                    {

                        myQueryt += ",[endD]=@maDate1";
                    }
                    myQueryt += ",[maxCount]=@maxCount,[param1]=@param1,[param2]=@param2,[param3]=@param3,[param4]=@param4";

                    // The row is chosen by compteur only; no other condition limits the update.
                    myQueryt += " WHERE (([compteur])=@compteur);";

                    SqlCommand myCommand = new SqlCommand(myQueryt);

                    myCommand.Parameters.Add("@idTVT", SqlDbType.Int).Value = computer.idTVT;
                    
                    myCommand.Parameters.Add("@maxCount", SqlDbType.Int).Value = computer.maxCount;




                    // compteur is sent as NVarChar(255), like the other row keys in this file.
                    myCommand.Parameters.Add("@compteur", SqlDbType.NVarChar, 255).Value = computer.compteur;

                    // Date parameters are added under the same null tests that put their
                    // placeholders into the SET list, so the two always agree.
                    if (computer.startD != null)
                    {

                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = computer.startD;

                    }
                    if (computer.endD != null)
                    {

                        myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = computer.endD;

                    }

                    // A null or empty Title overwrites the stored title with "", unlike a null
                    // date, which leaves its column untouched.
                    if (computer.Title == null || computer.Title == "")
                    {

                        myCommand.Parameters.Add("@Title", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.Title.Length;
                        testLen = testLen + 1;


             

                        myCommand.Parameters.Add("@Title", SqlDbType.NVarChar, 4000).Value = computer.Title==null? "" : computer.Title ;
                    }


                    // filename follows the same rule: null or empty clears the column to "".
                    if (computer.filename == null || computer.filename=="")
                    {
                        
                        myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.filename.Length;
                        testLen = testLen + 1;

                        myCommand.Parameters.Add("@filename", SqlDbType.NVarChar, 4000).Value = computer.filename;
                    }

                   

                    // param1 to param4 are always written, so an empty param on the item clears
                    // the stored value.
                    if (computer.param1 == null || computer.param1 == "")
                    {

                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {

                        int testLen = computer.param1.Length;
                        testLen = testLen + 1;



                        myCommand.Parameters.Add("@param1", SqlDbType.NVarChar, 4000).Value = computer.param1;
                    }




                    if (computer.param2 == null || computer.param2 == "")
                    {

                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param2.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param2", SqlDbType.NVarChar, 4000).Value = computer.param2;
                    }



                    if (computer.param3 == null || computer.param3 == "")
                    {

                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param3.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param3", SqlDbType.NVarChar, 4000).Value = computer.param3;
                    }



                    if (computer.param4 == null || computer.param4 == "")
                    {

                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 255).Value = "";
                    }
                    else
                    {
                        int testLen = computer.param4.Length;
                        testLen = testLen + 1;




                        myCommand.Parameters.Add("@param4", SqlDbType.NVarChar, 4000).Value = computer.param4;
                    }



                    myCommand.Connection = myConnectiono;

                    // The affected-row count is not checked, so a compteur matching no row still
                    // returns true.
                    myCommand.ExecuteNonQuery();

                    myCommand.Dispose();

                    retour = true;
                }

            }
            catch (Exception ex)
            {


                
                // errorT is the only record of the failure in this method; retour stays false.
                errorT = ex.Message;
            }
            finally
            {

                if (myConnectiono != null)
                {
                    if (myConnectiono.State == ConnectionState.Open)
                    {

                        myConnectiono.Close();

                    }
                    myConnectiono.Dispose();
                }

            }

            // False here means the ok gate, or an exception whose message is now in errorT.
            return retour;

        }



    }
}
