/*
 * Reads and writes rows of the Computers and Customers tables in a SQL Server Compact database.
 * Each method opens its own SqlCeConnection from myConnectionString and closes and disposes it in
 * a finally block, so no connection is shared between calls. Each method first checks the field ok
 * and returns its empty or failure value unless ok equals 1. Exceptions inside the try blocks are
 * caught, their message is copied into the caller's errorT, and the method returns whatever result
 * it held at that moment. String values are bound through positional ? markers, while other values
 * are turned into SQL text with ToString and concatenated in.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;

using System.Collections.Generic;
using QuaviZo.sources;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        /// <summary>
        /// Sets PCName of the Computers row whose counterID equals idComputer. The result is true
        /// once the UPDATE has executed, whether or not any row matched, so an unknown idComputer
        /// still yields true with nothing changed. It is false with errorT untouched when ok is not
        /// 1, and false with errorT set to the exception message when opening or executing throws.
        /// </summary>
        public bool saveComputerNameCE(int idComputer, string PCName, ref string errorT)
        {
            SqlCeConnection sqlConnection = null;
            bool bRetval = false;
            try
            {
                // This gate sits inside the try, so the finally block still runs, but
                // sqlConnection is still null at that point and nothing is closed or disposed.
                if (ok!=1)
                {
                    return bRetval;

                }


                sqlConnection = new SqlCeConnection(myConnectionString);
                if (sqlConnection != null)
                {
                    sqlConnection.Open();
                    string MySQL;
                    // SQL Server Compact binds ? markers in the order parameters are added, so the
                    // single parameter added below fills this marker regardless of its name.
                    MySQL = "UPDATE Computers SET [PCName]=?";
                    // idComputer is an int, so its ToString text goes into the WHERE clause as an
                    // unquoted numeric literal.
                    MySQL = MySQL + " WHERE (([counterID])=" + idComputer.ToString() + ");";
                    SqlCeCommand sqlCommand = new SqlCeCommand(MySQL);
                    
                    // The parameter size is (length + 1) * 2; for example "Desk" has length 4, s
                    // becomes 5 and the size is 10. A null PCName throws on Length, and the catch
                    // turns that into errorT and a false result.
                    int s = PCName.Length;
                    s++;
                    sqlCommand.Parameters.Add("@PCName", SqlDbType.NVarChar, s * 2).Value = PCName;
                    sqlCommand.Connection = sqlConnection;
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.Dispose();
                    // The flag is set only after ExecuteNonQuery has returned without throwing, so
                    // any failure before this line leaves the result false.
                    bRetval = true;

                }

            }
            catch (Exception ex)
            {
                // errorT is written only here, so on success it keeps whatever value the caller
                // passed in.
                errorT = ex.Message;
            }
            finally
            {
                if (sqlConnection != null)
                {
                    // Close is called only when Open had succeeded, while Dispose runs whether or
                    // not the connection ever opened.
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return bRetval;


        }
        /// <summary>
        /// Updates MaintenanceType, Level, the three maintenance fields and S1 to S6 of the
        /// Computers row whose counterID equals computer.counterID. The result is true when the
        /// UPDATE executes, whether or not a row matched, and false when ok is not 1 or any step
        /// throws, with errorT receiving the exception message in the latter case. A null computer
        /// throws at the first member access and ends in the catch.
        /// </summary>
        public bool saveComputerCE(TVToolsResponseComputersEVW computer, ref string errorT)
        {
            SqlCeConnection sqlConnection = null;
            bool bRetval = false;
            try
            {
                if (ok != 1)
                {
                    return bRetval;

                }

                sqlConnection = new SqlCeConnection(myConnectionString);
                if (sqlConnection != null)
                {
                    sqlConnection.Open();
                    string MySQL;
                    // MaintenanceType and level are formatted with ToString and wrapped in single
                    // quotes as literals. The nine ? markers that follow are filled, in order, by
                    // MaintenanceLogin, MaintenancePassword, MaintenanceName and S1 through S6, so
                    // the Add calls below must stay in this sequence.
                    MySQL = "UPDATE Computers SET [MaintenanceType]='" + computer.MaintenanceType.ToString() + "',[Level]='" + computer.level.ToString() + "',[MaintenanceLogin]=?,[MaintenancePassword]=?,[MaintenanceName]=?,[S1]=?,[S2]=?,[S3]=?,[S4]=?,[S5]=?,[S6]=?";
                    MySQL = MySQL + " WHERE (([counterID])=" + computer.counterID.ToString() + ");";
                    SqlCeCommand sqlCommand = new SqlCeCommand(MySQL);
                    // Null and empty strings both bind an empty string with a fixed size of 255,
                    // so this method never writes NULL into these columns. Other values get size
                    // (length + 1) * 2; a 7-character login gives 8 * 2 = 16.
                    if (computer.MaintenanceLogin == null || computer.MaintenanceLogin == "")
                        sqlCommand.Parameters.Add("@MaintenanceLogin", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.MaintenanceLogin.Length;
                        s++;
                        sqlCommand.Parameters.Add("@MaintenanceLogin", SqlDbType.NVarChar, s * 2).Value = computer.MaintenanceLogin;
                    }
                    if (computer.MaintenancePassword == null || computer.MaintenancePassword == "")
                        sqlCommand.Parameters.Add("@MaintenancePassword", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.MaintenancePassword.Length;
                        s++;
                        sqlCommand.Parameters.Add("@MaintenancePassword", SqlDbType.NVarChar, s * 2).Value = computer.MaintenancePassword;
                    }
                    if (computer.MaintenanceName == null || computer.MaintenanceName == "")
                        sqlCommand.Parameters.Add("@MaintenanceName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                       
                        int s = computer.MaintenanceName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@MaintenanceName", SqlDbType.NVarChar, s * 2).Value = computer.MaintenanceName;
                    }
                   
                    // S1 to S6 follow the same null-or-empty rule and size formula as the three
                    // maintenance fields above.
                    if (computer.S1 == null || computer.S1 == "")
                        sqlCommand.Parameters.Add("@S1", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.S1.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S1", SqlDbType.NVarChar, s * 2).Value = computer.S1;
                    }
                     if (computer.S2 == null || computer.S2 == "")
                        sqlCommand.Parameters.Add("@S2", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                       
                        int s = computer.S2.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S2", SqlDbType.NVarChar, s * 2).Value = computer.S2;
                    }
                     if (computer.S3 == null || computer.S3 == "")
                        sqlCommand.Parameters.Add("@S3", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.S3.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S3", SqlDbType.NVarChar, s * 2).Value = computer.S3;
                    }
                    if (computer.S4 == null || computer.S4 == "")
                        sqlCommand.Parameters.Add("@S4", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.S4.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S4", SqlDbType.NVarChar, s * 2).Value = computer.S4;
                    }
                    if (computer.S5 == null || computer.S5 == "")
                        sqlCommand.Parameters.Add("@S5", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.S5.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S5", SqlDbType.NVarChar, s * 2).Value = computer.S5;
                    }
                     if (computer.S6 == null || computer.S6 == "")
                        sqlCommand.Parameters.Add("@S6", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        
                        int s = computer.S6.Length;
                        s++;
                        sqlCommand.Parameters.Add("@S6", SqlDbType.NVarChar, s * 2).Value = computer.S6;
                    }
                  
                    // The command is attached to the open connection only after all nine
                    // parameters exist, and it is executed once.
                    sqlCommand.Connection = sqlConnection;
                    sqlCommand.ExecuteNonQuery();
                    sqlCommand.Dispose();
                    bRetval = true;

                }

            }
            catch (Exception ex)
            {
                // A failure at any step, including parameter building, lands here and leaves the
                // result false.
                errorT = ex.Message;
            }
            finally
            {
                if (sqlConnection != null)
                {
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return bRetval;
        }
        /// <summary>
        /// Builds one '!'-separated string listing computers for the given company IDs. It begins
        /// with the current bufVX[8] value, after a zero there has been replaced by 60, and each
        /// qualifying row then adds PCName, counterID and the company ID. For example, bufVX[8] = 0
        /// and one row named "Lab" with counterID 4 in company 2 give "60!Lab!4!2". The result is
        /// "" when ok is not 1; after a failure it is whatever was built so far, and errorT is set.
        /// </summary>
        public string getPlayerPCListCE(int[] companyIDs, ref string errorT)
        {
            string bRetval = "";
            SqlCeConnection sqlConnection = null;
            if (ok!=1)
            {
                return bRetval;

            }
            // This check writes back into the shared bufVX array, so once a call has seen zero,
            // bufVX[8] stays 60 for every later reader. This step and the ok gate run before the
            // try and are outside the catch.
            if (bufVX[8]==0)
            {
                bufVX[8] = 60;
            }
            // The number is placed first, before any query runs, so even a call whose queries fail
            // returns at least this prefix.
            bRetval = bufVX[8].ToString();

            try
            {

                sqlConnection = new SqlCeConnection(myConnectionString);

                if (sqlConnection != null)
                {
                    sqlConnection.Open();
                    // Each company ID runs its own query on the one open connection. An empty
                    // array leaves only the leading number. Companies appear in array order, each
                    // with its rows sorted by PCName, and a repeated ID lists its computers twice.
                    // A null array throws here and is reported through errorT.
                    foreach (int id in companyIDs)
                    {

                        string MySQL;
                        MySQL = "SELECT * FROM " + "Computers WHERE (Computers.company_ID=" + id.ToString() + ") ORDER BY Computers.PCName;";
                        SqlCeCommand sqlCommand = new SqlCeCommand(MySQL);

                        sqlCommand.Connection = sqlConnection;

                        SqlCeDataReader dataReader = sqlCommand.ExecuteReader();

                        while (dataReader.Read())
                        {
                            // The type column is read as text and passed through myIntParse; rows
                            // whose parsed type equals 1 are left out of the list.
                            int type = myIntParse(dataReader["type"].ToString());
                      
                            if (type!=1 && dataReader["PCName"]!=null && dataReader["counterID"] != null)
                            {
                                // Values are appended as they are, so each qualifying row adds
                                // exactly three '!'-prefixed fields in the order name, counter,
                                // company.
                                bRetval = bRetval + "!" + dataReader["PCName"].ToString();
                                bRetval = bRetval + "!" + dataReader["counterID"].ToString();
                                bRetval = bRetval + "!" + id.ToString();
                            }
                        }
                        // The reader is closed before the next company's command runs on the same
                        // connection.
                        dataReader.Close();
                        dataReader.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (sqlConnection != null)
                {
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return bRetval;
        }
        /// <summary>
        /// Returns Customers rows as TVToolsResponseCustomerEVW objects. A status of 0 selects
        /// every customer sorted by LastName, and any other value keeps only rows whose Status
        /// equals it, sorted by FirstName. The list is empty when ok is not 1; after a failure it
        /// holds the rows read before the exception, and errorT is set.
        /// </summary>
        public List<TVToolsResponseCustomerEVW> getCustomerListCE(int status, ref string errorT)
        {
            List<TVToolsResponseCustomerEVW> tmpList = new List<TVToolsResponseCustomerEVW>();
            SqlCeConnection sqlConnection = null;
            if (ok != 1)
            {
                return tmpList;

            }
            try
            {
                sqlConnection = new SqlCeConnection(myConnectionString);

                if (sqlConnection != null)
                {
                    sqlConnection.Open();
                    string MySQL;
                    if (status == 0)
                        MySQL = "SELECT * FROM " + "Customers ORDER BY Customers.LastName;";
                    else
                        MySQL = "SELECT * FROM " + "Customers WHERE (Customers.Status=" + status.ToString() + ") ORDER BY Customers.FirstName;";
                    
                    SqlCeCommand sqlCommand = new SqlCeCommand(MySQL);

                    sqlCommand.Connection = sqlConnection;

                    SqlCeDataReader dataReader = sqlCommand.ExecuteReader();

                    while (dataReader.Read())
                    {
                        TVToolsResponseCustomerEVW tmpxx = new TVToolsResponseCustomerEVW();
                        // Columns are read by position 0 to 23, so this mapping depends on the
                        // column order that SELECT * returns for Customers; adding or reordering a
                        // table column shifts every later field. A NULL column is skipped and
                        // leaves that property at the value the new object started with.
                        if (!dataReader.IsDBNull(0)) { tmpxx.counter = dataReader.GetInt32(0); }
                        if (!dataReader.IsDBNull(1)) { tmpxx.Title = dataReader.GetInt32(1); }
                        if (!dataReader.IsDBNull(2)) { tmpxx.FirstName = dataReader.GetString(2); }
                        if (!dataReader.IsDBNull(3)) { tmpxx.LastName = dataReader.GetString(3); }
                        if (!dataReader.IsDBNull(4)) { tmpxx.Address1 = dataReader.GetString(4); }
                        if (!dataReader.IsDBNull(5)) { tmpxx.Address2 = dataReader.GetString(5); }
                        if (!dataReader.IsDBNull(6)) { tmpxx.Town = dataReader.GetString(6); }
                        if (!dataReader.IsDBNull(7)) { tmpxx.Zip = dataReader.GetString(7); }
                        if (!dataReader.IsDBNull(8)) { tmpxx.State = dataReader.GetString(8); }
                        if (!dataReader.IsDBNull(9)) { tmpxx.Country = dataReader.GetInt32(9); }
                        if (!dataReader.IsDBNull(10)) { tmpxx.Language = dataReader.GetInt32(10); }
                        if (!dataReader.IsDBNull(11)) { tmpxx.Location = dataReader.GetInt32(11); }
                        if (!dataReader.IsDBNull(12)) { tmpxx.Tariff = dataReader.GetInt32(12); }
                        if (!dataReader.IsDBNull(13)) { tmpxx.Status = dataReader.GetInt32(13); }
                        if (!dataReader.IsDBNull(14)) { tmpxx.PIN = dataReader.GetString(14); }

                        // RightStart and RightEnd come back as DateTime values; insertCustomerCE
                        // leaves these two columns out whenever the object's values are null.
                        if (!dataReader.IsDBNull(15)) { tmpxx.RightStart = dataReader.GetDateTime(15); }
                        if (!dataReader.IsDBNull(16)) { tmpxx.RightEnd = dataReader.GetDateTime(16); }
                        

                        if (!dataReader.IsDBNull(17)) { tmpxx.LocationName = dataReader.GetString(17); }
                        if (!dataReader.IsDBNull(18)) { tmpxx.TariffName = dataReader.GetString(18); }

                        if (!dataReader.IsDBNull(19)) { tmpxx.customerGroup = dataReader.GetInt32(19); }
                        if (!dataReader.IsDBNull(20)) { tmpxx.customerGroupName = dataReader.GetString(20); }
                        if (!dataReader.IsDBNull(21)) { tmpxx.company = dataReader.GetInt32(21); }
                        if (!dataReader.IsDBNull(22)) { tmpxx.companyName = dataReader.GetString(22); }

                        if (!dataReader.IsDBNull(23)) { tmpxx.kodiLanguage = dataReader.GetInt32(23); }


                        // Every row read is added, even one whose columns were all NULL.
                        tmpList.Add(tmpxx);
                    }
                    dataReader.Close();
                    dataReader.Dispose();
                }

            }
            catch (Exception ex)
            {
                // Rows already added stay in the list, so callers can receive a partial list
                // together with a non-empty errorT.
                errorT = ex.Message;
            }
            finally
            {
                if (sqlConnection != null)
                {
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return tmpList;


        }
        /// <summary>
        /// Inserts one Customers row from computer and returns the identity value the database
        /// generated for it. The result is 0 when ok is not 1, or when anything throws before the
        /// identity has been read; errorT is set in the latter case.
        /// </summary>
        public int insertCustomerCE(TVToolsResponseCustomerEVW computer, ref string errorT)
        {
            SqlCeConnection sqlConnection = null;
            int bRetval = 0;
            if (ok != 1)
            {
                return 0;

            }
            try
            {
                sqlConnection = new SqlCeConnection(myConnectionString);
                if (sqlConnection != null)
                {
                    sqlConnection.Open();
                    string MySQL;
                    
                    


                    // The 21 fixed columns listed here must line up one-for-one with the values
                    // appended below. Title, Country, Language, Tariff, Status, Location,
                    // customerGroup, company and kodiLanguage are put in as quoted ToString text,
                    // and the other twelve are ? markers.
                    MySQL = "INSERT INTO Customers(" +
                                "[Title]," +
                                "[FirstName]," +
                                "[LastName]," +
                                "[Address1]," +
                                "[Address2]," +
                                "[Town]," +
                                "[Zip]," +
                                "[State]," +
                                "[Country]," +
                                "[Language]," +
                                "[Tariff]," +
                                "[Status]," +
                                "[PIN]," +
                                "[Location]," +
                                "[LocationName]," +
                                "[TariffName]," +
                                "[customerGroup]," +
                                "[customerGroupName]," +
                                "[company]," +
                                "[companyName]," +
                                "[kodiLanguage]";

                    // RightStart and RightEnd join the column list only when they hold a value.
                    // The VALUES part below repeats the same two checks in the same order, which
                    // keeps both lists the same length.
                    if (computer.RightStart != null)
                    {
                        MySQL = MySQL + ",[RightStart]";

                    }
                    if (computer.RightEnd != null)
                    {
                        MySQL = MySQL + ",[RightEnd]";
                    }

                    // The ? markers in VALUES are, in order, FirstName, LastName, Address1,
                    // Address2, Town, Zip, State, PIN, LocationName, TariffName, customerGroupName
                    // and companyName. This matches the order in which the parameters are added
                    // below.
                    MySQL = MySQL + ") VALUES (";
                    MySQL = MySQL + "'" + computer.Title.ToString() + "',";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    
                    MySQL = MySQL + "'" + computer.Country.ToString() + "',";
                    MySQL = MySQL + "'" + computer.Language.ToString() + "',";
                    MySQL = MySQL + "'" + computer.Tariff.ToString() + "',";
                    MySQL = MySQL + "'" + computer.Status.ToString() + "',";
                    MySQL = MySQL + "?,";

                    MySQL = MySQL + "'" + computer.Location.ToString() + "',";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "'" + computer.customerGroup.ToString() + "',";
                    MySQL = MySQL + "?,";
                    MySQL = MySQL + "'" + computer.company.ToString() + "',";
                    MySQL = MySQL + "?,";

                    MySQL = MySQL + "'" + computer.kodiLanguage.ToString() + "'";

                    if (computer.RightStart != null)
                    {
                        DateTime rs = (DateTime)computer.RightStart;
                        // Dates are written as quoted year-month-day hour:minute text, so seconds
                        // and fractions of a second are not stored.
                        string s11 = rs.ToString("yyyy-MM-dd HH:mm");
                        MySQL = MySQL + ",'" + s11 + "'";
                    }
                    if (computer.RightEnd != null)
                    {
                        DateTime re = (DateTime)computer.RightEnd;
                        string s11 = re.ToString("yyyy-MM-dd HH:mm");
                        MySQL = MySQL + ",'" + s11 + "'";
                    }
                    MySQL = MySQL + ");";

                    SqlCeCommand sqlCommand = new SqlCeCommand(MySQL);
                    // Null and empty strings both bind "" with size 255, so these columns receive
                    // an empty string rather than NULL. Other values get size (length + 1) * 2; a
                    // 5-letter first name gives 6 * 2 = 12.
                    if (computer.FirstName == null || computer.FirstName == "")
                        sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.FirstName.Length;
                        s++;

                        sqlCommand.Parameters.Add("@FirstName", SqlDbType.NVarChar, s * 2).Value = computer.FirstName;
                    }
                    if (computer.LastName == null || computer.LastName == "")
                        sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.LastName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@LastName", SqlDbType.NVarChar, s * 2).Value = computer.LastName;
                    }
                    if (computer.Address1 == null || computer.Address1 == "")
                        sqlCommand.Parameters.Add("@Address1", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.Address1.Length;
                        s++;
                        sqlCommand.Parameters.Add("@Address1", SqlDbType.NVarChar, s * 2).Value = computer.Address1;
                    }
                    if (computer.Address2 == null || computer.Address2 == "")
                        sqlCommand.Parameters.Add("@Address2", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.Address2.Length;
                        s++;
                        sqlCommand.Parameters.Add("@Address2", SqlDbType.NVarChar, s * 2).Value = computer.Address2;
                    }
                    if (computer.Town == null || computer.Town == "")
                        sqlCommand.Parameters.Add("@Town", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.Town.Length;
                        s++;
                        sqlCommand.Parameters.Add("@Town", SqlDbType.NVarChar, s * 2).Value = computer.Town;
                    }
                    if (computer.Zip == null || computer.Zip == "")
                        sqlCommand.Parameters.Add("@Zip", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.Zip.Length;
                        s++;
                        sqlCommand.Parameters.Add("@Zip", SqlDbType.NVarChar, s * 2).Value = computer.Zip;
                    }
                    if (computer.State == null || computer.State == "")
                        sqlCommand.Parameters.Add("@State", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.State.Length;
                        s++;
                        sqlCommand.Parameters.Add("@State", SqlDbType.NVarChar, s * 2).Value = computer.State;
                    }
                    // PIN is bound as a string parameter here, although in the statement its
                    // marker sits between the inlined Status and Location values.
                    if (computer.PIN == null || computer.PIN == "")
                        sqlCommand.Parameters.Add("@PIN", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.PIN.Length;
                        s++;
                        sqlCommand.Parameters.Add("@PIN", SqlDbType.NVarChar, s * 2).Value = computer.PIN;
                    }

                    if (computer.LocationName == null || computer.LocationName == "")
                        sqlCommand.Parameters.Add("@LocationName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.LocationName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@LocationName", SqlDbType.NVarChar, s * 2).Value = computer.LocationName;
                    }
                    if (computer.TariffName == null || computer.TariffName == "")
                        sqlCommand.Parameters.Add("@TariffName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.TariffName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@TariffName", SqlDbType.NVarChar, s * 2).Value = computer.TariffName;
                    }


                    if (computer.customerGroupName == null || computer.customerGroupName == "")
                        sqlCommand.Parameters.Add("@customerGroupName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.customerGroupName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@customerGroupName", SqlDbType.NVarChar, s * 2).Value = computer.customerGroupName;
                    }
                    if (computer.companyName == null || computer.companyName == "")
                        sqlCommand.Parameters.Add("@companyName", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int s = computer.companyName.Length;
                        s++;
                        sqlCommand.Parameters.Add("@companyName", SqlDbType.NVarChar, s * 2).Value = computer.companyName;
                    }


                    sqlCommand.Connection = sqlConnection;
                    // After the insert, the same command object is reused for SELECT @@IDENTITY on
                    // the same open connection. That returns the identity produced by this
                    // connection's most recent insert, which is the row just added.
                    sqlCommand.ExecuteNonQuery();
                    MySQL = "Select @@Identity";


                    sqlCommand.CommandText = MySQL;
                    // Convert.ToInt32 turns the scalar into the returned ID. Until this line
                    // succeeds bRetval stays 0, so callers get 0 for every failure path.
                    bRetval = Convert.ToInt32(sqlCommand.ExecuteScalar());


                    sqlCommand.Dispose();
                    
                }

            }
            catch (Exception ex)
            {
                // A failure in the insert or in the identity read both land here, and the result
                // stays 0.
                errorT = ex.Message;
            }
            finally
            {
                if (sqlConnection != null)
                {
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return bRetval;
        }
    }
}
