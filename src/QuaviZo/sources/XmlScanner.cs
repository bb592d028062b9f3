/*
 * Defines XML-serializable records for settings, room statistics, resources, logs and bookings,
 * plus five containers that save and load themselves as XML files or strings. Each of those
 * containers uses the same round trip. XmlSerializer writes through an indented UTF-8
 * XmlTextWriter into a MemoryStream, the bytes are decoded to a string, and File.CreateText writes
 * that string out. Loading reads the whole text, re-encodes it to UTF-8 bytes and deserializes
 * them into a new instance, returning null on failure. Several classes implement
 * INotifyPropertyChanged through XmlIgnore wrapper properties over the serialized public fields.
 * ressourceType and ressourceProperties copy themselves deeply, and ressource flattens itself into
 * a ressourceD.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Xsl;
using System.Data;
using System.Windows;
using System.Reflection;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Net.Mail;
using System.Data.SqlServerCe;


namespace QuaviZo.sources
{
    /// <summary>
    /// Settings record with an explicit root element name, saved by write and read by load. The
    /// constructor gives every string field an empty value, so a fresh instance serializes them as
    /// empty elements rather than leaving them out. dt keeps DateTime's default value.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [XmlRoot("generalParams1")]
    public class GeneralParams1
    {
        public int com;
        public string detecteur;
        public string commande;
        public DateTime dt;

        public GeneralParams1()
        {
            com = 0;
            detecteur = "";
            commande = "";
        }
        /// <summary>
        /// Decodes the whole array as UTF-8 and is the reverse of StringToUTF8ByteArray.
        /// SerializeObject uses it to turn the serializer's memory buffer into text for the file.
        /// </summary>
        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters, 0, characters.Length);
            return (constructedString);
        }
        /// <summary>
        /// Encodes the text as UTF-8 so that load can hand it to the deserializer through a
        /// MemoryStream.
        /// </summary>
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        // Serialize an object into an XML string         
        public static void SerializeObject(object pObject, string filename)
        {
            // Serialization and file writing sit in separate try blocks. If serialization throws,
            // XmlizedString keeps its empty value and the second block still creates or overwrites
            // the file, leaving it empty. The serializer is built for the runtime type of pObject,
            // so any XML-serializable object can be passed, not only GeneralParams1.
            string XmlizedString = "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                // BaseStream is the MemoryStream handed to the writer above, so ToArray yields the
                // bytes the serializer produced.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());
            }
            try
            {
                // File.CreateText replaces any existing file at this path and writes the string as
                // UTF-8.
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }
        /// <summary>
        /// Reads the whole file and returns a new GeneralParams1 built from it; the instance it is
        /// called on is left unchanged. Any failure, such as a missing file or malformed XML, is
        /// printed and null is returned, so callers must check for null.
        /// </summary>
        public GeneralParams1 load(string fname)
        {
            GeneralParams1 config = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                // When the text lacks the xsi namespace declaration, the root start tag is
                // replaced by an XML declaration plus a root element carrying the xsi and xsd
                // declarations. For example, "<generalParams1><com>3</com></generalParams1>"
                // becomes a declaration followed by "<generalParams1 xmlns:xsi=...
                // xmlns:xsd=...><com>3</com></generalParams1>". The match is literal, so a root
                // tag with attributes or different spacing is left as it is.
                int ix = XmlizedString.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (ix == -1)
                {
                    XmlizedString = XmlizedString.Replace("<generalParams1>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><generalParams1 xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
                config = new GeneralParams1();
                // The serializer is built for the receiver's runtime type and the result is cast
                // back to GeneralParams1.
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(XmlizedString));
                config = (GeneralParams1)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        /// <summary>
        /// SerializeObject already catches its own errors, so this outer catch is reached only by
        /// exceptions thrown outside its try blocks.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }

    }
    /// <summary>
    /// Parameter set with fixed default values. copie returns a fully independent copy because all
    /// three fields are value types.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class roomStatsParam
    {
        public int hdeb = 540;
        public int hfin = 1080;
        public bool week=false;
        public roomStatsParam copie()
        {
            roomStatsParam r = new roomStatsParam();
            r.hdeb = hdeb;
            r.hfin = hfin;
            r.week = week;
            return r;
        }
    }
    /// <summary>
    /// Request record. Each instance gets its own roomStatsParam and a default date range one year
    /// long. rsl starts null and error starts empty.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class roomStatsDemand
    {
        public int idRoom;
        public roomStatsParam rsp = new roomStatsParam();
        public DateTime dtStart = new DateTime(2017, 1, 1);
        public DateTime dtEnd = new DateTime(2018, 1, 1);
        public List<RoomStat> rsl;
        public string error = "";
    }
    /// <summary>
    /// Result record. The public fields are what XmlSerializer writes. The capitalised properties
    /// are marked XmlIgnore so the same values are not written twice, and they raise
    /// PropertyChanged when set. Assigning maxMinutes or totalMinutes directly changes the value
    /// without any notification.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class roomStatsResult : INotifyPropertyChanged
    {

        public int idRoom;
        public roomStatsParam rsp = new roomStatsParam();
        public DateTime dtStart = new DateTime(2017, 1, 1);
        public DateTime dtEnd = new DateTime(2018, 1, 1);
        public int tranches;
        public int[] tab;
        public int[] tabj;
        public string error = "";
        public int maxMinutes;
        [XmlIgnore]
        public int MaxMinutes
        {
            get { return maxMinutes;}
            set
            {
                maxMinutes = value;
                OnPropertyChanged("MaxMinutes");
            }
        }
        public int totalMinutes;
        [XmlIgnore]
        public int TotalMinutes
        {
            get { return totalMinutes; }
            set
            {
                totalMinutes = value;
                OnPropertyChanged("TotalMinutes");
            }
        }
        /// <summary>
        /// drs is not serialized, so after deserialization it is the empty list created by the
        /// field initializer.
        /// </summary>
        [XmlIgnore]
        public List<detailRoomStat> drs = new List<detailRoomStat>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. The setters pass
        /// their own property name so that listeners can tell which value changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Plain record made of read/write auto-properties, all of which XmlSerializer writes.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class detailRoomStat
    {
        public int id { get; set; }
        public DateTime dt { get; set; }
        public int tranche { get; set; }
        public int Value { get; set; }
        public detailRoomStat()
        {

        }
    }
    /// <summary>
    /// deviceName starts empty, so a new element serializes it as an empty element instead of
    /// omitting it.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class exchangeCacheServerElt
    {
        public int deviceID;
        public string deviceName;
        public exchangeCacheServerElt()
        {
            deviceName = "";
        }
    }
    /// <summary>
    /// Holds an on/off flag and a list of entries. The list is never null on a new instance, so
    /// callers can add to it right away.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class exchangeCacheServer
    {
        public bool activate;
        public List<exchangeCacheServerElt> elt=new List<exchangeCacheServerElt>();
    }
    /// <summary>
    /// The constructor sets every property to zero or an empty string, so no member of a new
    /// instance is null.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class mibelioProduct
    {
        public int Id { get; set; }
        public string imageURL { get; set; }
        public int idURL { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public float prix1 { get; set; }
        public float prix2 { get; set; }

        public mibelioProduct()
        {
            Id = 0;
            imageURL = "";
            idURL = 0;
            name = "";
            description = "";
            prix1 = 0;
            prix2 = 0;
        }
    }

    /// <summary>
    /// Plain record of auto-properties. Its string properties start null, so XmlSerializer leaves
    /// them out until they are set.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRILORUniteNotable
    {
        public string Name { get; set; }
        public DateTime dt { get; set; }
        
        public string unite { get; set; }
        public string Objet { get; set; }
        public int Color { get; set; }
        public int styleText { get; set; }
        public int order { get; set; }

        public int compteur { get; set; }
        public TORRILORUniteNotable()
        {

        }
    }
    /// <summary>
    /// Plain record of auto-properties with no initial values; its strings start null.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRILORUser
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public string email { get; set; }
        public int compteur { get; set; }
        public TORRILORUser()
        {

        }
    }
    /// <summary>
    /// Plain record of auto-properties with no initial values.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRILORParam
    {
        public string Name { get; set; }
        public string Param { get; set; }
        public int id { get; set; }
        public int compteur { get; set; }
        public TORRILORParam()
        {

        }
    }

    /// <summary>
    /// Plain record holding a timestamp and a counter.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRILORModified
    {
        public DateTime dt { get; set; }
        public int compteur { get; set; }
        public TORRILORModified()
        {

        }
    }

    /// <summary>
    /// Item stored in TELREVEXBookingConfirmations.Elts. id starts empty, while confirmed and dt
    /// keep their type defaults.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TELREVEXBookingConfirmation
    {
        public string id="";
        public bool confirmed;
        public DateTime dt;

    }


    /// <summary>
    /// Result record whose three lists start empty and are never null on a new instance.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class masterDBtoScheduleResult
    {
        public int scheduleLevel;
        public string scheduleName = "";
        public List<int> deviceIds = new List<int>();
        public List<string> deviceNames = new List<string>();
        public List<int> deviceLevelIds = new List<int>();

    }
    /// <summary>
    /// Command record. commande starts empty and deviceIds starts as an empty list.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class everyWhereMultiCommand
    {
        public int type;
        public string commande = "";
        public List<int> deviceIds = new List<int>();
    }
    /// <summary>
    /// Parameter pair. masterDbName starts null and is therefore omitted when serialized until it
    /// is set.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class masterDBtoScheduleParam
    {
        public string masterDbName;
        public int masterDBRecordId;
    }
    /// <summary>
    /// Container with root element TELREVEXBookingConfirmations. Elts is written as an Elts element
    /// holding one TELREVEXBookingConfirmation element per entry. Unlike GeneralParams1.load,
    /// loading here does not patch in namespace declarations.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [XmlRoot("TELREVEXBookingConfirmations")]
    public class TELREVEXBookingConfirmations
    {
        public List<TELREVEXBookingConfirmation> Elts = new List<TELREVEXBookingConfirmation>();
        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        // Serialize an object into an XML string         
        public static void SerializeObject(object pObject, string filename)
        {
            // Every step is inside one try block. If serialization throws before File.CreateText,
            // any existing file is left as it was, and the error is printed.
            try
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());



                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
                sw.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());

            }
        }
        /// <summary>
        /// Returns a new instance read from the file, or null after printing the error on any
        /// failure.
        /// </summary>
        public TELREVEXBookingConfirmations load(string fname)
        {
            TELREVEXBookingConfirmations config = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                config = new TELREVEXBookingConfirmations();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(XmlizedString));
                config = (TELREVEXBookingConfirmations)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        /// <summary>
        /// Same as load but takes XML text directly. A null or malformed string is caught and
        /// yields null.
        /// </summary>
        public TELREVEXBookingConfirmations loadFromString(string s)
        {
            TELREVEXBookingConfirmations config = null;
            try
            {
                config = new TELREVEXBookingConfirmations();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(s));
                config = (TELREVEXBookingConfirmations)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        /// <summary>
        /// Saves this instance through the static SerializeObject.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }
    /// <summary>
    /// Plain record of string properties plus a counter; all strings start null.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRIDORSite
    {
        public string Name { get; set; }
        public string Centre { get; set; }
        public string Designation { get; set; }
        public string Centre1 { get; set; }
        public string fermetures { get; set; }
        public string jour { get; set; }
        public string specialite { get; set; }
        public string horaire { get; set; }
        public string telephone { get; set; }
        public int compteur { get; set; }
        public TORRIDORSite()
        {

        }
    }
    /// <summary>
    /// Link record of three integer properties.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRIDORSiteUser
    {
        public int compteur { get; set; }
        public int idSite { get; set; }
        public int idUser { get; set; }

        public TORRIDORSiteUser()
        {

        }
    }
    /// <summary>
    /// Item type for TORRIDORFile.Items. fermetures starts empty so it is always written.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRIDORFile1
    {
        public string fermetures = "";
    }
    /// <summary>
    /// Item type for TORRIDORFile.Items1. All four strings start empty so they are always written.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TORRIDORFile2
    {
        public string jour="";
        public string specialite="";
        public string horaire="";
        public string telephone="";
    }
    /// <summary>
    /// Container whose lists use renamed elements. One entry in each list serializes as
    /// &lt;ITEMS&gt;&lt;ITEM&gt;&lt;fermetures&gt;…&lt;/fermetures&gt;&lt;/ITEM&gt;&lt;/ITEMS&gt;
    /// and &lt;ITEMS1&gt;&lt;ITEM1&gt;&lt;jour&gt;…&lt;/jour&gt;…&lt;/ITEM1&gt;&lt;/ITEMS1&gt;.
    /// Name, Centre and Designation follow as plain elements.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [XmlRoot("TORRIDORFile")]
    public class TORRIDORFile
    {
        public string Name="";
        public string Centre="";
        public string Designation="";
        [XmlArray("ITEMS"), XmlArrayItem("ITEM")]
        public List<TORRIDORFile1> Items = new List<TORRIDORFile1>();
        [XmlArray("ITEMS1"), XmlArrayItem("ITEM1")]
        public List<TORRIDORFile2> Items1 = new List<TORRIDORFile2>();

        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        // Serialize an object into an XML string         
        public static void SerializeObject(object pObject, string filename)
        {
            // Uses the same single-try write as TELREVEXBookingConfirmations. A serialization
            // failure leaves any existing file untouched.
            try
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());



                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
                sw.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reads the whole file into a new TORRIDORFile; returns null after printing the error on
        /// any failure.
        /// </summary>
        public TORRIDORFile load(string fname)
        {
            TORRIDORFile config = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                config = new TORRIDORFile();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(XmlizedString));
                config = (TORRIDORFile)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        /// <summary>
        /// Deserializes XML text directly, with no namespace patching. A null or malformed string
        /// yields null.
        /// </summary>
        public TORRIDORFile loadFromString(string s)
        {
            TORRIDORFile config = null;
            try
            {
                config = new TORRIDORFile();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(s));
                config = (TORRIDORFile)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }
    /// <summary>
    /// Settings record with boolean switches that default to false, plus default folder, preset and
    /// extension strings. It has no XmlRoot attribute, so its root element takes the class name.
    /// </summary>
    public class encodeToLowResParams
    {
        public bool mustUseExpressionEncoder;
        public bool mustUseVLC;
        public bool mustUseVLCForPublishWEB;
        public bool mustConvertPPTtoHTML5;
        public bool serviceMode;
        public bool mustGenerateIISSmoothStreamingFiles;
        public bool presetsList;
        public string powerPointDir = @"C:\Program Files\Microsoft Office 15\root\office15";
        public string presetName = "VC-1 Windows Mobile";
        public string presetIISSmoothStreamingName = "Diffusion en continu lisse IIS H.264 - CBR 720p";
        public bool thumbNailByWindows = true;
        public string tempDir = "";
        public string nomExtensionVign = ".wmv";


        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        // Serialize an object into an XML string         
        public static void SerializeObject(object pObject, string filename)
        {
            // Serializes and writes the file in one try block, so a serialization error prevents
            // the file from being created.
            try
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());



                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Returns a new instance read from the file, or null after printing the error.
        /// </summary>
        public encodeToLowResParams load(string fname)
        {
            encodeToLowResParams config = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                config = new encodeToLowResParams();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(XmlizedString));
                config = (encodeToLowResParams)xs.Deserialize(memoryStream);

            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return config;
        }
        /// <summary>
        /// Saves this instance through the static SerializeObject.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }
    /// <summary>
    /// Property description attached to a ressourceType; pProps starts as an empty list.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressourceProperties
    {
        public int pnum;
        public string pName = "";
        public int pType;
        public List<string> pProps = new List<string>();
        public int uniqueID;
        public ressourceProperties()
        {

        }
        /// <summary>
        /// Copies the scalar fields and builds a new pProps list. Editing the copy's list does not
        /// affect the original; the strings themselves are immutable and are shared.
        /// </summary>
        public ressourceProperties copy()
        {

            ressourceProperties p = new ressourceProperties();
            p.pType = pType;
            p.uniqueID = uniqueID;
            p.pnum = pnum;
            p.pName = pName;
            if (pProps.Count > 0)
            {
                for (int i = 0; i < pProps.Count; i++)
                {
                    p.pProps.Add(pProps[i]);
                }
            }
            return p;
        }
    }
    /// <summary>
    /// Resource type holding a list of property descriptions. rName is the serialized field. Name
    /// is an XmlIgnore wrapper over it that raises PropertyChanged when set.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressourceType :INotifyPropertyChanged
    {
        public string logoID = "";
        public int rType;
        public string rName = "";
        public int categorie;
        public List<ressourceProperties> props = new List<ressourceProperties>();

        [XmlIgnore]
        public string Name
        {
            get { return  rName; }
            set
            {
                rName = value;
                OnPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Deep copy: each ressourceProperties is copied through its own copy method, so the two
        /// props lists share no elements. Event subscribers are not carried over.
        /// </summary>
        public ressourceType copy()
        {
            ressourceType r = new ressourceType();
            r.rType = rType;
            r.categorie = categorie;
            r.logoID = logoID;
            r.rName = rName;
            if (props.Count > 0)
            {
                for (int i = 0; i < props.Count; i++)
                {
                    r.props.Add(props[i].copy());
                }
            }
            return r;
        }
    }
    /// <summary>
    /// Root container for the ressource types. Unlike the other containers, its save path is built
    /// on saveMyXMLToString and its file load delegates to loadFromString.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressourceTypeMaster
    {
        public List<ressourceType> ressources = new List<ressourceType>(); 
        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters, 0, characters.Length);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        // Serialize an object into an XML string         
        public string saveMyXMLToString()
        {
            // Returns the indented XML of this instance, or an empty string if serialization
            // throws.
            string XmlizedString = "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, this);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());

            }
            return XmlizedString;
        }
        public void SerializeObject(object pObject, string filename)
        {
            // The XML comes from saveMyXMLToString for this instance. If that step failed, the
            // file is still created and holds an empty string.
            string XmlizedString = saveMyXMLToString();
            try
            {
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
                sw.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());

            }
        }
        /// <summary>
        /// Applies the same namespace patch as GeneralParams1.load, adding the xsi and xsd
        /// declarations when the literal root tag lacks them, then deserializes the text. Returns
        /// null on a null string, malformed XML or any other failure.
        /// </summary>
        public ressourceTypeMaster loadFromString(string s)
        {
            ressourceTypeMaster config = null;
            try
            {
                int ix = s.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (ix == -1)
                {
                    s = s.Replace("<ressourceTypeMaster>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><ressourceTypeMaster xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
            
                config = new ressourceTypeMaster();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(s));
                config = (ressourceTypeMaster)xs.Deserialize(memoryStream);
            }
            catch (Exception e)
            {
                string s11 = "in EcranCommandParams load: " + e.Message.ToString();
            }
            return config;
        }
        /// <summary>
        /// Reads the file and hands its text to loadFromString, so file input and string input go
        /// through identical handling. Returns null if either step fails.
        /// </summary>
        public ressourceTypeMaster load(string path)
        {
            ressourceTypeMaster config = null;
            try
            {
                StreamReader sr = new StreamReader(path);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                config = loadFromString(XmlizedString);
            }
            catch (Exception e)
            {
                string s11 = "in EcranCommandParams load: " + e.Message.ToString();
            }
            return config;
        }
        /// <summary>
        /// Saves this instance to fname through SerializeObject.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                string s11 = "error in EcranCommandParams write: " + e.Message.ToString();
            }
        }
    }

    /// <summary>
    /// Validation record whose date and strings start at fixed defaults, so no member is null on a
    /// new instance.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class databaseValidation
    {
        public int id;
        public int recordId;
        public int databaseId;
        public int databaseLevelId;
        public int type;
        public string databaseName = "";
        public DateTime dt = new DateTime(1900, 1, 1);
        public string Param1 = "", Param2 = "";

    }
    /// <summary>
    /// Message record. The six XmlIgnore members are never persisted; after deserialization they
    /// hold null or an empty string until the caller fills them in.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressourceMess
    {
        public int id;
        public int idRoom;
        public int idBat;
        public int idBElt;
        public int categorie;
        public int Type;
        public string Name="";
        public DateTime dt = new DateTime(1900, 1, 1);
        public string Param1 = "", Param2 = "", Param3 = "", Param4 = "", Param5 = "";
        [XmlIgnore]
        public TVTBookingElt t;
        [XmlIgnore]
        public Batiment bat;
        [XmlIgnore]
        public Room r;
        [XmlIgnore]
        public string typeIncident = "";
        [XmlIgnore]
        public string info = "";
        [XmlIgnore]
        public string maDate = "";
    }
    [Obfuscation(Exclude = true)]
    public class logsStats
    {
        public int id;
        public int idUser;
        public int compteur1;
        public int compteur2;
        public int compteur3;
        public int compteur4;
        public DateTime dt = new DateTime(1900, 1, 1);
        public string Param1 = "", Param2 = "";

    }
    [Obfuscation(Exclude = true)]
    public class logs
    {
        public int id;
        public int type;
        public int idElt;
        public int idUser;
        public DateTime dt = new DateTime(1900, 1, 1);
        public string Param1 = "", Param2 = "";
    }
    /// <summary>
    /// Resource record. rt is serialized as a nested ressourceType element along with the other
    /// public fields.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressource : INotifyPropertyChanged
    {
        public int id;
        public int Type;
        public string Name = "";
        public string Param1 = "", Param2 = "", Param3 = "", Param4 = "", Param5 = "";
        public bool modifs = false;
        public int ownerId;
        public int ownerType;
        public int Flags;
        public ressourceType rt;
        /// <summary>
        /// Returns the name of the linked ressourceType, or "error" when rt is null. The setter
        /// discards its value, so XmlSerializer writes this property but reading it back has no
        /// effect.
        /// </summary>
        public string NameWPF
        {
            get
            {
                if (rt != null)
                {
                    return rt.Name;
                }
                return "error";
            }
            set { }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Flattens this resource into a ressourceD. rt must be non-null because its categorie is
        /// read. idRoom, idBat and idBElt are left at zero, and modifs, ownerId, ownerType and
        /// Flags are not carried over.
        /// </summary>
        public ressourceD copie()
        {
            ressourceD r = new ressourceD();
            r.id = id;
            r.categorie = rt.categorie;
            r.Name = Name;
            r.Type = Type;
            r.Param1 = Param1;
            r.Param2 = Param2;
            r.Param3 = Param3;
            r.Param4 = Param4;
            r.Param5 = Param5;
            return r;
        }
    }
    /// <summary>
    /// Flat resource record carrying location ids; ressource.copie fills every field except the
    /// three ids at the end.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ressourceD
    {
        public int id;
        public int categorie;
        public string Name = "";
        public int Type;
        public string Param1 = "", Param2 = "", Param3 = "", Param4 = "", Param5 = "";
        public int idRoom;
        public int idBat;
        public int idBElt;
    }
}
