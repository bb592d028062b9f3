/*
 * A container for a list of records, each holding an id, a name, a googleWatchEvent number, a
 * token, a directory id, a file name and a done flag, all written as plain XML elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Reflection;


namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    [XmlRootAttribute("TELREVEXBookingAllErrors")]
    public class TELREVEXBookingAllGoogleSync
    {
        public List<TELREVEXBookingAllGoogleSyncElt> Elts = new List<TELREVEXBookingAllGoogleSyncElt>();
    }


    [Obfuscation(Exclude = true)]
    public class TELREVEXBookingAllGoogleSyncElt
    {
        public int id;
        public string name = "";
        public int googleWatchEvent;
        public string token = "";
        public string directoryId = "";
        public string filename = "";
        public bool done;

    }
}
