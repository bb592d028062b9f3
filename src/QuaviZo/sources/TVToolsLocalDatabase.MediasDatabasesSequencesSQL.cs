/*
 * Maps the ComputersProblems, MediasDatabases, MediasDatabases2, Sequences, UniqueIDs and
 * Computers tables to plain objects through ADO.NET. Each public method opens its own
 * SqlConnection, runs one parameterised command or a short batch, and closes and disposes the
 * connection in finally. Reads go through myConnectionStringRead, except the single database reads
 * inside GetNextSequenceValue and createTVTComputerProblemdAdd's identity lookup, while inserts,
 * updates, deletes and the sequence writes use myConnectionString. Integer mode arguments choose
 * among fixed query texts, and the parameters bound must match the placeholders of the chosen
 * text. Exceptions from the database work are caught inside each method: most log through
 * AjouteDebugSQL, many also keep the message in this.error, and the three sequence methods write
 * to the console instead, so callers see a failure only as an empty list, 0, false or an unchanged
 * row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        public void TVTComputerProblemUpdateSQL(TVTComputerProblem user)
        {
            // Declared outside the try so that finally can close and dispose it even when Open or
            // the command throws.
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                // The new operator never yields null, so this block always runs once the
                // constructor returns.
                if (myConnection != null)
                {
                    // Open can throw, for example when the server is unreachable; the catch then
                    // logs it and finally skips Close because State is not Open.
                    myConnection.Open();
                    string myQuery = "UPDATE ComputersProblems SET ComputersProblems.[compteurEVW]=@compteurEVW,ComputersProblems.[dt]=@maDate,ComputersProblems.[type]=@type,ComputersProblems.[state]=@state,ComputersProblems.[stateDate]=@maDate1,ComputersProblems.[infos]=@infos,ComputersProblems.[mails]=@mails,ComputersProblems.[Param1]=@Param1,ComputersProblems.[Param2]=@Param2 WHERE ((ComputersProblems.Compteur)=@compteur);";

                    // Only the parameterised text is logged, so the debug log shows placeholders
                    // and never the values.
                    AjouteDebugSQL("TVTComputerProblemUpdateSQL:" + myQuery);

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = user.stateDate;
                    // Null strings become empty strings, so the text columns are written as ''
                    // rather than NULL; a size of -1 declares NVARCHAR(MAX).
                    myCommand.Parameters.Add("@infos", SqlDbType.NVarChar, -1).Value = user.infos ?? "";
                    // mails is declared with a 512-character size, unlike the MAX-sized text
                    // columns around it.
                    myCommand.Parameters.Add("@mails", SqlDbType.NVarChar, 512).Value = user.mails ?? "";
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    // The key is bound last; SqlClient matches parameters by name, so the order of
                    // the Add calls does not have to follow the placeholders in the text.
                    myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    // The connection only has to be attached before ExecuteNonQuery, so setting it
                    // after the parameters is fine.
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The exception does not propagate, so this.error is the only way the caller can
                // learn that the update failed.
                this.error = ex.Message;
                AjouteDebugSQL("TVTComputerProblemUpdateSQL: error:" + this.error);
            }
            finally
            {
                // Close is called only when the connection actually opened; Dispose runs in every
                // case so the connection is released even after a failed Open.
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
        /// mode 1 deletes every problem of one compteurEVW dated at or before maDate, so id 7 with
        /// a cut-off instant removes all rows with compteurEVW 7 up to that instant; any other mode
        /// deletes the single row whose compteur is id and ignores maDate.
        /// </summary>
        public void TVTComputerProblemDeleteSQL(int id, int mode, DateTime maDate)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "DELETE FROM ComputersProblems WHERE (((ComputersProblems.compteur)=@id));";
                    if (mode == 1)
                    {
                        myQuery = "DELETE FROM ComputersProblems WHERE ComputersProblems.compteurEVW=@id AND ComputersProblems.dt<=@maDate;";
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    // @maDate is bound only for mode 1 because only that query text contains the
                    // placeholder.
                    if (mode == 1)
                    {
                        myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = maDate;
                    }

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                // This catch only records the message in this.error and writes nothing to the
                // debug log.
                this.error = ex.Message;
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
        /// Inserts a new ComputersProblems row from user, leaving the key column to the database,
        /// then writes the generated key back into user.compteur so the same object can later be
        /// passed to TVTComputerProblemUpdateSQL.
        /// </summary>
        public void TVTComputerProblemdAddSQL(TVTComputerProblem user)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Compteur is absent from the column list; the database supplies it and the
                    // code reads it back below.
                    string myQuery = "INSERT INTO ComputersProblems([compteurEVW],[dt],[type],[state],[stateDate],[infos],[mails],[Param1],[Param2]) VALUES (@compteurEVW,@maDate,@type,@state,@maDate1,@infos,@mails,@Param1,@Param2);";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@compteurEVW", SqlDbType.Int).Value = user.compteurEVW;
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = user.dt;
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = user.type;
                    myCommand.Parameters.Add("@state", SqlDbType.Int).Value = user.state;
                    myCommand.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = user.stateDate;
                    myCommand.Parameters.Add("@infos", SqlDbType.NVarChar, -1).Value = user.infos ?? "";
                    myCommand.Parameters.Add("@mails", SqlDbType.NVarChar, 512).Value = user.mails ?? "";
                    myCommand.Parameters.Add("@Param1", SqlDbType.NVarChar, -1).Value = user.Param1 ?? "";
                    myCommand.Parameters.Add("@Param2", SqlDbType.NVarChar, -1).Value = user.Param2 ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // @@IDENTITY is scoped to the session, so it has to run on this same open
                    // connection right after the INSERT; the reused command still carries the nine
                    // insert parameters, which this text does not use.
                    myQuery = "Select @@Identity";
                    myCommand.CommandText = myQuery;
                    // Convert.ToInt32 converts the numeric value SELECT @@Identity returns; if the
                    // INSERT threw, this line is skipped and user.compteur keeps whatever it held
                    // before.
                    user.compteur = Convert.ToInt32(myCommand.ExecuteScalar());

                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL("TVTComputerProblemdAddSQL  exception: " + this.error);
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
        /// Reads MediasDatabases rows into TVTMediasDatabase objects: mode 1 filters on mediaId,
        /// mode 2 on mediaId and databaseId together, and any other mode returns the whole table.
        /// </summary>
        public List<TVTMediasDatabase> getTVTMediasDatabasesSQL(int mediaId, int databaseId, int mode)
        {
            // Created before the try, so a failure anywhere returns an empty or partly filled list
            // instead of null.
            List<TVTMediasDatabase> listMDB = new List<TVTMediasDatabase>();

            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    switch (mode)
                    {
                        case 1:
                            myQuery = "SELECT * FROM MediasDatabases WHERE MediasDatabases.mediaId=@mediaId;";
                            break;
                        case 2:
                            myQuery = "SELECT * FROM MediasDatabases WHERE MediasDatabases.mediaId=@mediaId AND MediasDatabases.databaseId=@databaseId;";
                            break;
                        default:
                            myQuery = "SELECT * FROM MediasDatabases;";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // @mediaId is bound in every mode, including the unfiltered default whose text
                    // has no placeholder; SQL Server accepts a parameter the statement does not
                    // reference.
                    myCommand.Parameters.Add("@mediaId", SqlDbType.Int).Value = mediaId;
                    if (mode == 2)
                    {
                        myCommand.Parameters.Add("@databaseId", SqlDbType.Int).Value = databaseId;
                    }

                    // Columns are read by ordinal, so SELECT * must return compteur, mediaId,
                    // dataBaseId and recordId as its first four columns in that order; a NULL cell
                    // leaves that field as TVTMediasDatabase initialises it.
                    SqlDataReader reader = myCommand.ExecuteReader();
                    while (reader.Read())
                    {
                        TVTMediasDatabase user = new TVTMediasDatabase();
                        if (!reader.IsDBNull(0))
                        {
                            user.compteur = reader.GetInt32(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            user.mediaId = reader.GetInt32(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            user.dataBaseId = reader.GetInt32(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            user.recordId = reader.GetInt32(3);
                        }

                        listMDB.Add(user);
                    }
                    // The reader is closed before the command is disposed; if an exception occurs
                    // mid-loop these lines are skipped and the connection's Dispose in finally
                    // releases everything.
                    reader.Close();
                    reader.Dispose();

                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL(this.error);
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
            return listMDB;
        }
        /// <summary>
        /// Makes sure one (mediaId, databaseId) link exists. When the mode-2 lookup finds none it
        /// inserts the pair with recordId 1 and returns true; otherwise it returns false and, when
        /// setFlag is true, sets recordId 1 on each matching row. Traced: pair (4, 9) absent gives
        /// one insert and true; present twice gives two flag updates and false.
        /// </summary>
        public bool createTVTMediasDatabasesSQL(int mediaId, int databaseId, bool setFlag = true)
        {
            bool res = false;

            // A lookup that fails returns an empty list, which this method cannot tell apart from
            // an absent pair and so treats as a reason to insert.
            List<TVTMediasDatabase> s = getTVTMediasDatabasesSQL(mediaId, databaseId, 2);

            if (s == null || s.Count == 0)
            {
                TVTMediasDatabasedAddSQL(mediaId, databaseId);
                res = true;
            }
            else
            {
                // With TVTMediasDatabasedSetFlagSQL mode 0, which clears recordId on every row,
                // and TVTMediasDatabaseDeleteSQL mode 1, which deletes rows whose recordId is 0,
                // this flagging lets a run clear all flags, re-create each current pair, then
                // sweep the rows still at 0.
                if (setFlag)
                {
                    for (int J = 0; J < s.Count; J++)
                    {
                        // Each match is updated through its own connection, so n duplicates cost n
                        // round trips.
                        TVTMediasDatabasedSetFlagSQL(1, s[J].compteur);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Deletes MediasDatabases rows by the rule chosen by mode: 0 by compteur, 1 every row
        /// whose recordId is 0, 2 the link between media id and database mdbId, 3 every link of
        /// database mdbId. In mode 2, id carries the media id.
        /// </summary>
        public void TVTMediasDatabaseDeleteSQL(int id, int mode, int mdbId = 0)
        {
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    switch (mode)
                    {
                        // The default label sits first, but switch still picks a matching case
                        // first, so only values other than 1, 2 and 3 reach this branch.
                        default:
                            myQuery = "DELETE FROM MediasDatabases WHERE MediasDatabases.compteur=@id;";
                            break;
                        case 1:
                            // Mode 1 takes no arguments; it removes the rows cleared by
                            // TVTMediasDatabasedSetFlagSQL mode 0 and not flagged again since.
                            myQuery = "DELETE FROM MediasDatabases WHERE MediasDatabases.recordId=0;";
                            break;
                        case 2:
                            myQuery = "DELETE FROM MediasDatabases WHERE MediasDatabases.mediaId=@id AND MediasDatabases.dataBaseId=@mdbId;";
                            break;
                        case 3:
                            myQuery = "DELETE FROM MediasDatabases WHERE MediasDatabases.dataBaseId=@mdbId;";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // Parameters follow the placeholders of the chosen text: @id for modes 0 and
                    // 2, @mdbId for modes 2 and 3, none for mode 1.
                    if (mode == 0 || mode == 2)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (mode == 2 || mode == 3)
                    {
                        myCommand.Parameters.Add("@mdbId", SqlDbType.Int).Value = mdbId;
                    }

                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL("TVTMediasDatabaseDelete error=" + ex.Message);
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
        /// Inserts one MediasDatabases link with recordId fixed at 1, so a new link starts flagged
        /// like one just refreshed by createTVTMediasDatabasesSQL; the generated key is not read
        /// back.
        /// </summary>
        public void TVTMediasDatabasedAddSQL(int mediaId, int databaseId)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "INSERT INTO MediasDatabases([mediaId],[dataBaseId],[recordId]) VALUES (@mediaId,@databaseId,@recordId);";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@mediaId", SqlDbType.Int).Value = mediaId;
                    myCommand.Parameters.Add("@databaseId", SqlDbType.Int).Value = databaseId;
                    myCommand.Parameters.Add("@recordId", SqlDbType.Int).Value = 1;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged; this.error is left unchanged, and the command is
                // not disposed before the connection is.
                AjouteDebugSQL("TVTMediasDatabasedAddSQL error=" + ex.Message);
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
        /// mode 1 sets recordId to 1 on the row whose compteur is id; any other mode resets
        /// recordId to 0 on every row of the table and ignores id.
        /// </summary>
        public void TVTMediasDatabasedSetFlagSQL(int mode, int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    if (mode == 1)
                    {
                        myQuery = "UPDATE MediasDatabases SET MediasDatabases.[recordId]='1' WHERE MediasDatabases.compteur=@id;";
                    }
                    else
                    {
                        myQuery = "UPDATE MediasDatabases SET MediasDatabases.[recordId]='0';";
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    // @id is bound only for mode 1, because the table-wide reset has no
                    // placeholder.
                    if (mode == 1)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("TVTMediasDatabasedSetFlagSQL error=" + ex.Message);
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

        // MediasDatabases2
        public List<TVTMediasDatabase> getTVTMediasDatabases2SQL(int mediaId, int databaseId, int mode)
        {
            // Same reading as getTVTMediasDatabasesSQL but on MediasDatabases2, with an extra mode
            // 3 that filters on databaseId alone; the list exists before the try, so a failure
            // returns whatever was read so far.
            List<TVTMediasDatabase> listMDB = new List<TVTMediasDatabase>();
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    switch (mode)
                    {
                        case 1:
                            myQuery = "SELECT * FROM MediasDatabases2 WHERE MediasDatabases2.mediaId=@mediaId;";
                            break;
                        case 2:
                            myQuery = "SELECT * FROM MediasDatabases2 WHERE MediasDatabases2.mediaId=@mediaId AND MediasDatabases2.databaseId=@databaseId;";
                            break;
                        case 3:
                            myQuery = "SELECT * FROM MediasDatabases2 WHERE MediasDatabases2.databaseId=@databaseId;";
                            break;
                        default:
                            myQuery = "SELECT * FROM MediasDatabases2;";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // Each placeholder is bound only in the modes whose text uses it: @mediaId for
                    // modes 1 and 2, @databaseId for modes 2 and 3.
                    if (mode == 1 || mode == 2)
                    {
                        myCommand.Parameters.Add("@mediaId", SqlDbType.Int).Value = mediaId;
                    }
                    if (mode == 2 || mode == 3)
                    {
                        myCommand.Parameters.Add("@databaseId", SqlDbType.Int).Value = databaseId;
                    }

                    SqlDataReader reader = myCommand.ExecuteReader();
                    while (reader.Read())
                    {
                        TVTMediasDatabase user = new TVTMediasDatabase();
                        // Same ordinal layout as MediasDatabases: compteur, mediaId, dataBaseId,
                        // then recordId, each skipped when NULL.
                        if (!reader.IsDBNull(0))
                        {
                            user.compteur = reader.GetInt32(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            user.mediaId = reader.GetInt32(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            user.dataBaseId = reader.GetInt32(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            user.recordId = reader.GetInt32(3);
                        }

                        listMDB.Add(user);
                    }
                    reader.Close();
                    reader.Dispose();

                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL(this.error);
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

            return listMDB;
        }
        /// <summary>
        /// Mirror of createTVTMediasDatabasesSQL for MediasDatabases2: inserts the pair with
        /// recordId 1 and returns true when the mode-2 lookup is empty, otherwise returns false
        /// and, when setFlag is true, flags each match.
        /// </summary>
        public bool createTVTMediasDatabases2SQL(int mediaId, int databaseId, bool setFlag = true)
        {
            bool res = false;

            List<TVTMediasDatabase> s = getTVTMediasDatabases2SQL(mediaId, databaseId, 2);

            if (s == null || s.Count == 0)
            {
                TVTMediasDatabase2AddSQL(mediaId, databaseId);
                res = true;
            }
            else
            {
                if (setFlag)
                {
                    for (int J = 0; J < s.Count; J++)
                    {
                        // Marks each existing match so that a later TVTMediasDatabase2DeleteSQL
                        // mode 1 keeps it.
                        TVTMediasDatabase2SetFlagSQL(1, s[J].compteur);
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Same four delete rules as TVTMediasDatabaseDeleteSQL, applied to MediasDatabases2; mode
        /// 1 removes the rows whose recordId is still 0 after a reset by
        /// TVTMediasDatabase2SetFlagSQL.
        /// </summary>
        public void TVTMediasDatabase2DeleteSQL(int id, int mode, int mdbId = 0)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    switch (mode)
                    {
                        default:
                            myQuery = "DELETE FROM MediasDatabases2 WHERE MediasDatabases2.compteur=@id;";
                            break;
                        case 1:
                            myQuery = "DELETE FROM MediasDatabases2 WHERE MediasDatabases2.recordId=0;";
                            break;
                        case 2:
                            myQuery = "DELETE FROM MediasDatabases2 WHERE MediasDatabases2.mediaId=@id AND MediasDatabases2.dataBaseId=@mdbId;";
                            break;
                        case 3:
                            myQuery = "DELETE FROM MediasDatabases2 WHERE MediasDatabases2.dataBaseId=@mdbId;";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // Binding follows the placeholders: @id in modes 0 and 2, @mdbId in modes 2
                    // and 3.
                    if (mode == 0 || mode == 2)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (mode == 2 || mode == 3)
                    {
                        myCommand.Parameters.Add("@mdbId", SqlDbType.Int).Value = mdbId;
                    }

                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL("TVTMediasDatabase2Delete error=" + ex.Message);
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
        /// Inserts one MediasDatabases2 link with recordId 1; errors are logged only and this.error
        /// is not touched.
        /// </summary>
        public void TVTMediasDatabase2AddSQL(int mediaId, int databaseId)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "INSERT INTO MediasDatabases2([mediaId],[dataBaseId],[recordId]) VALUES (@mediaId,@databaseId,@recordId);";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@mediaId", SqlDbType.Int).Value = mediaId;
                    myCommand.Parameters.Add("@databaseId", SqlDbType.Int).Value = databaseId;
                    myCommand.Parameters.Add("@recordId", SqlDbType.Int).Value = 1;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("TVTMediasDatabase2AddSQL error=" + ex.Message);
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
        /// Mode 1 flags one MediasDatabases2 row, found by compteur, with recordId 1; any other
        /// mode resets recordId to 0 on all rows and ignores id.
        /// </summary>
        public void TVTMediasDatabase2SetFlagSQL(int mode, int id)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    if (mode == 1)
                    {
                        myQuery = "UPDATE MediasDatabases2 SET MediasDatabases2.[recordId]='1' WHERE MediasDatabases2.compteur=@id;";
                    }
                    else
                    {
                        myQuery = "UPDATE MediasDatabases2 SET MediasDatabases2.[recordId]='0';";
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    if (mode == 1)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; this.error keeps its previous message.
                AjouteDebugSQL("TVTMediasDatabase2SetFlagSQL error=" + ex.Message);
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
        /// Reads a sequence's stored CurrentValue without changing it, through the read connection
        /// string. A missing row, a NULL value and any error all return 0, and errors go to the
        /// console only.
        /// </summary>
        public int GetCurrentSequenceValue(string sequenceName)
        {
            SqlConnection myConnection = null;
            int currentValue = 0;

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "SELECT CurrentValue FROM Sequences WHERE SequenceName = @SequenceName";

                    SqlCommand myCommand = new SqlCommand(myQuery, myConnection);
                    // AddWithValue infers the parameter type from the .NET string, so the name is
                    // sent as NVARCHAR.
                    myCommand.Parameters.AddWithValue("@SequenceName", sequenceName);

                    object result = myCommand.ExecuteScalar();

                    // ExecuteScalar returns null when no row matches and DBNull.Value when the row
                    // holds NULL; both leave currentValue at 0.
                    if (result != null && result != DBNull.Value)
                    {
                        currentValue = Convert.ToInt32(result);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetCurrentSequenceValue exception: " + ex.Message);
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

            return currentValue;
        }
        /// <summary>
        /// Hands out a sequence's stored CurrentValue and advances the stored value by one inside
        /// one transaction, creating the sequence when it is missing. For example, CurrentValue
        /// 1005 returns 1005 and leaves 1006, so the next call returns 1006. A failure also returns
        /// 0, so 0 cannot be told apart from a stored value of 0.
        /// </summary>
        public int GetNextSequenceValue(string sequenceName)
        {
            SqlConnection myConnection = null;
            int nextValue = 0;

            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    // Utiliser une transaction pour éviter les conflits de verrouillage
                    using (SqlTransaction transaction = myConnection.BeginTransaction())
                    {
                        // The inner try lets the transaction roll back before the exception leaves
                        // the using block.
                        try
                        {
                            // Requête pour incrémenter et récupérer la prochaine valeur
                            string myQuery = @"
                            DECLARE @NextValue INT;
                            
                            UPDATE Sequences 
                            SET @NextValue = CurrentValue, 
                                CurrentValue = CurrentValue + 1,
                                LastUpdated = GETUTCDATE()
                            WHERE SequenceName = @SequenceName;
                            
                            SELECT @NextValue;";

                            // In the UPDATE, @NextValue = CurrentValue reads the value from before
                            // CurrentValue + 1 is applied, so the SELECT returns the pre-increment
                            // number; when no row matches, @NextValue stays NULL and the batch
                            // returns a NULL scalar.
                            SqlCommand myCommand = new SqlCommand(myQuery, myConnection, transaction);
                            myCommand.Parameters.AddWithValue("@SequenceName", sequenceName);

                            object result = myCommand.ExecuteScalar();
                            // A NULL scalar is read as a missing sequence and sends control to the
                            // insert branch.
                            if (result != null && result != DBNull.Value)
                            {
                                nextValue = Convert.ToInt32(result);
                            }
                            else
                            {
                                // Si la séquence n'existe pas, la créer
                                string insertQuery = @"
                                INSERT INTO Sequences (SequenceName, CurrentValue, Description)
                                VALUES (@SequenceName, 1001, 'Séquence créée automatiquement');
                                
                                SELECT 1000;";

                                // The new row stores 1001 while the batch returns 1000, keeping
                                // the rule of the UPDATE branch that the stored CurrentValue is
                                // the next number to hand out.
                                myCommand = new SqlCommand(insertQuery, myConnection, transaction);
                                myCommand.Parameters.AddWithValue("@SequenceName", sequenceName);
                                nextValue = Convert.ToInt32(myCommand.ExecuteScalar());
                            }

                            // Commit runs only after either branch has succeeded, so the increment
                            // or the new row is kept together with the number being returned.
                            transaction.Commit();
                        }
                        catch
                        {
                            // The rollback undoes a half-done increment or insert, and the rethrow
                            // reaches the outer catch, which only logs; the method then returns
                            // nextValue as it stood, 0 unless the failure came after a value was
                            // read.
                            transaction.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetNextSequenceValue exception: " + ex.Message);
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

            return nextValue;
        }
        /// <summary>
        /// Upserts a sequence to newValue, which becomes the number the next GetNextSequenceValue
        /// call returns: SetSequenceValue("X", 500), then GetNextSequenceValue("X"), gives 500 and
        /// stores 501. The existence check and the write run as one batch, with no explicit
        /// transaction.
        /// </summary>
        public bool SetSequenceValue(string sequenceName, int newValue)
        {
            SqlConnection myConnection = null;
            bool success = false;

            try
            {
                myConnection = new SqlConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = @"
                    IF EXISTS (SELECT 1 FROM Sequences WHERE SequenceName = @SequenceName)
                    BEGIN
                        UPDATE Sequences 
                        SET CurrentValue = @NewValue,
                            LastUpdated = GETUTCDATE()
                        WHERE SequenceName = @SequenceName;
                    END
                    ELSE
                    BEGIN
                        INSERT INTO Sequences (SequenceName, CurrentValue, Description)
                        VALUES (@SequenceName, @NewValue, 'Séquence créée manuellement');
                    END";

                    SqlCommand myCommand = new SqlCommand(myQuery, myConnection);
                    myCommand.Parameters.AddWithValue("@SequenceName", sequenceName);
                    myCommand.Parameters.AddWithValue("@NewValue", newValue);

                    myCommand.ExecuteNonQuery();
                    // success is set only after ExecuteNonQuery returns, so any error leaves it
                    // false.
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SetSequenceValue exception: " + ex.Message);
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

            return success;
        }

        /// <summary>
        /// Returns the value at ordinal 1, the second column, of every UniqueIDs row;
        /// createUniqueIDSQL uses the list to avoid drawing a number already taken.
        /// </summary>
        public List<int> getUniqueIdsSQL()
        {
            List<int> ids = new List<int>();
            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";

                    myQuery = "SELECT * FROM UniqueIDs;";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;

                    SqlDataReader reader = myCommand.ExecuteReader();
                    while (reader.Read())
                    {
                        // There is no IsDBNull check here: a NULL or non-int value throws, the
                        // catch logs it, and the ids read so far are returned.
                        int id = reader.GetInt32(1);
                        ids.Add(id);
                    }
                    reader.Close();
                    reader.Dispose();

                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL("getUniqueIdsSQL exception:" + error);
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

            return ids;
        }
        /// <summary>
        /// Draws a random six-digit number absent from UniqueIDs, inserts it with userId through
        /// createUniqueID1SQL and returns it.
        /// </summary>
        public int createUniqueIDSQL(int userId)
        {
            Random random = new Random();

            List<int> idsExisting = getUniqueIdsSQL();
            int uniqueId = 0;

            try
            {
                // With no existing ids, any draw is accepted; otherwise the loop redraws until the
                // number is absent from the list, so drawing 123456 while it is listed causes
                // another draw.
                if (idsExisting == null || idsExisting.Count == 0)
                {
                    // Random.Next excludes its upper bound, so draws fall between 100000 and
                    // 999998 inclusive.
                    uniqueId = random.Next(100000, 999999);
                } 
                else
                {
                    do
                    {
                        uniqueId = random.Next(100000, 999999);
                    } while (idsExisting.Contains(uniqueId));
                }

                // createUniqueID1SQL catches its own errors, so uniqueId is returned even when its
                // insert failed.
                createUniqueID1SQL(uniqueId, userId);
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL("createUniqueIDSQL exception:" + error);

            }

            return uniqueId;
        }
        /// <summary>
        /// Inserts one UniqueIDs row pairing Id with userId through the write connection; errors
        /// are logged only.
        /// </summary>
        public void createUniqueID1SQL(int Id, int userId)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "INSERT INTO UniqueIDs([uniqueId],[userId]) VALUES (@Id,@userId);";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@Id", SqlDbType.Int).Value = Id;
                    myCommand.Parameters.Add("@userId", SqlDbType.Int).Value = userId;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AjouteDebugSQL("createUniqueID1SQL error="+ex.Message);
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
        /// Reads Computers rows into TVTComputer objects: mode 1 by compteur, 2 by PCName, 3 by
        /// MAC, 4 by compteurEVW, and any other mode the whole table sorted by PCName. id is used
        /// by modes 1 and 4, name by modes 2 and 3.
        /// </summary>
        public List<TVTComputer> getTVTComputersSQL(int id, string name, int mode)
        {
            List<TVTComputer> listMedias = new List<TVTComputer>();

            SqlConnection myConnection = null;

            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "";
                    switch (mode)
                    {
                        case 1:
                            myQuery = "SELECT * FROM Computers WHERE Computers.compteur=@id;";
                            break;
                        case 2:
                            myQuery = "SELECT * FROM Computers WHERE Computers.PCName=@name;";
                            break;
                        case 3:
                            myQuery = "SELECT * FROM Computers WHERE Computers.MAC=@name;";
                            break;
                        case 4: // compteurEVW
                            myQuery = "SELECT * FROM Computers WHERE Computers.compteurEVW=@id;";
                            break;
                        default:
                            myQuery = "SELECT * FROM Computers ORDER BY Computers.PCName;";
                            break;
                    }

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    if (mode == 1 || mode == 4)
                    {
                        myCommand.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    if (mode == 2 || mode == 3)
                    {
                        // A null name becomes '', so modes 2 and 3 then match rows whose PCName or
                        // MAC is an empty string, never NULL rows.
                        myCommand.Parameters.Add("@name", SqlDbType.NVarChar, -1).Value = name ?? "";
                    }

                    // All twenty columns are read by ordinal, so the table's column order must
                    // match the mapping below; a column whose type differs from its Get call
                    // throws, ending the loop with the rows read so far.
                    SqlDataReader reader = myCommand.ExecuteReader();
                    while (reader.Read())
                    {
                        TVTComputer user = new TVTComputer();
                        if (!reader.IsDBNull(0))
                            user.compteur = reader.GetInt32(0);
                        if (!reader.IsDBNull(1))
                            user.company_ID = reader.GetInt32(1);
                        if (!reader.IsDBNull(2))
                            user.PCName = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            user.type = reader.GetInt32(3);
                        if (!reader.IsDBNull(4))
                            user.machineCode = reader.GetString(4);
                        if (!reader.IsDBNull(5))
                            user.MAC = reader.GetString(5);
                        if (!reader.IsDBNull(6))
                            user.Level = reader.GetInt32(6);
                        if (!reader.IsDBNull(7))
                            user.Param1 = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            user.Param2 = reader.GetString(8);
                        if (!reader.IsDBNull(9))
                            user.Param3 = reader.GetString(9);
                        if (!reader.IsDBNull(10))
                            user.Param4 = reader.GetString(10);
                        if (!reader.IsDBNull(11))
                            user.Param5 = reader.GetString(11);

                        // Ordinals 12, 14 and 15 are read with GetDateTime, so those columns must
                        // hold date and time values.
                        if (!reader.IsDBNull(12))
                            user.lastModified = reader.GetDateTime(12);
                        if (!reader.IsDBNull(13))
                            user.compteurEVW = reader.GetInt32(13);
                        if (!reader.IsDBNull(14))
                            user.dateCommande = reader.GetDateTime(14);
                        if (!reader.IsDBNull(15))
                            user.dateFinGarantie = reader.GetDateTime(15);
                        if (!reader.IsDBNull(16))
                            user.numeroSerie = reader.GetString(16);
                        if (!reader.IsDBNull(17))
                            user.numeroCommande = reader.GetString(17);
                        if (!reader.IsDBNull(18))
                            user.site = reader.GetString(18);
                        if (!reader.IsDBNull(19))
                            user.state = reader.GetInt32(19);

                        listMedias.Add(user);
                    }
                    reader.Close();
                    reader.Dispose();

                    myCommand.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                AjouteDebugSQL(this.error);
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
            // After a failure, this is the partly filled list, and the message is in this.error.
            return listMedias;
        }
    }
}
