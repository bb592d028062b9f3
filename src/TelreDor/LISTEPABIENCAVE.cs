/*
 * Holds one record of scalar values that XmlSerializer reads from or writes to XML, with each
 * private field backing one public read/write property that the serializer maps to a child element
 * of the same name. The accessors only store and return, so nothing here checks, converts or
 * derives a value. Rules on values come only from the declared CLR types when the serializer
 * parses element text. String properties carry raw text, including figures and dates. The int,
 * sbyte and object properties make the serializer parse or type-check their content. No state is
 * shared and no call order is needed beyond setting properties before serializing.
 */
using System;
using System.Xml.Serialization;
namespace TelreDor
{
    /// <summary>
    /// SerializableAttribute lets field-based runtime formatters copy the private backing fields,
    /// so renaming a field changes that format even though XmlSerializer looks only at the public
    /// properties.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class LISTEPABIENCAVE {
        
        /// <summary>
        /// Each backing field is named after its property, with the first letter lowered and Field
        /// appended. The serializer reaches it only through the matching property below, so a field
        /// without a public property would not appear in the XML.
        /// </summary>
        private string sS_TYPEField;
        
        private string cATEGORIE_MEREField;
        
        private string cPVILLEField;
        
        /// <summary>
        /// Int fields take the full Int32 range from XML text. Content such as an empty element or
        /// a decimal like 3.5 fails Int32 parsing and stops deserialization of the whole record,
        /// not just this value.
        /// </summary>
        private int nBRE_PIECESField;
        
        private int nBRE_CHAMBRESField;
        
        /// <summary>
        /// The surface values are strings, so text such as a decimal with a comma or a trailing
        /// unit round-trips unchanged. Any arithmetic on them has to parse the text elsewhere, and
        /// an empty element reads as an empty string rather than failing.
        /// </summary>
        private string sURFACE_HABITABLEField;
        
        private string sURFACE_SEJOURField;
        
        private string sURFACE_TERRAINField;
        
        /// <summary>
        /// SHON, FACADE, PROFONDEUR and NBRE_NIVEAUX are int here, while LISTEPABIENMAISON reads
        /// the same element names as byte. A value like 300 therefore loads into this record but
        /// fails in that one.
        /// </summary>
        private int sHONField;
        
        private int fACADEField;
        
        private int pROFONDEURField;
        
        private int nBRE_NIVEAUXField;
        
        private int aNNEE_CONSTRUCTIONField;
        
        private string cATEGORIEField;
        
        private int nBRE_SALLE_BAINField;
        
        private int nBRE_WCField;
        
        private int mEUBLEField;
        
        /// <summary>
        /// The sbyte holds only -128 to 127, so XML content 130 for NUM_ETAGE fails to parse here,
        /// although the same text fits the int used for NUM_DERNIER_ETAGE. A negative value such as
        /// -1 is accepted.
        /// </summary>
        private sbyte nUM_ETAGEField;
        
        private int nUM_DERNIER_ETAGEField;
        
        private int aFFICHAGE_DPEField;
        
        private int rISQUE_POLLUTIONField;
        
        private string tEXTE_PORTAILSField;
        
        private int nBRE_ETAGEField;
        
        private int vENDUField;
        
        private int sELECTION_PAGE_ACCUEILField;
        
        /// <summary>
        /// REGIME_FISCAL and TYPE_RESIDENCE are typed object. When written, the element carries an
        /// xsi:type naming the runtime type of the value. When read, content without xsi:type comes
        /// back as an array of XML nodes rather than a string.
        /// </summary>
        private object rEGIME_FISCALField;
        
        private object tYPE_RESIDENCEField;
        
        private string oBSERVATIONSField;
        
        private string oBSERVATIONS_WEBField;
        
        private string pOINTS_POSITIFSField;
        
        private string dIAG_COMMENTAIRESField;
        
        private string pRESTATIONS_COMMENTAIRESField;
        
        /// <summary>
        /// DATE_ECHEANCE_MANDAT and DATE_PREMIER_MANDAT are strings, so the serializer does no date
        /// parsing and whatever format the source uses passes through as-is. Comparing or sorting
        /// them as text follows character order, not calendar order.
        /// </summary>
        private string dATE_ECHEANCE_MANDATField;
        
        private int cOUP_COEURField;
        
        private string aFFICHETTEField;
        
        private string cOMMENTAIRES_GESTIONField;
        
        private string cPVILLEWEBField;
        
