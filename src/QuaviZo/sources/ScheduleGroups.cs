/*
 * Holds one media group or playlist row as public fields. The name and duration properties read
 * and write _name and _duration and are marked XmlIgnore, so XmlSerializer writes each value once,
 * under the underscore field names.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // groupe de médias, playlist (table ScheduleGroups)
    [Obfuscation(Exclude = true)]
    public class ScheduleGroups
    {
        public int compteur = 0;
        public int level = 0;
        public string _name = "";
        public int company_ID = 0;
        public int dirType = 0;         // 1 = dossier
        public int _duration = 0;
        public string title = "";
        public string description = "";
        public string paramSEI = "";
        public string condSEI = "";
        /// <summary>
        /// No initializer, so lastModified is DateTime.MinValue until set.
        /// </summary>
        public DateTime lastModified;

        /// <summary>
        /// Without XmlIgnore the serializer would emit both the property and its public backing
        /// field, writing the same value twice.
        /// </summary>
        [XmlIgnore]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public int duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public ScheduleGroups()
        {
        }
    }
}
