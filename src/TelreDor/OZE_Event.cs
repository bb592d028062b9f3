/*
 * Holds two groups of types. The oZe* types and their nested classes describe timetable sessions
 * as plain data: rooms, classes, groups, teachers, pupils, subjects, recurrence and absent
 * teachers. TELREVEXOzeHeadEvents and TELREVEXOzeHeadAgendas hold lists of flat, string-valued
 * rows, and each saves itself to and reads back from an indented XML file through XmlSerializer.
 * In both head classes, write hands the instance to SerializeObject, while load and loadFromString
 * build and return a new instance without changing the one they are called on. These four methods
 * print failures to the console instead of throwing.
 */
namespace TelreDor
{
    using System.Xml.Serialization;
    public class oZeRootObject
    {
        public System.Collections.Generic.List<oZeObject> objs { get; set; }
    }

    /// <summary>
    /// One session record. Its start, end and audit dates are DateTime, while dateAppel and
    /// _deletedDate are strings. The recurrence and absent-teacher members are nested objects that
    /// stay null when not provided.
    /// </summary>
    public class oZeObject
    {
        public string _id { get; set; }
        public string commentaire { get; set; }
        public Createdby createdBy { get; set; }
        public Lasteditedby lastEditedBy { get; set; }
        public Salle[] salles { get; set; }
        public Class2[] classes { get; set; }
        public Groupe[] groupes { get; set; }
        public Prof[] profs { get; set; }
        public Eleve[] eleves { get; set; }
        /// <summary>
        /// elevesDel holds bare identifiers as strings, beside eleves, which holds full Eleve
        /// records.
        /// </summary>
        public string[] elevesDel { get; set; }
        public Matiere[] matieres { get; set; }
        public string[] calendriers { get; set; }
        public string[] _uais { get; set; }
        public System.DateTime dateDebut { get; set; }
        public System.DateTime dateFin { get; set; }
        public bool appelFait { get; set; }
        public string dateAppel { get; set; }
        public bool seanceSaisie { get; set; }
        public System.DateTime _createdDate { get; set; }
        public System.DateTime _lastEditedDate { get; set; }
        public string _deletedDate { get; set; }
        public int _deletedStatus { get; set; }
        public bool visible { get; set; }
        public bool manuel { get; set; }
        public Recurrence recurrence { get; set; }
        public string definition { get; set; }
        public bool changedWithRecurrence { get; set; }
        public Listprofsabsent[] listProfsAbsents { get; set; }
        public string modalite { get; set; }
        public string cssClass { get; set; }
    }

    /// <summary>
    /// Class1 repeats the trailing members of oZeObject, except that _deletedDate is a nullable
    /// DateTime here instead of a string.
    /// </summary>
    public class Class1
    {
        public bool seanceSaisie { get; set; }
        public System.DateTime _createdDate { get; set; }
        public System.DateTime _lastEditedDate { get; set; }
        public System.Nullable<System.DateTime> _deletedDate { get; set; }
        public int _deletedStatus { get; set; }
        public bool visible { get; set; }
        public bool manuel { get; set; }
        public Recurrence recurrence { get; set; }
        public string definition { get; set; }
        public bool changedWithRecurrence { get; set; }
        public Listprofsabsent[] listProfsAbsents { get; set; }
        public string modalite { get; set; }
        public string cssClass { get; set; }
    }

    /// <summary>
    /// Createdby, Lasteditedby and Prof have the same four members but are distinct types, so a
    /// value of one cannot be assigned to another without copying each field.
    /// </summary>
    public class Createdby
    {
        public string id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string uai { get; set; }
    }

    public class Lasteditedby
    {
        public string id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string uai { get; set; }
    }

    public class Recurrence
    {
        public int modeRecurrence { get; set; }
        public System.DateTime dateFin { get; set; }
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    public class Salle
    {
        public string _id { get; set; }
        public string libelle { get; set; }
        public string libelleImport { get; set; }
    }

    /// <summary>
    /// Class2 and Groupe refer to each other only through string arrays (groupes and classes), so
    /// there is no object cycle between them even though each nests Prof and Eleve records.
    /// </summary>
    public class Class2
    {
        public string _id { get; set; }
        public string libelle { get; set; }
        public string libelleImport { get; set; }
        public Prof[] profs { get; set; }
        public Eleve[] eleves { get; set; }
        public string[] groupes { get; set; }
        public bool creationManuelle { get; set; }
        /// <summary>
        /// periodStart and periodEnd are strings, so no date format or start-before-end order is
        /// checked by this type.
        /// </summary>
        public string periodStart { get; set; }
        public string periodEnd { get; set; }
    }

    public class Prof
    {
        public string id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string uai { get; set; }
    }

    public class Groupe
    {
        public string _id { get; set; }
        public string libelle { get; set; }
        public string libelleImport { get; set; }
        public Prof[] profs { get; set; }
        public Eleve[] eleves { get; set; }
        public string[] classes { get; set; }
        public bool creationManuelle { get; set; }
        public string periodStart { get; set; }
        public string periodEnd { get; set; }
    }

