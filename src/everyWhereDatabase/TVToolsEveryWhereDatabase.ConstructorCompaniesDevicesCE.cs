/*
 * Opens a SQL Server Compact, SQL Server or Jet connection string for a device and company
 * database, then reads and writes the mainOptions, Companies and Computers tables through the
 * SqlServerCe client. The constructor only builds myConnectionString and sets ok to 0.
 * chargeOptionsCE must succeed next, because it is the only code here that sets ok to 1, and each
 * later CE method returns its default value while ok is not 1. Every database method opens its own
 * connection, reports failures through a ref error string instead of throwing, and closes and
 * disposes the connection in finally. The device methods read a licence limit through searchKey
 * and extraitMatru before they count and insert rows in Computers.
 */
using System;
using System.Data;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {

        /// <summary>
        /// typeDB1 picks the provider: 1 builds a SQL Server Compact string, 2 a SQL Server string
        /// for the tvtoolsEVW catalog, and any other value a Jet OLEDB string. dataSource is placed
        /// in the string as given, and the CE and Jet strings both carry the same pwd value.
        /// </summary>
        public TVToolsEveryWhereDatabase(int typeDB1, string dataSource, string sqlOptions = "")
        {
            this.typeDB = typeDB1;
            string pwd = "YOUR_DB_PASSWORD";
            // The default log name sits next to the database file, for example "data.sdf" gives
            // "data.sdf.log". Only the SQL Server branch replaces it.
            this.debugFilename = dataSource + ".log";

            switch (typeDB)
            {
                case 1: // CE

                    myConnectionString = "Data Source=" + dataSource + ";Persist Security Info=false;password=" + pwd + ";";
                    break;
                case 2: // SQL
                    myConnectionString = "Data Source = " + dataSource;
                    // With no sqlOptions the string uses Windows authentication. Otherwise the
                    // options are placed between the data source and the catalog, so dataSource
                    // "srv" with sqlOptions "User Id=u" gives "Data Source = srv;User Id=u;
                    // Initial Catalog = tvtoolsEVW".
                    if (sqlOptions == "")
                        myConnectionString += "; Trusted_Connection = true; Initial Catalog = tvtoolsEVW";
                    else
                        myConnectionString += ";" + sqlOptions + "; Initial Catalog = tvtoolsEVW";
                    // For SQL Server, dataSource names a server rather than a file, so the log
                    // goes to logEVW.txt in the application base directory.
                    this.debugFilename = AppDomain.CurrentDomain.BaseDirectory + "logEVW.txt";
                    break;
                default:
                    // Every typeDB value other than 1 and 2 falls through to this Jet 4.0
                    // provider.
                    string provider = "Microsoft.Jet.OLEDB.4.0";
                    this.myConnectionString = "Provider=" + provider + ";Data Source=" + dataSource + ";Persist Security Info=false;Jet OLEDB:Database Password=" + pwd + ";";
                    break;
            }
            // Building the string does not open anything. ok stays 0 until chargeOptionsCE reads a
            // mainOptions row, and each CE method checks ok before it touches the database.
            this.ok = 0;

        }

        /// <summary>
        /// Returns 0 for null, empty, non-numeric or out-of-range text. For example "42" gives 42
        /// and "abc" or "99999999999" gives 0. This lets callers parse database fields without
        /// catching exceptions, but a stored 0 cannot be told apart from a failure.
        /// </summary>
        public int myIntParse(string source)
        {
            if (source == null || source == "") { return 0; }
            try { return Int32.Parse(source); } catch { }
            return 0;
        }

        /// <summary>
        /// Delegates to QuaviZo.sources.basicParametersClass.getArgument. The device methods below
        /// use it with positions 1 to 7 to pull single values out of the packed S4 and S5 columns.
        /// </summary>
        public string getArgument(string source, int num)
        {
            return QuaviZo.sources.basicParametersClass.getArgument(source, num);
        }

        #region calculeHash
        /// <summary>
        /// Adds up the UTF-16 code units of name, so order does not matter. "AB" and "BA" both give
        /// 65 + 66 = 131. Null or empty input gives 0.
        /// </summary>
        public uint calculeHash(string name)
        {

            if (name == null || name.Length == 0)
                return 0;

            uint hash = 0;

            for (int i = 0, len = name.Length; i < len; i++)
            {
                // uint addition wraps around on overflow in the default unchecked context, so very
                // long strings still return a value.
                hash += (uint)(name[i]);
            }
            return hash;
        }
        #endregion
 
        


        #region chargeOptionsCE

        /// <summary>
        /// Loads the first row of mainOptions into the bufSX string slots and the bufVX integer
        /// slots, for indexes 0 to optionsNumber - 1. It returns true and sets ok to 1 only when a
        /// row was read. With an empty table, or when an exception occurs, ok is left unchanged and
        /// errorT holds the message.
        /// </summary>
        public bool chargeOptionsCE(ref string errorT)
        {

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            bool isOK = false;
            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();


                    string selectSQL = "SELECT * FROM mainOptions;";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Connection = myConnection;
                    // CloseConnection makes closing the reader also close the connection. That is
                    // why finally checks State before it calls Close, and still disposes the
                    // connection either way.
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader(CommandBehavior.CloseConnection);
                    int count = myReader1.FieldCount;

                    if (myReader1.Read() == true)
                    {
                        int i = 0;


                        // Slot i reads the columns numbered i + 1, so i = 0 reads bufSX1 and
                        // bufVX1. A column missing from the table throws inside the loop, and
                        // slots already filled keep their new values.
                        for (i = 0; i < optionsNumber; i++)
                        {
                            string col = "bufSX" + (i + 1).ToString();

                            // A database NULL comes back as DBNull, not null, so this test passes.
                            // DBNull converts to "", which leaves bufSX empty and makes myIntParse
                            // put 0 in bufVX.
                            if (myReader1[col] != null)
                            {
                                bufSX[i] = myReader1[col].ToString();
                            }
                            col = "bufVX" + (i + 1).ToString();
                            if (myReader1[col] != null)
                            {


                                string tmptxt = myReader1[col].ToString();
                                bufVX[i] = myIntParse(tmptxt);

                            }
                        }


                        // This is the only place ok becomes 1. That unlocks every CE method that
                        // follows.
                        ok = 1;
                        isOK = true;
                    }

                    myReader1.Close();
                    myReader1.Dispose();





                }
            }
            catch (System.Exception ex)
            {
                // No exception leaves this method. The caller learns of a failure only through the
                // false return and the text in errorT.
                errorT = ex.Message;

            }
            finally
            {
                // Runs on both success and failure, so each call releases its connection. No
                // connection is kept between calls.
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return isOK;
        }
        #endregion
        #region connect
        /// <summary>
        /// Returns the companyID of the first Companies row whose Name and password both match, as
        /// a string. It returns "0" when ok is not 1, when nothing matches, or on error. Null
        /// company or password is sent as "", which only matches empty stored values.
        /// </summary>
        public string ConnectCE(string myPassword, string myCompany, ref string errorT)
        {
            string myCompanyID = "0";

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;

            if (ok != 1)
                return myCompanyID;

            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();
                    // The schema step runs on this same open connection before the lookup. Its
                    // errors land in errorT without stopping the query, so a later exception
                    // message replaces that text.
                    updateDatabaseDefinitionCE(ref myConnection, ref errorT);


                    // The ? markers are bound by position, so the parameters must be added in the
                    // order Name then password, whatever names they carry.
                    string selectSQL = "SELECT * FROM Companies WHERE (((Companies.Name)=?) AND ((Companies.password)=?));";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Parameters.AddWithValue("@Name", myCompany ?? "");
                    myReader1CMD.Parameters.AddWithValue("@password", myPassword ?? "");
                    myReader1CMD.Connection = myConnection;
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader(CommandBehavior.CloseConnection);

                    if (myReader1.Read() == true)
                    {


                        myCompanyID = myReader1["companyID"].ToString();

                    }

                    myReader1.Close();
                    myReader1.Dispose();





                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return myCompanyID;
        }
        #endregion


        #region searchKey
        /// <summary>
        /// Picks the key lookup from typeDB: 1 goes to the CE query and 2 to searchKeySQL. Any
        /// other value returns "0", which the device methods treat as "no key" and so keep the
        /// default limit of 2.
        /// </summary>
        public string searchKey(int id, ref string errorT)
        {
            if (typeDB == 1)
                return searchKeyCE(id, ref errorT);
            if (typeDB == 2)
                return searchKeySQL(id, ref errorT);
            return "0";
        }
        /// <summary>
        /// Reads the key column of the Companies row with companyID = id. It returns "0" when ok is
        /// not 1, when no row matches, or on error. Because the id is an int, the text placed in
        /// the SQL can only be digits and a sign.
        /// </summary>
        public string searchKeyCE(int id, ref string errorT)
        {
            string myKey = "0";

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            if (ok != 1)
                return myKey;


            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();


                    string selectSQL = "SELECT * FROM Companies WHERE ((Companies.companyID)=" + id.ToString() + ");";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Connection = myConnection;
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader(CommandBehavior.CloseConnection);

                    if (myReader1.Read() == true)
                    {


                        myKey = myReader1["key"].ToString();

                    }

                    myReader1.Close();
                    myReader1.Dispose();





                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return myKey;
        }
        #endregion
        #region changeCompany
        /// <summary>
        /// Sets Name and password on the Companies row with companyID = id, sending null values as
        /// "". If no row has that id, nothing changes and no error is reported.
        /// </summary>
        public string changeCompanyCE(int id, string company, string password, ref string errorT)
        {
            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            if (ok != 1)
                return "not ok";

            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();

                    string sql = "UPDATE Companies SET Companies.[Name]=?, Companies.[password]=?";
                    sql = sql + " WHERE ((Companies.companyID)=" + id.ToString() + ");";
                    System.Data.SqlServerCe.SqlCeCommand myCommand = new System.Data.SqlServerCe.SqlCeCommand(sql);
                    myCommand.Parameters.AddWithValue("@Name", company ?? "");
                    myCommand.Parameters.AddWithValue("@password", password ?? "");
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();


                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            // Every path that gets past the ok check returns this text, even after an exception.
            // errorT is the only sign of a failure, so callers must check it.
            return "OK changeCompany";
        }
        #endregion


        #region forceCompany
        /// <summary>
        /// Writes company, password and key into Companies. It returns true only when the UPDATE
        /// ran. error is cleared first, so on return an empty error means success.
        /// </summary>
        public bool forceCompanyCE(string company, string password, string key, ref string error)
        {
            error = "";
            System.Data.SqlServerCe.SqlCeConnection myConnection = null;

            bool isOK = false;
            if (ok != 1)
                return false;

            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();

                    // There is no WHERE clause, so the same Name, password and key are written to
                    // every row in Companies.
                    string sql = "UPDATE Companies SET Companies.[Name]=?, Companies.[password]=?,Companies.[key]=?;";


                    System.Data.SqlServerCe.SqlCeCommand myCommand = new System.Data.SqlServerCe.SqlCeCommand(sql);
                    myCommand.Parameters.AddWithValue("@Name", company ?? "");
                    myCommand.Parameters.AddWithValue("@password", password ?? "");

                    // An empty or null key is stored as "" with a fixed parameter size of 50.
                    // Otherwise the size is (length + 1) * 2, so the whole key fits the parameter.
                    if (key == null || key == "")
                    {
                        myCommand.Parameters.Add("@key", SqlDbType.NVarChar, 50).Value = "";
                    }
                    else
                    {
                        int length = key.Length;
                        length++;
                        // For example, key "ABCD" has length 4, which becomes 5, so the parameter
                        // size is 10.
                        myCommand.Parameters.Add("@key", SqlDbType.NVarChar, length * 2).Value = key;
                    }


                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    // isOK is set only after ExecuteNonQuery returns. Any exception before this
                    // line leaves the method returning false.
                    isOK = true;

                }
            }
            catch (System.Exception ex)
            {
                error = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return isOK;
        }
        #endregion
        #region changeKey
        /// <summary>
        /// Stores name as the key of the Companies row with companyID = id. The parameter size is
        /// chosen as in forceCompanyCE. The return text is fixed, so failures show only in errorT.
        /// </summary>
        public string changeKeyCE(int id, string name, ref string errorT)
        {
            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            if (ok != 1)
                return "not ok";
            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();

                    string sql = "UPDATE Companies SET Companies.[key]=?";
                    sql = sql + " WHERE ((Companies.companyID)=" + id.ToString() + ");";


                    System.Data.SqlServerCe.SqlCeCommand myCommand = new System.Data.SqlServerCe.SqlCeCommand(sql);

                    if (name == null || name == "")
                    {
                        myCommand.Parameters.Add("@key", SqlDbType.NVarChar, 50).Value = "";
                    }
                    else
                    {
                        int length = name.Length;
                        length++;
                        myCommand.Parameters.Add("@key", SqlDbType.NVarChar, length * 2).Value = name;
                    }

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();


                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return "OK changeCompany";
        }
        #endregion


        #region find


        /// <summary>
        /// Returns the passwordforRegister column of the Companies row whose companyID matches. It
        /// returns "0" when ok is not 1, when no row matches, or on error, so a stored value of "0"
        /// looks the same as a miss.
        /// </summary>
        public string findCompanyRegisterPasswordCE(int myCompanyID, ref string errorT)
        {
            string password = "0";

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            if (ok != 1)
                return password;


            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();


                    string selectSQL = "SELECT * FROM Companies WHERE (((Companies.companyID)=" + myCompanyID.ToString() + "));";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Connection = myConnection;
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader(CommandBehavior.CloseConnection);

                    if (myReader1.Read() == true)
                    {


                        // A NULL column converts to "", not "0", so callers see an empty string
                        // for a company row that has no register password.
                        password = myReader1["passwordforRegister"].ToString();

                    }

                    myReader1.Close();
                    myReader1.Dispose();





                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return password;
        }

        #endregion


        #region insertPlayerPC100CE
        /// <summary>
        /// Finds or creates Computers rows for a PC-style device. nameComplet is split on '¤': the
        /// first segment is the base name, and each further segment becomes an extra row named
        /// base-segment. It returns the counterID of the base row as text, or "0" when ok is not 1,
        /// when the limit is reached, or on error.
        /// </summary>
        public string insertPlayerPCCE(string machineCode, string nameComplet, int type, int myCompanyID, ref string errorT)
        {
            int newCounterID = 0;



            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            if (ok != 1)
                return newCounterID.ToString();

            try
            {
                int pos;
                string name;

                // A null nameComplet throws here. The outer catch turns that into errorT and the
                // method returns "0".
                pos = nameComplet.IndexOf('¤');
                if (pos != -1)
                {
                    name = nameComplet.Substring(0, (pos));
                }
                else
                {
                    name = nameComplet;
                }
                // The limit starts at 2. It is raised only when the company key decodes through
                // extraitMatru, and it never drops below 2.
                int authorizedAmount = 2;
                // searchKey opens and closes its own connection before this method opens the one
                // used for the Computers queries. Its errors also go into errorT.
                string key = searchKey(myCompanyID, ref errorT);
                if (key != "0")
                {
                    string Company = "";
                    string maximumDevices = "";
                    string msg = "";
                    string defaultWeatherCity = "";
                    string defaultWeatherWOEID = "";
                    string defaultPeriodMinuteforLoopingWeather = "";
                    string defaultServerName = "";

                    bool IsOk = extraitMatru(key, ref Company, ref maximumDevices, ref msg, ref defaultWeatherCity, ref defaultWeatherWOEID, ref defaultPeriodMinuteforLoopingWeather, ref defaultServerName, ref errorT);
                    if (IsOk)
                    {
                        try
                        {
                            // Here the limit is taken from the msg value returned by extraitMatru,
                            // and text that does not parse gives 0.
                            authorizedAmount = myIntParse(msg);
                        }
                        catch { }
                    }
                }
                // The floor means even a decoded limit of 0 or 1 still allows two devices of this
                // type.
                if (authorizedAmount < 2) authorizedAmount = 2;


                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();


                    string mySQLName = name.Replace("'", "''");
                    //to prevent SQL injection

                    string selectSQL = "SELECT * FROM Computers WHERE (((Computers.PCName)='" + mySQLName + "') AND ((Computers.machineCode)=?) AND ((Computers.type)=" + type.ToString() + "));";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    // The match needs the same PCName, machineCode and type. The same name with a
                    // different machineCode goes on to the insert path.
                    myReader1CMD.Parameters.AddWithValue("@machineCode", machineCode ?? "");
                    myReader1CMD.Connection = myConnection;
                    // Unlike the single-query methods, this reader does not use CloseConnection,
                    // because the same connection is reused for the count, the inserts and
                    // @@Identity.
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader();

                    if (myReader1.Read() == true)
                    {
                        newCounterID = myIntParse(myReader1["counterID"].ToString());

                        myReader1.Close();
                        myReader1.Dispose();


                    }
                    else
                    {
                        myReader1.Close();
                        myReader1.Dispose();

                        int numberofplayers = 0;
                        // The count covers every row of this type, for all companies, and is taken
                        // once before any insert.
                        selectSQL = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type)=" + type.ToString() + ");";

                        try
                        {
                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                            myReader1CMD.Connection = myConnection;
                            numberofplayers = Convert.ToInt32(myReader1CMD.ExecuteScalar());

                            myReader1CMD.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            // If the count fails, numberofplayers stays 0, so the limit check
                            // below passes and the insert is still tried.
                            errorT = "insertPlayerPC error getting number of devices in Computers " + ex.Message;

                        }

                        // For example, with 2 rows of this type and a limit of 2, 2 >= 2 refuses
                        // the insert and the method returns "0".
                        if (numberofplayers >= authorizedAmount)
                        {
                            errorT = "insertPlayerPC error inserting Device: too many devices! (" + numberofplayers.ToString() + "/" + authorizedAmount.ToString() + ")";
                        }
                        else
                        {

                            // PCName and machineCode are bound by position. type and company_ID
                            // are placed in the SQL text from the int arguments.
                            selectSQL = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (?, ?,'" + type.ToString() + "','" + myCompanyID.ToString() + "');";

                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);

                            myReader1CMD.Parameters.Add("@PCName", SqlDbType.NVarChar, 50).Value = name;
                            myReader1CMD.Parameters.Add("@machineCode", SqlDbType.NVarChar, 50).Value = machineCode;



                            myReader1CMD.Connection = myConnection;
                            myReader1CMD.ExecuteNonQuery();

                            // @@Identity is read on the same open connection straight after the
                            // insert, so it returns the counterID that insert generated.
                            string strSql = "Select @@Identity";
                            myReader1CMD.CommandText = strSql;

                            newCounterID = Convert.ToInt32(myReader1CMD.ExecuteScalar());
                            myReader1CMD.Dispose();

                            // For example, "Lobby¤A¤B" inserts Lobby, then Lobby-A and Lobby-B,
                            // while the returned id stays that of Lobby. A trailing separator, as
                            // in "Lobby¤", adds a row named "Lobby-".
                            pos = nameComplet.IndexOf('¤');
                            if (pos != -1)
                            {
                                nameComplet = nameComplet.Substring(pos + 1);

                                // The loop ends when the last segment, which has no separator
                                // after it, sets nameComplet to null.
                                while (nameComplet != null)
                                {
                                    pos = nameComplet.IndexOf('¤');
                                    if (pos != -1)
                                    {
                                        mySQLName = nameComplet.Substring(0, (pos));
                                        nameComplet = nameComplet.Substring(pos + 1);

                                    }
                                    else
                                    {
                                        mySQLName = nameComplet;
                                        nameComplet = null;

                                    }
                                    selectSQL = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (?, ?,'" + type.ToString() + "','" + myCompanyID.ToString() + "');";

                                    myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);

                                    // The extra rows skip both the limit check and the identity
                                    // read, and reuse the caller's machineCode.
                                    myReader1CMD.Parameters.Add("@PCName", SqlDbType.NVarChar, 50).Value = name + "-" + mySQLName;
                                    myReader1CMD.Parameters.Add("@machineCode", SqlDbType.NVarChar, 50).Value = machineCode;



                                    myReader1CMD.Connection = myConnection;
                                    myReader1CMD.ExecuteNonQuery();
                                    myReader1CMD.Dispose();

                                }
                            }

                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                errorT = ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }
            return newCounterID.ToString();

        }
        #endregion
        #region findAndroid

        /// <summary>
        /// Looks up an Android device by PCName alone, with type fixed at 2, and returns its
        /// counterID as text. If there is no such device, it inserts one when the type-2 count is
        /// below the limit. mustSetIP is only ever set to true here, so the caller has to start it
        /// at false.
        /// </summary>
        public string findAndroidCE(string name, string machineCode, string mac, int myCompanyID, string ipC, ref bool mustSetIP, ref string errorT)
        {

            int newCounterID = 0;

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            // An empty machineCode becomes the placeholder "Android", which the mismatch check
            // below treats as a match for any stored code.
            if (machineCode == "")
            {


                machineCode = "Android";

            }
            int typeIn = 2;

            // The ok check comes after the default, so a blocked call still returns "0".
            if (ok != 1)
                return newCounterID.ToString();




            int authorizedAmount = 2;
            string key = searchKey(myCompanyID, ref errorT);
            if (key != "0")
            {
                string Company = "";
                string maximumDevices = "";
                string msg = "";
                string defaultWeatherCity = "";
                string defaultWeatherWOEID = "";
                string defaultPeriodMinuteforLoopingWeather = "";
                string defaultServerName = "";



                bool IsOk = extraitMatru(key, ref Company, ref maximumDevices, ref msg, ref defaultWeatherCity, ref defaultWeatherWOEID, ref defaultPeriodMinuteforLoopingWeather, ref defaultServerName, ref errorT);

                if (IsOk)
                {
                    try
                    {
                        // Unlike insertPlayerPCCE, this limit comes from the maximumDevices value
                        // returned by extraitMatru.
                        authorizedAmount = myIntParse(maximumDevices);
                    }
                    catch { }
                }

            }
            if (authorizedAmount < 2) authorizedAmount = 2;


            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();

                    string mySQLName = name.Replace("'", "''");
                    //to prevent SQL injection
                    string selectSQL = "SELECT * FROM Computers WHERE (((Computers.PCName)='" + mySQLName + "') AND ((Computers.type)=" + typeIn.ToString() + "));";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Connection = myConnection;

                    string myMachineCode = "";
                    string othermsg = "";
                    string Vars4 = "";
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader();

                    // Only the first row with this name and type 2 is used. machineCode plays no
                    // part in the lookup.
                    if (myReader1.Read() == true)
                    {
                        try
                        {
                            newCounterID = myIntParse(myReader1["counterID"].ToString());
                            myMachineCode = myReader1["machineCode"].ToString();
                            othermsg = myReader1["S4"].ToString();
                            Vars4 = myReader1["S5"].ToString(); ;

                            myReader1.Close();
                            myReader1.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            errorT = "findAndroid: error in Parse " + ex.Message;

                        }

                        // The error is reported only when both codes are real values that differ.
                        // The counterID read above is still returned.
                        if (machineCode != "Android" && machineCode != myMachineCode && myMachineCode != "Android")
                        {
                            //device already here, but different id
                            //very strange. Must stop it immediately
                            errorT = "findAndroid error: same device name, but not the same uniqueID in database. Cannot connect.";

                        }

                        string IPCurrentS = "";
                        // Position 4 of S4 holds the stored IP. A caller IP that differs from it,
                        // or any caller IP when S4 is empty, sets mustSetIP.
                        if (othermsg != null && othermsg != "")
                        {
                            IPCurrentS = getArgument(othermsg, 4);
                            if ((ipC != "") && (IPCurrentS != ipC))
                            {
                                mustSetIP = true;
                            }
                        }
                        else
                        {
                            if (ipC != "")
                                mustSetIP = true;
                        }


                        // Position 1 of S5 is compared with mac with no empty check, so an empty
                        // mac against a stored mac also sets mustSetIP.
                        string macCurrentM = getArgument(Vars4, 1);
                        if (mac != macCurrentM)
                        {
                            mustSetIP = true;
                        }


                    }
                    else //counterID = 0
                    {
                        // No row matched, so the reader is closed before the connection is reused
                        // for the count and the insert.
                        myReader1.Close();
                        myReader1.Dispose();

                        int numberofplayers = 0;
                        selectSQL = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type)=" + typeIn.ToString() + ");";

                        try
                        {
                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                            myReader1CMD.Connection = myConnection;
                            numberofplayers = Convert.ToInt32(myReader1CMD.ExecuteScalar());

                            myReader1CMD.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            errorT = " findAndroid error getting number of device in Computers " + ex.Message;

                        }

                        if (numberofplayers >= authorizedAmount)
                        {
                            errorT = " findAndroid error inserting Device: too many android devices! (" + numberofplayers.ToString() + "/" + authorizedAmount.ToString() + ")";
                        }
                        else
                        {
                            // A new row has no stored S4 or S5 yet, so mustSetIP is raised for
                            // every insert attempt.
                            mustSetIP = true;
                            selectSQL = "INSERT INTO Computers([PCName], [machineCode],[type],[company_ID]) VALUES (?, ?,'" + typeIn.ToString() + "','" + myCompanyID.ToString() + "');";

                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);

                            myReader1CMD.Parameters.Add("@PCName", SqlDbType.NVarChar, 50).Value = name;
                            myReader1CMD.Parameters.Add("@machineCode", SqlDbType.NVarChar, 50).Value = machineCode;

                            try
                            {
                                myReader1CMD.Connection = myConnection;
                                myReader1CMD.ExecuteNonQuery();

                                string strSql = "Select @@Identity";
                                myReader1CMD.CommandText = strSql;

                                newCounterID = Convert.ToInt32(myReader1CMD.ExecuteScalar());
                                myReader1CMD.Dispose();
                            }
                            catch (System.Exception ex)
                            {
                                // An insert rejected by the database leaves newCounterID at 0, so
                                // the method returns "0" with this message.
                                errorT = " findAndroid error inserting Device: must be already inserted with a different company or different machine code error=" + ex.Message;

                            }
                        }


                    }
                }
            }
            catch (System.Exception ex)
            {
                errorT = "findAndroid " + ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }

            return newCounterID.ToString();

        }
        #endregion

        #region findDevice100

        /// <summary>
        /// Finds or registers a device of any type by PCName and type, and returns its counterID as
        /// text. For a known device it compares the caller's values with the stored S4 and S5
        /// fields and raises mustSetIP on any difference. It also syncs scheduleLevel with S1 in
        /// either direction and copies the stored Level into level. For an unknown device it
        /// inserts a row when the combined count of types 2, 4 and 5 is below the limit.
        /// </summary>
        public string findDeviceCE(int type, string name, string machineCode, string mac, string ipLocal, string freeSpace, ref string scheduleLevel, int myCompanyID, string ipC, ref bool mustSetIP, ref int level, string vars0, string vars1, string vars2, ref string errorT)
        {

            int newCounterID = 0;

            System.Data.SqlServerCe.SqlCeConnection myConnection = null;
            // Only types 2, 4 and 5 get a placeholder code. For other types an empty machineCode
            // stays empty.
            if (machineCode == "")
            {
                if (type == 2)
                    machineCode = "Android";
                else if (type == 4) machineCode = "Samsung";
                else if (type == 5) machineCode = "HTML5";

            }
            if (ok != 1)
                return newCounterID.ToString();

            int authorizedAmount = 2;
            string key = searchKey(myCompanyID, ref errorT);
            if (key != "0")
            {
                string Company = "";
                string maximumDevices = "";
                string msg = "";
                string defaultWeatherCity = "";
                string defaultWeatherWOEID = "";
                string defaultPeriodMinuteforLoopingWeather = "";
                string defaultServerName = "";


                bool IsOk = extraitMatru(key, ref Company, ref maximumDevices, ref msg, ref defaultWeatherCity, ref defaultWeatherWOEID, ref defaultPeriodMinuteforLoopingWeather, ref defaultServerName, ref errorT);

                if (IsOk)
                {
                    try
                    {
                        authorizedAmount = myIntParse(maximumDevices);
                    }
                    catch { }
                }
            }
            if (authorizedAmount < 2) authorizedAmount = 2;


            try
            {
                myConnection = new System.Data.SqlServerCe.SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {


                    myConnection.Open();

                    string mySQLName = name.Replace("'", "''");
                    //to prevent SQL injection
                    string selectSQL = "SELECT * FROM Computers WHERE (((Computers.PCName)='" + mySQLName + "') AND ((Computers.type)=" + type.ToString() + "));";

                    System.Data.SqlServerCe.SqlCeCommand myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                    myReader1CMD.Connection = myConnection;

                    string myMachineCode = "";
                    string innerThreadName = "";
                    string level3 = "";
                    string Vars4 = "";
                    System.Data.SqlServerCe.SqlCeDataReader myReader1 = myReader1CMD.ExecuteReader();

                    if (myReader1.Read() == true)
                    {
                        try
                        {
                            newCounterID = myIntParse(myReader1["counterID"].ToString());
                            myMachineCode = myReader1["machineCode"].ToString();
                            // Each optional column is read in its own try, so a missing S1, S4 or
                            // S5 column leaves that value as "".
                            try
                            {
                                innerThreadName = myReader1["S1"].ToString();
                            }
                            catch { }
                            if (innerThreadName == null) innerThreadName = "";
                            try
                            {
                                level3 = myReader1["S4"].ToString();
                            }
                            catch { }
                            if (level3 == null) level3 = "";

                            string levelS = myReader1["Level"].ToString();

                            // If Level is not an integer, the caller's level is left unchanged.
                            try
                            {
                                level = Int32.Parse(levelS);

                            }
                            catch { }




                            try
                            {
                                Vars4 = myReader1["S5"].ToString();
                            }
                            catch { }
                            if (Vars4 == null) Vars4 = "";

                            myReader1.Close();
                            myReader1.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            errorT = "findDeviceCE: error in Parse " + ex.Message;

                        }



                        // The mismatch error needs both codes to be real ones. An Android, Samsung
                        // or HTML5 placeholder on either side always counts as a match.
                        if (machineCode != "Samsung" && machineCode != "HTML5" && machineCode != "Android" && machineCode != myMachineCode && myMachineCode != "Android" && myMachineCode != "HTML5" && myMachineCode != "Samsung")
                        {
                            //device already here, but different id
                            //very strange. Must stop it immediately
                            errorT = "findDeviceCE error: same device name, but not the same uniqueID in database. Cannot connect.";
                        }

                        // The sync steps run only when errorT is empty. Text already placed there
                        // by searchKey, extraitMatru or the parse catch also skips them.
                        if (errorT == null || errorT == "")
                        {

                            // S4 position 4 holds the IP. S5 positions 1, 2, 3, 5, 6 and 7 hold
                            // mac, free space, local IP, vars0, vars1 and vars2. An empty input
                            // skips its own check, except ipC when S4 is empty.
                            string IPCurrentS = "";
                            if (level3 != null && level3 != "")
                            {
                                IPCurrentS = getArgument(level3, 4);
                                if ((ipC != "") && (IPCurrentS != ipC))
                                {
                                    mustSetIP = true;
                                }
                            }
                            else
                            {
                                if (ipC != "")
                                    mustSetIP = true;
                            }
                            string macCurrentM = getArgument(Vars4, 1);
                            if (mac != "" && mac != macCurrentM)
                            {
                                mustSetIP = true;
                            }


                            string ipLocalCurrent = getArgument(Vars4, 3);
                            if (ipLocal != "" && ipLocal != ipLocalCurrent)
                            {
                                mustSetIP = true;
                            }


                            string freeSpaceCurrent = getArgument(Vars4, 2);
                            if (freeSpace != "" && freeSpace != freeSpaceCurrent)
                            {
                                mustSetIP = true;
                            }
                            string vars0Current = getArgument(Vars4, 5);
                            if (vars0 != "" && vars0 != vars0Current)
                            {
                                mustSetIP = true;
                            }
                            string vars1Current = getArgument(Vars4, 6);
                            if (vars1 != "" && vars1 != vars1Current)
                            {
                                mustSetIP = true;
                            }
                            string vars2Current = getArgument(Vars4, 7);
                            if (vars2 != "" && vars2 != vars2Current)
                            {
                                mustSetIP = true;
                            }

                            // A stored S1 wins and is copied back to the caller through
                            // scheduleLevel. Only an empty S1 is filled from the caller's
                            // scheduleLevel, with null stored as "".
                            if (innerThreadName != null && innerThreadName != "")
                            {
                                if (innerThreadName != scheduleLevel)
                                {
                                    scheduleLevel = innerThreadName;
                                }
                            }
                            else
                            {
                                selectSQL = "UPDATE Computers SET [S1]=?";
                                selectSQL = selectSQL + " WHERE (([counterID])=" + newCounterID.ToString() + ");";
                                myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);

                                myReader1CMD.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = scheduleLevel ?? "";

                                myReader1CMD.Connection = myConnection;
                                myReader1CMD.ExecuteNonQuery();
                                myReader1CMD.Dispose();

                            }

                        }


                    }
                    else //counterID = 0
                    {
                        myReader1.Close();
                        myReader1.Dispose();

                        int numberofplayers = 0;
                        // The limit is shared across types 2, 4 and 5 for all companies, whatever
                        // type this call passes.
                        selectSQL = "SELECT Count(Computers.counterID) as amount FROM Computers WHERE ((Computers.type=2) OR (Computers.type=4) OR (Computers.type=5));";

                        try
                        {
                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);
                            myReader1CMD.Connection = myConnection;
                            numberofplayers = Convert.ToInt32(myReader1CMD.ExecuteScalar());

                            myReader1CMD.Dispose();
                        }
                        catch (System.Exception ex)
                        {
                            errorT = " findDeviceCE error getting number of device in Computers " + ex.Message;

                        }

                        // For example, 1 Android and 1 HTML5 row against a limit of 2 gives 2 >=
                        // 2, so a new Samsung device is refused.
                        if (numberofplayers >= authorizedAmount)
                        {
                            errorT = " findDeviceCE error inserting Device: too many android devices! (" + numberofplayers.ToString() + "/" + authorizedAmount.ToString() + ")";
                        }
                        else
                        {
                            mustSetIP = true;
                            selectSQL = "INSERT INTO Computers([PCName], [machineCode],[S1],[type],[company_ID]) VALUES (?, ?,?,'" + type.ToString() + "','" + myCompanyID.ToString() + "');";

                            myReader1CMD = new System.Data.SqlServerCe.SqlCeCommand(selectSQL);

                            myReader1CMD.Parameters.Add("@PCName", SqlDbType.NVarChar, 50).Value = name;
                            myReader1CMD.Parameters.Add("@machineCode", SqlDbType.NVarChar, 50).Value = machineCode;
                            // The new row takes the caller's scheduleLevel as its S1, so later
                            // calls read it back from the first branch.
                            myReader1CMD.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = scheduleLevel;

                            try
                            {
                                myReader1CMD.Connection = myConnection;
                                myReader1CMD.ExecuteNonQuery();

                                string strSql = "Select @@Identity";
                                myReader1CMD.CommandText = strSql;

                                newCounterID = Convert.ToInt32(myReader1CMD.ExecuteScalar());
                                myReader1CMD.Dispose();
                            }
                            catch (System.Exception ex)
                            {
                                errorT = " findDeviceCE error inserting Device: must be already inserted with a different company or different machine code error=" + ex.Message;

                            }
                        }


                    }
                }
            }
            catch (System.Exception ex)
            {
                errorT = "findDeviceCE " + ex.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    //Close the connection
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Dispose();
                }
            }

            // "0" means no device was found or created. errorT can be set even when a nonzero id
            // is returned, as with the machine code mismatch.
            return newCounterID.ToString();

        }
        #endregion
    }


}
