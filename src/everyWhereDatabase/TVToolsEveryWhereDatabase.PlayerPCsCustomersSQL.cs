/*
 * Reads and updates rows of the Computers and Customers tables in a SQL Server database through
 * System.Data.SqlClient. Each method opens its own connection from myConnectionString and runs
 * parameterised commands on it. In finally it closes and disposes that connection, so nothing
 * stays open between calls. Every method first checks the shared field ok: when it is not 1, the
 * method returns an empty list, empty string, null, false or 0 without touching the database.
 * Exceptions are caught, their message goes to AjouteDebugSQL, and the caller gets a fixed text in
 * the ref errorT plus whatever result was built before the failure. getPlayerPCListSQL also reads,
 * and may write, the shared bufVX array.
 */
using System;
using System.Collections.Generic;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {

       /// <summary>
       /// Loads the Computers rows of every company in companyIDs into one list. The companies are
       /// taken in array order, and each company's rows are sorted by PCName, so the list is
       /// grouped by company first and by name second. An empty array gives an empty list. A
       /// company ID that appears twice in the array adds that company's rows twice. One connection
       /// serves the whole loop.
       /// </summary>
       public List<QuaviZo.sources.TVToolsResponseComputersEVW> getPlayerPCList1SQL(int[] companyIDs, ref string errorT)
        {
            List<QuaviZo.sources.TVToolsResponseComputersEVW> computers = new List<QuaviZo.sources.TVToolsResponseComputersEVW>();

            System.Data.SqlClient.SqlConnection connection = null;
            // When ok is not 1 the method returns the empty list at once, without opening a
            // connection and without writing errorT.
            if (ok != 1)
            {
                return computers;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // Each pass builds, runs and disposes its own command and reader on the shared
                    // connection. The reader is closed at the end of the pass; without that, the
                    // next ExecuteReader on this connection would fail unless the connection
                    // string enables multiple active result sets.
                    foreach (int companyID in companyIDs)
                    {
                        string ExecSQLString = "SELECT * FROM Computers WHERE (Computers.company_ID=@CompanyID) ORDER BY Computers.PCName;";
                        System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);
                        insertCommand.Connection = connection;
                        // The company ID is bound as a typed Int parameter rather than spliced
                        // into the SQL text, so the same query text serves every pass.
                        insertCommand.Parameters.Add("@CompanyID", System.Data.SqlDbType.Int).Value = companyID;
                        System.Data.SqlClient.SqlDataReader reader = insertCommand.ExecuteReader();
                        // SELECT * is read by column position 0 to 16, so these ordinals follow
                        // the physical column order of the Computers table. Adding, removing or
                        // reordering a column there shifts every field mapped below.
                        while (reader.Read())
                        {

                            QuaviZo.sources.TVToolsResponseComputersEVW computer = new QuaviZo.sources.TVToolsResponseComputersEVW();
                            // A NULL column is skipped, so that property keeps the value the new
                            // object starts with. Positions 0, 3, 4, 6 and 16 are read as int and
                            // the rest as string. A column of any other type makes GetInt32 or
                            // GetString throw, which ends the whole scan in the catch below.
                            if (!reader.IsDBNull(0))
                            {
                                computer.counterID = reader.GetInt32(0);

                            }
                            if (!reader.IsDBNull(1))
                            {
                                computer.PCName = reader.GetString(1);
                            }
                            if (!reader.IsDBNull(2))
                            {
                                computer.machineCode = reader.GetString(2);
                            }
                            if (!reader.IsDBNull(3))
                            {
                                computer.type = reader.GetInt32(3);

                            }
                            if (!reader.IsDBNull(4))
                            {
                                computer.company_ID = reader.GetInt32(4);
                            }
                            if (!reader.IsDBNull(5))
                            {
                                computer.Description = reader.GetString(5);
                            }
                            if (!reader.IsDBNull(6))
                            {
                                computer.MaintenanceType = reader.GetInt32(6);

                            }
                            if (!reader.IsDBNull(7))
                            {
                                computer.MaintenanceLogin = reader.GetString(7);
                            }
                            if (!reader.IsDBNull(8))
                            {
                                computer.MaintenancePassword = reader.GetString(8);
                            }
                            if (!reader.IsDBNull(9))
                            {
                                computer.MaintenanceName = reader.GetString(9);
                            }
                            if (!reader.IsDBNull(10))
                            {
                                computer.S1 = reader.GetString(10);
                            }
                            if (!reader.IsDBNull(11))
                            {
                                computer.S2 = reader.GetString(11);

                            }
                            if (!reader.IsDBNull(12))
                            {
                                computer.S3 = reader.GetString(12);
                            }
                            if (!reader.IsDBNull(13))
                            {
                                computer.S4 = reader.GetString(13);
                            }
                            if (!reader.IsDBNull(14))
                            {
                                computer.S5 = reader.GetString(14);
                            }
                            if (!reader.IsDBNull(15))
                            {
                                computer.S6 = reader.GetString(15);

                            }
                            if (!reader.IsDBNull(16))
                            {
                                computer.level = reader.GetInt32(16);
                            }

                            // The object is added only after all 17 columns are mapped. A throw
                            // partway through a row loses that row, but rows added earlier stay in
                            // the returned list.
                            computers.Add(computer);

                        }
                        // Closing the reader here frees the connection for the next company's
                        // command.
                        reader.Close();
                        reader.Dispose();
                        insertCommand.Dispose(); 

                    }


                }
            }
            catch (Exception e)
            {


                // The exception text goes only to the debug log; the caller sees a fixed message.
                // errorT is written only on failure, so a caller that wants to tell a partial list
                // from a complete one has to clear errorT before the call and test it after.
                AjouteDebugSQL("getPlayerPCList1SQL  errorT=" + e.Message);
                errorT = "Database error: failed to get player PC list";

            }
            finally
            {

                // The state test covers a failed Open, where there is nothing to close. Dispose
                // runs on every path that created the connection.
                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return computers;
        }

        /// <summary>
        /// Fetches one Computers row by counterID using the same 17-column mapping as
        /// getPlayerPCList1SQL. It returns null when ok is not 1, when no row matches, or when an
        /// exception occurs before any row is read.
        /// </summary>
        public QuaviZo.sources.TVToolsResponseComputersEVW getPlayerPCSQL(int ID, ref string errorT)
        {
            QuaviZo.sources.TVToolsResponseComputersEVW computer = null;

            System.Data.SqlClient.SqlConnection connection = null;
            if (ok != 1)
            {
                return computer;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    string ExecSQLString = "SELECT * FROM Computers WHERE (Computers.counterID=@ID);";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);
                    insertCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = ID;
                    insertCommand.Connection = connection;
                    System.Data.SqlClient.SqlDataReader reader = insertCommand.ExecuteReader();
                    // If more than one row has this counterID, each pass replaces computer with a
                    // new object, so the last row read is the one returned.
                    while (reader.Read())
                    {



                        computer = new QuaviZo.sources.TVToolsResponseComputersEVW();
                        // These ordinals depend on the Computers table's column order in the same
                        // way as in getPlayerPCList1SQL, so both mappings must be changed
                        // together.
                        if (!reader.IsDBNull(0))
                        {
                            computer.counterID = reader.GetInt32(0);

                        }
                        if (!reader.IsDBNull(1))
                        {
                            computer.PCName = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            computer.machineCode = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            computer.type = reader.GetInt32(3);

                        }
                        if (!reader.IsDBNull(4))
                        {
                            computer.company_ID = reader.GetInt32(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            computer.Description = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            computer.MaintenanceType = reader.GetInt32(6);

                        }
                        if (!reader.IsDBNull(7))
                        {
                            computer.MaintenanceLogin = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            computer.MaintenancePassword = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            computer.MaintenanceName = reader.GetString(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            computer.S1 = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            computer.S2 = reader.GetString(11);

                        }
                        if (!reader.IsDBNull(12))
                        {
                            computer.S3 = reader.GetString(12);
                        }
                        if (!reader.IsDBNull(13))
                        {
                            computer.S4 = reader.GetString(13);
                        }
                        if (!reader.IsDBNull(14))
                        {
                            computer.S5 = reader.GetString(14);
                        }
                        if (!reader.IsDBNull(15))
                        {
                            computer.S6 = reader.GetString(15);

                        }
                        if (!reader.IsDBNull(16))
                        {
                            computer.level = reader.GetInt32(16);
                        }


                    }
                    reader.Close();
                    reader.Dispose();
                    insertCommand.Dispose();

                }
            }
            catch (Exception e)
            {


                // After a failure the return value is null if no row was read yet, or the last row
                // fully or partly mapped before the throw.
                AjouteDebugSQL("getPlayerPCSQL error=" + e.Message);
                errorT = "Database error: failed to get player PC";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return computer;
        }


       /// <summary>
       /// Writes the current local time as text into column S3 of one Computers row. When stop is
       /// true a marker is appended to the time. Nothing is returned, so the caller learns of a
       /// failure only through errorT.
       /// </summary>
       public void metAJourDateDerniereActiviteSQL(int idComputer,bool stop, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            if (ok != 1)
            {
                return;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // Only S3 is touched here. saveComputerSQL also writes S3 from the object it
                    // is given, so a save made with an older object overwrites the time stored
                    // here.
                    string ExecSQLString = "UPDATE Computers SET [S3]=@S3 WHERE (([counterID])=@idComputer);";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);

                    insertCommand.Parameters.Add("@idComputer", System.Data.SqlDbType.Int).Value = idComputer;
                    // DateTime.Now is the server's local time, not UTC, so the stored text follows
                    // the server's time zone.
                    DateTime jour = DateTime.Now;
                    // In a custom format string ':' stands for the culture's time separator.
                    // Fixing the culture to fr-FR keeps it a colon whatever the server's own
                    // culture is. The '-' characters are literal.
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("fr-FR");
                    string maDateFormat = jour.ToString("dd-MM-yyyy HH:mm", ci);
                    // With stop true the text is the 16-character "dd-MM-yyyy HH:mm" form followed
                    // by ", Stop". For an activity at 19:05, for example, the text ends in "19:05,
                    // Stop" rather than "19:05".
                    if (stop)
                    {
                        maDateFormat = maDateFormat + ", Stop";
                    }
                    int L = maDateFormat.Length;
                    L = L + 1;

                    // The longest value produced here is 16 + 6 = 22 characters, well inside the
                    // declared size of 4000.
                    insertCommand.Parameters.Add("@S3", System.Data.SqlDbType.NVarChar, 4000).Value = maDateFormat;

                    insertCommand.Connection = connection;

                    // The affected-row count from ExecuteNonQuery is ignored. An idComputer with
                    // no matching row changes nothing, and errorT is not set.
                    insertCommand.ExecuteNonQuery();

                    insertCommand.Dispose(); 

                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("metAJourDateDerniereActiviteSQL error=" + e.Message);
                errorT = "Database error: failed to update last activity date";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return;

        }

        /// <summary>
        /// Stores a schedule level number and its display name on one Computers row, in the Level
        /// and S1 columns. It returns true once the UPDATE has run without an exception, and false
        /// when ok is not 1 or on any error.
        /// </summary>
        public bool saveComputerScheduleLevelSQL(int idComputer,int idLevel,string leveName, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            bool value = false;
            if (ok != 1)
            {
                return value;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    string ExecSQLString = "UPDATE Computers SET [Level]=@idLevel,[S1]=@S1 WHERE (([counterID])=@idComputer);";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);

                    // The int idLevel is bound with an NVarChar type, so it goes to the server as
                    // text, for example "5". The server then converts it to the Level column's
                    // type on assignment.
                    insertCommand.Parameters.Add("@idLevel", System.Data.SqlDbType.NVarChar, 255).Value = idLevel;

                    insertCommand.Parameters.Add("@idComputer", System.Data.SqlDbType.Int).Value = idComputer;

                    // A null or empty name is stored as an empty string, never as NULL. A
                    // non-empty name is sent with a declared size of 4000, and SqlParameter cuts
                    // longer strings down to that size.
                    if ((leveName == null) || (leveName == ""))
                    {
                        insertCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L2 = leveName.Length;
                        L2 = L2 + 1;
                        insertCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, 4000).Value = leveName;
                    }

                    insertCommand.Connection = connection;

                    insertCommand.ExecuteNonQuery();

                    insertCommand.Dispose();
                    // value turns true only after ExecuteNonQuery returns, so any exception leaves
                    // it false. An unknown idComputer still gives true, because the matched-row
                    // count is not checked.
                    value = true;

                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("saveComputerScheduleLevelSQL error=" + e.Message);
                errorT = "Database error: failed to save computer schedule level";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return value;

        }

        /// <summary>
        /// Renames one Computers row, matched by counterID. It returns true when the UPDATE runs
        /// without an exception, whether or not a row matched.
        /// </summary>
        public bool saveComputerNameSQL(int idComputer, string PCName, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            bool value = false;
            if (ok != 1)
            {
                return value;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    string ExecSQLString = "UPDATE Computers SET [PCName]=@PCName WHERE (([counterID])=@idComputer);";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);

                    // The name is bound exactly as given, with none of the null or empty
                    // substitution the other save methods use. Because the declared size is 255,
                    // SqlParameter cuts a longer name to its first 255 characters.
                    insertCommand.Parameters.Add("@PCName", System.Data.SqlDbType.NVarChar, 255).Value = PCName;

                    insertCommand.Parameters.Add("@idComputer", System.Data.SqlDbType.Int).Value = idComputer;

                    insertCommand.Connection = connection;

                    insertCommand.ExecuteNonQuery();

                    insertCommand.Dispose();
                    value = true;

                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("saveComputerNameSQL error=" + e.Message);
                errorT = "Database error: failed to save computer name";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return value;

        }

    /// <summary>
    /// Writes the maintenance settings, level and S1 to S6 of an existing Computers row, chosen by
    /// computer.counterID. PCName, machineCode, type, company_ID and Description are not written. A
    /// null computer throws inside the try, so the method returns false and sets errorT.
    /// </summary>
    public bool saveComputerSQL(QuaviZo.sources.TVToolsResponseComputersEVW computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            bool value = false;
            if (ok != 1)
            {
                return value;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // Every SET target must have a matching parameter added below. The parameters
                    // are matched by name, so the order they are added in does not matter.
                    string ExecSQLString = "UPDATE Computers SET [MaintenanceType]=@MaintenanceType,[Level]=@Level,[MaintenanceLogin]=@MaintenanceLogin,[MaintenancePassword]=@MaintenancePassword,[MaintenanceName]=@MaintenanceName,[S1]=@S1,[S2]=@S2,[S3]=@S3,[S4]=@S4,[S5]=@S5,[S6]=@S6 WHERE (([counterID])=@counterID);";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);

                    // MaintenanceType and level are ints but are bound as NVarChar(255). They are
                    // sent as text and converted by the server to the column types.
                    insertCommand.Parameters.Add("@MaintenanceType", System.Data.SqlDbType.NVarChar, 255).Value = computer.MaintenanceType;

                    insertCommand.Parameters.Add("@Level", System.Data.SqlDbType.NVarChar, 255).Value = computer.level;

                    insertCommand.Parameters.Add("@counterID", System.Data.SqlDbType.Int).Value = computer.counterID;

                    // All nine string fields follow one rule: null or "" is stored as "", never
                    // NULL, and anything else is sent with a declared size of 4000. Reading the
                    // row back through getPlayerPCSQL therefore gives "" for those properties, not
                    // null.
                    if ((computer.MaintenanceLogin == null) || (computer.MaintenanceLogin == ""))
                    {
                        insertCommand.Parameters.Add("@MaintenanceLogin", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L1 = computer.MaintenanceLogin.Length;
                        L1 = L1 + 1;
                        insertCommand.Parameters.Add("@MaintenanceLogin", System.Data.SqlDbType.NVarChar, 4000).Value = computer.MaintenanceLogin;
                    }
                    if ((computer.MaintenancePassword == null) || (computer.MaintenancePassword == ""))
                    {
                        insertCommand.Parameters.Add("@MaintenancePassword", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L2 = computer.MaintenancePassword.Length;
                        L2 = L2 + 1;
                        insertCommand.Parameters.Add("@MaintenancePassword", System.Data.SqlDbType.NVarChar, 4000).Value = computer.MaintenancePassword;
                    }
                    if ((computer.MaintenanceName == null) || (computer.MaintenanceName == ""))
                    {
                        insertCommand.Parameters.Add("@MaintenanceName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L3 = computer.MaintenanceName.Length;
                        L3 = L3 + 1;
                        insertCommand.Parameters.Add("@MaintenanceName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.MaintenanceName;
                    }
                    // S1 and Level are also written by saveComputerScheduleLevelSQL. Saving an
                    // object whose level and S1 are out of date overwrites the schedule stored
                    // there.
                    if ((computer.S1 == null) || (computer.S1 == ""))
                    {
                        insertCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L4 = computer.S1.Length;
                        L4 = L4 + 1;
                        insertCommand.Parameters.Add("@S1", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S1;
                    }
                    if ((computer.S2 == null) || (computer.S2 == ""))
                    {
                        insertCommand.Parameters.Add("@S2", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L5 = computer.S2.Length;
                        L5 = L5 + 1;
                        insertCommand.Parameters.Add("@S2", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S2;
                    }
                    // S3 is the column metAJourDateDerniereActiviteSQL uses for the activity time.
                    // Whatever S3 the object carries replaces it here, including "" when S3 is
                    // null.
                    if ((computer.S3 == null) || (computer.S3 == ""))
                    {
                        insertCommand.Parameters.Add("@S3", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L6 = computer.S3.Length;
                        L6 = L6 + 1;
                        insertCommand.Parameters.Add("@S3", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S3;
                    }
                    if ((computer.S4 == null) || (computer.S4 == ""))
                    {
                        insertCommand.Parameters.Add("@S4", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L7 = computer.S4.Length;
                        L7 = L7 + 1;
                        insertCommand.Parameters.Add("@S4", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S4;
                    }
                    if ((computer.S5 == null) || (computer.S5 == ""))
                    {
                        insertCommand.Parameters.Add("@S5", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L8 = computer.S5.Length;
                        L8 = L8 + 1;
                        insertCommand.Parameters.Add("@S5", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S5;
                    }
                    if ((computer.S6 == null) || (computer.S6 == ""))
                    {
                        insertCommand.Parameters.Add("@S6", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L9 = computer.S6.Length;
                        L9 = L9 + 1;
                        insertCommand.Parameters.Add("@S6", System.Data.SqlDbType.NVarChar, 4000).Value = computer.S6;
                    }
         

                    insertCommand.Connection = connection;

                    insertCommand.ExecuteNonQuery();

                    insertCommand.Dispose();
                    // true means the statement ran, not that a row with this counterID exists.
                    value = true;

                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("saveComputerSQL error=" + e.Message);
                errorT = "Database error: failed to save computer";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return value;

        }

    /// <summary>
    /// Builds one '!'-separated string of computers for the given companies instead of a list of
    /// objects. When ok is not 1 the result is "". Otherwise it always starts with the value of
    /// bufVX[8], even when the query fails or finds no rows.
    /// </summary>
    public string getPlayerPCListSQL(int[] companyIDs,ref string errorT)
        {
            string playerPCList = "";

            System.Data.SqlClient.SqlConnection connection = null;
            if (ok != 1)
            {
                return playerPCList;
            }

            // A zero in bufVX[8] is replaced by 60 and written back into the shared array. Later
            // calls, and any other code that reads bufVX, then see 60 instead of 0.
            if (bufVX[8] == 0)
            {
                bufVX[8] = 60;
            }
            playerPCList = bufVX[8].ToString();

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // Company IDs are handled in array order, and each company's rows are sorted
                    // by PCName. A duplicated ID repeats that company's entries.
                    foreach (int companyID in companyIDs)
                    {
                        string ExecSQLString = "SELECT * FROM Computers WHERE (Computers.company_ID=@CompanyID) ORDER BY Computers.PCName;";
                        System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);
                        insertCommand.Connection = connection;
                        insertCommand.Parameters.Add("@CompanyID", System.Data.SqlDbType.Int).Value = companyID;
                        System.Data.SqlClient.SqlDataReader reader = insertCommand.ExecuteReader();
                        while (reader.Read())
                        {

                            // The type column is found by name rather than by position. A NULL
                            // type makes GetInt32 throw; the scan then stops in the catch, and the
                            // string built so far is returned.
                            int type = reader.GetInt32(reader.GetOrdinal("type"));
                            // Only rows whose type is 1 are left out. Every other type value, 0
                            // included, is listed.
                            if ((type != 1) && reader["PCName"] != null && reader["counterID"] != null)
                            {
                                // Each kept row adds exactly three fields, in the fixed order
                                // name, counterID, company. For example, with bufVX[8] at 0 and
                                // company 3 holding Alpha (id 5, type 0), Beta (id 7, type 1) and
                                // Gamma (id 9, type 2), the result is "60!Alpha!5!3!Gamma!9!3".
                                playerPCList = playerPCList + "!" + reader["PCName"].ToString();
                                playerPCList = playerPCList + "!" + reader["counterID"].ToString();
                                // The company number comes from the loop variable, not from the
                                // row. The WHERE clause makes it equal to the row's company_ID.
                                playerPCList = playerPCList + "!" + companyID.ToString();

                            }



                        }
                        reader.Close();
                        reader.Dispose();
                        insertCommand.Dispose(); 

                    }


                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("getPlayerPCListSQL error=" + e.Message);
                errorT = "Database error: failed to get player PC list";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return playerPCList;
        }

        /// <summary>
        /// Returns Customers rows mapped into objects. A status of 0 means no filter; any other
        /// value returns only the customers whose Status column equals it.
        /// </summary>
        public List<QuaviZo.sources.TVToolsResponseCustomerEVW> getCustomerListSQL(int status, ref string errorT)
        {
            List<QuaviZo.sources.TVToolsResponseCustomerEVW> customers = new List<QuaviZo.sources.TVToolsResponseCustomerEVW>();

            System.Data.SqlClient.SqlConnection connection = null;
            if (ok != 1)
            {
                return customers;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    string ExecSQLString = "";
                    // The two branches sort differently: the unfiltered list is ordered by
                    // LastName, and the filtered list by FirstName.
                    if (status == 0)
                    {
                        ExecSQLString = "SELECT * FROM Customers ORDER BY Customers.LastName;";

                    }
                    else
                    {
                        ExecSQLString = "SELECT * FROM Customers WHERE (Customers.Status=@status) ORDER BY Customers.FirstName;";

                    }
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);
                    insertCommand.Connection = connection;
                    // @status is added only when the query text refers to it. This test must stay
                    // in step with the branch that chooses the SQL text.
                    if (status != 0)
                    {
                        insertCommand.Parameters.Add("@status", System.Data.SqlDbType.Int).Value = status;
                    }
                    System.Data.SqlClient.SqlDataReader reader = insertCommand.ExecuteReader();
                    // Columns 0 to 23 are read by position from SELECT *, so the mapping below
                    // depends on the Customers table's column order. A NULL column leaves its
                    // property untouched. Ints, strings and two DateTime values are read by fixed
                    // position, and a type mismatch throws and ends the list early.
                    while (reader.Read())
                    {



                        // The variable named computer holds a customer object here.
                        QuaviZo.sources.TVToolsResponseCustomerEVW computer = new QuaviZo.sources.TVToolsResponseCustomerEVW();
                        if (!reader.IsDBNull(0))
                        {
                            computer.counter = reader.GetInt32(0);

                        }
                        if (!reader.IsDBNull(1))
                        {
                            computer.Title = reader.GetInt32(1);

                        }
                        if (!reader.IsDBNull(2))
                        {
                            computer.FirstName = reader.GetString(2);

                        }
                        if (!reader.IsDBNull(3))
                        {
                            computer.LastName = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            computer.Address1 = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            computer.Address2 = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            computer.Town = reader.GetString(6);

                        }
                        if (!reader.IsDBNull(7))
                        {
                            computer.Zip = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            computer.State = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            computer.Country = reader.GetInt32(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            computer.Language = reader.GetInt32(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            computer.Location = reader.GetInt32(11);

                        }
                        if (!reader.IsDBNull(12))
                        {
                            computer.Tariff = reader.GetInt32(12);
                        }
                        if (!reader.IsDBNull(13))
                        {
                            computer.Status = reader.GetInt32(13);
                        }
                        if (!reader.IsDBNull(14))
                        {
                            computer.PIN = reader.GetString(14);

                        }
                        if (!reader.IsDBNull(15))
                        {
                            // RightStart and RightEnd are read with GetDateTime only when the
                            // column is not NULL, so a missing date leaves the property as the new
                            // object set it.
                            computer.RightStart = reader.GetDateTime(15);
                        }

                        if (!reader.IsDBNull(16))
                        {
                            computer.RightEnd = reader.GetDateTime(16);
                        }
                        if (!reader.IsDBNull(17))
                        {
                            computer.LocationName = reader.GetString(17);

                        }
                        if (!reader.IsDBNull(18))
                        {
                            computer.TariffName = reader.GetString(18);
                        }
                        if (!reader.IsDBNull(19))
                        {
                            computer.customerGroup = reader.GetInt32(19);
                        }
                        if (!reader.IsDBNull(20))
                        {
                            computer.customerGroupName = reader.GetString(20);

                        }
                        if (!reader.IsDBNull(21))
                        {
                            computer.company = reader.GetInt32(21);
                        }
                        if (!reader.IsDBNull(22))
                        {
                            computer.companyName = reader.GetString(22);
                        }
                        if (!reader.IsDBNull(23))
                        {
                            computer.kodiLanguage = reader.GetInt32(23);

                        }

                        // On an exception partway through, customers already added are still
                        // returned, and errorT carries the fixed message.
                        customers.Add(computer);

                    }
                    reader.Close();
                    reader.Dispose();
                    insertCommand.Dispose(); 

                }
            }
            catch (Exception e)
            {


                AjouteDebugSQL("getCustomerListSQL error=" + e.Message);
                errorT = "Database error: failed to get customer list";

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return customers;
        }

    /// <summary>
    /// Inserts one Customers row from the given object and returns the identity value the insert
    /// generated. It returns 0 both when ok is not 1 and when any step throws, including a null
    /// customer object.
    /// </summary>
    public int insertCustomerSQL(QuaviZo.sources.TVToolsResponseCustomerEVW computer, ref string errorT)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            int value = 0;
            if (ok != 1)
            {
                return 0;
            }

            try
            {
                connection = new System.Data.SqlClient.SqlConnection(myConnectionString);
                if (connection != null)
                {
                    connection.Open();
                    // The 21 fixed columns here and the 21 placeholders below are written in the
                    // same order, and each placeholder must stay at its column's position.
                    // Inserting a column in one list but not the other shifts every value after
                    // it.
                    string ExecSQLString = "INSERT INTO Customers([Title],[FirstName],[LastName],[Address1],[Address2],[Town],[Zip],[State],[Country],[Language],[Tariff],[Status],[PIN],[Location],[LocationName],[TariffName],[customerGroup],[customerGroupName],[company],[companyName],[kodiLanguage]";
                    // Each of RightStart and RightEnd is tested three times, for its column, its
                    // placeholder and its parameter. All three tests must agree, or the column
                    // count, value count and parameters fall out of step. A column that is left
                    // out receives the table's default.
                    if (computer.RightStart != null)
                    {
                        ExecSQLString = ExecSQLString + ",[RightStart]";
                    }

                    if (computer.RightEnd != null)
                    {
                        ExecSQLString = ExecSQLString + ",[RightEnd]";
                    }

                    // With both dates set the statement ends
                    // "[kodiLanguage],[RightStart],[RightEnd]) VALUES
                    // (...,@kodiLanguage,@maDate,@maDate1);". With neither set, both lists end at
                    // kodiLanguage.
                    ExecSQLString = ExecSQLString + ") VALUES (";


                	ExecSQLString = ExecSQLString + "@Title,";
                	ExecSQLString = ExecSQLString + "@FirstName,";
                	ExecSQLString = ExecSQLString + "@LastName,";
                    ExecSQLString = ExecSQLString + "@Address1,";
                	ExecSQLString = ExecSQLString + "@Address2,";
                	ExecSQLString = ExecSQLString + "@Town,";
                	ExecSQLString = ExecSQLString + "@Zip,";
                	ExecSQLString = ExecSQLString + "@State,";
                	ExecSQLString = ExecSQLString + "@Country,";
                	ExecSQLString = ExecSQLString + "@Language,";
                	ExecSQLString = ExecSQLString + "@Tariff,";
                	ExecSQLString = ExecSQLString + "@Status,";
                	ExecSQLString = ExecSQLString + "@PIN,";
                	ExecSQLString = ExecSQLString + "@Location,";
                	ExecSQLString = ExecSQLString + "@LocationName,";
                    ExecSQLString = ExecSQLString + "@TariffName,";
                	ExecSQLString = ExecSQLString + "@customerGroup,";
                    ExecSQLString = ExecSQLString + "@customerGroupName,";
                	ExecSQLString = ExecSQLString + "@company,";
                	ExecSQLString = ExecSQLString + "@companyName,";
                	ExecSQLString = ExecSQLString + "@kodiLanguage";

                    if (computer.RightStart != null)
                    {
                        ExecSQLString = ExecSQLString + ",@maDate";
                    }
                    if (computer.RightEnd != null)
                    {
                        ExecSQLString = ExecSQLString + ",@maDate1";
                    }
                    ExecSQLString = ExecSQLString + ");";
                    System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(ExecSQLString);
                    if (computer.RightStart != null)
                    {
                        // The dates are bound as SqlDbType.DateTime under the names @maDate and
                        // @maDate1, which the placeholders above use in place of the column names.
                        insertCommand.Parameters.Add("@maDate", System.Data.SqlDbType.DateTime).Value = computer.RightStart;

                    }
                    if (computer.RightEnd != null)
                    {
                        insertCommand.Parameters.Add("@maDate1", System.Data.SqlDbType.DateTime).Value = computer.RightEnd;

                    }
                    // The nine integer fields are bound every time, with no substitution.
                    insertCommand.Parameters.Add("@Title", System.Data.SqlDbType.Int).Value = computer.Title;
                    insertCommand.Parameters.Add("@Country", System.Data.SqlDbType.Int).Value = computer.Country;
                    insertCommand.Parameters.Add("@Language", System.Data.SqlDbType.Int).Value = computer.Language;
                    insertCommand.Parameters.Add("@Tariff", System.Data.SqlDbType.Int).Value = computer.Tariff;
                    insertCommand.Parameters.Add("@Status", System.Data.SqlDbType.Int).Value = computer.Status;
                    insertCommand.Parameters.Add("@Location", System.Data.SqlDbType.Int).Value = computer.Location;
                    insertCommand.Parameters.Add("@customerGroup", System.Data.SqlDbType.Int).Value = computer.customerGroup;
                    insertCommand.Parameters.Add("@company", System.Data.SqlDbType.Int).Value = computer.company;
                    insertCommand.Parameters.Add("@kodiLanguage", System.Data.SqlDbType.Int).Value = computer.kodiLanguage;
                    // The ten string fields follow the same rule as in saveComputerSQL: null or ""
                    // is stored as "", and anything else is sent with a declared size of 4000.
                    if ((computer.FirstName == null) || (computer.FirstName == ""))
                    {
                        insertCommand.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L1 = computer.FirstName.Length;
                        L1 = L1 + 1;
                        insertCommand.Parameters.Add("@FirstName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.FirstName;
                    }
                    if ((computer.LastName == null) || (computer.LastName == ""))
                    {
                        insertCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L1 = computer.LastName.Length;
                        L1 = L1 + 1;
                        insertCommand.Parameters.Add("@LastName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.LastName;
                    }
                    if ((computer.Address1 == null) || (computer.Address1 == ""))
                    {
                        insertCommand.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L1 = computer.Address1.Length;
                        L1 = L1 + 1;
                        insertCommand.Parameters.Add("@Address1", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Address1;
                    }
                    if ((computer.Address2 == null) || (computer.Address2 == ""))
                    {
                        insertCommand.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L2 = computer.Address2.Length;
                        L2 = L2 + 1;
                        insertCommand.Parameters.Add("@Address2", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Address2;
                    }
                    if ((computer.Town == null) || (computer.Town == ""))
                    {
                        insertCommand.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L3 = computer.Town.Length;
                        L3 = L3 + 1;
                        insertCommand.Parameters.Add("@Town", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Town;
                    }
                    if ((computer.Zip == null) || (computer.Zip == ""))
                    {
                        insertCommand.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L4 = computer.Zip.Length;
                        L4 = L4 + 1;
                        insertCommand.Parameters.Add("@Zip", System.Data.SqlDbType.NVarChar, 4000).Value = computer.Zip;
                    }
                    if ((computer.State == null) || (computer.State == ""))
                    {
                        insertCommand.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L5 = computer.State.Length;
                        L5 = L5 + 1;
                        insertCommand.Parameters.Add("@State", System.Data.SqlDbType.NVarChar, 4000).Value = computer.State;
                    }
                    if ((computer.PIN == null) || (computer.PIN == ""))
                    {
                        insertCommand.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L6 = computer.PIN.Length;
                        L6 = L6 + 1;
                        insertCommand.Parameters.Add("@PIN", System.Data.SqlDbType.NVarChar, 4000).Value = computer.PIN;
                    }
                    if ((computer.LocationName == null) || (computer.LocationName == ""))
                    {
                        insertCommand.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L7 = computer.LocationName.Length;
                        L7 = L7 + 1;
                        insertCommand.Parameters.Add("@LocationName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.LocationName;
                    }
                    if ((computer.TariffName == null) || (computer.TariffName == ""))
                    {
                        insertCommand.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L8 = computer.TariffName.Length;
                        L8 = L8 + 1;
                        insertCommand.Parameters.Add("@TariffName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.TariffName;
                    }
                    if ((computer.customerGroupName == null) || (computer.customerGroupName == ""))
                    {
                        insertCommand.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L9 = computer.customerGroupName.Length;
                        L9 = L9 + 1;
                        insertCommand.Parameters.Add("@customerGroupName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.customerGroupName;
                    }
                    if ((computer.companyName == null) || (computer.companyName == ""))
                    {
                        insertCommand.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, 255).Value = "";

                    }
                    else
                    {
                        int L10 = computer.companyName.Length;
                        L10 = L10 + 1;
                        insertCommand.Parameters.Add("@companyName", System.Data.SqlDbType.NVarChar, 4000).Value = computer.companyName;
                    }

                    // The connection is attached after all parameters are added. Only
                    // ExecuteNonQuery needs it to be set.
                    insertCommand.Connection = connection;

                    insertCommand.ExecuteNonQuery();

                    // @@Identity gives the last identity value generated in this session. It
                    // therefore runs on the same open connection, straight after the insert and
                    // before finally closes it.
                    ExecSQLString = "Select @@Identity";

                    insertCommand.CommandText = ExecSQLString;

                    // Convert.ToInt32 turns the scalar into an int. This becomes the return value
                    // only when no earlier step has thrown.
                    value = System.Convert.ToInt32(insertCommand.ExecuteScalar());

                    insertCommand.Dispose();
                }
            }
            catch (Exception e)
            {


                // Log lines for this method carry the tag addCustomerSQL, not the method's name,
                // so that is the text to search for in the debug log.
                AjouteDebugSQL("addCustomerSQL error=" + e.Message);
                errorT = "Database error: failed to add customer";

            }
            finally
            {

                // Closing and disposing here ends the session, so the identity query above must
                // stay before this point.
                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return value;
        }





    }


        }