    public class Matiere
    {
        public string id { get; set; }
        public string libelle { get; set; }
        public string libelleImport { get; set; }
    }

    public class Eleve
    {
        public string id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        /// <summary>
        /// uai is typed object here, while Prof and the author records use string, so it holds
        /// whatever value it was given without conversion.
        /// </summary>
        public object uai { get; set; }
    }

    /// <summary>
    /// Absent-teacher entry. It combines the person fields also found on _Createdby with the
    /// absence reason and the replacing teacher's identifier as a plain string.
    /// </summary>
    public class Listprofsabsent
    {
        public Motifabsenceprof motifAbsenceProf { get; set; }
        public string idProfRemplacant { get; set; }
        public string _id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string categorie { get; set; }
        public string nomaffiche { get; set; }
        public string listesDynamiques { get; set; }
        public bool desactive { get; set; }
        public string email { get; set; }
        public string mailPrincipal { get; set; }
    }

    public class Motifabsenceprof
    {
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    /// <summary>
    /// Flat export row for one session. Everything XmlSerializer writes is a string, and the
    /// constructor starts each one at an empty string, so every element appears in the output even
    /// when not filled.
    /// </summary>
    public class TELREVEXOzeEvent
    {
        public string salle { get; set; }
        public string classe { get; set; }
        public string nomProf { get; set; }
        public string prenomProf { get; set; }
        public string matiereR { get; set; }
        public string matiereL { get; set; }

        public string dateDebut { get; set; }
        public string dateFin { get; set; }

        public string manuel { get; set; }

        public string modalite { get; set; }

        /// <summary>
        /// start and end are excluded from the XML, so after load or loadFromString they read as
        /// DateTime.MinValue unless set again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime start { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime end { get; set; }

        /*
         * attributs hors schéma:
         */
        [System.Xml.Serialization.XmlIgnore]
        public string eleves { get; set; }

        /// <summary>
        /// Like eleves above, remplacant, saisie and appel live only in memory. A write followed by
        /// load returns them as the empty strings the constructor assigns.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string remplacant { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string saisie { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string appel { get; set; }


        public TELREVEXOzeEvent()
        {
            this.salle = "";
            this.classe = "";
            this.nomProf = "";
            this.prenomProf = "";
            this.matiereR = "";
            this.matiereL = "";
            this.dateDebut = "";
            this.dateFin = "";
            this.manuel = "";
            this.modalite = "";
            this.eleves = "";
            this.remplacant = "";
            this.saisie = "";
            this.appel = "";
        }
    }

    /// <summary>
    /// Root of the events XML. XmlSerializer writes an element named after this class containing an
    /// objs element, which holds one TELREVEXOzeEvent element per list entry.
    /// </summary>
    public class TELREVEXOzeHeadEvents
    {
        public System.Collections.Generic.List<TELREVEXOzeEvent> objs { get; set; }

        public TELREVEXOzeHeadEvents()
        {
            // XmlSerializer calls this constructor before reading, so objs is an empty list rather
            // than null when the XML has no objs element.
            this.objs = new System.Collections.Generic.List<TELREVEXOzeEvent>();
        }

