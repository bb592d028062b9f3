/*
 * Defines the XML-serialized model of a design together with its load and save logic, plus several
 * smaller serializable types. XMLDesign.load reads a file, adds the xsi/xsd namespace declarations
 * to the root tag when they are missing, and deserializes it. It then makes two more passes: each
 * page object's and each XMLBDD's base64 Core is decoded into inner XML, and that XML is
 * deserialized into a typed object. save serializes the current instance, creates the missing
 * parent folders and writes the text out. TVToolsPDFVSettings and DesignList repeat a simpler
 * read/write pattern. The myRecord, myRecordL and myField types form a tree of records that can be
 * deep-copied with copie.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace QuaviZo.sources
{
    /// <summary>
    /// Root of the design file, serialized as the element XMLDesign. Failures in load, save and
    /// creeTousDirectory never throw to the caller. They are written as text into error on the
    /// instance whose method was called, so callers must check that field after each call.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("XMLDesign")]
    [Obfuscation(Exclude = true)]
    public class XMLDesign
    {		
		/// <summary>
		/// Design-level parameters, read from and written to the PARAMS element.
		/// </summary>
		[XmlElement("PARAMS")]
        public XMLDesignParam myparam = new XMLDesignParam();
	
		/// <summary>
		/// Pages, stored in a PAGES wrapper element with one PAGE child per entry. load fills the
		/// typed objg of each page object from this list.
		/// </summary>
		[XmlArray("PAGES"), XmlArrayItem("PAGE")]
        public List<XMLDesignPages> page = new List<XMLDesignPages>();

		/// <summary>
		/// Entries in the XMLBDDS wrapper, one XMLBDD element each. Each entry's Core is decoded by
		/// the third pass of load.
		/// </summary>
		[XmlArray("XMLBDDS"), XmlArrayItem("XMLBDD")]
        public List<XMLBDD> xmlBDD = new List<XMLBDD>();

		/// <summary>
		/// Holds the last failure message and is excluded from the XML. Nothing here clears it on
		/// success, so a message can remain from an earlier call.
		/// </summary>
		[XmlIgnore()]
        public String error = "";

		/// <summary>
		/// Encodes the string as UTF-8 bytes with no byte-order mark, so deserializers can read it
		/// from a MemoryStream.
		/// </summary>
		public byte[] StringToUTF8ByteArray(String pXmlString)	{
			UTF8Encoding encoding = new UTF8Encoding();
			Byte[] byteArray = encoding.GetBytes(pXmlString);
			return byteArray;
		}    

        /// <summary>
        /// Creates one folder if it does not exist yet. Any failure is silently ignored, so the
        /// caller cannot tell whether the folder was created.
        /// </summary>
        public void TVTCreateDirectory(String dir)
        {
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Creates every folder along a backslash-separated path, except the last part, which is
        /// taken to be the file name. For example, "C:\a\b\f.xml" gives temp "C:" first, then
        /// creates "C:\a" and "C:\a\b", and stops when "f.xml" has no more backslash.
        /// </summary>
        public void creeTousDirectory(String filename)
        {
            try
            {
                String rootpath = filename;
                String temp;
                int next;
                // For a UNC path such as "\\srv\share\d\f", the search for a backslash starts
                // after the two leading ones. So the first part is "\\srv", and the first folder
                // created is "\\srv\share".
                if (rootpath.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase))
                    next = rootpath.IndexOf('\\', 2);
                else
                    next = rootpath.IndexOf('\\');
                // temp is the path built so far, and rootpath is what remains to split. The first
                // part, such as a drive "C:", is never created itself.
                temp = rootpath.Substring(0, (int)next);
                rootpath = rootpath.Substring((int)next + 1);
                if (next != -1)
                {
                    next = rootpath.IndexOf('\\');
                    temp = temp + '\\' + rootpath.Substring(0, next);
                    rootpath = rootpath.Substring(next + 1);
                    TVTCreateDirectory(temp);
                    next = rootpath.IndexOf('\\');
                    // Each loop pass adds one more part to temp and creates that folder. The loop
                    // ends when the remaining text holds no backslash, which is the file name.
                    while (next != -1)
                    {
                        temp = temp + '\\' + rootpath.Substring(0, next);
                        rootpath = rootpath.Substring(next + 1);
                        TVTCreateDirectory(temp);
                        next = rootpath.IndexOf('\\');
                    }
                }

            }
            catch (System.Exception e)
            {
                // Errors are recorded here instead of thrown, so save goes on and tries to write
                // the file anyway.
                error = "error in creeTousDirectory1: " + e.Message;
            }
        }

        /// <summary>
        /// Returns a new XMLDesign read from the file; the instance it is called on is left
        /// unchanged apart from error. The method runs three separate try blocks, so a failure
        /// while decoding objects still returns the partly decoded design. It returns null only if
        /// the first read or deserialization fails.
        /// </summary>
        public XMLDesign load(String filename)
		{
            XMLDesign myDesign = null;
            try
			{	
                StreamReader sr = new StreamReader(filename, Encoding.UTF8);
                String xmlString = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				// XmlSerializer output carries the xsi/xsd declarations on the root. When the file
				// lacks them, they are added to a bare "<XMLDesign>" tag. A root tag that already
				// has other attributes is left as it is.
				int x = xmlString.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
				if (x==-1)
                {
                    xmlString = xmlString.Replace("<XMLDesign>", "<XMLDesign xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
                // Every "¤." sequence in the file is collapsed to "¤" before parsing.
                xmlString = xmlString.Replace("¤.", "¤");
                XmlSerializer serializer = new XmlSerializer(typeof(XMLDesign));
				MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xmlString));
                // Deserializing from the string's UTF-8 bytes rather than the file keeps the text
                // edits above.
                myDesign = (XMLDesign)serializer.Deserialize(memoryStream);
            }
			catch (System.Exception e) { error = "fail to load " + filename + " error:" + e.Message; }
            // Second pass: a single try wraps all pages. The first exception stops the decoding of
            // every remaining object on every page, and it overwrites any message set by the first
            // pass.
            try
            {
                if (myDesign != null && myDesign.page != null && myDesign.page.Count > 0)
                {
                    for (int k = 0; k < myDesign.page.Count; k++)
                    {
                        XMLDesignPages tp = (XMLDesignPages)myDesign.page[k];
                        // nbreObjet, not the list size, bounds the loop, so it must not exceed the
                        // number of entries in objets. A larger value throws an index error that
                        // ends this pass through the catch below.
                        if (tp != null && tp.nbreObjet > 0)
                        {
                            for (int j = 0; j < tp.nbreObjet; j++)
                            {
                                XMLDesignObject o = (XMLDesignObject)tp.objets[j];
                                if (o != null && o.Core != "")
                                {
                                    // Core holds base64 of UTF-8 XML. Invalid base64 throws a
                                    // FormatException, which is caught below.
                                    byte[] decodedBytes = Convert.FromBase64String(o.Core);
                                    o.decodedCore = System.Text.Encoding.UTF8.GetString(decodedBytes);
                                    // typeObjet picks the inner root type: 1 XMLDesignFond, 2
                                    // XMLDesignImage, 3 XMLDesignAnim, 4 XMLDesignVideo, 5
                                    // XMLDesignSon, 6 XMLDesignTexte. Any other value leaves only
                                    // decodedCore set and objg untouched. Each case adds the
                                    // namespace declarations to its own bare root tag, just as the
                                    // outer file does.
                                    switch (o.typeObjet)
                                    {
                                        case 1:// fond
                                            int u = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (u == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignFond>", "<XMLDesignFond xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializerf = new XmlSerializer(typeof(XMLDesignFond));
                                            MemoryStream memoryStreamf = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignFond ff = (XMLDesignFond)serializerf.Deserialize(memoryStreamf);
                                            if (ff == null)
                                            {
                                                ff = new XMLDesignFond();
                                                // A null result is turned into an exception that
                                                // carries the object and page indices and the
                                                // decoded XML, so the message in error can locate
                                                // the bad object.
                                                throw new System.Exception("error in deserialize objet fond " + j.ToString() + " in page " + k.ToString() + " XML:" + o.decodedCore);
                                            }
                                            o.objg = ff;
                                            break;
                                        case 2:// image
                                            int ux = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (ux == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignImage>", "<XMLDesignImage xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializeri = new XmlSerializer(typeof(XMLDesignImage));
                                            MemoryStream memoryStreami = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignImage oi = (XMLDesignImage)serializeri.Deserialize(memoryStreami);
                                            if (oi == null)
                                            {
                                                oi = new XMLDesignImage();
                                                throw new System.Exception("error in deserialize objet image " + j.ToString() + " in page " + k.ToString() + " XML:" + o.decodedCore);
                                            }
                                            o.objg = oi;
                                            break;
                                        case 3:// anim
                                            int u2 = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (u2 == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignAnim>", "<XMLDesignAnim xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializera = new XmlSerializer(typeof(XMLDesignAnim));
                                            MemoryStream memoryStreama = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignAnim fa = (XMLDesignAnim)serializera.Deserialize(memoryStreama);
                                            if (fa == null)
                                            {
                                                fa = new XMLDesignAnim();
                                                throw new System.Exception("error in deserialize objet Anim " + j.ToString() + " in page " + k.ToString()+" XML:"+ o.decodedCore);
                                            }
                                            o.objg = fa;
                                            break;
                                        case 4:// video
                                            int u3 = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (u3 == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignVideo>", "<XMLDesignVideo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializerv = new XmlSerializer(typeof(XMLDesignVideo));
                                            MemoryStream memoryStreamv = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignVideo fv = (XMLDesignVideo)serializerv.Deserialize(memoryStreamv);
                                            if (fv == null)
                                            {
                                                fv = new XMLDesignVideo();
                                                throw new System.Exception("error in deserialize objet Video " + j.ToString() + " in page " + k.ToString() + " XML:" + o.decodedCore);
                                            }
                                            o.objg = fv;
                                            break;
                                        case 5:// son
                                            int u4 = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (u4 == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignSon>", "<XMLDesignSon xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializers = new XmlSerializer(typeof(XMLDesignSon));
                                            MemoryStream memoryStreams = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignSon fs = (XMLDesignSon)serializers.Deserialize(memoryStreams);
                                            if (fs == null)
                                            {
                                                fs = new XMLDesignSon();
                                                throw new System.Exception("error in deserialize objet Son " + j.ToString() + " in page " + k.ToString() + " XML:" + o.decodedCore);
                                            }
                                            o.objg = fs;
                                            break;
                                        case 6:// texte
                                            int u1 = o.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                                            if (u1 == -1)
                                            {
                                                o.decodedCore = o.decodedCore.Replace("<XMLDesignTexte>", "<XMLDesignTexte xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                                            }
                                            XmlSerializer serializer1 = new XmlSerializer(typeof(XMLDesignTexte));
                                            MemoryStream memoryStream1 = new MemoryStream(StringToUTF8ByteArray(o.decodedCore));
                                            XMLDesignTexte f1 = (XMLDesignTexte)serializer1.Deserialize(memoryStream1);
                                            if (f1 == null)
                                            {   
                                                f1 = new XMLDesignTexte();
                                                throw new System.Exception("error in deserialize objet texte " + j.ToString() + " in page " + k.ToString()+" XML:"+ o.decodedCore);
                                            }

                                            // A text object holds three more base64 fields, RTF,
                                            // HTML and CTXT. Each non-empty one is decoded as
                                            // UTF-8 into its matching decoded field, and an empty
                                            // or null one leaves that field unset.
                                            if (f1.RTF != null && f1.RTF != "")
                                            {
                                                byte[] decodedBytesRTF = Convert.FromBase64String(f1.RTF);
                                                f1.decodedRTF = System.Text.Encoding.UTF8.GetString(decodedBytesRTF);
                                            }
                                            if (f1.HTML != null && f1.HTML != "")
                                            {
                                                byte[] decodedBytesHTML = Convert.FromBase64String(f1.HTML);
                                                f1.decodedHTML = System.Text.Encoding.UTF8.GetString(decodedBytesHTML);
                                            }
                                            if (f1.CTXT != null && f1.CTXT != "")
                                            {
                                                byte[] decodedBytesCTXT = Convert.FromBase64String(f1.CTXT);
                                                f1.decodedCTXT = System.Text.Encoding.UTF8.GetString(decodedBytesCTXT);
                                            }

                                            o.objg = f1;
                                            break;
                                    }                                   
                                }
                            }             
                        }
                    }
                }
			}
			catch (System.Exception e) { error = "fail to load " + filename + " error:" + e.Message; }
            // Third pass: decodes each XMLBDD's Core into an XMLDesignBDD in the same way. It has
            // its own try, so it runs even when the object pass failed, and its message starts
            // with "fail to load1" to tell the two apart.
            try
            {
                if (myDesign != null && myDesign.xmlBDD != null && myDesign.xmlBDD.Count > 0)
                {
                    for (int j = 0; j < myDesign.xmlBDD.Count; j++)
                    {
                        XMLBDD xb = (XMLBDD)myDesign.xmlBDD[j];
                        // An entry with an empty Core is skipped and keeps xmlDesignBDD unset.
                        if (xb != null && xb.Core != "")
                        {
                            byte[] decodedBytes = Convert.FromBase64String(xb.Core);
                            xb.decodedCore = System.Text.Encoding.UTF8.GetString(decodedBytes);
                            int u1 = xb.decodedCore.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                            if (u1 == -1)
                            {
                                xb.decodedCore = xb.decodedCore.Replace("<XMLDesignBDD>", "<XMLDesignBDD xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                            }
                            XmlSerializer serializer1 = new XmlSerializer(typeof(XMLDesignBDD));
                            MemoryStream memoryStream1 = new MemoryStream(StringToUTF8ByteArray(xb.decodedCore));
                            XMLDesignBDD f1 = (XMLDesignBDD)serializer1.Deserialize(memoryStream1);
                            if (f1 == null)
                            {
                                f1 = new XMLDesignBDD();
                                throw new System.Exception("error in deserialize XMLDesignBDD " + j.ToString() + " XML:" + xb.decodedCore);
                            }
                            xb.xmlDesignBDD = f1;
                        }
                    }
                }
            }
            catch (System.Exception e) { error = "fail to load1 " + filename + " error:" + e.Message; }
            // May be null, or a design whose objects were only partly decoded. Check error to tell
            // these cases from a full success.
            return myDesign;

		}
		/// <summary>
		/// Writes this instance as indented UTF-8 XML to the file, creating its parent folders
		/// first. Any failure is stored in error instead of thrown.
		/// </summary>
		public void save(String filename)
		{
			try
			{
				String result = null;	
				System.IO.MemoryStream mem = new System.IO.MemoryStream();               
                XmlSerializer serializer = new XmlSerializer(typeof(XMLDesign));
                // Serializing into memory first means the file is only created once serialization
                // has succeeded.
                XmlTextWriter xtw = new XmlTextWriter(mem, Encoding.UTF8);
                xtw.Formatting = Formatting.Indented;
                serializer.Serialize(xtw, this);
                mem = (MemoryStream)xtw.BaseStream;
               	result = UTF8ByteArrayToString(mem.ToArray());
                // Parent folders must exist before File.CreateText. Otherwise it throws
                // DirectoryNotFoundException.
                creeTousDirectory(filename);
                // File.CreateText replaces an existing file of the same name.
                StreamWriter sw = File.CreateText(filename);
				sw.Write(result);
				sw.Close();
				sw.Dispose();
			}
			catch (System.Exception e) { error = "fail to save " + filename + " error:" + e.Message; }
		}

		/// <summary>
		/// Decodes the whole array as UTF-8; save uses it to turn the serialized bytes back into
		/// text.
		/// </summary>
		public String UTF8ByteArrayToString(Byte[] characters)	{      
			UTF8Encoding encoding = new UTF8Encoding();
			String constructedString = encoding.GetString(characters,0,characters.Length);
			return (constructedString);
		}
    }

    /// <summary>
    /// Holds only public fields, so XmlSerializer writes each one as an element of the same name.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ScheduleListElt
    {
        public System.Collections.Generic.List<String> name = new System.Collections.Generic.List<String>();
        public System.Collections.Generic.List<int> type = new System.Collections.Generic.List<int>();
        public int subLevelIndex;
        public int id;
        public string levelName = "";
    }
    /// <summary>
    /// Plain data holder with public fields only; it has no behavior.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TVTSyncFile
    {
        public int type;
        public string name = "";
        public bool doit;
    }
    /// <summary>
    /// Settings object with its own XML read and write. The static helpers serialize any object,
    /// and load returns a new instance without changing the one it is called on.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TVToolsPDFVSettings
    {
        public int hwnd;
        public int dpi;
        public int taillex;
        public int tailley;
        public int modeAndroid;
        public int start;
        public int end;
        public String pdfName = "";
        public String priveTemp = "";
        public String fullName = "";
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
        /// Serializes any object by its runtime type into indented UTF-8 XML and writes it to the
        /// file. Errors go only to the console.
        /// </summary>
        public static void SerializeObject(Object pObject, String filename)
        {
            // The two steps have separate try blocks. If serialization throws, result stays "" and
            // the second step still creates the file, leaving it empty.
            String result = "";
            try
            {
                System.IO.MemoryStream mem = new System.IO.MemoryStream();
                XmlSerializer serializer = new XmlSerializer(pObject.GetType());
                XmlTextWriter xtw = new XmlTextWriter(mem, Encoding.UTF8);
                xtw.Formatting = Formatting.Indented;
                serializer.Serialize(xtw, pObject);
                mem = (MemoryStream)xtw.BaseStream;
                result = UTF8ByteArrayToString(mem.ToArray());
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
            try
            {
                StreamWriter sw = File.CreateText(filename);
                sw.Write(result);
                sw.Close();
                sw.Dispose();
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }
        /// <summary>
        /// Reads and deserializes the file; on any exception it returns null without reporting
        /// anything to the caller.
        /// </summary>
        public TVToolsPDFVSettings load(String path)
        {
            TVToolsPDFVSettings eCommandParams = null;
            try
            {
                StreamReader sr = new StreamReader(path);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                // When the namespace declarations are missing, the bare root tag is replaced by an
                // XML declaration plus the tag carrying the xsi/xsd namespaces.
                int pos2 = xmlString.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (pos2 == -1)
                {
                    xmlString = xmlString.Replace("<TVToolsPDFVSettings>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><TVToolsPDFVSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
                eCommandParams = new TVToolsPDFVSettings();
                // Uses the runtime type of this instance, so when called on a derived type the XML
                // is read as that type.
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(TVToolsPDFVSettings.StringToUTF8ByteArray(xmlString));
                eCommandParams = (TVToolsPDFVSettings)serializer.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                String tst = "in EcranCommandParams load: " + e.Message.ToString();
            }
            return eCommandParams;
        }
        /// <summary>
        /// Saves this instance to fname through SerializeObject, which already catches its own
        /// errors and writes them to the console.
        /// </summary>
        public void write(String fname)
        {
            try
            {
                TVToolsPDFVSettings.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                String tst = "error in EcranCommandParams write: " + e.Message.ToString();
            }
        }
    }
    //--------------------designlist
    [XmlRoot("DesignListItem")]
    [Obfuscation(Exclude = true)]
    public class DesignListItem
    {
        /// <summary>
        /// One list entry with two strings, each written as an element of the same name.
        /// </summary>
        public string name = "";
        public string date = "";
    }
    /// <summary>
    /// Holds the list of DesignListItem entries and reads and writes it with the same pattern as
    /// TVToolsPDFVSettings.
    /// </summary>
    [XmlRoot("DesignList")]
    [Obfuscation(Exclude = true)]
    public class DesignList
    {
        /// <summary>
        /// Written as a DesignListItems wrapper element with one DesignListItem child per entry.
        /// </summary>
        [XmlArray("DesignListItems"), XmlArrayItem("DesignListItem")]
        public List<DesignListItem> itemList = new List<DesignListItem>();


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
        /// Same two-step write as in TVToolsPDFVSettings. If serialization fails, an empty file is
        /// still created.
        /// </summary>
        public static void SerializeObject(Object pObject, String filename)
        {
            String result = "";
            try
            {
                System.IO.MemoryStream mem = new System.IO.MemoryStream();
                XmlSerializer serializer = new XmlSerializer(pObject.GetType());
                XmlTextWriter xtw = new XmlTextWriter(mem, Encoding.UTF8);
                xtw.Formatting = Formatting.Indented;
                serializer.Serialize(xtw, pObject);
                mem = (MemoryStream)xtw.BaseStream;
                result = UTF8ByteArrayToString(mem.ToArray());
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
            try
            {
                StreamWriter sw = File.CreateText(filename);
                sw.Write(result);
                sw.Close();
                sw.Dispose();
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }
        /// <summary>
        /// Returns a new DesignList read from path, or null on any failure; the instance it is
        /// called on is not changed.
        /// </summary>
        public DesignList load(String path)
        {
            DesignList eCommandParams = null;
            try
            {
                StreamReader sr = new StreamReader(path);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                int pos2 = xmlString.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (pos2 == -1)
                {
                    xmlString = xmlString.Replace("<DesignList>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><DesignList xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
                eCommandParams = new DesignList();
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(DesignList.StringToUTF8ByteArray(xmlString));
                eCommandParams = (DesignList)serializer.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                String tst = "in EcranCommandParams load: " + e.Message.ToString();
            }
            return eCommandParams;
        }
        /// <summary>
        /// Saves this list to fname through SerializeObject.
        /// </summary>
        public void write(String fname)
        {
            try
            {
                DesignList.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                String tst = "error in EcranCommandParams write: " + e.Message.ToString();
            }
        }
    }
    //--------------------
    [Obfuscation(Exclude = true)]
    public class myRecordL
    {
        /// <summary>
        /// Deep copy: each myRecord is copied with its own copie, which in turn copies its nested
        /// myRecordL lists. The recursion ends at records whose recordls is empty.
        /// </summary>
        public myRecordL copie()
        {
            myRecordL tmp = new myRecordL();
            if (this.records.Count > 0)
            {
                for (int i = 0; i < this.records.Count; i++)
                {
                    tmp.records.Add(this.records[i].copie());
                }
            }
            return tmp;
        }

        public myRecordL()
        {
        }

        /// <summary>
        /// Records of this list; each record can hold further lists, which forms a tree.
        /// </summary>
        public System.Collections.Generic.List<myRecord> records = new System.Collections.Generic.List<myRecord>();
    }

    /// <summary>
    /// Record ordered only by order. id and place play no part in comparisons.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class myRecordO : IComparable
    {
        public int id;
        public int order;
        public int place;
        /// <summary>
        /// Implemented explicitly, so it is reached only through IComparable, for example by
        /// List.Sort or Array.Sort. Two records with the same order compare as equal. A
        /// non-myRecordO argument throws InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            myRecordO obj2 = (myRecordO)obj;
            int value = this.order.CompareTo(obj2.order);
            return value;
        }

        public myRecordO()
        {
        }
    }

    [Obfuscation(Exclude = true)]
    public class myRecord
    {
        public myRecord()
        {
        }
        /// <summary>
        /// Copies val, id, vign, mval and mid, and deep-copies recordls. mfl and mvign are not
        /// copied, so the copy has false and "" for them.
        /// </summary>
        public myRecord copie()
        {
            myRecord tmp = new myRecord();
            tmp.val = this.val;
            tmp.id = this.id;
            tmp.vign = this.vign;
            tmp.mval = this.mval;
            tmp.mid = this.mid;
            if (this.recordls.Count > 0)
            {
                for (int i = 0; i < this.recordls.Count; i++)
                {
                    tmp.recordls.Add(this.recordls[i].copie());
                }
            }
            return tmp;
        }

        public int id;

        public bool mfl;

        public int mid;

        public string val = "";

        public string vign = "";

        public string mval = "";

        public string mvign = "";

        /// <summary>
        /// Nested lists of records under this record; copie copies them deeply.
        /// </summary>
        public System.Collections.Generic.List<myRecordL> recordls = new System.Collections.Generic.List<myRecordL>();
    }

    /// <summary>
    /// Field definition that raises PropertyChanged when set through Name or Type. Setting the
    /// public name and type fields directly raises no event.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class myField : INotifyPropertyChanged
    {
        public myField()
        {
        }
        /// <summary>
        /// Copies the scalar settings and deep-copies records. The child fields list and any
        /// PropertyChanged subscribers are not carried over, and no events are raised because
        /// fields are assigned directly.
        /// </summary>
        public myField copie()
        {
            myField tmp = new myField();
            tmp.name = this.name;
            tmp.type = this.type;
            tmp.notVisibleTVT = this.notVisibleTVT;
            tmp.notVisibleWEB = this.notVisibleWEB;
            tmp.notEditWEB = this.notEditWEB;
            tmp.hideColumnWEB = this.hideColumnWEB;
            tmp.heritage = this.heritage;
            tmp.columnTitle = this.columnTitle;
            tmp.defaultValue = this.defaultValue;
            tmp.columnWidth = this.columnWidth;
            tmp.columnMinWidth = this.columnMinWidth;
            tmp.numList = this.numList;
            tmp.tableID = this.tableID;
            tmp.tableName = this.tableName;
            tmp.tableField = this.tableField;
            tmp.obligatoire = this.obligatoire;
            if (this.records.Count > 0)
            {
                for (int i = 0; i < this.records.Count; i++)
                {
                    tmp.records.Add(this.records[i].copie());
                }
            }
            return tmp;
        }

        public bool notVisibleTVT;

        public bool notVisibleWEB;

        public bool notEditWEB;

        public bool hideColumnWEB;

        public bool heritage;

        public int columnWidth;

        public int columnMinWidth;

        public int numList;

        public int tableID;

        public bool obligatoire;

        /// <summary>
        /// Wraps name and raises PropertyChanged with "Name" on every set, even when the value does
        /// not change.
        /// </summary>
        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Wraps type and raises PropertyChanged with "Type" on every set.
        /// </summary>
        public String Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.OnPropertyChanged("Type");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string name = "";

        public string type = "";

        public string columnTitle = "";

        public string defaultValue = "";

        public string tableName = "";

        public string tableField = "";

        /// <summary>
        /// Records owned by this field; copie copies them deeply.
        /// </summary>
        public System.Collections.Generic.List<myRecord> records = new System.Collections.Generic.List<myRecord>();

        /// <summary>
        /// Child field definitions. copie leaves this list empty in the copy.
        /// </summary>
        public System.Collections.Generic.List<myField> fields = new System.Collections.Generic.List<myField>();
    }

}