        private string dATE_PREMIER_MANDATField;
        
        private int dIAGNOSTIC_AMIANTEField;
        
        private int dIAGNOSTIC_ASSAINISSEMENTField;
        
        private int dIAGNOSTIC_CARREZField;
        
        private int dIAGNOSTIC_ELECTField;
        
        private int dIAGNOSTIC_GAZField;
        
        private int dIAGNOSTIC_PARASITAIREField;
        
        private int dIAGNOSTIC_PLOMBField;
        
        /// <summary>
        /// HONORAIRES_VENDEUR and PRIX_MANDAT keep amounts as text, so separators or currency
        /// symbols in the XML are preserved rather than rejected.
        /// </summary>
        private string hONORAIRES_VENDEURField;
        
        private int lOI_CARREZField;
        
        private string pRIX_MANDATField;
        
        private string rEF_AFFAIREField;
        
        private string tITRE_FICHE_COMMERCIALEField;
        
        private string tYPE_TRANSACTIONField;
        
        private string tITRE_VITRINEField;
        
        private string tEXTE_VITRINEField;
        
        /// <summary>
        /// The numbered TEXTE_PERSO fields and their _US, _DE and _ES variants are independent
        /// strings. Nothing here copies one into another or falls back between them, so an unset
        /// variant stays null and is omitted from output.
        /// </summary>
        private string tEXTE_PERSO_1Field;
        
        private string tEXTE_PERSO_2Field;
        
        private string tEXTE_PERSO_3Field;
        
        private string tEXTE_PERSO_1_USField;
        
        private string tEXTE_PERSO_2_USField;
        
        private string tEXTE_PERSO_3_USField;
        
        private string tEXTE_PERSO_1_DEField;
        
        private string tEXTE_PERSO_2_DEField;
        
        private string tEXTE_PERSO_3_DEField;
        
        private string tEXTE_PERSO_1_ESField;
        
        private string tEXTE_PERSO_2_ESField;
        
        private string tEXTE_PERSO_3_ESField;
        
        private string tEXTE_PASSERELLE_USField;
        
        private string tEXTE_PASSERELLE_DEField;
        
        private string tEXTE_PASSERELLE_ESField;
        
        /// <summary>
        /// Every property below has this shape: the getter returns the field and the setter stores
        /// the value unchanged, with no null check, trimming or range check. XmlSerializer needs
        /// both accessors to be public to include a property, and it writes properties in
        /// declaration order, so moving one changes the element order of the output.
        /// </summary>
        public string SS_TYPE {
            get {
                return this.sS_TYPEField;
            }
            set {
                this.sS_TYPEField = value;
            }
        }
        
        /// <summary>
        /// CATEGORIE_MERE and CATEGORIE are separate strings. Setting one leaves the other
        /// untouched.
        /// </summary>
        public string CATEGORIE_MERE {
            get {
                return this.cATEGORIE_MEREField;
            }
            set {
                this.cATEGORIE_MEREField = value;
            }
        }
        
        public string CPVILLE {
            get {
                return this.cPVILLEField;
            }
            set {
                this.cPVILLEField = value;
            }
        }
        
        /// <summary>
        /// Because the backing field is an int, the setter accepts negative counts such as -1. They
        /// are stored and later written back to XML exactly as given.
        /// </summary>
        public int NBRE_PIECES {
            get {
                return this.nBRE_PIECESField;
            }
            set {
                this.nBRE_PIECESField = value;
            }
        }
        
        public int NBRE_CHAMBRES {
            get {
                return this.nBRE_CHAMBRESField;
            }
            set {
                this.nBRE_CHAMBRESField = value;
            }
        }
        
        /// <summary>
        /// A null assigned here drops the SURFACE_HABITABLE element from the output. An empty
        /// string still writes an empty element.
        /// </summary>
        public string SURFACE_HABITABLE {
            get {
                return this.sURFACE_HABITABLEField;
            }
            set {
                this.sURFACE_HABITABLEField = value;
            }
        }
        
        public string SURFACE_SEJOUR {
            get {
                return this.sURFACE_SEJOURField;
            }
            set {
                this.sURFACE_SEJOURField = value;
            }
        }
        
        public string SURFACE_TERRAIN {
            get {
                return this.sURFACE_TERRAINField;
            }
            set {
                this.sURFACE_TERRAINField = value;
            }
        }
        
        public int SHON {
            get {
                return this.sHONField;
            }
            set {
                this.sHONField = value;
            }
        }
        
