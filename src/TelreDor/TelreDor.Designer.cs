using System.Collections.Generic;

namespace TelreDor
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class LISTEPABIENPROGRAMME_NEUF
    {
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
        private ushort aNNEE_CONSTRUCTIONField;
        private string cATEGORIEField;
        private int nBRE_SALLE_BAINField;
        private int nBRE_WCField;
        private int nBRE_GARAGEField;
        private int nBRE_SALLE_EAUField;
        private int nBRE_PARKINGField;
        private string nBRE_CAVESField;
        private int mEUBLEField;
        private string cHAUFFAGEField;
        private string tYPE_STATIONNEMENTField;
        private int nUM_ETAGEField;
        private int nUM_DERNIER_ETAGEField;
        private int aSCENSEURField;
        private int aFFICHAGE_DPEField;
        private int rISQUE_POLLUTIONField;
        private string tEXTE_PORTAILSField;
        private int pICTOGRAMMEField;
        private string nOTAIREField;
        private int nBRE_ETAGEField;
        private int cHAMBRE_RDCField;
        private int gRENIERField;
        private int vENDUField;
        private int sELECTION_PAGE_ACCUEILField;
        private string nEUF_ANCIENField;
        private string dATE_LIVRAISONField;
        private object rEGIME_FISCALField;
        private object tYPE_RESIDENCEField;
        private string oBSERVATIONSField;
        private string oBSERVATIONS_WEBField;
        private string pOINTS_POSITIFSField;
        private string dIAG_COMMENTAIRESField;
        private string pRESTATIONS_COMMENTAIRESField;
        private string dATE_ECHEANCE_MANDATField;
        private int cOUP_COEURField;
        private string cOMMENTAIRES_GESTIONField;
        private string cPVILLEWEBField;
        private string dATE_PREMIER_MANDATField;
        private string dESCRIPTIF_PARKINGField;
        private string fORME_MANDATField;
        private string hONORAIRES_VENDEURField;
        private string nBPARKINGCOUVERTField;
        private string nBPARKINGEXTERIEURField;
        private string nBPARKINGINTERIEURField;
        private string nIVEAU_GARAGEField;
        private string nIVEAUPARKINGINTERIEURField;
        private string pRIX_HORS_HONOAIRESField;
        private string pRIX_MANDATField;
        private string rEF_AFFAIREField;
        private string tITRE_FICHE_COMMERCIALEField;
        private string tEXTE_FICHE_COMMERCIALEField;
        private string tYPE_TRANSACTIONField;
        private int vIDE_ORDUREField;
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
        public string SS_TYPE
        {
            get
            {
                return this.sS_TYPEField;
            }
            set
            {
                this.sS_TYPEField = value;
            }
        }

        /// <remarks/>
        public string CATEGORIE_MERE
        {
            get
            {
                return this.cATEGORIE_MEREField;
            }
            set
            {
                this.cATEGORIE_MEREField = value;
            }
        }

        /// <remarks/>
        public string CPVILLE
        {
            get
            {
                return this.cPVILLEField;
            }
            set
            {
                this.cPVILLEField = value;
            }
        }

        /// <remarks/>
        public int NBRE_PIECES
        {
            get
            {
                return this.nBRE_PIECESField;
            }
            set
            {
                this.nBRE_PIECESField = value;
            }
        }

        /// <remarks/>
        public int NBRE_CHAMBRES
        {
            get
            {
                return this.nBRE_CHAMBRESField;
            }
            set
            {
                this.nBRE_CHAMBRESField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_HABITABLE
        {
            get
            {
                return this.sURFACE_HABITABLEField;
            }
            set
            {
                this.sURFACE_HABITABLEField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_SEJOUR
        {
            get
            {
                return this.sURFACE_SEJOURField;
            }
            set
            {
                this.sURFACE_SEJOURField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_TERRAIN
        {
            get
            {
                return this.sURFACE_TERRAINField;
            }
            set
            {
                this.sURFACE_TERRAINField = value;
            }
        }

        /// <remarks/>
        public int SHON
        {
            get
            {
                return this.sHONField;
            }
            set
            {
                this.sHONField = value;
            }
        }

        /// <remarks/>
        public int FACADE
        {
            get
            {
                return this.fACADEField;
            }
            set
            {
                this.fACADEField = value;
            }
        }

        /// <remarks/>
        public int PROFONDEUR
        {
            get
            {
                return this.pROFONDEURField;
            }
            set
            {
                this.pROFONDEURField = value;
            }
        }

        /// <remarks/>
        public int NBRE_NIVEAUX
        {
            get
            {
                return this.nBRE_NIVEAUXField;
            }
            set
            {
                this.nBRE_NIVEAUXField = value;
            }
        }

        /// <remarks/>
        public ushort ANNEE_CONSTRUCTION
        {
            get
            {
                return this.aNNEE_CONSTRUCTIONField;
            }
            set
            {
                this.aNNEE_CONSTRUCTIONField = value;
            }
        }

        /// <remarks/>
        public string CATEGORIE
        {
            get
            {
                return this.cATEGORIEField;
            }
            set
            {
                this.cATEGORIEField = value;
            }
        }

        /// <remarks/>
        public int NBRE_SALLE_BAIN
        {
            get
            {
                return this.nBRE_SALLE_BAINField;
            }
            set
            {
                this.nBRE_SALLE_BAINField = value;
            }
        }

        /// <remarks/>
        public int NBRE_WC
        {
            get
            {
                return this.nBRE_WCField;
            }
            set
            {
                this.nBRE_WCField = value;
            }
        }

        /// <remarks/>
        public int NBRE_GARAGE
        {
            get
            {
                return this.nBRE_GARAGEField;
            }
            set
            {
                this.nBRE_GARAGEField = value;
            }
        }

        /// <remarks/>
        public int NBRE_SALLE_EAU
        {
            get
            {
                return this.nBRE_SALLE_EAUField;
            }
            set
            {
                this.nBRE_SALLE_EAUField = value;
            }
        }

        /// <remarks/>
        public int NBRE_PARKING
        {
            get
            {
                return this.nBRE_PARKINGField;
            }
            set
            {
                this.nBRE_PARKINGField = value;
            }
        }

        /// <remarks/>
        public string NBRE_CAVES
        {
            get
            {
                return this.nBRE_CAVESField;
            }
            set
            {
                this.nBRE_CAVESField = value;
            }
        }

        /// <remarks/>
        public int MEUBLE
        {
            get
            {
                return this.mEUBLEField;
            }
            set
            {
                this.mEUBLEField = value;
            }
        }

        /// <remarks/>
        public string CHAUFFAGE
        {
            get
            {
                return this.cHAUFFAGEField;
            }
            set
            {
                this.cHAUFFAGEField = value;
            }
        }

        /// <remarks/>
        public string TYPE_STATIONNEMENT
        {
            get
            {
                return this.tYPE_STATIONNEMENTField;
            }
            set
            {
                this.tYPE_STATIONNEMENTField = value;
            }
        }

        /// <remarks/>
        public int NUM_ETAGE
        {
            get
            {
                return this.nUM_ETAGEField;
            }
            set
            {
                this.nUM_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int NUM_DERNIER_ETAGE
        {
            get
            {
                return this.nUM_DERNIER_ETAGEField;
            }
            set
            {
                this.nUM_DERNIER_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int ASCENSEUR
        {
            get
            {
                return this.aSCENSEURField;
            }
            set
            {
                this.aSCENSEURField = value;
            }
        }

        /// <remarks/>
        public int AFFICHAGE_DPE
        {
            get
            {
                return this.aFFICHAGE_DPEField;
            }
            set
            {
                this.aFFICHAGE_DPEField = value;
            }
        }

        /// <remarks/>
        public int RISQUE_POLLUTION
        {
            get
            {
                return this.rISQUE_POLLUTIONField;
            }
            set
            {
                this.rISQUE_POLLUTIONField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PORTAILS
        {
            get
            {
                return this.tEXTE_PORTAILSField;
            }
            set
            {
                this.tEXTE_PORTAILSField = value;
            }
        }

        /// <remarks/>
        public int PICTOGRAMME
        {
            get
            {
                return this.pICTOGRAMMEField;
            }
            set
            {
                this.pICTOGRAMMEField = value;
            }
        }

        /// <remarks/>
        public string NOTAIRE
        {
            get
            {
                return this.nOTAIREField;
            }
            set
            {
                this.nOTAIREField = value;
            }
        }

        /// <remarks/>
        public int NBRE_ETAGE
        {
            get
            {
                return this.nBRE_ETAGEField;
            }
            set
            {
                this.nBRE_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int CHAMBRE_RDC
        {
            get
            {
                return this.cHAMBRE_RDCField;
            }
            set
            {
                this.cHAMBRE_RDCField = value;
            }
        }

        /// <remarks/>
        public int GRENIER
        {
            get
            {
                return this.gRENIERField;
            }
            set
            {
                this.gRENIERField = value;
            }
        }

        /// <remarks/>
        public int VENDU
        {
            get
            {
                return this.vENDUField;
            }
            set
            {
                this.vENDUField = value;
            }
        }

        /// <remarks/>
        public int SELECTION_PAGE_ACCUEIL
        {
            get
            {
                return this.sELECTION_PAGE_ACCUEILField;
            }
            set
            {
                this.sELECTION_PAGE_ACCUEILField = value;
            }
        }

        /// <remarks/>
        public string NEUF_ANCIEN
        {
            get
            {
                return this.nEUF_ANCIENField;
            }
            set
            {
                this.nEUF_ANCIENField = value;
            }
        }

        /// <remarks/>
        public string DATE_LIVRAISON
        {
            get
            {
                return this.dATE_LIVRAISONField;
            }
            set
            {
                this.dATE_LIVRAISONField = value;
            }
        }

        /// <remarks/>
        public object REGIME_FISCAL
        {
            get
            {
                return this.rEGIME_FISCALField;
            }
            set
            {
                this.rEGIME_FISCALField = value;
            }
        }

        /// <remarks/>
        public object TYPE_RESIDENCE
        {
            get
            {
                return this.tYPE_RESIDENCEField;
            }
            set
            {
                this.tYPE_RESIDENCEField = value;
            }
        }

        /// <remarks/>
        public string OBSERVATIONS
        {
            get
            {
                return this.oBSERVATIONSField;
            }
            set
            {
                this.oBSERVATIONSField = value;
            }
        }

        /// <remarks/>
        public string OBSERVATIONS_WEB
        {
            get
            {
                return this.oBSERVATIONS_WEBField;
            }
            set
            {
                this.oBSERVATIONS_WEBField = value;
            }
        }

        /// <remarks/>
        public string POINTS_POSITIFS
        {
            get
            {
                return this.pOINTS_POSITIFSField;
            }
            set
            {
                this.pOINTS_POSITIFSField = value;
            }
        }

        /// <remarks/>
        public string DIAG_COMMENTAIRES
        {
            get
            {
                return this.dIAG_COMMENTAIRESField;
            }
            set
            {
                this.dIAG_COMMENTAIRESField = value;
            }
        }

        /// <remarks/>
        public string PRESTATIONS_COMMENTAIRES
        {
            get
            {
                return this.pRESTATIONS_COMMENTAIRESField;
            }
            set
            {
                this.pRESTATIONS_COMMENTAIRESField = value;
            }
        }

        /// <remarks/>
        public string DATE_ECHEANCE_MANDAT
        {
            get
            {
                return this.dATE_ECHEANCE_MANDATField;
            }
            set
            {
                this.dATE_ECHEANCE_MANDATField = value;
            }
        }

        /// <remarks/>
        public int COUP_COEUR
        {
            get
            {
                return this.cOUP_COEURField;
            }
            set
            {
                this.cOUP_COEURField = value;
            }
        }

        /// <remarks/>
        public string COMMENTAIRES_GESTION
        {
            get
            {
                return this.cOMMENTAIRES_GESTIONField;
            }
            set
            {
                this.cOMMENTAIRES_GESTIONField = value;
            }
        }

        /// <remarks/>
        public string CPVILLEWEB
        {
            get
            {
                return this.cPVILLEWEBField;
            }
            set
            {
                this.cPVILLEWEBField = value;
            }
        }

        /// <remarks/>
        public string DATE_PREMIER_MANDAT
        {
            get
            {
                return this.dATE_PREMIER_MANDATField;
            }
            set
            {
                this.dATE_PREMIER_MANDATField = value;
            }
        }

        /// <remarks/>
        public string DESCRIPTIF_PARKING
        {
            get
            {
                return this.dESCRIPTIF_PARKINGField;
            }
            set
            {
                this.dESCRIPTIF_PARKINGField = value;
            }
        }

        /// <remarks/>
        public string FORME_MANDAT
        {
            get
            {
                return this.fORME_MANDATField;
            }
            set
            {
                this.fORME_MANDATField = value;
            }
        }

        /// <remarks/>
        public string HONORAIRES_VENDEUR
        {
            get
            {
                return this.hONORAIRES_VENDEURField;
            }
            set
            {
                this.hONORAIRES_VENDEURField = value;
            }
        }

        /// <remarks/>
        public string NBPARKINGCOUVERT
        {
            get
            {
                return this.nBPARKINGCOUVERTField;
            }
            set
            {
                this.nBPARKINGCOUVERTField = value;
            }
        }

        /// <remarks/>
        public string NBPARKINGEXTERIEUR
        {
            get
            {
                return this.nBPARKINGEXTERIEURField;
            }
            set
            {
                this.nBPARKINGEXTERIEURField = value;
            }
        }

        /// <remarks/>
        public string NBPARKINGINTERIEUR
        {
            get
            {
                return this.nBPARKINGINTERIEURField;
            }
            set
            {
                this.nBPARKINGINTERIEURField = value;
            }
        }

        /// <remarks/>
        public string NIVEAU_GARAGE
        {
            get
            {
                return this.nIVEAU_GARAGEField;
            }
            set
            {
                this.nIVEAU_GARAGEField = value;
            }
        }

        /// <remarks/>
        public string NIVEAUPARKINGINTERIEUR
        {
            get
            {
                return this.nIVEAUPARKINGINTERIEURField;
            }
            set
            {
                this.nIVEAUPARKINGINTERIEURField = value;
            }
        }

        /// <remarks/>
        public string PRIX_HORS_HONOAIRES
        {
            get
            {
                return this.pRIX_HORS_HONOAIRESField;
            }
            set
            {
                this.pRIX_HORS_HONOAIRESField = value;
            }
        }

        /// <remarks/>
        public string PRIX_MANDAT
        {
            get
            {
                return this.pRIX_MANDATField;
            }
            set
            {
                this.pRIX_MANDATField = value;
            }
        }

        /// <remarks/>
        public string REF_AFFAIRE
        {
            get
            {
                return this.rEF_AFFAIREField;
            }
            set
            {
                this.rEF_AFFAIREField = value;
            }
        }

        /// <remarks/>
        public string TITRE_FICHE_COMMERCIALE
        {
            get
            {
                return this.tITRE_FICHE_COMMERCIALEField;
            }
            set
            {
                this.tITRE_FICHE_COMMERCIALEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_FICHE_COMMERCIALE
        {
            get
            {
                return this.tEXTE_FICHE_COMMERCIALEField;
            }
            set
            {
                this.tEXTE_FICHE_COMMERCIALEField = value;
            }
        }

        /// <remarks/>
        public string TYPE_TRANSACTION
        {
            get
            {
                return this.tYPE_TRANSACTIONField;
            }
            set
            {
                this.tYPE_TRANSACTIONField = value;
            }
        }

        /// <remarks/>
        public int VIDE_ORDURE
        {
            get
            {
                return this.vIDE_ORDUREField;
            }
            set
            {
                this.vIDE_ORDUREField = value;
            }
        }

        /// <remarks/>
        public string TITRE_VITRINE
        {
            get
            {
                return this.tITRE_VITRINEField;
            }
            set
            {
                this.tITRE_VITRINEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_VITRINE
        {
            get
            {
                return this.tEXTE_VITRINEField;
            }
            set
            {
                this.tEXTE_VITRINEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1
        {
            get
            {
                return this.tEXTE_PERSO_1Field;
            }
            set
            {
                this.tEXTE_PERSO_1Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2
        {
            get
            {
                return this.tEXTE_PERSO_2Field;
            }
            set
            {
                this.tEXTE_PERSO_2Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3
        {
            get
            {
                return this.tEXTE_PERSO_3Field;
            }
            set
            {
                this.tEXTE_PERSO_3Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_US
        {
            get
            {
                return this.tEXTE_PERSO_1_USField;
            }
            set
            {
                this.tEXTE_PERSO_1_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_US
        {
            get
            {
                return this.tEXTE_PERSO_2_USField;
            }
            set
            {
                this.tEXTE_PERSO_2_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_US
        {
            get
            {
                return this.tEXTE_PERSO_3_USField;
            }
            set
            {
                this.tEXTE_PERSO_3_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_DE
        {
            get
            {
                return this.tEXTE_PERSO_1_DEField;
            }
            set
            {
                this.tEXTE_PERSO_1_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_DE
        {
            get
            {
                return this.tEXTE_PERSO_2_DEField;
            }
            set
            {
                this.tEXTE_PERSO_2_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_DE
        {
            get
            {
                return this.tEXTE_PERSO_3_DEField;
            }
            set
            {
                this.tEXTE_PERSO_3_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_ES
        {
            get
            {
                return this.tEXTE_PERSO_1_ESField;
            }
            set
            {
                this.tEXTE_PERSO_1_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_ES
        {
            get
            {
                return this.tEXTE_PERSO_2_ESField;
            }
            set
            {
                this.tEXTE_PERSO_2_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_ES
        {
            get
            {
                return this.tEXTE_PERSO_3_ESField;
            }
            set
            {
                this.tEXTE_PERSO_3_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_US
        {
            get
            {
                return this.tEXTE_PASSERELLE_USField;
            }
            set
            {
                this.tEXTE_PASSERELLE_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_DE
        {
            get
            {
                return this.tEXTE_PASSERELLE_DEField;
            }
            set
            {
                this.tEXTE_PASSERELLE_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_ES
        {
            get
            {
                return this.tEXTE_PASSERELLE_ESField;
            }
            set
            {
                this.tEXTE_PASSERELLE_ESField = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class LISTEPABIENPARKING
    {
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
        private string cATEGORIEField;
        private int nBRE_SALLE_BAINField;
        private int nBRE_WCField;
        private int mEUBLEField;
        private int nUM_ETAGEField;
        private int nUM_DERNIER_ETAGEField;
        private int rISQUE_POLLUTIONField;
        private string tEXTE_PORTAILSField;
        private int nBRE_ETAGEField;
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
        private int cOUP_COEURField;
        private string cOMMENTAIRES_GESTIONField;
        private string cPVILLEWEBField;
        private string dATE_PREMIER_MANDATField;
        private string hONORAIRES_VENDEURField;
        private string pRIX_MANDATField;
        private string rEF_AFFAIREField;
        private string tEXTE_FICHE_COMMERCIALEField;
        private string tYPE_TRANSACTIONField;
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
        public string SS_TYPE
        {
            get
            {
                return this.sS_TYPEField;
            }
            set
            {
                this.sS_TYPEField = value;
            }
        }

        /// <remarks/>
        public string CATEGORIE_MERE
        {
            get
            {
                return this.cATEGORIE_MEREField;
            }
            set
            {
                this.cATEGORIE_MEREField = value;
            }
        }

        /// <remarks/>
        public string CPVILLE
        {
            get
            {
                return this.cPVILLEField;
            }
            set
            {
                this.cPVILLEField = value;
            }
        }

        /// <remarks/>
        public int NBRE_PIECES
        {
            get
            {
                return this.nBRE_PIECESField;
            }
            set
            {
                this.nBRE_PIECESField = value;
            }
        }

        /// <remarks/>
        public int NBRE_CHAMBRES
        {
            get
            {
                return this.nBRE_CHAMBRESField;
            }
            set
            {
                this.nBRE_CHAMBRESField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_HABITABLE
        {
            get
            {
                return this.sURFACE_HABITABLEField;
            }
            set
            {
                this.sURFACE_HABITABLEField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_SEJOUR
        {
            get
            {
                return this.sURFACE_SEJOURField;
            }
            set
            {
                this.sURFACE_SEJOURField = value;
            }
        }

        /// <remarks/>
        public string SURFACE_TERRAIN
        {
            get
            {
                return this.sURFACE_TERRAINField;
            }
            set
            {
                this.sURFACE_TERRAINField = value;
            }
        }

        /// <remarks/>
        public int SHON
        {
            get
            {
                return this.sHONField;
            }
            set
            {
                this.sHONField = value;
            }
        }

        /// <remarks/>
        public int FACADE
        {
            get
            {
                return this.fACADEField;
            }
            set
            {
                this.fACADEField = value;
            }
        }

        /// <remarks/>
        public int PROFONDEUR
        {
            get
            {
                return this.pROFONDEURField;
            }
            set
            {
                this.pROFONDEURField = value;
            }
        }

        /// <remarks/>
        public int NBRE_NIVEAUX
        {
            get
            {
                return this.nBRE_NIVEAUXField;
            }
            set
            {
                this.nBRE_NIVEAUXField = value;
            }
        }

        /// <remarks/>
        public int ANNEE_CONSTRUCTION
        {
            get
            {
                return this.aNNEE_CONSTRUCTIONField;
            }
            set
            {
                this.aNNEE_CONSTRUCTIONField = value;
            }
        }

        /// <remarks/>
        public string CATEGORIE
        {
            get
            {
                return this.cATEGORIEField;
            }
            set
            {
                this.cATEGORIEField = value;
            }
        }

        /// <remarks/>
        public int NBRE_SALLE_BAIN
        {
            get
            {
                return this.nBRE_SALLE_BAINField;
            }
            set
            {
                this.nBRE_SALLE_BAINField = value;
            }
        }

        /// <remarks/>
        public int NBRE_WC
        {
            get
            {
                return this.nBRE_WCField;
            }
            set
            {
                this.nBRE_WCField = value;
            }
        }

        /// <remarks/>
        public int MEUBLE
        {
            get
            {
                return this.mEUBLEField;
            }
            set
            {
                this.mEUBLEField = value;
            }
        }

        /// <remarks/>
        public int NUM_ETAGE
        {
            get
            {
                return this.nUM_ETAGEField;
            }
            set
            {
                this.nUM_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int NUM_DERNIER_ETAGE
        {
            get
            {
                return this.nUM_DERNIER_ETAGEField;
            }
            set
            {
                this.nUM_DERNIER_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int RISQUE_POLLUTION
        {
            get
            {
                return this.rISQUE_POLLUTIONField;
            }
            set
            {
                this.rISQUE_POLLUTIONField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PORTAILS
        {
            get
            {
                return this.tEXTE_PORTAILSField;
            }
            set
            {
                this.tEXTE_PORTAILSField = value;
            }
        }

        /// <remarks/>
        public int NBRE_ETAGE
        {
            get
            {
                return this.nBRE_ETAGEField;
            }
            set
            {
                this.nBRE_ETAGEField = value;
            }
        }

        /// <remarks/>
        public int VENDU
        {
            get
            {
                return this.vENDUField;
            }
            set
            {
                this.vENDUField = value;
            }
        }

        /// <remarks/>
        public int SELECTION_PAGE_ACCUEIL
        {
            get
            {
                return this.sELECTION_PAGE_ACCUEILField;
            }
            set
            {
                this.sELECTION_PAGE_ACCUEILField = value;
            }
        }

        /// <remarks/>
        public object REGIME_FISCAL
        {
            get
            {
                return this.rEGIME_FISCALField;
            }
            set
            {
                this.rEGIME_FISCALField = value;
            }
        }

        /// <remarks/>
        public object TYPE_RESIDENCE
        {
            get
            {
                return this.tYPE_RESIDENCEField;
            }
            set
            {
                this.tYPE_RESIDENCEField = value;
            }
        }

        /// <remarks/>
        public string OBSERVATIONS
        {
            get
            {
                return this.oBSERVATIONSField;
            }
            set
            {
                this.oBSERVATIONSField = value;
            }
        }

        /// <remarks/>
        public string OBSERVATIONS_WEB
        {
            get
            {
                return this.oBSERVATIONS_WEBField;
            }
            set
            {
                this.oBSERVATIONS_WEBField = value;
            }
        }

        /// <remarks/>
        public string POINTS_POSITIFS
        {
            get
            {
                return this.pOINTS_POSITIFSField;
            }
            set
            {
                this.pOINTS_POSITIFSField = value;
            }
        }

        /// <remarks/>
        public string DIAG_COMMENTAIRES
        {
            get
            {
                return this.dIAG_COMMENTAIRESField;
            }
            set
            {
                this.dIAG_COMMENTAIRESField = value;
            }
        }

        /// <remarks/>
        public string PRESTATIONS_COMMENTAIRES
        {
            get
            {
                return this.pRESTATIONS_COMMENTAIRESField;
            }
            set
            {
                this.pRESTATIONS_COMMENTAIRESField = value;
            }
        }

        /// <remarks/>
        public string DATE_ECHEANCE_MANDAT
        {
            get
            {
                return this.dATE_ECHEANCE_MANDATField;
            }
            set
            {
                this.dATE_ECHEANCE_MANDATField = value;
            }
        }

        /// <remarks/>
        public int COUP_COEUR
        {
            get
            {
                return this.cOUP_COEURField;
            }
            set
            {
                this.cOUP_COEURField = value;
            }
        }

        /// <remarks/>
        public string COMMENTAIRES_GESTION
        {
            get
            {
                return this.cOMMENTAIRES_GESTIONField;
            }
            set
            {
                this.cOMMENTAIRES_GESTIONField = value;
            }
        }

        /// <remarks/>
        public string CPVILLEWEB
        {
            get
            {
                return this.cPVILLEWEBField;
            }
            set
            {
                this.cPVILLEWEBField = value;
            }
        }

        /// <remarks/>
        public string DATE_PREMIER_MANDAT
        {
            get
            {
                return this.dATE_PREMIER_MANDATField;
            }
            set
            {
                this.dATE_PREMIER_MANDATField = value;
            }
        }

        /// <remarks/>
        public string HONORAIRES_VENDEUR
        {
            get
            {
                return this.hONORAIRES_VENDEURField;
            }
            set
            {
                this.hONORAIRES_VENDEURField = value;
            }
        }

        /// <remarks/>
        public string PRIX_MANDAT
        {
            get
            {
                return this.pRIX_MANDATField;
            }
            set
            {
                this.pRIX_MANDATField = value;
            }
        }

        /// <remarks/>
        public string REF_AFFAIRE
        {
            get
            {
                return this.rEF_AFFAIREField;
            }
            set
            {
                this.rEF_AFFAIREField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_FICHE_COMMERCIALE
        {
            get
            {
                return this.tEXTE_FICHE_COMMERCIALEField;
            }
            set
            {
                this.tEXTE_FICHE_COMMERCIALEField = value;
            }
        }

        /// <remarks/>
        public string TYPE_TRANSACTION
        {
            get
            {
                return this.tYPE_TRANSACTIONField;
            }
            set
            {
                this.tYPE_TRANSACTIONField = value;
            }
        }

        /// <remarks/>
        public string TITRE_VITRINE
        {
            get
            {
                return this.tITRE_VITRINEField;
            }
            set
            {
                this.tITRE_VITRINEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_VITRINE
        {
            get
            {
                return this.tEXTE_VITRINEField;
            }
            set
            {
                this.tEXTE_VITRINEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1
        {
            get
            {
                return this.tEXTE_PERSO_1Field;
            }
            set
            {
                this.tEXTE_PERSO_1Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2
        {
            get
            {
                return this.tEXTE_PERSO_2Field;
            }
            set
            {
                this.tEXTE_PERSO_2Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3
        {
            get
            {
                return this.tEXTE_PERSO_3Field;
            }
            set
            {
                this.tEXTE_PERSO_3Field = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_US
        {
            get
            {
                return this.tEXTE_PERSO_1_USField;
            }
            set
            {
                this.tEXTE_PERSO_1_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_US
        {
            get
            {
                return this.tEXTE_PERSO_2_USField;
            }
            set
            {
                this.tEXTE_PERSO_2_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_US
        {
            get
            {
                return this.tEXTE_PERSO_3_USField;
            }
            set
            {
                this.tEXTE_PERSO_3_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_DE
        {
            get
            {
                return this.tEXTE_PERSO_1_DEField;
            }
            set
            {
                this.tEXTE_PERSO_1_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_DE
        {
            get
            {
                return this.tEXTE_PERSO_2_DEField;
            }
            set
            {
                this.tEXTE_PERSO_2_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_DE
        {
            get
            {
                return this.tEXTE_PERSO_3_DEField;
            }
            set
            {
                this.tEXTE_PERSO_3_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_1_ES
        {
            get
            {
                return this.tEXTE_PERSO_1_ESField;
            }
            set
            {
                this.tEXTE_PERSO_1_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_2_ES
        {
            get
            {
                return this.tEXTE_PERSO_2_ESField;
            }
            set
            {
                this.tEXTE_PERSO_2_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PERSO_3_ES
        {
            get
            {
                return this.tEXTE_PERSO_3_ESField;
            }
            set
            {
                this.tEXTE_PERSO_3_ESField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_US
        {
            get
            {
                return this.tEXTE_PASSERELLE_USField;
            }
            set
            {
                this.tEXTE_PASSERELLE_USField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_DE
        {
            get
            {
                return this.tEXTE_PASSERELLE_DEField;
            }
            set
            {
                this.tEXTE_PASSERELLE_DEField = value;
            }
        }

        /// <remarks/>
        public string TEXTE_PASSERELLE_ES
        {
            get
            {
                return this.tEXTE_PASSERELLE_ESField;
            }
            set
            {
                this.tEXTE_PASSERELLE_ESField = value;
            }
        }
    }
    public class telrevexClass1
    {
        public List<QuaviZo.sources.MediaItems> list_mil;
    }
}