        /// <summary>
        /// convert character's array in UTF8 string
        /// </summary>
        /// <param name="characters">character's array to convert</param>
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            // A default UTF8Encoding replaces invalid byte sequences with U+FFFD rather than
            // throwing. A null array throws ArgumentNullException.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// convert a string in UTF8 byte array
        /// </summary>
        /// <param name="pXmlString">string to convert</param>
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            // A null string throws ArgumentNullException from GetBytes. GetBytes adds no
            // byte-order mark, so the array starts directly with the text.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Serilalize an object
        /// </summary>
        /// <param name="pObject">object to serialize</param>
        public static void SerializeObject(object pObject, string filename)
        {
            try
            {
                string xmlizedString = null;
                // The XML is built in memory first, so the file is created only after
                // serialization has succeeded. An exception in Serialize leaves any existing file
                // untouched.
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                // The serializer is built from the runtime type, so passing a derived object also
                // serializes its extra public members.
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(pObject.GetType());
                System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                // Indented formatting puts each element on its own line in the saved file.
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                // BaseStream is the same MemoryStream given to the writer, so this reassignment
                // reads back the bytes just serialized.
                memoryStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream;
                xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

                // File.CreateText creates or overwrites the file and writes UTF-8.
                System.IO.StreamWriter writer = System.IO.File.CreateText(filename);
                writer.Write(xmlizedString);
                writer.Close();
                writer.Dispose();

            }
            catch (System.Exception e)
            {
                // Any failure is only printed, and the caller gets no signal. For example, a null
                // pObject throws at GetType and ends here, as does a path that cannot be created.
                System.Console.WriteLine("error:" + e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns a new instance read from fname and leaves this one unchanged. If opening or
        /// reading the file fails, the result is null. If the file is read but its XML cannot be
        /// deserialized, the result is the empty instance created just before deserializing.
        /// </summary>
        public TELREVEXOzeHeadEvents load(string fname)
        {
            TELREVEXOzeHeadEvents headAgendas = null;

            try
            {
                // The whole file is read into memory. StreamReader honours a byte-order mark and
                // otherwise reads the text as UTF-8.
                System.IO.StreamReader tr = new System.IO.StreamReader(fname);
                string s = tr.ReadToEnd();

                tr.Close();
                tr.Dispose();

                headAgendas = new TELREVEXOzeHeadEvents();

                // this.GetType() decides the expected root element, so calling load on a derived
                // type expects that type's XML.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(s));
                headAgendas = (TELREVEXOzeHeadEvents)serializer.Deserialize(memoryStream);

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }

            return headAgendas;
        }

        /// <summary>
        /// Same as load but parses XML already held in s. It never returns null: a null s or
        /// malformed XML yields the empty instance created first, which looks the same as a
        /// document with no objs entries.
        /// </summary>
        public TELREVEXOzeHeadEvents loadFromString(string s)
        {
            TELREVEXOzeHeadEvents headAgendas = null;

            try
            {
                headAgendas = new TELREVEXOzeHeadEvents();

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(s));
                headAgendas = (TELREVEXOzeHeadEvents)serializer.Deserialize(memoryStream);

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }

            return headAgendas;
        }

        /// <summary>
        /// Writes this instance to fname through SerializeObject. Because SerializeObject catches
        /// its own exceptions, a failure shows up only as console output.
        /// </summary>
        public void write(string fname)
        {
            try
            {
                SerializeObject(this, fname);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }
        }
    }


    /// <summary>
    /// Flat agenda row. Only titre, description, dateDebut and dateFin reach the XML; start and end
    /// stay in memory.
    /// </summary>
    public class TELREVEXOzeAgenda
    {
        public string titre { get; set; }
        public string description { get; set; }

        public string dateDebut { get; set; }
        public string dateFin { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime start { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime end { get; set; }

        public TELREVEXOzeAgenda()
        {
            this.titre = "";
            this.description = "";
            this.dateDebut = "";
            this.dateFin = "";
        }
    }

    /// <summary>
    /// Same persistence scheme as TELREVEXOzeHeadEvents, with root element TELREVEXOzeHeadAgendas
    /// and one TELREVEXOzeAgenda element per entry in objs. The helpers below behave the same way.
    /// </summary>
    public class TELREVEXOzeHeadAgendas
    {
        public System.Collections.Generic.List<TELREVEXOzeAgenda> objs { get; set; }

        public TELREVEXOzeHeadAgendas()
        {
            // Starting with an empty list lets a file without an objs element deserialize to zero
            // agenda rows rather than a null list.
            this.objs = new System.Collections.Generic.List<TELREVEXOzeAgenda>();
        }

        /// <summary>
        /// convert character's array in UTF8 string
        /// </summary>
        /// <param name="characters">character's array to convert</param>
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// convert a string in UTF8 byte array
        /// </summary>
        /// <param name="pXmlString">string to convert</param>
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Serilalize an object
        /// </summary>
        /// <param name="pObject">object to serialize</param>
        public static void SerializeObject(object pObject, string filename)
        {
            try
            {
                string xmlizedString = null;
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(pObject.GetType());
                // The writer names UTF-8 in the XML declaration it emits, matching the encoding of
                // the bytes decoded afterwards.
                System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream;
                // ToArray copies the whole buffer regardless of the stream position, so the full
                // document is captured.
                xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

                System.IO.StreamWriter writer = System.IO.File.CreateText(filename);
                writer.Write(xmlizedString);
                writer.Close();
                writer.Dispose();

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("error:" + e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns null only when the file step fails. A deserialization error returns an empty
        /// instance, so a null check alone does not detect bad XML.
        /// </summary>
        public TELREVEXOzeHeadAgendas load(string fname)
        {
            TELREVEXOzeHeadAgendas headAgendas = null;

            try
            {
                // If fname does not exist, the StreamReader constructor throws and the method
                // returns null.
                System.IO.StreamReader tr = new System.IO.StreamReader(fname);
                string s = tr.ReadToEnd();

                tr.Close();
                tr.Dispose();

                headAgendas = new TELREVEXOzeHeadAgendas();

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(s));
                headAgendas = (TELREVEXOzeHeadAgendas)serializer.Deserialize(memoryStream);

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }

            return headAgendas;
        }

        public TELREVEXOzeHeadAgendas loadFromString(string s)
        {
            TELREVEXOzeHeadAgendas headAgendas = null;

            try
            {
                headAgendas = new TELREVEXOzeHeadAgendas();

                // A new XmlSerializer is built on every call.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(s));
                // The cast succeeds because the serializer was built for this.GetType(), which is
                // TELREVEXOzeHeadAgendas or a type derived from it.
                headAgendas = (TELREVEXOzeHeadAgendas)serializer.Deserialize(memoryStream);

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }

            return headAgendas;
        }

        public void write(string fname)
        {
            try
            {
                // The whole instance is serialized, so every entry in objs is saved with its
                // titre, description, dateDebut and dateFin.
                SerializeObject(this, fname);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("error: " + ex.Message.ToString());
            }
        }
    }

}