        public int FACADE {
            get {
                return this.fACADEField;
            }
            set {
                this.fACADEField = value;
            }
        }
        
        public int PROFONDEUR {
            get {
                return this.pROFONDEURField;
            }
            set {
                this.pROFONDEURField = value;
            }
        }
        
        public int NBRE_NIVEAUX {
            get {
                return this.nBRE_NIVEAUXField;
            }
            set {
                this.nBRE_NIVEAUXField = value;
            }
        }
        
        /// <summary>
        /// ANNEE_CONSTRUCTION is parsed as Int32, so text like "1975" reads as 1975. Text with
        /// spaces inside or a suffix fails the whole read.
        /// </summary>
        public int ANNEE_CONSTRUCTION {
            get {
                return this.aNNEE_CONSTRUCTIONField;
            }
            set {
                this.aNNEE_CONSTRUCTIONField = value;
            }
        }
        
        public string CATEGORIE {
            get {
                return this.cATEGORIEField;
            }
            set {
                this.cATEGORIEField = value;
            }
        }
        
        public int NBRE_SALLE_BAIN {
            get {
                return this.nBRE_SALLE_BAINField;
            }
            set {
                this.nBRE_SALLE_BAINField = value;
            }
        }
        
        public int NBRE_WC {
            get {
                return this.nBRE_WCField;
            }
            set {
                this.nBRE_WCField = value;
            }
        }
        
        public int MEUBLE {
            get {
                return this.mEUBLEField;
            }
            set {
                this.mEUBLEField = value;
            }
        }
        
        /// <summary>
        /// Assigning from an int needs an explicit cast. For example, (sbyte)12 stores 12, while
        /// casting 200 in an unchecked context wraps to 200 - 256 = -56 instead of failing.
        /// </summary>
        public sbyte NUM_ETAGE {
            get {
                return this.nUM_ETAGEField;
            }
            set {
                this.nUM_ETAGEField = value;
            }
        }
        
        /// <summary>
        /// NUM_DERNIER_ETAGE is int while NUM_ETAGE is sbyte, so the two can hold values of
        /// different ranges. Nothing here compares them.
        /// </summary>
        public int NUM_DERNIER_ETAGE {
            get {
                return this.nUM_DERNIER_ETAGEField;
            }
            set {
                this.nUM_DERNIER_ETAGEField = value;
            }
        }
        
        public int AFFICHAGE_DPE {
            get {
                return this.aFFICHAGE_DPEField;
            }
            set {
                this.aFFICHAGE_DPEField = value;
            }
        }
        
        public int RISQUE_POLLUTION {
            get {
                return this.rISQUE_POLLUTIONField;
            }
            set {
                this.rISQUE_POLLUTIONField = value;
            }
        }
        
        public string TEXTE_PORTAILS {
            get {
                return this.tEXTE_PORTAILSField;
            }
            set {
                this.tEXTE_PORTAILSField = value;
            }
        }
        
        public int NBRE_ETAGE {
            get {
                return this.nBRE_ETAGEField;
            }
            set {
                this.nBRE_ETAGEField = value;
            }
        }
        
        /// <summary>
        /// VENDU, SELECTION_PAGE_ACCUEIL, COUP_COEUR, MEUBLE and the DIAGNOSTIC_ properties are
        /// plain ints, so nothing limits them to 0 or 1. A value like 2 is stored and written back
        /// as is.
        /// </summary>
        public int VENDU {
            get {
                return this.vENDUField;
            }
            set {
                this.vENDUField = value;
            }
        }
        
        public int SELECTION_PAGE_ACCUEIL {
            get {
                return this.sELECTION_PAGE_ACCUEILField;
            }
            set {
                this.sELECTION_PAGE_ACCUEILField = value;
            }
        }
        
        /// <summary>
        /// Assigning a string here makes the output element carry xsi:type for a string. After
        /// reading that XML back, the property holds a node array instead, so code that compares it
        /// with a string after a round trip sees a different type.
        /// </summary>
        public object REGIME_FISCAL {
            get {
                return this.rEGIME_FISCALField;
            }
            set {
                this.rEGIME_FISCALField = value;
            }
        }
        
        /// <summary>
        /// TYPE_RESIDENCE behaves like REGIME_FISCAL: any object can be assigned, but a runtime
        /// type the serializer was not told about makes writing fail.
        /// </summary>
        public object TYPE_RESIDENCE {
            get {
                return this.tYPE_RESIDENCEField;
            }
            set {
                this.tYPE_RESIDENCEField = value;
            }
        }
        
