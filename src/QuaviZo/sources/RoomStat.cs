using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // occupation d'une salle (table roomStats), utilisé par masterTVTClass.makeRoomStats
    [Obfuscation(Exclude = true)]
    public class RoomStat
    {
        public int id = 0;
        public int roomID = 0;
        public DateTime startDate;
        public DateTime endDate;
        public int hdeb = 0;                // minutes depuis minuit
        public int hfin = 0;
        public int jour = 0;                // jour de la semaine (0 = dimanche)
        public int jourM = 0;
        public string title = "";
        public string author = "";
        public int authorId = 0;
        public int batId = 0;
        public int solId = 0;
        public string eventId = "";

        public RoomStat()
        {
        }
    }
}
