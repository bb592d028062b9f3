/*
 * Gathers XML-serializable data records and a few helpers. Two types, EcranCommandParams and the
 * exchange record with its list of lines, carry their own save and load code. Each builds indented
 * UTF-8 XML in memory and writes it with File.CreateText, and each loads by reading the file and
 * deserializing a new instance. directoryInfos lists one folder level of subfolders and files,
 * with paths relative to a root and readable sizes. ScheduleSettings is process-wide static state
 * with a culture fallback, and ADFlagConstants holds bit-flag values; the other types are plain
 * field records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

using System.Reflection;
namespace QuaviZo.sources
{
    /// <summary>
    /// Saved under a TVTSInfoFile root. Every public field is written except every and pel, which
    /// come back as 0 and null after loading.
    /// </summary>
    [Obfuscation(Exclude = true), XmlRoot("TVTSInfoFile")]
    public class TVTSInfoFile
    {
       /// <summary>
       /// The list is wrapped in one Fields element with one Field element per entry, instead of
       /// the default element named after the field.
       /// </summary>
       [XmlArray("Fields"), XmlArrayItem("Field")]
        public List<TVTSInfoFileDesign> fields = new List<TVTSInfoFileDesign>();

       public int type = 0;
       public string name = "";
       public string s1 = "";
       public int startHour = 3;
       public int endHour = 3;
       /// <summary>
       /// Has no initializer, so until it is set it holds DateTime.MinValue, and that value is what
       /// gets written.
       /// </summary>
       public DateTime date;
       public long len = 0;
       public int v1 = 0;
       public int v2 = 0;
       public int id = 0;
       public string XMLScreenOn = "";
       public string XMLScreenOff = "";
       public string XMLScreenState = "";
       public int ChangeOnlyAfterEndOfCycle = 0;
       public int playlistMode = 0;
       public bool iptv = false;
       public string iptvDir = "";
       public string emergencyDatabase = "";
       public int scheduleLevelId = 0;
       public int generalSwitchOff = 0;
       public string SamsungScreenCommand = "";
       [XmlIgnore]
       public int every = 0;
        [XmlIgnore]
        public TELREVEXPublishElt pel;
    }

    

    /// <summary>
    /// Each field has an explicit element name equal to its own name, so renaming a field in code
    /// does not change the XML it reads or writes.
    /// </summary>
    [Obfuscation(Exclude = true), XmlRoot("EcranCommandParams")]
    public class EcranCommandParams
    {
        [XmlElement("duration")]
        public int duration;
        [XmlElement("command")]
        public string command;
        [XmlElement("hwnd")]
        public int hwnd;
        [XmlElement("typeCommande")]
        public int typeCommande;
        [XmlElement("nomGrille")]
        public string nomGrille;
        [XmlElement("nomDiffuseur")]
        public string nomDiffuseur;
        [XmlElement("scheduleLevel")]
        public string scheduleLevel;
        [XmlElement("ID")]
        public int ID;
        /// <summary>
        /// Sets every string to "" so none is null; the serializer leaves out null strings, so this
        /// keeps each element present in written files. hwnd is not set here and stays 0.
        /// </summary>
        public EcranCommandParams()
        {
            duration = 0;
            command = "";
            typeCommande = 0;
            nomGrille = "";
            nomDiffuseur = "";
            scheduleLevel = "";
            ID = 0;

        }


        public static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters, 0, characters.Length);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        /// <summary>
        /// Serialization and file writing sit in separate try blocks. If building the XML fails,
        /// XmlizedString stays "" and the file is still created, so it ends up empty and loses its
        /// old content.
        /// </summary>
        public static void SerializeObject(Object pObject, String filename)
        {
            string XmlizedString = "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }

            try
            {
                StreamWriter write = File.CreateText(filename);
                write.Write(XmlizedString);
                write.Close();
                write.Dispose();
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns null when the file cannot be read, and a default-valued object when parsing
        /// fails. The failure message is only built into a local, so callers can tell what happened
        /// only from the result.
        /// </summary>
        public EcranCommandParams load(string path)
        {
            EcranCommandParams _tts = null;
            try
            {
                 StreamReader tr = new StreamReader(path);
                string xml = tr.ReadToEnd();
                tr.Close();
                tr.Dispose();

                // Files written by write already carry the xsi declaration, since XmlSerializer
                // puts it on the root, so they pass through unchanged. In text without it, the
                // exact tag "<EcranCommandParams>" is replaced by an XML declaration plus a root
                // carrying the xsi and xsd namespaces. For example,
                // "<EcranCommandParams><duration>5</duration></EcranCommandParams>" is rewritten
                // to begin with that declaration. A root tag with attributes or extra whitespace
                // does not match and is left as it is. The search ignores case but the replacement
                // does not.
                int pos = xml.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (pos == -1)
                {
                    xml = xml.Replace("<EcranCommandParams>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><EcranCommandParams xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }


                _tts = new EcranCommandParams();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));
                _tts = (EcranCommandParams)xs.Deserialize(memoryStream);
            }
            catch (Exception e)
            {
                string s = "in EcranCommandParams load: " + e.Message.ToString();
            }
            return _tts;
        }

        /// <summary>
        /// SerializeObject handles its own errors, so this method returns normally whether or not
        /// the file was written.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                EcranCommandParams.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                string s = "error in EcranCommandParams write: " + e.Message.ToString();
                
            }
        }
    }


    /// <summary>
    /// One entry of the lignes list below. Each public field is written as an element of the same
    /// name.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [XmlRootAttribute("medialooksExchangeLigne")]
    public class medialooksExchangeLigne
    {
        public int type;
        public int compteur;
        public string filename = "";
        public int place;
        public int pe;
        public int ps;
        public int duration;
    }

    /// <summary>
    /// Saved and loaded by its own methods. type and id start at 0 and lignes starts empty, so a
    /// new object writes a valid document with no lines.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [XmlRootAttribute("medialooksExchange")]
    public class medialooksExchange
    {
        public int type = 0;
        public int id = 0;
        public List<medialooksExchangeLigne> lignes = new List<medialooksExchangeLigne>();
        public static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters, 0, characters.Length);
            return (constructedString);
        }

        public static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// If building the XML fails, XmlizedString stays "" and the second block still creates the
        /// file, so the target ends up empty instead of keeping its old content.
        /// </summary>
        public static void SerializeObject(Object pObject, String filename)
        {
            string XmlizedString = "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }

            try
            {
                StreamWriter write = File.CreateText(filename);
                write.Write(XmlizedString);
                write.Close();
                write.Dispose();
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }
        /// <summary>
        /// Works like EcranCommandParams.load without the namespace rewrite. It returns null when
        /// the file cannot be read and an object with no lines when the text does not parse, and it
        /// prints errors to the console.
        /// </summary>
        public medialooksExchange load(string fname)
        {
            medialooksExchange _tts = null;
            try
            {
                StreamReader tr = new StreamReader(fname);
                string xml = tr.ReadToEnd();
                tr.Close();
                tr.Dispose();
                _tts = new medialooksExchange();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));
                _tts = (medialooksExchange)xs.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return _tts;
        }
        /// <summary>
        /// Returns normally even when saving failed, because SerializeObject prints and absorbs its
        /// own errors.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                medialooksExchange.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }

    /// <summary>
    /// Holds its own list vAL_vAL1 of the second record type beside its scalar fields. The list is
    /// created here so it is not null on a new object.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class valiseAModifIDListe
    {
        public List<valiseAModifIDListe1> vAL_vAL1 = new List<valiseAModifIDListe1>();
        public int CompteurLRD;
        public int numeroListe;
        public string designation = "";
        public int type = 0;
        public int classement = 0;
        public int defaultValue = 0;
        public int Action;
    }

    [Obfuscation(Exclude = true)]
    public class valiseAModifIDListe1
    {
        public int CompteurLR;
        public int numeroListe;
        public string Nom = "";
        public int ordre = 0;
        public int Action;
    }

    /// <summary>
    /// Keeps both record types in separate top-level lists. Nothing here links an entry of vAL1 to
    /// an entry of vAL, and the same entry type also appears nested inside each vAL_vAL1.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class valiseAModifIDListeDef
    {
        public List<valiseAModifIDListe> vAL = new List<valiseAModifIDListe>();
        public List<valiseAModifIDListe1> vAL1 = new List<valiseAModifIDListe1>();
    }

    [Obfuscation(Exclude = true)]
    public class valiseAModifIDRens
    {
        public int CompteurNomsChamps;
        public string nomsChamp = "";
        public int ordreChamp = 0;
        public int typeChamp = 0;
        public int oldTypeChamp = 0;
        public int typeCategorieID;
        public string paramSEI = "";
        public int Action;
    }

    /// <summary>
    /// Wraps a list of the preceding record type so a whole set saves as one document with a vAL
    /// element.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class valiseAModifIDRensDef
    {
        public List<valiseAModifIDRens> vAL = new List<valiseAModifIDRens>();
    }

    /// <summary>
    /// Only the mil field is serialized; Mil is XmlIgnore, so the list is not written twice.
    /// Setting Mil raises PropertyChanged for "Mil", but adding to the list or assigning mil
    /// directly raises nothing, so listeners hear only about whole-list replacement.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class messageFile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public List<string> mil = new List<string>();
        [XmlIgnore]
        public List<string> Mil
        {
            get
            {
                return mil;
            }
            set
            {
                mil = value;
                OnPropertyChanged("Mil");
            }
        }
    }

    /// <summary>
    /// One row of a folder listing: type 0 for a subfolder and 1 for a file, as set by
    /// getDirectoryInfos. The filename, size and date fields are what get saved.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class directoryInfos
    {
        public int type;
        public string filename = "";
        public string stringSize = "";
        public bool hasFile = false;
        public long size;
        /// <summary>
        /// Defaults to the moment of construction; getDirectoryInfos replaces it with the entry's
        /// last write time.
        /// </summary>
        public DateTime lastModified = DateTime.Now;
        /// <summary>
        /// The three XmlIgnore properties expose stored fields, and their setters discard any
        /// value, so assigning through them never changes the row. Name keeps only the last path
        /// part: "media\clip.mp4" gives "clip.mp4".
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            { return Path.GetFileName(filename); }
            set { }
        }
        [XmlIgnore]
        public DateTime Modified
        {
            get
            { return lastModified; }
            set { }
        }
        [XmlIgnore]
        public string Size
        {
            get
            { return stringSize; }
            set { }
        }
        /// <summary>
        /// Picks the largest unit the size reaches, divides by 1024 once per step and rounds to two
        /// decimals. So 1536 gives 1.5 KB, 1048576 gives 1 MB, 5368709120 gives 5 GB, and 500 or
        /// any negative value stays in Bytes. The number is turned into text with the current
        /// culture, so the decimal mark can be a comma.
        /// </summary>
        public static string ToFileSize(long source)
        {
            double len = Convert.ToDouble(source);
            if (len >= Math.Pow(1024, 3))
            {
                return Math.Round(len / Math.Pow(1024, 3), 2) + " GB";
            }
            else if (len >= Math.Pow(1024, 2))
            {
                return Math.Round(len / Math.Pow(1024, 2), 2) + " MB";
            }
            else if (len >= 1024)
            {
                return Math.Round(len / 1024, 2) + " KB";
            }
            else
            {
                return len + " Bytes";
            }
        }
        /// <summary>
        /// Lists one level of the folder filename without recursing: all subfolders first, then all
        /// files. A path that starts with racine, compared without regard to case, is stored
        /// relative to it by cutting racine and the one separator after it. For example, racine
        /// "C:\data" and "C:\data\videos" give "videos", so racine is expected without a trailing
        /// separator. Other paths are kept whole. An entry that fails is skipped, and a folder that
        /// cannot be listed yields no entries of that kind, so a missing folder gives an empty list
        /// rather than an error.
        /// </summary>
        public static List<directoryInfos> getDirectoryInfos(string filename, string racine)
        {
            List<directoryInfos> l = new List<directoryInfos>();
            string[] ds;
            try
            {
                ds = Directory.GetDirectories(filename);

                foreach (var dir in ds)
                {
                    try
                    {
                        directoryInfos d = new directoryInfos();
                        d.type = 0;

                        DirectoryInfo di = new DirectoryInfo(dir);
                        d.lastModified = di.LastWriteTime;
                        if (dir.StartsWith(racine, true, null))
                        {
                            int pos = racine.Length + 1;
                            d.filename = dir.Substring(pos);
                        }
                        else
                        {
                            d.filename = dir;
                        }
                        // hasFile is set when the subfolder holds anything. Subfolders are checked
                        // first, and files are listed only when there are none. A subfolder that
                        // cannot be read lands in the catch and is left out of the list.
                        string[] ls = Directory.GetDirectories(dir);
                        if (ls.Length != 0)
                            d.hasFile = true;
                        else
                        {
                            ls = Directory.GetFiles(dir);
                            if (ls.Length != 0)
                                d.hasFile = true;
                        }
                        l.Add(d);
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch
            { }
            string[] ls2;
            try
            {
                ls2 = Directory.GetFiles(filename);
                foreach (var f in ls2)
                {
                    try
                    {
                        directoryInfos d = new directoryInfos();
                        d.type = 1;
                        FileInfo fi = new FileInfo(f);
                        d.size = fi.Length;
                        d.lastModified = fi.LastWriteTime;
                        // Size fields are filled only for files; subfolder rows keep size 0 and an
                        // empty stringSize.
                        d.stringSize = ToFileSize(d.size);
                        if (f.StartsWith(racine, true, null))
                        {
                            int pos = racine.Length + 1;
                            d.filename = f.Substring(pos);
                        }
                        else
                        {
                            d.filename = f;
                        }
                        l.Add(d);
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch
            { }

            return l;
        }
    }

    /// <summary>
    /// Process-wide settings kept as static fields. Every reader and writer shares one copy, and
    /// nothing here saves or restores them.
    /// </summary>
    public static class ScheduleSettings
    {
        public static DateTime startDay;
        public static DateTime startDayTest;
        public static int MasterMode = 2;
        public static int DayNumber = 7; // 7
        public static int MaxDayNumber = 7;
        public static int TimeRulerWidth = 40;
        public static int DayColumnWidth = 200;
        public static int TimeSlot = 1800; // en seconds  1800
        public static int startHour = 9;
        public static double nbHours = 24;
        public static int startHourFromOptionsP1 = 9;
        public static bool limitTimeSlot = false;
        static System.Globalization.CultureInfo _CurrentCulture = null;
        public static double TimeSlotSliceHeight = 23.0; // 23.0
        public static string TimeRulerHourFormatString = "00";// 00
        public static string TimeRulerMinuteFormatString = "00";// 00
        public static int minimalHeightSchedulerElement = 46;// 46
        public static int extentedHeightSchedulerElement = 500;// 500
        public static int ModeValidationSE = 0; // 0
        public static int ModeShowGrille = 0; // 0 presentation des horaires
        public static int ModeShowTimeBlockContentFL = 0; //0 les horaires prevus ou les horaires effectifs
        public static int ModeShowGrid = 0; // affiche un temps programme ou schedule
        public static int ModeShowGrid1 = 0; // 0 agenda 1 timeblock preview 2 etat d avancement
        public static int doNotShowRepetition = 0;
        public static int ModeGroupsInDocumentWindow = 0;// 0
        public static int previewFullScreen = 0;
        public static string m_Layout = "";
        public static string key = "";
        public static string name = "";
        public static int v1 = 0; public static int v2 = 0; public static int v3 = 0;
        public static string s1 = ""; public static string s2 = ""; public static string s3 = "";
        public static double WidthPreviewTemplate = 0;
        public static double HeightPreviewTemplate = 0;
        public static double HeightPasPreviewTemplate = 0;
        public static int prot = 0;
        public static int serveurMeteo = 0;
        public static int serveurFlags = 0;

        /// <summary>
        /// An override that stays null until assigned. GetActiveCulture returns it when set and
        /// otherwise the current thread's culture, so callers always get a culture even when none
        /// was chosen.
        /// </summary>
        public static System.Globalization.CultureInfo CurrentCulture
        {
            get { return _CurrentCulture; }
            set
            {
                _CurrentCulture = value;
            }
        }

        public static System.Globalization.CultureInfo GetActiveCulture()
        {
            if (_CurrentCulture == null)
                return System.Globalization.CultureInfo.CurrentCulture;
            return _CurrentCulture;
        }
    }

    /// <summary>
    /// Groups flag values into enums. Each member is a single bit, so members can be joined with |
    /// and tested with &amp;; for example, DSOP_FILTER.USERS | DSOP_FILTER.COMPUTERS is 0x802.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ADFlagConstants
    {
        // enums 
        public enum DSOP_FILTER
        {
            INCLUDE_ADVANCED_VIEW = 0x00000001,

            USERS = 0x00000002,

            BUILTIN_GROUPS = 0x00000004,

            WELL_KNOWN_PRINCIPALS = 0x00000008,

            UNIVERSAL_GROUPS_DL = 0x00000010,

            UNIVERSAL_GROUPS_SE = 0x00000020,

            GLOBAL_GROUPS_DL = 0x00000040,

            GLOBAL_GROUPS_SE = 0x00000080,

            DOMAIN_LOCAL_GROUPS_DL = 0x00000100,

            DOMAIN_LOCAL_GROUPS_SE = 0x00000200,

            CONTACTS = 0x00000400,

            COMPUTERS = 0x00000800
        }

        // uint DSOP_SCOPE_TYPE Flags
        public enum DSOP_SCOPE_TYPE
        {
            // The machine that the wizard is invoked from is the target scope
            TARGET_COMPUTER = 0x00000001,
            // The machine that the wizard is invoked from belongs to an Active Directory domain
            UPLEVEL_JOINED_DOMAIN = 0x00000002,
            // The machine that the wizard is invoked from belongs to a Windows NT 4.0 and prior or mixed mode domain
            DOWNLEVEL_JOINED_DOMAIN = 0x00000004,
            ENTERPRISE_DOMAIN = 0x00000008,
            GLOBAL_CATALOG = 0x00000010,
            // if we find an uplevel domain that is external to the current forest
            EXTERNAL_UPLEVEL_DOMAIN = 0x00000020,
            // if we find a downlevel domain that is external to the current forest
            EXTERNAL_DOWNLEVEL_DOMAIN = 0x00000040,
            WORKGROUP = 0x00000080,
            // if user entered a scope for which the Dns name could not be determined
            USER_ENTERED_UPLEVEL_SCOPE = 0x00000100,
            // if user entered a scope that was Netbios
            USER_ENTERED_DOWNLEVEL_SCOPE = 0x00000200
        }

        // enums  DSOP_SCOPE_FLAG
        public enum DSOP_SCOPE_FLAG
        {
            // This is the starting scope, the one the wizard is invoked from
            STARTING_SCOPE = 0x00000001,

            // Provider X must be set if "want provider is set"
            WANT_PROVIDER_WINNT = 0x00000002,	// "WinNT"  (IADsWinNTSystem) Will automatically set Domain Join if valid
            WANT_PROVIDER_LDAP = 0x00000004,	// "LDAP"   (IDirectoryObject) 
            WANT_PROVIDER_GC = 0x00000008,		// "GC"	   (IDirectoryObject)

            // The scope will have SIDs
            WANT_SID_PATH = 0x00000010,

            // The scope is a downlevel scope include builtin path
            WANT_DOWNLEVEL_BUILTIN_PATH = 0x00000020,

            // if the Target type is "Uplevel or downlevel" then set defualt for downlevel
            DEFAULT_FILTER_USERS = 0x00000040,
            DEFAULT_FILTER_GROUPS = 0x00000080,
            DEFAULT_FILTER_COMPUTERS = 0x00000100,
            DEFAULT_FILTER_CONTACTS = 0x00000200
        }

        // enums   DSOP_FLAG
        public enum DSOP_FLAG
        {
            MULTISELECT = 0x00000001,

            SKIP_TARGET_COMPUTER_DC_CHECK = 0x00000002
        }

        /// <summary>
        /// These are uint constants because 0x80000000 is beyond the int range the enums above use.
        /// Each sets that high bit plus one distinct low bit, which sets them apart from the enum
        /// values: USERS here is 0x80000001, while DSOP_FILTER.INCLUDE_ADVANCED_VIEW is 1. Joining
        /// two keeps the high bit once: 0x80000001 | 0x80000002 gives 0x80000003.
        /// </summary>
        public const uint DSOP_DOWNLEVEL_FILTER_USERS = (0x80000000 | 0x00000001);
        public const uint DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = (0x80000000 | 0x00000002);
        public const uint DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = (0x80000000 | 0x00000004);
        public const uint DSOP_DOWNLEVEL_FILTER_COMPUTERS = (0x80000000 | 0x00000008);
        public const uint DSOP_DOWNLEVEL_FILTER_WORLD = (0x80000000 | 0x00000010);
        public const uint DSOP_DOWNLEVEL_FILTER_AUTHENTICATED_USER = (0x80000000 | 0x00000020);
        public const uint DSOP_DOWNLEVEL_FILTER_ANONYMOUS = (0x80000000 | 0x00000040);
        public const uint DSOP_DOWNLEVEL_FILTER_BATCH = (0x80000000 | 0x00000080);
        public const uint DSOP_DOWNLEVEL_FILTER_CREATOR_OWNER = (0x80000000 | 0x00000100);
        public const uint DSOP_DOWNLEVEL_FILTER_CREATOR_GROUP = (0x80000000 | 0x00000200);
        public const uint DSOP_DOWNLEVEL_FILTER_DIALUP = (0x80000000 | 0x00000400);
        public const uint DSOP_DOWNLEVEL_FILTER_INTERACTIVE = (0x80000000 | 0x00000800);
        public const uint DSOP_DOWNLEVEL_FILTER_NETWORK = (0x80000000 | 0x00001000);
        public const uint DSOP_DOWNLEVEL_FILTER_SERVICE = (0x80000000 | 0x00002000);
        public const uint DSOP_DOWNLEVEL_FILTER_SYSTEM = (0x80000000 | 0x00004000);
        public const uint DSOP_DOWNLEVEL_FILTER_EXCLUDE_BUILTIN_GROUPS = (0x80000000 | 0x00008000);
        public const uint DSOP_DOWNLEVEL_FILTER_TERMINAL_SERVER = (0x80000000 | 0x00010000);
        public const uint DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS = (0x80000000 | 0x00020000);
        public const uint DSOP_DOWNLEVEL_FILTER_LOCAL_SERVICE = (0x80000000 | 0x00040000);
        public const uint DSOP_DOWNLEVEL_FILTER_NETWORK_SERVICE = (0x80000000 | 0x00080000);
        public const uint DSOP_DOWNLEVEL_FILTER_REMOTE_LOGON = (0x80000000 | 0x00100000);
    }

    /// <summary>
    /// A plain record keyed by levelID. Every field is public and written as an element of the same
    /// name, and doNotBreakCycle and downloadFromMedias start at 0 like the others.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class evWLevelParameter
    {
        public int levelID;
        public string levelName = "";
        public int uploadTime1;
        public int uploadTime2;
        public int uploadTime3;
        public int uploadTime4;
        public int uploadEvery;
        public int uploadEveryFrom;
        public int uploadEveryTo;
        public int uploadForbid;
        public int daysNumber;
        public int doNotBreakCycle = 0;
        public int downloadFromMedias = 0;
    }



    /// <summary>
    /// Pairs a pcID with a dir string. dir starts as "" so a new object writes an empty element
    /// instead of leaving it out.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class evWSynchoDirectory
    {
        public int pcID;
        public string dir = "";
    }


}