        public string OBSERVATIONS {
            get {
                return this.oBSERVATIONSField;
            }
            set {
                this.oBSERVATIONSField = value;
            }
        }
        
        public string OBSERVATIONS_WEB {
            get {
                return this.oBSERVATIONS_WEBField;
            }
            set {
                this.oBSERVATIONS_WEBField = value;
            }
        }
        
        public string POINTS_POSITIFS {
            get {
                return this.pOINTS_POSITIFSField;
            }
            set {
                this.pOINTS_POSITIFSField = value;
            }
        }
        
        public string DIAG_COMMENTAIRES {
            get {
                return this.dIAG_COMMENTAIRESField;
            }
            set {
                this.dIAG_COMMENTAIRESField = value;
            }
        }
        
        public string PRESTATIONS_COMMENTAIRES {
            get {
                return this.pRESTATIONS_COMMENTAIRESField;
            }
            set {
                this.pRESTATIONS_COMMENTAIRESField = value;
            }
        }
        
        public string DATE_ECHEANCE_MANDAT {
            get {
                return this.dATE_ECHEANCE_MANDATField;
            }
            set {
                this.dATE_ECHEANCE_MANDATField = value;
            }
        }
        
        public int COUP_COEUR {
            get {
                return this.cOUP_COEURField;
            }
            set {
                this.cOUP_COEURField = value;
            }
        }
        
        public string AFFICHETTE {
            get {
                return this.aFFICHETTEField;
            }
            set {
                this.aFFICHETTEField = value;
            }
        }
        
        public string COMMENTAIRES_GESTION {
            get {
                return this.cOMMENTAIRES_GESTIONField;
            }
            set {
                this.cOMMENTAIRES_GESTIONField = value;
            }
        }
        
        /// <summary>
        /// CPVILLEWEB is stored apart from CPVILLE. Neither is derived from the other, so callers
        /// that need both must set both.
        /// </summary>
        public string CPVILLEWEB {
            get {
                return this.cPVILLEWEBField;
            }
            set {
                this.cPVILLEWEBField = value;
            }
        }
        
        public string DATE_PREMIER_MANDAT {
            get {
                return this.dATE_PREMIER_MANDATField;
            }
            set {
                this.dATE_PREMIER_MANDATField = value;
            }
        }
        
        public int DIAGNOSTIC_AMIANTE {
            get {
                return this.dIAGNOSTIC_AMIANTEField;
            }
            set {
                this.dIAGNOSTIC_AMIANTEField = value;
            }
        }
        
        public int DIAGNOSTIC_ASSAINISSEMENT {
            get {
                return this.dIAGNOSTIC_ASSAINISSEMENTField;
            }
            set {
                this.dIAGNOSTIC_ASSAINISSEMENTField = value;
            }
        }
        
        public int DIAGNOSTIC_CARREZ {
            get {
                return this.dIAGNOSTIC_CARREZField;
            }
            set {
                this.dIAGNOSTIC_CARREZField = value;
            }
        }
        
        public int DIAGNOSTIC_ELECT {
            get {
                return this.dIAGNOSTIC_ELECTField;
            }
            set {
                this.dIAGNOSTIC_ELECTField = value;
            }
        }
        
        public int DIAGNOSTIC_GAZ {
            get {
                return this.dIAGNOSTIC_GAZField;
            }
            set {
                this.dIAGNOSTIC_GAZField = value;
            }
        }
        
        public int DIAGNOSTIC_PARASITAIRE {
            get {
                return this.dIAGNOSTIC_PARASITAIREField;
            }
            set {
                this.dIAGNOSTIC_PARASITAIREField = value;
            }
        }
        
        public int DIAGNOSTIC_PLOMB {
            get {
                return this.dIAGNOSTIC_PLOMBField;
            }
            set {
                this.dIAGNOSTIC_PLOMBField = value;
            }
        }
        
        public string HONORAIRES_VENDEUR {
            get {
                return this.hONORAIRES_VENDEURField;
            }
            set {
                this.hONORAIRES_VENDEURField = value;
            }
        }
        
        /// <summary>
        /// LOI_CARREZ and DIAGNOSTIC_CARREZ are independent ints. Setting one does not update the
        /// other.
        /// </summary>
        public int LOI_CARREZ {
            get {
                return this.lOI_CARREZField;
            }
            set {
                this.lOI_CARREZField = value;
            }
        }
        
