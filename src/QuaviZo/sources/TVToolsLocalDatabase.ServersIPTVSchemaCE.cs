/*
 * Reads and maintains a local database through two parallel sets of methods: the CE methods use
 * SQL Server Compact through SqlCeConnection, and the SQL methods use SqlConnection. Most methods
 * open their own connection from a class-level connection string and close it in finally. The
 * Serveurs methods register a server row by company name and key. They look that row up again by
 * company, optionally suffixed with a URL, and key, to stamp its last connection time, and later
 * check that stamp by row id. Other methods empty journal, job and per-id info tables, reset most
 * tables while keeping one company, manage IPTVChannels rows, and create missing tables or columns
 * on a connection the caller opened. Errors are mostly caught and turned into the error field, a
 * debug log line or a default return value; the helpers that take a ref connection, apart from
 * createFieldCE, let exceptions reach their caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Globalization;
using System.Media;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Looks up a Serveurs row whose company and stored key1 both match, returns its compteur,
        /// and stamps that row's Last Connexion and URL columns. The lookup first compares company
        /// with each row's Company joined to url by an underscore. If that fails or url is empty,
        /// it compares company with the plain Company. A result of 0 means that no row matched both
        /// company and key, that the matching compteur parsed to 0, or that an exception came
        /// before a match; message collects a trace of each decision for the caller.
        /// </summary>
        public int findServeurCE(string key, string company, string myDatas, string url,ref string dts, ref int problem, ref string message)
        {
            // Stays 0 unless a row matches with the same key, and doubles as the row id used in
            // the update's WHERE clause.
            int findServeurCE = 0;
            // dts is cleared up front so the caller sees an empty string whenever no stamp is
            // written before a failure or a miss.
            dts = "";

            // Declared outside try so that finally can close it whichever step fails.
            SqlCeConnection myConnection = null; 
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sKey, sCompany;
                    sKey = "";
                    sCompany = "";

                    string Query;
                    string problemString = "";
                    bool doit = false;
                    SqlCeCommand myCommand;
                    SqlCeDataReader myReader;
                    // The same full-table query serves both scans, so each pass reads every row
                    // and filters in C# with exact, case-sensitive string equality.
                    Query = "SELECT * FROM Serveurs;";
                    // With an empty url the suffixed pass is skipped entirely, and only the plain
                    // company comparison runs.
                    if (url != "")
                    {
                        // find company and url
                        myCommand = new SqlCeCommand(Query);
                        myCommand.Connection = myConnection;
                        myReader = myCommand.ExecuteReader();
                        while (myReader.Read())
                        {
                            sCompany = myReader["Company"].ToString();
                            // Example: a row with Company "X" and url "tv1" gives "X_tv1", which
                            // matches only if the caller passed company "X_tv1".
                            sCompany = sCompany + "_" + url;
                            string sTmp = myReader["compteur"].ToString();
                            // A company match with a different key is logged and the scan
                            // continues, so a later row with the same company text can still
                            // match.
                            if (company == sCompany)
                            {
                                sKey = myReader["key1"].ToString();
                                message += "company Trouvée! company_url=" + company + " sKey=" + sKey + " key=" + key + "\r\n";
                                if (sKey == key)
                                {
                                    message += "même key!!\r\n";
                                    doit = true;
                                    findServeurCE = 0;
                                    try 
                                    {
                                       // If parsing compteur throws, the result stays 0 and the
                                       // stamp update below is skipped, even though doit is
                                       // already true.
                                       findServeurCE = myIntParse(sTmp);
                                    }
                                    catch { }
                                    problemString = myReader["Problem"].ToString();
                                    try
                                    {
                                        // A Problem value that cannot be parsed leaves the
                                        // caller's problem argument as it was passed in.
                                        problem = int.Parse(problemString);
                                    }
                                    catch { }
                                    // The first row with matching company and key wins; later rows
                                    // are not read.
                                    break;
                                }
                                else
                                {
                                    message += "not the same key!\r\n";
                                }
                            }
                        }
                        // Closing the reader here ends the first scan before another command is
                        // issued on this connection.
                        myReader.Close();
                        myReader.Dispose();
                    }
                    // Runs after a failed suffixed pass or when url was empty; here company is
                    // compared with the unsuffixed Company column, and mismatched keys are traced
                    // with both values.
                    if (doit == false)
                    {
                        // find only company
                        myCommand = new SqlCeCommand(Query);
                        myCommand.Connection = myConnection;
                        myReader = myCommand.ExecuteReader();
                        while (myReader.Read())
                        {
                            sCompany = myReader["Company"].ToString();
                            string sTmp = myReader["compteur"].ToString();
                            if (company == sCompany)
                            {
                                sKey = myReader["key1"].ToString();
                                if (sKey == key)
                                {
                                    message += "même key!!\r\n";
                                    doit = true;
                                    findServeurCE = 0;
                                    try
                                    {
                                        findServeurCE = myIntParse(sTmp);
                                    }
                                    catch { }
                                    problemString = myReader["Problem"].ToString();
                                    try
                                    {
                                        problem = int.Parse(problemString);
                                    }
                                    catch { }
                                    break;
                                }
                                else
                                {
                                    message += "not the same key!\r\n";
                                    message += "sKey=" + sKey + " key=" + key + "\r\n";
                                }

                            }

                        }
                        myReader.Close();
                        myReader.Dispose();
                    }

                    // Only a nonzero id is stamped, so a matched row whose compteur parsed to 0 is
                    // reported as ID=0 and left unchanged.
                    if (findServeurCE != 0)
                    {
                        message += "ID=" + findServeurCE + "\r\n";
                        // alors mise a jour last connexion
                        DateTime Now = System.DateTime.Now;
                        String currentDate;

                        CultureInfo fr = new CultureInfo("fr-FR");
                        // The date part is forced to day/month/year with the French culture, while
                        // ToShortTimeString follows the current culture. findServeur1CE later
                        // compares this exact text with a dts string, so any format change breaks
                        // that equality check.
                        currentDate = Now.ToString("dd/MM/yyyy", fr) + " " + Now.ToShortTimeString();

                        // dts hands the same text back to the caller so that it can be compared
                        // later with the stored Last Connexion value.
                        dts = currentDate;

                        // The date text is written inline in quotes, while URL uses a positional ?
                        // marker that takes the single parameter added below.
                        Query = "UPDATE Serveurs SET Serveurs.[Last Connexion]='" + currentDate + "',Serveurs.[URL]=?";
                        Query += " WHERE ((Serveurs.compteur)=" + findServeurCE + ");";
                        // update
                        myCommand = new SqlCeCommand(Query);
                        myCommand.Connection = myConnection;

                        // Null or empty myDatas stores an empty URL, with a parameter size of 255.
                        if ((myDatas == null) || (myDatas == "") )
                        {
                            myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, 255).Value = "";
                        }
                        else
                        {
                            // The parameter size is (length + 1) * 2, so a 10-character myDatas
                            // gets size 22.
                            int tmpString = myDatas.Length + 1;
                            myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, tmpString * 2).Value = myDatas;
                        }
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    else 
                    {
                        message += "ID=0!!!\r\n";
                    }
                    // Adds a no-match marker to message and keeps the return at 0 when no row
                    // matched both company and key.
                    if (doit == false)
                    {
                        message += "doit=false!!!\r\n";
                        findServeurCE = 0;
                    }
                }
                else
                {
                    message += "myConnection is null \r\n";
                }

            }
            catch (Exception err)
            {
                // On an exception the error field and message both get the text. The return is
                // whatever id had already been found, so a failure during the update can still
                // return a nonzero id with dts set.
                error = "findAndroid " + err.Message;
                message += " exception: " + err.Message;
            }
            finally
            {
                if ((myConnection != null) && (myConnection.State == ConnectionState.Open))
                {
                    myConnection.Close();
                }
            }
            return findServeurCE;
        }			

        /// <summary>
        /// Reads the Serveurs row whose compteur equals ID and returns true only if its Last
        /// Connexion text equals dts exactly. dtsBase ends up as the stored text, or empty if the
        /// row is missing or an exception comes first. name receives the row's Company whether or
        /// not the stamps match, so a false result with a nonempty dtsBase means the row exists but
        /// holds a different stamp.
        /// </summary>
        public bool findServeur1CE(int ID,string dts,ref string dtsBase, ref string name)
        {
            bool findServeur = false;
            dtsBase = "";
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query;
                    Query = "SELECT * FROM Serveurs WHERE ((Serveurs.compteur)=" + ID + ");";

                    SqlCeCommand myCommand;
                    SqlCeDataReader myReader;
                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        dtsBase = myReader["Last Connexion"].ToString();
                        // This is plain string equality, so the stamp written by findServeurCE
                        // must be passed back unchanged; a later minute or a different time format
                        // gives false.
                        if (dtsBase == dts)
                        {
                            findServeur = true;
                        }
                        // When no row has this id, name keeps the value passed in.
                        name = myReader["Company"].ToString();
                    }
                    else
                    {
                        // A missing id is reported only through the error field, and the return
                        // stays false.
                        error = "findServeur1CE error cannot find id=" + ID;
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception err)
            {
                error = "findServeur1CE " + err.Message;
            }
            finally
            {
                if ((myConnection != null) && (myConnection.State == ConnectionState.Open))
                {
                    myConnection.Close();
                }
            }
            return findServeur;
        }			

        /// <summary>
        /// Registers a server by name. If a Serveurs row has Company equal to serveurName, its key1
        /// is replaced with key and its Problem is set to '0'; otherwise a new row with Company and
        /// key1 is inserted. Returns the affected row's compteur, or 0 after any exception.
        /// </summary>
        public int findServeur2CE(string serveurName, string key)
        {
            int ServeurID = 0;
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query;
                    Query = "SELECT * FROM Serveurs;";

                    SqlCeCommand myCommand;
                    SqlCeDataReader myReader;
                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    string s;
                    s = "";
                    bool find = false;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        s = myReader["Company"].ToString();
                        string sTmp = myReader["compteur"].ToString();
                        // ServeurID is reset and re-parsed for every row, so after a break it
                        // holds the matching row's id. Without a match it holds the last row's id,
                        // which the insert branch then overwrites.
                        ServeurID = 0;
                        try
                        {
                            ServeurID = myIntParse(sTmp);
                        }
                        catch { }
                        // The comparison is exact and case-sensitive, and the first matching row
                        // is used even if several share the name.
                        if (serveurName == s)
                        {
                            find = true;
                            break;
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();

                    if (find == true)
                    {
                        // key1 is the only placeholder; Problem is written inline as the text '0'.
                        Query = "UPDATE Serveurs SET Serveurs.[key1]=?,Serveurs.[Problem]='0'";
                        Query += " WHERE ((Serveurs.compteur)=" + ServeurID + ");";
                        // update

                        myCommand = new SqlCeCommand(Query);
                        // A null or empty key stores an empty string; otherwise the size follows
                        // (length + 1) * 2, so an 8-character key gets size 18.
                        if ((key == null) || (key == ""))
                        {
                            myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = "";
                        }
                        else
                        {
                            int tmpString = key.Length + 1;
                            myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, tmpString * 2).Value = key;
                        }

                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    else
                    {
                        // An empty Serveurs table also lands here, since the loop never sets find.
                        Query = "INSERT INTO Serveurs([Company],[key1]) VALUES (";
                        Query += "?,";
                        Query += "?);";

                        myCommand = new SqlCeCommand(Query);
                        // Parameters are added in the same order as the ? markers, Company then
                        // key1, because the markers are filled by position.
                        if ((serveurName == null) || (serveurName == ""))
                        {
                            myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, 255).Value = "";
                        }
                        else
                        {
                            int tmpString = serveurName.Length + 1;
                            myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, tmpString * 2).Value = serveurName;
                        }

                        if ((key == null) || (key == ""))
                        {
                            myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = "";
                        }
                        else
                        {
                            int tmpString = key.Length + 1;
                            myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, tmpString * 2).Value = key;
                        }

                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // The same command and connection are reused so that @@Identity reports
                        // the identity value generated by the insert just executed.
                        myCommand.CommandText = "Select @@Identity";
                        // If the insert or this conversion throws, the catch turns the result into
                        // 0.
                        ServeurID = Convert.ToInt32(myCommand.ExecuteScalar());
                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception err)
            {
                error = "findServeur2CE " + err.Message;
                ServeurID = 0;
            }
            finally
            {
                if ((myConnection != null) && (myConnection.State == ConnectionState.Open))
                {
                    myConnection.Close();
                }
            }
            return ServeurID;
        }

        /// <summary>
        /// Empties the Journal and JournalModif tables in that order. Failures go to the debug log
        /// only, and the error field is not set. The elapsed time is logged when duration tracing
        /// is on.
        /// </summary>
        public void resetJournalModifCE()
        {
            SqlCeConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit, so the tick count read here and the
            // one read at the end both lie in 0..Int32.MaxValue before they are subtracted.
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "";

                    Query = "DELETE FROM Journal;";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    // This second delete is skipped if the first one throws, and there is no
                    // transaction, so Journal may already be empty when the error is logged.
                    Query = "DELETE FROM JournalModif;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                TVT.AjouteDebug("resetJournalModif error: " + err.Message);
            }
            finally
            {
                if (myConnection != null)
                {

                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    // The connection is disposed here as well as closed.
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                // Example: a start of 1000 and an end of 1250 log 250ms; the figure includes
                // opening and closing the connection.
                int t1 = (Environment.TickCount & Int32.MaxValue) - t;
                TVT.AjouteDebug("resetJournalModif: duration of SQL: " + t1 + "ms");

            }
        }

        /// <summary>
        /// Deletes every row from Jobs on its own connection. Failures go only to the debug log,
        /// and the elapsed time is logged when duration tracing is on.
        /// </summary>
        public void clearJobsCE()
        {
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "";

                    Query = "DELETE FROM Jobs;";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                TVT.AjouteDebug("clearJobs error: " + err.Message);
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
                int t1 = (Environment.TickCount & Int32.MaxValue) - t;
                TVT.AjouteDebug("clearJobs: duration of SQL: " + t1 + "ms");

            }
        }

        /// <summary>
        /// Removes the rows whose numId equals id from RensDate, RensNum, RensString and RensMemo,
        /// with one statement each on a single connection. No transaction is used, so a failure
        /// stops the remaining deletes and keeps the earlier ones. An id with no rows simply
        /// deletes nothing.
        /// </summary>
        public void clearInfosIDCE(int id)
        {
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "";

                    Query = "DELETE FROM RensDate WHERE (((RensDate.numId)=" + id + "));";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensNum WHERE (((RensNum.numId)=" + id + "));";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensString WHERE (((RensString.numId)=" + id + "));";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensMemo WHERE (((RensMemo.numId)=" + id + "));";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();


                }
            }
            catch (Exception err)
            {
                // Errors and timings from this method are logged under the clearJobs label.
                TVT.AjouteDebug("clearJobs error: " + err.Message);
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
                int t1 = (Environment.TickCount & Int32.MaxValue) - t;
                TVT.AjouteDebug("clearJobs: duration of SQL: " + t1 + "ms");

            }
        }

        /// <summary>
        /// Returns every IPTVChannels row ordered by name as IPTVChannel objects, connecting
        /// through myConnectionStringRead. On an error the list still holds the rows read before
        /// the failure, and the message is stored in error and logged.
        /// </summary>
        public List<IPTVChannel> getIPTVChannelsListCE(int company_ID)
        {
            List<IPTVChannel> ls = new List<IPTVChannel>();

            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query;
                    Query = "SELECT * FROM IPTVChannels ORDER BY IPTVChannels.name;";

                    SqlCeCommand myCommand;
                    SqlCeDataReader myReader;
                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        // Each row gets a fresh IPTVChannel, so fields skipped for NULL values
                        // keep that object's defaults rather than values from the previous row.
                        IPTVChannel iptvChannel = new IPTVChannel();

                        // Columns are read by position, so the table's column order must be
                        // compteur, number, name, logo, with integer and string types to match;
                        // otherwise the Get calls throw and the list ends early.
                        if (!myReader.IsDBNull(0))
                            iptvChannel.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1))
                            iptvChannel.number = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2))
                            iptvChannel.name = myReader.GetString(2);
                        if (!myReader.IsDBNull(3))
                            iptvChannel.logo = myReader.GetString(3);

                        ls.Add(iptvChannel);
                    }
                    myReader.Close();
                    myReader.Dispose();

                }
            }
            catch (Exception er)
            {
                error = er.Message;
                TVT.AjouteDebug("getIPTVChannelsListCE: error:" + error);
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


            return ls;
        }

        /// <summary>
        /// Writes name, logo and number back to the IPTVChannels row whose compteur equals
        /// user.compteur. name and logo go through positional parameters of size 50, while number
        /// and compteur are written into the SQL text, which is logged before it runs. Unlike
        /// TVTIPTVChannelAddCE, this method does not replace a null name or logo with an empty
        /// string. Failures set the error field only.
        /// </summary>
        public void TVTIPTVChannelUpdateCE(IPTVChannel user)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query;

                    // update all data
                    Query = "UPDATE IPTVChannels SET IPTVChannels.[name]=?,"
                                        + "IPTVChannels.[logo]=?,"
                                        + "IPTVChannels.[number]='" + user.number + "'";
                    Query += " WHERE ((IPTVChannels.compteur)=" + user.compteur + ");";
                    TVT.AjouteDebug("TVTIPTVChannelUpdate:" + Query);
                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    // The parameter order must follow the ? markers: name first, then logo.
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = user.name;
                    myCommand.Parameters.Add("@logo", SqlDbType.NVarChar, 50).Value = user.logo;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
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
        /// Deletes the IPTVChannels row whose compteur equals id, on a connection the caller has
        /// already opened and still owns. It neither opens nor closes that connection and lets
        /// exceptions reach the caller. A missing id deletes nothing.
        /// </summary>
        public void TVTIPTVChannelDelete1CE(ref SqlCeConnection myConnection, int id)
        {
            //delete IPTV  numéro
            string Query = "DELETE FROM IPTVChannels WHERE (((IPTVChannels.compteur)=" + id + "));";
            SqlCeCommand myCommand = new SqlCeCommand(Query);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        public void TVTIPTVChannelDeleteCE(int id)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // The helper runs on this connection, which is closed and disposed in finally
                    // whether or not the delete succeeds, and a failure ends up in error instead
                    // of propagating.
                    TVTIPTVChannelDelete1CE(ref myConnection, id);
                }
            }
            catch (Exception err)
            {
                error = err.Message;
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
        /// Inserts a channel and writes the generated compteur back into the passed object, so the
        /// caller sees the new id after the call. The object is also changed in place: a null name
        /// or logo becomes an empty string before binding. On failure the error field is set and
        /// compteur keeps its previous value.
        /// </summary>
        public void TVTIPTVChannelAddCE(IPTVChannel user)
        {
            SqlCeConnection myConnection = null;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "INSERT INTO IPTVChannels([name],[logo],[number]) VALUES (";
                    Query += "?,";
                    Query += "?,";
                    // number is quoted inside the SQL text, while name and logo fill the two ?
                    // markers in the order their parameters are added.
                    Query += "'" + user.number + "');";

                    // The log line is written before the null replacement below, so a null name
                    // logs with an empty suffix.
                    TVT.AjouteDebug("TVTIPTVChannelAdd:" + user.name);
                    if (user.name == null)
                        user.name = "";

                    if (user.logo == null)
                        user.logo = "";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = user.name;
                    myCommand.Parameters.Add("@logo", SqlDbType.NVarChar, 50).Value = user.logo;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // Retrieve autonum of inserted row.
                    Query = "Select @@Identity";
                    myCommand.CommandText = Query;
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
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
        /// Clears the media, info, schedule, user, journal and job tables outright, while Companies
        /// and mainOptions keep only the rows belonging to myCompanyID. Each DELETE runs as its own
        /// statement on one connection without a transaction, so a failure stops the sequence and
        /// leaves the earlier tables emptied. The error is stored and logged, and the elapsed time
        /// is logged when duration tracing is on.
        /// </summary>
        public void resetDatabaseCE(int myCompanyID)
        {
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "";

                    Query = "DELETE FROM MediaItems;";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensDate;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensNum;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensString;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM RensMemo;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM Schedules;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM ScheduleLevels;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM ScheduleGroups;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM ScheduleElements;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM ScheduleElementItems;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    // Example: with myCompanyID 3, every Companies row except companyID 3 is
                    // removed; an id that matches no row removes them all.
                    Query = "DELETE FROM Companies WHERE ((Companies.companyID)<>" + myCompanyID + ");";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM users;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE  FROM usersLog;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM usersOptions;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    // mainOptions is filtered by its company_ID column, so only the options of the
                    // kept company survive the reset.
                    Query = "DELETE FROM mainOptions WHERE ((mainOptions.company_ID)<>" + myCompanyID + ");";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM Journal;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM JournalModif;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM Jobs;";

                    myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception er)
            {
                error = er.Message;
                TVT.AjouteDebug("resetDatabaseCE: error:" + error);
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
                int t1 = (Environment.TickCount & Int32.MaxValue) - t;
                TVT.AjouteDebug("resetDatabase: duration of SQL: " + t1 + "ms");

            }
        }

        /// <summary>
        /// Asks the open connection's schema metadata for the Tables collection, with the table
        /// name in the third restriction slot and the first two slots left null, and reports
        /// whether any row came back. Exceptions from GetSchema reach the caller.
        /// </summary>
        public bool DoesTableExistCE(ref SqlCeConnection myConnection, string tblName)
        {
            bool returnValue = false;

            string[] restrictions = new string[3];
            restrictions[2] = tblName;
            DataTable myTable = myConnection.GetSchema("Tables", restrictions);
            if (myTable.Rows.Count == 0)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }
            myTable.Dispose();

            return returnValue;
        }

        /// <summary>
        /// Detects a column by running SELECT TOP 1 * on the table and looking fldName up among the
        /// columns the adapter fills into the DataTable. The table name goes straight into the
        /// query text. If the table does not exist, Fill throws and the exception reaches the
        /// caller; createFieldCE catches it.
        /// </summary>
        public bool DoesFieldExistCE(ref SqlCeConnection myConnection, string tblName, string fldName)
        {
            bool returnValue = false;

            DataTable dt = new DataTable();
            string ls_SQL = "Select TOP 1 * from " + tblName;

            SqlCeDataAdapter da = new SqlCeDataAdapter(ls_SQL, myConnection);
            da.Fill(dt);
            // IndexOf gives -1 when the filled table has no column of that name.
            int i = dt.Columns.IndexOf(fldName);
            if (i == -1)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }
            dt.Dispose();

            return returnValue;
        }

        /// <summary>
        /// Creates tableName with a single identity primary key column named indexName, numbered
        /// from 1 in steps of 1, only when the table does not exist yet; further columns are added
        /// with createFieldCE. Exceptions are not caught here.
        /// </summary>
        public void createTableCE(ref SqlCeConnection myConnection, string tableName, string indexName)
        {
            if (!DoesTableExistCE(ref myConnection, tableName))
            {
                // Example: tableName Jobs and indexName compteur give CREATE TABLE Jobs
                // ([compteur] INTEGER IDENTITY(1,1) PRIMARY KEY);
                string Query = "CREATE TABLE " + tableName + " ([" + indexName + "] INTEGER IDENTITY(1,1) PRIMARY KEY);";
                SqlCeCommand myCommand = new SqlCeCommand(Query);
                myCommand.Connection = myConnection;
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Adds a column only when DoesFieldExistCE does not find it, so a repeated call for an
        /// existing column does nothing. fieldType is inserted as given, so "NVARCHAR(50)" yields
        /// ALTER TABLE T ADD COLUMN [F] NVARCHAR(50); Any failure, including a missing table, is
        /// stored in error and logged rather than thrown.
        /// </summary>
        public void createFieldCE(ref SqlCeConnection myConnection, string tableName, string fieldName, string fieldType)
        {
            try
            {
                if (!DoesFieldExistCE(ref myConnection, tableName, fieldName))
                {
                    string Query = "ALTER TABLE " + tableName + " ADD COLUMN [" + fieldName + "] " + fieldType + ";";
                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception er)
            {
                error = er.Message;
                TVT.AjouteDebug(error);
            }
        }

        /// <summary>
        /// SqlConnection counterpart of findServeurCE, with the same two-pass lookup, return values
        /// and message trace. The final update differs: Last Connexion, URL and compteur are all
        /// named parameters, URL always has size 255, and a null myDatas is stored as an empty
        /// string. Commands and readers are disposed after each step, and the connection is
        /// disposed in finally.
        /// </summary>
        public int findServeurSQL(string key, string company, string myDatas, string url, ref string dts, ref int problem, ref string message)
        {
            int findServeurSQL = 0;
            dts = "";

            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sKey, sCompany;
                    sKey = "";
                    sCompany = "";

                    string Query;
                    string problemString = "";
                    bool doit = false;
                    SqlCommand myCommand;
                    SqlDataReader myReader;
                    Query = "SELECT * FROM Serveurs;";
                    if (url != "")
                    {
                        // find company and url
                        myCommand = new SqlCommand(Query);
                        myCommand.Connection = myConnection;
                        myReader = myCommand.ExecuteReader();
                        while (myReader.Read())
                        {
                            sCompany = myReader["Company"].ToString();
                            // Same suffix rule as findServeurCE: a row with Company "X" and url
                            // "tv1" is compared as "X_tv1".
                            sCompany = sCompany + "_" + url;
                            string sTmp = myReader["compteur"].ToString();
                            if (company == sCompany)
                            {
                                sKey = myReader["key1"].ToString();
                                message += "company Trouvée! company_url=" + company + " sKey=" + sKey + " key=" + key + "\r\n";
                                if (sKey == key)
                                {
                                    message += "même key!!\r\n";
                                    doit = true;
                                    findServeurSQL = 0;
                                    try
                                    {
                                        findServeurSQL = myIntParse(sTmp);
                                    }
                                    catch { }
                                    problemString = myReader["Problem"].ToString();
                                    try
                                    {
                                        problem = int.Parse(problemString);
                                    }
                                    catch { }
                                    break;
                                }
                                else
                                {
                                    message += "not the same key!\r\n";
                                }
                            }
                        }
                        // The reader must be closed before the next command on this connection,
                        // because SqlConnection does not run a second command while a reader is
                        // open unless multiple active result sets are enabled.
                        myReader.Close();
                        myReader.Dispose();
                        myCommand.Dispose();
                    }
                    if (doit == false)
                    {
                        // find only company
                        myCommand = new SqlCommand(Query);
                        myCommand.Connection = myConnection;
                        myReader = myCommand.ExecuteReader();
                        while (myReader.Read())
                        {
                            sCompany = myReader["Company"].ToString();
                            string sTmp = myReader["compteur"].ToString();
                            if (company == sCompany)
                            {
                                sKey = myReader["key1"].ToString();
                                if (sKey == key)
                                {
                                    message += "même key!!\r\n";
                                    doit = true;
                                    findServeurSQL = 0;
                                    try
                                    {
                                        findServeurSQL = myIntParse(sTmp);
                                    }
                                    catch { }
                                    problemString = myReader["Problem"].ToString();
                                    try
                                    {
                                        problem = int.Parse(problemString);
                                    }
                                    catch { }
                                    break;
                                }
                                else
                                {
                                    message += "not the same key!\r\n";
                                    message += "sKey=" + sKey + " key=" + key + "\r\n";
                                }
                            }
                        }
                        myReader.Close();
                        myReader.Dispose();
                        myCommand.Dispose();
                    }

                    if (findServeurSQL != 0)
                    {
                        message += "ID=" + findServeurSQL + "\r\n";
                        // alors mise a jour last connexion
                        DateTime Now = System.DateTime.Now;
                        CultureInfo fr = new CultureInfo("fr-FR");
                        // Same text format as findServeurCE, so findServeur1SQL compares against
                        // it in the same way.
                        dts = Now.ToString("dd/MM/yyyy", fr) + " " + Now.ToShortTimeString();

                        Query = "UPDATE Serveurs SET Serveurs.[Last Connexion]=@LastConnexion,Serveurs.[URL]=@URL WHERE ((Serveurs.compteur)=@compteur);";
                        myCommand = new SqlCommand(Query);
                        myCommand.Connection = myConnection;
                        // Last Connexion is bound as NVarChar text, so the column receives the
                        // formatted string built above.
                        myCommand.Parameters.Add("@LastConnexion", SqlDbType.NVarChar, 255).Value = dts;
                        myCommand.Parameters.Add("@URL", SqlDbType.NVarChar, 255).Value = myDatas ?? "";
                        myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = findServeurSQL;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    else
                    {
                        message += "ID=0!!!\r\n";
                    }
                    if (doit == false)
                    {
                        message += "doit=false!!!\r\n";
                        findServeurSQL = 0;
                    }
                }
                else
                {
                    message += "myConnection is null \r\n";
                }
            }
            catch (Exception err)
            {
                // An exception after the id was found leaves that id as the return value and dts
                // possibly set, as in findServeurCE.
                error = "findServeurSQL " + err.Message;
                message += " exception: " + err.Message;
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
            return findServeurSQL;
        }

        /// <summary>
        /// Same check as findServeur1CE, with the id passed as an integer parameter: it returns
        /// true only when the stored Last Connexion text equals dts exactly, and it leaves name
        /// unchanged when the id is not found.
        /// </summary>
        public bool findServeur1SQL(int ID, string dts, ref string dtsBase, ref string name)
        {
            bool findServeur = false;
            dtsBase = "";
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "SELECT * FROM Serveurs WHERE ((Serveurs.compteur)=@compteur);";
                    SqlCommand myCommand = new SqlCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = ID;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        dtsBase = myReader["Last Connexion"].ToString();
                        if (dtsBase == dts)
                        {
                            findServeur = true;
                        }
                        name = myReader["Company"].ToString();
                    }
                    else
                    {
                        error = "findServeur1SQL error cannot find id=" + ID;
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = "findServeur1SQL " + err.Message;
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
            return findServeur;
        }

        /// <summary>
        /// SqlConnection version of findServeur2CE. It updates key1 and sets Problem to 0 on the
        /// first row whose Company equals serveurName, or inserts a new row. Parameters have a
        /// fixed size of 255, and null strings become empty. Returns the row id, or 0 after an
        /// exception.
        /// </summary>
        public int findServeur2SQL(string serveurName, string key)
        {
            int ServeurID = 0;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "SELECT * FROM Serveurs;";
                    SqlCommand myCommand = new SqlCommand(Query);
                    myCommand.Connection = myConnection;
                    string s = "";
                    bool find = false;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        s = myReader["Company"].ToString();
                        string sTmp = myReader["compteur"].ToString();
                        // Same per-row reset as findServeur2CE: after a break this holds the
                        // matched row's id.
                        ServeurID = 0;
                        try
                        {
                            ServeurID = myIntParse(sTmp);
                        }
                        catch { }
                        if (serveurName == s)
                        {
                            find = true;
                            break;
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();

                    if (find == true)
                    {
                        // Problem is written here as the number 0, whereas findServeur2CE writes
                        // the text '0'.
                        Query = "UPDATE Serveurs SET Serveurs.[key1]=@key1,Serveurs.[Problem]=0 WHERE ((Serveurs.compteur)=@compteur);";
                        myCommand = new SqlCommand(Query);
                        myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = key ?? "";
                        myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = ServeurID;
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    else
                    {
                        Query = "INSERT INTO Serveurs([Company],[key1]) VALUES (@Company,@key1);";
                        myCommand = new SqlCommand(Query);
                        myCommand.Parameters.Add("@Company", SqlDbType.NVarChar, 255).Value = serveurName ?? "";
                        myCommand.Parameters.Add("@key1", SqlDbType.NVarChar, 255).Value = key ?? "";
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // Reusing the command on the same connection keeps the @@Identity query in
                        // the session that performed the insert.
                        myCommand.CommandText = "Select @@Identity";
                        ServeurID = Convert.ToInt32(myCommand.ExecuteScalar());
                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception err)
            {
                error = "findServeur2SQL " + err.Message;
                ServeurID = 0;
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
            return ServeurID;
        }

        /// <summary>
        /// Same two deletes as resetJournalModifCE, but errors set the error field and go to
        /// AjouteDebugSQL, and no duration is traced.
        /// </summary>
        public void resetJournalModifSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "DELETE FROM Journal;";
                    SqlCommand myCommand = new SqlCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();

                    Query = "DELETE FROM JournalModif;";
                    myCommand = new SqlCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("resetJournalModifSQL error: " + err.Message);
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
        /// Empties Jobs on its own connection; errors are stored in error and logged with
        /// AjouteDebugSQL.
        /// </summary>
        public void clearJobsSQL()
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "DELETE FROM Jobs;";
                    SqlCommand myCommand = new SqlCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("clearJobsSQL error: " + err.Message);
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
        /// Deletes the rows whose numId equals id from the same four tables as clearInfosIDCE, in
        /// the same order and without a transaction.
        /// </summary>
        public void clearInfosIDSQL(int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string[] tables = { "RensDate", "RensNum", "RensString", "RensMemo" };
                    for (int i = 0; i < tables.Length; i++)
                    {
                        // Table names come from the fixed array into the text, while id is a named
                        // parameter; the first pass runs DELETE FROM RensDate WHERE
                        // (((RensDate.numId)=@numId));
                        string Query = "DELETE FROM " + tables[i] + " WHERE (((" + tables[i] + ".numId)=@numId));";
                        SqlCommand myCommand = new SqlCommand(Query);
                        myCommand.Connection = myConnection;
                        myCommand.Parameters.Add("@numId", SqlDbType.Int).Value = id;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("clearInfosIDSQL error: " + err.Message);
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
        /// Performs the same deletes as resetDatabaseCE in the same order, grouped into loops, and
        /// passes myCompanyID as a parameter to the two filtered deletes. Without a transaction, a
        /// failure stops the remaining deletes and keeps the earlier ones.
        /// </summary>
        public void resetDatabaseSQL(int myCompanyID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // These tables are emptied without a condition, in the order resetDatabaseCE
                    // uses.
                    string[] tables = { "MediaItems", "RensDate", "RensNum", "RensString", "RensMemo", "Schedules", "ScheduleLevels", "ScheduleGroups", "ScheduleElements", "ScheduleElementItems" };
                    for (int i = 0; i < tables.Length; i++)
                    {
                        SqlCommand myCommand = new SqlCommand("DELETE FROM " + tables[i] + ";");
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }

                    SqlCommand myCommand1 = new SqlCommand("DELETE FROM Companies WHERE ((Companies.companyID)<>@companyID);");
                    myCommand1.Connection = myConnection;
                    myCommand1.Parameters.Add("@companyID", SqlDbType.Int).Value = myCompanyID;
                    myCommand1.ExecuteNonQuery();
                    myCommand1.Dispose();

                    // Reassigning tables reuses the loop for the user tables, which run between
                    // the Companies and mainOptions deletes as in resetDatabaseCE.
                    tables = new string[] { "users", "usersLog", "usersOptions" };
                    for (int i = 0; i < tables.Length; i++)
                    {
                        SqlCommand myCommand = new SqlCommand("DELETE FROM " + tables[i] + ";");
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }

                    myCommand1 = new SqlCommand("DELETE FROM mainOptions WHERE ((mainOptions.company_ID)<>@companyID);");
                    myCommand1.Connection = myConnection;
                    myCommand1.Parameters.Add("@companyID", SqlDbType.Int).Value = myCompanyID;
                    myCommand1.ExecuteNonQuery();
                    myCommand1.Dispose();

                    tables = new string[] { "Journal", "JournalModif", "Jobs" };
                    for (int i = 0; i < tables.Length; i++)
                    {
                        SqlCommand myCommand = new SqlCommand("DELETE FROM " + tables[i] + ";");
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                }
            }
            catch (Exception er)
            {
                error = er.Message;
                AjouteDebugSQL("resetDatabaseSQL: error:" + error);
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
