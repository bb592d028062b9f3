/*
 * Keeps a list of Disposition entries, each a dispo string with its dispoText, and saves it to or
 * loads it from an XML file through XmlSerializer. Saving serializes into a MemoryStream with an
 * indented UTF-8 XmlTextWriter and writes the resulting text to the file. Loading reads the file,
 * adds xsi and xsd namespace declarations to a bare root tag, and deserializes a new instance.
 * Errors are printed to the console, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

namespace QuaviZo.sources
{
    /// <summary>
    /// Both fields serialize as child elements and default to empty strings.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class Disposition
    {
        public string dispo = "";
        public string dispoText = "";

    }

    [Obfuscation(Exclude = true)]
    public class TELREVEXDisposition
    {
        /// <summary>
        /// Created at declaration, so a new instance starts with an empty list.
        /// </summary>
        public List<Disposition> Dispositions = new List<Disposition>();

        public TELREVEXDisposition() { }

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
        /// Serializes any object by its runtime type and returns the XML text, or an empty string
        /// after printing the error.
        /// </summary>
        public String SerializeObjectToString(object pObject)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                return UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception E)
            {
                Console.WriteLine("error:" + E.Message.ToString());
            }
            return "";
        }

        /// <summary>
        /// Writes the serialized text of pObject to filename, creating or overwriting it; failures
        /// are printed and not rethrown.
        /// </summary>
        public static void SerializeObject(object pObject, string filename)
        {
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
            catch (Exception E)
            {
                Console.WriteLine("error:" + E.Message.ToString());
            }
        }
        /// <summary>
        /// Returns null if the file cannot be read, and the empty instance created before
        /// Deserialize if the XML is invalid, so a non-null result does not prove the file was
        /// parsed.
        /// </summary>
        public TELREVEXDisposition load(string fname)
        {
            TELREVEXDisposition oRequest = null;
            try
            {
                // Lire le fichier dans sa totalité "
                StreamReader sr = new StreamReader(fname);
                String xml = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                // Namespaces are inserted only when xmlns:xsi is missing and the root tag is
                // exactly <TELREVEXDisposition>.
                int ii = xml.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (ii == -1)
                {
                    xml = xml.Replace("<TELREVEXDisposition>", "<TELREVEXDisposition xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }

                oRequest = new TELREVEXDisposition();
                XmlSerializer DeSerializer = new XmlSerializer(this.GetType());
                MemoryStream input = new MemoryStream(StringToUTF8ByteArray(xml));
                oRequest = (TELREVEXDisposition)DeSerializer.Deserialize(input);

            }
            catch (Exception E)
            {
                Console.WriteLine("error: " + E.Message.ToString());
            }
            return oRequest;
        }

        /// <summary>
        /// Saves this instance to fname through SerializeObject, which reports its own errors.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (Exception E)
            {
                Console.WriteLine("error: " + E.Message.ToString());
            }
        }
    }
}
