namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENALUR {
        
        private string cOPROPRIETEField;
        
        private string nB_LOTSField;
        
        private string nB_LOTS_HABField;
        
        private string cHARGES_ANNUELLESField;
        
        private int pROCEDURESField;
        
        private string nOM_PROCEDUREField;
        
        /// <remarks/>
        public string COPROPRIETE {
            get {
                return this.cOPROPRIETEField;
            }
            set {
                this.cOPROPRIETEField = value;
            }
        }
        
        /// <remarks/>
        public string NB_LOTS {
            get {
                return this.nB_LOTSField;
            }
            set {
                this.nB_LOTSField = value;
            }
        }
        
        /// <remarks/>
        public string NB_LOTS_HAB {
            get {
                return this.nB_LOTS_HABField;
            }
            set {
                this.nB_LOTS_HABField = value;
            }
        }
        
        /// <remarks/>
        public string CHARGES_ANNUELLES {
            get {
                return this.cHARGES_ANNUELLESField;
            }
            set {
                this.cHARGES_ANNUELLESField = value;
            }
        }
        
        /// <remarks/>
        public int PROCEDURES {
            get {
                return this.pROCEDURESField;
            }
            set {
                this.pROCEDURESField = value;
            }
        }
        
        /// <remarks/>
        public string NOM_PROCEDURE {
            get {
                return this.nOM_PROCEDUREField;
            }
            set {
                this.nOM_PROCEDUREField = value;
            }
        }
    }
}
