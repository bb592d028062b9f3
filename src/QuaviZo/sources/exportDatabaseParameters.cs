using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // a part of a database (schedule levels and their schedules, elements, items and medias) to export or import
    [Obfuscation(Exclude = true)]
    public class exportDatabaseParameters
    {
        public int destScheduleLevel = 0;
        public List<int> scheduleLevelIDs = new List<int>();
        public List<ScheduleLevels> scheduleLevels = new List<ScheduleLevels>();
        public List<Schedule> schedules = new List<Schedule>();
        public List<SElement> selements = new List<SElement>();
        public List<SEItem> seitems = new List<SEItem>();
        public List<MediaItems> mediaItems = new List<MediaItems>();
    }
}
