/*
 * Builds the connection strings for one of three database kinds. Over SQL Server, it loads and
 * saves field values kept in four value tables (RensString, RensMemo, RensNum, RensDate), plus the
 * definitions of fields and lists. chargeIDSQL reads the value tables into one IDRens. Writes go
 * through effectueModifsIDSQL, sauveIDRensFieldWindowSQL and sauveIDListesWindowSQL: each opens
 * one connection, passes it to per-table helpers that run a delete, update or insert per item, and
 * closes it in finally. Inserts read their new key back with @@Identity on that same connection.
 * Entry points catch exceptions into error and log durations to TVT when traceDuration is set.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Starts as "" but the constructor sets it to null. The methods here that catch exceptions
        /// store only the message in it and do not rethrow, and none of them reset it on success. A
        /// caller has to inspect it to learn that a call failed.
        /// </summary>
        public string error = "";
        /// <summary>
        /// Copied from the constructor's third argument; nothing in this file reads it afterwards.
        /// </summary>
        public string fromWho = "";


        /// <summary>
        /// Chooses the connection-string format from TVT.typeDB, so TVT must already be set up
        /// before construction. Both myConnectionString (used for writes) and
        /// myConnectionStringRead (used for reads) are filled in every branch.
        /// </summary>
        public TVToolsLocalDatabase(masterTVTClass TVT1, string dataSource, string fromWho1)
        {
            this.TVT = TVT1;
            this.fromWho = fromWho1;
            // Placed into the CE and Jet connection strings only; the SQL Server branch never uses
            // it.
            string pwd = "YOUR_DB_PASSWORD";

            switch (TVT.typeDB)
            {
                case 1: // CE

                    // CE branch: dataSource is the database file and the password goes in as a
                    // plain key, with read and write strings identical.
                    myConnectionString = "Data Source=" + dataSource + ";Persist Security Info=false;password=" + pwd + ";";
                    this.myConnectionStringRead = myConnectionString;
                    break;
                case 2: // SQL
                    // SQL Server branch: dataSource is the server name and the catalog is TVTools,
                    // prefixed by sqlPrefix and an underscore when one is set. For example, a
                    // prefix of "shop" gives Initial Catalog = shop_TVTools.
                    myConnectionString = "Data Source = " + dataSource;
                    // With no sqlOptions the connection uses Windows integrated security
                    // (Trusted_Connection). Otherwise sqlOptions is inserted verbatim in its
                    // place, so it must supply its own authentication keys.
                    if (TVT.sqlOptions == "")
                    {
                        if (TVT.sqlPrefix != "")
                            myConnectionString += "; Trusted_Connection = true; Initial Catalog = " + TVT.sqlPrefix + "_TVTools";
                        else
                            myConnectionString += "; Trusted_Connection = true; Initial Catalog = TVTools";
                    }
                    else
                    {
                        if (TVT.sqlPrefix != "")
                            myConnectionString += ";" + TVT.sqlOptions + "; Initial Catalog = " + TVT.sqlPrefix + "_TVTools";
                        else
                            myConnectionString += ";" + TVT.sqlOptions + "; Initial Catalog = TVTools";
                    }
                    // Reads and writes share the same SQL Server string.
                    this.myConnectionStringRead = myConnectionString;
                    break;
                default:
                    // Any typeDB other than 1 or 2 falls through to the Jet 4.0 OLE DB provider
                    // with a database password. The read and write strings are built separately
                    // but come out equal.
                    string provider = "Microsoft.Jet.OLEDB.4.0";
                    this.myConnectionString = "Provider=" + provider + ";Data Source=" + dataSource + ";Persist Security Info=false;Jet OLEDB:Database Password=" + pwd + ";";
                    this.myConnectionStringRead = "Provider=" + provider + ";Data Source=" + dataSource + ";Persist Security Info=false;Jet OLEDB:Database Password=" + pwd + ";";
                    break;
            }
            // Overrides the "" initializer, so right after construction error is null and ok is 0.
            error = null;
            this.ok = 0;

        }

        /// <summary>
        /// Finalizer with an empty body; no cleanup is done here, since every method opens and
        /// disposes its own connection.
        /// </summary>
        ~TVToolsLocalDatabase()
        {

        }
        /// <summary>
        /// Loads every value stored for record numIDRens into one IDRens, carrying numIDRens and
        /// realName. It runs four SELECTs in sequence on a single connection from the read string
        /// and appends one IDRensItem per row to ir._lid. The list order is therefore all string
        /// rows, then memo, then numeric, then date rows. On any exception the message goes to
        /// error and the partly filled ir is still returned, never null.
        /// </summary>
        public IDRens chargeIDSQL(int numIDRens, string realName)
        {
            IDRens ir=new IDRens();


            ir._numIDRens = numIDRens;
            ir._realName = realName;
            SqlConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit of TickCount, so start and the later
            // reading are non-negative millisecond counts whose difference gives the duration.
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sql;
                    // numIDRens is an int, so it is formatted directly into the WHERE clause as a
                    // number.
                    sql = "SELECT RensString.* FROM RensString WHERE (RensString.numID=" + numIDRens.ToString() + ");";


                    SqlCommand myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    SqlDataReader myDataReader;
                    myDataReader = myCommand.ExecuteReader();
                    // Columns are read by position: 0 is the item key, 1 the record id, 2 the
                    // field number, 3 the value. A NULL column leaves that member at whatever
                    // IDRensItem sets by default.
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }

                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        if (myDataReader.IsDBNull(3) == false) { iri._rensString = myDataReader.GetString(3); }
                        // Every loaded item gets _mode 1, in all four loops alike.
                        iri._mode = 1;

                        ir._lid.Add(iri);
                    }
                    // The reader must be closed before the next ExecuteReader on the same
                    // connection, which allows only one open reader at a time.
                    myDataReader.Close();

                    // Memo rows land in _rensString just like string rows, so items from the two
                    // tables are told apart only by their field number.
                    sql = "SELECT RensMemo.* FROM RensMemo WHERE (RensMemo.numID=" + numIDRens.ToString() + ");";


                    myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }

                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        if (myDataReader.IsDBNull(3) == false) { iri._rensString = myDataReader.GetString(3); }

                        iri._mode = 1;

                        ir._lid.Add(iri);

                    }
                    myDataReader.Close();

                    sql = "SELECT RensNum.* FROM RensNum WHERE (RensNum.numID=" + numIDRens.ToString() + ");";


                    myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }

                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        // The numeric value is read with GetInt32, so column 3 of RensNum is taken
                        // as a 32-bit integer.
                        if (myDataReader.IsDBNull(3) == false) { iri._rensNum = myDataReader.GetInt32(3); }

                        iri._mode = 1;

                        ir._lid.Add(iri);

                    }
                    myDataReader.Close();
                    myDataReader.Dispose();
                    sql = "SELECT RensDate.* FROM RensDate WHERE (RensDate.numID=" + numIDRens.ToString() + ");";


                    myCommand = new SqlCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }

                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        // The date value is read with GetDateTime into _rensDate.
                        if (myDataReader.IsDBNull(3) == false) { iri._rensDate = myDataReader.GetDateTime(3); }

                        iri._mode = 1;

                        ir._lid.Add(iri);

                    }
                    myDataReader.Close();
                    myDataReader.Dispose();
                    // Runs after all four readers are closed and fills the same ir for realName.
                    // Because it sits inside the try, an exception from it is also turned into an
                    // error message.
                    chargeIDInfosFile(ir, realName);
                }
            }
            catch (Exception e) { this.error = e.Message; }
            finally
            {
                // Runs on success and failure alike, closing the connection if it is open and
                // disposing it in every case.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();


                }
            }
            // Only when TVT.traceDuration is on is the elapsed time since start written to the
            // debug log, covering all four queries and chargeIDInfosFile.
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("chargeID: duration of SQL: " + duration.ToString() + "ms"); }


            return ir;
        }

        /// <summary>
        /// Applies one change to RensString on a connection that the caller has already opened;
        /// this method neither opens nor closes it and lets exceptions propagate. commande 1
        /// deletes, 2 updates and 3 inserts; any other value does nothing.
        /// </summary>
        public void effectueModifsIDStringSQL(ref SqlConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case 1: // delete 
                    {
                        string sql;
                        // The row is addressed by its key column CompteurRens, taken from
                        // vl.numIDRensItem.
                        sql = "DELETE FROM RensString WHERE ((CompteurRens)=" + vl.numIDRensItem.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 2: // modif
                    {
                        string sql;
                        sql = "UPDATE RensString SET [datas]=@datas WHERE (([CompteurRens])=" + vl.numIDRensItem.ToString() + ");";



                        // The logged text shows the @datas placeholder, not the value being
                        // written.
                        TVT.AjouteDebug("update effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);

                        // An empty or null string is stored as "" rather than NULL. Otherwise the
                        // parameter size is (length+1)*2, always larger than the text. For
                        // example, "abc" gives l = 4 and a declared size of 8, so the value is
                        // never cut.
                        if (vl.str == null || vl.str == "")
                            myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.str.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, l * 2).Value = vl.str;
                            }
                        }




                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 3: // add
                    {
                        string sql;

                        // The text goes in as a parameter. numID and numeroChamp are ints written
                        // as quoted literals that the server converts to the column types.
                        sql = "INSERT INTO RensString([datas],[numId],[numeroChamp]) VALUES (@datas,";
                        sql = sql + "'" + vl.numID.ToString() + "',";
                        sql = sql + "'" + vl.numeroChamp.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        if (vl.str == null || vl.str == "")
                            myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.str.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, l * 2).Value = vl.str;
                            }
                        }
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        // Reuses the same command and connection so that @@Identity returns the
                        // key generated by the INSERT just executed in this session.
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        int id = Convert.ToInt32(myCommand.ExecuteScalar());
                        valiseAModifResLigne vrl = new valiseAModifResLigne();
                        // placeDansLID echoes the item's position in the caller's list. This lets
                        // the caller assign the returned key (compteur) to the right in-memory
                        // item.
                        vrl.placeDansLID = vl.placeDansLID;
                        vrl.compteur = id;
                        res.ligne.Add(vrl);

                        break;
                    }

            }

        }
        /// <summary>
        /// Same three operations as the string variant, but on RensMemo, whose value column is val
        /// and whose key column is compteur. Its debug messages reuse the string variant's wording.
        /// </summary>
        public void effectueModifsIDMemoSQL(ref SqlConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case 1: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensMemo WHERE ((compteur)=" + vl.numIDRensItem.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 2: // modif
                    {
                        string sql;
                        sql = "UPDATE RensMemo SET [val]=@val WHERE (([compteur])=" + vl.numIDRensItem.ToString() + ");";


                        TVT.AjouteDebug("update effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);

                        // Same sizing as for strings: "" with size 255 when empty, otherwise
                        // (length+1)*2.
                        if (vl.str == null || vl.str == "")
                            myCommand.Parameters.Add("@val", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.str.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@val", SqlDbType.NVarChar, l * 2).Value = vl.str;
                            }
                        }




                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 3: // add
                    {
                        string sql;

                        sql = "INSERT INTO RensMemo([val],[numId],[numeroChamp]) VALUES (@val,";
                        sql = sql + "'" + vl.numID.ToString() + "',";
                        sql = sql + "'" + vl.numeroChamp.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        if (vl.str == null || vl.str == "")
                            myCommand.Parameters.Add("@val", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.str.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@val", SqlDbType.NVarChar, l * 2).Value = vl.str;
                            }
                        }
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        // Reads the new memo row's key the same way and reports it in res with the
                        // item's position.
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        int id = Convert.ToInt32(myCommand.ExecuteScalar());
                        valiseAModifResLigne vrl = new valiseAModifResLigne();
                        vrl.placeDansLID = vl.placeDansLID;
                        vrl.compteur = id;
                        res.ligne.Add(vrl);

                        break;
                    }

            }

        }
        /// <summary>
        /// Numeric variant on RensNum, keyed by CompteurRensNum. No parameters are used; the number
        /// is formatted with ToString into a quoted literal.
        /// </summary>
        public void effectueModifsIDNumSQL(ref SqlConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case 1: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensNum WHERE ((CompteurRensNum)=" + vl.numIDRensItem.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 2: // modif
                    {
                        string sql;
                        // With num 42 and item 7 the statement becomes: UPDATE RensNum SET
                        // [val]='42' WHERE (([CompteurRensNum])=7);
                        sql = "UPDATE RensNum SET [val]='" + vl.num.ToString() + "'";

                        sql = sql + " WHERE (([CompteurRensNum])=" + vl.numIDRensItem.ToString() + ");";



                        TVT.AjouteDebug("update effectueModifsIDNum:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);


                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 3: // add
                    {
                        string sql;

                        // All three values go in as quoted literals. The new key is then read back
                        // with @@Identity and reported with placeDansLID, as in the other
                        // variants.
                        sql = "INSERT INTO RensNum([val],[numId],[numeroChamp]) VALUES (";
                        sql = sql + "'" + vl.num.ToString() + "',";
                        sql = sql + "'" + vl.numID.ToString() + "',";
                        sql = sql + "'" + vl.numeroChamp.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDNum:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        int id = Convert.ToInt32(myCommand.ExecuteScalar());
                        valiseAModifResLigne vrl = new valiseAModifResLigne();
                        vrl.placeDansLID = vl.placeDansLID;
                        vrl.compteur = id;
                        res.ligne.Add(vrl);


                        break;
                    }

            }

        }
        /// <summary>
        /// Date variant on RensDate, keyed by CompteurRensDate, with the same delete/update/insert
        /// codes.
        /// </summary>
        public void effectueModifsIDDateSQL(ref SqlConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case 1: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensDate WHERE ((CompteurRensDate)=" + vl.numIDRensItem.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 2: // modif
                    {
                        string sql;
                        // The date is written with the invariant culture as year-month-day, a
                        // literal T, then hours, minutes and seconds. The SQL text therefore does
                        // not depend on the machine's regional settings, and fractions of a second
                        // and time zone are dropped.
                        string s = vl.date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                        sql = "UPDATE RensDate SET [val]='" + s + "'";

                        sql = sql + " WHERE (([CompteurRensDate])=" + vl.numIDRensItem.ToString() + ");";



                        TVT.AjouteDebug("update effectueModifsIDDate:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);


                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 3: // add
                    {
                        string sql;

                        // Formatted the same way as in the update case before being quoted into
                        // the INSERT.
                        string s = vl.date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                        sql = "INSERT INTO RensDate([val],[numId],[numeroChamp]) VALUES (";
                        sql = sql + "'" + s + "',";
                        sql = sql + "'" + vl.numID.ToString() + "',";
                        sql = sql + "'" + vl.numeroChamp.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDDate:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        int id = Convert.ToInt32(myCommand.ExecuteScalar());
                        valiseAModifResLigne vrl = new valiseAModifResLigne();
                        vrl.placeDansLID = vl.placeDansLID;
                        vrl.compteur = id;
                        res.ligne.Add(vrl);

                        break;
                    }

            }

        }
        /// <summary>
        /// Applies a batch of value changes for records over one write connection and returns the
        /// keys of newly inserted rows. The keys are collected in vrm.ligne, one entry per
        /// successful insert, in the order the inserts ran.
        /// </summary>
        public valiseAModifRes effectueModifsIDSQL(valiseAModifID vAM)
        {

            valiseAModifRes vrm = new valiseAModifRes();

           TVT.AjouteDebug("effectueModifsID");
            // Null or empty input returns null rather than an empty result, and no connection is
            // opened.
            if (vAM == null || vAM.val == null || vAM.val.Count == 0) { return null; }
            SqlConnection myConnection = null;
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                // Uses the write string myConnectionString, not the read string.
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    for (int i = 0; i < vAM.val.Count; i++)
                    {
                        valiseAModifIDLigne vl = vAM.val[i];
                        // typeChamp picks the table: 1 string, 2 numeric, 3 memo, 5 date. Lines
                        // with any other type, 4 included, are skipped without notice.
                        switch (vl.typeChamp)
                        {
                            case 1: // chaine
                                effectueModifsIDStringSQL(ref myConnection, vl, ref vrm);
                                break;
                            case 2: // num
                                effectueModifsIDNumSQL(ref myConnection, vl, ref vrm);
                                break;
                            case 3: // memo
                                effectueModifsIDMemoSQL(ref myConnection, vl, ref vrm);
                                break;
                            case 5: // date
                                effectueModifsIDDateSQL(ref myConnection, vl, ref vrm);
                                // Items are applied strictly in list order. A later item may
                                // therefore delete or update a row that an earlier item changed.
                                break;
                        }
                    }

                }
            }
            catch (Exception e) { this.error = e.Message; TVT.AjouteDebug(this.error); }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            // The duration covers the whole batch, including the time spent before any failure.
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("effectueModifsID: duration of SQL: " + duration.ToString() + "ms"); }

            TVT.AjouteDebug("effectueModifsID fin");
            // Returned even after an exception. It then holds only the inserts that completed, and
            // since no transaction is opened here, statements already executed stay applied.
            return vrm;
        }


        /// <summary>
        /// Applies one change to a list entry in RensListeTable. The Action codes here differ from
        /// the value helpers: 2 deletes, 0 updates, 1 inserts.
        /// </summary>
        public void effectueModifsIDListesWindowSQL(ref SqlConnection myConnection, valiseAModifIDListe1 vl)
        {
            switch (vl.Action)
            {
                case 2: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensListeTable WHERE ((CompteurLR)=" + vl.CompteurLR.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 0: // modif
                    {
                        string sql;
                        // Nom is passed as a parameter, while ordre is formatted into the SQL as a
                        // quoted literal.
                        sql = "UPDATE RensListeTable SET [Nom]=@Nom,[ordre]='" + vl.ordre.ToString() + "'";

                        sql = sql + " WHERE (([CompteurLR])=" + vl.CompteurLR.ToString() + ");";



                        TVT.AjouteDebug("update effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);

                        // Empty or null names are stored as ""; otherwise the size is
                        // (length+1)*2, as elsewhere.
                        if (vl.Nom == null || vl.Nom == "")
                            myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.Nom.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, l * 2).Value = vl.Nom;
                            }
                        }


                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 1: // add
                    {
                        string sql;

                        // numeroListe ties the entry to its list definition (a CompteurLRD). When
                        // called for a new definition's children, it has just been set by the
                        // caller.
                        sql = "INSERT INTO RensListeTable([Nom],[numeroListe],[ordre]) VALUES (@Nom,";
                        sql = sql + "'" + vl.numeroListe.ToString() + "',";
                        sql = sql + "'" + vl.ordre.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        if (vl.Nom == null || vl.Nom == "")
                            myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.Nom.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, l * 2).Value = vl.Nom;
                            }
                        }
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        // The new key is written into vl.CompteurLR rather than into a result
                        // object.
                        vl.CompteurLR = Convert.ToInt32(myCommand.ExecuteScalar());

                        break;
                    }

            }

        }
        /// <summary>
        /// Applies one change to a list definition in RensListeDef, using the same Action codes as
        /// list entries: 2 delete, 0 update, 1 insert.
        /// </summary>
        public void effectueModifsIDDefWindowSQL(ref SqlConnection myConnection, valiseAModifIDListe vl)
        {
            switch (vl.Action)
            {
                case 2: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensListeDef WHERE ((CompteurLRD)=" + vl.CompteurLRD.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 0: // modif
                    {
                        string sql;
                        // Only designation is parameterized; type, defaultValue and classement are
                        // formatted into the SQL as quoted literals.
                        sql = "UPDATE RensListeDef SET [designation]=@designation,[type]='" + vl.type.ToString() + "',[defaultValue]='" + vl.defaultValue.ToString() + "',[classement]='" + vl.classement.ToString() + "'";

                        sql = sql + " WHERE (([CompteurLRD])=" + vl.CompteurLRD.ToString() + ");";



                        TVT.AjouteDebug("update effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);

                        if (vl.designation == null || vl.designation == "")
                            myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.designation.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, l * 2).Value = vl.designation;
                            }
                        }


                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 1: // add
                    {
                        string sql;

                        sql = "INSERT INTO RensListeDef([designation],[numeroListe],[type],[defaultValue],[classement]) VALUES (@designation,";
                        sql = sql + "'" + vl.numeroListe.ToString() + "',";
                        sql = sql + "'" + vl.type.ToString() + "',";
                        sql = sql + "'" + vl.defaultValue.ToString() + "',";
                        sql = sql + "'" + vl.classement.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        if (vl.designation == null || vl.designation == "")
                            myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.designation.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, l * 2).Value = vl.designation;
                            }
                        }
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        // The new definition key is stored in vl.CompteurLRD before the children
                        // are handled, because each child needs it.
                        vl.CompteurLRD = Convert.ToInt32(myCommand.ExecuteScalar());

                        // After inserting a definition, each child entry in vAL_vAL1 is pointed at
                        // the new CompteurLRD and passed to the list-entry helper. The child's own
                        // Action decides what happens, so only children marked 1 are inserted.
                        if (vl.vAL_vAL1 != null && vl.vAL_vAL1.Count > 0)
                        {
                            for (int i = 0; i < vl.vAL_vAL1.Count; i++)
                            {
                                valiseAModifIDListe1 vl1 = vl.vAL_vAL1[i];
                                vl1.numeroListe = vl.CompteurLRD;
                                effectueModifsIDListesWindowSQL(ref myConnection, vl1);
                            }
                        }

                        break;
                    }

            }

        }

        /// <summary>
        /// Deletes every stored value of field compteur, across all records, from the table that
        /// matches the field type tc. It works on the caller's open connection.
        /// </summary>
        public void vireIDRensFieldWindowSQL(ref SqlConnection myConnection, int tc, int compteur)
        {
            // Folds two type ranges onto base codes: 41..79 becomes 1 and 101..139 becomes 0. For
            // example, tc 50 is treated as 1 (RensNum) and 120 as 0 (RensString), while 40, 80,
            // 100 and 140 are left as they are.
            if (tc > 40 && tc < 80) { tc = 1; }
            if (tc > 100 && tc < 140) { tc = 0; }
            // After folding: 0 uses RensString, 1 to 3 use RensNum, 4 uses RensMemo and 5 uses
            // RensDate. Any other value deletes nothing.
            switch (tc)
            {
                case 0: // delete 
                    {
                        string sql;
                        // The match is on numeroChamp, so this clears the field from every record,
                        // not from one.
                        sql = "DELETE FROM RensString WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 1:
                case 2:
                case 3: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensNum WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 4: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensMemo WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
                case 5: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensDate WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();

                        break;
                    }
            }
        }
        /// <summary>
        /// Applies one change to a field definition in RensFields: 2 deletes, 0 updates, 1 inserts.
        /// It keeps stored values consistent with the definition.
        /// </summary>
        public void effectueModifsIDRensFieldWindowSQL(ref SqlConnection myConnection, valiseAModifIDRens vl)
        {
            switch (vl.Action)
            {
                case 2: // delete 
                    {
                        string sql;
                        sql = "DELETE FROM RensFields WHERE ((CompteurNomsChamps)=" + vl.CompteurNomsChamps.ToString() + ");";
                        SqlCommand myCommand = new SqlCommand(sql);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // After removing the definition, all values recorded for that field are
                        // removed too, from the table chosen by its current type.
                        vireIDRensFieldWindowSQL(ref myConnection, vl.typeChamp, vl.CompteurNomsChamps);



                        break;
                    }
                case 0: // modif
                    {
                        string sql;
                        // nomsChamp and paramSEI are parameters; typeChamp, ordreChamp and
                        // typeCategorieID are formatted into the SQL as quoted literals.
                        sql = "UPDATE RensFields SET [nomChamp]=@nomChamp,[paramSEI]=@paramSEI,[typeChamp]='" + vl.typeChamp.ToString() + "',[ordreChamp]='" + vl.ordreChamp.ToString() + "',[typeCategorieID]='" + vl.typeCategorieID.ToString() + "'";

                        sql = sql + " WHERE (([CompteurNomsChamps])=" + vl.CompteurNomsChamps.ToString() + ");";



                        TVT.AjouteDebug("update effectueModifsIDRensField:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);

                        if (vl.nomsChamp == null || vl.nomsChamp == "")
                            myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.nomsChamp.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, l * 2).Value = vl.nomsChamp;
                            }
                        }

                        // paramSEI follows the same rule as the name: "" with size 255 when empty,
                        // otherwise (length+1)*2.
                        if (vl.paramSEI == null || vl.paramSEI == "")
                            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.paramSEI.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, l * 2).Value = vl.paramSEI;
                            }
                        }

                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // Values of a field live in the table of its type. When the type changes,
                        // the values stored under the old type are deleted rather than converted.
                        if (vl.typeChamp != vl.oldTypeChamp)
                        {
                            vireIDRensFieldWindowSQL(ref myConnection, vl.oldTypeChamp, vl.CompteurNomsChamps);
                        }

                        break;
                    }
                case 1: // add
                    {
                        string sql;


                        // A new field has no values yet, so nothing is deleted or moved; only its
                        // definition row is inserted.
                        sql = "INSERT INTO RensFields([nomChamp],[paramSEI],[typeChamp],[ordreChamp],[typeCategorieID]) VALUES (@nomChamp,@paramSEI,";

                        sql = sql + "'" + vl.typeChamp.ToString() + "',";
                        sql = sql + "'" + vl.ordreChamp.ToString() + "',";
                        sql = sql + "'" + vl.typeCategorieID.ToString() + "');";


                        TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                        SqlCommand myCommand = new SqlCommand(sql);
                        if (vl.nomsChamp == null || vl.nomsChamp == "")
                            myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.nomsChamp.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, l * 2).Value = vl.nomsChamp;
                            }
                        }
                        if (vl.paramSEI == null || vl.paramSEI == "")
                            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 255).Value = "";
                        else
                        {
                            {
                                int l = vl.paramSEI.Length;
                                l = l + 1;
                                myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, l * 2).Value = vl.paramSEI;
                            }
                        }
                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        sql = "Select @@Identity";
                        myCommand.CommandText = sql;
                        // The generated key is written back into vl.CompteurNomsChamps.
                        vl.CompteurNomsChamps = Convert.ToInt32(myCommand.ExecuteScalar());



                        break;
                    }

            }

        }


        /// <summary>
        /// Saves a batch of field-definition changes over one write connection, in list order. The
        /// first exception stops the batch and is recorded in error, and the changes already
        /// applied stay.
        /// </summary>
        public void sauveIDRensFieldWindowSQL(valiseAModifIDRensDef va)
        {
            // Null or empty input returns at once, without opening a connection or touching error.
            if (va == null || va.vAL == null || va.vAL.Count == 0) { return; }
            SqlConnection myConnection = null;
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int i = 0;
                    for (i = 0; i < va.vAL.Count; i++)
                    {
                        effectueModifsIDRensFieldWindowSQL(ref myConnection, va.vAL[i]);

                    }
                }
            }
            catch (Exception e) { this.error = e.Message; TVT.AjouteDebug(this.error); }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("sauveIDRensFieldWindow: duration of SQL: " + duration.ToString() + "ms"); }
            // This log line reuses the effectueModifsID text, so in the debug log it reads the
            // same as the end of a value batch.
            TVT.AjouteDebug("effectueModifsID fin");

        }
        /// <summary>
        /// Saves list definitions and then list entries over one write connection. The first
        /// exception stops both loops and is recorded in error.
        /// </summary>
        public void sauveIDListesWindowSQL(valiseAModifIDListeDef va)
        {
            // Both vAL and vAL1 must be non-null or nothing is saved, though either may be empty.
            if (va == null || va.vAL == null || va.vAL1 == null) { return; }
            SqlConnection myConnection = null;
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int i = 0;
                    // Definitions go first; new ones also insert their nested child entries. The
                    // standalone entries in vAL1 are applied after them.
                    for (i = 0; i < va.vAL.Count; i++)
                    {
                        effectueModifsIDDefWindowSQL(ref myConnection, va.vAL[i]);

                    }
                    for (i = 0; i < va.vAL1.Count; i++)
                    {
                        effectueModifsIDListesWindowSQL(ref myConnection, va.vAL1[i]);

                    }
                }
            }
            catch (Exception e) { this.error = e.Message; TVT.AjouteDebug(this.error); }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("sauveIDListesWindow: duration of SQL: " + duration.ToString() + "ms"); }
            TVT.AjouteDebug("effectueModifsID fin");

        }

        /// <summary>
        /// Parses an integer and returns 0 when the text is null, empty or unparsable. For example,
        /// "12" gives 12, "-3" gives -3, and "1.5" or "abc" give 0, so a real 0 cannot be told from
        /// a failure.
        /// </summary>
        public int myIntParse(string source)
        {
            if (source == null || source == "") { return 0; }
            try { return Int32.Parse(source); } catch { }
            return 0;
        }
        /// <summary>
        /// Forwards to the CE or SQL Server routine by TVT.typeDB and returns its text. For any
        /// other database kind (the Jet default of the constructor) it returns "" without doing
        /// anything.
        /// </summary>
        public string repairDatabase(bool mode)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return repairDatabaseCE(mode);
                case 2:
                    return repairDatabaseSQL(mode);
            }
            return "";
        }
        /// <summary>
        /// Same dispatch by TVT.typeDB as repairDatabase; any kind other than 1 or 2 returns "".
        /// </summary>
        public string updateDatabaseDefinition()
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return updateDatabaseDefinitionCE();
                case 2:
                    return updateDatabaseDefinitionSQL();
            }
            return "";

        }
    }
}
