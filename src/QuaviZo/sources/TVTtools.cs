/*
 * Holds the data objects for dashboards, their items, playback computers and grouped report rows,
 * built for XML serialization: public fields are written, while [XmlIgnore] members are working
 * values rebuilt in memory. Several classes pack many small settings into one string field as
 * numbered entries "num,value" joined by '¤', for example "1,5¤2,abc". putArgument or metArgument
 * unpacks such a string into the ignored members, and faitArgument packs them back. Unpacking must
 * therefore run after the strings are loaded, and packing before the object is saved, or edits to
 * the ignored members are lost. The report classes collect rows into lists that merge or skip
 * duplicates as they are added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.Linq;
using System.IO;

namespace QuaviZo.sources
{
    /// <summary>
    /// One element placed on a dashboard. Its serialized strings Param1 and Param4 carry the
    /// settings that putArgument expands into the ignored fields below, using the getArgument and
    /// addArgument it inherits from basicParametersClass.
    /// </summary>
    [Obfuscation(Exclude = true)]	
    public class TVTDashboardItem  : basicParametersClass, IComparable
    {

        public int compteur = 0;
        public int dashboard = 0;
        public int type = 0;
         public int mid = 0;
        public int order = 0;
        
        /// <summary>
        /// Sort key used by CompareTo.
        /// </summary>
        public string name="";
         /// <summary>
         /// Packed list of up to ten numbered entries: image, title and user values. putArgument
         /// reads it and faitArgument rebuilds it.
         /// </summary>
         public string Param1="";
         public string Param2="";
         public string Param3="";
         /// <summary>
         /// Packed multi-wall layout. Entry 1 holds the count n, and entries 2 to n+1 each hold one
         /// wall as "name;dx;dy;tx;ty;dir;template".
         /// </summary>
         public string Param4="";
         public string Param5="";
         /// <summary>
         /// Walls decoded from Param4 by putArgument. It stays null when Param4 is empty.
         /// </summary>
         [XmlIgnore]
         public List<TELREVEXDashboardItemMultiWall> mw;
         [XmlIgnore]
         public int imageID = 0;
         [XmlIgnore]
         public int userID = 0;
         [XmlIgnore]
         public int userID1 = 0;
         [XmlIgnore]
         public string userIDS1 = "";
         [XmlIgnore]
         public int userID2 = 0;
         [XmlIgnore]
         public string userIDS2 = "";
         [XmlIgnore]
         public int userID3 = 0;
         [XmlIgnore]
         public int userID4 = 0;
         [XmlIgnore]
         public string userIDS3 = "";
         [XmlIgnore]
         public bool myCheck = false;
         [XmlIgnore]
         public bool myCheck1 = false;

         /// <summary>
         /// Copy of Param2 taken by putArgument.
         /// </summary>
         [XmlIgnore]
         public string _param2 = "";
         [XmlIgnore]
         public string Title = "";

        public TVTDashboardItem()
        {

        }
        /// <summary>
        /// Rebuilds every ignored value from Param1, Param2 and Param4. All values are reset first,
        /// so entries missing from the strings end as 0 or empty rather than keeping values from an
        /// earlier call.
        /// </summary>
        public void putArgument()
        {
            imageID = 0;
            userID = 0;
            userID1 = 0;
            userIDS1 = "";
            userID2 = 0;
            userIDS2 = "";
            userID3 = 0;
            userID4 = 0;
            userIDS3 = "";
            Title = "";
            // A null or empty Param1 skips this block and leaves all its values at the reset
            // defaults above.
            if (Param1 != null && Param1 != "")
            {
              
               
                // Numeric entries are parsed only when non-empty. A present but non-numeric entry
                // makes Int32.Parse throw out of the method, and the fields not yet reached keep
                // their reset values.
                string a = getArgument(Param1, 1);
                if (a != "")
                    imageID = Int32.Parse(a);
                Title = getArgument(Param1, 2);
                a = getArgument(Param1, 3);
                if (a != "")
                    userID = Int32.Parse(a);
                
                a = getArgument(Param1, 4);
                if (a != "")
                    userID1 = Int32.Parse(a);
                userIDS1 = getArgument(Param1, 5);

                a = getArgument(Param1, 6);
                if (a != "")
                    userID2 = Int32.Parse(a);
                userIDS2 = getArgument(Param1, 7);

                  a = getArgument(Param1, 8);
                if (a != "")
                    userID3 = Int32.Parse(a);
                  userIDS3 = getArgument(Param1, 9);
                a = getArgument(Param1, 10);
                if (a != "")
                    userID4 = Int32.Parse(a);
            }
            _param2 = Param2;

            // Any non-empty Param4 creates a fresh list. If the count entry is missing, that list
            // stays empty instead of null.
            if(Param4!="")
            {
                mw = new  List<TELREVEXDashboardItemMultiWall>();
                string num =getArgument(Param4, 1);
                if(num!="")
                {
                    // The count bounds the loop: with a count of 2, entries 2 and 3 are read. A
                    // non-numeric count throws.
                    int n = Int32.Parse(num);
                    for(int i = 0; i < n;i++)
                    {
                        num = getArgument(Param4, i+2);
                        List<string> ls = num.Split(new char[] { ';' }).ToList();
                        // A wall with fewer than seven parts, or a non-numeric coordinate, is
                        // dropped by the catch, so mw may hold fewer walls than the count says.
                        // Example: "w1;0;0;2;2;h;t" yields name w1, dx 0, dy 0, tx 2, ty 2, dir h
                        // and template t.
                        try
                        {
                            TELREVEXDashboardItemMultiWall di = new TELREVEXDashboardItemMultiWall();
                            di.name = ls[0];
                            di.dx = Int32.Parse(ls[1]);
                            di.dy = Int32.Parse(ls[2]);
                            di.tx = Int32.Parse(ls[3]);
                            di.ty = Int32.Parse(ls[4]);
                            di.dir = ls[5];
                            di.template = ls[6];
                            mw.Add(di);
                        }
                        catch { }
                    }
                   
                }
            }
            else
                mw = null;
        }
        /// <summary>
        /// Inverse of putArgument: rewrites Param1 and Param4 from the ignored fields. Zero numbers
        /// and empty strings are left out, and putArgument reads a missing entry back as the same 0
        /// or empty default. A pack followed by an unpack therefore returns the same values.
        /// </summary>
        public void faitArgument()
        {
             Param1 = "";
             if (imageID != 0)
             Param1 = addArgument(Param1, 1, imageID.ToString());
             if (Title != "")
                 Param1 = addArgument(Param1, 2, Title);
             if (userID != 0)
                 Param1 = addArgument(Param1, 3, userID.ToString());
             if (userID1 != 0)
                 Param1 = addArgument(Param1, 4, userID1.ToString());
             if (userIDS1 != "")
                 Param1 = addArgument(Param1, 5, userIDS1);
             if (userID2 != 0)
                 Param1 = addArgument(Param1, 6, userID2.ToString());
             if (userIDS2 != "")
                 Param1 = addArgument(Param1, 7, userIDS2);
             if (userID3 != 0)
                 Param1 = addArgument(Param1, 8, userID3.ToString());
             if (userIDS3 != "")
                 Param1 = addArgument(Param1, 9, userIDS3);
             if (userID4 != 0)
                 Param1 = addArgument(Param1, 10, userID4.ToString());
             Param4 = "";
             // A null or empty mw leaves Param4 empty, which putArgument turns back into a null
             // mw.
             if (mw != null)
             {
                if (mw.Count > 0)
                {
                     // Key 1 is the count, and walls go to keys 2 onward, so putArgument can find
                     // wall i under key i+2.
                     Param4 = addArgument(Param4, 1, mw.Count.ToString());
                     for (int i = 0; i < mw.Count; i++)
                     {
                         // Parts are joined with ';' in the same order putArgument splits them. A
                         // ';' inside name, dir or template would split that value into extra
                         // parts when read back.
                         string arg = mw[i].name + ";" + mw[i].dx.ToString() + ";" + mw[i].dy.ToString() + ";" + mw[i].tx.ToString() + ";" + mw[i].ty.ToString() + ";" + mw[i].dir +";" + mw[i].template;
                         Param4 = addArgument(Param4, i + 2, arg);
                     }
                 }
             }

        }
        /// <summary>
        /// Orders items by name using culture-sensitive String.Compare, so List.Sort puts them
        /// alphabetically. The cast throws if obj is not a TVTDashboardItem.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTDashboardItem obj1 = (TVTDashboardItem)obj;
            return String.Compare(name, obj1.name);
        }



	}
	/// <summary>
	/// A dashboard with its items. Both ldi and ldiD are serialized lists of TVTDashboardItem.
	/// </summary>
	[Obfuscation(Exclude = true)]
    public class TVTDashboard : IComparable
    {



        public int compteur = 0;
        public int company_ID = 0;
        public int level = 0;
        public int dirType = 0;
        public string name = "";
        public string Bdds = "";
        public string Param1="";
        public string Param2="";
        public string Param3="";
        public string Param4="";
        public string Param5="";
        /// <summary>
        /// Items whose packed strings putArgument expands.
        /// </summary>
        public List<TVTDashboardItem> ldi = new  List<TVTDashboardItem>();
        /// <summary>
        /// Second item list. It is serialized, but putArgument does not process it.
        /// </summary>
        public List<TVTDashboardItem> ldiD = new List<TVTDashboardItem>();
        [XmlIgnore]
        public bool IsExpanded = false;
        [XmlIgnore]
        public bool IsSelected = false;

        public TVTDashboard()
        {
        }
        /// <summary>
        /// Returns a new dashboard carrying only company_ID and Bdds. Name, parameters and both
        /// item lists start at their defaults, so the copy has no items.
        /// </summary>
        public TVTDashboard copyApplication()
        {
            TVTDashboard fa = new TVTDashboard();
            fa.company_ID  = company_ID;
            fa.Bdds = Bdds;

            return fa;
        }
        /// <summary>
        /// Unpacks each item in ldi by calling its own putArgument. Items in ldiD are left as
        /// loaded.
        /// </summary>
        public void putArgument()
        {
            if (ldi.Count > 0)
            {
                for (int i = 0; i < ldi.Count; i++)
                {
                    ldi[i].putArgument();
                }
            }
        }
        public void faitArgument()
        {
        }

        /// <summary>
        /// Sorts dashboards by name with culture-sensitive String.Compare, the same way items are
        /// sorted.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTDashboard compartiment = (TVTDashboard)obj;
            return String.Compare(name, compartiment.name);
        }

        
    }

    /// <summary>
    /// Serializable reply made of three lists and an error text. The lists start empty, not null,
    /// so a reply with no entries serializes as empty lists.
    /// </summary>
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class  TVToolsResponseGetCompaniesEVW
    {
        public List<int> id = new List<int>();
        public List<int> master = new List<int>();
        public List<string> name = new List<string>();
        public string error = "";


    }

    /// <summary>
    /// Describes one computer. S4 and S5 carry packed entries that metArgument expands into the
    /// ignored fields, and faitArgument and faitArgument1 write them back. Unlike the dashboard
    /// classes, this class defines its own getArgument and addArgument.
    /// </summary>
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class TVToolsResponseComputersEVW
    {
        public string PCName = "";
        public int counterID = 0;
        public string machineCode = "";
        public int type = 0;
        public int company_ID = 0;
        public string Description;
        public int MaintenanceType = 0;
        public string MaintenanceLogin = "";
        public string MaintenancePassword = "";
        public string MaintenanceName = "";
        public int level = 0;
        public string S1 = "";
        public string S2 = "";
        public string S3 = "";
        /// <summary>
        /// S4 keys: 1 doNotSendAlarm, 2 picture, 3 flag1, 4 IP, 5 infoIP, 6 lat, 7 lon, 8 RDPWidth,
        /// 9 RDPHeight, 10 to 12 Kasa1 to Kasa3, 14 selectedDevices. S5 keys: 1 MAC, 2 freeSpace, 3
        /// ipLocal, 4 licencePb, 5 to 7 var0 to var2.
        /// </summary>
        public string S4 = "";
        public string S5 = "";
        public string S6 = "";
        public string levelName = "";
        public bool present = true;
        [XmlIgnore]
        public int doNotSendAlarm = 0;
        [XmlIgnore]
        public int picture = 0;
        [XmlIgnore]
        public int flag1 = 0;
        [XmlIgnore]
        public string IP = "";
        [XmlIgnore]
        public string infoIP = "";
        [XmlIgnore]
        public string lat = "";
        [XmlIgnore]
        public string lon = "";
        [XmlIgnore]
        public string var0 = "";
        [XmlIgnore]
        public string var1 = "";
        [XmlIgnore]
        public string var2 = "";
        /// <summary>
        /// listeMedia, timeZone, dureeMedia, mustIncludePauseEmi, heure1 to heure6 and currentLevel
        /// are neither read nor written by the pack methods in this class.
        /// </summary>
        [XmlIgnore]
        public string listeMedia = "";
        [XmlIgnore]
        public string timeZone = "";
        [XmlIgnore]
        public int dureeMedia = 0;
        [XmlIgnore]
        public bool mustIncludePauseEmi = false;
        [XmlIgnore]
        public int heure1;
        [XmlIgnore]
        public int heure2;
        [XmlIgnore]
        public int heure3;
        [XmlIgnore]
        public int heure4;
        [XmlIgnore]
        public int heure5;
        [XmlIgnore]
        public int heure6;
        [XmlIgnore]
        public int freeSpace = 0;
        [XmlIgnore]
        public bool alarm = false;
        [XmlIgnore]
        public int RDPWidth = 0;
        [XmlIgnore]
        public int RDPHeight = 0;
        [XmlIgnore]
        public int licencePb = 0;
        [XmlIgnore]
        public string MAC = "";
        [XmlIgnore]
        public string ipLocal = "";
        [XmlIgnore]
        public int currentLevel = 0;
        [XmlIgnore]
        public string Kasa1 = "";
        [XmlIgnore]
        public string Kasa2 = "";
        [XmlIgnore]
        public string Kasa3 = "";
        [XmlIgnore]
        public string selectedDevices = "";
        /// <summary>
        /// Appends one line "time:message" to a log file at a fixed path, creating the file if it
        /// does not exist. Any failure, such as a missing folder, is swallowed, so the caller never
        /// sees an exception from this method.
        /// </summary>
        public void AjouteDebug(string mes)
        {


            try
            {
                StreamWriter sw;
                string aa = "c:\\braralin\\log.txt";
                if (File.Exists(aa))
                    sw = File.AppendText(aa);
                else
                    sw = File.CreateText(aa);
                sw.WriteLine(DateTime.Now.ToString() + ":" + mes);
                sw.Flush();
                sw.Close();

            }
            catch { }

        }
        
        /// <summary>
        /// Copies only the serialized fields. Ignored ones such as IP or alarm stay at their
        /// defaults in the copy. Because S4 and S5 are copied, calling metArgument on the copy
        /// restores them as they were last packed.
        /// </summary>
        public TVToolsResponseComputersEVW copie()
        {
            TVToolsResponseComputersEVW nouveau = new TVToolsResponseComputersEVW();
            nouveau.counterID = counterID;
            nouveau.PCName = PCName;
            nouveau.machineCode = machineCode;
            nouveau.type = type;

            nouveau.company_ID = company_ID;
            nouveau.Description = Description;
            nouveau.MaintenanceType = MaintenanceType;
            nouveau.MaintenanceLogin = MaintenanceLogin;
            nouveau.MaintenancePassword = MaintenancePassword;
            nouveau.MaintenanceName = MaintenanceName;
            nouveau.S1 = S1;
            nouveau.S2 = S2;
            nouveau.S3 = S3;
            nouveau.S4 = S4;
            nouveau.S5 = S5;
            nouveau.S6 = S6;
            nouveau.level = level;
            nouveau.levelName = levelName;
            nouveau.present = present;

          
            return nouveau;

        }
        /// <summary>
        /// Resets every value stored in S4 and S5, then fills them from those strings. Each numeric
        /// entry is parsed in its own try, so one bad number leaves only that field at 0 while the
        /// others still load.
        /// </summary>
        public void metArgument()
        {
             // argument S4
            doNotSendAlarm = 0;
            picture = 0;
            flag1 = 0;
            IP = "";
            infoIP = "";
            var0 = "";
            var1 = "";
            var2 = "";
            lat = "";
            lon = "";
            MAC = "";
            freeSpace = 0;
            ipLocal = "";
            alarm = false;
            licencePb = 0;
            RDPWidth = 0;
            RDPHeight = 0;
            Kasa1 = "";
            Kasa2 = "";
            Kasa3 = "";
            selectedDevices = "";

            // A null or empty S4 skips this block and keeps the reset values.
            if (S4 != null&& S4 !="")
            {
                string valeur;
                valeur =getArgument(S4, 1);
                if (valeur != "")
                {
                    try
                    {
                        doNotSendAlarm = Int32.Parse(valeur);
                    }
                    catch 
                    { }

                }
                valeur =getArgument(S4, 2);
                if (valeur != "")
                {
                    try
                    {
                        picture = Int32.Parse(valeur);
                    }
                    catch
                    { }
                }
                valeur =getArgument(S4, 3);
                if (valeur != "")
                {
                    try
                    {
                        flag1 = Int32.Parse(valeur);
                    }
                    catch
                    { }
                }
                IP =getArgument(S4, 4);
                infoIP =getArgument(S4, 5);
                lat = getArgument(S4, 6);
                lon = getArgument(S4, 7);
                valeur =getArgument(S4, 8);
                if (valeur != "")
                {
                    try
                    {
                        RDPWidth = Int32.Parse(valeur);
                    }
                    catch
                    { }
                }
                valeur =getArgument(S4, 9);
                if (valeur != "")
                {
                    try
                    {
                        RDPHeight = Int32.Parse(valeur);
                    }
                    catch
                    { }
                }
                Kasa1 = getArgument(S4, 10);
                Kasa2 = getArgument(S4, 11);
                Kasa3 = getArgument(S4, 12);
                // Key 13 is not read. Key 14 is still found when 13 is absent, because getArgument
                // only stops early on a key larger than the one requested.
                selectedDevices = getArgument(S4, 14);
            }
            // argument S5
            if (S5 != null && S5 != "")
            {
                MAC = getArgument(S5, 1);
                string valeur;
                valeur = getArgument(S5, 2);
                if (valeur != "")
                {
                    try
                    {
                        freeSpace = Int32.Parse(valeur);
                        // alarm is derived, not stored. A free space below 15, such as "10", sets
                        // it. "20", an empty entry or a non-numeric one leaves it false.
                        if (freeSpace < 15)
                            alarm = true;
                    }
                    catch
                    { }
                }
                ipLocal = getArgument(S5, 3);
                valeur = getArgument(S5, 4);
                if (valeur != "")
                {
                    try
                    {
                        licencePb = Int32.Parse(valeur);
                    }
                    catch
                    { }
                }
                var0 = getArgument(S5, 5);
                var1 = getArgument(S5, 6);
                var2 = getArgument(S5, 7);
            }

        }
        /// <summary>
        /// Returns the value stored under key num in a packed string, or "" if there is none. It
        /// walks the entries left to right, reading the key before each ','. On a match it returns
        /// the text up to the next '¤' or the end of the string. It stops as soon as a key exceeds
        /// num, so keys must be in ascending order, as the pack methods write them.
        /// </summary>
        public string getArgument(string source, int num)
        {
            int end = -1;
            int pos = -1;
            int n = -1;
            try
            {
                if (source == null || source == "")
                    return "";

                do
                {
                    // Example with source "1,5¤2,abc¤4,x" and num 2: the first pass reads key 1
                    // and moves end to the '¤' at index 3, and the second pass reads key 2 and
                    // returns "abc". For num 3, key 4 comes next and "" is returned.
                    pos = source.IndexOf(',', end + 1);
                    if (pos == -1)
                        return "";
                    // A key that is not a number makes Int32.Parse throw, and the catch turns that
                    // into "". A value may contain ',' because only the first ',' after a key is
                    // used as the separator.
                    string num1 = source.Substring(end + 1, pos - end - 1);
                    n = Int32.Parse(num1);
                    if (n > num)
                        return "";
                    if (n == num)
                    {
                        end = source.IndexOf('¤', pos + 1);
                        if (end == -1)
                            return source.Substring(pos + 1);
                        return source.Substring(pos + 1, end - pos - 1);
                    }
                    end = source.IndexOf('¤', pos + 1);
                } while (end != -1);

                return "";
            }
            catch
            { }
            return "";
        }
        /// <summary>
        /// Rebuilds only S4, in ascending key order; S5 is written by faitArgument1. Zero and empty
        /// values are omitted, which matches the defaults metArgument resets them to.
        /// </summary>
        public void faitArgument()
        {
            S4 = "";
            if (doNotSendAlarm != 0)
                S4 = addArgument(S4, 1, doNotSendAlarm.ToString());
            if (picture != 0)
                S4 = addArgument(S4, 2, picture.ToString());
            if (flag1 != 0)
                S4 = addArgument(S4, 3, flag1.ToString());
            if (IP != "")
                S4 = addArgument(S4, 4, IP);
            if (infoIP != "")
                S4 = addArgument(S4, 5, infoIP);
            if (lat != "")
                S4 = addArgument(S4, 6, lat);
            if (lon != "")
                S4 = addArgument(S4, 7, lon);
            if (RDPWidth != 0)
                S4 = addArgument(S4, 8, RDPWidth.ToString());
            if (RDPHeight != 0)
                S4 = addArgument(S4, 9, RDPHeight.ToString());
            if (Kasa1 != "")
                S4 = addArgument(S4, 10,Kasa1);
            if (Kasa2 != "")
                S4 = addArgument(S4, 11, Kasa2);
            if (Kasa3 != "")
                S4 = addArgument(S4, 12, Kasa3);
            if (selectedDevices != "")
                S4 = addArgument(S4, 14, selectedDevices);
            
         }
         /// <summary>
         /// Rebuilds S5. alarm is not written, because metArgument recomputes it from freeSpace. A
         /// freeSpace of 0 is omitted and reads back as 0.
         /// </summary>
         public void faitArgument1()
        {
            S5 = "";
            if (MAC != "")
                S5 = addArgument(S5, 1, MAC);
            if (freeSpace != 0)
                S5 = addArgument(S5, 2, freeSpace.ToString());
            if (ipLocal != "")
                S5 = addArgument(S5, 3, ipLocal);
            if (licencePb != 0)
                S5 = addArgument(S5, 4, licencePb.ToString());
            if (var0 != "")
                S5 = addArgument(S5, 5, var0);
            if (var1 != "")
                S5 = addArgument(S5, 6, var1);
            if (var2 != "")
                S5 = addArgument(S5, 7, var2);
        }
        /// <summary>
        /// Appends "num,arg" to source, with '¤' before it unless source is empty. A null source
        /// counts as empty, and a null or empty arg returns source unchanged, so empty values are
        /// never stored. Example: "" with 1 and "5" gives "1,5", and then 2 and "abc" gives
        /// "1,5¤2,abc".
        /// </summary>
        public string addArgument(string source, int num, string arg)
        {
            if (source == null)
                source = "";
            if (arg == null || arg == "")
                return source;
            if (source == "")
                return source + num.ToString() + "," + arg;
            return source + "¤" + num.ToString() + "," + arg;
        }

      
    }

	/// <summary>
	/// Stored record of a computer with purchase data. Param1 packs 31 numbered device settings
	/// that putArgument expands into the ignored properties and faitArgument writes back, using the
	/// inherited getArgument and addArgument.
	/// </summary>
	[Obfuscation(Exclude = true)]
    public class TVTComputer  : basicParametersClass, IComparable
    {
        public int compteur = 0;
        public int company_ID = 0;
        public int type = 0;
        public int Level = 0;
        public int compteurEVW = 0;
        public string PCName = "";
        public string machineCode = "";
        public string MAC = "";
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public DateTime lastModified = new DateTime(1900,1,1);
        public DateTime dateCommande = new DateTime(1900, 1, 1);
        public DateTime dateFinGarantie = new DateTime(1900, 1, 1);
        public string numeroSerie = "";
        public string numeroCommande = "";
        public string site = "";
        [XmlIgnore]
        public string since = "";
        [XmlIgnore]
        public DateTime sinceDate = new DateTime(1900,1,1);
        [XmlIgnore]
        public string currentElement = "";
        [XmlIgnore]
        public int state = 0;
        [XmlIgnore]
        public TVToolsResponseComputersEVW computer;
        [XmlIgnore]
        public bool stop = false;
        [XmlIgnore]
        public int currentElementSinceI = 0;
        [XmlIgnore]
        public bool diffuseurEstOK;
        [XmlIgnore]
        public bool done = false;
        [XmlIgnore]
        public int nothing = 0;

        [XmlIgnore]
        public string _PCInfo  = "";
        [XmlIgnore]
        public string _PCInfoWS  = "";
   
        [XmlIgnore]
        public string version { get; set; }
	    [XmlIgnore]
	    public string TVLauncher { get; set; }
	    [XmlIgnore]
	    public string TVService { get; set; }
	    [XmlIgnore]
	    public string Brand { get; set; }
	    [XmlIgnore]
        public string Display { get; set; }
	    [XmlIgnore]
        public string Hardware { get; set; }
	    [XmlIgnore]
        public bool rooted { get; set; }
	    [XmlIgnore]
        public string androidVersion { get; set; }
	    [XmlIgnore]
        public string screenResolution { get; set; }
	    [XmlIgnore]
        public string audio { get; set; }
	    [XmlIgnore]
        public string timezone { get; set; }
	    [XmlIgnore]
        public string levelName { get; set; }

	    [XmlIgnore]
        public string ScreenOrientation { get; set; }

	    [XmlIgnore]
        public string CacheUpdateDelay { get; set; }

	    [XmlIgnore]
        public string StreamExoplayer { get; set; }

	    [XmlIgnore]
        public string DisableExoplayer { get; set; }

	    [XmlIgnore]
        public string VideoRenderMode { get; set; }

	    [XmlIgnore]
        public string DisableWebSocket { get; set; }

	    [XmlIgnore]
        public string EnableWebSocketServer { get; set; }

	    [XmlIgnore]
        public string WebSocketServer { get; set; }

	    [XmlIgnore]
        public string UserVariable0 { get; set; }

	    [XmlIgnore]
        public string UserVariable1 { get; set; }

	    [XmlIgnore]
        public string UserVariable2 { get; set; }

	    [XmlIgnore]
        public string UserVariable3 { get; set; }

	    [XmlIgnore]
        public string UserVariable4 { get; set; }

	    [XmlIgnore]
        public string UserVariable5 { get; set; }

	    [XmlIgnore]
        public string UserVariable6 { get; set; }

	    [XmlIgnore]
        public string UserVariable7 { get; set; }

	    [XmlIgnore]
        public string UserVariable8 { get; set; }

	    [XmlIgnore]
        public string lanInfo { get; set; }

	    [XmlIgnore]
        public string licence { get; set; }


	/// <summary>
	/// Resets all 31 values first, so keys missing from Param1 end up empty or false instead of
	/// keeping earlier values. It then reads keys 1 to 31.
	/// </summary>
	public void putArgument()
        {
            string valeur = "";

           
                version = "";
                 TVLauncher = "";
                 TVService = "";

                 Brand = "";
                 Display = "";
                 Hardware = "";
                 rooted = false;
                 androidVersion = "";
                 screenResolution = "";
                 audio = "";
                 timezone = "";
                 levelName = "";
	             ScreenOrientation  = "";
	             CacheUpdateDelay  = "";
	             StreamExoplayer  = "";
	             DisableExoplayer  = "";
	             VideoRenderMode  = "";
	             DisableWebSocket  = "";
	             EnableWebSocketServer  = "";
	             WebSocketServer  = "";
	             UserVariable0  = "";
	             UserVariable1  = "";
	             UserVariable2  = "";
	             UserVariable3  = "";
	             UserVariable4  = "";
	             UserVariable5  = "";
	             UserVariable6  = "";
	             UserVariable7  = "";
	             UserVariable8  = "";
	             lanInfo  = "";
	             licence  = "";

            if (Param1 != null && Param1 != "")
            {
                version = getArgument(Param1, 1);
                Brand = getArgument(Param1, 2);
                Display = getArgument(Param1, 3);
                Hardware = getArgument(Param1, 4);
                androidVersion = getArgument(Param1, 5);
                screenResolution = getArgument(Param1, 6);
                audio = getArgument(Param1, 7);
                timezone = getArgument(Param1, 8);
                TVLauncher = getArgument(Param1, 9);
                TVService = getArgument(Param1, 10);
                valeur = getArgument(Param1, 11);
                // rooted becomes true only for the exact text "true", which is what faitArgument
                // writes. "True" or "1" leave it false.
                if (valeur == "true")
                    rooted = true;
                levelName = getArgument(Param1, 12);
                ScreenOrientation = getArgument(Param1, 13);
                CacheUpdateDelay = getArgument(Param1, 14);
                StreamExoplayer = getArgument(Param1, 15);
                DisableExoplayer = getArgument(Param1, 16);
                VideoRenderMode = getArgument(Param1, 17);
                DisableWebSocket = getArgument(Param1, 18);
                EnableWebSocketServer =  getArgument(Param1, 19);
                WebSocketServer = getArgument(Param1, 20);
                UserVariable0 = getArgument(Param1, 21);
                UserVariable1 = getArgument(Param1, 22);
                UserVariable2 = getArgument(Param1, 23);
                UserVariable3 = getArgument(Param1, 24);
                UserVariable4 = getArgument(Param1, 25);
                UserVariable5 = getArgument(Param1, 26);
                UserVariable6 = getArgument(Param1, 27);
                UserVariable7 = getArgument(Param1, 28);
                UserVariable8 = getArgument(Param1, 29);
                lanInfo = getArgument(Param1, 30);
                licence = getArgument(Param1, 31);
            }

        }
        /// <summary>
        /// Packs the properties back into Param1 under the same keys, in ascending order. Empty
        /// strings and a false rooted are omitted, so putArgument reads them back as the reset
        /// defaults.
        /// </summary>
        public void faitArgument()
        {
            Param1 = "";
            if (version != "")
                Param1 = addArgument(Param1, 1, version);
            if (Brand != "")
                Param1 = addArgument(Param1, 2, Brand);
            if (Display != "")
                Param1 = addArgument(Param1, 3, Display);
            if (Hardware != "")
                Param1 = addArgument(Param1, 4, Hardware);
            if (androidVersion != "")
                Param1 = addArgument(Param1, 5, androidVersion);
            if (screenResolution != "")
                Param1 = addArgument(Param1, 6, screenResolution);
            if (audio != "")
                Param1 = addArgument(Param1, 7, audio);
            if (timezone != "")
                Param1 = addArgument(Param1, 8, timezone);
            if (TVLauncher != "")
                Param1 = addArgument(Param1, 9, TVLauncher);
            if (TVService != "")
                Param1 = addArgument(Param1, 10, TVService);
            if (rooted == true)
                Param1 = addArgument(Param1, 11, "true");
            if (levelName != "")
                Param1 = addArgument(Param1, 12, levelName);
            if (ScreenOrientation != "")
                Param1 = addArgument(Param1, 13, ScreenOrientation);
            if (CacheUpdateDelay != "")
                Param1 = addArgument(Param1, 14, CacheUpdateDelay);
            if (StreamExoplayer != "")
                Param1 = addArgument(Param1, 15, StreamExoplayer);
            if (DisableExoplayer != "")
                Param1 = addArgument(Param1, 16, DisableExoplayer);
            if (VideoRenderMode != "")
                Param1 = addArgument(Param1, 17, VideoRenderMode);
            if (DisableWebSocket != "")
                Param1 = addArgument(Param1, 18, DisableWebSocket);
            if (EnableWebSocketServer != "")
                Param1 = addArgument(Param1, 19, EnableWebSocketServer);
            if (WebSocketServer != "")
                Param1 = addArgument(Param1, 20, WebSocketServer);
            if (UserVariable0 != "")
                Param1 = addArgument(Param1, 21, UserVariable0);
            if (UserVariable1 != "")
                Param1 = addArgument(Param1, 22, UserVariable1);
            if (UserVariable2 != "")
                Param1 = addArgument(Param1, 23, UserVariable2);
            if (UserVariable3 != "")
                Param1 = addArgument(Param1, 24, UserVariable3);
            if (UserVariable4 != "")
                Param1 = addArgument(Param1, 25, UserVariable4);
            if (UserVariable5 != "")
                Param1 = addArgument(Param1, 26, UserVariable5);
            if (UserVariable6 != "")
                Param1 = addArgument(Param1, 27, UserVariable6);
            if (UserVariable7 != "")
                Param1 = addArgument(Param1, 28, UserVariable7);
            if (UserVariable8 != "")
                Param1 = addArgument(Param1, 29, UserVariable8);
            if (lanInfo != "")
                Param1 = addArgument(Param1, 30, lanInfo);
            if (licence != "")
                Param1 = addArgument(Param1, 31, licence);

        }
        /// <summary>
        /// Sorts newest first because the arguments are swapped. An older sinceDate on this object
        /// gives a positive result and moves it later in List.Sort.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTComputer computer = (TVTComputer)obj;
            return System.DateTime.Compare( computer.sinceDate, sinceDate);
         }

         public TVTComputer()
        {

        }


	}

    /// <summary>
    /// One dated event in a report. Events sort in ascending date order.
    /// </summary>
    public class reportCpInfo : IComparable 
    {
        public int counter;
        public DateTime date;
        public string type;
        public string info;

        int IComparable.CompareTo(object obj)
        {
            reportCpInfo cp = (reportCpInfo)obj;
            return System.DateTime.Compare(date, cp.date);
        }
    }

    /// <summary>
    /// A report row for one level, holding its events in infos. Rows sort by name.
    /// </summary>
    public class reportCp : IComparable 
    {
        public int level;
        public string name;
        public string version;
        public string levelName;
        public string Brand;
        public string Display;
        public string Hardware;
        public string AndroidVersion;
        public int state;
        public List<reportCpInfo> infos = new List<reportCpInfo>();

        int IComparable.CompareTo(object obj)
        {
            reportCp cp = (reportCp)obj;
            return String.Compare(name,cp.name);
        }
    }

    public class reportCpHead
    {
      public List <reportCp> items = new List<reportCp>();

       /// <summary>
       /// Keeps one row per level. If a row with the same level exists, only the first event of cp
       /// is appended to it and the rest of cp is dropped; cp must then hold at least one event, or
       /// the index throws. Otherwise cp itself is stored, so later merges also change the object
       /// the caller passed in.
       /// </summary>
       public void ajouteReportCp(reportCp cp)
       {
           if (items.Count != 0)
           {
               for (int i = 0; i < items.Count; i++)
               {
                   if (cp.level == items[i].level)
                   {
                       items[i].infos.Add(cp.infos[0]);
                       return;
                   }
               }

           }
           items.Add(cp);
       }
   }

    /// <summary>
    /// Summary row of a report, sorted by name.
    /// </summary>
    public class reportCp1 : IComparable 
    {
       public int compteur;
        public string name;
        public string levelName;
        public int state;
        
        int IComparable.CompareTo(object obj)
        {
            reportCp1 cp = (reportCp1)obj;
            return String.Compare(name, cp.name);
        }
    }

    public class reportCpHead1
    {
        public List <reportCp1> items = new List<reportCp1>();

        /// <summary>
        /// Adds cp unless a row with the same compteur is already present. The first row added
        /// wins, and later duplicates are ignored without merging.
        /// </summary>
        public void ajouteReportCp(reportCp1 cp)
        {
            if (items.Count != 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (cp.compteur== items[i].compteur)
                    {
                        return;
                    }
                }

            }
            items.Add(cp);
        }
    }
}
