/*
 * Defines record types for booking errors, synchro error entries and action log entries, and
 * stores them as XML. Three root classes (TVTBookingErrors, TVTBookingAllErrors,
 * TVTBookingSynchroErrors) share the same persistence pattern. Each serializes itself with
 * XmlSerializer into an indented UTF-8 buffer in memory, then writes that text to a file that
 * File.CreateText creates or truncates; load and loadFromString reverse the process. ajouteErreur
 * records one error at a time by writing a single-entry TVTBookingErrors to its own time-stamped
 * file under errorJobs. The AllErrors classes nest error entries by room, site and element, and
 * the two IComparable entry types offer field equality for matching and an order for sorting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;

namespace QuaviZo.sources
{
    /// <summary>
    /// One error record: the ids and names of the element, site and room involved, the message, a
    /// severity type and the time it was recorded.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingErrorElt : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name; when no handler is attached it does
        /// nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int idRoom;
        public int idBat;
        public int idBElt;
        public string error = "";
        public string name = "";
        /// <summary>
        /// Severity as ajouteErreur stores it: 0 for a real error, 1 for a warning, including
        /// errors it downgrades to warnings.
        /// </summary>
        public int type;

        public string BEltName = "";
        public string BatName = "";

        /// <summary>
        /// Filled with DateTime.Now, which is local time, by ajouteErreur.
        /// </summary>
        public DateTime dt;
    }

    [System.Xml.Serialization.XmlRoot("TVTBookingErrors")]
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingErrors
    {
        /// <summary>
        /// Serialized as the Elts element; files written by ajouteErreur always hold exactly one
        /// entry here.
        /// </summary>
        public List<TVTBookingErrorElt> Elts = new List<TVTBookingErrorElt>();

        /// <summary>
        /// Decodes the bytes as UTF-8; SerializeObject uses it to turn the in-memory XML back into
        /// text before writing the file.
        /// </summary>
        public static string UTF8ByteArrayToString(byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Encodes the string as UTF-8 so that load and loadFromString can give XmlSerializer a
        /// stream.
        /// </summary>
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Serializes any object XmlSerializer can handle, using a serializer built for the
        /// object's runtime type. The XML is indented in a memory buffer, then written as text to
        /// filename, replacing any existing file. Every failure, such as a missing folder, is
        /// caught and printed to the console, so the caller never sees an exception.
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
                // Takes the writer's underlying stream, the same MemoryStream given to the writer,
                // to read its bytes.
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
        /// Reads fname in full and deserializes a new instance; the current instance only supplies
        /// its type and is left unchanged. If the file cannot be opened, the result is null. If the
        /// XML does not parse, the result is the empty instance assigned just before deserializing.
        /// </summary>
        public TVTBookingErrors load(string fname)
        {
            TVTBookingErrors monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new TVTBookingErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (TVTBookingErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Works like load but takes the XML text directly. A null or malformed s yields an empty
        /// instance rather than null, because monObject is assigned before the string is encoded
        /// and parsed.
        /// </summary>
        public TVTBookingErrors loadFromString(string s)
        {
            TVTBookingErrors monObject = null;
            try
            {

                monObject = new TVTBookingErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (TVTBookingErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        /// <summary>
        /// Saves this instance to fname through SerializeObject, which overwrites any existing
        /// file.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                TVTBookingErrors.SerializeObject((TVTBookingErrors)this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);

            }
        }

        /// <summary>
        /// permet de garder les erreurs
        /// </summary>
        /// <param name="typeError"> 0 = erreur proprement dite, 1 = attention irreel warning</param>
        public static void ajouteErreur(int idBElt1, int idBat1, int idRoom1, string name, string message, int typeError, string BEltName, string BatName)
        {
            // A null message makes Contains throw. The empty catch at the end then drops the
            // record silently, as it does for any other failure.
            try
            {
                // Only type 0 is checked. A message containing either phrase below is stored as a
                // warning (type 1): for example, "Service temporarily unavailable" passed with
                // typeError 0 is saved with type 1. Contains is case-sensitive, so other
                // capitalisations stay errors.
                if (typeError == 0)
                {
                    if (message.Contains("temporarily unavailable"))
                    {
                        typeError = 1;
                    }
                    if (message.Contains("Mailbox move in progress"))
                    {
                        typeError = 1;
                    }
                }
                TVTBookingErrors monObject = new TVTBookingErrors();
                TVTBookingErrorElt elt = new TVTBookingErrorElt();

                elt.idBElt = idBElt1;
                elt.idBat = idBat1;
                elt.idRoom = idRoom1;
                elt.error = message;
                elt.type = typeError;
                elt.name = name;
                elt.BEltName = BEltName;
                elt.BatName = BatName;
                elt.dt = DateTime.Now;

                monObject.Elts.Add(elt);
                DateTime dt = DateTime.Now;
                // The file name holds only the time of day and is relative to the working
                // directory, for example errorJobs\errors_14_05_09.xml. Errors recorded on
                // different days at the same second therefore collide and get a suffix.
                string fii = @"errorJobs\errors_" + dt.ToString("HH_mm_ss") + ".xml";
                if (System.IO.File.Exists(fii))
                {
                    // The counter suffix starts at 1 and rises until a free name is found. If
                    // errors_14_05_09.xml and errors_14_05_09_1.xml both exist, the loop ends on
                    // errors_14_05_09_2.xml.
                    int iu = 1;
                    while (System.IO.File.Exists(fii))
                    {
                        fii = @"errorJobs\errors_" + dt.ToString("HH_mm_ss") + "_" + iu.ToString() + ".xml";
                        iu = iu + 1;
                    }
                }

                // If the errorJobs folder does not exist, File.CreateText fails inside
                // SerializeObject, which prints the error. The record is then lost without
                // reaching the catch here.
                monObject.write(fii);
            }
            catch { }
        }
    }


    #region AllErrors

    /// <summary>
    /// Error entry stored in the AllErrors tree; unlike TVTBookingErrorElt it has no type, BEltName
    /// or BatName.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingAllErrorsElt
    {
        public int idRoom;
        public int idBat;
        public int idBElt;
        public string error = "";
        public string name = "";
        public DateTime dt;
    }

    /// <summary>
    /// Groups the error entries for one room under its idRoom and name.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingAllErrorsForRoom
    {
        public int idRoom;
        public string name;
        public List<TVTBookingAllErrorsElt> Elts = new List<TVTBookingAllErrorsElt>();
    }

    /// <summary>
    /// Groups rooms under one site, identified by idBat.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingAllErrorsForSite
    {
        public int idBat;
        public string name;
        public List<TVTBookingAllErrorsForRoom> Rooms = new List<TVTBookingAllErrorsForRoom>();
    }

    /// <summary>
    /// Top level of the AllErrors tree: one element and the sites beneath it.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingAllErrorsForBElt
    {
        public int idBElt;
        public string name;
        /// <summary>
        /// Holds 1 January 2000 until another value is set or loaded from XML.
        /// </summary>
        public DateTime lastMail = new DateTime(2000, 1, 1);
        public List<TVTBookingAllErrorsForSite> Bats = new List<TVTBookingAllErrorsForSite>();
    }

    /// <summary>
    /// Entry relating two bookings through their ids, rooms, mails, titles and dates. compare tests
    /// two entries for equality, and IComparable orders entries by the first start date and then
    /// the first room name.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingSynchroErrorsElt : IComparable
    {
        public int id;
        public int type;

        public int bookingID1;
        public int roomID1;
        public int bookingID2;
        public int roomID2;

        /// <summary>
        /// Not written to XML, so it always reads back as false after a load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool newItem = false;

        /// <summary>
        /// Equality over id, both booking ids, both rooms, mails, titles, start dates and end
        /// dates; strings are compared ordinally and case-sensitively. type, the room names,
        /// lastSent, messageForMail and newItem are ignored, so entries that differ only in those
        /// fields count as equal. A null t throws NullReferenceException.
        /// </summary>
        public bool compare(TVTBookingSynchroErrorsElt t)
        {
            if (id != t.id)
            {
                return false;
            }
            if (bookingID1 != t.bookingID1)
            {
                return false;
            }
            if (bookingID2 != t.bookingID2)
            {
                return false;
            }
            if (roomID1 != t.roomID1)
            {
                return false;
            }
            if (roomID2 != t.roomID2)
            {
                return false;
            }
            if (mail1 != t.mail1)
            {
                return false;
            }
            if (mail2 != t.mail2)
            {
                return false;
            }
            if (title1 != t.title1)
            {
                return false;
            }
            if (title2 != t.title2)
            {
                return false;
            }
            if (startDate1 != t.startDate1)
            {
                return false;
            }
            if (startDate2 != t.startDate2)
            {
                return false;
            }
            if (endDate1 != t.endDate1)
            {
                return false;
            }
            if (endDate2 != t.endDate2)
            {
                return false;
            }
            return true;

        }


        /// <summary>
        /// Explicit implementation, so it is reached only through IComparable, for example by
        /// List.Sort without a comparer. It orders by startDate1, then by roomName1 using
        /// culture-sensitive string.Compare. An obj of another type throws InvalidCastException,
        /// and null throws NullReferenceException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTBookingSynchroErrorsElt x = (TVTBookingSynchroErrorsElt)obj;

            int res1 = DateTime.Compare(this.startDate1, x.startDate1);

            if (res1 != 0)
            {
                return res1;
            }

            return string.Compare(this.roomName1, x.roomName1);
        }

        public string roomName1 = "";
        public string roomName2 = "";

        public string mail1 = "";
        public string mail2 = "";

        public string title1 = "";
        public string title2 = "";

        /// <summary>
        /// All date fields default to 1 January 1900, and compare treats two such unset dates as
        /// equal.
        /// </summary>
        public DateTime startDate1 = new DateTime(1900, 1, 1);
        public DateTime startDate2 = new DateTime(1900, 1, 1);

        public DateTime endDate1 = new DateTime(1900, 1, 1);
        public DateTime endDate2 = new DateTime(1900, 1, 1);

        public DateTime lastSent = new DateTime(1900, 1, 1);

        public string messageForMail = "";

    }


    /// <summary>
    /// Action log entry for one booking in one room, identified by id, booking, room, modification
    /// time and event id.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTActionLogElt : IComparable
    {
        public int id;
        public int type;

        public int bookingID;

        public int roomID;

        /// <summary>
        /// Equality over id, bookingID, roomID, modified and eventId; type and roomName are
        /// ignored, and a null t throws.
        /// </summary>
        public bool compare(TVTActionLogElt t)
        {
            if (id != t.id)
            {
                return false;
            }
            if (bookingID != t.bookingID)
            {
                return false;
            }
            if (roomID != t.roomID)
            {
                return false;
            }

            if (modified != t.modified)
            {
                return false;
            }
            if (eventId != t.eventId)
            {
                return false;
            }

            return true;

        }


        /// <summary>
        /// Sorts by modified time, then by roomName, with the same cast and null behaviour as
        /// TVTBookingSynchroErrorsElt.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTActionLogElt x = (TVTActionLogElt)obj;

            int res1 = DateTime.Compare(this.modified, x.modified);
            if (res1 != 0)
            {
                return res1;
            }

            return string.Compare(this.roomName, x.roomName);
        }

        public string roomName = "";

        public DateTime modified = new DateTime(1900, 1, 1);

        public string eventId = "";

    }

    /// <summary>
    /// Root of the AllErrors tree, persisted with the same helper pattern as TVTBookingErrors.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("TVTBookingAllErrors")]
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingAllErrors
    {

        /// <summary>
        /// Not written to XML; every instance returned by load starts with false here.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool modifs = false;

        public List<TVTBookingAllErrorsForBElt> BElts = new List<TVTBookingAllErrorsForBElt>();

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
        /// Same pattern as the other SerializeObject methods: indented UTF-8 XML replaces filename,
        /// and any error is printed rather than thrown.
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
        /// Returns null when fname cannot be read, and an empty tree when its XML does not parse.
        /// </summary>
        public TVTBookingAllErrors load(string fname)
        {
            TVTBookingAllErrors monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new TVTBookingAllErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (TVTBookingAllErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        public TVTBookingAllErrors loadFromString(string s)
        {
            TVTBookingAllErrors monObject = null;
            try
            {

                monObject = new TVTBookingAllErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (TVTBookingAllErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        public void write(string fname)
        {
            try
            {
                TVTBookingAllErrors.SerializeObject((TVTBookingAllErrors)this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);

            }
        }

    }

    /// <summary>
    /// Root list of synchro entries. lastSent is stored in the XML, while the two flags below are
    /// not.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("TVTBookingSynchroErrors")]
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TVTBookingSynchroErrors
    {

        [System.Xml.Serialization.XmlIgnore]
        public bool modifs = false;
        /// <summary>
        /// Like modifs, this is XmlIgnore, so both flags are false after every load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool canSendMail = false;

        public List<TVTBookingSynchroErrorsElt> BElts = new List<TVTBookingSynchroErrorsElt>();
        public DateTime lastSent = new DateTime(1900, 1, 1);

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
        /// Returns null when fname cannot be read, and an empty instance with lastSent at 1 January
        /// 1900 when its XML does not parse.
        /// </summary>
        public TVTBookingSynchroErrors load(string fname)
        {
            TVTBookingSynchroErrors monObject = null;
            try
            {
                StreamReader sr = new StreamReader(fname);
                string inText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                monObject = new TVTBookingSynchroErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(inText));
                monObject = (TVTBookingSynchroErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        public TVTBookingSynchroErrors loadFromString(string s)
        {
            TVTBookingSynchroErrors monObject = null;
            try
            {

                monObject = new TVTBookingSynchroErrors();

                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                MemoryStream memoryStreamA = new MemoryStream(StringToUTF8ByteArray(s));
                monObject = (TVTBookingSynchroErrors)xmlSerializer.Deserialize(memoryStreamA);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            return monObject;
        }

        public void write(string fname)
        {
            try
            {
                TVTBookingSynchroErrors.SerializeObject((TVTBookingSynchroErrors)this, fname);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);

            }
        }

        /// <summary>
        /// Returns true if any stored entry matches t under TVTBookingSynchroErrorsElt.compare; a
        /// null or empty list gives false. The scan is linear and stops at the first match.
        /// </summary>
        public bool compare(TVTBookingSynchroErrorsElt t)
        {
            if (BElts != null && BElts.Count > 0)
            {
                for (int i = 0; i < BElts.Count; i++)
                {
                    bool r = BElts[i].compare(t);
                    if (r)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
    #endregion

}
