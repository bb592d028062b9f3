namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENCOMMENTAIRES {
        
        private string frField;
        
        private string usField;
        
        private string deField;
        
        private string esField;
        
        /// <remarks/>
        public string FR {
            get {
                return this.frField;
            }
            set {
                this.frField = value;
            }
        }
        
        /// <remarks/>
        public string US {
            get {
                return this.usField;
            }
            set {
                this.usField = value;
            }
        }
        
        /// <remarks/>
        public string DE {
            get {
                return this.deField;
            }
            set {
                this.deField = value;
            }
        }
        
        /// <remarks/>
        public string ES {
            get {
                return this.esField;
            }
            set {
                this.esField = value;
            }
        }
    }
}
