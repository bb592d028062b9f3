/*
 * These classes map an XML document, read or written with XmlSerializer, into an object graph
 * whose root is LISTEPA, holding repeated BIEN entries. Each BIEN entry contains optional section
 * objects, plus string lists for images and lists of piece entries. XmlSerializer reads and writes
 * all the data through the public properties. The private fields only store the values. Absent
 * elements leave reference-typed properties null and value-typed ones at zero. Numeric properties
 * make the serializer parse element text strictly, so badly formatted or out-of-range numbers make
 * deserialization fail. The nested classes are not touched anywhere else here.
 */
using System.Xml.Serialization;

namespace TelreDor
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class LISTEPA
    {

        /// <summary>
        /// Backing store for the BIEN entries. Nothing fills it until the serializer or a caller
        /// assigns it, so callers should expect null as well as an empty array.
        /// </summary>
        private LISTEPABIEN[] bIENField;

        /// <summary>
        /// XmlElement on an array flattens it, so each BIEN appears as a direct child of the
        /// LISTEPA root element with no wrapper element around the group. The root has an empty
        /// namespace, so input elements must carry no namespace for the serializer to match them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BIEN")]
        public LISTEPABIEN[] BIEN
        {
            get
            {
                return this.bIENField;
            }
            set
            {
                this.bIENField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LISTEPABIEN
    {

        /// <summary>
        /// Each section field below holds one child element of a BIEN. The serializer leaves a
        /// field null when its element is missing. Code reading a BIEN must null-check whichever
        /// sections it uses, because an entry may carry only some of them.
        /// </summary>
        private LISTEPABIENINFO_GENERALES iNFO_GENERALESField;

        private LISTEPABIENAGENCE aGENCEField;

        private LISTEPABIENNEGOCIATEUR nEGOCIATEURField;

        private LISTEPABIENLOCATION lOCATIONField;

        private LISTEPABIENLOCAL_PROFESSIONNEL lOCAL_PROFESSIONNELField;

        private LISTEPABIENVENTE vENTEField;

        private LISTEPABIENPROGRAMME_NEUF pROGRAMME_NEUFField;

        private LISTEPABIENCAVE cAVEField;

        private LISTEPABIENMAISON mAISONField;

        private LISTEPABIENAPPARTEMENT aPPARTEMENTField;

        private LISTEPABIENPARKING pARKINGField;

        private LISTEPABIENLOCALISATION lOCALISATIONField;

        private LISTEPABIENDEFISCALISATION dEFISCALISATIONField;

        private LISTEPABIENINTITULE iNTITULEField;

        private LISTEPABIENCOMMENTAIRES cOMMENTAIRESField;

        private LISTEPABIENALUR aLURField;

        private LISTEPABIENVIAGER vIAGERField;


        /// <summary>
        /// The IMAGES list is kept as plain strings. The serializer does not check or parse the
        /// content of each IMG element.
        /// </summary>
        private string[] iMAGESField;

        private LISTEPABIENPIECE[] pIECESField;

        /// <summary>
        /// In practice XmlSerializer writes child elements in the order the public properties are
        /// declared, not the order of the private fields. Moving a property therefore changes the
        /// order of elements in the output.
        /// </summary>
        public LISTEPABIENINFO_GENERALES INFO_GENERALES
        {
            get
            {
                return this.iNFO_GENERALESField;
            }
            set
            {
                this.iNFO_GENERALESField = value;
            }
        }

        public LISTEPABIENAGENCE AGENCE
        {
            get
            {
                return this.aGENCEField;
            }
            set
            {
                this.aGENCEField = value;
            }
        }

        public LISTEPABIENNEGOCIATEUR NEGOCIATEUR
        {
            get
            {
                return this.nEGOCIATEURField;
            }
            set
            {
                this.nEGOCIATEURField = value;
            }
        }

        public LISTEPABIENLOCATION LOCATION
        {
            get
            {
                return this.lOCATIONField;
            }
            set
            {
                this.lOCATIONField = value;
            }
        }

        public LISTEPABIENLOCAL_PROFESSIONNEL LOCAL_PROFESSIONNEL
        {
            get
            {
                return this.lOCAL_PROFESSIONNELField;
            }
            set
            {
                this.lOCAL_PROFESSIONNELField = value;
            }
        }

        public LISTEPABIENVENTE VENTE
        {
            get
            {
                return this.vENTEField;
            }
            set
            {
                this.vENTEField = value;
            }
        }

        public LISTEPABIENCAVE CAVE
        {
            get
            {
                return this.cAVEField;
            }
            set
            {
                this.cAVEField = value;
            }
        }

        public LISTEPABIENMAISON MAISON
        {
            get
            {
                return this.mAISONField;
            }
            set
            {
                this.mAISONField = value;
            }
        }

        public LISTEPABIENAPPARTEMENT APPARTEMENT
        {
            get
            {
                return this.aPPARTEMENTField;
            }
            set
            {
                this.aPPARTEMENTField = value;
            }
        }


        /// <summary>
        /// LOCALISATION is declared after APPARTEMENT here, even though PARKING's field comes
        /// between them. PARKING's property is declared near the end, so it is written after
        /// PROGRAMME_NEUF.
        /// </summary>
        public LISTEPABIENLOCALISATION LOCALISATION
        {
            get
            {
                return this.lOCALISATIONField;
            }
            set
            {
                this.lOCALISATIONField = value;
            }
        }

        public LISTEPABIENDEFISCALISATION DEFISCALISATION
        {
            get
            {
                return this.dEFISCALISATIONField;
            }
            set
            {
                this.dEFISCALISATIONField = value;
            }
        }

        public LISTEPABIENINTITULE INTITULE
        {
            get
            {
                return this.iNTITULEField;
            }
            set
            {
                this.iNTITULEField = value;
            }
        }

        public LISTEPABIENCOMMENTAIRES COMMENTAIRES
        {
            get
            {
                return this.cOMMENTAIRESField;
            }
            set
            {
                this.cOMMENTAIRESField = value;
            }
        }


        public LISTEPABIENALUR ALUR
        {
            get
            {
                return this.aLURField;
            }
            set
            {
                this.aLURField = value;
            }
        }

        public LISTEPABIENVIAGER VIAGER
        {
            get
            {
                return this.vIAGERField;
            }
            set
            {
                this.vIAGERField = value;
            }
        }

        /// <summary>
        /// The PROGRAMME_NEUF property sits after VIAGER, although its field is declared right
        /// after VENTE. When writing, the property position decides where the element appears.
        /// </summary>
        public LISTEPABIENPROGRAMME_NEUF PROGRAMME_NEUF
        {
            get
            {
                return this.pROGRAMME_NEUFField;
            }
            set
            {
                this.pROGRAMME_NEUFField = value;
            }
        }



        /// <summary>
        /// PARKING is the last single-section property, so its element is written just before the
        /// IMAGES and PIECES lists.
        /// </summary>
        public LISTEPABIENPARKING PARKING
        {
            get
            {
                return this.pARKINGField;
            }
            set
            {
                this.pARKINGField = value;
            }
        }

        /// <summary>
        /// XmlArrayItem without XmlElement keeps a wrapper, so the XML is an IMAGES element
        /// containing one IMG child per string. IsNullable false means the serializer emits no
        /// xsi:nil markers for items.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("IMG", IsNullable = false)]
        public string[] IMAGES
        {
            get
            {
                return this.iMAGESField;
            }
            set
            {
                this.iMAGESField = value;
            }
        }

        /// <summary>
        /// Same wrapper layout as IMAGES: a PIECES element containing PIECE children, each mapped
        /// to one LISTEPABIENPIECE.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("PIECE", IsNullable = false)]
        public LISTEPABIENPIECE[] PIECES
        {
            get
            {
                return this.pIECESField;
            }
            set
            {
                this.pIECESField = value;
            }
        }
    }
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LISTEPABIENINFO_GENERALES
    {

        /// <summary>
        /// AFF_ID and AFF_ORIGIN_ID are unsigned and have no Specified partner. When the element is
        /// missing, the value reads as 0, and writing always emits it. Text such as "-1" or "12.0"
        /// fails to parse and aborts deserialization.
        /// </summary>
        private uint aFF_IDField;

        private uint aFF_ORIGIN_IDField;

        /// <summary>
        /// AFF_NUM is kept as text, unlike AFF_ID, so any characters in the element pass through
        /// unchanged.
        /// </summary>
        private string aFF_NUMField;

        /// <summary>
        /// DATE_CREATION and DATE_MAJ are plain strings, so no date parsing or format check
        /// happens. Any text round-trips as it is, and comparing these values needs explicit
        /// parsing by the caller.
        /// </summary>
        private string dATE_CREATIONField;

        private string dATE_MAJField;

        private string lIBRELEField;

        /// <summary>
        /// NEGO is unsigned and non-nullable, so a missing element and a literal 0 cannot be told
        /// apart after reading.
        /// </summary>
        private uint nEGOField;

        private string aFF_URLField;

        private string vISITE_VIRTUELLEField;

        /// <summary>
        /// STATUT is free text, so the serializer does not restrict it to any set of values.
        /// </summary>
        private string sTATUTField;

        public uint AFF_ID
        {
            get
            {
                return this.aFF_IDField;
            }
            set
            {
                this.aFF_IDField = value;
            }
        }

        public uint AFF_ORIGIN_ID
        {
            get
            {
                return this.aFF_ORIGIN_IDField;
            }
            set
            {
                this.aFF_ORIGIN_IDField = value;
            }
        }

        public string AFF_NUM
        {
            get
            {
                return this.aFF_NUMField;
            }
            set
            {
                this.aFF_NUMField = value;
            }
        }

        public string DATE_CREATION
        {
            get
            {
                return this.dATE_CREATIONField;
            }
            set
            {
                this.dATE_CREATIONField = value;
            }
        }

        public string DATE_MAJ
        {
            get
            {
                return this.dATE_MAJField;
            }
            set
            {
                this.dATE_MAJField = value;
            }
        }

        public string LIBRELE
        {
            get
            {
                return this.lIBRELEField;
            }
            set
            {
                this.lIBRELEField = value;
            }
        }

        public uint NEGO
        {
            get
            {
                return this.nEGOField;
            }
            set
            {
                this.nEGOField = value;
            }
        }

        public string AFF_URL
        {
            get
            {
                return this.aFF_URLField;
            }
            set
            {
                this.aFF_URLField = value;
            }
        }

        public string VISITE_VIRTUELLE
        {
            get
            {
                return this.vISITE_VIRTUELLEField;
            }
            set
            {
                this.vISITE_VIRTUELLEField = value;
            }
        }

        public string STATUT
        {
            get
            {
                return this.sTATUTField;
            }
            set
            {
                this.sTATUTField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LISTEPABIENAGENCE
    {

        /// <summary>
        /// AGENCE_ID follows the same uint rules as AFF_ID: it defaults to 0 when the element is
        /// absent, and negative or fractional text fails.
        /// </summary>
        private uint aGENCE_IDField;

        private string aGENCE_NOMField;

        private string aGENCE_ADRESSEField;

        /// <summary>
        /// AGENCE_CP is text, so any leading zeros survive a round trip. The numeric fields drop
        /// them, because "007" reads as 7.
        /// </summary>
        private string aGENCE_CPField;

        private string aGENCE_VILLEField;

        private string aGENCE_TELEPHONEField;

        /// <summary>
        /// AGENCE_PORTABLE, AGENCE_FAX and AGENCE_BOOKING_URL are typed object. Without an xsi:type
        /// attribute, the serializer hands back raw node content rather than a string, so callers
        /// must check the runtime type before using the value.
        /// </summary>
        private object aGENCE_PORTABLEField;

        private object aGENCE_FAXField;

        private string aGENCE_MAILField;

        private string aGENCE_SITEField;

        private string aGENCE_LOGOField;

        private string aGENCE_PHOTOField;

        private string aGENCE_RESEAUField;

        /// <summary>
        /// AGENCE_SIRET is a ulong, wide enough for long digit strings that would overflow uint.
        /// Non-digit characters such as spaces still make the parse fail.
        /// </summary>
        private ulong aGENCE_SIRETField;

        private object aGENCE_BOOKING_URLField;

        private string aGENCE_BAREMEField;

        public uint AGENCE_ID
        {
            get
            {
                return this.aGENCE_IDField;
            }
            set
            {
                this.aGENCE_IDField = value;
            }
        }

        public string AGENCE_NOM
        {
            get
            {
                return this.aGENCE_NOMField;
            }
            set
            {
                this.aGENCE_NOMField = value;
            }
        }

        public string AGENCE_ADRESSE
        {
            get
            {
                return this.aGENCE_ADRESSEField;
            }
            set
            {
                this.aGENCE_ADRESSEField = value;
            }
        }

        public string AGENCE_CP
        {
            get
            {
                return this.aGENCE_CPField;
            }
            set
            {
                this.aGENCE_CPField = value;
            }
        }

        public string AGENCE_VILLE
        {
            get
            {
                return this.aGENCE_VILLEField;
            }
            set
            {
                this.aGENCE_VILLEField = value;
            }
        }

        public string AGENCE_TELEPHONE
        {
            get
            {
                return this.aGENCE_TELEPHONEField;
            }
            set
            {
                this.aGENCE_TELEPHONEField = value;
            }
        }

        /// <summary>
        /// AGENCE_PORTABLE writes back whatever object was assigned. A string or number gets an
        /// xsi:type attribute on output, so the emitted XML differs from a plain text element.
        /// </summary>
        public object AGENCE_PORTABLE
        {
            get
            {
                return this.aGENCE_PORTABLEField;
            }
            set
            {
                this.aGENCE_PORTABLEField = value;
            }
        }

        public object AGENCE_FAX
        {
            get
            {
                return this.aGENCE_FAXField;
            }
            set
            {
                this.aGENCE_FAXField = value;
            }
        }

        public string AGENCE_MAIL
        {
            get
            {
                return this.aGENCE_MAILField;
            }
            set
            {
                this.aGENCE_MAILField = value;
            }
        }

        public string AGENCE_SITE
        {
            get
            {
                return this.aGENCE_SITEField;
            }
            set
            {
                this.aGENCE_SITEField = value;
            }
        }

        public string AGENCE_LOGO
        {
            get
            {
                return this.aGENCE_LOGOField;
            }
            set
            {
                this.aGENCE_LOGOField = value;
            }
        }

        public string AGENCE_PHOTO
        {
            get
            {
                return this.aGENCE_PHOTOField;
            }
            set
            {
                this.aGENCE_PHOTOField = value;
            }
        }

        public string AGENCE_RESEAU
        {
            get
            {
                return this.aGENCE_RESEAUField;
            }
            set
            {
                this.aGENCE_RESEAUField = value;
            }
        }

        /// <summary>
        /// AGENCE_SIRET is written in invariant numeric form, so any spacing or formatting present
        /// in the source text is lost after a round trip.
        /// </summary>
        public ulong AGENCE_SIRET
        {
            get
            {
                return this.aGENCE_SIRETField;
            }
            set
            {
                this.aGENCE_SIRETField = value;
            }
        }

        public object AGENCE_BOOKING_URL
        {
            get
            {
                return this.aGENCE_BOOKING_URLField;
            }
            set
            {
                this.aGENCE_BOOKING_URLField = value;
            }
        }

        public string AGENCE_BAREME
        {
            get
            {
                return this.aGENCE_BAREMEField;
            }
            set
            {
                this.aGENCE_BAREMEField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LISTEPABIENNEGOCIATEUR
    {

        /// <summary>
        /// NEGOCIATEUR_ID is the only numeric member of the NEGOCIATEUR section. The other fields
        /// stay null when their elements are absent.
        /// </summary>
        private uint nEGOCIATEUR_IDField;

        private string nEGOCIATEUR_NOMField;

        private string nEGOCIATEUR_NOM_FAMILLEField;

        private string nEGOCIATEUR_PRENOMField;

        private string nEGOCIATEUR_TEL_FIXEField;

        private string nEGOCIATEUR_EMAILField;

        private string nEGOCIATEUR_PHOTOField;

        private string nEGOCIATEUR_FONCTIONField;

        private string nEGOCIATEUR_NUM_RSCAField;

        private string nEGOCIATEUR_DESCRIPTIONField;

        public uint NEGOCIATEUR_ID
        {
            get
            {
                return this.nEGOCIATEUR_IDField;
            }
            set
            {
                this.nEGOCIATEUR_IDField = value;
            }
        }

        public string NEGOCIATEUR_NOM
        {
            get
            {
                return this.nEGOCIATEUR_NOMField;
            }
            set
            {
                this.nEGOCIATEUR_NOMField = value;
            }
        }

        public string NEGOCIATEUR_NOM_FAMILLE
        {
            get
            {
                return this.nEGOCIATEUR_NOM_FAMILLEField;
            }
            set
            {
                this.nEGOCIATEUR_NOM_FAMILLEField = value;
            }
        }

        public string NEGOCIATEUR_PRENOM
        {
            get
            {
                return this.nEGOCIATEUR_PRENOMField;
            }
            set
            {
                this.nEGOCIATEUR_PRENOMField = value;
            }
        }

        public string NEGOCIATEUR_TEL_FIXE
        {
            get
            {
                return this.nEGOCIATEUR_TEL_FIXEField;
            }
            set
            {
                this.nEGOCIATEUR_TEL_FIXEField = value;
            }
        }

        public string NEGOCIATEUR_EMAIL
        {
            get
            {
                return this.nEGOCIATEUR_EMAILField;
            }
            set
            {
                this.nEGOCIATEUR_EMAILField = value;
            }
        }

        public string NEGOCIATEUR_PHOTO
        {
            get
            {
                return this.nEGOCIATEUR_PHOTOField;
            }
            set
            {
                this.nEGOCIATEUR_PHOTOField = value;
            }
        }

        public string NEGOCIATEUR_FONCTION
        {
            get
            {
                return this.nEGOCIATEUR_FONCTIONField;
            }
            set
            {
                this.nEGOCIATEUR_FONCTIONField = value;
            }
        }

        public string NEGOCIATEUR_NUM_RSCA
        {
            get
            {
                return this.nEGOCIATEUR_NUM_RSCAField;
            }
            set
            {
                this.nEGOCIATEUR_NUM_RSCAField = value;
            }
        }

        public string NEGOCIATEUR_DESCRIPTION
        {
            get
            {
                return this.nEGOCIATEUR_DESCRIPTIONField;
            }
            set
            {
                this.nEGOCIATEUR_DESCRIPTIONField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LISTEPABIENLOCATION
    {

        /// <summary>
        /// LOYER and TYPE_LOYER are strings, so an amount arrives here unparsed. Text like "850,00"
        /// or "850.00" is stored exactly as given, and converting it is left to the caller.
        /// </summary>
        private string lOYERField;

        private string tYPE_LOYERField;

        /// <summary>
        /// INFO_PRIX is an int, so only whole-number text is accepted. "1.5" or an empty element
        /// makes deserialization throw.
        /// </summary>
        private int iNFO_PRIXField;

        private string nUM_MANDATField;

        /// <summary>
        /// nUM_MANDATFieldSpecified pairs with NUM_MANDAT through XmlSerializer's Specified naming
        /// convention. When it is false, NUM_MANDAT is left out on writing even if the string is
        /// set.
        /// </summary>
        private bool nUM_MANDATFieldSpecified;

        private string tYPE_MANDATField;

        private string dATE_MANDATField;

        /// <summary>
        /// FRAIS_AGENCE is a decimal parsed with invariant formatting. "125.50" reads as 125.50,
        /// but "125,50" is rejected. It has no Specified partner, so 0 is written when the fee was
        /// never set.
        /// </summary>
        private decimal fRAIS_AGENCEField;

        /// <summary>
        /// DEPOT_GARANTIE is a ushort and only holds 0 to 65535. A value such as "70000" or "-10"
        /// overflows the type and makes deserialization fail for the whole document.
        /// </summary>
        private ushort dEPOT_GARANTIEField;

        /// <summary>
        /// PROVISION_SUR_CHARGES is an int, so cents or decimal text in this element is rejected,
        /// unlike FRAIS_AGENCE.
        /// </summary>
        private int pROVISION_SUR_CHARGESField;

        private decimal hONO_ETAT_LIEUX_LOCField;

        /// <summary>
        /// This flag and the one below control whether the two HONO_ETAT_LIEUX decimals are
        /// emitted. The serializer sets the flag to true when it reads the matching element, so the
        /// flag tells a real 0 apart from an absent value.
        /// </summary>
        private bool hONO_ETAT_LIEUX_LOCFieldSpecified;

        private decimal hONO_ETAT_LIEUX_BAILLEURField;

        private bool hONO_ETAT_LIEUX_BAILLEURFieldSpecified;

        /// <summary>
        /// GARANTIE_REVENTE and REGUL_CHARGES are text, with no fixed set of values enforced.
        /// </summary>
        private string gARANTIE_REVENTEField;

        private string rEGUL_CHARGESField;

        /// <summary>
        /// AFFICHAGE_ENCADREMENT_LOYER is an int without a Specified flag, so absence reads as 0
        /// and 0 is always written back.
        /// </summary>
        private int aFFICHAGE_ENCADREMENT_LOYERField;

        private string lOYER_BASEField;

        public string LOYER
        {
            get
            {
                return this.lOYERField;
            }
            set
            {
                this.lOYERField = value;
            }
        }

        public string TYPE_LOYER
        {
            get
            {
                return this.tYPE_LOYERField;
            }
            set
            {
                this.tYPE_LOYERField = value;
            }
        }

        public int INFO_PRIX
        {
            get
            {
                return this.iNFO_PRIXField;
            }
            set
            {
                this.iNFO_PRIXField = value;
            }
        }

        public string NUM_MANDAT
        {
            get
            {
                return this.nUM_MANDATField;
            }
            set
            {
                this.nUM_MANDATField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. The serializer still reads it by name to
        /// decide whether NUM_MANDAT is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NUM_MANDATSpecified
        {
            get
            {
                return this.nUM_MANDATFieldSpecified;
            }
            set
            {
                this.nUM_MANDATFieldSpecified = value;
            }
        }

        public string TYPE_MANDAT
        {
            get
            {
                return this.tYPE_MANDATField;
            }
            set
            {
                this.tYPE_MANDATField = value;
            }
        }

        public string DATE_MANDAT
        {
            get
            {
                return this.dATE_MANDATField;
            }
            set
            {
                this.dATE_MANDATField = value;
            }
        }

        public decimal FRAIS_AGENCE
        {
            get
            {
                return this.fRAIS_AGENCEField;
            }
            set
            {
                this.fRAIS_AGENCEField = value;
            }
        }

        public ushort DEPOT_GARANTIE
        {
            get
            {
                return this.dEPOT_GARANTIEField;
            }
            set
            {
                this.dEPOT_GARANTIEField = value;
            }
        }

        public int PROVISION_SUR_CHARGES
        {
            get
            {
                return this.pROVISION_SUR_CHARGESField;
            }
            set
            {
                this.pROVISION_SUR_CHARGESField = value;
            }
        }

        /// <summary>
        /// After deserialization, read HONO_ETAT_LIEUX_LOC together with
        /// HONO_ETAT_LIEUX_LOCSpecified. If the flag is false, the 0 here means the element was
        /// absent, not a zero fee.
        /// </summary>
        public decimal HONO_ETAT_LIEUX_LOC
        {
            get
            {
                return this.hONO_ETAT_LIEUX_LOCField;
            }
            set
            {
                this.hONO_ETAT_LIEUX_LOCField = value;
            }
        }

        /// <summary>
        /// Set this to true whenever HONO_ETAT_LIEUX_LOC is assigned in code. Otherwise the value
        /// is dropped on writing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HONO_ETAT_LIEUX_LOCSpecified
        {
            get
            {
                return this.hONO_ETAT_LIEUX_LOCFieldSpecified;
            }
            set
            {
                this.hONO_ETAT_LIEUX_LOCFieldSpecified = value;
            }
        }

        /// <summary>
        /// HONO_ETAT_LIEUX_BAILLEUR follows the same pairing rule as HONO_ETAT_LIEUX_LOC, using its
        /// own Specified flag below.
        /// </summary>
        public decimal HONO_ETAT_LIEUX_BAILLEUR
        {
            get
            {
                return this.hONO_ETAT_LIEUX_BAILLEURField;
            }
            set
            {
                this.hONO_ETAT_LIEUX_BAILLEURField = value;
            }
        }

        /// <summary>
        /// Set this flag together with HONO_ETAT_LIEUX_BAILLEUR, or the value is dropped from the
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HONO_ETAT_LIEUX_BAILLEURSpecified
        {
            get
            {
                return this.hONO_ETAT_LIEUX_BAILLEURFieldSpecified;
            }
            set
            {
                this.hONO_ETAT_LIEUX_BAILLEURFieldSpecified = value;
            }
        }

        public string GARANTIE_REVENTE
        {
            get
            {
                return this.gARANTIE_REVENTEField;
            }
            set
            {
                this.gARANTIE_REVENTEField = value;
            }
        }

        public string REGUL_CHARGES
        {
            get
            {
                return this.rEGUL_CHARGESField;
            }
            set
            {
                this.rEGUL_CHARGESField = value;
            }
        }

        public int AFFICHAGE_ENCADREMENT_LOYER
        {
            get
            {
                return this.aFFICHAGE_ENCADREMENT_LOYERField;
            }
            set
            {
                this.aFFICHAGE_ENCADREMENT_LOYERField = value;
            }
        }

        /// <summary>
        /// LOYER_BASE is text like LOYER, so it is not parsed and not checked against LOYER.
        /// </summary>
        public string LOYER_BASE
        {
            get
            {
                return this.lOYER_BASEField;
            }
            set
            {
                this.lOYER_BASEField = value;
            }
        }
    }
}
