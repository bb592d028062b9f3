/*
 * A record of two booking and room id pairs, a special value and a list of room events; these are
 * what get saved. Every XmlIgnore field is working state: it is not written, and after loading it
 * holds 0, false or "".
 */
using System.Collections.Generic;
using System.Xml.Serialization;


using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TELREVEXBookingSynchroElt
    {
        public int id;
        public string name = "";
        public int bookingID1;
        public int roomID1;
        public int bookingID2;
        public int roomID2;
        public int special;

        public List<TELREVEXRoomEvent> TELREVEXRoomEvents = new List<TELREVEXRoomEvent>();

        [XmlIgnore]
        public int count1;
        [XmlIgnore]
        public int count2;
        [XmlIgnore]
        public string messageForMail = "";

        [XmlIgnore]
        public int Belt1;
        [XmlIgnore]
        public int Bat1;
        [XmlIgnore]
        public int Room1;

        [XmlIgnore]
        public int Belt2;
        [XmlIgnore]
        public int Bat2;
        [XmlIgnore]
        public int Room2;
        [XmlIgnore]
        public bool loaded;
    }
}
