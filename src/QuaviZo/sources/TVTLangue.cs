using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // one language (table Languages)
    [Obfuscation(Exclude = true)]
    public class TVTLangue
    {
        public int compteur = 0;
        public string name = "";
        public string extension = "";
        public int Default = 0;
        public string filename = "";
        public int order = 0;
    }

    // the languages; ldi: to add or update, ldiD: to delete
    [Obfuscation(Exclude = true)]
    public class HeadTVTLangue
    {
        public List<TVTLangue> ldi = new List<TVTLangue>();
        public List<TVTLangue> ldiD = new List<TVTLangue>();
    }
}
