/*
 * Plain property holders with no behaviour. OzeRootAffichage wraps a list of OzeAffichage notices.
 * Each notice nests Destinataire entries, and each of those nests Usersfilter entries. Authorship
 * slots reuse the _Createdby type declared in OZE_Agenda.cs. TELREVEXOzeAffichage is a separate
 * flat shape whose XML-visible values are all strings.
 */
namespace TelreDor
{
    using System.Xml.Serialization;

    public class OzeRootAffichage
    {
        public System.Collections.Generic.List<OzeAffichage> objs { get; set; }

        public OzeRootAffichage()
        {
            // Starting with an empty list means a new root can be appended to at once, and objs is
            // not null unless a caller assigns null.
            this.objs = new System.Collections.Generic.List<OzeAffichage>();
        }
    }

    public class OzeAffichage
    {
        public string contenu { get; set; }
        public Destinataire[] destinataires { get; set; }
        public object[] fichiers { get; set; }
        public object[] items { get; set; }
        /// <summary>
        /// The dates on this class are DateTime, so an unset value reads as DateTime.MinValue. Most
        /// bookkeeping dates on Destinataire and Usersfilter are kept as plain strings instead.
        /// </summary>
        public System.DateTime openedDate { get; set; }
        public System.DateTime expiredDate { get; set; }
        public int type { get; set; }
        public object rubriques { get; set; }
        public int nbTotalLecteurs { get; set; }
        public int nbLectures { get; set; }
        public bool updated { get; set; }
        public bool requireAck { get; set; }
        public string uai { get; set; }
        public bool read { get; set; }
        public bool needOpening { get; set; }
        public System.DateTime lastAccessDate { get; set; }
        /// <summary>
        /// nomEtab is typed object here but string on Usersfilter, so values read from the two
        /// places are not guaranteed to share a type.
        /// </summary>
        public object nomEtab { get; set; }
        public int _deletedStatus { get; set; }
        public object _deletedDate { get; set; }
        public object _deletedBy { get; set; }
        public string _idOwner { get; set; }
        public System.DateTime _createdDate { get; set; }
        public _Createdby _createdBy { get; set; }
        public System.DateTime _lastEditedDate { get; set; }
        public _Createdby _lastEditedBy { get; set; }
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    public class Destinataire
    {
        public string uai { get; set; }
        public System.DateTime validatedDate { get; set; }
        public _Createdby validatedBy { get; set; }
        /// <summary>
        /// maskedDate is a string while validatedDate just above is a DateTime, so the two dates of
        /// one recipient are handled differently.
        /// </summary>
        public string maskedDate { get; set; }
        public _Createdby maskedBy { get; set; }
        public bool isMasked { get; set; }
        public Usersfilter[] usersFilter { get; set; }
        public int _deletedStatus { get; set; }
        public string _deletedDate { get; set; }
        public _Createdby _deletedBy { get; set; }
        public string _idOwner { get; set; }
        public string _createdDate { get; set; }
        public _Createdby _createdBy { get; set; }
        public string _lastEditedDate { get; set; }
        public _Createdby _lastEditedBy { get; set; }
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    public class Usersfilter
    {
        public string nomAffiche { get; set; }
        public string _id { get; set; }
        public int typeFiltre { get; set; }
        public string uai { get; set; }
        public string nomEtab { get; set; }
        public string profil { get; set; }
        public int typeListeDynamique { get; set; }
        public string prenom { get; set; }
        public string nom { get; set; }
        public int _deletedStatus { get; set; }
        public string _deletedDate { get; set; }
        public _Createdby _deletedBy { get; set; }
    }

    /// <summary>
    /// Flat output record. Every XML-visible value is a string, so dateDebut, dateFin and
    /// dateModified carry dates as preformatted text rather than as DateTime.
    /// </summary>
    public class TELREVEXOzeAffichage
    {
        public string titre { get; set; }
        public string description { get; set; }

        public string dateModified { get; set; }

        public string dateFin { get; set; }

        /// <summary>
        /// XmlIgnore keeps start and end out of the XML, so they exist only in memory and read back
        /// as DateTime.MinValue after XmlSerializer deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime start { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime end { get; set; }

        public string picture { get; set; }
        public string dateDebut { get; set; }

        /// <summary>
        /// Empty strings instead of nulls make XmlSerializer write an empty element for each field,
        /// where a null string would make it omit the element.
        /// </summary>
        public TELREVEXOzeAffichage()
        {
            this.titre = "";
            this.description = "";
            this.dateModified = "";
            this.dateDebut = "";
            this.dateFin = "";
            this.picture = "";
        }
    }

}
