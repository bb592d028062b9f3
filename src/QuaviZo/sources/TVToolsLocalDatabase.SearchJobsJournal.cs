/*
 * Routes JournalModif, job and search requests to one of three database back ends, and runs the
 * OleDb one inline. Each public entry point switches on TVT.typeDB: 1 hands the call to a method
 * ending in CE, 2 to one ending in SQL, and any other value runs OleDb code in place. The methods
 * that own a connection open one per call, catch failures inside, and close it in a finally block.
 * The JournalModif calls form a sequence. signaleChangementPourMediaItem opens a lock row and
 * returns its counter, finChangementPourMediaItem closes it, verifieChangementPourMediaItem looks
 * for other machines' locks or changes, and cleanJournalModif removes an item's rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.Security.Policy;
using System.Data.Common;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Applies one batch of changes held in vAM, and only effectueModifsSQL receives idUser. In
        /// the OleDb path everything runs on one connection in a fixed order. Schedules with their
        /// elements and items are written first, then standalone elements, then standalone items.
        /// Deletions of elements, items and finally schedules come last.
        /// </summary>
        public void effectueModifs(valiseAModif vAM, int idUser)
        {
           switch (TVT.typeDB)
            {
                case 1:
                    // The CE variant gets only the batch, so any per-user handling exists only on
                    // the SQL path.
                    effectueModifsCE(vAM);
                break;
                case 2:
                    effectueModifsSQL(vAM, idUser);
                break;
                default:
                    TVT.AjouteDebug("effectueModifs");


                    OleDbConnection myConnection = null;
                    // Masking with Int32.MaxValue clears the sign bit, so the start value is never
                    // negative. For example, a TickCount of -5 becomes 2147483643. The end value
                    // is masked the same way before subtracting.
                    int beginingTickCount = (Environment.TickCount & Int32.MaxValue);

                    try
                    {
                        // Writes go through myConnectionString, the string this partial class uses
                        // for statements that change data. Searches use myConnectionStringRead.
                        myConnection = new OleDbConnection(myConnectionString);

                        if (myConnection != null)
                        {
                            myConnection.Open();

                            // Stage one walks each schedule together with its nested elements and
                            // items. A null or empty list skips the stage, and null schedules
                            // inside it are skipped one by one.
                            List<Schedule> ls = vAM.sl;
                            if (ls != null && ls.Count > 0)
                            {
                                for (int cpts = 0; cpts < ls.Count; cpts++)
                                {
                                    Schedule mys = ls[cpts];
                                    if (mys != null)
                                    {
                                        // Passed by ref so the helper can write back into mys. Its
                                        // CompteurS, read after this call, is the parent key
                                        // handed to every element below, so each schedule is saved
                                        // before its children.
                                        updateScheduleOuCree(ref myConnection, ref mys);
                                        if (mys.sel!= null && mys.sel.Count > 0)
                                        {
                                            for (int cpts2 = 0; cpts2 < mys.sel.Count; cpts2++)
                                            {
                                                SElement mys2 = mys.sel[cpts2];
                                                // The element is tied to its schedule through
                                                // mys.CompteurS. mys2.CompteurSE, read after this
                                                // call, then becomes the parent key for the
                                                // element's items.
                                                updateSElementOuCree(ref myConnection, ref mys2,mys.CompteurS);

                                                if (mys2._seil != null && mys2._seil.Count > 0)
                                                {
                                                    for (int cpts3 = 0; cpts3 < mys2._seil.Count; cpts3++)
                                                    {
                                                        SEItem mys3 = mys2._seil[cpts3];
                                                        // Items whose lie flag is true are not written by
                                                        // this loop. Every other item is updated or created
                                                        // under the CompteurSE of the element just saved.
                                                        if (!mys3.lie)
                                                        {
                                                            updateSEItemOuCree(ref myConnection, ref mys3, mys2.CompteurSE);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Stage two handles elements that changed on their own, outside any
                            // schedule in sl. Their parent key is the ScheduleID they already
                            // carry rather than a schedule saved in this batch.
                            List<SElement> lse = vAM.se;
                            if (lse != null && lse.Count > 0)
                            {
                                for (int cpts = 0; cpts < lse.Count; cpts++)
                                {
                                    SElement mys2 = lse[cpts];
                                    // Items nested in a standalone element are written right after
                                    // it, keyed by its CompteurSE as it stands after the update.
                                    updateSElementOuCree(ref myConnection, ref mys2, mys2.ScheduleID);

                                    if (mys2._seil != null && mys2._seil.Count > 0)
                                    {
                                        for (int cpts3 = 0; cpts3 < mys2._seil.Count; cpts3++)
                                        {
                                            SEItem mys3 = mys2._seil[cpts3];
                                            if (!mys3.lie)
                                            {
                                                updateSEItemOuCree(ref myConnection, ref mys3, mys2.CompteurSE);
                                            }
                                        }
                                    }
                                }
                            }

                            // Stage three handles single items that changed alone. Each uses the
                            // SEID it already carries as its parent key, and items with lie set to
                            // true are again left out.
                            List<SEItem> lsei = vAM.sei;
                            if (lsei != null && lsei.Count > 0)
                            {
                                for (int cpts = 0; cpts < lsei.Count; cpts++)
                                {
                                    SEItem mys3 = lsei[cpts];
                                    if (!mys3.lie)
                                    {
                                        updateSEItemOuCree(ref myConnection, ref mys3, mys3.SEID);
                                    }
                                }
                            }


                            // Deletions run only after all creates and updates. Elements go first,
                            // then items, then schedules, each through its own helper on the same
                            // open connection.
                            if (vAM.SElementAVirer!=null && vAM.SElementAVirer.Count>0)
                            {
                                for (int cpts = 0; cpts < vAM.SElementAVirer.Count; cpts++)
                                {
                                    detruitSElement(ref myConnection, vAM.SElementAVirer[cpts]);
                                }
                            }

                            if (vAM.SEItemAVirer!=null && vAM.SEItemAVirer.Count>0)
                            {
                                for (int cpts = 0; cpts < vAM.SEItemAVirer.Count; cpts++)
                                {
                                    detruitSEItem(ref myConnection, vAM.SEItemAVirer[cpts]);
                                }
                            }

                            if (vAM.ScheduleAVirer != null && vAM.ScheduleAVirer.Count > 0)
                            {
                                for (int cpts = 0; cpts < vAM.ScheduleAVirer.Count; cpts++)
                                {
                                    detruitSchedule(ref myConnection, vAM.ScheduleAVirer[cpts]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The first exception ends the batch at that point, and the steps after
                        // the failing one are not run. The message stays in the shared error field
                        // and is also logged.
                        error = e.Message;
                        TVT.AjouteDebug("localDatabase effectueModifs "+error);

                    }
                    finally
                    {
                        // Close is called only when the connection is Open, and Dispose runs in
                        // every case. This includes the case where Open itself threw and the
                        // connection never opened.
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                            {
                                myConnection.Close();
                            }
                            myConnection.Dispose();
                        }
                    }

                    // Duration is logged only when TVT.traceDuration is set. It is measured
                    // whether the batch succeeded or failed.
                    if (TVT.traceDuration)
                    {
                        // Elapsed milliseconds between the two masked tick values. For example, a
                        // start of 1000 and an end of 1250 log 250ms.
                        int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                        TVT.AjouteDebug("effectueModifs: duration of SQL: " + durationms.ToString() + "ms");
                    }
                    // This closing debug line is written after success and after failure alike.
                    TVT.AjouteDebug("effectueModifs fin");

                    break;
            }
        }

        /// <summary>
        /// Resets the data for myCompanyID only when the Companies table holds at least two rows.
        /// With fewer rows counted, including a connection that never opened, it returns false and
        /// resets nothing. The CE and SQL back ends decide through deleteDatabaseCE and
        /// deleteDatabaseSQL.
        /// </summary>
        public bool deleteDatabase(int myCompanyID)
        {
            switch (TVT.typeDB)
            {
                case 1:
                return deleteDatabaseCE(myCompanyID);
               

                case 2:
                    return deleteDatabaseSQL(myCompanyID);
                   
                default:


            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);
            // nb counts Companies rows. It stays at whatever was counted before an error, because
            // the catch below swallows the exception without logging.
            int nb = 0;
            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // updateDatabaseDefinition gets the open connection by ref and runs before the
                    // count is taken.
                    updateDatabaseDefinition(ref myConnection);

                    string myQuery = "";
                    myQuery = "SELECT * FROM Companies;";
                    OleDbCommand myCommand1 = new OleDbCommand(myQuery);
                    myCommand1.Connection = myConnection;
                    // CommandBehavior.CloseConnection makes closing the reader also close
                    // myConnection. This is why the finally block checks State before calling
                    // Close.
                    OleDbDataReader myReader1 = myCommand1.ExecuteReader(CommandBehavior.CloseConnection);
                    // Rows are only counted. SELECT * fetches every column, but no value is read.
                    while (myReader1.Read())
                    {
                        nb++;
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                }

            }
            catch
            {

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("deleteDatabase: duration of SQL: " + durationms.ToString() + "ms");
            }
                    // For example, two companies give nb = 2, so resetDatabase runs for
                    // myCompanyID and true is returned, while a single company gives false.
                    // resetDatabase is called after the counting connection has been disposed,
                    // outside the try block.
                    if (nb < 2)
                    {
                        return false;
                    }
                    else
                    {
                        resetDatabase(myCompanyID);
                        return true;
                    }
           
            }
        }
       
        /// <summary>
        /// Fills one column of an existing search result with the value of field search.numeroChamp
        /// for element source.id. The table depends on search.type: 1 reads RensNum as Int32, 2
        /// reads RensString and 6 reads RensMemo as strings, and 3 reads RensDate as DateTime. Any
        /// other type returns source untouched.
        /// </summary>
        public RechercheElementRes DoSearchCompleter(ref OleDbConnection myConnection, RechercheElementRes source, RechercheElementInfoT search, int colonne)
        {
            // resultat is the same reference as source. Writing source.columns below is therefore
            // what the caller sees in the returned value.
            RechercheElementRes resultat = source;
            string myQuery = "";

            switch (search.type)
            {
                case 1:
                    // Both keys are ints turned into text. The query therefore selects the stored
                    // value of field numeroChamp for this one element id.
                    myQuery = "SELECT RensNum.[val] FROM RensNum WHERE (((RensNum.[numeroChamp])=" + search.numeroChamp.ToString() + ") AND ((RensNum.[numId])=" + source.id.ToString() + "))";
                    break;
                case 2:
                    myQuery = "SELECT RensString.[datas] FROM RensString WHERE (((RensString.[numeroChamp])=" + search.numeroChamp.ToString() + ") AND ((RensString.[numId])=" + source.id.ToString() + "))";
                    break;
                case 6:
                    myQuery = "SELECT RensMemo.[val] FROM RensMemo WHERE (((RensMemo.[numeroChamp])=" + search.numeroChamp.ToString() + ") AND ((RensMemo.[numId])=" + source.id.ToString() + "))";
                    break;
                case 3:
                    myQuery = "SELECT RensDate.[val] FROM RensDate WHERE (((RensDate.[numeroChamp])=" + search.numeroChamp.ToString() + ") AND ((RensDate.[numId])=" + source.id.ToString() + "))";
                    break;
                default:
                    return resultat;
            }

            // The command runs on the caller's connection, which must already be open. This method
            // neither opens nor closes it.
            OleDbCommand myCommand2 = new OleDbCommand(myQuery);
            myCommand2.Connection = myConnection;
            OleDbDataReader myReader = myCommand2.ExecuteReader();
            // Only the first matching row is used. When no row matches, the column slot keeps what
            // it held before, which is null for a result created by DoSearch.
            if (myReader.Read())
            {
                // A column object is built even when the value is DBNull. The slot then holds a
                // column with only id set and no value.
                RechercheElementResColumn myColumn = new RechercheElementResColumn();
                myColumn.id = source.id;

                switch (search.type)
                {
                    case 1:
                        if (!myReader.IsDBNull(0))
                        {
                            myColumn.valNum = myReader.GetInt32(0);
                        }
                        break;
                    case 2:
                    case 6:
                        if (!myReader.IsDBNull(0))
                        {
                            myColumn.valString = myReader.GetString(0);
                        }
                        break;
                    case 3:
                        if (!myReader.IsDBNull(0))
                        {
                            myColumn.valDate = myReader.GetDateTime(0);
                        }
                        break;
                }
                // source.columns must already exist with more than colonne entries. DoSearch sizes
                // it to the number of criteria and passes the criterion index as colonne.
                source.columns[colonne] = myColumn;
            }
            // The reader is closed before returning, leaving the caller's connection free for the
            // next result in the completion loop.
            myReader.Close();
            myReader.Dispose();
            return resultat;
        }


        /// <summary>
        /// Runs a list of search criteria and combines the ids each one returns with AND or OR. It
        /// then builds one result per id, with a column slot per criterion. Criteria with a query
        /// give ids from column 0 and, when sort is non-zero, a sort value from column 1. Criteria
        /// with an empty query but non-zero sort and type are filled in afterwards by
        /// DoSearchCompleter.
        /// </summary>
        public List<RechercheElementRes> DoSearch(List<RechercheElementInfoT> myQueryL)
        {
            switch (TVT.typeDB)
            {
                case 1:
                return DoSearchCE(myQueryL);
              
                case 2:
                return DoSearchSQL(myQueryL);
                
                default:

            RechercheElementRes resultTemp = new RechercheElementRes();
            // resultTemps maps an element id to its result row. Sort values from different
            // criteria for the same id therefore land in the same RechercheElementRes.
            Dictionary<int, RechercheElementRes> resultTemps = new Dictionary<int,RechercheElementRes>();
            List<RechercheElementRes> result = null;
            string myQuery = "";
            // res is the running combined id list. Null means nothing has been collected yet, or
            // that an AND criterion came back empty.
            List<int> res = null;

            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);


            try
            {
                // The search reads through myConnectionStringRead. It keeps this one connection
                // open for every criterion and for the completion pass.
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    // Criteria run in list order, and AND and OR are applied left to right to the
                    // running list with no precedence. For example, A OR B AND C is evaluated as
                    // (A OR B) AND C.
                    for (int cpt = 0; cpt < myQueryL.Count; cpt++)
                    {
                        // A criterion with an empty query takes no part in filtering. It can still
                        // add a column in the completion pass further down.
                        if (myQueryL[cpt].myQuery != "")
                        {
                            myQuery = myQueryL[cpt].myQuery;
                            OleDbCommand myCommand1 = new OleDbCommand(myQuery);
                            myCommand1.Connection = myConnection;
                            OleDbDataReader myReader = myCommand1.ExecuteReader();
                            List<int> res1 = new List<int>();
                            while (myReader.Read())
                            {
                                bool maj = false;
                                int val = 0;
                                // Rows whose id is null are skipped entirely. They are neither
                                // collected nor given a sort column.
                                if (!myReader.IsDBNull(0))
                                {
                                    val = myReader.GetInt32(0);
                                    res1.Add(val);
                                    maj = true;
                                }

                                // For a sorted criterion the query must return the id in column 0
                                // and the value to sort on in column 1. Column 1 is read with the
                                // getter that matches the criterion type.
                                if (maj && myQueryL[cpt].sort != 0)
                                {
                                    // on fait la récupération ici
                                    int typeTemp = myQueryL[cpt].type;
                                    RechercheElementResColumn myColumnTemp = new RechercheElementResColumn();
                                    myColumnTemp.id = val;

                                    switch (typeTemp)
                                    {
                                        case 1:
                                            if (!myReader.IsDBNull(1))
                                            {
                                                myColumnTemp.valNum = myReader.GetInt32(1);
                                            }
                                            break;
                                        case 2:
                                        case 6:
                                            if (!myReader.IsDBNull(1))
                                            {
                                                myColumnTemp.valString = myReader.GetString(1);
                                            }
                                            break;
                                        case 3:
                                            if (!myReader.IsDBNull(1))
                                            {
                                                myColumnTemp.valDate = myReader.GetDateTime(1);
                                            }
                                            break;
                                    }

                                    // For example, if criteria 0 and 2 both return id 42 with sort
                                    // values, criterion 0 creates the entry for 42. Criterion 2
                                    // then fills columns[2] of that same entry.
                                    if (resultTemps.ContainsKey(val))
                                    {
                                        RechercheElementRes myResultInit = resultTemps[val];
                                        myResultInit.columns[cpt] = myColumnTemp;
                                    }
                                    else
                                    {
                                        RechercheElementRes myResultInit = new RechercheElementRes();
                                        // The columns array has one slot per criterion, unsorted
                                        // ones included, so the column index always equals the
                                        // criterion index.
                                        myResultInit.columns = new RechercheElementResColumn[myQueryL.Count];
                                        myResultInit.id = val;
                                        myResultInit.columns[cpt] = myColumnTemp;
                                        resultTemps.Add(val, myResultInit);
                                    }
                                }

                            }
                            myReader.Close();
                            myReader.Dispose();
                            // andOr 0 means AND. An empty result ends the whole search with res
                            // null. Otherwise res is seeded, or narrowed to ids found in both
                            // lists: res {3,5,7} and res1 {5,7,9} give {5,7}.
                            if (myQueryL[cpt].andOr == 0)
                            {
                                if (res1.Count == 0)
                                {
                                    res = null;
                                    // break leaves the criterion loop at once, so later criteria,
                                    // OR ones included, are not run. With res null the method
                                    // returns null.
                                    break;
                                }
                                else
                                {
                                    if (res == null)
                                    {
                                        res = new List<int>();
                                        res.AddRange(res1);
                                    }
                                    else
                                    {
                                        // RemoveAll keeps the existing order of res and drops
                                        // every id that res1 does not contain.
                                        res.RemoveAll(elem => !res1.Contains(elem));
                                    }
                                }
                            }
                            else
                            {
                                // Any andOr value other than 0 means OR. An empty res1 leaves res
                                // unchanged. Otherwise ids not yet in res are appended after the
                                // existing ones: res {5,7} and res1 {2,5} give {5,7,2}.
                                if (res1.Count != 0)
                                {
                                    if (res == null)
                                    {
                                        res = new List<int>();
                                        res.AddRange(res1);
                                    }
                                    else
                                    {

                                        // Ids are compared against res before the append, so an id
                                        // already present is not added a second time.
                                        List<int> l2 = res1.FindAll(elem => !res.Contains(elem));

                                        foreach (int i  in l2)
                                        {
                                            res.Add(i);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    // Results follow the order of res, so the first criterion that supplied ids
                    // sets the leading order. An id that gathered no sort value gets a row with an
                    // all-null columns array of the same length.
                    if (res != null && res.Count > 0)
                    {
                        result = new List<RechercheElementRes>();
                        for (int cpt = 0; cpt < res.Count; cpt++)
                        {
                            if (resultTemps.ContainsKey(res[cpt]))
                            {
                                result.Add(resultTemps[res[cpt]]);
                            }
                            else
                            {
                                RechercheElementRes myRes = new RechercheElementRes();
                                myRes.id = res[cpt];
                                myRes.columns = new RechercheElementResColumn[myQueryL.Count];

                                result.Add(myRes);
                            }

                        }

                        // on rajoute les types que l'on veut
                        for (int cpt = 0; cpt < myQueryL.Count; cpt++)
                        {
                            // Completion pass: a criterion with no query but non-zero sort and
                            // type adds its field value to every result. This costs one extra
                            // query per result row on the connection that is still open.
                            if (myQueryL[cpt].myQuery == "" && myQueryL[cpt].sort != 0 && myQueryL[cpt].type != 0)
                            {
                                for (int cpt2 = 0; cpt2 < result.Count; cpt2++)
                                {
                                    // DoSearchCompleter returns the object it was given. The
                                    // assignment therefore leaves the list unchanged apart from
                                    // the filled column.
                                    result[cpt2] = DoSearchCompleter(ref myConnection,result[cpt2], myQueryL[cpt], cpt);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An error leaves result as it stood. That is null if the failure came before the
                // result list was created, and the partly completed list otherwise.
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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("DoSearch: duration of SQL:" + durationms.ToString() + "ms");
            }
            return result;
            }
        }

        /// <summary>
        /// Runs one query and returns the non-null Int32 values of its first column in reader
        /// order. It returns null for a null or empty query, when no non-null value comes back, or
        /// when the query fails before the first value is read.
        /// </summary>
        public List<int> DoSearchQuery(string myQuery)
        {
            switch (TVT.typeDB)
            {
                case 1:
                return DoSearchQueryCE(myQuery);
              
                case 2:
                return DoSearchQuerySQL(myQuery);
                
                default:
                    List<int> result = null;
                    if (myQuery == null || myQuery == "")
                    {
                        return null;
                    }

                    OleDbConnection myConnection = null;
                    int beginingTickCount = (Environment.TickCount & Int32.MaxValue);


                    try
                    {
                        // Like DoSearch, this query goes through the read connection string.
                        myConnection = new OleDbConnection(myConnectionStringRead);
                        if (myConnection != null)
                        {
                            myConnection.Open();

                            OleDbCommand myCommand3 = new OleDbCommand(myQuery);
                            myCommand3.Connection = myConnection;
                            OleDbDataReader myReader1 = myCommand3.ExecuteReader();

                            while (myReader1.Read())
                            {
                                int val = 0;
                                if (!myReader1.IsDBNull(0))
                                {
                                    val = myReader1.GetInt32(0);
                                    // The list is created lazily, so an empty result is reported
                                    // as null rather than as an empty list.
                                    if (result == null)
                                    {
                                        result = new List<int>();
                                    }
                                    result.Add(val);
                                }
                            }
                            myReader1.Close();
                            myReader1.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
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
                        int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                        TVT.AjouteDebug("DoSearch: duration of SQL:" + durationms.ToString() + "ms");
                    }
                    return result;
            }
        }

        


        /// <summary>
        /// Queues a job row for numID unless a pending one already exists. typeJob is only
        /// forwarded to createNewJobSQL. The CE call receives no typeJob, and the OleDb path always
        /// writes typeJob 1 with doneJob 0.
        /// </summary>
        public void createNewJob(int numID, String filename, int mustVLC, String serverFileName, int dirPictures, int typeJob = 0)
        {

            switch (TVT.typeDB)
            {
                case 1:
                    // createNewJobCE takes every argument except typeJob.
                    createNewJobCE(numID, filename, mustVLC, serverFileName, dirPictures);
                    break;
                case 2:
                    createNewJobSQL(numID, filename, mustVLC, serverFileName, dirPictures,typeJob);
                    break;
                default:
            
            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);

            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";

                    // A row with typeJob 1, doneJob 0 and the same numID counts as a pending job.
                    // Finding one stops the insert, so a second request for the same numID is not
                    // queued while the first is still pending.
                    myQuery = "SELECT jobs.[numID] FROM jobs WHERE ( ((jobs.[typeJob])=1) AND ((jobs.[doneJob])=0) AND ((jobs.[numID])=" + numID.ToString() + ") );";
                    TVT.AjouteDebug("createNewJob myQuery: " + myQuery);
                    bool doit = true;
                    OleDbCommand myCommand1 = new OleDbCommand(myQuery);
                    myCommand1.Connection = myConnection;
                    OleDbDataReader myReader = myCommand1.ExecuteReader();
                    if (myReader.Read())
                    {
                        TVT.AjouteDebug("createNewJob: Job is allready there for this ID!");
                        doit = false;
                    }
                    myReader.Close();
                    myReader.Dispose();

                    TVT.AjouteDebug("createNewJob doit: " + doit.ToString());
                    if (doit)
                    {
                        // Column layout written here: numID, mustVLC into v2, dirPictures into v3,
                        // the current time into creationDate, filename into s1 and serverFileName
                        // into s2. chercheEncodeJobs reads these fields back from the same
                        // columns.
                        myQuery = "INSERT INTO jobs([typeJob],[doneJob],[numID],[v2],[v3],[creationDate],[s1],[s2]) VALUES (";
                        myQuery = myQuery + "'1',";
                        myQuery = myQuery + "'0',";
                        myQuery = myQuery + "'" + numID.ToString() + "',";
                        myQuery = myQuery + "'" + mustVLC.ToString() + "',";
                        myQuery = myQuery + "'" + dirPictures.ToString() + "',";
                        string newdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                        // The # delimiters form an Access-style date literal. The format stops at
                        // minutes, so seconds are not stored in creationDate.
                        myQuery = myQuery + "#" + newdate + "#,";

                        // The two ? placeholders are positional. OleDb binds parameters in the
                        // order they are added, not by the @s1 and @s2 names, so filename must be
                        // added before serverFileName.
                        myQuery = myQuery + "?,";
                        myQuery = myQuery + "?);";

                        TVT.AjouteDebug(myQuery);
                        myCommand1 = new OleDbCommand(myQuery);
                        myCommand1.Parameters.Add("@s1", OleDbType.Char, 255).Value = filename;
                        // A null or empty serverFileName is stored as an empty string, so s2 is
                        // never written as null on this path.
                        if (serverFileName == null || serverFileName == "")
                        {
                            myCommand1.Parameters.Add("@s2", OleDbType.Char, 255).Value = "";
                        }
                        else
                        {
                            myCommand1.Parameters.Add("@s2", OleDbType.Char, 255).Value = serverFileName;
                        }

                        myCommand1.Connection = myConnection;
                        myCommand1.ExecuteNonQuery();
                        myCommand1.Dispose();

                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged here. The error field is not set, and the caller gets
                // no return value to check.
                TVT.AjouteDebug("createNewJob error:" + e.Message);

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("createNewJob: duration of SQL: " + durationms.ToString() + "ms");
            }
                    break;
        }
        }

        /// <summary>
        /// Reads every row of the jobs table into encodeJob objects with no filter, so finished and
        /// pending jobs are both returned. It returns null when the table is empty or the query
        /// fails before the first row. A failure part way returns the rows read so far.
        /// </summary>
        public List<encodeJob> chercheEncodeJobs()
        {
            switch (TVT.typeDB)
            {
                case 1:
                return chercheEncodeJobsCE();
               
                case 2:
                return chercheEncodeJobsSQL();
                
                default:

            // resultat stays null until the first row is read.
            List<encodeJob> resultat = null;
            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);


            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";
                    // je récupère les retours d'encodage
                    myQuery = "SELECT * FROM jobs;";
                    // Columns are read by position, so the table must keep this order: counter,
                    // typeJob, doneJob, error text, numID, user, creationDate, effectiveDate, s1
                    // to s8, then v1 to v8. That is 24 columns in all.
                    OleDbCommand myCommand3 = new OleDbCommand(myQuery);
                    myCommand3.Connection = myConnection;
                    OleDbDataReader myReader1 = myCommand3.ExecuteReader();

                    while (myReader1.Read())
                    {
                        if (resultat == null)
                        {
                            resultat = new List<encodeJob>();
                        }
                        encodeJob myNew = new encodeJob();

                        // Each field is guarded by IsDBNull, so a null column leaves the encodeJob
                        // default instead of reaching the typed getter.
                        if (!myReader1.IsDBNull(0))
                        {
                            myNew._compteur = myReader1.GetInt32(0);

                        }
                        if (!myReader1.IsDBNull(1))
                        {
                            myNew._typeJob = myReader1.GetInt32(1);

                        }
                        if (!myReader1.IsDBNull(2))
                        {
                            myNew._doneJob = myReader1.GetInt32(2);

                        }
                        if (!myReader1.IsDBNull(3))
                        {
                            myNew._errorJob = myReader1.GetString(3);

                        }
                        if (!myReader1.IsDBNull(4))
                        {
                            myNew._numID = myReader1.GetInt32(4);

                        }
                        if (!myReader1.IsDBNull(5))
                        {
                            myNew._user = myReader1.GetString(5);

                        }

                        if (!myReader1.IsDBNull(6))
                        {
                            myNew.creationDate = myReader1.GetDateTime(6);

                        }

                        if (!myReader1.IsDBNull(7))
                        {
                            myNew.effectiveDate = myReader1.GetDateTime(7);

                        }

                        if (!myReader1.IsDBNull(8))
                        {
                            myNew.s1 = myReader1.GetString(8);

                        }

                        if (!myReader1.IsDBNull(9))
                        {
                            myNew.s2 = myReader1.GetString(9);

                        }

                        if (!myReader1.IsDBNull(10))
                        {
                            myNew.s3 = myReader1.GetString(10);

                        }

                        if (!myReader1.IsDBNull(11))
                        {
                            myNew.s4 = myReader1.GetString(11);

                        }

                        if (!myReader1.IsDBNull(12))
                        {
                            myNew.s5 = myReader1.GetString(12);

                        }

                        if (!myReader1.IsDBNull(13))
                        {
                            myNew.s6 = myReader1.GetString(13);

                        }

                        if (!myReader1.IsDBNull(14))
                        {
                            myNew.s7 = myReader1.GetString(14);

                        }

                        if (!myReader1.IsDBNull(15))
                        {
                            myNew.s8 = myReader1.GetString(15);

                        }

                        if (!myReader1.IsDBNull(16))
                        {
                            myNew.v1 = myReader1.GetInt32(16);

                        }

                        if (!myReader1.IsDBNull(17))
                        {
                            myNew.v2 = myReader1.GetInt32(17);

                        }

                        if (!myReader1.IsDBNull(18))
                        {
                            myNew.v3 = myReader1.GetInt32(18);

                        }

                        if (!myReader1.IsDBNull(19))
                        {
                            myNew.v4 = myReader1.GetInt32(19);

                        }

                        if (!myReader1.IsDBNull(20))
                        {
                            myNew.v5 = myReader1.GetInt32(20);

                        }

                        if (!myReader1.IsDBNull(21))
                        {
                            myNew.v6 = myReader1.GetInt32(21);

                        }

                        if (!myReader1.IsDBNull(22))
                        {
                            myNew.v7 = myReader1.GetInt32(22);

                        }

                        if (!myReader1.IsDBNull(23))
                        {
                            myNew.v8 = myReader1.GetInt32(23);

                        }

                        resultat.Add(myNew);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                }
            }
            catch (Exception e)
            {
                TVT.AjouteDebug("chercheEncodeJobs error: " + e.Message);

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("chercheEncodeJobs: duration of SQL: " + durationms.ToString() + "ms");
            }
            return resultat;
            }
        }

        /// <summary>
        /// Opens a lock entry in JournalModif for item numID of the given type on machine
        /// IDMachine, with done 0, lockDate now and the user name. It returns the new row's
        /// counter, which finChangementPourMediaItem later takes as compteurJournalModif, and
        /// returns 0 when the insert or the lookup fails.
        /// </summary>
        public int signaleChangementPourMediaItem(int IDMachine, int numID, int type, String user)
        {
            switch (TVT.typeDB)
            {
                case 1:
                return signaleChangementPourMediaItemCE(IDMachine, numID, type, user);
            
                case 2:
                return signaleChangementPourMediaItemSQL(IDMachine, numID, type, user);
                
                default:

            // resultat keeps 0 unless both the insert and the counter lookup succeed.
            int resultat = 0;
            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);


            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();
                    string myQuery = "";

                    // The numbers are concatenated as quoted strings. Only the user name goes
                    // through the ? placeholder as a parameter.
                    myQuery = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[done],[user]) VALUES (";
                    myQuery = myQuery + "'" + IDMachine.ToString() + "',";
                    myQuery = myQuery + "'" + type.ToString() + "',";
                    myQuery = myQuery + "'" + numID.ToString() + "',";
                    // The timestamp includes seconds and is wrapped in # as an Access date
                    // literal.
                    string newdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    myQuery = myQuery + "#" + newdate + "#,";
                    myQuery = myQuery + "'0',";
                    myQuery = myQuery + "?);";

                    OleDbCommand myCommline1 = new OleDbCommand(myQuery);
                    // A null user is stored as an empty string, so the parameter always carries a
                    // value.
                    if (user == null)
                    {
                        myCommline1.Parameters.Add("@user", OleDbType.Char, 255).Value = "";
                    }
                    else
                    {
                        myCommline1.Parameters.Add("@user", OleDbType.Char, 255).Value = user;
                    }

                    myCommline1.Connection = myConnection;


                    myCommline1.ExecuteNonQuery();

                    // @@Identity reports the last autonumber produced on this connection. It must
                    // run on the same open connection, right after the insert, to return this
                    // row's counter.
                    string myQueryIncremental = "Select @@Identity";

                    myCommline1.CommandText = myQueryIncremental;


                    // The direct cast expects the provider to return an Int32 here. The CE and SQL
                    // variants convert with Convert.ToInt32 instead.
                    resultat = (int)myCommline1.ExecuteScalar();

                    myCommline1.Dispose();
                }
            }
            catch (Exception e)
            {
                TVT.AjouteDebug("signaleChangementPourMediaItem error: " + e.Message);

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("signaleChangementPourMediaItem: duration of SQL: " + durationms.ToString() + "ms");
            }
            return resultat;
            }
        }

        /// <summary>
        /// Removes every JournalModif row for item numID of the given type, whatever machine wrote
        /// it and whatever its done state. Afterwards the item has no lock or change entries left.
        /// </summary>
        public void cleanJournalModif(int numID, int type)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    cleanJournalModifCE(numID, type);
                    break;
                case 2:
                    cleanJournalModifSQL(numID, type);
                    break;
                default:

                    OleDbConnection myConnection = null;
                    int beginingTickCount = (Environment.TickCount & Int32.MaxValue);


                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);

                        if (myConnection != null)
                        {
                            myConnection.Open();
                            string myQuery = "";

                            // DELETE * is the Access form of the statement. The CE variant uses
                            // plain DELETE FROM.
                            myQuery = "DELETE * FROM JournalModif WHERE (((JournalModif.numID)=" + numID.ToString() + ") AND ((JournalModif.type)=" + type.ToString() + "));";
                            OleDbCommand myCommline1 = new OleDbCommand(myQuery);

                            myCommline1.Connection = myConnection;


                            myCommline1.ExecuteNonQuery();

                            myCommline1.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        TVT.AjouteDebug("cleanJournalModif error: " + e.Message);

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
                        int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                        TVT.AjouteDebug("cleanJournalModif: duration of SQL: " + durationms.ToString() + "ms");
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes a lock opened by signaleChangementPourMediaItem, or records a change when no lock
        /// was opened. With compteurJournalModif 0 it inserts a complete row whose lockDate and
        /// unlockDate are both now. Otherwise it sets unlockDate to now and done to the given value
        /// on the row with that counter.
        /// </summary>
        public void finChangementPourMediaItem(int compteurJournalModif, int done, int IDMachine, int numID, int type, String user)
        {
            switch (TVT.typeDB)
            {
                case 1:
                finChangementPourMediaItemCE(compteurJournalModif, done, IDMachine, numID, type, user);
                break;
                case 2:
                finChangementPourMediaItemSQL(compteurJournalModif,done,IDMachine, numID, type, user);
                break;
                default:

            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);

            string myQuery = "";
            try
            {
                myConnection = new OleDbConnection(myConnectionString);

                if (myConnection != null)
                {
                    myConnection.Open();


                    string newdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // For example, a counter of 57 from signaleChangementPourMediaItem updates row
                    // 57 only. A counter of 0 takes the insert branch and leaves no open lock
                    // behind.
                    if (compteurJournalModif == 0)
                    {
                        // The user name is not written by this insert. Only machine, type, item,
                        // both dates and done are stored.
                        myQuery = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[unlockDate],[done]) VALUES (";
                        myQuery = myQuery + "'" + IDMachine.ToString() + "',";
                        myQuery = myQuery + "'" + type.ToString() + "',";
                        myQuery = myQuery + "'" + numID.ToString() + "',";
                        
                        myQuery = myQuery + "#" + newdate + "#,";

                        myQuery = myQuery + "#" + newdate + "#,";
                        myQuery = myQuery + "'" + done.ToString() + "');";
                    }
                    else
                    {
                        myQuery = "UPDATE JournalModif SET";
                        myQuery = myQuery + " JournalModif.[unlockDate]=#" + newdate + "#,JournalModif.[done]='" + done.ToString() + "'";
                        myQuery = myQuery + " WHERE ((JournalModif.compteur)=" + compteurJournalModif.ToString() + ");";
                    }

                    OleDbCommand myCommline1 = new OleDbCommand(myQuery);

                    myCommline1.Connection = myConnection;


                    myCommline1.ExecuteNonQuery();

                    myCommline1.Dispose();
                }
            }
            catch (Exception e)
            {
                // The query text is logged with the error, so the failing statement can be read
                // back from the debug log.
                TVT.AjouteDebug("finChangementPourMediaItem myQuery: " + myQuery);
                TVT.AjouteDebug("finChangementPourMediaItem error: " + e.Message);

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("finChangementPourMediaItem: duration of SQL: " + durationms.ToString() + "ms");
            }
            break;
            }
        }

        /// <summary>
        /// Checks whether another machine holds or has changed item numID of the given type. It
        /// returns that machine's user name when an open entry with done 0 exists, and "changed"
        /// when an entry with done 1 was unlocked after dt. It returns an empty string when neither
        /// is found or the query fails.
        /// </summary>
        public String verifieChangementPourMediaItem(int IDMachine, int numID, int type, DateTime dt)
        {
            switch (TVT.typeDB)
            {
                case 1:
                return verifieChangementPourMediaItemCE(IDMachine, numID, type, dt);
            
                case 2:
                return verifieChangementPourMediaItemSQL(IDMachine, numID, type, dt);
                
                default:



            // Starting empty means "no conflict" and a failed query both come back as an empty
            // string.
            String result = "";
            OleDbConnection myConnection = null;
            int beginingTickCount = (Environment.TickCount & Int32.MaxValue);

            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);

                if (myConnection != null)
                {
                    myConnection.Open();

                    String myQuery = "";
                    myQuery = "SELECT JournalModif.[user],JournalModif.[done] FROM JournalModif WHERE (";
                    // Rows written by the calling machine are excluded with <>, so a machine never
                    // sees its own locks.
                    myQuery = myQuery + "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND ";
                    myQuery = myQuery + "((JournalModif.[type])=" + type.ToString() + ") AND ";
                    myQuery = myQuery + "((JournalModif.[numID])=" + numID.ToString() + ") AND ";
                    // For example, with dt at 10:00, a row from another machine with done 1 and
                    // unlockDate 10:05 matches and gives "changed". One unlocked at 09:55 does not
                    // match.
                    myQuery = myQuery + "(((JournalModif.[done])=0) OR ";

                    string newdate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    myQuery = myQuery + "(((JournalModif.[unlockDate])>#" + newdate + "#) AND ((JournalModif.[done])=1))));";


                    OleDbCommand myCommline1 = new OleDbCommand(myQuery);

                    myCommline1.Connection = myConnection;


                    OleDbDataReader myReader = myCommline1.ExecuteReader();
                    // Only the first matching row decides the answer. With no ORDER BY, the
                    // database chooses which of several matches comes first.
                    if (myReader.Read())
                    {

                        // myReader["user"] returns DBNull for a null user, and DBNull's ToString
                        // is empty, so result stays empty in that case.
                        result = myReader["user"].ToString();

                        string doneString = myReader["done"].ToString();
                        // done is read as text and parsed with myIntParse, so the check works the
                        // same whatever column type the provider reports.
                        int done = myIntParse(doneString);

                        // done 1 overrides the user name: a finished change is reported as
                        // "changed" even though the row carries a user.
                        if (done == 1)
                        {
                            result = "changed";
                        }

                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception e)
            {
                TVT.AjouteDebug("signaleChangementPourMediaItem error: " + e.Message);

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
                int durationms = (Environment.TickCount & Int32.MaxValue) - beginingTickCount;
                TVT.AjouteDebug("verifieChangementPourMediaItem: duration of SQL: " + durationms.ToString() + "ms");
            }
            return result;
            }
        }


        public int signaleChangementPourMediaItemCE(int IDMachine, int numID, int type, String user)
        {
            int resultat = 0;
            SqlCeConnection myConnection = null;
            // t is the masked start tick. The duration trace uses it the same way the OleDb
            // methods use beginingTickCount.
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[done],[user]) VALUES (";
                    Query += "'" + IDMachine.ToString() + "',";
                    Query += "'" + type.ToString() + "',";
                    Query += "'" + numID.ToString() + "',";
                    string newdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    Query += "'" + newdate + "',";
                    Query += "'0',";
                    Query += "?);";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    // ?? swaps a null user for an empty string, matching the OleDb path.
                    myCommand.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    myCommand.CommandText = "Select @@Identity";
                    resultat = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("signaleChangementPourMediaItemCE error: " + err.Message);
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
                TVT.AjouteDebug("signaleChangementPourMediaItem: duration of SQL: " + t1 + "ms");
            }
            return resultat;
        }

        /// <summary>
        /// Variant for SqlConnection: every value is a typed parameter and lockDate is sent as a
        /// DateTime rather than text. No duration is traced. Failures go to AjouteDebugSQL and
        /// leave the result at 0.
        /// </summary>
        public int signaleChangementPourMediaItemSQL(int IDMachine, int numID, int type, String user)
        {
            int resultat = 0;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[done],[user]) VALUES (@IDMachine,@type,@numID,@lockDate,@done,@user);";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@IDMachine", SqlDbType.Int).Value = IDMachine;
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                    myCommand.Parameters.Add("@numID", SqlDbType.Int).Value = numID;
                    // DateTime.Now is sent as a typed value, so no date string is formatted or
                    // parsed on this path.
                    myCommand.Parameters.Add("@lockDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.Parameters.Add("@done", SqlDbType.Int).Value = 0;
                    myCommand.Parameters.Add("@user", SqlDbType.NVarChar, 255).Value = user ?? "";
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();

                    // @@Identity is read on the same command and connection right after the
                    // insert, so it returns the counter of the row just added. Convert.ToInt32
                    // handles the decimal value SqlClient delivers for it.
                    myCommand.CommandText = "Select @@Identity";
                    resultat = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("signaleChangementPourMediaItemSQL error: " + err.Message);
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
            return resultat;
        }

        /// <summary>
        /// Performs the same deletion as the OleDb path with plain DELETE FROM syntax. numID and
        /// type are concatenated into the text as integers.
        /// </summary>
        public void cleanJournalModifCE(int numID, int type)
        {
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string Query = "DELETE FROM JournalModif WHERE (((JournalModif.numID)=" + numID.ToString() + ") AND ((JournalModif.type)=" + type.ToString() + "));";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("cleanJournalModifCE error: " + err.Message);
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
                TVT.AjouteDebug("cleanJournalModif: duration of SQL: " + t1 + "ms");
            }
        }

        /// <summary>
        /// Deletes by numID and type through typed int parameters. Errors are logged through
        /// AjouteDebugSQL, and unlike the OleDb and CE variants no duration is traced.
        /// </summary>
        public void cleanJournalModifSQL(int numID, int type)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "DELETE FROM JournalModif WHERE (((JournalModif.numID)=@numID) AND ((JournalModif.type)=@type));";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@numID", SqlDbType.Int).Value = numID;
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("cleanJournalModifSQL error: " + err.Message);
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
        /// Follows the OleDb logic: counter 0 inserts a closed row with both dates set to now, and
        /// any other counter updates that row. Dates are written as quoted strings in yyyy-MM-dd
        /// HH:mm:ss form.
        /// </summary>
        public void finChangementPourMediaItemCE(int compteurJournalModif, int done, int IDMachine, int numID, int type, String user)
        {
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            string Query = "";
            try
            {
                myConnection = new SqlCeConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string newdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    if (compteurJournalModif == 0)
                    {
                        Query = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[unlockDate],[done]) VALUES (";
                        Query += "'" + IDMachine.ToString() + "',";
                        Query += "'" + type.ToString() + "',";
                        Query += "'" + numID.ToString() + "',";
                        // The same timestamp fills lockDate and unlockDate, so an inserted entry
                        // opens and closes at the same second.
                        Query += "'" + newdate + "',";
                        Query += "'" + newdate + "',";
                        Query += "'" + done.ToString() + "');";
                    }
                    else
                    {
                        Query = "UPDATE JournalModif SET";
                        Query += " JournalModif.[unlockDate]='" + newdate + "',JournalModif.[done]='" + done.ToString() + "'";
                        Query += " WHERE ((JournalModif.compteur)=" + compteurJournalModif.ToString() + ");";
                    }

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("finChangementPourMediaItemCE Query: " + Query);
                TVT.AjouteDebug("finChangementPourMediaItemCE error: " + err.Message);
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
                TVT.AjouteDebug("finChangementPourMediaItem: duration of SQL: " + t1 + "ms");
            }
        }

        public void finChangementPourMediaItemSQL(int compteurJournalModif, int done, int IDMachine, int numID, int type, String user)
        {
            SqlConnection myConnection = null;
            string myQuery = "";
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    SqlCommand myCommand;
                    if (compteurJournalModif == 0)
                    {
                        // @maDate appears twice, so lockDate and unlockDate take the same value
                        // from a single parameter.
                        myQuery = "INSERT INTO JournalModif([IDMachine],[type],[numID],[lockDate],[unlockDate],[done]) VALUES (@IDMachine,@type,@numID,@maDate,@maDate,@done);";
                        myCommand = new SqlCommand(myQuery);
                        myCommand.Parameters.Add("@IDMachine", SqlDbType.Int).Value = IDMachine;
                        myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                        myCommand.Parameters.Add("@numID", SqlDbType.Int).Value = numID;
                    }
                    else
                    {
                        myQuery = "UPDATE JournalModif SET JournalModif.[unlockDate]=@maDate,JournalModif.[done]=@done WHERE ((JournalModif.compteur)=@compteur);";
                        myCommand = new SqlCommand(myQuery);
                        myCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = compteurJournalModif;
                    }
                    // Adding these after the branch works because SqlClient binds parameters by
                    // name. The OleDb path instead relies on the position of its ? placeholders.
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.Parameters.Add("@done", SqlDbType.Int).Value = done;
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("finChangementPourMediaItemSQL myQuery: " + myQuery);
                AjouteDebugSQL("finChangementPourMediaItemSQL error: " + err.Message);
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
        /// Runs the same check as the OleDb path against myConnectionStringRead, and compares dt as
        /// a quoted string.
        /// </summary>
        public String verifieChangementPourMediaItemCE(int IDMachine, int numID, int type, DateTime dt)
        {
            String result = "";
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string newdate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    string Query = "SELECT JournalModif.[user],JournalModif.[done] FROM JournalModif WHERE (";
                    Query += "((JournalModif.[IDMachine])<>" + IDMachine.ToString() + ") AND ";
                    Query += "((JournalModif.[type])=" + type.ToString() + ") AND ";
                    Query += "((JournalModif.[numID])=" + numID.ToString() + ") AND ";
                    Query += "(((JournalModif.[done])=0) OR ";
                    // The literal is cut to whole seconds, so any fraction of a second in dt is
                    // dropped before the comparison.
                    Query += "(((JournalModif.[unlockDate])>'" + newdate + "') AND ((JournalModif.[done])=1))));";

                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        result = myReader["user"].ToString();
                        int done = myIntParse(myReader["done"].ToString());
                        if (done == 1)
                        {
                            result = "changed";
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("verifieChangementPourMediaItemCE error: " + err.Message);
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
                TVT.AjouteDebug("verifieChangementPourMediaItem: duration of SQL: " + t1 + "ms");
            }
            return result;
        }

        /// <summary>
        /// Applies the same filter, with dt passed as a DateTime parameter so no date text is
        /// built. Errors go to AjouteDebugSQL and leave the result empty.
        /// </summary>
        public String verifieChangementPourMediaItemSQL(int IDMachine, int numID, int type, DateTime dt)
        {
            String result = "";
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string myQuery = "SELECT JournalModif.[user],JournalModif.[done] FROM JournalModif WHERE (";
                    myQuery += "((JournalModif.[IDMachine])<>@IDMachine) AND ";
                    myQuery += "((JournalModif.[type])=@type) AND ";
                    myQuery += "((JournalModif.[numID])=@numID) AND ";
                    myQuery += "(((JournalModif.[done])=0) OR ";
                    myQuery += "(((JournalModif.[unlockDate])>@maDate) AND ((JournalModif.[done])=1))));";

                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Parameters.Add("@IDMachine", SqlDbType.Int).Value = IDMachine;
                    myCommand.Parameters.Add("@type", SqlDbType.Int).Value = type;
                    myCommand.Parameters.Add("@numID", SqlDbType.Int).Value = numID;
                    // Only this parameter differs in kind from the others; IDMachine, type and
                    // numID are all typed ints.
                    myCommand.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dt;
                    myCommand.Connection = myConnection;
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.Read())
                    {
                        result = myReader["user"].ToString();
                        int done = myIntParse(myReader["done"].ToString());
                        if (done == 1)
                        {
                            result = "changed";
                        }
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("verifieChangementPourMediaItemSQL error: " + err.Message);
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
            return result;
        }


        /// <summary>
        /// Performs the same full scan of jobs as the OleDb path, mapping columns 0 to 23 by
        /// position onto the same encodeJob fields. It returns null when there are no rows or the
        /// query fails before the first one.
        /// </summary>
        public List<encodeJob> chercheEncodeJobsCE()
        {
            List<encodeJob> resultat = null;
            SqlCeConnection myConnection = null;
            int t = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // je récupère les retours d'encodage
                    string Query = "SELECT * FROM jobs;";
                    SqlCeCommand myCommand = new SqlCeCommand(Query);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader1 = myCommand.ExecuteReader();
                    while (myReader1.Read())
                    {
                        if (resultat == null)
                        {
                            resultat = new List<encodeJob>();
                        }
                        encodeJob myNew = new encodeJob();
                        if (!myReader1.IsDBNull(0)) myNew._compteur = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) myNew._typeJob = myReader1.GetInt32(1);
                        if (!myReader1.IsDBNull(2)) myNew._doneJob = myReader1.GetInt32(2);
                        if (!myReader1.IsDBNull(3)) myNew._errorJob = myReader1.GetString(3);
                        if (!myReader1.IsDBNull(4)) myNew._numID = myReader1.GetInt32(4);
                        if (!myReader1.IsDBNull(5)) myNew._user = myReader1.GetString(5);
                        if (!myReader1.IsDBNull(6)) myNew.creationDate = myReader1.GetDateTime(6);
                        if (!myReader1.IsDBNull(7)) myNew.effectiveDate = myReader1.GetDateTime(7);
                        if (!myReader1.IsDBNull(8)) myNew.s1 = myReader1.GetString(8);
                        if (!myReader1.IsDBNull(9)) myNew.s2 = myReader1.GetString(9);
                        if (!myReader1.IsDBNull(10)) myNew.s3 = myReader1.GetString(10);
                        if (!myReader1.IsDBNull(11)) myNew.s4 = myReader1.GetString(11);
                        if (!myReader1.IsDBNull(12)) myNew.s5 = myReader1.GetString(12);
                        if (!myReader1.IsDBNull(13)) myNew.s6 = myReader1.GetString(13);
                        if (!myReader1.IsDBNull(14)) myNew.s7 = myReader1.GetString(14);
                        if (!myReader1.IsDBNull(15)) myNew.s8 = myReader1.GetString(15);
                        if (!myReader1.IsDBNull(16)) myNew.v1 = myReader1.GetInt32(16);
                        if (!myReader1.IsDBNull(17)) myNew.v2 = myReader1.GetInt32(17);
                        if (!myReader1.IsDBNull(18)) myNew.v3 = myReader1.GetInt32(18);
                        if (!myReader1.IsDBNull(19)) myNew.v4 = myReader1.GetInt32(19);
                        if (!myReader1.IsDBNull(20)) myNew.v5 = myReader1.GetInt32(20);
                        if (!myReader1.IsDBNull(21)) myNew.v6 = myReader1.GetInt32(21);
                        if (!myReader1.IsDBNull(22)) myNew.v7 = myReader1.GetInt32(22);
                        if (!myReader1.IsDBNull(23)) myNew.v8 = myReader1.GetInt32(23);
                        resultat.Add(myNew);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                TVT.AjouteDebug("chercheEncodeJobsCE error: " + err.Message);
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
                TVT.AjouteDebug("chercheEncodeJobs: duration of SQL: " + t1 + "ms");
            }
            return resultat;
        }

        /// <summary>
        /// Uses the same positional mapping over a SqlDataReader. GetInt32 and GetString throw
        /// unless the column has exactly that type, and such failures are logged through
        /// AjouteDebugSQL.
        /// </summary>
        public List<encodeJob> chercheEncodeJobsSQL()
        {
            List<encodeJob> resultat = null;
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // je récupère les retours d'encodage
                    string myQuery = "SELECT * FROM jobs;";
                    SqlCommand myCommand = new SqlCommand(myQuery);
                    myCommand.Connection = myConnection;
                    // A single read covers the whole table. A cast failure on any row stops the
                    // loop and returns the rows already added.
                    SqlDataReader myReader1 = myCommand.ExecuteReader();
                    while (myReader1.Read())
                    {
                        if (resultat == null)
                        {
                            resultat = new List<encodeJob>();
                        }
                        encodeJob myNew = new encodeJob();
                        if (!myReader1.IsDBNull(0)) myNew._compteur = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) myNew._typeJob = myReader1.GetInt32(1);
                        if (!myReader1.IsDBNull(2)) myNew._doneJob = myReader1.GetInt32(2);
                        if (!myReader1.IsDBNull(3)) myNew._errorJob = myReader1.GetString(3);
                        if (!myReader1.IsDBNull(4)) myNew._numID = myReader1.GetInt32(4);
                        if (!myReader1.IsDBNull(5)) myNew._user = myReader1.GetString(5);
                        if (!myReader1.IsDBNull(6)) myNew.creationDate = myReader1.GetDateTime(6);
                        if (!myReader1.IsDBNull(7)) myNew.effectiveDate = myReader1.GetDateTime(7);
                        if (!myReader1.IsDBNull(8)) myNew.s1 = myReader1.GetString(8);
                        if (!myReader1.IsDBNull(9)) myNew.s2 = myReader1.GetString(9);
                        if (!myReader1.IsDBNull(10)) myNew.s3 = myReader1.GetString(10);
                        if (!myReader1.IsDBNull(11)) myNew.s4 = myReader1.GetString(11);
                        if (!myReader1.IsDBNull(12)) myNew.s5 = myReader1.GetString(12);
                        if (!myReader1.IsDBNull(13)) myNew.s6 = myReader1.GetString(13);
                        if (!myReader1.IsDBNull(14)) myNew.s7 = myReader1.GetString(14);
                        if (!myReader1.IsDBNull(15)) myNew.s8 = myReader1.GetString(15);
                        if (!myReader1.IsDBNull(16)) myNew.v1 = myReader1.GetInt32(16);
                        if (!myReader1.IsDBNull(17)) myNew.v2 = myReader1.GetInt32(17);
                        if (!myReader1.IsDBNull(18)) myNew.v3 = myReader1.GetInt32(18);
                        if (!myReader1.IsDBNull(19)) myNew.v4 = myReader1.GetInt32(19);
                        if (!myReader1.IsDBNull(20)) myNew.v5 = myReader1.GetInt32(20);
                        if (!myReader1.IsDBNull(21)) myNew.v6 = myReader1.GetInt32(21);
                        if (!myReader1.IsDBNull(22)) myNew.v7 = myReader1.GetInt32(22);
                        if (!myReader1.IsDBNull(23)) myNew.v8 = myReader1.GetInt32(23);
                        resultat.Add(myNew);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                AjouteDebugSQL("chercheEncodeJobsSQL error: " + err.Message);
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
            return resultat;
        }
    }
}
