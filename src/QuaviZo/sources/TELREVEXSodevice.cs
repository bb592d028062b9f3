/*
 * Groups four lists into one object that is saved to or loaded from an XML file with
 * XmlSerializer. One list holds parameter entries; the other three hold records with a mediaId
 * plus nom, prenom, tel, mail and similar strings. The three record classes have the same fields
 * but are separate types, so in the XML each list's items appear under their own class name.
 * Saving and loading follow the same MemoryStream and XmlTextWriter route as the other XML holders
 * here. Loading adds xsi and xsd declarations to a bare root tag, and errors are printed to the
 * console rather than thrown.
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
    /// Each field serializes as a child element; strings default to empty and mediaId to 0.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TELREVEXPeople
    {
        public int mediaId;
        public string nom = "";
        public string prenom = "";
        public string genre = "";
        public string tel = "";
        public string mail = "";
        public string voip = "";
        public string mediaUrl = "";
    }
    /// <summary>
    /// Same fields as TELREVEXPeople; as a distinct type, its list items carry the element name
    /// TELREVEXPeople1.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TELREVEXPeople1
    {
        public int mediaId;
        public string nom = "";
        public string prenom = "";
        public string genre = "";
        public string tel = "";
        public string mail = "";
        public string voip = "";
        public string mediaUrl = "";
    }
    /// <summary>
    /// Same fields again; items of numerosUtile serialize under the element name TELREVEXPeople2.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TELREVEXPeople2
    {
        public int mediaId;
        public string nom = "";
        public string prenom = "";
        public string genre = "";
        public string tel = "";
        public string mail = "";
        public string voip = "";
        public string mediaUrl = "";
    }
    /// <summary>
    /// Two int fields and two strings, used as the item type of the parametres list; the strings
    /// default to empty.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TELREVEXSodeviceParams
    {
        public int mesDocumentsId;
        public int eAteliersId;
        public string mesDocumentsUrl = "";
        public string eAteliersUrl = "";
    }
    [Obfuscation(Exclude = true)]
    public class TELREVEXSodevice
    {
        /// <summary>
        /// All four lists are created at declaration, so none is null on a new instance.
        /// </summary>
        public List<TELREVEXSodeviceParams> parametres = new List<TELREVEXSodeviceParams>();
        public List<TELREVEXPeople> infoResident = new List<TELREVEXPeople>();
        public List<TELREVEXPeople1> famille = new List<TELREVEXPeople1>();
        public List<TELREVEXPeople2> numerosUtile = new List<TELREVEXPeople2>();

        public TELREVEXSodevice() { }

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
        /// Returns the XML text of any object by its runtime type, or an empty string after
        /// printing the error.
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
        /// Writes pObject as XML to filename, creating or overwriting the file; errors are printed
        /// only.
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
        /// Returns null when the file cannot be read, and an empty instance when its XML does not
        /// deserialize.
        /// </summary>
        public TELREVEXSodevice load(string fname)
        {
            TELREVEXSodevice oRequest = null;
            try
            {
                // Lire le fichier dans sa totalité "
                StreamReader sr = new StreamReader(fname);
                String xml = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                // Namespace declarations are inserted only when xmlns:xsi is missing and the root
                // tag is written exactly as <TELREVEXSodevice>.
                int ii = xml.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (ii == -1)
                {
                    xml = xml.Replace("<TELREVEXSodevice>", "<TELREVEXSodevice xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }

                oRequest = new TELREVEXSodevice();
                XmlSerializer DeSerializer = new XmlSerializer(this.GetType());
                MemoryStream input = new MemoryStream(StringToUTF8ByteArray(xml));
                oRequest = (TELREVEXSodevice)DeSerializer.Deserialize(input);

            }
            catch (Exception E)
            {
                Console.WriteLine("error: " + E.Message.ToString());
            }
            return oRequest;
        }

        /// <summary>
        /// Saves this instance to fname through SerializeObject, which prints its own errors.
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
