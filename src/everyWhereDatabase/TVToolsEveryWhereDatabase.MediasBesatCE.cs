/*
 * Reads and writes rows of a SQL Server Compact database: it updates a Customers row, lists,
 * inserts and updates MediasI rows, appends and lists BesatLogs rows, and stores and reads
 * per-pair counts in Besat. Every method first checks the shared ok flag, opens its own
 * SqlCeConnection from myConnectionString, runs one or two commands, and closes and disposes that
 * connection in a finally block, so no connection survives between calls. Failures are not thrown:
 * the exception message is copied into the caller's errorT and the method returns its default
 * value, which is false, 0, nothing, null or a possibly partial list depending on the method. SQL
 * text is assembled by string concatenation, and free-text fields are bound through positional ?
 * placeholders whose order must match the Parameters.Add calls. Besat rows keyed by idMEI and
 * idSEI are written by metBesatInfosCE and read back by chercheBesatInfosCE.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using QuaviZo.sources;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Writes one customer object onto the Customers row whose compteur equals
        /// computer.counter, and returns true once the UPDATE has run without an exception. The
        /// number of affected rows is not checked, so a counter that matches no row still returns
        /// true. Title, Country, Language, Tariff, Status, Location, customerGroup, company and
        /// kodiLanguage are written directly into the SQL with single quotes doubled, so O'Neil
        /// becomes O''Neil. The name, address, PIN and display-name fields go through parameters
        /// instead.
        /// </summary>
        public bool saveCustomerCE(TVToolsResponseCustomerEVW computer, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            bool ret = false;
            // The shared ok flag must be exactly 1. Any other value returns false at once and
            // leaves errorT as the caller passed it.
            if (this.ok != 1)
                return ret;
            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    // line
                    String strSql = "UPDATE Customers SET  [Title]='" + computer.Title.ToString().Replace("'", "''") + "'"
                        + ",[FirstName]=?"
                        + ",[LastName]=?"
                        + ",[Address1]=?"
                        + ",[Address2]=?"
                        + ",[Town]=?"
                        + ",[Zip]=?"
                        + ",[State]=?"
                        + ",[Country]='" + computer.Country.ToString().Replace("'", "''") + "'"
                        + ",[Language]='" + computer.Language.ToString().Replace("'", "''") + "'"
                        + ",[Tariff]='" + computer.Tariff.ToString().Replace("'", "''") + "'"
                        + ",[Status]='" + computer.Status.ToString().Replace("'", "''") + "'"
                        + ",[PIN]=?";

                    SqlCeCommand TVToolsCECmd = null;
                    // RightStart and RightEnd are added to the SET list only when present, so a
                    // null leaves the stored column unchanged rather than clearing it. The
                    // minute-only format drops seconds, so 14:05:37 is stored as 14:05.
                    if (computer.RightStart != null)
                    {
                        DateTime dt = (DateTime)computer.RightStart;
                        strSql = strSql + ",[RightStart]='" + dt.ToString("yyyy-MM-dd HH:mm") + "'";
                    }
                    if (computer.RightEnd != null)
                    {
                        DateTime dt = (DateTime)computer.RightEnd;
                        strSql = strSql + ",[RightEnd]='" + dt.ToString("yyyy-MM-dd HH:mm") + "'";
                    }
                    // The remaining quoted codes and the three display-name placeholders follow.
                    // The WHERE clause then selects the row by compteur, compared against counter
                    // written as a quoted string.
                    strSql = strSql 
                        + ",[Location]='" + computer.Location.ToString().Replace("'", "''") + "'"
                        + ",[LocationName]=?"
                        + ",[TariffName]=?"
                        + ",[customerGroup]='" + computer.customerGroup.ToString().Replace("'", "''") + "'"
                        + ",[customerGroupName]=?"
                        + ",[company]='" + computer.company.ToString().Replace("'", "''") + "'"
                        + ",[companyName]=?"
                        + ",[kodiLanguage]='" + computer.kodiLanguage.ToString().Replace("'", "''") + "'";
                    // last
                    strSql = strSql + " WHERE (([compteur])='" + computer.counter.ToString().Replace("'", "''") + "');";

                    // The text now holds twelve ? placeholders in the order FirstName, LastName,
                    // Address1, Address2, Town, Zip, State, PIN, LocationName, TariffName,
                    // customerGroupName, companyName. The Parameters.Add calls below follow
                    // exactly that order. Placeholders are matched by position, so adding or
                    // moving a column in the SQL means moving its Add call to the same position.
                    TVToolsCECmd = new SqlCeCommand(strSql);

                    // A null or empty FirstName is sent as an empty string with size 255, so the
                    // column receives "" and never NULL. Otherwise the size is (length + 1) * 2:
                    // for "Anna", 4 becomes 5 and then 10. Every field below repeats this pattern.
                    if (computer.FirstName == null || computer.FirstName == "")
                        TVToolsCECmd.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.FirstName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.FirstName;
                    }

                    if (computer.LastName == null || computer.LastName == "")
                        TVToolsCECmd.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.LastName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.LastName;
                    }
                    if (computer.Address1 == null || computer.Address1 == "")
                        TVToolsCECmd.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Address1.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Address1;
                    }
                    if (computer.Address2 == null || computer.Address2 == "")
                        TVToolsCECmd.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Address2.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Address2;
                    }
                    if (computer.Town == null || computer.Town == "")
                        TVToolsCECmd.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Town.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Town;
                    }
                    if (computer.Zip == null || computer.Zip == "")
                        TVToolsCECmd.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Zip.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Zip;
                    }
                    if (computer.State == null || computer.State == "")
                        TVToolsCECmd.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.State.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.State;
                    }
                    if (computer.PIN == null || computer.PIN == "")
                        TVToolsCECmd.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.PIN.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.PIN;
                    }
                    if (computer.LocationName == null || computer.LocationName == "")
                        TVToolsCECmd.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.LocationName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.LocationName;
                    }
                    if (computer.TariffName == null || computer.TariffName == "")
                        TVToolsCECmd.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.TariffName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.TariffName;
                    }
                    if (computer.customerGroupName == null || computer.customerGroupName == "")
                        TVToolsCECmd.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.customerGroupName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.customerGroupName;
                    }
                    if (computer.companyName == null || computer.companyName == "")
                        TVToolsCECmd.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.companyName.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.companyName;
                    }

                    // The connection is attached only after every parameter is in place, and the
                    // command cannot execute without it.
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    TVToolsCECmd.ExecuteNonQuery();
                    TVToolsCECmd.Dispose();
                    // ret becomes true only when ExecuteNonQuery returned normally. Any exception
                    // above jumps to the catch with ret still false.
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                // Only the message text is passed back. errorT is written only here, so on success
                // it keeps whatever value the caller passed in.
                errorT = ex.Message;
            }
            finally
            {
                // The connection is closed only if Open succeeded, and it is disposed whenever it
                // was created, including when Open itself threw.
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// Loads every MediasI row, sorted by Title, into a new list. When ok is not 1 the list
        /// comes back empty rather than null. If reading fails partway, the rows already read stay
        /// in the returned list and errorT carries the message, so a non-empty list alone does not
        /// prove success.
        /// </summary>
        public List<TVToolsResponseMediasIEVW> getMediasIListCE(int status, ref String errorT)
        {
            List<TVToolsResponseMediasIEVW> myElements = new List<TVToolsResponseMediasIEVW>();
            SqlCeConnection TVToolsCECnn = null;
            if (this.ok != 1)
                return myElements;
            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();
                    String strSql = "";
                    strSql = "SELECT * FROM MediasI ORDER BY MediasI.Title;";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    SqlCeDataReader TVToolsReader = TVToolsCECmd.ExecuteReader();
                    // Columns are read by position 0 to 10: compteur, idTVT, Title, filename,
                    // startD, endD, maxCount, then param1 to param4. This ties SELECT * to the
                    // table's column order. A NULL column leaves the new object's field at its
                    // default, and columns past position 10 are ignored.
                    while (TVToolsReader.Read() == true)
                    {
                        TVToolsResponseMediasIEVW computer = new TVToolsResponseMediasIEVW();
                        if (TVToolsReader.IsDBNull(0) == false)
                            computer.compteur = TVToolsReader.GetInt32(0);
                        if (TVToolsReader.IsDBNull(1) == false)
                            computer.idTVT = TVToolsReader.GetInt32(1);
                        if (TVToolsReader.IsDBNull(2) == false)
                            computer.Title = TVToolsReader.GetString(2);
                        if (TVToolsReader.IsDBNull(3) == false)
                            computer.filename = TVToolsReader.GetString(3);
                        if (TVToolsReader.IsDBNull(4) == false)
                            computer.startD = TVToolsReader.GetDateTime(4);
                        if (TVToolsReader.IsDBNull(5) == false)
                            computer.endD = TVToolsReader.GetDateTime(5);
                        if (TVToolsReader.IsDBNull(6) == false)
                            computer.maxCount = TVToolsReader.GetInt32(6);
                        if (TVToolsReader.IsDBNull(7) == false)
                            computer.param1 = TVToolsReader.GetString(7);
                        if (TVToolsReader.IsDBNull(8) == false)
                            computer.param2 = TVToolsReader.GetString(8);
                        if (TVToolsReader.IsDBNull(9) == false)
                            computer.param3 = TVToolsReader.GetString(9);
                        if (TVToolsReader.IsDBNull(10) == false)
                            computer.param4 = TVToolsReader.GetString(10);

                        myElements.Add(computer);
                    }

                    // The reader is closed here, before the finally block closes the connection it
                    // uses.
                    TVToolsReader.Close();
                    TVToolsReader.Dispose();

                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally { 
                if (TVToolsCECnn != null)
                {
                    if(TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }

            return myElements;
        }

        public int insertMediasICE(TVToolsResponseMediasIEVW computer, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            int compteur = 0;
            if (this.ok != 1)
                return 0;
            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    // line
                    String strSql = "INSERT INTO MediasI([idTVT],[Title],[filename],[maxCount],[param1],[param2],[param3],[param4]";

                    // startD and endD are named in the column list only when set, and their values
                    // are appended later under the same two checks in the same order, so both
                    // lists stay aligned. A row with only endD ends its columns with [endD] and
                    // its values with that one date.
                    if (computer.startD != null)
                        strSql = strSql + ",[startD]";
                    if (computer.endD != null)
                        strSql = strSql + ",[endD]";
                    // middle
                    strSql = strSql + ") VALUES (";

                    // Values follow the column order. idTVT and maxCount are written as quoted
                    // numbers, and the six ? placeholders take Title, filename and param1 to
                    // param4, matching the Parameters.Add sequence below.
                    strSql = strSql + "'" + computer.idTVT.ToString() + "',";
                    strSql = strSql + "?,";
                    strSql = strSql + "?,";
                    strSql = strSql + "'" + computer.maxCount.ToString() + "',";
                    strSql = strSql + "?,";
                    strSql = strSql + "?,";
                    strSql = strSql + "?,";
                    strSql = strSql + "?";

                    if (computer.startD != null)
                    {
                        DateTime dt = (DateTime)computer.startD;
                        // The insert writes dates to the minute, while saveMediasICE also writes
                        // seconds. So 09:30:45 is stored as 09:30 here but as 09:30:45 by a later
                        // save.
                        strSql = strSql + ",'" + dt.ToString("yyyy-MM-dd HH:mm") + "'";
                    }
                    if (computer.endD != null)
                    {
                        DateTime dt = (DateTime)computer.endD;
                        strSql = strSql + ",'" + dt.ToString("yyyy-MM-dd HH:mm") + "'";
                    }
                    // last
                    strSql = strSql + ");";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);

                    // Same rule as in saveCustomerCE: null or empty becomes "" with size 255,
                    // otherwise the size is (length + 1) * 2, so a 7-character filename gets size
                    // 16.
                    if (computer.Title == null || computer.Title == "")
                        TVToolsCECmd.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Title.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Title;
                    }
                    if (computer.filename == null || computer.filename == "")
                        TVToolsCECmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.filename.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.filename;
                    }
                    if (computer.param1 == null || computer.param1 == "")
                        TVToolsCECmd.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param1.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param1;
                    }
                    if (computer.param2 == null || computer.param2 == "")
                        TVToolsCECmd.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param2.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param2;
                    }
                    if (computer.param3 == null || computer.param3 == "")
                        TVToolsCECmd.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param3.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param3;
                    }
                    if (computer.param4 == null || computer.param4 == "")
                        TVToolsCECmd.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param4.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param4;
                    }

                    TVToolsCECmd.Connection = TVToolsCECnn;
                    TVToolsCECmd.ExecuteNonQuery();
                    
                    // The same command object is reused on the still-open connection, because
                    // @@Identity reports the identity generated on that connection by the INSERT
                    // just run. It must be read before the finally block closes the connection.
                    strSql = "Select @@Identity";
                    TVToolsCECmd.CommandText = strSql;
                    // The scalar result is converted to int and becomes the returned compteur.
                    compteur = Convert.ToInt32(TVToolsCECmd.ExecuteScalar());
                    TVToolsCECmd.Dispose();

                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }

            return compteur;
        }

        /// <summary>
        /// Updates the MediasI row whose compteur equals computer.compteur, and returns true once
        /// the UPDATE runs without an exception, whether or not a row matched. idTVT is written
        /// unquoted and maxCount as a quoted number. Title, filename and param1 to param4 are the
        /// six positional parameters, added below in that order.
        /// </summary>
        public bool saveMediasICE(TVToolsResponseMediasIEVW computer, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            bool ret = false;
            if (this.ok != 1)
                return ret;
            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    // line
                    String strSql = "UPDATE MediasI SET [idTVT]=" + computer.idTVT.ToString() + ",[Title]=?"
                        + ",[filename]=?";

                    SqlCeCommand TVToolsCECmd = null;
                    // A null startD or endD leaves the stored date unchanged. Dates that are
                    // present keep their seconds, for example 09:30:45.
                    if (computer.startD != null)
                    {
                        DateTime dt = (DateTime)computer.startD;
                        strSql = strSql + ",[startD]='" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                    if (computer.endD != null)
                    {
                        DateTime dt = (DateTime)computer.endD;
                        strSql = strSql + ",[endD]='" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                    // maxCount and the four param placeholders come after the optional dates, so
                    // the ? order stays Title, filename, param1, param2, param3, param4 whichever
                    // dates are present.
                    strSql = strSql + ",[maxCount]='" + computer.maxCount.ToString() + "'"
                        + ",[param1]=?"
                        + ",[param2]=?"
                        + ",[param3]=?"
                        + ",[param4]=?";

                    // last
                    strSql = strSql + " WHERE (([compteur])=" + computer.compteur.ToString() + ");";

                    // The command is built only once the full text is known. Its connection is
                    // attached after the parameters are added.
                    TVToolsCECmd = new SqlCeCommand(strSql);

                    if (computer.Title == null || computer.Title == "")
                        TVToolsCECmd.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.Title.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@Title", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.Title;
                    }
                    if (computer.filename == null || computer.filename == "")
                        TVToolsCECmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.filename.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.filename;
                    }
                    if (computer.param1 == null || computer.param1 == "")
                        TVToolsCECmd.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param1.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param1", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param1;
                    }
                    if (computer.param2 == null || computer.param2 == "")
                        TVToolsCECmd.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param2.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param2", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param2;
                    }
                    if (computer.param3 == null || computer.param3 == "")
                        TVToolsCECmd.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param3.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param3", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param3;
                    }
                    if (computer.param4 == null || computer.param4 == "")
                        TVToolsCECmd.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int length = computer.param4.Length;
                        length++;
                        TVToolsCECmd.Parameters.Add("@param4", System.Data.SqlDbType.NVarChar, length * 2).Value = computer.param4;
                    }

                    TVToolsCECmd.Connection = TVToolsCECnn;
                    TVToolsCECmd.ExecuteNonQuery();
                    TVToolsCECmd.Dispose();
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// Lists BesatLogs rows, optionally filtered by idMEI and idSEI. It returns null when ok is
        /// not 1, but on a query error it returns an empty or partly filled list with errorT set,
        /// so callers need to handle both null and errorT.
        /// </summary>
        public List<TVToolsResponseSubMediasIEVW> chercheBesatLogsCE(int idME, int idSEI, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            if (this.ok != 1)
                return null;

            List<TVToolsResponseSubMediasIEVW> myMs = new List<TVToolsResponseSubMediasIEVW>();
            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    String strSql = "";
                    // Zero means no filter only in these cases: (0, 0) returns all rows and (7, 0)
                    // returns rows with idMEI 7. Any non-zero idSEI filters on both columns, so
                    // (0, 5) returns rows with idMEI 0 and idSEI 5, not every row with idSEI 5.
                    if(idME == 0 && idSEI == 0)
                        strSql = "SELECT * FROM BesatLogs;";
                    else if (idSEI == 0)
                        strSql = "SELECT * FROM BesatLogs"
                        + " WHERE ((BesatLogs.idMEI)=" + idME.ToString() + ");";
                    else
                        strSql = "SELECT * FROM BesatLogs"
                        + " WHERE (((BesatLogs.idMEI)=" + idME.ToString() + ")"
                        + " AND ((BesatLogs.idSEI)=" + idSEI.ToString() + "));";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    SqlCeDataReader TVToolsReader = TVToolsCECmd.ExecuteReader();

                    // Fields are filled by position 0 to 4 (compteur, idMediasI, idComputer,
                    // startD, maxCount), so which BesatLogs column lands in each field depends on
                    // the table's column order. Columns past position 4 are not read, and NULLs
                    // leave the defaults.
                    while (TVToolsReader.Read() == true)
                    {
                        TVToolsResponseSubMediasIEVW subM = new TVToolsResponseSubMediasIEVW();
                        if (TVToolsReader.IsDBNull(0) == false)
                            subM.compteur =  TVToolsReader.GetInt32(0);
                        if (TVToolsReader.IsDBNull(1) == false)
                            subM.idMediasI = TVToolsReader.GetInt32(1);
                        if (TVToolsReader.IsDBNull(2) == false)
                            subM.idComputer = TVToolsReader.GetInt32(2);
                        if (TVToolsReader.IsDBNull(3) == false)
                            subM.startD = TVToolsReader.GetDateTime(3);
                        if (TVToolsReader.IsDBNull(4) == false)
                            subM.maxCount = TVToolsReader.GetInt32(4);

                        myMs.Add(subM);
                    }

                    TVToolsReader.Close();
                    TVToolsReader.Dispose();

                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }

            return myMs;

        }

        /// <summary>
        /// Appends one BesatLogs row holding idME, idSEI, the date dt and mode. Nothing is
        /// returned: when ok is not 1 it does nothing, and when the insert fails only errorT tells
        /// the caller.
        /// </summary>
        public void metBesatLogsCE(int idME, int idSEI, DateTime dt, int mode, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            if (this.ok != 1)
                return;

            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    String strSql;

                    // line
                    strSql = "INSERT INTO BesatLogs([idMEI],[idSEI],[dateDiff],[mode]) VALUES (";

                    // All four values are written as quoted strings, so idME 12 becomes '12', and
                    // the database converts them to the column types.
                    strSql = strSql + "'" + idME.ToString() + "',";
                    strSql = strSql + "'" + idSEI.ToString() + "',";
                    // The minute-only format drops seconds, so 18:45:59 is stored as 18:45.
                    string strD = dt.ToString("yyyy-MM-dd HH:mm");
                    strSql = strSql + "'" + strD + "',";
                    strSql = strSql + "'" + mode.ToString() + "');";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    TVToolsCECmd.ExecuteNonQuery();
                    TVToolsCECmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }
        }

        /// <summary>
        /// Stores the nbreP and nbreR counts for one (idME, idSEI) pair in Besat, updating the
        /// existing row or inserting a new one. Only the first matching row is looked at, and its
        /// key compteur is taken from column position 0.
        /// </summary>
        public void metBesatInfosCE(int mode, int idME, int nbreP, int idSEI, int nbreR, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            if (this.ok != 1)
                return;

            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    String strSql = "";
                    strSql = "SELECT * FROM Besat"
                        + " WHERE (((Besat.idMEI)=" + idME.ToString() + ")"
                        + " AND ((Besat.idSEI)=" + idSEI.ToString() + "));";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    SqlCeDataReader TVToolsReader = TVToolsCECmd.ExecuteReader();

                    if (TVToolsReader.Read() == true)
                    {
                        int compteur = 0;
                        if (TVToolsReader.IsDBNull(0) == false)
                            compteur = TVToolsReader.GetInt32(0);
                        // A zero or NULL key at position 0 means the row cannot be addressed. In
                        // that case nothing is written and errorT receives a fixed message, with
                        // no exception raised.
                        if (compteur != 0)
                        {
                            // Only nbreP and nbreR change; idMEI and idSEI stay as found. The
                            // update targets the single row identified by compteur, not every row
                            // of the pair.
                            strSql = "UPDATE Besat"
                                + " SET Besat.[nbreP]='" + nbreP.ToString() + "',"
                                + " Besat.[nbreR]='" + nbreR.ToString() + "'"
                                + " WHERE ((Besat.compteur)=" + compteur.ToString() + ");";

                            TVToolsCECmd = new SqlCeCommand(strSql);
                            TVToolsCECmd.Connection = TVToolsCECnn;
                            TVToolsCECmd.ExecuteNonQuery();
                            TVToolsCECmd.Dispose();
                        }
                        else
                        {
                            errorT = "metBesatInfosCE: cannot find compteur!";
                        }
                    }
                    else
                    {
                        // line
                        strSql = "INSERT INTO Besat([idMEI],[idSEI],[nbreP],[nbreR]) VALUES (";

                        // No row exists for the pair yet, so a new one is created with both
                        // counts. chercheBesatInfosCE later finds it by the same two columns.
                        strSql = strSql + "'" + idME.ToString() + "',";
                        strSql = strSql + "'" + idSEI.ToString() + "',";
                        strSql = strSql + "'" + nbreP.ToString() + "',";
                        strSql = strSql + "'" + nbreR.ToString() + "');";

                        TVToolsCECmd = new SqlCeCommand(strSql);
                        TVToolsCECmd.Connection = TVToolsCECnn;
                        TVToolsCECmd.ExecuteNonQuery();
                        TVToolsCECmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads nbreP and nbreR for one (idME, idSEI) pair from Besat. Returns true when a
        /// matching row exists, and false when none does, when ok is not 1, or when the query
        /// throws. On false the ref counts are left as the caller passed them.
        /// </summary>
        public bool chercheBesatInfosCE(int mode, int idME, ref int nbreP, int idSEI, ref int nbreR, ref String errorT)
        {
            SqlCeConnection TVToolsCECnn = null;
            if (this.ok != 1)
                return false;
            bool ret = false;

            try
            {
                TVToolsCECnn = new SqlCeConnection(this.myConnectionString);
                if (TVToolsCECnn != null)
                {
                    TVToolsCECnn.Open();

                    String strSql = "";
                    strSql = "SELECT * FROM Besat"
                        + " WHERE (((Besat.idMEI)=" + idME.ToString() + ")"
                        + " AND ((Besat.idSEI)=" + idSEI.ToString() + "));";

                    SqlCeCommand TVToolsCECmd = new SqlCeCommand(strSql);
                    TVToolsCECmd.Connection = TVToolsCECnn;
                    SqlCeDataReader TVToolsReader = TVToolsCECmd.ExecuteReader();

                    if (TVToolsReader.Read() == true)
                    {
                        // ret is set before the counts are parsed, so a found row reports true
                        // even if neither count could be read.
                        ret = true;

                        // Columns are read by name here, not by position. A NULL column yields
                        // DBNull, whose ToString is an empty string. int.Parse then throws, the
                        // empty catch swallows it, and nbreP keeps the caller's value. A stored 3
                        // gives "3" and parses to 3.
                        String tmpStr = TVToolsReader["nbreP"].ToString();
                        try
                        {
                            nbreP = int.Parse(tmpStr);
                        }
                        catch { }
                        // nbreR follows the same rule independently, so one count can be updated
                        // while the other keeps the value the caller passed in.
                        tmpStr = TVToolsReader["nbreR"].ToString();
                        try
                        {
                            nbreR = int.Parse(tmpStr);
                        }
                        catch { }
                    }

                    TVToolsReader.Close();
                    TVToolsReader.Dispose();

                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (TVToolsCECnn != null)
                {
                    if (TVToolsCECnn.State == System.Data.ConnectionState.Open)
                        TVToolsCECnn.Close();
                    TVToolsCECnn.Dispose();
                }
            }
            return ret;
        }
    }

}
