/*
 * Keeps a table-shaped document in memory: scalar display settings plus a list of columns, each
 * column holding one record per row, with fields[0] acting as the row key. saveMyXML and
 * saveMyXMLToString write it as indented XML with a settings block, a FIELDS block of column
 * definitions, an ITEMS block of rows and, when some rows carry alternate values, an MITEMS block;
 * loadMyXML and loadMyXMLFromString read the same layout back through loadField and loadMField.
 * Rows go out in stored order, or in the order construitTableau computes when column 4 is named
 * tvtorder. Saving also rebuilds weightList from the wg: token of each active row, using the
 * static shuffle and insertion helpers, and the argument helpers pack numbered values into
 * specialTypeParameter. Load and save report problems by appending to the shared error string
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
// ATTENTION [Obfuscation(Exclude = true)] sur la classe fait que l'obfuscation est désactivée pour myXML.cs dans ce fichier


namespace QuaviZo.sources
{
    /// <summary>
    /// Rows are stored column by column: each entry of fields carries one record per row, and every
    /// loop over rows indexes all columns with the same row number. Each column therefore needs at
    /// least as many records as fields[0] has, or the index-based loops below throw.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class myXML
    {
        /// <summary>
        /// The integer settings below are written to and read back from elements of the same name
        /// by saveMyXMLToString and loadMyXMLFromString; flag1 and flag2 use the element names
        /// Flag1 and Flag2. An unparsable number on load leaves the setting at 0.
        /// </summary>
        public int flag1;
        public int flag2;
        public int screenType;
        public int screenWidth;
        public int screenHeight;
        public int canvaType;
        public int themeId;
        public int specialType;
        public int modelId;
        public int soundLevel;
        /// <summary>
        /// id is not written by saveMyXMLToString, not read by loadMyXMLFromString and not copied
        /// by copie, so it exists only in memory.
        /// </summary>
        public int id;

        /// <summary>
        /// previewDesignID, previewThumbnailID, typeBDD, typeVue, index, rowHeight and maxWidth are
        /// the first settings written, right after the root element opens.
        /// </summary>
        public int previewDesignID;
        public int previewThumbnailID;
        public int typeBDD;
        public int typeVue;
        public int index;
        public int rowHeight;
        public int maxWidth;

        /// <summary>
        /// The string settings start as "" rather than null, which the comparisons with "" in the
        /// save, load and argument code rely on; var1 to var5 map to the elements Var1 to Var5.
        /// </summary>
        public string var1 = "";
        public string var2 = "";
        public string var3 = "";
        public string var4 = "";
        /// <summary>
        /// var5 is a counter: saveMyXMLToString adds one to it whenever var4 is non-empty, unless
        /// the caller passes doNotChangeVar5.
        /// </summary>
        public string var5 = "";
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string backgroundColor = "";
        /// <summary>
        /// weightList holds comma-separated 1-based row numbers rebuilt by refaitWeightList on
        /// every save; it stays empty when no active row has a weight above 1.
        /// </summary>
        public string weightList = "";
        /// <summary>
        /// tvtcond holds comma-separated prefixed tokens parsed by prendConditions;
        /// saveMyXMLToString empties it when its st value is above 360 and equal to et.
        /// </summary>
        public string tvtcond = "";
        public string theme = "";
        /// <summary>
        /// specialTypeParameter holds "num,value" entries separated by ';'; metArgument reads it
        /// into the XmlIgnore values below and faitArgument rebuilds it from them.
        /// </summary>
        public string specialTypeParameter = "";
        public string modelSource = "";
        public string synchroParams = "";

        /// <summary>
        /// fields holds the column definitions in the order they appear in FIELDS; fields[0] is the
        /// row key for construitTableau and loadMRecord, and its record count is the row count used
        /// by every row loop.
        /// </summary>
        public List<myField> fields = new List<myField>();
        /// <summary>
        /// error collects messages from the load and save methods, each normally ending in CRLF;
        /// saveMyXML and refaitWeightList set it back to "" before they work.
        /// </summary>
        public string error = "";

        public string previewDesign = "";
        public string previewThumbnail = "";
        public string title = "";

        /// <summary>
        /// XmlIgnore keeps these members out of XmlSerializer output; the hand-written XML below
        /// does not write them either, so they live only in memory or, for the argument values,
        /// inside specialTypeParameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool updatedOrders=false;
        /// <summary>
        /// publishedDate, startDate, endDate, playListIds, OPType and Hairdressers map to keys 30,
        /// 31, 32, 33, 36 and 37 of specialTypeParameter through metArgument and faitArgument.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string publishedDate = "";
        [System.Xml.Serialization.XmlIgnore]
        public string startDate = "";
        [System.Xml.Serialization.XmlIgnore]
        public string endDate = "";
        [System.Xml.Serialization.XmlIgnore]
        public string playListIds = "";
        [System.Xml.Serialization.XmlIgnore]
        public string OPType = "";
        [System.Xml.Serialization.XmlIgnore]
        public string Hairdressers = "";

        /// <summary>
        /// A public parameterless constructor is what XmlSerializer needs to build instances, and
        /// the load methods create results with it too.
        /// </summary>
        public myXML()
        {
        }

        /// <summary>
        /// Builds a new instance setting by setting; id, error, updatedOrders and the XmlIgnore
        /// values keep their defaults in the copy, and each column is copied through its own copie
        /// and appended in the same order, so column indices such as 0 for the key and 4 for the
        /// order still hold.
        /// </summary>
        public myXML copie()
        {
            myXML r2 = new myXML();
            r2.previewDesignID = previewDesignID;
            r2.previewDesign = previewDesign;
            r2.previewThumbnailID = previewThumbnailID;
            r2.previewThumbnail = previewThumbnail;
            r2.typeBDD = typeBDD;
            r2.typeVue = typeVue;
            r2.title = title;
            r2.rowHeight = rowHeight;
            r2.maxWidth = maxWidth;
            r2.index = index;
            r2.var1 = var1;
            r2.flag1 = flag1;
            r2.flag2 = flag2;
            r2.var2 = var2;
            r2.var3 = var3;
            r2.var4 = var4;
            r2.var5 = var5;
            r2.param1 = param1;
            r2.param2 = param2;
            r2.param3 = param3;
            r2.screenType = screenType;
            r2.screenWidth = screenWidth;
            r2.screenHeight = screenHeight;
            r2.canvaType = canvaType;
            r2.backgroundColor = backgroundColor;
            r2.weightList = weightList;
            r2.tvtcond = tvtcond;
            r2.theme = theme;
            r2.themeId = themeId;
            r2.specialTypeParameter = specialTypeParameter;
            r2.specialType = specialType;
            r2.modelSource = modelSource;
            r2.modelId = modelId;
            r2.soundLevel = soundLevel;
            r2.synchroParams = synchroParams;
            // With no columns the copy keeps its own empty list; the loop would do nothing anyway.
            if (fields.Count > 0)
            {
                for (int a = 0; a < fields.Count; a++)
                {
                    myField tmpFie = fields[a].copie();
                    r2.fields.Add(tmpFie);
                }
            }
            return r2;
        }

        // si checkOrders true, alors si des orders sont à 0 ou si il y a des doublons, alors on recrée l'index orders
        public List<myRecordO> construitTableau(int orderf, bool checkOrders = false)
        {
            List<myRecordO> records = new List<myRecordO>();
            // A single row needs no sorting: its order value is set to "1" in the stored column
            // itself and null is returned, which makes the saver fall back to stored row order.
            // With zero rows the loop below adds nothing and an empty list is returned.
            if (fields[0].records.Count == 1)
            {
                fields[orderf - 1].records[0].val = "1";
                return null;
            }
            for (int b = 0; b < fields[0].records.Count; b++)
            {
                int ids = 0;
                // Empty or non-numeric keys and orders become 0 instead of aborting the save.
                try { ids = int.Parse(fields[0].records[b].val); } catch { }
                int orders = 0;
                try { orders = int.Parse(fields[orderf - 1].records[b].val); } catch { }
                myRecordO ttt = new myRecordO();
                ttt.id = ids;
                ttt.order = orders;
                // place keeps the original row index so the sorted list can still point back into
                // every column.
                ttt.place = b;
                records.Add(ttt);
            }
            // The sequence comes from the comparison myRecordO defines; nothing in this method
            // compares entries itself.
            records.Sort();
            if (records.Count > 0)
            {
                // previousOrder starts at 0, so a first entry with order 0 counts as a clash just
                // like two neighbouring entries with the same order. Example: if the sorted
                // entries carry orders 2, 2, 5, the second matches the first, updateOrder becomes
                // true and the three entries are renumbered 1, 2, 3.
                if (checkOrders)           // check si pas besoin de renuméroter la liste suite à des doublons ou à un index=0
                {
                    bool updateOrder = false;
                    int previousOrder = 0;
                    int order = 0;
                    for (int a = 0; a < records.Count; a++)
                    {
                        order = records[a].order;
                        if(order == previousOrder)
                        {
                            updateOrder = true;
                        }
                        previousOrder = order;
                    }
                    if(updateOrder)
                    {
                        // Renumbering changes only the order members of this list, not the stored
                        // order column; updatedOrders tells callers that a renumber happened, and
                        // this method only ever sets it to true.
                        updatedOrders = true;
                        for (int a = 0; a < records.Count; a++)
                        {
                            records[a].order = a + 1;
                        }
                    }
                }
            }

            return records;
        }

        /// <summary>
        /// One generator shared by all static list helpers, so successive calls continue the same
        /// random sequence instead of each seeding a new one.
        /// </summary>
        static System.Random rnd = new System.Random();
        /// <summary>
        /// Shuffles the list in place with the Fisher-Yates method: each position i swaps with a
        /// random index from i to the end, so every ordering is equally likely. A null list or one
        /// with fewer than three entries is returned unchanged.
        /// </summary>
        public static void shufflePdfs(List<int> myPDFs)
        {
            if (myPDFs == null || myPDFs.Count < 3)
            {
                return;
            }
            int n = myPDFs.Count;
            for (int i = 0; i < n; ++i)
            {
                // Next(0, n - i) yields 0 to n - i - 1, so r ranges over i to n - 1; with n 4 and
                // i 1, r is 1, 2 or 3, and position i may keep its own value.
                int r = i + rnd.Next(0, n - i);
                int tmp = myPDFs[r];
                myPDFs[r] = myPDFs[i];
                myPDFs[i] = tmp;
            }
        }

        // renvoi true if result is ok (= insertion safe)
        // place ou on veut inserer
        public static bool chercheSiBienInsere(List<int> myPDFs, int myPDF2, int place)
        {
            // decalage is the width of the window checked on each side.
            int decalage = 3;
            int count = myPDFs.Count;
            // attention on recherche avant place
            if (place > 0)
            {
                place--;
                // a counts steps and b walks backwards, stopping at index 0 or after three
                // entries, whichever comes first.
                for (int a = 0, b = place; b >= 0 && a < decalage; a++, b--)
                {
                    if (myPDFs[b] == myPDF2) { return false; }
                }
            }
            // attention on recherche après place
            place++;
            // A place equal to count means appending after the last entry; nothing follows it, so
            // the forward scan is skipped.
            if (place < count)
            {
                for (int a = 0, b = place; b < count && a < decalage; a++, b++)
                {
                    if (myPDFs[b] == myPDF2) { return false; }
                }
            }
            return true;
        }
        /// <summary>
        /// Inserts myPDF2 once at a random position from 0 to count inclusive, trying up to ten
        /// positions and taking the first that passes chercheSiBienInsere. The tenth try is
        /// accepted without any check, so the value is always inserted exactly once, even into a
        /// list where every position has an equal neighbour.
        /// </summary>
        public static void inserePdfInList1(List<int> myPDFs, int myPDF2)
        {
            int essais = 10;
            for (int a = 0; a < essais; a++)
            {
                // count is read on each try, but the list only changes when a try succeeds, after
                // which the loop breaks.
                int count = myPDFs.Count;
                // Next excludes its upper bound, so count + 1 makes position count, the end of the
                // list, one of the choices.
                int place = rnd.Next(0, count + 1);
                bool ok = false;
                // on laisse 10 essais pour trouver une place convenable
                if (a == essais - 1)
                {
                    // The forced last try guarantees insertion when no position is free of close
                    // duplicates, for example when the list holds only copies of the same value.
                    ok = true;
                }
                else
                {
                    if (chercheSiBienInsere(myPDFs, myPDF2, place))
                    {
                        ok = true;
                    }
                }
                if (ok)
                {
                    // Position count means after the last entry and is handled with Add; any other
                    // position shifts later entries up by one.
                    if (place == count)
                    {
                        myPDFs.Add(myPDF2);
                    }
                    else
                    {
                        myPDFs.Insert(place, myPDF2);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Inserts each entry of myPDFs2 into myPDFs one after another, so each later insertion
        /// sees earlier ones and avoids them where it can. Nothing happens when either list is null
        /// or empty.
        /// </summary>
        public static void inserePdfInList(List<int> myPDFs, List<int> myPDFs2)
        {
            if (myPDFs == null || myPDFs.Count == 0 || myPDFs2 == null || myPDFs2.Count == 0)
            {
                return;
            }
            for (int a = 0; a < myPDFs2.Count; a++)
            {
                inserePdfInList1(myPDFs, myPDFs2[a]);
            }
        }
        // attention on perd les pdfs dont la cond est invalide (on ne conserve que les actifs)
        public void refaitWeightList()
        {
            try
            {
                // saveMyXMLToString calls this while writing, so clearing error here wipes any
                // message the instance already held.
                error = "";
                // Fewer than six columns means there is no condition column at index 5; returning
                // here keeps the previous weightList.
                if (fields.Count < 6) return;
                if (fields[1].name != "tvtdb" || fields[2].name != "tvtid" || fields[5].name != "tvtcond") return;
                // weightList is cleared only after the column checks pass, so a document whose
                // active rows have no extra weight ends with an empty list rather than an old one.
                weightList = "";
                int count, intW;
                string sweight;
                List<int> myPDFs = new List<int>();
                List<int> myPDFs2 = new List<int>();
                for (int a = 0; a < fields[0].records.Count; a++)
                {
                    // The active flag must be exactly the string "true"; any other value,
                    // including "True" or "", leaves the row out of the sequence.
                    if (fields[8].records[a].val == "true")                   // si record actif
                    {
                        // The weight is the text after "wg:" up to the next comma in the row's
                        // condition string. Example: "st:480,wg:3,jj:62" gives "3", so two extra
                        // entries are queued for that row.
                        int places = fields[5].records[a].val.IndexOf("wg:");
                        if (places != -1)
                        {
                            // recupere weight
                            sweight = fields[5].records[a].val.Substring(places + 3);
                            // Without a later comma the weight runs to the end of the string, as
                            // when wg: is the last token.
                            places = sweight.IndexOf(",");
                            if (places != -1)
                            {
                                sweight = sweight.Substring(0, places);
                            }
                            intW = 0;
                            try
                            {
                                // A non-numeric weight stays 0 and adds no extras; weights 0 and 1
                                // add none either, and only values from 2 upward do.
                                intW = int.Parse(sweight);
                            }
                            catch { }
                            if (intW > 1)
                            {
                                // crée les autres weights
                                for (count = 1; count < intW; count++)
                                {
                                    // a + 1 makes row numbers 1-based, so the first row is 1.
                                    myPDFs2.Add(a + 1);
                                }
                            }
                        }
                        // Every active row is added once whatever its weight, so the base list
                        // keeps stored row order before the extras are scattered into it.
                        myPDFs.Add(a + 1);         // ajoute le pdf
                    }
                }
                // maj weightList
                if (myPDFs2.Count > 0)
                {
                    // Shuffling first mixes extras from different rows before they are placed;
                    // lists of fewer than three entries are left as built.
                    shufflePdfs(myPDFs2);
                    inserePdfInList(myPDFs, myPDFs2);
                    // string.Join turns the list [1, 2, 3, 2] into "1,2,3,2".
                    weightList = string.Join(",", myPDFs.ToArray());
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a row index beyond the end of a column, are recorded in
                // error and leave weightList as cleared above.
                error += "refaitWeightList catch error: " + ex.Message.ToString() + "\r\n";
            }
        }


        /// <summary>
        /// Tests bit numByte of val: 1 &lt;&lt; numByte builds a mask with only that bit set.
        /// Example: val 5, binary 101, with numByte 2 gives mask 4 and returns true; with numByte 1
        /// gives mask 2 and returns false.
        /// </summary>
        public bool getBitFromValue(int val, int numByte)
        {
            int toTest = 1 << numByte;                          // renvoi un nombre avec 1 bit qui est à 1 puis to le reste à 0, donc 1, 2, 4, 8, ...            
            if ((val & toTest) != 0) return true;
            return false;
        }
        /// <summary>
        /// Parses a comma-separated list of prefixed tokens into a new timeConditions. Each token
        /// fills at most one member; an unparsable number or date leaves that member at the value
        /// timeConditions gave it. Tokens that match no prefix are kept, joined by commas, in
        /// customDates, and an empty cond returns the object untouched.
        /// </summary>
        public timeConditions prendConditions(string cond)
        {
            timeConditions r = new timeConditions();
            try
            {
                if (cond != "")
                {
                    string tmpCond, tmpComm;
                    {
                        // Splitting on ',' means no token value can itself contain a comma.
                        string[] tmpl = cond.Split(',');
                        if (tmpl != null && tmpl.Count() > 0)
                        {
                            for (int a = 0; a < tmpl.Count(); a++)
                            {
                                // next is reset for each token and set by the first branch that
                                // matches, so later branches skip the token; the customDates
                                // fallback at the end runs only while it is still false.
                                bool next = false;
                                tmpComm = tmpl[a];
                                if (!next && tmpComm.StartsWith("st:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    // st and et are plain integers; saveMyXMLToString compares st
                                    // with 360 and with et.
                                    try { r.st = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("et:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    try { r.et = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("sd:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    // Dates are read as day/month/four-digit year with one or two
                                    // digits for day and month, using French culture; a failed
                                    // parse leaves sd unchanged.
                                    System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                                    try
                                    {
                                        r.sd = DateTime.ParseExact(tmpCond, "d/M/yyyy", provider);
                                    }
                                    catch
                                    {
                                    }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("ed:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                                    try
                                    {
                                        r.ed = DateTime.ParseExact(tmpCond, "d/M/yyyy", provider);
                                    }
                                    catch
                                    {
                                    }
                                    next = true;
                                }
                                // The token was already split at commas, so the whole remainder
                                // after "wg:" is the weight here, unlike refaitWeightList, which
                                // cuts at the next comma itself.
                                if (!next && tmpComm.StartsWith("wg:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    try { r.wg = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("jj:"))
                                {
                                    tmpCond = tmpComm.Substring(3);
                                    try { r.jj = int.Parse(tmpCond); } catch { }
                                    // jj is a weekday bit mask: bit n sets days[n] for n from 0 to
                                    // 6. Example: jj:65 has bits 0 and 6 set, so only days[0] and
                                    // days[6] become true. A failed parse leaves jj at its prior
                                    // value and the days are derived from that.
                                    bool tr = getBitFromValue(r.jj, 1);
                                    r.days[1] = tr;
                                    tr = getBitFromValue(r.jj, 2);
                                    r.days[2] = tr;
                                    tr = getBitFromValue(r.jj, 3);
                                    r.days[3] = tr;
                                    tr = getBitFromValue(r.jj, 4);
                                    r.days[4] = tr;
                                    tr = getBitFromValue(r.jj, 5);
                                    r.days[5] = tr;
                                    tr = getBitFromValue(r.jj, 6);
                                    r.days[6] = tr;
                                    tr = getBitFromValue(r.jj, 0);
                                    r.days[0] = tr;
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("dur:"))
                                {
                                    // The dur: prefix has four characters, so its value starts at
                                    // index 4; the setMD:, setED:, setIN: and stats: prefixes have
                                    // six characters, and hidden: has seven.
                                    tmpCond = tmpComm.Substring(4);
                                    try { r.dur = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("setMD:"))
                                {
                                    tmpCond = tmpComm.Substring(6);
                                    try { r.setMD = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("setED:"))
                                {
                                    tmpCond = tmpComm.Substring(6);
                                    try { r.setED = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("setIN:"))
                                {
                                    tmpCond = tmpComm.Substring(6);
                                    try { r.setIN = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("stats:"))
                                {
                                    tmpCond = tmpComm.Substring(6);
                                    try { r.stats = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                if (!next && tmpComm.StartsWith("hidden:"))
                                {
                                    tmpCond = tmpComm.Substring(7);
                                    try { r.hidden = int.Parse(tmpCond); } catch { }
                                    next = true;
                                }
                                // Empty tokens, such as those left by a trailing comma, are
                                // dropped. Example: "st:480,x1,x2" leaves customDates "x1,x2".
                                if (!next && tmpComm != "")
                                {
                                    if (r.customDates != "") r.customDates = r.customDates + ",";
                                    r.customDates = r.customDates + tmpComm;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // An unexpected exception still returns the partly filled object rather than null.
            return r;
        }
        /// <summary>
        /// Serializes the instance into indented XML and returns the text, or "" after appending
        /// the exception message to error. Before writing it may clear tvtcond, bump var5 and
        /// compute a row order, and while writing it recomputes weightList; these changes stay on
        /// the instance even when writing later fails. mustBeCarefull widens the rule for writing
        /// an id attribute, and checkOrders and doNotChangeVar5 are passed through to
        /// construitTableau and the var5 step.
        /// </summary>
        public string saveMyXMLToString(bool forPreview, bool mustBeCarefull, bool checkOrders = false, bool doNotChangeVar5 = false)
        {
            try
            {
                int count;
                int places;
                if (tvtcond != "")
                {
                    // comme j'ai corrigé un bug d'enregistrment de tvtcond qui était vide il faut passer pour nettoyer la base
                    timeConditions cond;
                    cond = prendConditions(tvtcond);
                    // A start time above 360 that equals the end time marks a condition string to
                    // discard; it is emptied before being written. Example: "st:480,et:480" clears
                    // tvtcond, while "st:480,et:600" keeps it.
                    if (cond.st > 360 && cond.st == cond.et)
                    {
                        tvtcond = "";
                    }
                }
                try
                {
                    // var5 works as a version counter: "7" becomes "8", and an empty or
                    // non-numeric value becomes "1". It only moves when var4 is set and the caller
                    // did not pass doNotChangeVar5.
                    if (var4 != "" && !doNotChangeVar5)
                    {
                        int model;
                        // augment model number indicating model changed
                        model = 0;
                        if (var5 != "")
                        {
                            try { model = int.Parse(var5); } catch { model = 0; }
                        }
                        model++;
                        var5 = model.ToString();
                    }
                }
                catch { }
                List<myRecordO> idTri;
                idTri = null;
                // Ordering applies only when column 4 is named tvtorder; otherwise idTri stays
                // null and rows are written in stored order. construitTableau is given 5 because
                // it counts columns from 1.
                if (fields.Count > 4)
                {
                    if (fields[4].name == "tvtorder")
                    {
                        idTri = construitTableau(5, checkOrders);
                    }
                }
                // The StringWriter collects the text; the XmlWriter is flushed and closed before
                // ToString so every end tag has reached it.
                using (var sw = new System.IO.StringWriter())
                {
                    // Indentation adds whitespace between elements; XmlDocument drops that
                    // whitespace on load by default, so it does not show up as extra child nodes.
                    var writerSetting = new System.Xml.XmlWriterSettings();
                    writerSetting.Indent = true;
                    var writer = System.Xml.XmlWriter.Create(sw, writerSetting);
                    // The XML declaration written here is the first node loadMyXMLFromString
                    // insists on.
                    writer.WriteStartDocument();

                    // The root element name is the one loadMyXMLFromString checks for in the
                    // second top-level node. Settings follow as simple elements in a fixed order,
                    // but the loader matches them by name, so their order does not matter to it.
                    writer.WriteStartElement("TVTDatabase");
                    writer.WriteElementString("previewDesignID", previewDesignID.ToString());
                    writer.WriteElementString("previewDesign", previewDesign.ToString());
                    writer.WriteElementString("previewThumbnailID", previewThumbnailID.ToString());
                    writer.WriteElementString("previewThumbnail", previewThumbnail.ToString());
                    writer.WriteElementString("typeBDD", typeBDD.ToString());
                    writer.WriteElementString("typeVue", typeVue.ToString());
                    writer.WriteElementString("title", title);
                    writer.WriteElementString("rowHeight", rowHeight.ToString());
                    writer.WriteElementString("maxWidth", maxWidth.ToString());
                    writer.WriteElementString("index", index.ToString());

                    writer.WriteElementString("Var1", var1);
                    writer.WriteElementString("Var2", var2);
                    writer.WriteElementString("Var3", var3);
                    writer.WriteElementString("Var4", var4);
                    writer.WriteElementString("Var5", var5);
                    writer.WriteElementString("Flag1", flag1.ToString());
                    writer.WriteElementString("Param1", param1);
                    writer.WriteElementString("Param2", param2);
                    writer.WriteElementString("Flag2", flag2.ToString());
                    writer.WriteElementString("Param3", param3);
                    writer.WriteElementString("screenType", screenType.ToString());
                    writer.WriteElementString("screenWidth", screenWidth.ToString());
                    writer.WriteElementString("screenHeight", screenHeight.ToString());
                    writer.WriteElementString("canvaType", canvaType.ToString());
                    writer.WriteElementString("backgroundColor", backgroundColor);
                    // weightList is recomputed just before it is written, from the active flags
                    // and conditions of the current rows; this call also resets error.
                    refaitWeightList();
                    writer.WriteElementString("weightList", weightList);
                    writer.WriteElementString("tvtcond", tvtcond);
                    writer.WriteElementString("theme", theme);
                    writer.WriteElementString("themeId", themeId.ToString());
                    writer.WriteElementString("specialType", specialType.ToString());
                    writer.WriteElementString("specialTypeParameter", specialTypeParameter);
                    writer.WriteElementString("modelSource", modelSource);
                    writer.WriteElementString("modelId", modelId.ToString());
                    writer.WriteElementString("soundLevel", soundLevel.ToString());
                    writer.WriteElementString("synchroParams", synchroParams);

                    // FIELDS describes each column as an element named after it, with attributes
                    // only when they differ from their defaults, the column type as text, and an
                    // optional sfields child listing sub-columns by name and type. Column names
                    // become element names, so a name that is not a valid XML name makes the
                    // writer throw and the method return "".
                    writer.WriteStartElement("FIELDS");
                    if (fields.Count > 0)
                    {
                        for (count = 0; count < fields.Count; count++)
                        {
                            writer.WriteStartElement(fields[count].name);
                            if (fields[count].notVisibleTVT)
                            {
                                writer.WriteAttributeString("notVisibleTVT", "true");
                            }
                            if (fields[count].notVisibleWEB)
                            {
                                writer.WriteAttributeString("notVisibleWEB", "true");
                            }
                            if (fields[count].hideColumnWEB)
                            {
                                writer.WriteAttributeString("hideColumnWEB", "true");
                            }
                            if (fields[count].notEditWEB)
                            {
                                writer.WriteAttributeString("notEditWEB", "true");
                            }
                            if (fields[count].heritage)
                            {
                                writer.WriteAttributeString("heritage", "true");
                            }
                            if (fields[count].columnTitle != "")
                            {
                                writer.WriteAttributeString("columnTitle", fields[count].columnTitle);
                            }
                            if (fields[count].columnWidth != 0)
                            {
                                writer.WriteAttributeString("columnWidth", fields[count].columnWidth.ToString());
                            }
                            if (fields[count].columnMinWidth != 0)
                            {
                                writer.WriteAttributeString("columnMinWidth", fields[count].columnMinWidth.ToString());
                            }
                            if (fields[count].defaultValue != "")
                            {
                                writer.WriteAttributeString("defaultValue", fields[count].defaultValue);
                            }
                            if (fields[count].numList != 0)
                            {
                                writer.WriteAttributeString("numList", fields[count].numList.ToString());
                            }
                            if (fields[count].tableID != 0)
                            {
                                writer.WriteAttributeString("tableID", fields[count].tableID.ToString());
                            }
                            if (fields[count].tableName != "")
                            {
                                writer.WriteAttributeString("tableName", fields[count].tableName);
                            }
                            if (fields[count].tableField != "")
                            {
                                writer.WriteAttributeString("tableField", fields[count].tableField);
                            }
                            if (fields[count].obligatoire)
                            {
                                writer.WriteAttributeString("obligatoire", "true");
                            }
                            // The type text goes before sfields, so on load the column element's
                            // InnerText is the type followed by the sub-column types;
                            // loadMyXMLFromString trims that tail off again.
                            writer.WriteString(fields[count].type);
                            if (fields[count].fields.Count > 0)
                            {
                                writer.WriteStartElement("sfields");
                                for (int ff = 0; ff < fields[count].fields.Count; ff++)
                                {
                                    writer.WriteStartElement(fields[count].fields[ff].name);
                                    writer.WriteString(fields[count].fields[ff].type);
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    // mfields records whether any written row has an mfl value, which decides
                    // whether MITEMS is written at all.
                    bool mfields;
                    mfields = false;

                    // ITEMS holds one ITEM per row. With idTri the rows follow its sequence and
                    // place picks the row in every column; an empty idTri writes an empty ITEMS,
                    // and null falls back to stored order.
                    writer.WriteStartElement("ITEMS");
                    if (idTri != null)
                    {
                        if (fields.Count > 0)
                        {
                            if (fields[0].records.Count > 0)
                            {
                                for (int previousFieldDebugValue = 0; previousFieldDebugValue < idTri.Count; previousFieldDebugValue++)
                                {
                                    // renvoi la bonne ligne
                                    count = idTri[previousFieldDebugValue].place;

                                    writer.WriteStartElement("ITEM");
                                    for (places = 0; places < fields.Count; places++)
                                    {
                                        // A column with sub-columns writes one SITEM per sub-row,
                                        // each holding one element per sub-column in sub-column
                                        // order; a row with no sub-rows writes an empty column
                                        // element.
                                        if (fields[places].fields.Count > 0)
                                        {
                                            writer.WriteStartElement(fields[places].name);
                                            if (fields[places].fields.Count > 0)
                                            {
                                                if (fields[places].records[count].recordls.Count > 0)
                                                {
                                                    for (int rec = 0; rec < fields[places].records[count].recordls.Count; rec++)
                                                    {
                                                        writer.WriteStartElement("SITEM");
                                                        // rec2 indexes both the sub-column definitions and
                                                        // the records of the sub-row, so each sub-row needs
                                                        // a record for every sub-column.
                                                        for (int rec2 = 0; rec2 < fields[places].fields.Count; rec2++)
                                                        {
                                                            // An id attribute is written when the stored id is
                                                            // non-zero or, with mustBeCarefull set, when the
                                                            // value begins with one of the two media path
                                                            // prefixes tested below, even with id 0. Example: id
                                                            // 0, mustBeCarefull true and such a value produce an
                                                            // element carrying id="0"; with mustBeCarefull false
                                                            // the same value is written without an id.
                                                            bool mustSave = false;
                                                            if (fields[places].records[count].recordls[rec].records[rec2].id != 0)
                                                            {
                                                                mustSave = true;
                                                            }
                                                            else
                                                            {
                                                                if (mustBeCarefull)
                                                                {
                                                                    if (fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/medias/") ||
                                                                        fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/Medias/"))
                                                                    {
                                                                        mustSave = true;
                                                                    }
                                                                }
                                                            }
                                                            if (mustSave)
                                                            {
                                                                writer.WriteStartElement(fields[places].fields[rec2].name);
                                                                writer.WriteAttributeString("id", fields[places].records[count].recordls[rec].records[rec2].id.ToString());
                                                                writer.WriteString(fields[places].records[count].recordls[rec].records[rec2].val);
                                                                writer.WriteEndElement();
                                                            }
                                                            else
                                                            {
                                                                writer.WriteElementString(fields[places].fields[rec2].name, fields[places].records[count].recordls[rec].records[rec2].val);
                                                            }
                                                        }
                                                        writer.WriteEndElement();
                                                    }
                                                }
                                            }
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            // Plain columns use the same id rule as sub-columns: a
                                            // non-zero id, or a media path value when
                                            // mustBeCarefull is set.
                                            bool mustSave = false;
                                            if (fields[places].records[count].id != 0)
                                            {
                                                mustSave = true;
                                            }
                                            else
                                            {
                                                if (mustBeCarefull)
                                                {
                                                    if (fields[places].records[count].val.StartsWith("TVTCloud:/medias/") ||
                                                        fields[places].records[count].val.StartsWith("TVTCloud:/Medias/"))
                                                    {
                                                        mustSave = true;
                                                    }
                                                }
                                            }

                                            // mfl on any written row turns on the MITEMS section;
                                            // it does not change what ITEMS contains for that row.
                                            if (fields[places].records[count].mfl)
                                            {
                                                mfields = true;
                                            }

                                            if (mustSave)
                                            {
                                                writer.WriteStartElement(fields[places].name);
                                                writer.WriteAttributeString("id", fields[places].records[count].id.ToString());
                                                writer.WriteString(fields[places].records[count].val);
                                                writer.WriteEndElement();
                                            }
                                            else
                                            {
                                                string stemp = fields[places].records[count].val;
                                                // A column named validate, in any letter case, never
                                                // saves empty: "" becomes "false", matching what
                                                // loadField does on read.
                                                if (fields[places].name.ToLower() == "validate")
                                                {
                                                    if (stemp == "")
                                                    {
                                                        stemp = "false";
                                                    }
                                                }
                                                writer.WriteElementString(fields[places].name, stemp);
                                            }
                                        }
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without an order, rows go out in the index order of fields[0]; each ITEM
                        // uses the same layout as in the ordered branch above.
                        if (fields.Count > 0)
                        {
                            if (fields[0].records.Count > 0)
                            {
                                for (count = 0; count < fields[0].records.Count; count++)
                                {
                                    writer.WriteStartElement("ITEM");
                                    for (places = 0; places < fields.Count; places++)
                                    {
                                        if (fields[places].fields.Count > 0)
                                        {
                                            writer.WriteStartElement(fields[places].name);
                                            if (fields[places].fields.Count > 0)
                                            {
                                                if (fields[places].records[count].recordls.Count > 0)
                                                {
                                                    for (int rec = 0; rec < fields[places].records[count].recordls.Count; rec++)
                                                    {
                                                        writer.WriteStartElement("SITEM");
                                                        for (int rec2 = 0; rec2 < fields[places].fields.Count; rec2++)
                                                        {
                                                            bool mustSave = false;
                                                            if (fields[places].records[count].recordls[rec].records[rec2].id != 0)
                                                            {
                                                                mustSave = true;
                                                            }
                                                            else
                                                            {
                                                                if (mustBeCarefull)
                                                                {
                                                                    if (fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/medias/") ||
                                                                        fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/Medias/"))
                                                                    {
                                                                        mustSave = true;
                                                                    }
                                                                }
                                                            }
                                                            if (mustSave)
                                                            {
                                                                writer.WriteStartElement(fields[places].fields[rec2].name);
                                                                writer.WriteAttributeString("id", fields[places].records[count].recordls[rec].records[rec2].id.ToString());
                                                                writer.WriteString(fields[places].records[count].recordls[rec].records[rec2].val);
                                                                writer.WriteEndElement();
                                                            }
                                                            else
                                                            {
                                                                writer.WriteElementString(fields[places].fields[rec2].name, fields[places].records[count].recordls[rec].records[rec2].val);
                                                            }
                                                        }
                                                        writer.WriteEndElement();
                                                    }
                                                }
                                            }
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            bool mustSave = false;
                                            if (fields[places].records[count].id != 0)
                                            {
                                                mustSave = true;
                                            }
                                            else
                                            {
                                                if (mustBeCarefull)
                                                {
                                                    if (fields[places].records[count].val.StartsWith("TVTCloud:/medias/") ||
                                                        fields[places].records[count].val.StartsWith("TVTCloud:/Medias/"))
                                                    {
                                                        mustSave = true;
                                                    }
                                                }
                                            }

                                            if (fields[places].records[count].mfl)
                                            {
                                                mfields = true;
                                            }

                                            if (mustSave)
                                            {
                                                writer.WriteStartElement(fields[places].name);
                                                writer.WriteAttributeString("id", fields[places].records[count].id.ToString());
                                                writer.WriteString(fields[places].records[count].val);
                                                writer.WriteEndElement();
                                            }
                                            else
                                            {
                                                string stemp = fields[places].records[count].val;
                                                if (fields[places].name.ToLower() == "validate")
                                                {
                                                    if (stemp == "")
                                                    {
                                                        stemp = "false";
                                                    }
                                                }
                                                writer.WriteElementString(fields[places].name, stemp);
                                            }
                                        }
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                        }
                    }
                    // Closes ITEMS before the optional MITEMS block, which the loader processes
                    // only after the rows exist.
                    writer.WriteEndElement();


                    // MITEMS repeats the full row layout, but only for rows where at least one
                    // column has mfl set; in those rows mfl columns carry mval and mid instead of
                    // val and id, while other columns repeat their normal values.
                    if (mfields)
                    {
                        writer.WriteStartElement("MITEMS");
                        if (fields.Count > 0)
                        {
                            if (fields[0].records.Count > 0)
                            {
                                for (count = 0; count < fields[0].records.Count; count++)
                                {
                                    // Every column of the row is checked first so the MITEM
                                    // element is opened only for rows that have an alternate
                                    // value.
                                    bool mfieldOk = false;
                                    for (places = 0; places < fields.Count; places++)
                                    {
                                        if (fields[places].records[count].mfl)
                                        {
                                            mfieldOk = true;
                                        }
                                    }
                                    if (mfieldOk)
                                    {
                                        writer.WriteStartElement("MITEM");
                                        for (places = 0; places < fields.Count; places++)
                                        {
                                            if (fields[places].fields.Count > 0)
                                            {
                                                writer.WriteStartElement(fields[places].name);
                                                if (fields[places].fields.Count > 0)
                                                {
                                                    if (fields[places].records[count].recordls.Count > 0)
                                                    {
                                                        for (int rec = 0; rec < fields[places].records[count].recordls.Count; rec++)
                                                        {
                                                            writer.WriteStartElement("SITEM");
                                                            for (int rec2 = 0; rec2 < fields[places].fields.Count; rec2++)
                                                            {
                                                                bool mustSave = false;
                                                                if (fields[places].records[count].recordls[rec].records[rec2].id != 0)
                                                                {
                                                                    mustSave = true;
                                                                }
                                                                else
                                                                {
                                                                    if (mustBeCarefull)
                                                                    {
                                                                        if (fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/medias/") ||
                                                                            fields[places].records[count].recordls[rec].records[rec2].val.StartsWith("TVTCloud:/Medias/"))
                                                                        {
                                                                            mustSave = true;
                                                                        }
                                                                    }
                                                                }
                                                                if (mustSave)
                                                                {
                                                                    writer.WriteStartElement(fields[places].fields[rec2].name);
                                                                    writer.WriteAttributeString("id", fields[places].records[count].recordls[rec].records[rec2].id.ToString());
                                                                    writer.WriteString(fields[places].records[count].recordls[rec].records[rec2].val);
                                                                    writer.WriteEndElement();
                                                                }
                                                                else
                                                                {
                                                                    writer.WriteElementString(fields[places].fields[rec2].name, fields[places].records[count].recordls[rec].records[rec2].val);
                                                                }
                                                            }
                                                            writer.WriteEndElement();
                                                        }
                                                    }
                                                }
                                                writer.WriteEndElement();
                                            }
                                            else
                                            {
                                                // For mfl columns the id rule looks at mid and mval;
                                                // for the others it looks at id and val, exactly as
                                                // in ITEMS.
                                                bool mustSave = false;
                                                if (fields[places].records[count].mfl)
                                                {
                                                    if (fields[places].records[count].mid != 0)
                                                    {
                                                        mustSave = true;
                                                    }
                                                    else
                                                    {
                                                        if (mustBeCarefull)
                                                        {
                                                            if (fields[places].records[count].mval.StartsWith("TVTCloud:/medias/") ||
                                                                fields[places].records[count].mval.StartsWith("TVTCloud:/Medias/"))
                                                            {
                                                                mustSave = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (fields[places].records[count].id != 0)
                                                    {
                                                        mustSave = true;
                                                    }
                                                    else
                                                    {
                                                        if (mustBeCarefull)
                                                        {
                                                            if (fields[places].records[count].val.StartsWith("TVTCloud:/medias/") ||
                                                                fields[places].records[count].val.StartsWith("TVTCloud:/Medias/"))
                                                            {
                                                                mustSave = true;
                                                            }
                                                        }
                                                    }

                                                }
                                                if (mustSave)
                                                {
                                                    writer.WriteStartElement(fields[places].name);
                                                    if (fields[places].records[count].mfl)
                                                    {
                                                        writer.WriteAttributeString("id", fields[places].records[count].mid.ToString());
                                                        writer.WriteString(fields[places].records[count].mval);
                                                    }
                                                    else
                                                    {
                                                        writer.WriteAttributeString("id", fields[places].records[count].id.ToString());
                                                        writer.WriteString(fields[places].records[count].val);
                                                    }
                                                    writer.WriteEndElement();
                                                }
                                                else
                                                {
                                                    // Unlike ITEMS, an empty validate value is written
                                                    // as "" here, and sub-column rows are written from
                                                    // their normal records.
                                                    string stemp;
                                                    if (fields[places].records[count].mfl)
                                                    {
                                                        stemp = fields[places].records[count].mval;
                                                        writer.WriteElementString(fields[places].name, stemp);
                                                    }
                                                    else
                                                    {
                                                        stemp = fields[places].records[count].val;
                                                        writer.WriteElementString(fields[places].name, stemp);
                                                    }
                                                }
                                            }
                                        }
                                        writer.WriteEndElement();
                                    }
                                }
                            }
                        }

                        writer.WriteEndElement();
                    }

                    // Ending the document closes any element still open; Flush and Close then push
                    // the buffered text into sw before it is read.
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                    // Your XML
                    return sw.ToString();
                }
            }
            catch (Exception ex)
            {
                // On failure the partial text is discarded and "" is returned; changes already
                // made to tvtcond, var5 and weightList remain on the instance.
                error += ex.Message.ToString() + "\r\n";
            }
            return "";
        }
        /// <summary>
        /// Writes the serialized form to filename as UTF-8, replacing any existing file, with
        /// mustBeCarefull off so id attributes appear only for non-zero ids. checkOrders and
        /// doNotChangeVar5 are passed through to the serializer.
        /// </summary>
        public void saveMyXML(string filename, bool checkOrders = false, bool doNotChangeVar5 = false)
        {
            try
            {
                // error starts empty so that afterwards it only holds problems from this save.
                error = "";
                string movl = saveMyXMLToString(false, false, checkOrders, doNotChangeVar5);
                // Ten characters or fewer count as a failed serialization, which also covers the
                // "" returned on error; the file is then left untouched and error explains why.
                if (movl != "" && movl != null && movl.Length > 10)
                { 
                    // append false overwrites the file, and Encoding.UTF8 writes a byte order mark
                    // at its start.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8);
                    sw.Write(movl);
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }
                else
                {
                    error += "xml=null or empty";
                }
            }
            catch (Exception ex)
            {
                error += ex.Message.ToString() + "\r\n";
            }

        }
        /// <summary>
        /// Builds one sub-row from the children of an SITEM: it walks the sub-column definitions in
        /// order and, for each, adds a record for every child carrying that name. A missing child
        /// adds nothing and a repeated one adds several, so the record count follows the XML rather
        /// than the sub-column count. An id attribute parses to an int, left unchanged when
        /// unparsable, and thumb goes to vign.
        /// </summary>
        public myRecordL loadSRecord(myField f, System.Xml.XmlNodeList nodel)
        {
            myRecordL r = new myRecordL();
            for (int a = 0; a < f.fields.Count; a++)
            {
                for (int b = 0; b < nodel.Count; b++)
                {
                    if (nodel[b].Name == f.fields[a].name)
                    {
                        System.Xml.XmlNode nod1;
                        nod1 = nodel[b];
                        myRecord r1 = new myRecord();
                        r1.val = nodel[b].InnerText;
                        System.Xml.XmlAttributeCollection attrColl = nod1.Attributes;
                        foreach (System.Xml.XmlAttribute attr in attrColl)
                        {
                            if (attr.Name == "id")
                            {
                                try
                                {
                                    r1.id = int.Parse(attr.Value);
                                }
                                catch { }
                            }
                            if (attr.Name == "thumb")
                            {
                                try
                                {
                                    r1.vign = attr.Value;
                                }
                                catch { }
                            }
                        }
                        r.records.Add(r1);
                    }
                }
            }
            return r;
        }

        //converti le contenu NodeList en strings
        public void loadRecord(myXML res, System.Xml.XmlNodeList nodel)
        {
            for (int a = 0; a < res.fields.Count; a++)
            {
                loadField(res.fields[a], nodel);
            }
        }

        /// <summary>
        /// Appends one record to f from the first child named like the column: for a column with
        /// sub-columns, one sub-row per non-empty SITEM child; for a plain column, its text plus
        /// the id and thumb attributes. When no child matches, an empty record is appended instead,
        /// so a missing element never shifts later rows.
        /// </summary>
        public void loadField(myField f, System.Xml.XmlNodeList nodel)
        {
            int a, b;
            a = 0;
            b = 0;
            myRecord r1;

            if (f.fields.Count > 0)
            {
                for (a = 0; a < nodel.Count; a++)
                {
                    if (nodel[a].Name == f.name)
                    {
                        r1 = new myRecord();
                        r1.val = "";
                        System.Xml.XmlNode n1 = nodel[a];
                        if (n1.ChildNodes != null && n1.ChildNodes.Count > 0)
                        {
                            for (int c = 0; c < n1.ChildNodes.Count; c++)
                            {
                                System.Xml.XmlNode n2 = n1.ChildNodes[c];
                                // Children other than SITEM are skipped, and an SITEM with no
                                // children adds no sub-row.
                                if (n2.Name == "SITEM")
                                {
                                    if (n2.HasChildNodes && n2.ChildNodes.Count > 0)
                                    {
                                        r1.recordls.Add(loadSRecord(f, n2.ChildNodes));
                                    }
                                }
                            }
                        }
                        f.records.Add(r1);
                        // Returning after the first match means a second element with the same
                        // name in one ITEM is ignored.
                        return;
                    }
                }
            }
            else
            {
                for (a = 0; a < nodel.Count; a++)
                {
                    if (nodel[a].Name == f.name)
                    {
                        System.Xml.XmlNode nod1;
                        nod1 = nodel[a];

                        r1 = new myRecord();
                        r1.val = nodel[a].InnerText;
                        // Empty validate values load as "false", the same rule the saver applies.
                        if (f.name.ToLower() == "validate")
                        {
                            if (r1.val == "")
                            {
                                r1.val = "false";
                            }
                        }
                        System.Xml.XmlAttributeCollection attrColl = nod1.Attributes;
                        foreach (System.Xml.XmlAttribute attr in attrColl)
                        {
                            // id parses to an int and is left unchanged when unparsable; thumb is
                            // copied into vign.
                            if (attr.Name == "id")
                            {
                                try
                                {
                                    r1.id = int.Parse(attr.Value);
                                }
                                catch { }
                            }
                            if (attr.Name == "thumb")
                            {
                                try
                                {
                                    r1.vign = attr.Value;
                                }
                                catch { }
                            }
                        }
                        f.records.Add(r1);
                        return;
                    }
                }

            }
            // Reached only when no child matched the column name.
            r1 = new myRecord();
            r1.val = "";
            f.records.Add(r1);
        }

        /// <summary>
        /// Applies one MITEM to a row that already exists: the first child's text is the key,
        /// looked up by exact string match in fields[0], and the first row with that key receives
        /// the alternate values of every other column. An unknown key adds a message to res.error
        /// and changes nothing, so MITEMS has to be read after ITEMS.
        /// </summary>
        public void loadMRecord(myXML res, System.Xml.XmlNodeList nodel)
        {
            int num = -1;
            //cherche dans field[0] si l'nodel[0].InnerText=num
            if (res.fields.Count == 0 || nodel.Count == 0)
            {
                return;
            }
            myField fief;
            fief = res.fields[0];
            System.Xml.XmlNode nonod;
            nonod = nodel[0];
            string modif;
            // The key is the text of the first child, whatever its name; the saver writes columns
            // in order, so that child holds the fields[0] value.
            modif = nodel[0].InnerText;
            // Only the first row with a matching key is updated; later rows with the same key
            // receive nothing.
            for (int a = 0; a < res.fields[0].records.Count; a++)
            {
                if (res.fields[0].records[a].val == modif)
                {
                    num = a;
                    break;
                }
            }
            if (num == -1)
            {
                res.error += "loadMRecord: cannot find num\r\n";
                return;
            }
            // Starting at 1 skips the key column, whose alternate values are never loaded.
            for (int a = 1; a < res.fields.Count; a++)
            {
                loadMField(res.fields[a], num, nodel);
            }
        }
        /// <summary>
        /// Fills mfl, mval, mid and mvign on row num of a plain column from the first child named
        /// like it; columns with sub-columns are skipped, so their MITEMS sub-rows are not read
        /// back. num is a valid index for fields[0], and the column needs at least that many rows.
        /// </summary>
        public void loadMField(myField f, int num, System.Xml.XmlNodeList nodel)
        {
            if (f.fields.Count <= 0)
            {
                for (int a = 0; a < nodel.Count; a++)
                {
                    if (nodel[a].Name == f.name)
                    {
                        System.Xml.XmlNode nod1;
                        nod1 = nodel[a];
                        // mfl is set as soon as the element is present, even with empty text,
                        // which makes the next save write MITEMS again.
                        f.records[num].mfl = true;
                        f.records[num].mval = nodel[a].InnerText;
                        System.Xml.XmlAttributeCollection attrColl = nod1.Attributes;
                        foreach (System.Xml.XmlAttribute attr in attrColl)
                        {
                            if (attr.Name == "id")
                            {
                                try
                                {
                                    f.records[num].mid = int.Parse(attr.Value);
                                }
                                catch { }
                            }
                            if (attr.Name == "thumb")
                            {
                                try
                                {
                                    f.records[num].mvign = attr.Value;
                                }
                                catch { }
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Parses text in the layout saveMyXMLToString writes into a new instance and returns it;
        /// this instance only collects error messages. The result is null when the first node is
        /// not an XML declaration, the second top-level node has another name, no recognised child
        /// is present, or parsing throws. Children are handled in document order, so FIELDS has to
        /// precede ITEMS and ITEMS has to precede MITEMS for rows to load.
        /// </summary>
        public myXML loadMyXMLFromString(string strData)
        {
            myXML r = null;
            try
            {
                int count;
                int places;

                System.Xml.XmlDocument docXml = new System.Xml.XmlDocument();
                // A null XmlResolver stops the document from fetching external resources, such as
                // DTDs, referenced by the text.
                docXml.XmlResolver = null;
                // Malformed text makes LoadXml throw, which ends in the catch below and a null
                // result.
                docXml.LoadXml(strData);
                if (docXml.ChildNodes != null && docXml.ChildNodes.Count > 0)
                {
                    // The declaration must be the first node and the root the second; text without
                    // a declaration, or with a comment between them, yields null.
                    if (docXml.ChildNodes[0].NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                    {
                        if (docXml.ChildNodes[1].Name == "TVTDatabase")
                        {
                            System.Xml.XmlNode nodeRoot;
                            nodeRoot = docXml.ChildNodes[1];
                            if (nodeRoot.HasChildNodes && nodeRoot.ChildNodes.Count > 0)
                            {
                                // Each child is matched against every known name; unknown elements
                                // are skipped without error.
                                for (count = 0; count < nodeRoot.ChildNodes.Count; count++)
                                {
                                    System.Xml.XmlNode nodeChild2 = nodeRoot.ChildNodes[count];
                                    // Each known element creates the result when it is still null,
                                    // so the first recognised element decides that a non-null
                                    // instance comes back.
                                    if (nodeChild2.Name == "previewDesignID")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            // A non-numeric value leaves the setting at 0 but the
                                            // instance is still created, because creation comes
                                            // before the parse inside the same try.
                                            r.previewDesignID = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "previewDesign")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            // String settings take the element text as is, with ""
                                            // for an empty element.
                                            r.previewDesign = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "previewThumbnailID")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.previewThumbnailID = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "previewThumbnail")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.previewThumbnail = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "typeBDD")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.typeBDD = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "typeVue")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.typeVue = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "rowHeight")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.rowHeight = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "maxWidth")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.maxWidth = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "title")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.title = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "index")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.index = int.Parse(strData2);
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Var1")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.var1 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Var2")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.var2 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Var3")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.var3 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Var4")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.var4 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Var5")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.var5 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Flag1")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            // From Flag1 on, the assignment has its own inner try;
                                            // the result matches the single try above, as a bad
                                            // number leaves the setting at 0.
                                            try
                                            {
                                                r.flag1 = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Param1")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.param1 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Param2")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.param2 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Flag2")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.flag2 = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "Param3")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            r.param3 = strData2;
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "screenType")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.screenType = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "screenWidth")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.screenWidth = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "screenHeight")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.screenHeight = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "canvaType")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.canvaType = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "backgroundColor")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.backgroundColor = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    // weightList is read back as stored; it is recomputed only on
                                    // the next save.
                                    if (nodeChild2.Name == "weightList")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.weightList = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    // tvtcond is read unchanged; the rule that clears it for st
                                    // above 360 runs only on save.
                                    if (nodeChild2.Name == "tvtcond")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.tvtcond = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "theme")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.theme = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "themeId")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.themeId = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    // specialTypeParameter is loaded as text only; metArgument has
                                    // to be called to fill publishedDate and the other argument
                                    // values from it.
                                    if (nodeChild2.Name == "specialTypeParameter")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.specialTypeParameter = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "specialType")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.specialType = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "modelSource")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.modelSource = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "modelId")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.modelId = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "soundLevel")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.soundLevel = int.Parse(strData2);
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    if (nodeChild2.Name == "synchroParams")
                                    {
                                        string strData2 = nodeChild2.InnerText;
                                        try
                                        {
                                            if (r == null)
                                            {
                                                r = new myXML();
                                            }
                                            try
                                            {
                                                r.synchroParams = strData2;
                                            }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    // FIELDS rebuilds the column definitions in element order,
                                    // which fixes the index of each column for all later row
                                    // access, including the key at 0 and the order column at 4.
                                    if (nodeChild2.Name == "FIELDS")
                                    {
                                        if (nodeChild2.HasChildNodes && nodeChild2.ChildNodes.Count > 0)
                                        {
                                            for (places = 0; places < nodeChild2.ChildNodes.Count; places++)
                                            {
                                                System.Xml.XmlNode nodeChild3 = nodeChild2.ChildNodes[places];
                                                myField f = new myField();
                                                f.name = nodeChild3.Name;
                                                // InnerText includes the text of any sfields child,
                                                // so type is corrected below when sub-columns exist.
                                                f.type = nodeChild3.InnerText;
                                                int count2;
                                                // Boolean attributes count as true by their presence
                                                // alone, their value is not read; unparsable numbers
                                                // leave the numeric settings unchanged.
                                                if (nodeChild3.Attributes.Count > 0)
                                                {
                                                    for (count2 = 0; count2 < nodeChild3.Attributes.Count; count2++)
                                                    {
                                                        if (nodeChild3.Attributes[count2].Name == "notVisibleTVT")
                                                        {
                                                            f.notVisibleTVT = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "notVisibleWEB")
                                                        {
                                                            f.notVisibleWEB = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "notEditWEB")
                                                        {
                                                            f.notEditWEB = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "hideColumnWEB")
                                                        {
                                                            f.hideColumnWEB = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "heritage")
                                                        {
                                                            f.heritage = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "obligatoire")
                                                        {
                                                            f.obligatoire = true;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "columnTitle")
                                                        {
                                                            f.columnTitle = nodeChild3.Attributes[count2].Value;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "columnWidth")
                                                        {
                                                            try
                                                            {
                                                                f.columnWidth = int.Parse(nodeChild3.Attributes[count2].Value);
                                                            }
                                                            catch { }
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "columnMinWidth")
                                                        {
                                                            try
                                                            {
                                                                f.columnMinWidth = int.Parse(nodeChild3.Attributes[count2].Value);
                                                            }
                                                            catch { }
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "defaultValue")
                                                        {
                                                            f.defaultValue = nodeChild3.Attributes[count2].Value;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "numList")
                                                        {
                                                            try
                                                            {
                                                                f.numList = int.Parse(nodeChild3.Attributes[count2].Value);
                                                            }
                                                            catch { }
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "tableID")
                                                        {
                                                            try
                                                            {
                                                                f.tableID = int.Parse(nodeChild3.Attributes[count2].Value);
                                                            }
                                                            catch { }
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "tableName")
                                                        {
                                                            f.tableName = nodeChild3.Attributes[count2].Value;
                                                        }
                                                        if (nodeChild3.Attributes[count2].Name == "tableField")
                                                        {
                                                            f.tableField = nodeChild3.Attributes[count2].Value;
                                                        }
                                                    }
                                                }

                                                // The indexer returns the first child element named
                                                // sfields, or null when the column has no
                                                // sub-columns.
                                                System.Xml.XmlNode fie2 = nodeChild3["sfields"];

                                                if (fie2 != null)
                                                {
                                                    if (fie2.Name == "sfields")
                                                    {
                                                        // Example: type text "text" with sub-columns typed
                                                        // "int" and "img" gives InnerText "textintimg" and
                                                        // sfields text "intimg", so keeping the first 10
                                                        // minus 6 characters leaves "text".
                                                        f.type = f.type.Substring(0, f.type.Length - fie2.InnerText.Length);
                                                        for (count2 = 0; count2 < fie2.ChildNodes.Count; count2++)
                                                        {
                                                            System.Xml.XmlNode fie3 = fie2.ChildNodes[count2];
                                                            myField f2 = new myField();
                                                            f2.name = fie3.Name;
                                                            f2.type = fie3.InnerText;
                                                            // Sub-columns read only these four flag attributes;
                                                            // the saver writes just name and type for
                                                            // sub-columns, so the flags do not survive a save
                                                            // and reload.
                                                            if (fie3.Attributes.Count > 0)
                                                            {
                                                                for (int tfields = 0; tfields < fie3.Attributes.Count; tfields++)
                                                                {
                                                                    if (fie3.Attributes[tfields].Name == "notVisibleTVT")
                                                                    {
                                                                        f2.notVisibleTVT = true;
                                                                    }
                                                                    if (fie3.Attributes[tfields].Name == "notVisibleWEB")
                                                                    {
                                                                        f2.notVisibleWEB = true;
                                                                    }
                                                                    if (fie3.Attributes[tfields].Name == "heritage")
                                                                    {
                                                                        f2.heritage = true;
                                                                    }//heritage
                                                                    if (fie3.Attributes[tfields].Name == "obligatoire")
                                                                    {
                                                                        f2.obligatoire = true;
                                                                    }//obligatoire
                                                                }
                                                            }
                                                            f.fields.Add(f2);
                                                        }
                                                    }
                                                }
                                                // FIELDS creates the result when no setting element
                                                // did, so a document holding only FIELDS and ITEMS
                                                // still loads.
                                                if (r == null)
                                                {
                                                    r = new myXML();
                                                }
                                                r.fields.Add(f);
                                            }
                                        }
                                    }
                                    int itemc = 0;
                                    // ITEMS is ignored when nothing before it created the result;
                                    // each ITEM appends one record per column through loadRecord,
                                    // and an ITEM with no children appends nothing, so it does not
                                    // count as a row.
                                    if (r != null && nodeChild2.Name == "ITEMS")
                                    {
                                        if (nodeChild2.HasChildNodes && nodeChild2.ChildNodes.Count > 0)
                                        {
                                            itemc = nodeChild2.ChildNodes.Count;
                                            for (int item = 0; item < nodeChild2.ChildNodes.Count; item++)
                                            {

                                                System.Xml.XmlNode nodeChild3 = nodeChild2.ChildNodes[item];
                                                if (nodeChild3.Name == "ITEM")
                                                {
                                                    if (nodeChild3.HasChildNodes && nodeChild3.ChildNodes.Count > 0)
                                                    {
                                                        loadRecord(r, nodeChild3.ChildNodes);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // MITEMS only changes rows that already exist, looking each
                                    // one up by its key, so the rows from ITEMS must be loaded by
                                    // now.
                                    if (r != null && nodeChild2.Name == "MITEMS")
                                    {
                                        if (nodeChild2.HasChildNodes && nodeChild2.ChildNodes.Count > 0)
                                        {
                                            for (int item = 0; item < nodeChild2.ChildNodes.Count; item++)
                                            {
                                                System.Xml.XmlNode nodeChild3 = nodeChild2.ChildNodes[item];
                                                if (nodeChild3.Name == "MITEM")
                                                {
                                                    if (nodeChild3.HasChildNodes && nodeChild3.ChildNodes.Count > 0)
                                                    {
                                                        loadMRecord(r, nodeChild3.ChildNodes);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message goes to this instance, since the partial result is discarded and
                // null is returned.
                error += ex.Message.ToString() + "\r\n";
                r = null;
            }
            return r;
        }
        /// <summary>
        /// Reads the whole file as UTF-8 and parses it with loadMyXMLFromString; a missing or
        /// unreadable file adds the message to this instance's error and returns null.
        /// </summary>
        public myXML loadMyXML(string filename)
        {
            myXML r = null;
            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(filename, System.Text.Encoding.UTF8);
                string xa = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                r = loadMyXMLFromString(xa);
            }
            catch (Exception ex)
            {
                error += ex.Message.ToString() + "\r\n";
                r = null;
            }
            return r;
        }

        /// <summary>
        /// Sets the value for key num in a list of "num,value;" entries that each end in ';'. The
        /// first occurrence of "num," marks the entry, its text up to the following ';' is replaced
        /// with "num,val;", and everything after is kept. Example: source "30,a;31,b;", num 31, val
        /// "c" keeps "30,a;" and gives "30,a;31,c;". A missing key is appended, so "30,a;" with 32
        /// and "x" gives "30,a;32,x;".
        /// </summary>
        public string remplaceArgument(string source, int num, string val)
        {
            string res = source;
            try
            {
                int posi = source.IndexOf(num.ToString() + ",");
                if (posi != -1)
                {
                    // A match at position 0 leaves nothing before the entry, so the prefix kept is
                    // "".
                    if (posi != 0)
                    {
                        res = source.Substring(0, posi);
                    }
                    else
                    {
                        res = "";
                    }
                    source = source.Substring(posi);
                    // With no ';' after the entry, src stays empty and the old value is dropped
                    // together with anything after it.
                    posi = source.IndexOf(";");
                    string src = "";
                    if (posi != -1)
                    {
                        src = source.Substring(posi + 1);
                    }
                    string src2 = "";
                    if (res != "")
                    {
                        src2 = src2 + res;
                    }
                    src2 = src2 + num.ToString() + "," + val + ";";
                    if (src != "")
                    {
                        src2 = src2 + src;
                    }
                    res = src2;
                }
                else
                {
                    // Key not present: the new entry, with its own trailing ';', is added after
                    // the existing text.
                    res = source + num.ToString() + "," + val + ";";
                }
            }
            catch
            {
                // Any exception returns the input unchanged.
                res = source;
            }
            return res;
        }
        /// <summary>
        /// Copies arguments 30, 31, 32, 33, 36 and 37 from specialTypeParameter into publishedDate,
        /// startDate, endDate, playListIds, OPType and Hairdressers, with "" for any key that is
        /// missing; faitArgument performs the reverse.
        /// </summary>
        public void metArgument()
        {
            // These five are reset first, so an empty parameter leaves them empty instead of
            // holding values from an earlier call.
            publishedDate = "";
            startDate = "";
            endDate = "";
            playListIds = "";
            OPType = "";
            if (specialTypeParameter != null && specialTypeParameter != "")
            {
                publishedDate = getArgument(specialTypeParameter, 30);
                startDate = getArgument(specialTypeParameter, 31);
                endDate = getArgument(specialTypeParameter, 32);
                playListIds = getArgument(specialTypeParameter, 33);
                OPType = getArgument(specialTypeParameter, 36);
                Hairdressers = getArgument(specialTypeParameter, 37);
            }
        }
        /// <summary>
        /// Looks up key num in "num,value" entries separated by ';', scanning left to right and
        /// stopping early at the first key greater than num, so keys have to be stored in ascending
        /// order. Example: for "30,a;31,b;33,c" and num 31 the scan reads "30", moves past the
        /// first ';', reads "31" and returns "b"; for num 32 it reaches "33" and returns "". A key
        /// that is not a number makes int.Parse throw, which also ends in "".
        /// </summary>
        public string getArgument(string source, int num)
        {
            int i1 = -1;
            int i2 = -1;
            int num2 = -1;
            try
            {
                if (source == null || source == "")
                {
                    return "";
                }
                do
                {
                    // i1 holds the position of the previous ';', starting at -1, so the key runs
                    // from i1 + 1 up to the next ','.
                    i2 = source.IndexOf(',', i1 + 1);
                    if (i2 == -1)
                    {
                        return "";
                    }
                    string strnum = source.Substring(i1 + 1, i2 - i1 - 1);
                    num2 = int.Parse(strnum);
                    if (num2 > num)
                    {
                        return "";
                    }
                    if (num2 == num)
                    {
                        // The value runs to the next ';' or, for the last entry, to the end of the
                        // string, so lists with or without a trailing ';' both work.
                        i1 = source.IndexOf(';', i2 + 1);
                        if (i1 == -1)
                        {
                            return source.Substring(i2 + 1);
                        }
                        else
                        {
                            return source.Substring(i2 + 1, i1 - i2 - 1);
                        }
                    }



                    // With no further ';' the loop ends, meaning the key was not present.
                    i1 = source.IndexOf(';', i2 + 1);
                } while (i1 != -1);
                return "";
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Rebuilds specialTypeParameter from scratch, appending only non-empty values in ascending
        /// key order 30, 31, 32, 33, 36, 37, which is the order getArgument needs because it stops
        /// at a larger key. Any other keys stored in specialTypeParameter before are dropped.
        /// Example: publishedDate "a" and OPType "b" with all others empty give "30,a;36,b".
        /// </summary>
        public void faitArgument()
        {
            specialTypeParameter = "";
            if (publishedDate != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 30, publishedDate);
            }
            if (startDate != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 31, startDate);
            }
            if (endDate != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 32, endDate);
            }
            if (playListIds != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 33, playListIds);
            }
            if (OPType != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 36, OPType);
            }
            if (Hairdressers != "")
            {
                specialTypeParameter = addArgument(specialTypeParameter, 37, Hairdressers);
            }
        }

        /// <summary>
        /// Appends "num,arg" with ';' between entries and none at the end; a null source counts as
        /// empty and a null or empty arg returns source unchanged. Example: "" with 30 and "a"
        /// gives "30,a", then 36 and "b" gives "30,a;36,b".
        /// </summary>
        public string addArgument(string source, int num, string arg)
        {
            if (source == null) source = "";
            if (arg == null || arg == "") return source;
            if (source == "") return source + num.ToString() + "," + arg;
            return source + ";" + num.ToString() + "," + arg;
        }

        /// <summary>
        /// Parses source as an int and returns 0 for null, empty, non-numeric or out-of-range text,
        /// so a stored 0 cannot be told apart from a failure.
        /// </summary>
        public int convertInt(string source)
        {
            try
            {
                int r = int.Parse(source);
                return r;
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Parses the same day/month/four-digit year form prendConditions uses for sd and ed, with
        /// French culture; anything else, including null, gives null rather than an exception.
        /// </summary>
        public DateTime? convertDate(string source)
        {
            try
            {
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                DateTime dt = DateTime.ParseExact(source, "d/M/yyyy", provider);
                return dt;
            }
            catch
            {
            }
            return null;
        }



    }
}
