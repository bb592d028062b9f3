/*
 * Classes that XmlSerializer maps onto inline XML elements. Most of them read one element, putting
 * an attribute (id, lang or unite) into its own property and the element's text into Value. The
 * others stand for a wrapper element and gather its repeated children into an array. None has
 * logic or checks, so every value, numbers and units included, stays as the text found in the
 * document, and the caller converts it.
 */
namespace beldeDor
{
    /// <summary>
    /// AnonymousType=true makes this an inline type in the schema, with no named type of its own;
    /// every class here carries the same pair of attributes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADAgence {
        /// <summary>
        /// Read from the id attribute, and stays null when the element has none.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
        /// <summary>
        /// The element's own text: an element with id="12" and text Nord gives id "12" and Value
        /// "Nord".
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADAgenceLocation {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADAgenceVille {
        /// <summary>
        /// Same shape as the agency classes: id and text are both kept as strings, so an id with
        /// leading zeros keeps them.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADChauffages {
        /// <summary>
        /// Each chauffage child becomes one array item, in document order, with no extra wrapper
        /// element between them and this one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("chauffage")]
        public hektorADChauffagesChauffage[] chauffage { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADImages {
        /// <summary>
        /// Each image child's text becomes one string of the array, in the order of the document.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("image")]
        public string[] image { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPays {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPieces {
        [System.Xml.Serialization.XmlElementAttribute("piece")]
        public hektorADPiecesPiece[] piece { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPiecesPieceLabel {
        /// <summary>
        /// The lang attribute, kept beside Value so that a text can be matched to its language.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lang { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPiecesPieceDescription {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lang { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADQuartiers {
        [System.Xml.Serialization.XmlElementAttribute("quartier")]
        public string[] quartier { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADSurface_carrez {
        /// <summary>
        /// unite and Value are both strings, so a surface written as 45,5 with unite m2 is neither
        /// parsed nor checked.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unite { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADSurface_habitable {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unite { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADVille {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }
}
