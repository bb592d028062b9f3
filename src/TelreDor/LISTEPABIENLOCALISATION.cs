namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENLOCALISATION {
        
        private bool vISIBLEField;
        
        private string cODE_POSTALField;
        
        private string vILLEField;
        
        private string pAYSField;
        
        private string iNSEEField;
        
        private string sECTEURField;
        
        private string sITUATIONField;
        
        private string nOM_RESIDENCEField;
        
        private object aCCESField;
        
        private LISTEPABIENLOCALISATIONPROXIMITE pROXIMITEField;
        
        /// <remarks/>
        public bool VISIBLE {
            get {
                return this.vISIBLEField;
            }
            set {
                this.vISIBLEField = value;
            }
        }
        
        /// <remarks/>
        public string CODE_POSTAL {
            get {
                return this.cODE_POSTALField;
            }
            set {
                this.cODE_POSTALField = value;
            }
        }
        
        /// <remarks/>
        public string VILLE {
            get {
                return this.vILLEField;
            }
            set {
                this.vILLEField = value;
            }
        }
        
        /// <remarks/>
        public string PAYS {
            get {
                return this.pAYSField;
            }
            set {
                this.pAYSField = value;
            }
        }
        
        /// <remarks/>
        public string INSEE {
            get {
                return this.iNSEEField;
            }
            set {
                this.iNSEEField = value;
            }
        }
        
        /// <remarks/>
        public string SECTEUR {
            get {
                return this.sECTEURField;
            }
            set {
                this.sECTEURField = value;
            }
        }
        
        /// <remarks/>
        public string SITUATION {
            get {
                return this.sITUATIONField;
            }
            set {
                this.sITUATIONField = value;
            }
        }
        
        /// <remarks/>
        public string NOM_RESIDENCE {
            get {
                return this.nOM_RESIDENCEField;
            }
            set {
                this.nOM_RESIDENCEField = value;
            }
        }
        
        /// <remarks/>
        public object ACCES {
            get {
                return this.aCCESField;
            }
            set {
                this.aCCESField = value;
            }
        }
        
        /// <remarks/>
        public LISTEPABIENLOCALISATIONPROXIMITE PROXIMITE {
            get {
                return this.pROXIMITEField;
            }
            set {
                this.pROXIMITEField = value;
            }
        }
    }
}
