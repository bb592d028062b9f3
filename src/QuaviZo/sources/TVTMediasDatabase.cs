using System.Reflection;

namespace QuaviZo.sources
{
    // a link between a media and a record of a media database (tables MediasDatabases, MediasDatabases2)
    [Obfuscation(Exclude = true)]
    public class TVTMediasDatabase
    {
        public int compteur = 0;
        public int mediaId = 0;
        public int dataBaseId = 0;
        public int recordId = 0;
    }
}
