/*
 * Holds one licence server row as plain public fields; every string starts empty and the counters
 * start at zero.
 */
using System.Reflection;

namespace QuaviZo.sources
{
    // a licence server (table Serveurs)
    [Obfuscation(Exclude = true)]
    public class SLicense
    {
        public int compteur = 0;
        public string Company = "";
        public string key1 = "";
        public string key2 = "";
        public string URL = "";
        public string LastConnexion = "";
        public int Problem = 0;
    }
}
