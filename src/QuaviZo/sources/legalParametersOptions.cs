/*
 * Top-level container of legalParametersConfig entries, each with its own option list, persisted
 * together as one XML file. write serializes the whole tree of configs and options in one pass,
 * and load or loadFromString rebuild it as a new object rather than filling this one. Read and
 * write failures are printed to the console and never thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class legalParametersOptions
    {
        /// <summary>
        /// Serialized as the configs element; each entry carries its own nested options list.
        /// </summary>
        public List<legalParametersConfig> configs = new List<legalParametersConfig>();

        public legalParametersOptions() 
        {
        }
     
       public static string UTF8ByteArrayToString(byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
       
        /// <summary>
        /// Serializes the object into indented UTF-8 XML in memory, then writes the text to
        /// filename, replacing any existing file; errors are printed.
        /// </summary>
        public static void SerializeObject(object pObject, string filename)
        {
            try 
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

                StreamWriter sw = File.CreateText(filename);

                sw.Write(XmlizedString);
                sw.Close();
                sw.Dispose();
            }
            catch (Exception e) {
                Console.WriteLine("error:" + e.Message);
            }

        }
        /// <summary>
        /// Returns null if fname cannot be opened, and an instance with an empty configs list if
        /// the XML does not parse.
        /// </summary>
        public legalParametersOptions load(string fname)
        {
            legalParametersOptions monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new legalParametersOptions();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (legalParametersOptions)xmlSerializer.Deserialize(memoryStreamA);
            } 
            catch (Exception e) {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Parses XML text into a new object; a null or malformed string gives an empty container
        /// rather than null.
        /// </summary>
        public legalParametersOptions loadFromString(string s)
        {
            legalParametersOptions monObject = null;
            try
            {

                monObject = new legalParametersOptions();
                
                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (legalParametersOptions)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Saves the whole configs tree to fname through SerializeObject.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                legalParametersOptions.SerializeObject((legalParametersOptions)this, fname);
            }
            catch (Exception e) {
                Console.WriteLine("error: " + e.Message);
                
            }
        }

    }
}
