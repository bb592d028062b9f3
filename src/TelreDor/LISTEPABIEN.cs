namespace TelreDor {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENLOCAL_PROFESSIONNEL {
        
        private string sS_TYPEField;
        
        private string cATEGORIE_MEREField;
        
        private string cPVILLEField;
        
        private int nBRE_PIECESField;
        
        private int nBRE_CHAMBRESField;
        
        private string sURFACE_HABITABLEField;
        
        private string sURFACE_SEJOURField;
        
        private string sURFACE_TERRAINField;
        
        private int sHONField;
        
        private int fACADEField;
        
        private int pROFONDEURField;
        
        private int nBRE_NIVEAUXField;
        
        private int aNNEE_CONSTRUCTIONField;
        
        private string sURFACE_COMMERCEField;
        
        private string sURFACE_MINIMUMField;
        
        private string sURFACE_DIVISIBLEField;
        
        private object lONGUEUR_VITRINEField;
        
        private string aCTIVITEField;
        
        private string aCTIVITE_BAILField;
        
        private string aCTIVITE_BAIL_SPECIALISEField;
        
        private string sURFACE_TOTALEField;
        
        private string cATEGORIEField;
        
        private int nBRE_SALLE_BAINField;
        
        private int nBRE_WCField;
        
        private string cUISINEField;
        
        private int mEUBLEField;
        
        private int nUM_ETAGEField;
        
        private bool nUM_ETAGEFieldSpecified;
        
        private int dERNIER_ETAGEField;
        
        private bool dERNIER_ETAGEFieldSpecified;
        
        private int nUM_DERNIER_ETAGEField;
        
        private bool nUM_DERNIER_ETAGEFieldSpecified;
        
        private int aFFICHAGE_DPEField;
        
        private int rISQUE_POLLUTIONField;
        
        private string tEXTE_PORTAILSField;
        
        private int pICTOGRAMMEField;
        
        private bool pICTOGRAMMEFieldSpecified;
        
        private int nBRE_ETAGEField;
        
        private bool nBRE_ETAGEFieldSpecified;
        
        private int vENDUField;
        
        private int sELECTION_PAGE_ACCUEILField;
        
        private object rEGIME_FISCALField;
        
        private object tYPE_RESIDENCEField;
        
        private string oBSERVATIONSField;
        
        private string oBSERVATIONS_WEBField;
        
        private string pOINTS_POSITIFSField;
        
        private string dIAG_COMMENTAIRESField;

        private string pRESTATIONS_COMMENTAIRESField;

        private string dATE_ECHEANCE_MANDATField;

        private string tYPE_BAILField;

        private string dATE_EXPIRATION_BAILField;

        private int cOUP_COEURField;

        private string aFFICHETTEField;

        private int bAILField;

        private string bAIL_DUREEField;

        private int cOLOCATIONField;

        private bool cOLOCATIONFieldSpecified;

        private string cOMMENTAIRES_GESTIONField;

        private string cPVILLEWEBField;

        private string dATE_BAILField;

        private string dATE_PREMIER_MANDATField;

        private string dATENONDISPOField;

        private string fORME_MANDATField;

        private string pRIX_MANDATField;

        private string hONO_NEGO_ET_ENTREMISEField;

        private string hONO_NEGO_ET_ENTREMISE_LOCATAIREField;

        private string hONORAIRES_BAILLEURField;

        private string rEF_AFFAIREField;

        private string tITRE_FICHE_COMMERCIALEField;

        private int rEZ_CHAUSSEEField;

        private bool rEZ_CHAUSSEEFieldSpecified;

        private string tYPE_TRANSACTIONField;

        private string vISITE_DOSSIER_ACTE_BAILLEURField;

        private string vISITE_DOSSIER_ACTE_LOCATAIREField;

        private string tITRE_VITRINEField;

        private string tEXTE_VITRINEField;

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

        /// <remarks/>
        public string SS_TYPE {
            get {
                return this.sS_TYPEField;
            }
            set {
                this.sS_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public string CATEGORIE_MERE {
            get {
                return this.cATEGORIE_MEREField;
            }
            set {
                this.cATEGORIE_MEREField = value;
            }
        }
        
        /// <remarks/>
        public string CPVILLE {
            get {
                return this.cPVILLEField;
            }
            set {
                this.cPVILLEField = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_PIECES {
            get {
                return this.nBRE_PIECESField;
            }
            set {
                this.nBRE_PIECESField = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_CHAMBRES {
            get {
                return this.nBRE_CHAMBRESField;
            }
            set {
                this.nBRE_CHAMBRESField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_HABITABLE {
            get {
                return this.sURFACE_HABITABLEField;
            }
            set {
                this.sURFACE_HABITABLEField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_SEJOUR {
            get {
                return this.sURFACE_SEJOURField;
            }
            set {
                this.sURFACE_SEJOURField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_TERRAIN {
            get {
                return this.sURFACE_TERRAINField;
            }
            set {
                this.sURFACE_TERRAINField = value;
            }
        }
        
        /// <remarks/>
        public int SHON {
            get {
                return this.sHONField;
            }
            set {
                this.sHONField = value;
            }
        }
        
        /// <remarks/>
        public int FACADE {
            get {
                return this.fACADEField;
            }
            set {
                this.fACADEField = value;
            }
        }
        
        /// <remarks/>
        public int PROFONDEUR {
            get {
                return this.pROFONDEURField;
            }
            set {
                this.pROFONDEURField = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_NIVEAUX {
            get {
                return this.nBRE_NIVEAUXField;
            }
            set {
                this.nBRE_NIVEAUXField = value;
            }
        }
        
        /// <remarks/>
        public int ANNEE_CONSTRUCTION {
            get {
                return this.aNNEE_CONSTRUCTIONField;
            }
            set {
                this.aNNEE_CONSTRUCTIONField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_COMMERCE {
            get {
                return this.sURFACE_COMMERCEField;
            }
            set {
                this.sURFACE_COMMERCEField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_MINIMUM {
            get {
                return this.sURFACE_MINIMUMField;
            }
            set {
                this.sURFACE_MINIMUMField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_DIVISIBLE {
            get {
                return this.sURFACE_DIVISIBLEField;
            }
            set {
                this.sURFACE_DIVISIBLEField = value;
            }
        }
        
        /// <remarks/>
        public object LONGUEUR_VITRINE {
            get {
                return this.lONGUEUR_VITRINEField;
            }
            set {
                this.lONGUEUR_VITRINEField = value;
            }
        }
        
        /// <remarks/>
        public string ACTIVITE {
            get {
                return this.aCTIVITEField;
            }
            set {
                this.aCTIVITEField = value;
            }
        }
        
        /// <remarks/>
        public string ACTIVITE_BAIL {
            get {
                return this.aCTIVITE_BAILField;
            }
            set {
                this.aCTIVITE_BAILField = value;
            }
        }
        
        /// <remarks/>
        public string ACTIVITE_BAIL_SPECIALISE {
            get {
                return this.aCTIVITE_BAIL_SPECIALISEField;
            }
            set {
                this.aCTIVITE_BAIL_SPECIALISEField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_TOTALE {
            get {
                return this.sURFACE_TOTALEField;
            }
            set {
                this.sURFACE_TOTALEField = value;
            }
        }
        
        /// <remarks/>
        public string CATEGORIE {
            get {
                return this.cATEGORIEField;
            }
            set {
                this.cATEGORIEField = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_SALLE_BAIN {
            get {
                return this.nBRE_SALLE_BAINField;
            }
            set {
                this.nBRE_SALLE_BAINField = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_WC {
            get {
                return this.nBRE_WCField;
            }
            set {
                this.nBRE_WCField = value;
            }
        }
        
        /// <remarks/>
        public string CUISINE {
            get {
                return this.cUISINEField;
            }
            set {
                this.cUISINEField = value;
            }
        }
        
        /// <remarks/>
        public int MEUBLE {
            get {
                return this.mEUBLEField;
            }
            set {
                this.mEUBLEField = value;
            }
        }
        
        /// <remarks/>
        public int NUM_ETAGE {
            get {
                return this.nUM_ETAGEField;
            }
            set {
                this.nUM_ETAGEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NUM_ETAGESpecified {
            get {
                return this.nUM_ETAGEFieldSpecified;
            }
            set {
                this.nUM_ETAGEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int DERNIER_ETAGE {
            get {
                return this.dERNIER_ETAGEField;
            }
            set {
                this.dERNIER_ETAGEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DERNIER_ETAGESpecified {
            get {
                return this.dERNIER_ETAGEFieldSpecified;
            }
            set {
                this.dERNIER_ETAGEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int NUM_DERNIER_ETAGE {
            get {
                return this.nUM_DERNIER_ETAGEField;
            }
            set {
                this.nUM_DERNIER_ETAGEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NUM_DERNIER_ETAGESpecified {
            get {
                return this.nUM_DERNIER_ETAGEFieldSpecified;
            }
            set {
                this.nUM_DERNIER_ETAGEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int AFFICHAGE_DPE {
            get {
                return this.aFFICHAGE_DPEField;
            }
            set {
                this.aFFICHAGE_DPEField = value;
            }
        }
        
        /// <remarks/>
        public int RISQUE_POLLUTION {
            get {
                return this.rISQUE_POLLUTIONField;
            }
            set {
                this.rISQUE_POLLUTIONField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PORTAILS {
            get {
                return this.tEXTE_PORTAILSField;
            }
            set {
                this.tEXTE_PORTAILSField = value;
            }
        }
        
        /// <remarks/>
        public int PICTOGRAMME {
            get {
                return this.pICTOGRAMMEField;
            }
            set {
                this.pICTOGRAMMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PICTOGRAMMESpecified {
            get {
                return this.pICTOGRAMMEFieldSpecified;
            }
            set {
                this.pICTOGRAMMEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int NBRE_ETAGE {
            get {
                return this.nBRE_ETAGEField;
            }
            set {
                this.nBRE_ETAGEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NBRE_ETAGESpecified {
            get {
                return this.nBRE_ETAGEFieldSpecified;
            }
            set {
                this.nBRE_ETAGEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int VENDU {
            get {
                return this.vENDUField;
            }
            set {
                this.vENDUField = value;
            }
        }
        
        /// <remarks/>
        public int SELECTION_PAGE_ACCUEIL {
            get {
                return this.sELECTION_PAGE_ACCUEILField;
            }
            set {
                this.sELECTION_PAGE_ACCUEILField = value;
            }
        }
        
        /// <remarks/>
        public object REGIME_FISCAL {
            get {
                return this.rEGIME_FISCALField;
            }
            set {
                this.rEGIME_FISCALField = value;
            }
        }
        
        /// <remarks/>
        public object TYPE_RESIDENCE {
            get {
                return this.tYPE_RESIDENCEField;
            }
            set {
                this.tYPE_RESIDENCEField = value;
            }
        }
        
        /// <remarks/>
        public string OBSERVATIONS {
            get {
                return this.oBSERVATIONSField;
            }
            set {
                this.oBSERVATIONSField = value;
            }
        }
        
        /// <remarks/>
        public string OBSERVATIONS_WEB {
            get {
                return this.oBSERVATIONS_WEBField;
            }
            set {
                this.oBSERVATIONS_WEBField = value;
            }
        }
        
        /// <remarks/>
        public string POINTS_POSITIFS {
            get {
                return this.pOINTS_POSITIFSField;
            }
            set {
                this.pOINTS_POSITIFSField = value;
            }
        }
        
        /// <remarks/>
        public string DIAG_COMMENTAIRES {
            get {
                return this.dIAG_COMMENTAIRESField;
            }
            set {
                this.dIAG_COMMENTAIRESField = value;
            }
        }
        
        /// <remarks/>
        public string PRESTATIONS_COMMENTAIRES {
            get {
                return this.pRESTATIONS_COMMENTAIRESField;
            }
            set {
                this.pRESTATIONS_COMMENTAIRESField = value;
            }
        }
        
        /// <remarks/>
        public string DATE_ECHEANCE_MANDAT {
            get {
                return this.dATE_ECHEANCE_MANDATField;
            }
            set {
                this.dATE_ECHEANCE_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string TYPE_BAIL {
            get {
                return this.tYPE_BAILField;
            }
            set {
                this.tYPE_BAILField = value;
            }
        }
        
        /// <remarks/>
        public string DATE_EXPIRATION_BAIL {
            get {
                return this.dATE_EXPIRATION_BAILField;
            }
            set {
                this.dATE_EXPIRATION_BAILField = value;
            }
        }
        
        /// <remarks/>
        public int COUP_COEUR {
            get {
                return this.cOUP_COEURField;
            }
            set {
                this.cOUP_COEURField = value;
            }
        }
        
        /// <remarks/>
        public string AFFICHETTE {
            get {
                return this.aFFICHETTEField;
            }
            set {
                this.aFFICHETTEField = value;
            }
        }
        
        /// <remarks/>
        public int BAIL {
            get {
                return this.bAILField;
            }
            set {
                this.bAILField = value;
            }
        }
        
        /// <remarks/>
        public string BAIL_DUREE {
            get {
                return this.bAIL_DUREEField;
            }
            set {
                this.bAIL_DUREEField = value;
            }
        }
        
        /// <remarks/>
        public int COLOCATION {
            get {
                return this.cOLOCATIONField;
            }
            set {
                this.cOLOCATIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COLOCATIONSpecified {
            get {
                return this.cOLOCATIONFieldSpecified;
            }
            set {
                this.cOLOCATIONFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string COMMENTAIRES_GESTION {
            get {
                return this.cOMMENTAIRES_GESTIONField;
            }
            set {
                this.cOMMENTAIRES_GESTIONField = value;
            }
        }
        
        /// <remarks/>
        public string CPVILLEWEB {
            get {
                return this.cPVILLEWEBField;
            }
            set {
                this.cPVILLEWEBField = value;
            }
        }
        
        /// <remarks/>
        public string DATE_BAIL {
            get {
                return this.dATE_BAILField;
            }
            set {
                this.dATE_BAILField = value;
            }
        }
        
        /// <remarks/>
        public string DATE_PREMIER_MANDAT {
            get {
                return this.dATE_PREMIER_MANDATField;
            }
            set {
                this.dATE_PREMIER_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string DATENONDISPO {
            get {
                return this.dATENONDISPOField;
            }
            set {
                this.dATENONDISPOField = value;
            }
        }
        
        /// <remarks/>
        public string FORME_MANDAT {
            get {
                return this.fORME_MANDATField;
            }
            set {
                this.fORME_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string PRIX_MANDAT {
            get {
                return this.pRIX_MANDATField;
            }
            set {
                this.pRIX_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string HONO_NEGO_ET_ENTREMISE {
            get {
                return this.hONO_NEGO_ET_ENTREMISEField;
            }
            set {
                this.hONO_NEGO_ET_ENTREMISEField = value;
            }
        }
        
        /// <remarks/>
        public string HONO_NEGO_ET_ENTREMISE_LOCATAIRE {
            get {
                return this.hONO_NEGO_ET_ENTREMISE_LOCATAIREField;
            }
            set {
                this.hONO_NEGO_ET_ENTREMISE_LOCATAIREField = value;
            }
        }
        
        /// <remarks/>
        public string HONORAIRES_BAILLEUR {
            get {
                return this.hONORAIRES_BAILLEURField;
            }
            set {
                this.hONORAIRES_BAILLEURField = value;
            }
        }
        
        /// <remarks/>
        public string REF_AFFAIRE {
            get {
                return this.rEF_AFFAIREField;
            }
            set {
                this.rEF_AFFAIREField = value;
            }
        }
        
        /// <remarks/>
        public string TITRE_FICHE_COMMERCIALE {
            get {
                return this.tITRE_FICHE_COMMERCIALEField;
            }
            set {
                this.tITRE_FICHE_COMMERCIALEField = value;
            }
        }
        
        /// <remarks/>
        public int REZ_CHAUSSEE {
            get {
                return this.rEZ_CHAUSSEEField;
            }
            set {
                this.rEZ_CHAUSSEEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REZ_CHAUSSEESpecified {
            get {
                return this.rEZ_CHAUSSEEFieldSpecified;
            }
            set {
                this.rEZ_CHAUSSEEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string TYPE_TRANSACTION {
            get {
                return this.tYPE_TRANSACTIONField;
            }
            set {
                this.tYPE_TRANSACTIONField = value;
            }
        }
        
        /// <remarks/>
        public string VISITE_DOSSIER_ACTE_BAILLEUR {
            get {
                return this.vISITE_DOSSIER_ACTE_BAILLEURField;
            }
            set {
                this.vISITE_DOSSIER_ACTE_BAILLEURField = value;
            }
        }
        
        /// <remarks/>
        public string VISITE_DOSSIER_ACTE_LOCATAIRE {
            get {
                return this.vISITE_DOSSIER_ACTE_LOCATAIREField;
            }
            set {
                this.vISITE_DOSSIER_ACTE_LOCATAIREField = value;
            }
        }
        
        /// <remarks/>
        public string TITRE_VITRINE {
            get {
                return this.tITRE_VITRINEField;
            }
            set {
                this.tITRE_VITRINEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_VITRINE {
            get {
                return this.tEXTE_VITRINEField;
            }
            set {
                this.tEXTE_VITRINEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_1 {
            get {
                return this.tEXTE_PERSO_1Field;
            }
            set {
                this.tEXTE_PERSO_1Field = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_2 {
            get {
                return this.tEXTE_PERSO_2Field;
            }
            set {
                this.tEXTE_PERSO_2Field = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_3 {
            get {
                return this.tEXTE_PERSO_3Field;
            }
            set {
                this.tEXTE_PERSO_3Field = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_1_US {
            get {
                return this.tEXTE_PERSO_1_USField;
            }
            set {
                this.tEXTE_PERSO_1_USField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_2_US {
            get {
                return this.tEXTE_PERSO_2_USField;
            }
            set {
                this.tEXTE_PERSO_2_USField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_3_US {
            get {
                return this.tEXTE_PERSO_3_USField;
            }
            set {
                this.tEXTE_PERSO_3_USField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_1_DE {
            get {
                return this.tEXTE_PERSO_1_DEField;
            }
            set {
                this.tEXTE_PERSO_1_DEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_2_DE {
            get {
                return this.tEXTE_PERSO_2_DEField;
            }
            set {
                this.tEXTE_PERSO_2_DEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_3_DE {
            get {
                return this.tEXTE_PERSO_3_DEField;
            }
            set {
                this.tEXTE_PERSO_3_DEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_1_ES {
            get {
                return this.tEXTE_PERSO_1_ESField;
            }
            set {
                this.tEXTE_PERSO_1_ESField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_2_ES {
            get {
                return this.tEXTE_PERSO_2_ESField;
            }
            set {
                this.tEXTE_PERSO_2_ESField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PERSO_3_ES {
            get {
                return this.tEXTE_PERSO_3_ESField;
            }
            set {
                this.tEXTE_PERSO_3_ESField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PASSERELLE_US {
            get {
                return this.tEXTE_PASSERELLE_USField;
            }
            set {
                this.tEXTE_PASSERELLE_USField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PASSERELLE_DE {
            get {
                return this.tEXTE_PASSERELLE_DEField;
            }
            set {
                this.tEXTE_PASSERELLE_DEField = value;
            }
        }
        
        /// <remarks/>
        public string TEXTE_PASSERELLE_ES {
            get {
                return this.tEXTE_PASSERELLE_ESField;
            }
            set {
                this.tEXTE_PASSERELLE_ESField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENVENTE {
        
        private string nUM_MANDATField;
        
        private string tYPE_MANDATField;
        
        private string dATE_MANDATField;
        
        private decimal pRIXField;
        
        private uint pRIX_NETField;
        
        private uint pRIX_HORS_HONO_ACQField;
        
        private decimal cHARGES_COPROPRIETEField;
        
        private bool cHARGES_COPROPRIETEFieldSpecified;
        
        private decimal mONTANT_HONO_VENDEURField;
        
        private string cHARGE_HONORAIRESField;
        
        private string gARANTIE_REVENTEField;
        
        /// <remarks/>
        public string NUM_MANDAT {
            get {
                return this.nUM_MANDATField;
            }
            set {
                this.nUM_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string TYPE_MANDAT {
            get {
                return this.tYPE_MANDATField;
            }
            set {
                this.tYPE_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public string DATE_MANDAT {
            get {
                return this.dATE_MANDATField;
            }
            set {
                this.dATE_MANDATField = value;
            }
        }
        
        /// <remarks/>
        public decimal PRIX {
            get {
                return this.pRIXField;
            }
            set {
                this.pRIXField = value;
            }
        }
        
        /// <remarks/>
        public uint PRIX_NET {
            get {
                return this.pRIX_NETField;
            }
            set {
                this.pRIX_NETField = value;
            }
        }
        
        /// <remarks/>
        public uint PRIX_HORS_HONO_ACQ {
            get {
                return this.pRIX_HORS_HONO_ACQField;
            }
            set {
                this.pRIX_HORS_HONO_ACQField = value;
            }
        }
        
        /// <remarks/>
        public decimal CHARGES_COPROPRIETE {
            get {
                return this.cHARGES_COPROPRIETEField;
            }
            set {
                this.cHARGES_COPROPRIETEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CHARGES_COPROPRIETESpecified {
            get {
                return this.cHARGES_COPROPRIETEFieldSpecified;
            }
            set {
                this.cHARGES_COPROPRIETEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal MONTANT_HONO_VENDEUR {
            get {
                return this.mONTANT_HONO_VENDEURField;
            }
            set {
                this.mONTANT_HONO_VENDEURField = value;
            }
        }
        
        /// <remarks/>
        public string CHARGE_HONORAIRES {
            get {
                return this.cHARGE_HONORAIRESField;
            }
            set {
                this.cHARGE_HONORAIRESField = value;
            }
        }
        
        /// <remarks/>
        public string GARANTIE_REVENTE {
            get {
                return this.gARANTIE_REVENTEField;
            }
            set {
                this.gARANTIE_REVENTEField = value;
            }
        }
    }
}
