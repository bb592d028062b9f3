/*
 * Saves a list of action-log entries as indented UTF-8 XML and reads it back. write hands the
 * whole object to SerializeObject, which builds the XML text in memory and only then writes the
 * file. load reads a file and loadFromString takes text; both deserialize into a new object and
 * leave the one they are called on unchanged. Every method prints failures to the console instead
 * of throwing, so callers must check what comes back. compare asks each stored entry in turn
 * whether it matches a given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    [XmlRootAttribute("TELREVEXActionLog")]
    public class TELREVEXActionLog
    {
        /// <summary>
        /// Written as one child element per entry under the root. It is created here so a new log
        /// can take entries and be written straight away.
        /// </summary>
        public List<TVTActionLogElt> BElts = new List<TVTActionLogElt>();
        public static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }
        public static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        /// <summary>
        /// Works on any object because the serializer is built from its runtime type. The file is
        /// created or truncated only after the whole XML text exists, so if serialization throws,
        /// an existing file is left untouched.
        /// </summary>
        public static void SerializeObject(Object pObject, String filename)
        {
            try
            {
                String XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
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
        /// Returns null when the file cannot be opened or read. When the text is read but fails to
        /// deserialize, it returns an empty log instead, because the fresh instance is assigned
        /// before Deserialize runs.
        /// </summary>
        public TELREVEXActionLog load(string fname)
        {
            TELREVEXActionLog _tts = null;
            try
            {
                StreamReader tr = new StreamReader(fname);
                string xml = tr.ReadToEnd();
                tr.Close();
                tr.Dispose();
                _tts = new TELREVEXActionLog();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));
                _tts = (TELREVEXActionLog)xs.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return _tts;
        }
        public TELREVEXActionLog loadFromString(string s)
        {
            TELREVEXActionLog _tts = null;
            try
            {
                _tts = new TELREVEXActionLog();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(s));
                _tts = (TELREVEXActionLog)xs.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return _tts;
        }
        public void write(string fname)
        {
            try
            {
                TELREVEXActionLog.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
        /// <summary>
        /// Returns true at the first entry whose own compare accepts t; entries after that are not
        /// asked. Returns false when the list is null, empty or has no match.
        /// </summary>
        public bool compare(TVTActionLogElt t)
        {
            if (BElts != null && BElts.Count > 0)
            {
                for (int i = 0; i < BElts.Count; i++)
                {
                    bool trouve = BElts[i].compare(t);
                    if (trouve)
                        return true;
                }
            }
            return false;
        }
    }
}
