namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENPIECE {
        
        private string tYPE_PIECEField;
        
        private string dESCRIPTION_PIECEField;
        
        private string sURFACE_PIECEField;
        
        private int nIVEAU_PIECEField;
        
        private string eXPOSITION_PIECEField;
        
        private string sOL_PIECEField;
        
        /// <remarks/>
        public string TYPE_PIECE {
            get {
                return this.tYPE_PIECEField;
            }
            set {
                this.tYPE_PIECEField = value;
            }
        }
        
        /// <remarks/>
        public string DESCRIPTION_PIECE {
            get {
                return this.dESCRIPTION_PIECEField;
            }
            set {
                this.dESCRIPTION_PIECEField = value;
            }
        }
        
        /// <remarks/>
        public string SURFACE_PIECE {
            get {
                return this.sURFACE_PIECEField;
            }
            set {
                this.sURFACE_PIECEField = value;
            }
        }
        
        /// <remarks/>
        public int NIVEAU_PIECE {
            get {
                return this.nIVEAU_PIECEField;
            }
            set {
                this.nIVEAU_PIECEField = value;
            }
        }
        
        /// <remarks/>
        public string EXPOSITION_PIECE {
            get {
                return this.eXPOSITION_PIECEField;
            }
            set {
                this.eXPOSITION_PIECEField = value;
            }
        }
        
        /// <remarks/>
        public string SOL_PIECE {
            get {
                return this.sOL_PIECEField;
            }
            set {
                this.sOL_PIECEField = value;
            }
        }
    }
}
