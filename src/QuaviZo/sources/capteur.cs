/*
 * Holds one sensor record whose battery, occupancy and last-message dates start at 1 January 1900.
 * metArgument fills the two XmlIgnore delay strings from numbered arguments 1 and 2 of Param1, so
 * after loading they stay empty until it is called.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class capteur : basicParametersClass
    {
        public int id;
        public string IEEE = "";
        public string name = "";
        public int batID;
        public int roomID;
        public int bat;
        public DateTime batDate = new DateTime(1900, 1, 1);
        public int occupancy;
        public DateTime occupancyDate = new DateTime(1900, 1, 1);
        public DateTime lastMessage = new DateTime(1900, 1, 1);
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public int Flags;
        public int ctype;
        public int ipx800ID;
        public int ipx800Port;

        [XmlIgnore]
        public string heartBeatDelay = "";
        [XmlIgnore]
        public string occupancyDelay = "";

        /// <summary>
        /// Clears both delays first, so an empty Param1 or a missing number leaves "" rather than
        /// stale text. For example, Param1 "1,60¤2,300" gives "60" and "300".
        /// </summary>
        public void metArgument()
        {
            try
            {
                heartBeatDelay = "";
                occupancyDelay = "";
                if (Param1 != null && Param1 != "")
                {
                    heartBeatDelay = getArgument(Param1, 1);
                    occupancyDelay = getArgument(Param1, 2);
                }
            }
            catch
            {
            }
        }
    }
}
