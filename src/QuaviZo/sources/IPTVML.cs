/*
 * Reads and writes a list of message numbers as an XML file with XmlSerializer. write turns the
 * object into an indented UTF-8 string in memory, then writes that string to the given file. load
 * reads a file, adds the XML declaration and namespaces when they are missing, and deserializes a
 * new IPTVML. Both paths print failures to the console instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // liste des messages IPTV d'une fiche (IPTVMessages\IDs\File_<n>.xml)
    [Obfuscation(Exclude = true)]
    [XmlRoot("IPTVML")]
    public class IPTVML
    {
        public List<IPTVMLItem> Items;

        public IPTVML()
        {
            Items = new List<IPTVMLItem>();
        }
        /// <summary>
        /// new UTF8Encoding() does not throw on invalid bytes; it replaces them instead.
        /// </summary>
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
        public static void SerializeObject(object pObject, string filename)
        {
            string XmlizedString = "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                // The serialized bytes are taken from the writer's underlying memory stream and
                // decoded as UTF-8 into a string.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine("error:" + ex.Message.ToString());
            }
            // The file is written even when serialization failed. In that case it receives the
            // empty string and ends up empty.
            try
            {
                // CreateText creates the file or overwrites an existing one, writing UTF-8.
                StreamWriter sw = File.CreateText(filename);
                sw.Write(XmlizedString);
                sw.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            }
        }
        public IPTVML load(string fname)
        {
            // load returns null when reading the file fails. If deserializing fails, the empty
            // IPTVML created below is returned instead.
            IPTVML config = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string XmlizedString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                // When the xsi namespace is absent, the exact text "<IPTVML>" is replaced with the
                // declaration plus both standard namespaces. A root tag with attributes or
                // different spacing is left unchanged.
                int ix = XmlizedString.IndexOf("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", StringComparison.OrdinalIgnoreCase);
                if (ix == -1)
                {
                    XmlizedString = XmlizedString.Replace("<IPTVML>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><IPTVML xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
                }
                config = new IPTVML();
                // The serializer takes its type from this object, but the current contents are
                // ignored. The result is always a new object.
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(XmlizedString));
                config = (IPTVML)xs.Deserialize(memoryStream);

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
                // SerializeObject catches its own errors, so this catch only sees what escapes
                // them.
                SerializeObject(this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message.ToString());
            }
        }
    }

    // un message: numéro de la fiche message (GeneralParams.var2)
    [Obfuscation(Exclude = true)]
    public class IPTVMLItem
    {
        public int num;

        public IPTVMLItem()
        {
            num = 0;
        }
    }
}
