namespace TelreDor {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LISTEPABIENVIAGER {
        
        private string eN_VIAGERField;
        
        /// <remarks/>
        public string EN_VIAGER {
            get {
                return this.eN_VIAGERField;
            }
            set {
                this.eN_VIAGERField = value;
            }
        }
    }
}
