/*
 * Declares the XML-serializable parts of a design. A page holds an object count and a list of
 * objects. Each object and each database entry carries its serialized Core string plus XmlIgnore
 * slots for the decoded text and for the object built from it. The text class keeps RTF, HTML and
 * CTXT next to XmlIgnore decoded copies, and the other content classes are declared without
 * members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // parties d'un fichier XMLDesign: paramètres, pages d'objets, bases de données.
    // Le contenu d'un objet (Core) est du XML encodé en base64, décodé par XMLDesign.load.

    [Obfuscation(Exclude = true)]
    public class XMLDesignParam
    {
    }

    [Obfuscation(Exclude = true)]
    public class XMLDesignPages
    {
        /// <summary>
        /// nbreObjet is stored apart from objets, and nothing here keeps it equal to objets.Count.
        /// </summary>
        public int nbreObjet;
        public List<XMLDesignObject> objets = new List<XMLDesignObject>();
    }

    [Obfuscation(Exclude = true)]
    public class XMLDesignObject
    {
        public int typeObjet;           // 1 fond 2 image 3 anim 4 video 5 son 6 texte
        public string Core = "";
        /// <summary>
        /// Only Core is written when saving, so a change made to decodedCore alone is lost unless
        /// it is encoded back into Core.
        /// </summary>
        [XmlIgnore]
        public string decodedCore = "";
        [XmlIgnore]
        public object objg;
    }

    [Obfuscation(Exclude = true)]
    public class XMLBDD
    {
        public string Core = "";
        [XmlIgnore]
        public string decodedCore = "";
        /// <summary>
        /// Holds the deserialized database part; XmlIgnore keeps it out of the saved XML.
        /// </summary>
        [XmlIgnore]
        public XMLDesignBDD xmlDesignBDD;
    }

    /// <summary>
    /// XmlRoot fixes the root element name, so a decoded Core must start with that element to
    /// deserialize into this type.
    /// </summary>
    [XmlRoot("XMLDesignFond")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignFond
    {
    }

    [XmlRoot("XMLDesignImage")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignImage
    {
    }

    [XmlRoot("XMLDesignAnim")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignAnim
    {
    }

    [XmlRoot("XMLDesignVideo")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignVideo
    {
    }

    [XmlRoot("XMLDesignSon")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignSon
    {
    }

    [XmlRoot("XMLDesignTexte")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignTexte
    {
        public string RTF = "";
        public string HTML = "";
        public string CTXT = "";
        /// <summary>
        /// The decoded copies are never saved; only RTF, HTML and CTXT are written.
        /// </summary>
        [XmlIgnore]
        public string decodedRTF = "";
        [XmlIgnore]
        public string decodedHTML = "";
        [XmlIgnore]
        public string decodedCTXT = "";
    }

    [XmlRoot("XMLDesignBDD")]
    [Obfuscation(Exclude = true)]
    public class XMLDesignBDD
    {
    }
}
