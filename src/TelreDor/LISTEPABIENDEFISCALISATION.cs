namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENDEFISCALISATION {
        
        private object gIRARDINField;
        
        private object bORLOOField;
        
        private object dEROBIENField;
        
        private object sCELLIERField;
        
        private object zRRField;
        
        private object lMNP_LMPField;
        
        private object lMNP_BOUVARDField;
        
        private object mALRAUXField;
        
        private object mONUMENT_HISTORIQUEField;
        
        private object nUE_PROPRIETEField;
        
        private object mICROFONCIERField;
        
        private object sCELLIER_OUTRE_MERField;
        
        /// <remarks/>
        public object GIRARDIN {
            get {
                return this.gIRARDINField;
            }
            set {
                this.gIRARDINField = value;
            }
        }
        
        /// <remarks/>
        public object BORLOO {
            get {
                return this.bORLOOField;
            }
            set {
                this.bORLOOField = value;
            }
        }
        
        /// <remarks/>
        public object DEROBIEN {
            get {
                return this.dEROBIENField;
            }
            set {
                this.dEROBIENField = value;
            }
        }
        
        /// <remarks/>
        public object SCELLIER {
            get {
                return this.sCELLIERField;
            }
            set {
                this.sCELLIERField = value;
            }
        }
        
        /// <remarks/>
        public object ZRR {
            get {
                return this.zRRField;
            }
            set {
                this.zRRField = value;
            }
        }
        
        /// <remarks/>
        public object LMNP_LMP {
            get {
                return this.lMNP_LMPField;
            }
            set {
                this.lMNP_LMPField = value;
            }
        }
        
        /// <remarks/>
        public object LMNP_BOUVARD {
            get {
                return this.lMNP_BOUVARDField;
            }
            set {
                this.lMNP_BOUVARDField = value;
            }
        }
        
        /// <remarks/>
        public object MALRAUX {
            get {
                return this.mALRAUXField;
            }
            set {
                this.mALRAUXField = value;
            }
        }
        
        /// <remarks/>
        public object MONUMENT_HISTORIQUE {
            get {
                return this.mONUMENT_HISTORIQUEField;
            }
            set {
                this.mONUMENT_HISTORIQUEField = value;
            }
        }
        
        /// <remarks/>
        public object NUE_PROPRIETE {
            get {
                return this.nUE_PROPRIETEField;
            }
            set {
                this.nUE_PROPRIETEField = value;
            }
        }
        
        /// <remarks/>
        public object MICROFONCIER {
            get {
                return this.mICROFONCIERField;
            }
            set {
                this.mICROFONCIERField = value;
            }
        }
        
        /// <remarks/>
        public object SCELLIER_OUTRE_MER {
            get {
                return this.sCELLIER_OUTRE_MERField;
            }
            set {
                this.sCELLIER_OUTRE_MERField = value;
            }
        }
    }
}