        public string PRIX_MANDAT {
            get {
                return this.pRIX_MANDATField;
            }
            set {
                this.pRIX_MANDATField = value;
            }
        }
        
        public string REF_AFFAIRE {
            get {
                return this.rEF_AFFAIREField;
            }
            set {
                this.rEF_AFFAIREField = value;
            }
        }
        
        public string TITRE_FICHE_COMMERCIALE {
            get {
                return this.tITRE_FICHE_COMMERCIALEField;
            }
            set {
                this.tITRE_FICHE_COMMERCIALEField = value;
            }
        }
        
        public string TYPE_TRANSACTION {
            get {
                return this.tYPE_TRANSACTIONField;
            }
            set {
                this.tYPE_TRANSACTIONField = value;
            }
        }
        
        public string TITRE_VITRINE {
            get {
                return this.tITRE_VITRINEField;
            }
            set {
                this.tITRE_VITRINEField = value;
            }
        }
        
        public string TEXTE_VITRINE {
            get {
                return this.tEXTE_VITRINEField;
            }
            set {
                this.tEXTE_VITRINEField = value;
            }
        }
        
        public string TEXTE_PERSO_1 {
            get {
                return this.tEXTE_PERSO_1Field;
            }
            set {
                this.tEXTE_PERSO_1Field = value;
            }
        }
        
        public string TEXTE_PERSO_2 {
            get {
                return this.tEXTE_PERSO_2Field;
            }
            set {
                this.tEXTE_PERSO_2Field = value;
            }
        }
        
        public string TEXTE_PERSO_3 {
            get {
                return this.tEXTE_PERSO_3Field;
            }
            set {
                this.tEXTE_PERSO_3Field = value;
            }
        }
        
        public string TEXTE_PERSO_1_US {
            get {
                return this.tEXTE_PERSO_1_USField;
            }
            set {
                this.tEXTE_PERSO_1_USField = value;
            }
        }
        
        public string TEXTE_PERSO_2_US {
            get {
                return this.tEXTE_PERSO_2_USField;
            }
            set {
                this.tEXTE_PERSO_2_USField = value;
            }
        }
        
        public string TEXTE_PERSO_3_US {
            get {
                return this.tEXTE_PERSO_3_USField;
            }
            set {
                this.tEXTE_PERSO_3_USField = value;
            }
        }
        
        public string TEXTE_PERSO_1_DE {
            get {
                return this.tEXTE_PERSO_1_DEField;
            }
            set {
                this.tEXTE_PERSO_1_DEField = value;
            }
        }
        
        public string TEXTE_PERSO_2_DE {
            get {
                return this.tEXTE_PERSO_2_DEField;
            }
            set {
                this.tEXTE_PERSO_2_DEField = value;
            }
        }
        
        public string TEXTE_PERSO_3_DE {
            get {
                return this.tEXTE_PERSO_3_DEField;
            }
            set {
                this.tEXTE_PERSO_3_DEField = value;
            }
        }
        
        public string TEXTE_PERSO_1_ES {
            get {
                return this.tEXTE_PERSO_1_ESField;
            }
            set {
                this.tEXTE_PERSO_1_ESField = value;
            }
        }
        
        public string TEXTE_PERSO_2_ES {
            get {
                return this.tEXTE_PERSO_2_ESField;
            }
            set {
                this.tEXTE_PERSO_2_ESField = value;
            }
        }
        
        public string TEXTE_PERSO_3_ES {
            get {
                return this.tEXTE_PERSO_3_ESField;
            }
            set {
                this.tEXTE_PERSO_3_ESField = value;
            }
        }
        
        public string TEXTE_PASSERELLE_US {
            get {
                return this.tEXTE_PASSERELLE_USField;
            }
            set {
                this.tEXTE_PASSERELLE_USField = value;
            }
        }
        
        public string TEXTE_PASSERELLE_DE {
            get {
                return this.tEXTE_PASSERELLE_DEField;
            }
            set {
                this.tEXTE_PASSERELLE_DEField = value;
            }
        }
        
        /// <summary>
        /// This is the last property, so TEXTE_PASSERELLE_ES is the last element written for each
        /// record.
        /// </summary>
        public string TEXTE_PASSERELLE_ES {
            get {
                return this.tEXTE_PASSERELLE_ESField;
            }
            set {
                this.tEXTE_PASSERELLE_ESField = value;
            }
        }
    }
}
