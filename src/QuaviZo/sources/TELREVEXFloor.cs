/*
 * Plain XML-serializable record; XmlRoot names the root element TELREVEXFloor when it is
 * serialized alone, and Batiment holds a list of these in Floors.
 */
using System.Xml.Serialization;
using System.Reflection;


namespace QuaviZo.sources
{
    [XmlRoot("TELREVEXFloor")]
    [Obfuscation(Exclude = true)]
    public class TELREVEXFloor
    {
        public int id;
        public int idBat;
        public int order;
        public string name = "";
        public string description = "";
        public string planName = "";
        public string planName2 = "";
        public string planMask = "";
    }
}
