using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // conditions horaires d'un élément (chaîne tvtcond "st:,et:,sd:,ed:,wg:,jj:,dur:,setMD:,..." lue par myXML.prendConditions)
    [Obfuscation(Exclude = true)]
    public class timeConditions
    {
        public int st = 0;                  // heure de début
        public int et = 0;                  // heure de fin
        public DateTime sd;                 // date de début
        public DateTime ed;                 // date de fin
        public int wg = 0;
        public int jj = 0;                  // jours de la semaine, un bit par jour (0 = dimanche)
        public bool[] days = new bool[7];
        public int dur = 0;
        public int setMD = 0;
        public int setED = 0;
        public int setIN = 0;
        public int stats = 0;
        public int hidden = 0;
        public string customDates = "";

        public timeConditions()
        {
        }
    }
}
