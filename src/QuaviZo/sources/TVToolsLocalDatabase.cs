/*
 * Reads and writes a local OleDb database holding categories, field definitions, value lists and
 * per-item values split by type into string, memo, number and date tables. Each public entry point
 * first checks TVT.typeDB and hands DBCE and DBSQL to their CE and SQL variants, so the OleDb code
 * here runs only for other database types. Top-level reads open their own connection on
 * myConnectionStringRead, and writes open theirs on myConnectionString. Each closes its connection
 * in finally and, on failure, stores the exception message in error instead of throwing, keeping
 * whatever it had built so far. The write helpers work on a connection their caller already
 * opened, and inserts report the new autonumber back through a valiseAModifRes.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections.Generic;


namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Connection string used by the methods that change data: saveModifRensCategory and
        /// effectueModifsID.
        /// </summary>
        public string myConnectionString;
        /// <summary>
        /// Connection string used by the query-only methods: chercheCategory, chercheChamps,
        /// chercheListes, reloadListe and chargeID.
        /// </summary>
        public string myConnectionStringRead;
        public string info;
        public int ok;


        /// <summary>
        /// Shared object that supplies typeDB for dispatch, the traceDuration switch, the
        /// AjouteDebug log and the localized texts returned by getMessage.
        /// </summary>
        private masterTVTClass TVT;

        /// <summary>
        /// Win32 import that writes the short 8.3 form of path into shortPath, whose capacity is
        /// passed as shortPathLength; it returns the length written, the size needed when the
        /// buffer is too small, or zero on failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetShortPathName(
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
           string path,
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
           System.Text.StringBuilder shortPath,
           int shortPathLength);


        /// <summary>
        /// Returns the categories for display: an entry built in code comes first, then at most
        /// maxC rows from RensCategory, reordered by the position kept in _bufVX[0], which
        /// saveModifRensCategory rewrites.
        /// </summary>
        public List<rensCategory> chercheCategory(int maxC)
        {
            // DBCE and DBSQL return from their own variants; any other typeDB falls through to the
            // OleDb code below.
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return chercheCategoryCE(maxC);
                case masterTVTClass.DBSQL:
                    return chercheCategorySQL(maxC);

            }
            List<rensCategory> l = new List<rensCategory>();
            OleDbConnection myConnection = null;

            // Masking off the sign bit keeps the start tick non-negative, matching the same
            // masking applied when the elapsed time is computed at the end.
            int duration = Environment.TickCount & Int32.MaxValue;

            // Zero means no limit was given, and 46 is the ceiling: a request of 0 or 50 reads up
            // to 46 rows, while a request of 10 reads up to 10.
            if ((maxC == 0) || (maxC >= 46)) maxC = 46;

            try
            {
                // Leading entry with _compteur -1 and catNum 0, labelled with message 88; it is
                // added before the query runs, so it stays first even when the query fails.
                rensCategory rc = new rensCategory();
                rc._compteur = -1;
                rc._catNum = 0;
                rc._catName = TVT.getMessage(88);
                l.Add(rc);

                // Rows are collected here first and moved into l in position order only after the
                // reader has finished.
                List<rensCategory> l1 = new List<rensCategory>();
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();

                    // The reader takes columns by ordinal, so this relies on SELECT * returning
                    // compteur, catNum, catName, catOrder, catColor and then bufVX0 to bufVX9 in
                    // that order.
                    string sSQL = "SELECT RensCategory.* FROM RensCategory ORDER BY RensCategory.catNum;";
                    OleDbCommand myCommand = new OleDbCommand(sSQL);
                    myCommand.Connection = myConnection;

                    OleDbDataReader myReader = myCommand.ExecuteReader();

                    int n = 0;
                    while (myReader.Read())
                    {
                        rc = new rensCategory();

                        if (!myReader.IsDBNull(0)) rc._compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) rc._catNum = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) rc._catName = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) rc._catOrder = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) rc._catColor = myReader.GetInt32(4);

                        // The ten bufVX columns fill _bufVX[0] to _bufVX[9]; _bufVX[0] serves as
                        // the display position used for the sorting below.
                        if (!myReader.IsDBNull(5)) rc._bufVX[0] = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6)) rc._bufVX[1] = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) rc._bufVX[2] = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8)) rc._bufVX[3] = myReader.GetInt32(8);
                        if (!myReader.IsDBNull(9)) rc._bufVX[4] = myReader.GetInt32(9);
                        if (!myReader.IsDBNull(10)) rc._bufVX[5] = myReader.GetInt32(10);
                        if (!myReader.IsDBNull(11)) rc._bufVX[6] = myReader.GetInt32(11);
                        if (!myReader.IsDBNull(12)) rc._bufVX[7] = myReader.GetInt32(12);
                        if (!myReader.IsDBNull(13)) rc._bufVX[8] = myReader.GetInt32(13);
                        if (!myReader.IsDBNull(14)) rc._bufVX[9] = myReader.GetInt32(14);

                        // n counts the rows read so far. A row with no stored position takes its
                        // read index, and positions above 46 are capped at 46. For example,
                        // positions 3, 0 and 1 read in that order become 3, 2 and 1.
                        n++;
                        if (rc._bufVX[0] == 0) rc._bufVX[0] = n;
                        else if (rc._bufVX[0] > 46) rc._bufVX[0] = 46;

                        l1.Add(rc);
                     
                        // Stops once maxC rows are taken; rows arrive in catNum order, so the cut
                        // keeps the lowest catNum values.
                        if (n >= maxC) break;
                    }

                    myReader.Close();
                    myReader.Dispose();
                }

                // For each position from 0 to 20, moves the first remaining row with that position
                // into l. With the example 3, 2, 1, the output after the leading entry is the row
                // at 1, then 2, then 3. Only one row per position moves, so duplicates and
                // positions 21 to 46 stay in l1.
                for (int i = 0; i <= 20; i++)
                {
                    for (int j = 0; j < l1.Count; j++)
                    {
                        if (l1[j]._bufVX[0] == i)
                        {
                            l.Add(l1[j]);
                            l1.RemoveAt(j);
                            break;
                        }
                    }
                }

                // Leftover rows, meaning duplicate positions and positions above 20, are appended
                // in read order.
                for (int j = 0; j < l1.Count; j++)
                {
                    l.Add(l1[j]);
                }
            }
            catch (Exception e)
            {
                // If the failure happens during the query, l holds only the leading entry, because
                // rows move out of l1 only after the reader finishes.
                error = e.Message;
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

            // The logged time covers the whole method, including the connection and the
            // reordering, not only the query.
            if(TVT.traceDuration)
            {
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("chercheCategory: duration of SQL: " + duration_ms.ToString() + "ms");
            }


            return l;
        }


        /// <summary>
        /// Updates one RensCategory row, matched by _compteur, on a connection the caller already
        /// opened. catName goes through the single positional ? parameter, while catOrder, catColor
        /// and the ten bufVX values are written into the SQL as quoted numeric text.
        /// </summary>
        public void saveModifRensCategory1(ref OleDbConnection myConnection, rensCategory rc)
        {
            string cmd = "UPDATE RensCategory SET " + "[catName]=?,";
            cmd = cmd + "[catOrder]='" + rc._catOrder.ToString() + "',";
            cmd = cmd + "[catColor]='" + rc._catColor.ToString() + "'";

            for (int i = 0; i < 10; i++)
            {
                cmd = cmd + ",[bufVX" + i.ToString() + "]='" + rc._bufVX[i].ToString() + "'";
            }
            cmd = cmd + " WHERE (([compteur])=" + rc._compteur.ToString() + ");";

            TVT.AjouteDebug("update effectueModifsIDString:" + cmd);
            OleDbCommand myCommand = new OleDbCommand(cmd);
            // A null or empty name is sent as an empty string with size 255. Otherwise the size is
            // twice the length plus one, so "News" (4 characters) gets size 10.
            if ((rc._catName == null) || (rc._catName == ""))
            {
                myCommand.Parameters.Add("@catName", OleDbType.Char, 255).Value = "";
            }
            else
            {
                int n = rc._catName.Length;
                n++;
                myCommand.Parameters.Add("@catName", OleDbType.Char, n * 2).Value = rc._catName;
            }
            myCommand.Connection = myConnection;
            // Exceptions are not caught here; they reach saveModifRensCategory, which stops its
            // loop.
            myCommand.ExecuteNonQuery();
        }


        /// <summary>
        /// Saves the whole category list in its current order, opening one write connection and
        /// updating each entry through saveModifRensCategory1.
        /// </summary>
        public void saveModifRensCategory(List<rensCategory> rcl)
        {
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    saveModifRensCategoryCE(rcl);
                    return;
                case masterTVTClass.DBSQL:
                    saveModifRensCategorySQL(rcl);
                    return;

            }

            OleDbConnection myConnection = null;

            // A null or empty list writes nothing and opens no connection.
            if ((rcl == null) || (rcl.Count == 0))
            {
                return;
            }

            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    for (int i = 0; i < rcl.Count; i++)
                    {
                        // The list index becomes the stored position: the first entry gets 1, the
                        // next gets 2, and chercheCategory later sorts by this value. The entry
                        // objects in the caller's list are changed as well.
                        rcl[i]._bufVX[0] = i + 1;
                        saveModifRensCategory1(ref myConnection, rcl[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // No transaction wraps the loop, so rows updated before a failure keep their new
                // values and the remaining rows are left as they were.
                error = e.Message;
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
        /// Returns the field definitions from RensFields ordered by ordreChamp, one Champs per row;
        /// on failure it returns the definitions read before the error.
        /// </summary>
        public List<Champs> chercheChamps()
        {
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return chercheChampsCE();
                case masterTVTClass.DBSQL:
                    return chercheChampsSQL();

            }

            List<Champs> l = new List<Champs>();
            OleDbConnection myConnection = null;

            int duration = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQL = "SELECT RensFields.* FROM RensFields ORDER BY RensFields.ordreChamp;";
                    OleDbCommand myCommand = new OleDbCommand(sSQL);
                    myCommand.Connection = myConnection;

                    OleDbDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        Champs c = new Champs();
                        // Columns are taken by ordinal, so RensFields must keep this column order;
                        // null columns leave the Champs values as constructed.
                        if (!myReader.IsDBNull(0)) c._CompteurNomsChamps = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) c._typeChamp = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) c._ordreChamp = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) c._descriptionChamp = myReader.GetString(3);
                        if (!myReader.IsDBNull(4)) c._nomChamp = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) c._recherche = myReader.GetInt32(5);
                        if (!myReader.IsDBNull(6)) c._dupliquer = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) c._typeCategorieID = myReader.GetInt32(7);
                        if (!myReader.IsDBNull(8)) c._format = myReader.GetInt32(8);
                        if (!myReader.IsDBNull(9)) c.paramSEI = myReader.GetString(9);
                     

                        l.Add(c);
                    }

                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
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
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("chercheChamps: duration of SQL: " + duration_ms.ToString() + "ms");
            }



            return l;
        }

        /// <summary>
        /// Returns every list definition from RensListeDef with its entries loaded into
        /// _m_RensListe, running all the queries on one connection.
        /// </summary>
        public List<RensListeDef> chercheListes()
        {
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return chercheListesCE();
                case masterTVTClass.DBSQL:
                    return chercheListesSQL();

            }

            List<RensListeDef> l = new List<RensListeDef>();
            OleDbConnection myConnection = null;

            int duration = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQL1 = "SELECT RensListeDef.* FROM RensListeDef;";
                    OleDbCommand myCommand1 = new OleDbCommand(sSQL1);
                    myCommand1.Connection = myConnection;

                    OleDbDataReader myReader1 = myCommand1.ExecuteReader();

                    while (myReader1.Read())
                    {
                        RensListeDef c = new RensListeDef();
                        if (!myReader1.IsDBNull(0)) c._compteurLRD = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) c._categorie = myReader1.GetInt32(1);
                        if (!myReader1.IsDBNull(2)) c._type = myReader1.GetInt32(2);
                        if (!myReader1.IsDBNull(3)) c._classement = myReader1.GetInt32(3);
                        if (!myReader1.IsDBNull(4)) c._designation = myReader1.GetString(4);
                        if (!myReader1.IsDBNull(5)) c._defaultValue = myReader1.GetInt32(5);
                        l.Add(c);
                    }

                    // The definitions reader is closed before the per-list queries start, because
                    // those queries run on the same connection.
                    myReader1.Close();
                    myReader1.Dispose();



                    // Runs one query per definition. A manually sorted list (type 2) with a
                    // nonzero _classement is ordered by the ordre column; every other case is
                    // ordered by Nom, so type 2 with _classement 0 still sorts by name.
                    for (int i = 0; i < l.Count; i++)
                    {
                        RensListeDef rld = l[i];
                        int n = rld._compteurLRD;
                        string sSQL = "";

                        if (rld._type == ListeType.trieeTypeManuel)
                        {
                            if (rld._classement != 0)
                            {
                                sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.ordre;";
                            }
                            else
                            {
                                sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.Nom;";
                            }
                        }
                        else
                        {
                            sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.Nom;";
                        }

                        OleDbCommand myCommand = new OleDbCommand(sSQL);

                        myCommand.Connection = myConnection;

                        OleDbDataReader myReader = myCommand.ExecuteReader();

                        while (myReader.Read())
                        {
                            RensListe rl = new RensListe();

                            if (!myReader.IsDBNull(0)) rl._compteur = myReader.GetInt32(0);
                            if (!myReader.IsDBNull(1)) rl._numeroListe = myReader.GetInt32(1);
                            if (!myReader.IsDBNull(2)) rl._ordre = myReader.GetInt32(2);
                            if (!myReader.IsDBNull(3)) rl._Nom = myReader.GetString(3);

                            // Entries go straight into the definition object already in l, so a
                            // failure in a later list still leaves the earlier lists filled.
                            rld._m_RensListe.Add(rl);
                        }



                        myReader.Close();
                        myReader.Dispose();
                    }
                }

            }
            catch (Exception e)
            {
                error = e.Message;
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
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("chercheListes: duration of SQL: " + duration_ms.ToString() + "ms");
            }
            return l;
        }




        /// <summary>
        /// Reads the entries of the single list keyed by compteurLRD, using the same ordering rule
        /// as chercheListes.
        /// </summary>
        public List<RensListe> reloadListe(int compteurLRD, int type, int classement)
        {
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return reloadListeCE(compteurLRD, type, classement);
                case masterTVTClass.DBSQL:
                    return reloadListeSQL(compteurLRD, type, classement);

            }

            // Stays null until the first row arrives, so a list with no entries, or a failure
            // before any row is read, returns null rather than an empty list.
            List<RensListe> l = null;
            OleDbConnection myConnection = null;


            int duration = Environment.TickCount & Int32.MaxValue;

            int n = compteurLRD;
            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);


                if (myConnection != null)
                {
                    myConnection.Open();

                    string sSQL;

                    if (type == ListeType.trieeTypeManuel)
                    {
                        if (classement != 0)
                        {
                            sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.ordre;";
                        }
                        else
                        {
                            sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.Nom;";
                        }
                    }
                    else
                    {
                        sSQL = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + n.ToString() + ")) ORDER BY RensListeTable.Nom;";
                    }

                    OleDbCommand myCommand = new OleDbCommand(sSQL);

                    myCommand.Connection = myConnection;

                    OleDbDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        RensListe rl = new RensListe();

                        if (!myReader.IsDBNull(0)) rl._compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) rl._numeroListe = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) rl._ordre = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) rl._Nom = myReader.GetString(3);

                        if (l == null)
                        {
                            l = new List<RensListe>();
                        }
                        l.Add(rl);
                    }

                    myReader.Close();
                    myReader.Dispose();
                }

            }
            catch (Exception e)
            {
                error = e.Message;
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
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("chercheListes: duration of SQL: " + duration_ms.ToString() + "ms");
            }


            return l;
        }

        /// <summary>
        /// Builds the IDRens for one item by collecting its values from the four typed tables by
        /// numID, then adds facts about the file named by realName.
        /// </summary>
        public IDRens chargeID(int numIDRens, string realName)
        {
            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return chargeIDCE(numIDRens,realName);
                case masterTVTClass.DBSQL:
                    return chargeIDSQL(numIDRens, realName);

            }

            IDRens il = new IDRens();
            il._numIDRens = numIDRens;
            il._realName = realName;

            OleDbConnection myConnection = null;

            int duration = Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();


                    // Each table below has the same first three columns (item key, numID, field
                    // number); only the fourth column, the value, changes type.
                    string sSQL = "SELECT RensString.* FROM RensString WHERE (RensString.numID=" + numIDRens.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(sSQL);

                    myCommand.Connection = myConnection;

                    OleDbDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        IDRensItem r = new IDRensItem();
                        if (!myReader.IsDBNull(0)) r._numIDRensItem = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) r._numIDRens = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) r._numeroChamp = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) r._rensString = myReader.GetString(3);
                        // Every item loaded from a table gets _mode 1; the file items added
                        // afterwards are not given this value.
                        r._mode = 1;

                        il._lid.Add(r);
                    }

                    myReader.Close();

                    // MEMO

                    sSQL = "SELECT RensMemo.* FROM RensMemo WHERE (RensMemo.numID=" + numIDRens.ToString() + ");";
                    // Memo rows also fill _rensString, so text and memo values share that field
                    // and differ only by source table.
                    myCommand = new OleDbCommand(sSQL);

                    myCommand.Connection = myConnection;

                    myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        IDRensItem r = new IDRensItem();
                        if (!myReader.IsDBNull(0)) r._numIDRensItem = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) r._numIDRens = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) r._numeroChamp = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) r._rensString = myReader.GetString(3);
                        r._mode = 1;

                        il._lid.Add(r);
                    }

                    myReader.Close();

                    // NUMBER


                    sSQL = "SELECT RensNum.* FROM RensNum WHERE (RensNum.numID=" + numIDRens.ToString() + ");";
                    // Number rows fill _rensNum from an Int32 column.
                    myCommand = new OleDbCommand(sSQL);

                    myCommand.Connection = myConnection;

                    myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        IDRensItem r = new IDRensItem();
                        if (!myReader.IsDBNull(0)) r._numIDRensItem = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) r._numIDRens = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) r._numeroChamp = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) r._rensNum = myReader.GetInt32(3);
                        r._mode = 1;

                        il._lid.Add(r);
                    }

                    myReader.Close();
                    myReader.Dispose();

                    // DATE

                    sSQL = "SELECT RensDate.* FROM RensDate WHERE (RensDate.numID=" + numIDRens.ToString() + ");";
                    // Date rows fill _rensDate.
                    myCommand = new OleDbCommand(sSQL);

                    myCommand.Connection = myConnection;

                    myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        IDRensItem r = new IDRensItem();
                        if (!myReader.IsDBNull(0)) r._numIDRensItem = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) r._numIDRens = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) r._numeroChamp = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) r._rensDate = myReader.GetDateTime(3);
                        r._mode = 1;

                        il._lid.Add(r);
                    }

                    myReader.Close();
                    myReader.Dispose();

                    // File facts are added only after all four queries succeed; an exception in
                    // any query skips them and returns the items read so far.
                    chargeIDInfosFile(il,realName);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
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
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("chargeID: duration of SQL: " + duration_ms.ToString() + "ms");
            }



            return il;
        }

        /// <summary>
        /// Applies one change to RensString on a connection the caller opened: delete by
        /// CompteurRens, update the datas text, or insert a new row. Any other command does
        /// nothing.
        /// </summary>
        public void effectueModifsIDString(ref OleDbConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case valiseAModif.A_Sauver_SUPPRIME:
                    // supprime une ligne

                    string cmd = "DELETE * FROM RensString WHERE ((CompteurRens)=" + vl.numIDRensItem.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(cmd);

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_MODIFIE:
                    cmd = "UPDATE RensString SET " + "[datas]=?";

                    cmd = cmd + " WHERE (([CompteurRens])=" + vl.numIDRensItem.ToString() + ");";

                    TVT.AjouteDebug("update effectueModifsIDString:" + cmd);
                    myCommand = new OleDbCommand(cmd);
                    // Uses the same parameter sizing as saveModifRensCategory1: 255 when empty,
                    // otherwise (length + 1) * 2.
                    if ((vl.str == null) || (vl.str == ""))
                    {
                        myCommand.Parameters.Add("@datas", OleDbType.Char, 255).Value = "";
                    }
                    else
                    {
                        int n = vl.str.Length;
                        n++;
                        myCommand.Parameters.Add("@datas", OleDbType.Char, n * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;


                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_NVELINDEP:
                    // Only datas is a parameter; numId and numeroChamp are written into the SQL as
                    // quoted numbers.
                    string sSQL = "INSERT INTO RensString([datas],[numId],[numeroChamp])" + " VALUES (?,";

                    sSQL = sSQL + "'" + vl.numID.ToString() + "',";
                    sSQL = sSQL + "'" + vl.numeroChamp.ToString() + "');";

                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + sSQL);
                    myCommand = new OleDbCommand(sSQL);
                    if ((vl.str == null) || (vl.str == ""))
                    {
                        myCommand.Parameters.Add("@datas", OleDbType.Char, 255).Value = "";
                    }
                    else
                    {
                        int n = vl.str.Length;
                        n++;
                        myCommand.Parameters.Add("@datas", OleDbType.Char, n * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    // Reads back the autonumber created by the insert on the same connection; the
                    // cast expects the provider to return an Int32. The new key is stored with
                    // placeDansLID so the caller can tie it back to its line.
                    sSQL = "Select @@Identity";
                    myCommand.CommandText = sSQL;
                    int c = (int)myCommand.ExecuteScalar();

                    valiseAModifResLigne l = new valiseAModifResLigne();
                    l.placeDansLID = vl.placeDansLID;
                    l.compteur = c;

                    res.ligne.Add(l);


                    break;
            }
        }

        /// <summary>
        /// Handles the same three commands as effectueModifsIDString, but for RensMemo, whose key
        /// column is compteur and whose value column is val.
        /// </summary>
        public void effectueModifsIDMemo(ref OleDbConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case valiseAModif.A_Sauver_SUPPRIME:
                    // supprime une ligne

                    string cmd = "DELETE * FROM RensMemo WHERE ((compteur)=" + vl.numIDRensItem.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(cmd);

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_MODIFIE:
                    cmd = "UPDATE RensMemo SET " + "[val]=?";
                    cmd = cmd + " WHERE (([compteur])=" + vl.numIDRensItem.ToString() + ");";

                    TVT.AjouteDebug("update effectueModifsIDString:" + cmd);
                    myCommand = new OleDbCommand(cmd);
                    if ((vl.str == null) || (vl.str == ""))
                    {
                        myCommand.Parameters.Add("@val", OleDbType.Char, 255).Value = "";
                    }
                    else
                    {
                        int n = vl.str.Length;
                        n++;
                        myCommand.Parameters.Add("@val", OleDbType.Char, n * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;


                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_NVELINDEP:
                    // As in the string case, a successful insert adds one line to res holding the
                    // new key.
                    string sSQL = "INSERT INTO RensMemo([val],[numId],[numeroChamp])" + " VALUES (?,";

                    sSQL = sSQL + "'" + vl.numID.ToString() + "',";
                    sSQL = sSQL + "'" + vl.numeroChamp.ToString() + "');";

                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + sSQL);
                    myCommand = new OleDbCommand(sSQL);
                    if ((vl.str == null) || (vl.str == ""))
                    {
                        myCommand.Parameters.Add("@val", OleDbType.Char, 255).Value = "";
                    }
                    else
                    {
                        int n = vl.str.Length;
                        n++;
                        myCommand.Parameters.Add("@val", OleDbType.Char, n * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    sSQL = "Select @@Identity";
                    myCommand.CommandText = sSQL;
                    int c = (int)myCommand.ExecuteScalar();

                    valiseAModifResLigne l = new valiseAModifResLigne();
                    l.placeDansLID = vl.placeDansLID;
                    l.compteur = c;

                    res.ligne.Add(l);


                    break;
            }
        }

        /// <summary>
        /// Handles number changes for RensNum, keyed by CompteurRensNum; unlike the text cases, the
        /// value is placed in the SQL as quoted text with no parameter.
        /// </summary>
        public void effectueModifsIDNum(ref OleDbConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case valiseAModif.A_Sauver_SUPPRIME:
                    // supprime une ligne

                    string cmd = "DELETE * FROM RensNum WHERE ((CompteurRensNum)=" + vl.numIDRensItem.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(cmd);

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_MODIFIE:
                    // For example, num 42 on item 7 gives UPDATE RensNum SET [val]='42' WHERE
                    // (([CompteurRensNum])=7);
                    cmd = "UPDATE RensNum SET " + "[val]='" + vl.num.ToString() + "' WHERE (([CompteurRensNum])=" + vl.numIDRensItem.ToString() + ");";

                    TVT.AjouteDebug("update effectueModifsIDNum:" + cmd);
                    myCommand = new OleDbCommand(cmd);


                    myCommand.Connection = myConnection;


                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_NVELINDEP:
                    string sSQL = "INSERT INTO RensNum([val],[numId],[numeroChamp])" + " VALUES (";

                    sSQL = sSQL + "'" + vl.num.ToString() + "',";
                    sSQL = sSQL + "'" + vl.numID.ToString() + "',";
                    sSQL = sSQL + "'" + vl.numeroChamp.ToString() + "');";

                    TVT.AjouteDebug("ajoute effectueModifsIDNum:" + sSQL);
                    myCommand = new OleDbCommand(sSQL);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    sSQL = "Select @@Identity";
                    myCommand.CommandText = sSQL;
                    int c = (int)myCommand.ExecuteScalar();

                    valiseAModifResLigne l = new valiseAModifResLigne();
                    l.placeDansLID = vl.placeDansLID;
                    l.compteur = c;

                    res.ligne.Add(l);


                    break;
            }
        }

        /// <summary>
        /// Handles date changes for RensDate, keyed by CompteurRensDate, with the value written as
        /// a #...# date literal.
        /// </summary>
        public void effectueModifsIDDate(ref OleDbConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            switch (vl.commande)
            {
                case valiseAModif.A_Sauver_SUPPRIME:
                    // supprime une ligne

                    string cmd = "DELETE * FROM RensDate WHERE ((CompteurRensDate)=" + vl.numIDRensItem.ToString() + ");";
                    OleDbCommand myCommand = new OleDbCommand(cmd);

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_MODIFIE:
                    // Invariant culture fixes the digits and separators whatever the user's
                    // locale; seconds and smaller parts are dropped, so the stored time is precise
                    // only to the minute.
                    string dstr = vl.date.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    cmd = "UPDATE RensDate SET " + "[val]=#" + dstr + "# WHERE (([CompteurRensDate])=" + vl.numIDRensItem.ToString() + ");";

                    TVT.AjouteDebug("update effectueModifsIDDate:" + cmd);
                    myCommand = new OleDbCommand(cmd);

                    myCommand.Connection = myConnection;


                    myCommand.ExecuteNonQuery();
                    break;
                case valiseAModif.A_Sauver_NVELINDEP:
                    dstr = vl.date.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    string sSQL = "INSERT INTO RensDate([val],[numId],[numeroChamp])" + " VALUES (";

                    sSQL = sSQL + "#" + dstr + "#,";
                    sSQL = sSQL + "'" + vl.numID.ToString() + "',";
                    sSQL = sSQL + "'" + vl.numeroChamp.ToString() + "');";

                    TVT.AjouteDebug("ajoute effectueModifsIDDate:" + sSQL);
                    myCommand = new OleDbCommand(sSQL);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    sSQL = "Select @@Identity";
                    myCommand.CommandText = sSQL;
                    int c = (int)myCommand.ExecuteScalar();

                    valiseAModifResLigne l = new valiseAModifResLigne();
                    l.placeDansLID = vl.placeDansLID;
                    l.compteur = c;

                    res.ligne.Add(l);


                    break;
            }
        }

        /// <summary>
        /// Applies a batch of edits on one write connection, sends each line to the helper for its
        /// field type, and returns the new keys of inserted rows.
        /// </summary>
        public valiseAModifRes effectueModifsID(valiseAModifID vAM)
        {

            switch (TVT.typeDB)
            {
                case masterTVTClass.DBCE:
                    return effectueModifsIDCE(vAM);
                case masterTVTClass.DBSQL:
                    return effectueModifsIDSQL(vAM);

            }

            valiseAModifRes res = new valiseAModifRes();

            TVT.AjouteDebug("effectueModifsID");
            // Null or empty input returns null, while any other input returns a result object,
            // even after an error, so callers must tell these cases apart.
            if ((vAM == null) || (vAM.val == null) || (vAM.val.Count == 0))
            {
                return null;
            }

            OleDbConnection myConnection = null;

            int duration = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();

                    for (int i = 0; i < vAM.val.Count; i++)
                    {
                        valiseAModifIDLigne vl = vAM.val[i];

                        // Lines whose typeChamp is not 1, 2, 3 or 5 are skipped without any
                        // notice.
                        switch (vl.typeChamp)
                        {
                            case type.typeString:
                                effectueModifsIDString(ref myConnection, vl, ref res);
                                break;

                            case type.typeNUMBERS:
                                effectueModifsIDNum(ref myConnection, vl, ref res);
                                break;

                            case type.typeMEMO:
                                effectueModifsIDMemo(ref myConnection, vl, ref res);
                                break;

                            case type.typeDATE:
                                effectueModifsIDDate(ref myConnection, vl, ref res);
                                break;

                        }
                    }

                }
            }
            catch (Exception e)
            {
                // An exception stops the batch at that line; res keeps the keys of inserts made
                // before it, and earlier edits stay applied.
                error = e.Message;
                TVT.AjouteDebug(error);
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
                int now = Environment.TickCount & Int32.MaxValue;
                int duration_ms = now - duration;
                TVT.AjouteDebug("effectueModifsID: duration of SQL: " + duration_ms.ToString() + "ms");
            }
            TVT.AjouteDebug("effectueModifsID fin");
            return res;
        }


        /// <summary>
        /// Builds an item that exists only in memory: field and item numbers are 0, a Champs holds
        /// the title and type, and the text goes in _rensString. chargeIDInfosFile uses it to show
        /// file facts next to the stored values.
        /// </summary>
        public IDRensItem IDInfosFileElt(string title, string info, int type)
        {
            IDRensItem r = new IDRensItem();

            Champs c = new Champs();
            c._nomChamp = title;
            c._typeChamp = type;
            r._numeroChamp = 0;
            r._numIDRens = 0;

            r._champs = c;
            r._typeChamp = r._champs._typeChamp;

            r._rensString = info;


            return r;
        }

        /// <summary>
        /// If the file at realName exists, adds four in-memory items: its name, size in bytes,
        /// creation time and last write time. The times are local and shown as day/month/year
        /// hours:minutes.
        /// </summary>
        public void chargeIDInfosFile(IDRens il, string realName)
        {
            // A null or empty path adds nothing.
            if ((realName == null) || (realName == "")) return;

            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(realName);
                if (fi.Exists)
                {
                    il._lid.Add(IDInfosFileElt("Nom", fi.Name, 0));
                    il._lid.Add(IDInfosFileElt("Taille", fi.Length.ToString(), 0));
                    il._lid.Add(IDInfosFileElt("Creation", fi.CreationTime.ToString("dd/MM/yyyy HH:mm"), 0));
                    il._lid.Add(IDInfosFileElt("Modification", fi.LastWriteTime.ToString("dd/MM/yyyy HH:mm"), 0));
                }
            }
            catch (Exception e)
            {
                // Errors such as an invalid path are logged rather than thrown, and any items
                // added before the failure stay in the list.
                error = e.Message;
                TVT.AjouteDebug("chargeIDInfosFile error:" + error);
            }
        }

        /// <summary>
        /// typeChamp codes that effectueModifsID uses to pick the table; 4 has no constant here,
        /// and lines with that code are skipped.
        /// </summary>
        public static class type
        {
            public const int typeString = 1;
            public const int typeNUMBERS = 2;
            public const int typeMEMO = 3;
            public const int typeDATE = 5;
        }

        /// <summary>
        /// List sort code: 2 marks a manually sorted list, which orders by ordre when _classement
        /// is nonzero.
        /// </summary>
        public static class ListeType
        {
            public const int trieeTypeManuel = 2;
        }
    }

}
