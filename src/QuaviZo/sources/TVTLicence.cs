using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // one licence item of a level (table Licences)
    [Obfuscation(Exclude = true)]
    public class TVTLicenceItem
    {
        public int compteur = 0;
        public int level = 0;
        public string name = "";
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";

        // after a read: the values are bound again as parameters when the item is written back
        public void putArgument()
        {
            if (name == null) name = "";
            if (Param1 == null) Param1 = "";
            if (Param2 == null) Param2 = "";
            if (Param3 == null) Param3 = "";
        }
    }

    // the licence items of a level; ldi: to add or update, ldiD: to delete
    [Obfuscation(Exclude = true)]
    public class TVTLicence
    {
        public int level = 0;
        public List<TVTLicenceItem> ldi = new List<TVTLicenceItem>();
        public List<TVTLicenceItem> ldiD = new List<TVTLicenceItem>();
    }
}
