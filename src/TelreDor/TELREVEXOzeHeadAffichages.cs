/*
 * Holds a list of TELREVEXOzeAffichage items and saves or restores it as indented UTF-8 XML
 * through XmlSerializer, to a file or from a file or string. Saving runs write, then
 * SerializeObject, which serializes into a memory buffer, decodes the bytes to text and writes
 * that text to the file. Loading reads text, re-encodes it to UTF-8 bytes and deserializes them.
 * Every method catches its own exceptions and prints the message to the console, so callers must
 * check the returned value or the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TelreDor
{
    public class TELREVEXOzeHeadAffichages
    {
        public List<TELREVEXOzeAffichage> objs { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; initializing objs here also
        /// makes a new instance start with an empty list rather than null.
        /// </summary>
        public TELREVEXOzeHeadAffichages() { objs = new List<TELREVEXOzeAffichage>(); }

        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding e = new UTF8Encoding();
            string constructedString = e.GetString(characters); 
            return (constructedString);
        }

        public static Byte[] StringToUTF8ByteArray(String pXmlString) {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        public static void SerializeObject(Object pObject, string filename)
        {
            try
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                // The writer wraps the same MemoryStream, so this cast returns the buffer just
                // filled; the XML text is taken from it before the output file is opened.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

                StreamWriter sw = System.IO.File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
                sw.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns null when the file cannot be read, but an empty instance when the file is read
        /// and its XML fails to deserialize, because pdo is assigned before Deserialize runs; the
        /// current instance is never changed, so use the returned value.
        /// </summary>
        public TELREVEXOzeHeadAffichages load(string fname) {
            TELREVEXOzeHeadAffichages pdo = null;

            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(fname);
                string dd = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                pdo = new TELREVEXOzeHeadAffichages();
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(dd));
                pdo = (TELREVEXOzeHeadAffichages)serializer.Deserialize(memStream);
            } catch (Exception ex) { Console.WriteLine("error: " + ex.Message.ToString()); }
            return pdo;
        }
        /// <summary>
        /// Works like load but from text; a null or malformed string yields the empty instance
        /// created before parsing, not null.
        /// </summary>
        public TELREVEXOzeHeadAffichages loadFromString(string s)
        {
            TELREVEXOzeHeadAffichages pdo = null;

            try
            {
                pdo = new TELREVEXOzeHeadAffichages();
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(s));
                pdo = (TELREVEXOzeHeadAffichages)serializer.Deserialize(memStream);
            }
            catch (Exception ex) { Console.WriteLine("error: " + ex.Message.ToString()); }
            return pdo;
        }
        /// <summary>
        /// SerializeObject already catches and prints its own errors, so this outer handler rarely
        /// sees one.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception ex) { Console.WriteLine("error: " + ex.Message.ToString()); }
        }
    }
}
