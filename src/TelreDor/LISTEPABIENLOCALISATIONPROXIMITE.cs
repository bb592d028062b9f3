namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENLOCALISATIONPROXIMITE {
        
        private decimal cOMMERCESField;
        
        private decimal bUSField;
        
        private bool bUSFieldSpecified;
        
        /// <remarks/>
        public decimal COMMERCES {
            get {
                return this.cOMMERCESField;
            }
            set {
                this.cOMMERCESField = value;
            }
        }
        
        /// <remarks/>
        public decimal BUS {
            get {
                return this.bUSField;
            }
            set {
                this.bUSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BUSSpecified {
            get {
                return this.bUSFieldSpecified;
            }
            set {
                this.bUSFieldSpecified = value;
            }
        }
    }
}
