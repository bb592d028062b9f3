/*
 * Holds a room id, a media item id and four resolution integers, and persists them as XML. The
 * class shares its helpers with the other parameter classes: SerializeObject writes the object as
 * indented UTF-8 text, replacing the target file. load and loadFromString return a new instance
 * and leave the caller's object unchanged. Failures are printed to the console instead of being
 * thrown, so callers must check the result for null or default values.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

namespace QuaviZo.sources
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class teamsParameters
    {

        /// <summary>
        /// Public fields default to 0 and are each written as their own XML element.
        /// </summary>
        public int roomId;
        public int mediaItemId;
        public int resolutionDiffuseurDx;
        public int resolutionDiffuseurDy;
        public int resolutionDiffuseurTx;
        public int resolutionDiffuseurTy;

        /// <summary>
        /// Empty constructor, which XmlSerializer needs in order to create instances during load.
        /// </summary>
        public teamsParameters()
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
        /// Indents the XML in memory and then writes it as text to filename, replacing any existing
        /// file; errors are printed.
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
            catch (Exception e)
            {
                Console.WriteLine("error:" + e.Message);
            }

        }
        /// <summary>
        /// Returns null if fname cannot be opened, and an all-zero instance if the XML does not
        /// parse.
        /// </summary>
        public teamsParameters load(string fname)
        {
            teamsParameters monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new teamsParameters();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (teamsParameters)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Parses XML text; a null or malformed string yields the all-zero instance rather than
        /// null.
        /// </summary>
        public teamsParameters loadFromString(string s)
        {
            teamsParameters monObject = null;
            try
            {

                monObject = new teamsParameters();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (teamsParameters)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Saves this instance to fname, replacing any previous file.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                teamsParameters.SerializeObject((teamsParameters)this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);

            }
        }
    }
}
