using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // options d'une société (table mainOptions: tvtoolsLocalDir, bufSX1..n, bufVX1..n, bufMemo1, bufMemo2)
    [Obfuscation(Exclude = true)]
    public class TVTOptionsEVW
    {
        public int optionsNumber = 30;
        public string tvtoolsLocalDir = "";
        public string[] bufSX;
        public int[] bufVX;
        public string bufMemo1 = "";
        public string bufMemo2 = "";

        // valeurs dépaquetées de bufMemo2 (1..30, 31..60, 61..90) et de bufMemo1 (1..30)
        public int[] bufVX1 = new int[30];
        public string[] bufSX1 = new string[30];
        public int[] bufVX2 = new int[30];
        public string[] bufSX2 = new string[30];

        public TVTOptionsEVW()
        {
            bufSX = new string[optionsNumber];
            bufVX = new int[optionsNumber];
        }
    }
}
