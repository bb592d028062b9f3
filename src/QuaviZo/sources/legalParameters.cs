/*
 * Holds one parameter set as public read-write properties and saves it as XML with the same
 * pattern as the booking error roots. The constructor gives every string "" and every number 0.
 * XmlSerializer builds the object with that constructor before filling in elements, so properties
 * missing from a loaded file keep those values. write, load and loadFromString wrap the serializer
 * and print errors to the console instead of throwing.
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
    public class legalParameters
    {

        public int id { get; set; }

        public string name { get; set; }

        public int mode { get; set; }

        public int type { get; set; }

        public int scheduleLevelId { get; set; }

        public string scheduleLevelName { get; set; }

        public int playlistId { get; set; }

        public string playlistName { get; set; }

        public string message { get; set; }

        public int pictoLevelId { get; set; }

        public string pictoLevelName { get; set; }

        public string logo { get; set; }

        public int logoId { get; set; }


        public string picture { get; set; }

        public int pictureId { get; set; }


        public string mainPicture { get; set; }

        public int mainPictureId { get; set; }



        public string villePourMeteo { get; set; }

        public string villePourAffichage { get; set; }


        public string siteInternet { get; set; }

        public string email { get; set; }

        public int headDirectoryThumbnailW { get; set; }

        public int headDirectoryThumbnailH { get; set; }

        public int directoryThumbnailW { get; set; }

        public int directoryThumbnailH { get; set; }


        public string headDirectoryBackgroundColor { get; set; }

        public string headDirectoryFontColor { get; set; }

        public string directoryBackgroundColor { get; set; }

        public string thumbnailBackgroundColor { get; set; }


        public string villePourAndroid { get; set; }

        /// <summary>
        /// Three general-purpose slots, each a string paired with an id; they are serialized like
        /// the named properties and default to "" and 0.
        /// </summary>
        public string param1 { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        public int param1Id { get; set; }
        public int param2Id { get; set; }
        public int param3Id { get; set; }

        public string mainTitle { get; set; }

        public string mainBackground { get; set; }
        public int mainBackgroundId { get; set; }

        /// <summary>
        /// Sets every string to "" and every int to 0. Without this, auto-properties would start as
        /// null strings, and any element absent from the XML would load as null.
        /// </summary>
        public legalParameters()
        {
            id = 0;
            name = "";
            mode = 0;
            type = 0;
            message = "";
            scheduleLevelId = 0;
            playlistId = 0;
            playlistName = "";
            scheduleLevelName = "";

            pictoLevelName = "";
            pictoLevelId = 0;
            logo = "";
            logoId = 0;

            picture = "";
            pictureId = 0;

            mainPicture = "";
            mainPictureId = 0;


            villePourMeteo = "";
            villePourAffichage = "";

            siteInternet = "";
            email = "";

            headDirectoryThumbnailW = 0;
            headDirectoryThumbnailH = 0;
            directoryThumbnailW = 0;
            directoryThumbnailH = 0;
            headDirectoryBackgroundColor = "";
            headDirectoryFontColor = "";
            directoryBackgroundColor = "";
            thumbnailBackgroundColor = "";
            villePourAndroid = "";
            param1 = "";
            param2 = "";
            param3 = "";
            param1Id = 0;
            param2Id = 0;
            param3Id = 0;
            mainBackground = "";
            mainBackgroundId = 0;

            mainTitle = "";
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
        /// Writes the object's runtime type as indented UTF-8 XML, replacing filename. Errors such
        /// as a missing folder are printed and swallowed.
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
        /// Returns a fresh instance read from fname and leaves this one unchanged. The result is
        /// null if the file cannot be opened, and all-defaults if its XML does not parse.
        /// </summary>
        public legalParameters load(string fname)
        {
            legalParameters monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new legalParameters();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (legalParameters)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Parses XML text into a new instance; a null or malformed string yields the all-defaults
        /// instance rather than null.
        /// </summary>
        public legalParameters loadFromString(string s)
        {
            legalParameters monObject = null;
            try
            {

                monObject = new legalParameters();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (legalParameters)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Saves this instance to fname, replacing any existing file.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                legalParameters.SerializeObject((legalParameters)this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);

            }
        }


    }
}
