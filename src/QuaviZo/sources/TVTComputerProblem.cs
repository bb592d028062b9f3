/*
 * Holds one problem record for a computer: type, state and text fields, with dt and stateDate
 * starting at 1 January 1900 and all strings empty.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TVTComputerProblem
    {
        public int compteur;
        public int compteurEVW;
        public DateTime dt = new DateTime(1900, 1, 1);
        public int type;
        public int state;
        public DateTime stateDate = new DateTime(1900, 1, 1);
        public string infos = "";
        public string mails = "";
        public string Param1 = "";
        public string Param2 = "";
    }
}
