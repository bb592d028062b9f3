using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // one criterion of a search in the info values
    [Obfuscation(Exclude = true)]
    public class RechercheElementInfoT
    {
        public string myQuery = "";     // the query that returns the numIDs (and the value to sort on), "" for a column only
        public int numeroChamp = 0;
        public int type = 0;            // 1 number, 2 string, 3 date, 6 memo
        public int sort = 0;
        public int andOr = 0;           // 0 and, else or
    }

    // one item found, with a column per criterion
    [Obfuscation(Exclude = true)]
    public class RechercheElementRes
    {
        public int id = 0;
        public RechercheElementResColumn[] columns;
    }

    [Obfuscation(Exclude = true)]
    public class RechercheElementResColumn
    {
        public int id = 0;
        public int valNum = 0;
        public string valString = "";
        public DateTime valDate;
    }
}
