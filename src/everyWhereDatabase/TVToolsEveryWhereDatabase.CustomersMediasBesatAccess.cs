/*
 * Reads and writes rows of the Customers, MediasI, BesatLogs, Besat and Computers tables, and
 * decodes a comma-separated key string. Every data method first checks typeDB: 1 sends the call to
 * its CE counterpart, 2 to its SQL counterpart, and any other value runs the OleDb code here,
 * which also needs the class flag ok to equal 1. Each OleDb path opens its own connection from
 * myConnectionString and builds the SQL text. It maps rows into response objects by column
 * position or by column name, and it reports failures by writing the exception message into the
 * caller's errorT rather than throwing. extraitMatru touches no database; it splits a decrypted,
 * checksum-verified string into seven output fields.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using QuaviZo.sources;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {

        //--------------------------------------------------------------------------------------------------------------------------------------------------//



        //-------------------------------------------------------
        //-------------------------------------------------------
        public List<TVToolsResponseCustomerEVW> getCustomerList(int status, ref string errorT)
        {
            // Returns customers: all of them when status is 0, otherwise only those whose Status
            // equals it. The list is empty, never null, when ok is not 1 or the query fails at
            // once. typeDB 1 and 2 hand the call to the CE and SQL versions before any OleDb work.
            if (typeDB == 1)
                return getCustomerListCE(status, ref errorT);
            if (typeDB == 2)
                return getCustomerListSQL(status, ref errorT);
            // When ok is not 1 the empty list comes back and errorT is left untouched, so an empty
            // result alone does not tell a skipped call from an empty table.
            List<TVToolsResponseCustomerEVW> _myReturn = new List<TVToolsResponseCustomerEVW>();
            OleDbConnection cnn = null;
            if (ok != 1)
                return _myReturn;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    // Status 0 means no filter and sorts by LastName; any other value filters on
                    // Status and sorts by FirstName. For status 3 the text becomes SELECT * FROM
                    // Customers WHERE (Customers.Status=3) ORDER BY Customers.FirstName;
                    if (status == 0)
                        sql = "SELECT * FROM Customers ORDER BY Customers.LastName;";
                    else
                        sql = "SELECT * FROM Customers WHERE (Customers.Status=" + status.ToString() + ") ORDER BY Customers.FirstName;";

                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    // CloseConnection makes closing the reader also close cnn, which is why the
                    // finally block checks State before calling Close.
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    // Columns are read by ordinal, so this mapping assumes SELECT * returns the
                    // Customers columns in exactly this order, from counter through kodiLanguage.
                    // A type mismatch at any ordinal throws and ends the loop, and the rows
                    // already added are still returned.
                    while (reader.Read())
                    {
                        TVToolsResponseCustomerEVW p = new TVToolsResponseCustomerEVW();
                        // Each field is set only when its column is not DB null, so a null column
                        // leaves the object's default value in place.
                        if (!reader.IsDBNull(0))
                            p.counter = reader.GetInt32(0);
                        if (!reader.IsDBNull(1))
                            p.Title = reader.GetInt32(1);
                        if (!reader.IsDBNull(2))
                            p.FirstName = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            p.LastName = reader.GetString(3);
                        if (!reader.IsDBNull(4))
                            p.Address1 = reader.GetString(4);
                        if (!reader.IsDBNull(5))
                            p.Address2 = reader.GetString(5);
                        if (!reader.IsDBNull(6))
                            p.Town = reader.GetString(6);
                        if (!reader.IsDBNull(7))
                            p.Zip = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            p.State = reader.GetString(8);
                        if (!reader.IsDBNull(9))
                            p.Country = reader.GetInt32(9);
                        if (!reader.IsDBNull(10))
                            p.Language = reader.GetInt32(10);
                        if (!reader.IsDBNull(11))
                            p.Location = reader.GetInt32(11);
                        if (!reader.IsDBNull(12))
                            p.Tariff = reader.GetInt32(12);
                        if (!reader.IsDBNull(13))
                            p.Status = reader.GetInt32(13);
                        if (!reader.IsDBNull(14))
                            p.PIN = reader.GetString(14);
                        if (!reader.IsDBNull(15))
                            p.RightStart = reader.GetDateTime(15);
                        if (!reader.IsDBNull(16))
                            p.RightEnd = reader.GetDateTime(16);
                        if (!reader.IsDBNull(17))
                            p.LocationName = reader.GetString(17);
                        if (!reader.IsDBNull(18))
                            p.TariffName = reader.GetString(18);
                        if (!reader.IsDBNull(19))
                            p.customerGroup = reader.GetInt32(19);
                        if (!reader.IsDBNull(20))
                            p.customerGroupName = reader.GetString(20);
                        if (!reader.IsDBNull(21))
                            p.company = reader.GetInt32(21);
                        if (!reader.IsDBNull(22))
                            p.companyName = reader.GetString(22);
                        if (!reader.IsDBNull(23))
                            p.kodiLanguage = reader.GetInt32(23);
                        _myReturn.Add(p);
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                // errorT is overwritten rather than appended to, and the partial list built before
                // the failure is returned.
                errorT = ex.Message;
            }
            finally
            {
                // Runs after success or failure. The reader may already have closed the
                // connection, so Close is called only when it is still open, and Dispose follows
                // in both cases.
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        //-------------------------------------------------------
        //-------------------------------------------------------
        public bool saveMediasI(TVToolsResponseMediasIEVW computer, ref string errorT)
        {
            // Updates the MediasI row whose compteur equals computer.compteur. It returns true
            // once the UPDATE runs without throwing, even if no row matched, and false when ok is
            // not 1 or an exception occurs.
            if (typeDB == 1)
                return saveMediasICE(computer, ref errorT);
            if (typeDB == 2)
                return saveMediasISQL(computer, ref errorT);
            bool _myReturn = false;
            if (ok != 1)
                return _myReturn;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    // idTVT, maxCount and compteur are written into the SQL text directly, while
                    // the six string fields use ? placeholders. OleDb matches ? markers by
                    // position, not by name, so the Add calls below must stay in placeholder
                    // order: Title, filename, param1, param2, param3, param4.
                    string sql = "UPDATE MediasI SET [idTVT]=" + computer.idTVT.ToString()+",[Title]=?,[filename]=?";
                    // startD and endD are appended only when they have a value, so a null date
                    // leaves the stored column as it was instead of clearing it. Each is written
                    // as a # delimited literal including seconds.
                    if (computer.startD.HasValue)
                    {
                        DateTime dt = computer.startD.Value;
                        string sdt = dt.ToString("yyyy-MM-dd HH:mm:ss");
                        sql += ",[startD]=#" + sdt + "#";
                    }
                    if (computer.endD.HasValue)
                    {
                        DateTime dt = computer.endD.Value;
                        string sdt = dt.ToString("yyyy-MM-dd HH:mm:ss");
                        sql += ",[endD]=#" + sdt + "#";
                    }
                    sql += ",[maxCount]='" + computer.maxCount.ToString() + "',[param1]=?,[param2]=?,[param3]=?,[param4]=?";
                    // For compteur 12, maxCount 5 and no dates, the finished text ends with
                    // ,[maxCount]='5',[param1]=?,[param2]=?,[param3]=?,[param4]=? WHERE
                    // (([compteur])=12);
                    sql += " WHERE (([compteur])=" + computer.compteur.ToString() + ");";
                    OleDbCommand cmd = new OleDbCommand(sql);
                    
                    // Null and empty strings are both bound as an empty string with size 255. A
                    // non-empty string gets size (length + 1) * 2, so a Title of Hello (5
                    // characters) is bound with size 12. The same rule repeats for every string
                    // parameter here and in insertMediasI.
                    if(computer.Title==null || computer.Title=="")
                        cmd.Parameters.Add("@Title", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.Title.Length; length++;
                        cmd.Parameters.Add("@Title", OleDbType.Char, length * 2).Value = computer.Title;
                    }
                    if (computer.filename == null || computer.filename == "")
                        cmd.Parameters.Add("@filename", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.filename.Length; length++;
                        cmd.Parameters.Add("@filename", OleDbType.Char, length * 2).Value = computer.filename;
                    }
                    
                    if (computer.param1 == null || computer.param1 == "")
                        cmd.Parameters.Add("@param1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param1.Length; length++;
                        cmd.Parameters.Add("@param1", OleDbType.Char, length * 2).Value = computer.param1;
                    }
                    if (computer.param2 == null || computer.param2 == "")
                        cmd.Parameters.Add("@param2", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param2.Length; length++;
                        cmd.Parameters.Add("@param2", OleDbType.Char, length * 2).Value = computer.param2;
                    }
                    if (computer.param3 == null || computer.param3 == "")
                        cmd.Parameters.Add("@param3", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param3.Length; length++;
                        cmd.Parameters.Add("@param3", OleDbType.Char, length * 2).Value = computer.param3;
                    }
                    if (computer.param4 == null || computer.param4 == "")
                        cmd.Parameters.Add("@param4", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param4.Length; length++;
                        cmd.Parameters.Add("@param4", OleDbType.Char, length * 2).Value = computer.param4;
                    }

                    // The connection is attached only after all parameters are added. The
                    // affected-row count from ExecuteNonQuery is discarded, which is why an
                    // unmatched compteur still yields true.
                    cmd.Connection = cnn;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    _myReturn = true;
                }

            }
            catch (Exception ex)
            {
                // errorT is overwritten with the message and the method returns false.
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        /// <summary>
        /// Inserts a new MediasI row and returns the identity value the insert generated. It
        /// returns 0 when ok is not 1 (without setting errorT) or when any step throws; typeDB 1
        /// and 2 route to the CE and SQL versions.
        /// </summary>
        public int insertMediasI(TVToolsResponseMediasIEVW computer, ref string errorT)
        {
            if (typeDB == 1)
                return insertMediasICE(computer, ref errorT);
            if (typeDB == 2)
                return insertMediasISQL(computer, ref errorT);

            int _myReturn = 0;
            if (ok != 1)
                return 0;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    // The column list and the VALUES list are built in parallel. idTVT and
                    // maxCount are inlined as quoted text and the six strings are ? placeholders.
                    // startD and endD are added to both lists only when they have a value, so
                    // column and value counts always match; with only startD set the text reads
                    // ...[param4],[startD]) VALUES ('7',?,?,'5',?,?,?,?,#<startD>#);
                    string sql = "INSERT INTO MediasI([idTVT],[Title],[filename],[maxCount],[param1],[param2],[param3],[param4]";
                    if (computer.startD.HasValue)
                        sql += ",[startD]";
                    if (computer.endD.HasValue)
                        sql += ",[endD]";
                    sql += ") VALUES (";
                    sql += "'" + computer.idTVT.ToString() + "',";
                    sql += "?,";
                    sql += "?,";
                    sql += "'" + computer.maxCount.ToString() + "',";
                    sql += "?,";
                    sql += "?,";
                    sql += "?,";
                    sql += "?";
                    if (computer.startD.HasValue)
                    {
                        DateTime dt = computer.startD.Value;
                        // Dates here are formatted to the minute (yyyy-MM-dd HH:mm), so any
                        // seconds on startD or endD are not written on insert, whereas saveMediasI
                        // writes seconds.
                        string sdt = dt.ToString("yyyy-MM-dd HH:mm");
                        sql += ",#" + sdt + "#";
                    }
                    if (computer.endD.HasValue)
                    {
                        DateTime dt = computer.endD.Value;
                        string sdt = dt.ToString("yyyy-MM-dd HH:mm");
                        sql += ",#" + sdt + "#";
                    }
                    sql += ");";
                    OleDbCommand cmd = new OleDbCommand(sql);
                    // Parameters follow the same empty-string and (length + 1) * 2 size rule as
                    // saveMediasI, and they must be added in the order of the ? markers in the
                    // VALUES list.
                    if (computer.Title == null || computer.Title == "")
                        cmd.Parameters.Add("@Title", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.Title.Length; length++;
                        cmd.Parameters.Add("@Title", OleDbType.Char, length * 2).Value = computer.Title;
                    }
                    if (computer.filename == null || computer.filename == "")
                        cmd.Parameters.Add("@filename", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.filename.Length; length++;
                        cmd.Parameters.Add("@filename", OleDbType.Char, length * 2).Value = computer.filename;
                    }

                    if (computer.param1 == null || computer.param1 == "")
                        cmd.Parameters.Add("@param1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param1.Length; length++;
                        cmd.Parameters.Add("@param1", OleDbType.Char, length * 2).Value = computer.param1;
                    }
                    if (computer.param2 == null || computer.param2 == "")
                        cmd.Parameters.Add("@param2", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param2.Length; length++;
                        cmd.Parameters.Add("@param2", OleDbType.Char, length * 2).Value = computer.param2;
                    }
                    if (computer.param3 == null || computer.param3 == "")
                        cmd.Parameters.Add("@param3", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param3.Length; length++;
                        cmd.Parameters.Add("@param3", OleDbType.Char, length * 2).Value = computer.param3;
                    }
                    if (computer.param4 == null || computer.param4 == "")
                        cmd.Parameters.Add("@param4", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int length = computer.param4.Length; length++;
                        cmd.Parameters.Add("@param4", OleDbType.Char, length * 2).Value = computer.param4;
                    }
                    cmd.Connection = cnn;
                    cmd.ExecuteNonQuery();
                    // @@Identity is queried on the same still-open connection straight after the
                    // INSERT, so it reports the autonumber produced by that insert. Opening a new
                    // connection here would lose that link.
                    sql = "Select @@Identity";
                    cmd.CommandText = sql;
                    // The cast expects ExecuteScalar to return a boxed int. Any other result type
                    // throws InvalidCastException, which the catch turns into a 0 return with the
                    // message in errorT, even though the row was already inserted.
                    _myReturn = (int)(cmd.ExecuteScalar());
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        /// <summary>
        /// Returns all MediasI rows ordered by Title. The list is empty when ok is not 1 or the
        /// query fails before any row is read.
        /// </summary>
        public List<TVToolsResponseMediasIEVW> getMediasIList(int status, ref string errorT)
        {
            if (typeDB == 1)
                return getMediasIListCE(status, ref errorT);
            if (typeDB == 2)
                return getMediasIListSQL(status, ref errorT);
            List<TVToolsResponseMediasIEVW> _myReturn = new List<TVToolsResponseMediasIEVW>();
            OleDbConnection cnn = null;
            if (ok != 1)
                return _myReturn;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    sql = "SELECT * FROM MediasI ORDER BY MediasI.Title;";
                    
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        TVToolsResponseMediasIEVW p = new TVToolsResponseMediasIEVW();
                        // Ordinals assume the column order compteur, idTVT, Title, filename,
                        // startD, endD, maxCount, param1 to param4. A null startD or endD leaves
                        // that nullable field without a value, which saveMediasI and insertMediasI
                        // then treat as "do not write".
                        if (!reader.IsDBNull(0))
                            p.compteur = reader.GetInt32(0);
                        if (!reader.IsDBNull(1))
                            p.idTVT = reader.GetInt32(1);
                        if (!reader.IsDBNull(2))
                            p.Title = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            p.filename = reader.GetString(3);
                        if (!reader.IsDBNull(4))
                            p.startD = reader.GetDateTime(4);
                        if (!reader.IsDBNull(5))
                            p.endD = reader.GetDateTime(5);
                        if (!reader.IsDBNull(6))
                            p.maxCount = reader.GetInt32(6);

                        if (!reader.IsDBNull(7))
                            p.param1 = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            p.param2 = reader.GetString(8);
                        if (!reader.IsDBNull(9))
                            p.param3 = reader.GetString(9);
                        if (!reader.IsDBNull(10))
                            p.param4 = reader.GetString(10);
                        _myReturn.Add(p);
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        //-------------------------------------
        //-------------------------------------
        //-------------------------------------
        public List<TVToolsResponseSubMediasIEVW> chercheBesatLogs(int idME, int idSEI, ref string errorT)
        {
            // Returns BesatLogs rows filtered by idMEI and idSEI. When ok is not 1 this method
            // returns null instead of an empty list, so callers must check for null.
            if (typeDB == 1)
                return chercheBesatLogsCE(idME, idSEI, ref errorT);
            if (typeDB == 2)
                return chercheBesatLogsSQL(idME, idSEI, ref errorT);
            if (ok != 1)
                return null;
            List<TVToolsResponseSubMediasIEVW> _myReturn = new List<TVToolsResponseSubMediasIEVW>();
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    // Both ids 0 returns the whole table, and idSEI 0 filters on idMEI alone.
                    // Otherwise both columns must match, even when idME is 0, so idME 0 with idSEI
                    // 4 selects rows where idMEI=0 AND idSEI=4.
                    if (idME == 0 && idSEI == 0)
                        sql = "SELECT * FROM BesatLogs;";
                    else if (idSEI == 0)
                        sql = "SELECT * FROM BesatLogs WHERE ((BesatLogs.idMEI)=" + idME.ToString() + ");";
                    else
                        sql = "SELECT * FROM BesatLogs WHERE (((BesatLogs.idMEI)=" + idME.ToString() + ") AND ((BesatLogs.idSEI)=" + idSEI.ToString() + "));";
                    
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        TVToolsResponseSubMediasIEVW p = new TVToolsResponseSubMediasIEVW();
                        // Only the first five columns are mapped, by ordinal, into compteur,
                        // idMediasI, idComputer, startD and maxCount; any further columns are
                        // ignored.
                        if (!reader.IsDBNull(0))
                            p.compteur = reader.GetInt32(0);
                        if (!reader.IsDBNull(1))
                            p.idMediasI = reader.GetInt32(1);
                        if (!reader.IsDBNull(2))
                            p.idComputer = reader.GetInt32(2);
                        if (!reader.IsDBNull(3))
                            p.startD = reader.GetDateTime(3);
                        if (!reader.IsDBNull(4))
                            p.maxCount = reader.GetInt32(4);
                        _myReturn.Add(p);
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                // errorT is appended to here, so a message the caller already holds in errorT
                // stays in front of the new one.
                errorT += ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        /// <summary>
        /// Adds one BesatLogs row holding idME, idSEI, the time dt and mode. Nothing is returned,
        /// so an appended message in errorT is the only sign of failure.
        /// </summary>
        public void metBesatLogs(int idME, int idSEI, DateTime dt, int mode, ref string errorT)
        {
            if (typeDB == 1)
            {
                metBesatLogsCE(idME, idSEI, dt, mode, ref errorT);
                return;
            }
            if (typeDB == 2)
            {
                metBesatLogsSQL(idME, idSEI, dt, mode, ref errorT);
                return;
            }
            OleDbConnection cnn = null;
            if (ok != 1)
                return;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    // All four values are inlined: the ids and mode as quoted text and dt as a #
                    // delimited literal to the minute. For idME 3, idSEI 4 and mode 1 the VALUES
                    // part is ('3','4',#<dt>#,'1').
                    string sql = "INSERT INTO BesatLogs([idMEI],[idSEI],[dateDiff],[mode]) VALUES (";
                    sql += "'" + idME.ToString() + "',";
                    sql += "'" + idSEI.ToString() + "',";
                    string dt_1 = dt.ToString("yyyy-MM-dd HH:mm");
                    sql += "#" + dt_1 + "#,";
                    sql += "'" + mode.ToString() + "');";
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

            }
            catch (Exception ex)
            {
                // As in chercheBesatLogs, the message is appended to errorT instead of replacing
                // it.
                errorT += ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return;
        }
        //----------------------------------------
        //----------------------------------------
        //----------------------------------------
        public void metBesatInfos(int mode, int idME, int nbreP, int idSEI, int nbreR, ref string errorT)
        {
            // Stores the nbreP and nbreR counts for the idME and idSEI pair in Besat. It updates
            // the first matching row or inserts a new one when none exists, so repeated calls keep
            // a single row per pair as long as no duplicates already exist.
            if (typeDB == 1)
            {
                metBesatInfosCE(mode, idME, nbreP, idSEI, nbreR, ref errorT);
                return;
            }
            if (typeDB == 2)
            {
                metBesatInfosSQL(mode, idME, nbreP, idSEI, nbreR, ref errorT);
                return;
            }
            OleDbConnection cnn = null;
            if (ok != 1)
                return;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    // This lookup by both ids decides between update and insert. For idME 3 and
                    // idSEI 4, an existing row with compteur 15 becomes UPDATE Besat SET ... WHERE
                    // ((Besat.compteur)=15); no match produces INSERT ... VALUES
                    // ('3','4','<nbreP>','<nbreR>').
                    sql = "SELECT * FROM Besat WHERE (((Besat.idMEI)=" + idME.ToString() + ") AND ((Besat.idSEI)=" + idSEI.ToString() + "));";
                    
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    if (reader.Read())
                    {
                        int id = 0;
                        // Ordinal 0 is taken as the row's compteur key. If it is null or 0, no
                        // update is attempted and errorT gets the "cannot find compteur" message
                        // instead.
                        if (!reader.IsDBNull(0))
                            id = reader.GetInt32(0);
                        if (id != 0)
                        {
                            //update
                            sql = "UPDATE Besat SET Besat.[nbreP]='" + nbreP.ToString() + "', Besat.[nbreR]='" + nbreR.ToString() + "' WHERE ((Besat.compteur)=" + id.ToString() + ");";
                            cmd = new OleDbCommand(sql);
                            cmd.Connection = cnn;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                        else
                            errorT = "metBesatInfos: cannot find compteur!";
                    }
                    else
                    {
                        //insert
                        sql = "INSERT INTO Besat([idMEI],[idSEI],[nbreP],[nbreR]) VALUES (";
                        sql += "'" + idME.ToString() + "',";
                        sql += "'" + idSEI.ToString() + "',";
                        sql += "'" + nbreP.ToString() + "',";
                        sql += "'" + nbreR.ToString() + "');";
                        cmd = new OleDbCommand(sql);
                        cmd.Connection = cnn;
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                // errorT is overwritten here, unlike metBesatLogs, which appends.
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return;
        }
        /// <summary>
        /// Copies the nbreP and nbreR counts stored for the idME and idSEI pair into the ref
        /// arguments. It returns true when a matching row exists, and false when ok is not 1, no
        /// row matches or the query throws.
        /// </summary>
        public bool chercheBesatInfos(int mode,int idME, ref int nbreP, int idSEI, ref int nbreR, ref string errorT)
        {
            if (typeDB == 1)
                return chercheBesatInfosCE(mode, idME, ref nbreP, idSEI, ref nbreR, ref errorT);
            if (typeDB == 2)
                return chercheBesatInfosSQL(mode, idME, ref nbreP, idSEI, ref nbreR, ref errorT);
            if (ok != 1)
                return false;
            bool _myReturn = false;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    sql = "SELECT * FROM Besat WHERE (((Besat.idMEI)=" + idME.ToString() + ") AND ((Besat.idSEI)=" + idSEI.ToString() + "));";
                
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    // Only the first matching row is read. Columns are looked up by name, so the
                    // table's column order does not matter here.
                    if (reader.Read())
                    {
                        _myReturn = true;
                        // ToString on a DB null gives an empty string, which int.Parse rejects.
                        // The empty catch then keeps the caller's original value, so the method
                        // can return true with a ref value unchanged: a stored nbreP of 12 with a
                        // null nbreR sets nbreP to 12 and leaves nbreR as passed in.
                        string s = reader["nbreP"].ToString();
                        try{
                            nbreP = int.Parse(s);
                        }
                        catch
                        {
                        }
                        s = reader["nbreR"].ToString();
                        try
                        {
                            nbreR = int.Parse(s);
                        }
                        catch
                        {
                        }
                    }
                    reader.Close();
                    reader.Dispose(); 
                }
            }
            catch (Exception ex)
            {
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        /// <summary>
        /// Builds the count list for one idSEI in two passes: first every Besat row with that
        /// idSEI, then rows with idSEI 0 as defaults for any idMEI not yet listed. When ids is
        /// non-empty it limits both passes to those idMEI values; null or empty means no limit.
        /// Returns null when ok is not 1.
        /// </summary>
        public List<besatResult> chercheBesatInfosFull(int idSEI, List<int> ids, ref string errorT)
        {
            if (typeDB == 1)
                return chercheBesatInfosFullCE(idSEI, ids, ref errorT);
            if (typeDB == 2)
                return chercheBesatInfosFullSQL(idSEI, ids, ref errorT);
            if (ok != 1)
                return null;
            List<besatResult> _myReturn = new List<besatResult>();
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    sql = "SELECT * FROM Besat WHERE ((Besat.idSEI)=" + idSEI.ToString() + ");";
                    
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        besatResult p = new besatResult();
                        // Each column is parsed on its own, so a null or non-numeric value leaves
                        // just that field at besatResult's default while the row is still kept.
                        string s = reader["nbreP"].ToString();
                        try
                        {
                            p.nbreP = int.Parse(s);
                        }
                        catch
                        {
                        }
                        s = reader["nbreR"].ToString();
                        try
                        {
                            p.nbreR = int.Parse(s);
                        }
                        catch
                        {
                        }
                        s = reader["idMEI"].ToString();
                        try
                        {
                            p.idME = int.Parse(s);
                        }
                        catch
                        {
                        }
                        bool ok1 = false;
                        // Linear scan of ids: with ids 3 and 9, a row whose idMEI is 7 is skipped.
                        if (ids != null && ids.Count > 0)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (ids[i] == p.idME)
                                {
                                    ok1 = true;
                                    break;
                                }
                            }
                        }
                        else
                            ok1 = true;
                        if(ok1)
                            _myReturn.Add(p);
                    }

                    // Closing the reader also closes cnn because of CloseConnection, so the
                    // connection must be opened again before the second query; without this Open
                    // the next ExecuteReader would fail.
                    reader.Close();
                    cnn.Open();
                    // idSEI 0 rows act as defaults, with nbreR set equal to nbreP. For idSEI 5,
                    // rows idMEI 3 (10, 4) and 7, plus default rows idMEI 3 (20) and 9 (8), give 3
                    // (10, 4), 7 and 9 (8, 8).
                    sql = "SELECT * FROM Besat WHERE ((Besat.idSEI)=0);";

                    cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        besatResult p = new besatResult();
                        string s = reader["nbreP"].ToString();
                        try
                        {
                            p.nbreP = int.Parse(s);
                            // nbreR copies nbreP only when the parse succeeds; a failed parse
                            // leaves both fields at their defaults.
                            p.nbreR = p.nbreP;
                        }
                        catch
                        {
                        }
                        s = reader["idMEI"].ToString();
                        try
                        {
                            p.idME = int.Parse(s);
                        }
                        catch
                        {
                        }
                        bool ok1 = false;
                        if (ids != null && ids.Count > 0)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (ids[i] == p.idME)
                                {
                                    ok1 = true;
                                    break;
                                }
                            }
                        }
                        else
                            ok1 = true;
                        if (ok1)
                        {
                            // ok1 is reused as the add flag. It is cleared when this idME is
                            // already in the list, which catches both first-pass entries and
                            // defaults added earlier in this loop, so each idMEI appears at most
                            // once from this pass.
                            if (_myReturn.Count > 0)
                            {
                                for (int i = 0; i < _myReturn.Count; i++)
                                {
                                    if (_myReturn[i].idME == p.idME)
                                    {
                                        ok1 = false;
                                        break;
                                    }
                                }
                            }
                            if(ok1)
                            _myReturn.Add(p);
                        }
                    }

                    reader.Close();
                    reader.Dispose(); 
                }
            }
            catch (Exception ex)
            {
                // On failure errorT is overwritten, and the entries collected so far are returned.
                errorT = ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return _myReturn;
        }
        //------------------------------------------------------
        //------------------------------------------------------
        //------------------------------------------------------
        public int chercheDiffuseurForCurrentScheduleLevel(int scheduleLevel,ref string name,ref int nbre, ref string errorT)
        {
            // Finds Computers rows whose Level equals scheduleLevel. It returns the counterID of
            // the first row read and puts that row's PCName into name, while nbre counts every
            // matching row. It returns 0 when ok is not 1, nothing matches or the query fails.
            if (typeDB == 1)
                return chercheDiffuseurForCurrentScheduleLevelCE(scheduleLevel, ref name, ref nbre, ref errorT);
            if (typeDB == 2)
                return chercheDiffuseurForCurrentScheduleLevelSQL(scheduleLevel, ref name, ref nbre, ref errorT);
            if (ok != 1)
                return 0;
            int _myReturn = 0;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    string sql = "";
                    sql = "SELECT * FROM Computers WHERE ((Computers.Level)=" + scheduleLevel.ToString() + ");";
                    
                    OleDbCommand cmd = new OleDbCommand(sql);
                    cmd.Connection = cnn;
                    OleDbDataReader reader;
                    // This reader is opened without CloseConnection, so the connection stays open
                    // until the finally block closes it.
                    reader = cmd.ExecuteReader();
                    // This local ok hides the class flag checked above; inside the loop it only
                    // marks whether the current row is the first one.
                    bool ok = true;
                    while (reader.Read())
                    {
                        if (ok)
                        {
                            ok = false;
                            try
                            {
                                // If myIntParse throws, errorT records the error and _myReturn
                                // stays 0, but name is still read from the same row.
                                _myReturn = myIntParse(reader["counterID"].ToString());
                            }
                            catch (Exception ex)
                            {
                                errorT = "chercheDiffuseurForCurrentScheduleLevel: error in Parse " + ex.Message;
                            }
                            name = reader["PCName"].ToString();
                        }
                        // nbre is only incremented, never reset, so the count adds to whatever the
                        // caller passed in: a caller passing 2 with three matching rows gets 5
                        // back.
                        nbre += 1;
                        
                    }
                    reader.Close();
                    reader.Dispose(); 
                }
            }
            catch (Exception ex)
            {
                errorT = "chercheDiffuseurForCurrentScheduleLevel " + ex.Message;
            }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                        cnn.Close();
                }
            }
            return _myReturn;
        }
        //------------------------------------------------------
        public bool extraitMatru(string key, ref string name, ref string var1, ref string var2, ref string var3, ref string sv1, ref string sv2, ref string sv3, ref string errorT)
        {
            // Turns key into seven fields by decrypting it, checking a trailing checksum and
            // splitting on commas. All outputs are reset to empty first, so no output keeps its
            // previous value, and name doubles as a status text on the early failures. It returns
            // true only when all six separating commas are found, and it checks neither typeDB nor
            // ok.
            bool _myReturn = false;
            name = "";
            var1 = "";
            var2 = "";
            var3 = "";
            sv1 = "";
            sv2 = "";
            sv3 = "";
            try
            {
                // An empty key sets name to "no datas" and returns false without calling Decrypt.
                if (key != "")
                {
                    // A null or empty decryption result sets name to "decrypt problem" and returns
                    // false.
                    string s = CryptorEngine.Decrypt(key, true);
                    if (s != null && s.Length > 0)
                    {
                        // The text after the last comma is the checksum and everything before it
                        // is the payload. For a decrypted string a,b,c,d,e,f,g,123 the checksum
                        // text is 123 and the payload is a,b,c,d,e,f,g; a string without any comma
                        // sets name to "no ',' !!!".
                        int i = s.LastIndexOf(',');
                        if (i != -1)
                        {
                            string tmps = s.Substring(i + 1);
                            // ushort.Parse limits the checksum to 0 through 65535. A non-numeric
                            // or larger value throws, which the outer catch turns into an errorT
                            // message and a false return.
                            uint hashPut = ushort.Parse(tmps);
                            s = s.Substring(0, i);
                            // calculeHash runs on the payload only, after the checksum has been
                            // cut off; a mismatch sets name to "Bad Hash" and returns false.
                            uint hashCalcule = calculeHash(s);
                            if (hashCalcule == hashPut)
                            {
                                try
                                {
                                    // Fields are taken left to right, each ending at the next
                                    // comma: name, var1, var2, var3, sv1 and sv2. Two adjacent
                                    // commas leave that output empty; with the payload above, name
                                    // is a and var1 through sv2 are b to f.
                                    i = s.IndexOf(',');
                                    if (i != -1)
                                    {
                                        if (i != 0)
                                            name = s.Substring(0, i);
                                        s = s.Substring(i + 1);
                                        i = s.IndexOf(',');
                                        if (i != -1)
                                        {
                                            if (i != 0)
                                                var1 = s.Substring(0, i);
                                            s = s.Substring(i + 1);
                                            i = s.IndexOf(',');
                                            if (i != -1)
                                            {
                                                if (i != 0)
                                                    var2 = s.Substring(0, i);
                                                s = s.Substring(i + 1);
                                                i = s.IndexOf(',');
                                                if (i != -1)
                                                {
                                                    if (i != 0)
                                                        var3 = s.Substring(0, i);
                                                    s = s.Substring(i + 1);
                                                    i = s.IndexOf(',');
                                                    if (i != -1)
                                                    {
                                                        if (i != 0)
                                                            sv1 = s.Substring(0, i);
                                                        s = s.Substring(i + 1);
                                                        i = s.IndexOf(',');
                                                        if (i != -1)
                                                        {
                                                            if (i != 0)
                                                                sv2 = s.Substring(0, i);
                                                            // sv3 takes all text after the sixth comma,
                                                            // including any further commas, so the payload
                                                            // a,b,c,d,e,f,g,h gives sv3 g,h. With fewer than six
                                                            // commas the fields found so far stay set, but the
                                                            // method returns false.
                                                            sv3 = s.Substring(i + 1);
                                                            _myReturn = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else
                                name = "Bad Hash";
                        }
                        else
                            name = "no ',' !!!";
                    }
                    else
                        name = "decrypt problem";
                }
                else
                    name = "no datas";
            }
            catch (Exception ex)
            {
                // errorT is overwritten with the message, the method returns false, and any status
                // text already placed in name is kept.
                errorT = "Error extraitMatru:" + ex.Message.ToString();
            }
            return _myReturn;
        }
        //--------------------------------------------------------------------------------------------------------------------------------------------------//
        //--------------------------------------------------------------------------------------------------------------------------------------------------//
    }
}
