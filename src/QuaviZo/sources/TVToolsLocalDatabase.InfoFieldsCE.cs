/*
 * Reads and writes the tables behind user-defined information fields: field definitions in
 * RensFields, list definitions in RensListeDef with their entries in RensListeTable, categories in
 * RensCategory, and per-record values split across RensString, RensMemo, RensNum and RensDate.
 * Each entry point that takes no connection opens its own, runs its statements, keeps any
 * exception message in the shared error field and closes and disposes the connection in finally.
 * The helpers that receive a connection by ref only build and run statements on a connection the
 * caller has already opened. Change requests carry an Action or commande code that selects delete,
 * update or insert, and inserts read back @@Identity so callers learn the new keys. The category,
 * field and list readers exist in a SqlCe form and a SqlClient form that run the same queries and
 * use the same column mapping.
 */
using System;

using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Data;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Applies one change to a list entry in RensListeTable on an already open connection,
        /// using vl.Action: 2 deletes by CompteurLR, 0 updates name and order, 1 inserts and writes
        /// the new key back into vl.CompteurLR. Any other Action value matches no case and does
        /// nothing. It is called by sauveIDListesWindowCE for standalone entries and by
        /// effectueModifsIDDefWindowCE for entries attached to a newly inserted list.
        /// </summary>
        public void effectueModifsIDListesWindowCE(ref SqlCeConnection myConnection, valiseAModifIDListe1 vl)
        {

            string myInsertQuery;
            SqlCeCommand myCommand;
            switch (vl.Action)
            {
                case 2:
                    {
                        // The key is a number formatted into the text, so no parameter is bound
                        // for the delete.
                        myInsertQuery = "DELETE FROM RensListeTable WHERE ((CompteurLR)=" + vl.CompteurLR.ToString() + ");";
                        myCommand = new SqlCeCommand(myInsertQuery);
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        break;
                    }



                case 0:
                    // Only Nom goes through a ? placeholder; ordre is written inline as a quoted
                    // number. numeroListe is left unchanged, so an update never moves an entry to
                    // another list.
                    myInsertQuery = "UPDATE RensListeTable SET [Nom]=?,[ordre]='";
                    myInsertQuery += vl.ordre.ToString() + "' WHERE (([CompteurLR])=" + vl.CompteurLR.ToString() + ");";
                    // Logs the SQL text with its placeholder, not the bound name.
                    TVT.AjouteDebug("update effectueModifsIDString:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    // A null or empty name is stored as an empty string with a fixed size of 255,
                    // so null is never written to Nom.
                    if (vl.Nom == null || vl.Nom == "")
                        myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        // Size is (length + 1) * 2: for "abc" l becomes 4 and the parameter size
                        // 8.
                        int l = vl.Nom.Length;
                        l++;
                        myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, l * 2).Value = vl.Nom;
                    }

                    // The command only gets a connection here; the caller must already have opened
                    // it or ExecuteNonQuery throws.
                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();

                    break;

                case 1:
                    // numeroListe and ordre are written inline as quoted numbers, and Nom fills
                    // the single ? placeholder.
                    myInsertQuery = "INSERT INTO RensListeTable([Nom],[numeroListe],[ordre]) VALUES (?,";
                    // The cast to int means numeroListe is written as its numeric value even when
                    // the field holds another numeric or enum type.
                    myInsertQuery += "'" + ((int)vl.numeroListe).ToString() + "',";
                    myInsertQuery += "'" + vl.ordre.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    if (vl.Nom == null || vl.Nom == "")
                        myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.Nom.Length;
                        l++;
                        myCommand.Parameters.Add("@Nom", SqlDbType.NVarChar, l * 2).Value = vl.Nom;
                    }

                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The same command object and connection are reused right after the insert, so
                    // @@Identity returns the key generated by that insert on this connection;
                    // another insert in between would change it.
                    myInsertQuery = "Select @@Identity";
                    myCommand.CommandText = myInsertQuery;
                    // Writing the key back into vl lets the caller refer to the new row later, for
                    // example to update or delete it.
                    vl.CompteurLR = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    break;


            }


        }

        /// <summary>
        /// Applies one change to a list definition in RensListeDef, with the same Action codes as
        /// the entry helper: 2 deletes, 0 updates, 1 inserts. An insert also stores the entries
        /// carried in vl.vAL_vAL1 and links them to the new definition.
        /// </summary>
        public void effectueModifsIDDefWindowCE(ref SqlCeConnection myConnection, valiseAModifIDListe vl)
        {

            string myInsertQuery;
            SqlCeCommand myCommand;
            switch (vl.Action)
            {
                case 2:
                    {
                        // This deletes the row in RensListeDef matching CompteurLRD; the method
                        // issues no other delete for its entries.
                        myInsertQuery = "DELETE FROM RensListeDef WHERE ((CompteurLRD)=" + vl.CompteurLRD.ToString() + ");";
                        myCommand = new SqlCeCommand(myInsertQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        break;
                    }



                case 0:
                    // designation is the only parameter; type, defaultValue and classement are
                    // formatted inline as quoted numbers, and numeroListe is not part of the
                    // update.
                    myInsertQuery = "UPDATE RensListeDef SET [designation]=?,[type]='";
                    myInsertQuery += vl.type.ToString() + "',[defaultValue]='";
                    myInsertQuery += vl.defaultValue.ToString() + "',[classement]='";
                    myInsertQuery += vl.classement.ToString() + "' WHERE (([CompteurLRD])=" + vl.CompteurLRD.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDString:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    // Empty or null designation becomes "" with size 255; otherwise the size is
                    // (length + 1) * 2, as for list entry names.
                    if (vl.designation == null || vl.designation == "")
                        myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.designation.Length;
                        l++;
                        myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, l * 2).Value = vl.designation;
                    }

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();

                    break;

                case 1:
                    // Five columns, one placeholder: designation is bound, the other four are
                    // inline values in the order numeroListe, type, defaultValue, classement.
                    myInsertQuery = "INSERT INTO RensListeDef([designation],[numeroListe],[type],[defaultValue],[classement]) VALUES (?,";
                    myInsertQuery += "'" + ((int)vl.numeroListe).ToString() + "',";
                    myInsertQuery += "'" + vl.type.ToString() + "',";
                    myInsertQuery += "'" + vl.defaultValue.ToString() + "',";
                    myInsertQuery += "'" + vl.classement.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    if (vl.designation == null || vl.designation == "")
                        myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.designation.Length;
                        l++;
                        myCommand.Parameters.Add("@designation", SqlDbType.NVarChar, l * 2).Value = vl.designation;
                    }

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();

                    // Reads the key of the definition just inserted on this connection; it must
                    // run before the child loop, whose inserts would replace @@Identity.
                    myInsertQuery = "Select @@Identity";
                    myCommand.CommandText = myInsertQuery;
                    // The new key is needed at once: the loop below uses it as the owning list
                    // number for each child entry.
                    vl.CompteurLRD = System.Convert.ToInt32(myCommand.ExecuteScalar());

                    // Children are stored only on insert; with a null or empty vAL_vAL1 the
                    // definition is saved with no entries.
                    if (vl.vAL_vAL1 != null && vl.vAL_vAL1.Count > 0)
                    {
                        for (int i = 0; i < vl.vAL_vAL1.Count; i++)
                        {

                            // The cast requires every element of vAL_vAL1 to be a
                            // valiseAModifIDListe1, otherwise InvalidCastException aborts the rest
                            // of the batch in the caller.
                            valiseAModifIDListe1 val1 = (valiseAModifIDListe1)vl.vAL_vAL1[i];
                            // Overwrites whatever list number the child carried, so entries always
                            // attach to the definition just created. Each child keeps its own
                            // Action, so only children whose Action is 1 are inserted.
                            val1.numeroListe = vl.CompteurLRD;
                            // Each child insert issues its own @@Identity and writes it into that
                            // child's CompteurLR.
                            effectueModifsIDListesWindowCE(ref myConnection, val1);

                        }

                    }

                    break;


            }


        }

        /// <summary>
        /// Deletes every stored value of field number compteur from the value table that matches
        /// type code tc. Codes 41 to 79 are folded to 1 and 101 to 139 to 0 before the switch; then
        /// 0 targets RensString, 1 to 3 RensNum, 4 RensMemo and 5 RensDate. Example: tc 50 becomes
        /// 1 and clears RensNum rows with numeroChamp = compteur; tc 120 becomes 0 and clears
        /// RensString. Any code left outside 0 to 5, such as 7 or 90, deletes nothing.
        /// </summary>
        public void vireIDRensFieldWindowCE(ref SqlCeConnection myConnection, int tc, int compteur)
        {

            string myDeleteQuery;
            SqlCeCommand myCommand;
            // Both bounds are exclusive: 40 and 80 are not remapped and fall through to no case.
            if (tc > 40 && tc < 80) tc = 1;
            if (tc > 100 && tc < 140) tc = 0;
            switch (tc)
            {

                case 0:

                    {
                        // Matches on numeroChamp, so the rows of every record that used this field
                        // are removed, not one record's value.
                        myDeleteQuery = "DELETE FROM RensString WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        myCommand = new SqlCeCommand(myDeleteQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        break;
                    }

                case 1:
                case 2:
                case 3:
                    {
                        myDeleteQuery = "DELETE FROM RensNum WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        myCommand = new SqlCeCommand(myDeleteQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        break;
                    }
                case 4:
                    {
                        myDeleteQuery = "DELETE FROM RensMemo WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        myCommand = new SqlCeCommand(myDeleteQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        break;
                    }
                case 5:
                    {
                        myDeleteQuery = "DELETE FROM RensDate WHERE ((numeroChamp)=" + compteur.ToString() + ");";
                        myCommand = new SqlCeCommand(myDeleteQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        break;
                    }
            }
        }
        /// <summary>
        /// Applies one field definition change in RensFields and keeps the value tables consistent
        /// with it. Action 2 deletes the definition and then all its values; 0 updates it and, if
        /// the type changed, clears values stored under the old type; 1 inserts it and writes back
        /// the new key into vl.CompteurNomsChamps.
        /// </summary>
        public void effectueModifsIDRensFieldWindowCE(ref SqlCeConnection myConnection, valiseAModifIDRens vl)
        {

            string myInsertQuery;
            SqlCeCommand myCommand;
            switch (vl.Action)
            {
                case 2:
                    {
                        // The definition row is deleted first; the value rows go in the next call,
                        // with the same key used as numeroChamp.
                        myInsertQuery = "DELETE FROM RensFields WHERE ((CompteurNomsChamps)=" + vl.CompteurNomsChamps.ToString() + ");";
                        myCommand = new SqlCeCommand(myInsertQuery);

                        myCommand.Connection = myConnection;

                        myCommand.ExecuteNonQuery();
                        // vl.typeChamp picks the value table; if it does not map to a table the
                        // definition is gone while its values remain.
                        vireIDRensFieldWindowCE(ref myConnection, vl.typeChamp, vl.CompteurNomsChamps);

                        break;
                    }



                case 0:
                    // Two placeholders, nomChamp then paramSEI, are filled in the order the
                    // parameters are added below; typeChamp, ordreChamp and typeCategorieID are
                    // inline numbers.
                    myInsertQuery = "UPDATE RensFields SET [nomChamp]=?,[paramSEI]=?,[typeChamp]='";
                    myInsertQuery += vl.typeChamp.ToString() + "',[ordreChamp]='";
                    myInsertQuery += vl.ordreChamp.ToString() + "',[typeCategorieID]='";
                    myInsertQuery += vl.typeCategorieID.ToString() + "' WHERE (([CompteurNomsChamps])=" + vl.CompteurNomsChamps.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDRensField:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    // vl.nomsChamp feeds the nomChamp column. Parameters must be added in the same
                    // order as the ? marks: adding paramSEI first would swap the two columns.
                    if (vl.nomsChamp == null || vl.nomsChamp == "")
                        myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.nomsChamp.Length;
                        l++;
                        myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, l * 2).Value = vl.nomsChamp;
                    }
                    // paramSEI gets the same rule as the name: null or empty becomes "" with size
                    // 255, else size (length + 1) * 2.
                    if (vl.paramSEI == null || vl.paramSEI == "")
                        myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.paramSEI.Length;
                        l++;
                        myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, l * 2).Value = vl.paramSEI;
                    }

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();


                    // When the type changes, values saved under the old type would sit in a table
                    // the field no longer reads. Example: oldTypeChamp 4 and typeChamp 0 clears
                    // the RensMemo rows for this field. Comparing raw codes, 50 to 1 counts as a
                    // change even though both map to RensNum, so those values are cleared too.
                    if (vl.typeChamp != vl.oldTypeChamp)
                    {
                        // Runs after the update has succeeded; if the update throws, the old
                        // values stay.
                        vireIDRensFieldWindowCE(ref myConnection, vl.oldTypeChamp, vl.CompteurNomsChamps);

                    }

                    break;

                case 1:
                    // Same layout as the update: two bound strings, then typeChamp, ordreChamp and
                    // typeCategorieID as inline quoted numbers.
                    myInsertQuery = "INSERT INTO RensFields([nomChamp],[paramSEI],[typeChamp],[ordreChamp],[typeCategorieID]) VALUES (?,?,";
                    myInsertQuery += "'" + vl.typeChamp.ToString() + "',";
                    myInsertQuery += "'" + vl.ordreChamp.ToString() + "',";
                    myInsertQuery += "'" + vl.typeCategorieID.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + myInsertQuery);
                    myCommand = new SqlCeCommand(myInsertQuery);
                    // Parameter order again follows the placeholders: nomChamp first, paramSEI
                    // second.
                    if (vl.nomsChamp == null || vl.nomsChamp == "")
                        myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.nomsChamp.Length;
                        l++;
                        myCommand.Parameters.Add("@nomChamp", SqlDbType.NVarChar, l * 2).Value = vl.nomsChamp;
                    }
                    if (vl.paramSEI == null || vl.paramSEI == "")
                        myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.paramSEI.Length;
                        l++;
                        myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, l * 2).Value = vl.paramSEI;
                    }

                    myCommand.Connection = myConnection;

                    myCommand.ExecuteNonQuery();

                    // Reads the key created by this insert on the same connection before any other
                    // insert can run.
                    myInsertQuery = "Select @@Identity";
                    myCommand.CommandText = myInsertQuery;
                    // Updating vl gives the caller the new field number, which the value tables
                    // use as numeroChamp.
                    vl.CompteurNomsChamps = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    break;


            }
        }

        /// <summary>
        /// Saves a batch of field definition changes over a single SqlCe connection opened with
        /// myConnectionString. A null batch, a null vAL or an empty vAL returns at once without
        /// opening anything. Entries run in list order; a failure stores and logs the message and
        /// stops the loop, and the entries run before it are not undone here.
        /// </summary>
        public void sauveIDRensFieldWindowCE(valiseAModifIDRensDef va)
        {


            if (va == null) return;
            if (va.vAL == null) return;
            if (va.vAL.Count == 0) return;

            SqlCeConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit so the start tick is never negative.
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;
            try
            {

                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    // Everything below shares this open connection, which each helper uses through
                    // its ref parameter.
                    myConnection.Open();

                    int j = 0;
                    for (j = 0; j < va.vAL.Count; j++)
                    {
                        // Each element must be a valiseAModifIDRens; a wrong element type throws
                        // and skips the rest.
                        effectueModifsIDRensFieldWindowCE(ref myConnection, (valiseAModifIDRens)va.vAL[j]);
                    }


                }
            }
            catch (Exception e)
            {
                // The exception does not reach the caller; it has to read error to know the save
                // failed.
                error = e.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                // Close and Dispose run on success and failure alike, so the connection is
                // released even when a helper throws.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            // Duration is measured from before the connection opened to after it closed, so it
            // includes open and close time.
            if (TVT.traceDuration)
            {

                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("sauveIDRensFieldWindow: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }
            // Logged after every call that gets past the early returns, whether or not an error
            // occurred.
            TVT.AjouteDebug("effectueModifsID fin");

        }

        /// <summary>
        /// Saves list changes over one SqlCe connection: first each definition in vAL through
        /// effectueModifsIDDefWindowCE, then each standalone entry in vAL1 through
        /// effectueModifsIDListesWindowCE. Both lists must be non-null or nothing is done, but
        /// either may be empty.
        /// </summary>
        public void sauveIDListesWindowCE(valiseAModifIDListeDef va)
        {


            // vAL1 must be non-null even when only definitions change; an empty list is enough to
            // pass.
            if (va == null || (va.vAL == null) || (va.vAL1 == null)) return;


            SqlCeConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;
            try
            {

                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int j = 0;
                    // Definitions run before standalone entries, so a definition deleted in the
                    // first pass no longer exists when the second pass runs.
                    for (j = 0; j < va.vAL.Count; j++)
                    {
                        effectueModifsIDDefWindowCE(ref myConnection, (valiseAModifIDListe)va.vAL[j]);
                    }
                    // j is reused from the first loop and reset to 0 here.
                    for (j = 0; j < va.vAL1.Count; j++)
                    {
                        effectueModifsIDListesWindowCE(ref myConnection, (valiseAModifIDListe1)va.vAL1[j]);
                    }


                }
            }
            catch (Exception e)
            {
                // A failure stops both passes at that point; changes already executed are not
                // rolled back here.
                error = e.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {

                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("sauveIDListesWindow: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }
            TVT.AjouteDebug("effectueModifsID fin");

        }


        /// <summary>
        /// Returns the categories through SqlClient, led by a fixed first entry, then rows placed
        /// by the position stored in _bufVX[0]. maxC caps how many rows are read; 0 or any value of
        /// 46 or more becomes 46. On failure the list holds the lead entry plus whatever was placed
        /// before the exception.
        /// </summary>
        public List<rensCategory> chercheCategorySQL(int maxC)
        {
            List<rensCategory> rcl = new List<rensCategory>();
            SqlConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;

            // Example: maxC 10 reads at most 10 rows; maxC 0 or 100 reads at most 46.
            if (maxC == 0 || maxC >= 46) maxC = 46;

            try
            {
                // The lead entry exists only in memory: _compteur -1 and _catNum 0, with its name
                // from message 88, and it is added before any database access, so it is returned
                // even if the query fails.
                rensCategory rc = new rensCategory();
                rc._compteur = -1;
                rc._catNum = 0;
                rc._catName = TVT.getMessage(88);
                rcl.Add(rc);
                List<rensCategory> rcl1 = new List<rensCategory>();

                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();



                    // SELECT * is read by ordinal below, so the mapping depends on RensCategory's
                    // column order: compteur, catNum, catName, catOrder, catColor, then ten bufVX
                    // columns.
                    String myQuery = "SELECT RensCategory.* FROM RensCategory ORDER BY RensCategory.catNum;";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;


                    SqlDataReader myReaderMaster = myCommand.ExecuteReader();
                    int n = 0;
                    while (myReaderMaster.Read())
                    {
                        rensCategory rcCPC = new rensCategory();

                        // A NULL column leaves the field at the value the new rensCategory starts
                        // with.
                        if (!myReaderMaster.IsDBNull(0)) rcCPC._compteur = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) rcCPC._catNum = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) rcCPC._catName = myReaderMaster.GetString(2);
                        if (!myReaderMaster.IsDBNull(3)) rcCPC._catOrder = myReaderMaster.GetInt32(3);
                        if (!myReaderMaster.IsDBNull(4)) rcCPC._catColor = myReaderMaster.GetInt32(4);
                        // Columns 5 to 14 fill _bufVX[0] to _bufVX[9]; _bufVX[0] is then used as
                        // the display position.
                        if (!myReaderMaster.IsDBNull(5)) rcCPC._bufVX[0] = myReaderMaster.GetInt32(5);
                        if (!myReaderMaster.IsDBNull(6)) rcCPC._bufVX[1] = myReaderMaster.GetInt32(6);
                        if (!myReaderMaster.IsDBNull(7)) rcCPC._bufVX[2] = myReaderMaster.GetInt32(7);
                        if (!myReaderMaster.IsDBNull(8)) rcCPC._bufVX[3] = myReaderMaster.GetInt32(8);
                        if (!myReaderMaster.IsDBNull(9)) rcCPC._bufVX[4] = myReaderMaster.GetInt32(9);
                        if (!myReaderMaster.IsDBNull(10)) rcCPC._bufVX[5] = myReaderMaster.GetInt32(10);
                        if (!myReaderMaster.IsDBNull(11)) rcCPC._bufVX[6] = myReaderMaster.GetInt32(11);
                        if (!myReaderMaster.IsDBNull(12)) rcCPC._bufVX[7] = myReaderMaster.GetInt32(12);
                        if (!myReaderMaster.IsDBNull(13)) rcCPC._bufVX[8] = myReaderMaster.GetInt32(13);
                        if (!myReaderMaster.IsDBNull(14)) rcCPC._bufVX[9] = myReaderMaster.GetInt32(14);


                        // n is the 1-based count of rows read so far, in catNum order.
                        n++;
                        // A missing position (0) takes the read index, and positions above 46 are
                        // clamped to 46. Example: rows with positions 3, 0 and 1 end with 3, 2 and
                        // 1.
                        if (rcCPC._bufVX[0] == 0) rcCPC._bufVX[0] = n;
                        else if (rcCPC._bufVX[0] > 46) rcCPC._bufVX[0] = 46;
                        rcl1.Add(rcCPC);

                        // Stops after maxC rows, so rows beyond the cap never reach either list.
                        if (n >= maxC) break;



                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();

                }
                // For each position 0 to 20, moves the first matching row to the result; one row
                // per position. Example: positions 3, 2, 1 read as A, B, C give the order C, B, A
                // after the lead entry. Duplicates and positions above 20 fall through to the tail
                // loop.
                for (int i = 0; i <= 20; i++)
                {
                    for (int j = 0; j < rcl1.Count; j++)
                    {
                        if (rcl1[j]._bufVX[0] == i)
                        {
                            rcl.Add(rcl1[j]);
                            // Removing at j and breaking immediately keeps the index valid, since
                            // the loop does not continue over the shifted list.
                            rcl1.RemoveAt(j);
                            break;
                        }
                    }
                }
                // Leftovers keep their read order, that is catNum order.
                for (int i = 0; i < rcl1.Count; i++)
                {
                    rcl.Add(rcl1[i]);


                }
            }
            catch (Exception e)
            {
                // Only the message is kept; unlike the write methods, this reader does not log it.
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            // Timing is logged only when traceDuration is on and covers the read and the
            // reordering.
            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheCategory: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return rcl;
        }

        public void saveModifRensCategory1SQL(ref SqlConnection myConnection, rensCategory rc)
        {



            string myInsertQuery;
            SqlCommand myCommand;
            myInsertQuery = "UPDATE RensCategory SET [catName]=@catName,[catOrder]='";
            myInsertQuery += rc._catOrder.ToString() + "',[catColor]='";
            myInsertQuery += rc._catColor.ToString() + "'";
            // Builds ",[bufVX0]='v0'" through ",[bufVX9]='v9'", so _bufVX must hold at least ten
            // items or this throws IndexOutOfRangeException.
            for (int i = 0; i < 10; i++) myInsertQuery += ",[bufVX" + i.ToString() + "]='" + rc._bufVX[i].ToString() + "'";
            // An entry whose compteur matches no row, such as the in-memory lead entry with -1,
            // updates nothing and raises no error.
            myInsertQuery += " WHERE (([compteur])=" + rc._compteur.ToString() + ");";
            TVT.AjouteDebug("update effectueModifsIDString:" + myInsertQuery);
            myCommand = new SqlCommand(myInsertQuery);
            // SqlClient binds by name, so the parameter name must match @catName in the text. Null
            // or empty becomes "" with size 255, else size (length + 1) * 2.
            if (rc._catName == null || rc._catName == "")
                myCommand.Parameters.Add("@catName", SqlDbType.NVarChar, 255).Value = "";
            else
            {
                int l = rc._catName.Length;
                l++;
                myCommand.Parameters.Add("@catName", SqlDbType.NVarChar, l * 2).Value = rc._catName;
            }

            myCommand.Connection = myConnection;

            myCommand.ExecuteNonQuery();



        }


        /// <summary>
        /// Saves a list of categories in the given order over one SqlClient connection opened with
        /// myConnectionString. Each entry's position in _bufVX[0] is rewritten to its 1-based index
        /// before the update, so the list order is what gets stored. A null or empty list returns
        /// before a connection is created.
        /// </summary>
        public void saveModifRensCategorySQL(List<rensCategory> rcl)
        {

            SqlConnection myConnection = null;

            if (rcl == null || rcl.Count == 0) return;



            try
            {

                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int i = 0;
                    for (i = 0; i < rcl.Count; i++)
                    {
                        // This changes the caller's objects too. Example: three entries get
                        // positions 1, 2 and 3. When read back by chercheCategory, positions 1 to
                        // 20 are placed in that order.
                        rcl[i]._bufVX[0] = i + 1;
                        saveModifRensCategory1SQL(ref myConnection, rcl[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // The message is kept but not logged, and the loop stops at the failing entry.
                error = e.Message;

            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }



        }

        /// <summary>
        /// Reads every field definition from RensFields through SqlClient, ordered by ordreChamp,
        /// and returns them as Champs. On failure it returns the definitions read before the
        /// exception, possibly none, with the message in error.
        /// </summary>
        public List<Champs> chercheChampsSQL()
        {
            List<Champs> rcl = new List<Champs>();
            SqlConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;



            try
            {


                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();



                    // Read by ordinal: the mapping below assumes the table columns run
                    // CompteurNomsChamps, typeChamp, ordreChamp, description, nomChamp, recherche,
                    // dupliquer, typeCategorieID, format, paramSEI.
                    String myQuery = "SELECT RensFields.* FROM RensFields ORDER BY RensFields.ordreChamp;";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;


                    SqlDataReader myReaderMaster = myCommand.ExecuteReader();

                    while (myReaderMaster.Read())
                    {
                        Champs ch = new Champs();

                        // NULL columns are skipped, leaving the Champs default for that member.
                        if (!myReaderMaster.IsDBNull(0)) ch._CompteurNomsChamps = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) ch._typeChamp = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) ch._ordreChamp = myReaderMaster.GetInt32(2);
                        if (!myReaderMaster.IsDBNull(3)) ch._descriptionChamp = myReaderMaster.GetString(3);
                        if (!myReaderMaster.IsDBNull(4)) ch._nomChamp = myReaderMaster.GetString(4);
                        if (!myReaderMaster.IsDBNull(5)) ch._recherche = myReaderMaster.GetInt32(5);
                        if (!myReaderMaster.IsDBNull(6)) ch._dupliquer = myReaderMaster.GetInt32(6);
                        if (!myReaderMaster.IsDBNull(7)) ch._typeCategorieID = myReaderMaster.GetInt32(7);
                        if (!myReaderMaster.IsDBNull(8)) ch._format = myReaderMaster.GetInt32(8);
                        if (!myReaderMaster.IsDBNull(9)) ch.paramSEI = myReaderMaster.GetString(9);


                        rcl.Add(ch);
                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();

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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheChamps: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }
            return rcl;
        }

        /// <summary>
        /// Reads every list definition from RensListeDef through SqlClient, then loads each
        /// definition's entries from RensListeTable into its _m_RensListe. Definitions come in
        /// table order, since the first query has no ORDER BY.
        /// </summary>
        public List<RensListeDef> chercheListesSQL()
        {
            List<RensListeDef> rcl = new List<RensListeDef>();
            SqlConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;



            try
            {


                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String myQuery = "SELECT RensListeDef.* FROM RensListeDef;";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;


                    // All definitions are read and this reader closed before any entry query runs,
                    // because a connection can have only one open data reader at a time here.
                    SqlDataReader myReaderMaster = myCommand.ExecuteReader();

                    while (myReaderMaster.Read())
                    {
                        RensListeDef ch = new RensListeDef();

                        if (!myReaderMaster.IsDBNull(0)) ch._compteurLRD = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) ch._categorie = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) ch._type = myReaderMaster.GetInt32(2);
                        if (!myReaderMaster.IsDBNull(3)) ch._classement = myReaderMaster.GetInt32(3);

                        if (!myReaderMaster.IsDBNull(4)) ch._designation = myReaderMaster.GetString(4);
                        if (!myReaderMaster.IsDBNull(5)) ch._defaultValue = myReaderMaster.GetInt32(5);

                        rcl.Add(ch);
                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();

                    // Runs one query per definition on the same connection; n definitions cost n +
                    // 1 queries.
                    for (int i = 0; i < rcl.Count; i++)
                    {
                        RensListeDef rld = rcl[i];

                        int id = rld._compteurLRD;

                        String myQuery1;

                        // Entries are sorted by ordre only when _type is 2 and _classement is not
                        // 0; every other combination sorts by Nom. Example: type 2 with classement
                        // 0 still sorts by name.
                        if (rld._type == 2)
                        {
                            if (rld._classement != 0) myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.ordre;";
                            else myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";
                        }
                        else myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";

                        SqlCommand myCommand1 = new SqlCommand(myQuery1);
                        myCommand1.Connection = myConnection;


                        SqlDataReader myReader1 = myCommand1.ExecuteReader();

                        while (myReader1.Read())
                        {
                            RensListe chl = new RensListe();

                            // Columns are read as compteur, numeroListe, ordre, Nom by ordinal.
                            if (!myReader1.IsDBNull(0)) chl._compteur = myReader1.GetInt32(0);
                            if (!myReader1.IsDBNull(1)) chl._numeroListe = myReader1.GetInt32(1);
                            if (!myReader1.IsDBNull(2)) chl._ordre = myReader1.GetInt32(2);
                            if (!myReader1.IsDBNull(3)) chl._Nom = myReader1.GetString(3);

                            // Entries are appended to the definition object already in rcl, so the
                            // returned list carries them.
                            rld._m_RensListe.Add(chl);

                        }
                        // Closed before the next definition's query, for the same single-reader
                        // reason.
                        myReader1.Close();
                        myReader1.Dispose();

                    }
                }
            }
            catch (Exception e)
            {
                // A failure during the entry loop returns all definitions, with entries filled
                // only up to the failing one.
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheListes: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return rcl;
        }

        /// <summary>
        /// Reloads the entries of one list, chosen by compteurLRD, using the same sort rule as
        /// chercheListesSQL: by ordre for type 2 with a non-zero classement, otherwise by Nom. It
        /// returns null, not an empty list, when the list has no entries or when the read fails, so
        /// callers must check for null.
        /// </summary>
        public List<RensListe> reloadListeSQL(int compteurLRD, int type, int classement)
        {
            List<RensListe> lrl = null;

            SqlConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;
            string myQuery;
            SqlCommand myCommand;
            int id = compteurLRD;
            try
            {


                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();



                    if (type == 2)
                    {
                        if (classement != 0) myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.ordre;";
                        else myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";
                    }
                    else myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";

                    myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;


                    SqlDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        RensListe chl = new RensListe();

                        if (!myReader.IsDBNull(0)) chl._compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) chl._numeroListe = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) chl._ordre = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) chl._Nom = myReader.GetString(3);
                        // The list is created on the first row only, which is why zero rows yields
                        // null.
                        if (lrl == null) lrl = new List<RensListe>();
                        lrl.Add(chl);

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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                // The log label reads chercheListes although this is the reload path.
                TVT.AjouteDebug("chercheListes: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return lrl;
        }

        /// <summary>
        /// SqlCe form of chercheCategorySQL: same cap on maxC, same lead entry, same position
        /// fix-up and same reordering. Only the provider classes differ.
        /// </summary>
        public List<rensCategory> chercheCategoryCE(int maxC)
        {
            List<rensCategory> rcl = new List<rensCategory>();
            SqlCeConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;

            // 0 or any value from 46 up becomes 46; example: maxC 5 reads at most 5 rows.
            if (maxC == 0 || maxC >= 46) maxC = 46;

            try
            {
                // Added before the query, so even a failed read returns this single lead entry.
                rensCategory rc = new rensCategory();
                rc._compteur = -1;
                rc._catNum = 0;
                rc._catName = TVT.getMessage(88);
                rcl.Add(rc);
                List<rensCategory> rcl1 = new List<rensCategory>();

                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String myQuery = "SELECT RensCategory.* FROM RensCategory ORDER BY RensCategory.catNum;";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReaderMaster = myCommand.ExecuteReader();
                    int n = 0;
                    while (myReaderMaster.Read())
                    {
                        rensCategory rcCPC = new rensCategory();

                        if (!myReaderMaster.IsDBNull(0)) rcCPC._compteur = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) rcCPC._catNum = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) rcCPC._catName = myReaderMaster.GetString(2);
                        if (!myReaderMaster.IsDBNull(3)) rcCPC._catOrder = myReaderMaster.GetInt32(3);
                        if (!myReaderMaster.IsDBNull(4)) rcCPC._catColor = myReaderMaster.GetInt32(4);
                        if (!myReaderMaster.IsDBNull(5)) rcCPC._bufVX[0] = myReaderMaster.GetInt32(5);
                        if (!myReaderMaster.IsDBNull(6)) rcCPC._bufVX[1] = myReaderMaster.GetInt32(6);
                        if (!myReaderMaster.IsDBNull(7)) rcCPC._bufVX[2] = myReaderMaster.GetInt32(7);
                        if (!myReaderMaster.IsDBNull(8)) rcCPC._bufVX[3] = myReaderMaster.GetInt32(8);
                        if (!myReaderMaster.IsDBNull(9)) rcCPC._bufVX[4] = myReaderMaster.GetInt32(9);
                        if (!myReaderMaster.IsDBNull(10)) rcCPC._bufVX[5] = myReaderMaster.GetInt32(10);
                        if (!myReaderMaster.IsDBNull(11)) rcCPC._bufVX[6] = myReaderMaster.GetInt32(11);
                        if (!myReaderMaster.IsDBNull(12)) rcCPC._bufVX[7] = myReaderMaster.GetInt32(12);
                        if (!myReaderMaster.IsDBNull(13)) rcCPC._bufVX[8] = myReaderMaster.GetInt32(13);
                        if (!myReaderMaster.IsDBNull(14)) rcCPC._bufVX[9] = myReaderMaster.GetInt32(14);

                        n++;
                        // Example: the second row read with position 0 gets position 2; a row with
                        // position 60 is clamped to 46 and, being above 20, ends in the tail.
                        if (rcCPC._bufVX[0] == 0) rcCPC._bufVX[0] = n;
                        else if (rcCPC._bufVX[0] > 46) rcCPC._bufVX[0] = 46;
                        rcl1.Add(rcCPC);

                        if (n >= maxC) break;
                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();
                }
                // Positions 0 to 20 are placed first, the first match per position; everything
                // else follows in catNum order.
                for (int i = 0; i <= 20; i++)
                {
                    for (int j = 0; j < rcl1.Count; j++)
                    {
                        if (rcl1[j]._bufVX[0] == i)
                        {
                            rcl.Add(rcl1[j]);
                            rcl1.RemoveAt(j);
                            break;
                        }
                    }
                }
                for (int i = 0; i < rcl1.Count; i++)
                {
                    rcl.Add(rcl1[i]);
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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheCategory: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return rcl;
        }

        /// <summary>
        /// SqlCe form of the single category update. catName fills the ? placeholder; the other
        /// columns are inline quoted numbers, with bufVX0 to bufVX9 taken from _bufVX[0] to
        /// _bufVX[9].
        /// </summary>
        public void saveModifRensCategory1CE(ref SqlCeConnection myConnection, rensCategory rc)
        {
            string myInsertQuery;
            SqlCeCommand myCommand;
            myInsertQuery = "UPDATE RensCategory SET [catName]=?,[catOrder]='";
            myInsertQuery += rc._catOrder.ToString() + "',[catColor]='";
            myInsertQuery += rc._catColor.ToString() + "'";
            // _bufVX needs at least ten items or the loop throws.
            for (int i = 0; i < 10; i++) myInsertQuery += ",[bufVX" + i.ToString() + "]='" + rc._bufVX[i].ToString() + "'";
            myInsertQuery += " WHERE (([compteur])=" + rc._compteur.ToString() + ");";
            TVT.AjouteDebug("update saveModifRensCategory:" + myInsertQuery);
            myCommand = new SqlCeCommand(myInsertQuery);
            // Empty or null names are written as "" with size 255, else size (length + 1) * 2.
            if (rc._catName == null || rc._catName == "")
                myCommand.Parameters.Add("@catName", SqlDbType.NVarChar, 255).Value = "";
            else
            {
                int l = rc._catName.Length;
                l++;
                myCommand.Parameters.Add("@catName", SqlDbType.NVarChar, l * 2).Value = rc._catName;
            }

            myCommand.Connection = myConnection;

            myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// SqlCe form of saveModifRensCategorySQL: returns at once on a null or empty list,
        /// rewrites each _bufVX[0] to the 1-based list index, then updates each category in order
        /// on one connection.
        /// </summary>
        public void saveModifRensCategoryCE(List<rensCategory> rcl)
        {
            SqlCeConnection myConnection = null;

            if (rcl == null || rcl.Count == 0) return;

            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    for (int i = 0; i < rcl.Count; i++)
                    {
                        // The position written is the index in this list, so reordering the list
                        // before the call is how the stored order changes.
                        rcl[i]._bufVX[0] = i + 1;
                        saveModifRensCategory1CE(ref myConnection, rcl[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // The failing entry and all later ones are not saved; the message is kept but not
                // logged.
                error = e.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// SqlCe form of chercheChampsSQL: reads RensFields ordered by ordreChamp with the same
        /// ordinal mapping into Champs. On failure it returns whatever was read so far.
        /// </summary>
        public List<Champs> chercheChampsCE()
        {
            List<Champs> rcl = new List<Champs>();
            SqlCeConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String myQuery = "SELECT RensFields.* FROM RensFields ORDER BY RensFields.ordreChamp;";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReaderMaster = myCommand.ExecuteReader();

                    while (myReaderMaster.Read())
                    {
                        Champs ch = new Champs();

                        // The ten ordinals must match the table's column order; a reordered table
                        // would fill the wrong members or throw on a type mismatch.
                        if (!myReaderMaster.IsDBNull(0)) ch._CompteurNomsChamps = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) ch._typeChamp = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) ch._ordreChamp = myReaderMaster.GetInt32(2);
                        if (!myReaderMaster.IsDBNull(3)) ch._descriptionChamp = myReaderMaster.GetString(3);
                        if (!myReaderMaster.IsDBNull(4)) ch._nomChamp = myReaderMaster.GetString(4);
                        if (!myReaderMaster.IsDBNull(5)) ch._recherche = myReaderMaster.GetInt32(5);
                        if (!myReaderMaster.IsDBNull(6)) ch._dupliquer = myReaderMaster.GetInt32(6);
                        if (!myReaderMaster.IsDBNull(7)) ch._typeCategorieID = myReaderMaster.GetInt32(7);
                        if (!myReaderMaster.IsDBNull(8)) ch._format = myReaderMaster.GetInt32(8);
                        if (!myReaderMaster.IsDBNull(9)) ch.paramSEI = myReaderMaster.GetString(9);

                        rcl.Add(ch);
                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();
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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheChamps: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }
            return rcl;
        }

        /// <summary>
        /// SqlCe form of chercheListesSQL: loads all definitions first, closes that reader, then
        /// queries each definition's entries in turn into _m_RensListe.
        /// </summary>
        public List<RensListeDef> chercheListesCE()
        {
            List<RensListeDef> rcl = new List<RensListeDef>();
            SqlCeConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;

            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String myQuery = "SELECT RensListeDef.* FROM RensListeDef;";

                    SqlCeCommand myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReaderMaster = myCommand.ExecuteReader();

                    while (myReaderMaster.Read())
                    {
                        RensListeDef ch = new RensListeDef();

                        if (!myReaderMaster.IsDBNull(0)) ch._compteurLRD = myReaderMaster.GetInt32(0);
                        if (!myReaderMaster.IsDBNull(1)) ch._categorie = myReaderMaster.GetInt32(1);
                        if (!myReaderMaster.IsDBNull(2)) ch._type = myReaderMaster.GetInt32(2);
                        if (!myReaderMaster.IsDBNull(3)) ch._classement = myReaderMaster.GetInt32(3);
                        if (!myReaderMaster.IsDBNull(4)) ch._designation = myReaderMaster.GetString(4);
                        if (!myReaderMaster.IsDBNull(5)) ch._defaultValue = myReaderMaster.GetInt32(5);

                        rcl.Add(ch);
                    }

                    myReaderMaster.Close();
                    myReaderMaster.Dispose();

                    for (int i = 0; i < rcl.Count; i++)
                    {
                        RensListeDef rld = rcl[i];

                        int id = rld._compteurLRD;

                        String myQuery1;

                        // This form compares the type with ListeType.trieeTypeManuel; when it
                        // matches and _classement is non-zero, entries are sorted by ordre,
                        // otherwise by Nom.
                        if (rld._type == ListeType.trieeTypeManuel)
                        {
                            if (rld._classement != 0) myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.ordre;";
                            else myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";
                        }
                        else myQuery1 = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";

                        SqlCeCommand myCommand1 = new SqlCeCommand(myQuery1);
                        myCommand1.Connection = myConnection;

                        SqlCeDataReader myReader1 = myCommand1.ExecuteReader();

                        while (myReader1.Read())
                        {
                            RensListe chl = new RensListe();

                            if (!myReader1.IsDBNull(0)) chl._compteur = myReader1.GetInt32(0);
                            if (!myReader1.IsDBNull(1)) chl._numeroListe = myReader1.GetInt32(1);
                            if (!myReader1.IsDBNull(2)) chl._ordre = myReader1.GetInt32(2);
                            if (!myReader1.IsDBNull(3)) chl._Nom = myReader1.GetString(3);

                            // Each entry is attached to its definition object, so the returned
                            // definitions carry their entries.
                            rld._m_RensListe.Add(chl);
                        }
                        myReader1.Close();
                        myReader1.Dispose();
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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("chercheListes: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return rcl;
        }

        /// <summary>
        /// SqlCe form of reloadListeSQL for one list. Returns null when the list has no entries or
        /// the read fails, otherwise the entries in ordre or Nom order by the same rule as
        /// chercheListesCE.
        /// </summary>
        public List<RensListe> reloadListeCE(int compteurLRD, int type, int classement)
        {
            List<RensListe> lrl = null;

            SqlCeConnection myConnection = null;
            int tickCountMasterStart = System.Environment.TickCount & Int32.MaxValue;
            string myQuery;
            SqlCeCommand myCommand;
            int id = compteurLRD;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Sorting by ordre applies only to ListeType.trieeTypeManuel with a non-zero
                    // classement.
                    if (type == ListeType.trieeTypeManuel)
                    {
                        if (classement != 0) myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.ordre;";
                        else myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";
                    }
                    else myQuery = "SELECT RensListeTable.* FROM RensListeTable WHERE (((RensListeTable.numeroListe)=" + id.ToString() + ")) ORDER BY RensListeTable.Nom;";

                    myCommand = new SqlCeCommand(myQuery);
                    myCommand.Connection = myConnection;

                    SqlCeDataReader myReader = myCommand.ExecuteReader();

                    while (myReader.Read())
                    {
                        RensListe chl = new RensListe();

                        if (!myReader.IsDBNull(0)) chl._compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) chl._numeroListe = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) chl._ordre = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) chl._Nom = myReader.GetString(3);
                        // Created lazily, so an empty list is reported as null.
                        if (lrl == null) lrl = new List<RensListe>();
                        lrl.Add(chl);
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
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }

            if (TVT.traceDuration)
            {
                int ecartMasterms = ((System.Environment.TickCount & Int32.MaxValue) - tickCountMasterStart);
                TVT.AjouteDebug("reloadListe: duration of SQL: " + ecartMasterms.ToString() + "ms");
            }

            return lrl;
        }

        /// <summary>
        /// Builds an IDRens for record numIDRens by loading its values from the four value tables,
        /// in the order RensString, RensMemo, RensNum, RensDate, into one list _lid. Every loaded
        /// item is marked with _mode 1. The IDRens is returned even on failure, holding the items
        /// loaded before the exception.
        /// </summary>
        public IDRens chargeIDCE(int numIDRens, string realName)
        {
            IDRens ir = new IDRens();

            // Set before any database access, so these two members are filled even if the
            // connection cannot be opened.
            ir._numIDRens = numIDRens;
            ir._realName = realName;
            SqlCeConnection myConnection = null;
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();
                    string sql;
                    // numIDRens is formatted into the text; each of the four queries filters on
                    // numID the same way.
                    sql = "SELECT RensString.* FROM RensString WHERE (RensString.numID=" + numIDRens.ToString() + ");";

                    SqlCeCommand myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myDataReader;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        // Column 3 of RensString goes to _rensString; the first three columns are
                        // item key, record number and field number.
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }
                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        if (myDataReader.IsDBNull(3) == false) { iri._rensString = myDataReader.GetString(3); }
                        // Every loaded item gets _mode 1; items built elsewhere with another mode
                        // are not produced here.
                        iri._mode = 1;

                        ir._lid.Add(iri);
                    }
                    // Each reader is closed before the next command, since only one reader can be
                    // open on the connection at a time.
                    myDataReader.Close();

                    sql = "SELECT RensMemo.* FROM RensMemo WHERE (RensMemo.numID=" + numIDRens.ToString() + ");";

                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }
                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        // Memo text is also stored in _rensString, so string and memo items are
                        // told apart by their field number, not by the member used.
                        if (myDataReader.IsDBNull(3) == false) { iri._rensString = myDataReader.GetString(3); }
                        iri._mode = 1;

                        ir._lid.Add(iri);
                    }
                    myDataReader.Close();

                    sql = "SELECT RensNum.* FROM RensNum WHERE (RensNum.numID=" + numIDRens.ToString() + ");";

                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }
                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        // Column 3 of RensNum is read as an Int32 into _rensNum.
                        if (myDataReader.IsDBNull(3) == false) { iri._rensNum = myDataReader.GetInt32(3); }
                        iri._mode = 1;

                        ir._lid.Add(iri);
                    }
                    myDataReader.Close();
                    myDataReader.Dispose();

                    sql = "SELECT RensDate.* FROM RensDate WHERE (RensDate.numID=" + numIDRens.ToString() + ");";

                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myDataReader = myCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        IDRensItem iri = new IDRensItem();
                        if (myDataReader.IsDBNull(0) == false) { iri._numIDRensItem = myDataReader.GetInt32(0); }
                        if (myDataReader.IsDBNull(1) == false) { iri._numIDRens = myDataReader.GetInt32(1); }
                        if (myDataReader.IsDBNull(2) == false) { iri._numeroChamp = myDataReader.GetInt32(2); }
                        // Column 3 of RensDate is read as a DateTime into _rensDate.
                        if (myDataReader.IsDBNull(3) == false) { iri._rensDate = myDataReader.GetDateTime(3); }
                        iri._mode = 1;

                        ir._lid.Add(iri);
                    }
                    myDataReader.Close();
                    myDataReader.Dispose();
                    // Runs only after all four tables loaded without error and while the
                    // connection is still open; an exception in any query skips it.
                    chargeIDInfosFile(ir, realName);
                }
            }
            catch (Exception e) { this.error = e.Message; }
            finally
            {
                // The connection is closed and disposed whether loading succeeded or not.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("chargeID: duration of SQL: " + duration.ToString() + "ms"); }

            return ir;
        }

        /// <summary>
        /// Applies one change to a RensString value on an open connection, by vl.commande: 1
        /// deletes by CompteurRens, 2 updates the text, 3 inserts it. An insert adds a result line
        /// pairing vl.placeDansLID with the new key, so the caller can give the key to the item at
        /// that place in its own list. Other commande values do nothing.
        /// </summary>
        public void effectueModifsIDStringCE(ref SqlCeConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            string sql;
            SqlCeCommand myCommand;
            switch (vl.commande)
            {
                case 1: // delete
                    sql = "DELETE FROM RensString WHERE ((CompteurRens)=" + vl.numIDRensItem.ToString() + ");";
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 2: // modif
                    // The key column here is CompteurRens; each value table names its key
                    // differently, so the four helpers are not interchangeable.
                    sql = "UPDATE RensString SET [datas]=? WHERE (([CompteurRens])=" + vl.numIDRensItem.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDString:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    // Null or empty text is stored as "" with size 255; otherwise the size is
                    // (length + 1) * 2, for example 12 for a five-character string.
                    if (vl.str == null || vl.str == "")
                        myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.str.Length;
                        l++;
                        myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, l * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 3: // add
                    // The text is the single ? parameter; numId and numeroChamp are inline quoted
                    // numbers.
                    sql = "INSERT INTO RensString([datas],[numId],[numeroChamp]) VALUES (?,";
                    sql += "'" + vl.numID.ToString() + "',";
                    sql += "'" + vl.numeroChamp.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDString:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    if (vl.str == null || vl.str == "")
                        myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.str.Length;
                        l++;
                        myCommand.Parameters.Add("@datas", SqlDbType.NVarChar, l * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // Must run right after the insert on the same connection to get this row's
                    // key.
                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;
                    valiseAModifResLigne vrl = new valiseAModifResLigne();
                    // placeDansLID is copied unchanged; res.ligne collects the results in the
                    // order the inserts ran.
                    vrl.placeDansLID = vl.placeDansLID;
                    vrl.compteur = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    res.ligne.Add(vrl);
                    break;
            }
        }

        /// <summary>
        /// Same pattern for RensMemo, whose key column is compteur and whose text column is val: 1
        /// deletes, 2 updates val, 3 inserts and records the new key with vl.placeDansLID in
        /// res.ligne.
        /// </summary>
        public void effectueModifsIDMemoCE(ref SqlCeConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            string sql;
            SqlCeCommand myCommand;
            switch (vl.commande)
            {
                case 1: // delete
                    sql = "DELETE FROM RensMemo WHERE ((compteur)=" + vl.numIDRensItem.ToString() + ");";
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 2: // modif
                    sql = "UPDATE RensMemo SET [val]=? WHERE (([compteur])=" + vl.numIDRensItem.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDMemo:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    // Null or empty memo text is written as "" with size 255, else size (length +
                    // 1) * 2.
                    if (vl.str == null || vl.str == "")
                        myCommand.Parameters.Add("@val", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.str.Length;
                        l++;
                        myCommand.Parameters.Add("@val", SqlDbType.NVarChar, l * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 3: // add
                    sql = "INSERT INTO RensMemo([val],[numId],[numeroChamp]) VALUES (?,";
                    sql += "'" + vl.numID.ToString() + "',";
                    sql += "'" + vl.numeroChamp.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDMemo:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    if (vl.str == null || vl.str == "")
                        myCommand.Parameters.Add("@val", SqlDbType.NVarChar, 255).Value = "";
                    else
                    {
                        int l = vl.str.Length;
                        l++;
                        myCommand.Parameters.Add("@val", SqlDbType.NVarChar, l * 2).Value = vl.str;
                    }
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // The new memo key goes into res with the caller's place, as for string
                    // values.
                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;
                    valiseAModifResLigne vrl = new valiseAModifResLigne();
                    vrl.placeDansLID = vl.placeDansLID;
                    vrl.compteur = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    res.ligne.Add(vrl);
                    break;
            }
        }

        /// <summary>
        /// Same pattern for RensNum with key column CompteurRensNum. The number in vl.num is
        /// formatted inline as a quoted value, so no parameter is bound.
        /// </summary>
        public void effectueModifsIDNumCE(ref SqlCeConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            string sql;
            SqlCeCommand myCommand;
            switch (vl.commande)
            {
                case 1: // delete
                    sql = "DELETE FROM RensNum WHERE ((CompteurRensNum)=" + vl.numIDRensItem.ToString() + ");";
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 2: // modif
                    // vl.num.ToString() uses the current culture, and the text is stored in val as
                    // written.
                    sql = "UPDATE RensNum SET [val]='" + vl.num.ToString() + "' WHERE (([CompteurRensNum])=" + vl.numIDRensItem.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDNum:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 3: // add
                    sql = "INSERT INTO RensNum([val],[numId],[numeroChamp]) VALUES (";
                    sql += "'" + vl.num.ToString() + "',";
                    sql += "'" + vl.numID.ToString() + "',";
                    sql += "'" + vl.numeroChamp.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDNum:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // Only inserts report a key; deletes and updates add nothing to res.
                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;
                    valiseAModifResLigne vrl = new valiseAModifResLigne();
                    vrl.placeDansLID = vl.placeDansLID;
                    vrl.compteur = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    res.ligne.Add(vrl);
                    break;
            }
        }

        /// <summary>
        /// Same pattern for RensDate with key column CompteurRensDate. Dates are written inline as
        /// text in invariant "yyyy-MM-dd HH:mm" form, so seconds and fractions of a second are not
        /// stored.
        /// </summary>
        public void effectueModifsIDDateCE(ref SqlCeConnection myConnection, valiseAModifIDLigne vl, ref valiseAModifRes res)
        {
            string sql;
            string s;
            SqlCeCommand myCommand;
            switch (vl.commande)
            {
                case 1: // delete
                    sql = "DELETE FROM RensDate WHERE ((CompteurRensDate)=" + vl.numIDRensItem.ToString() + ");";
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 2: // modif
                    // Invariant culture keeps the separators and digits fixed whatever the
                    // machine's regional settings are.
                    s = vl.date.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    sql = "UPDATE RensDate SET [val]='" + s + "' WHERE (([CompteurRensDate])=" + vl.numIDRensItem.ToString() + ");";
                    TVT.AjouteDebug("update effectueModifsIDDate:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    break;
                case 3: // add
                    // The insert uses the same format as the update, so a date written by either
                    // path reads back the same.
                    s = vl.date.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    sql = "INSERT INTO RensDate([val],[numId],[numeroChamp]) VALUES (";
                    sql += "'" + s + "',";
                    sql += "'" + vl.numID.ToString() + "',";
                    sql += "'" + vl.numeroChamp.ToString() + "');";
                    TVT.AjouteDebug("ajoute effectueModifsIDDate:" + sql);
                    myCommand = new SqlCeCommand(sql);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    sql = "Select @@Identity";
                    myCommand.CommandText = sql;
                    valiseAModifResLigne vrl = new valiseAModifResLigne();
                    vrl.placeDansLID = vl.placeDansLID;
                    vrl.compteur = System.Convert.ToInt32(myCommand.ExecuteScalar());
                    res.ligne.Add(vrl);
                    break;
            }
        }

        /// <summary>
        /// Applies a batch of value changes for records over one SqlCe connection, routing each
        /// line by its typeChamp to the string, number, memo or date helper. It returns null for a
        /// null or empty batch, otherwise a valiseAModifRes listing the keys of inserted rows with
        /// their places. On failure the result still comes back, holding the keys from inserts that
        /// ran before the exception.
        /// </summary>
        public valiseAModifRes effectueModifsIDCE(valiseAModifID vAM)
        {
            valiseAModifRes vrm = new valiseAModifRes();

            TVT.AjouteDebug("effectueModifsID");
            // Returning null here, and not an empty result, means callers must test for null
            // before reading ligne.
            if (vAM == null || vAM.val == null || vAM.val.Count == 0) { return null; }
            SqlCeConnection myConnection = null;
            int start = Environment.TickCount & Int32.MaxValue;
            try
            {
                // Uses the write connection string, as do the other methods that change data.
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    for (int i = 0; i < vAM.val.Count; i++)
                    {
                        // Lines run in list order; a later line can update or delete a row only if
                        // its key is already known, since keys from inserts in this batch reach
                        // the caller only through the result.
                        valiseAModifIDLigne vl = vAM.val[i];
                        // A typeChamp matching none of the four cases is skipped silently.
                        switch (vl.typeChamp)
                        {
                            case type.typeString:
                                // vrm is passed by ref and shared by all helpers, so their insert
                                // results build up in one list.
                                effectueModifsIDStringCE(ref myConnection, vl, ref vrm);
                                break;
                            case type.typeNUMBERS:
                                effectueModifsIDNumCE(ref myConnection, vl, ref vrm);
                                break;
                            case type.typeMEMO:
                                effectueModifsIDMemoCE(ref myConnection, vl, ref vrm);
                                break;
                            case type.typeDATE:
                                effectueModifsIDDateCE(ref myConnection, vl, ref vrm);
                                break;
                        }
                    }
                }
            }
            catch (Exception e) { this.error = e.Message; TVT.AjouteDebug(this.error); }
            finally
            {
                // Released whether the batch completed or stopped on an exception.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            // Duration covers opening, every line and closing, and is logged only when
            // traceDuration is on.
            if (TVT.traceDuration) { int duration = (Environment.TickCount & Int32.MaxValue) - start; TVT.AjouteDebug("effectueModifsID: duration of SQL: " + duration.ToString() + "ms"); }

            TVT.AjouteDebug("effectueModifsID fin");
            return vrm;
        }

    }
}
