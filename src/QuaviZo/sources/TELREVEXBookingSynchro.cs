/*
 * Holds a list of booking-synchronization entries plus a report mail address, saved to and loaded
 * from indented UTF-8 XML. write passes the object to SerializeObject, which builds the whole XML
 * in memory before creating the file. load reads a file and loadFromString takes text; each
 * returns a new object and leaves the instance it is called on unchanged. Errors are printed to
 * the console and never reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TELREVEXBookingSynchro
    {
        public List<TELREVEXBookingSynchroElt> BElts = new List<TELREVEXBookingSynchroElt>();

        /// <summary>
        /// Neither this flag nor tse is written to the file. An object returned by load or
        /// loadFromString therefore has modifs false and tse null.
        /// </summary>
        [XmlIgnore]
        public bool modifs;
        [XmlIgnore]
        public TVTBookingSynchroErrors tse;

        /// <summary>
        /// Saved with the entries. The "" default means a new object writes an empty element rather
        /// than leaving it out.
        /// </summary>
        public string mailForReport = "";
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
        /// Returns null when the file cannot be read. When the text is read but is not valid for
        /// this type, it returns an object with no entries, since the fresh instance is assigned
        /// before Deserialize is tried.
        /// </summary>
        public TELREVEXBookingSynchro load(string fname)
        {
            TELREVEXBookingSynchro _tts = null;
            try
            {
                StreamReader tr = new StreamReader(fname);
                string xml = tr.ReadToEnd();
                tr.Close();
                tr.Dispose();
                _tts = new TELREVEXBookingSynchro();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));
                _tts = (TELREVEXBookingSynchro)xs.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return _tts;
        }
        /// <summary>
        /// Follows load's result rules without the file step: null, empty or invalid text gives an
        /// object with no entries rather than null.
        /// </summary>
        public TELREVEXBookingSynchro loadFromString(string s)
        {
            TELREVEXBookingSynchro _tts = null;
            try
            {
                _tts = new TELREVEXBookingSynchro();
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(s));
                _tts = (TELREVEXBookingSynchro)xs.Deserialize(memoryStream);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
            return _tts;
        }
        /// <summary>
        /// SerializeObject handles its own errors, so this returns normally even when nothing was
        /// written.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                TELREVEXBookingSynchro.SerializeObject(this, fname);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }
}
