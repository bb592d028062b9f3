/*
 * Holds room booking events in three record shapes. The first is a basic event with site and room
 * names. The second is a richer event that adds description, participants, attachments and
 * recurrence data. The third is a minimal recurrence entry keyed only by integer ids. The richer
 * class inherits basicParametersClass so that faitArgument can pack its booking id, site name and
 * room name into Param1 as numbered arguments. Those three fields are XmlIgnore, so in XML they
 * travel only inside Param1.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TVTRoomEventBDD
    {
        public int compteur;
        public int roomId;
        public string eventId = "";
        public int status;
        public string author = "";
        public int authorId;
        /// <summary>
        /// Every date here starts at 1 January 1900 rather than DateTime.MinValue.
        /// </summary>
        public DateTime StartDate = new DateTime(1900, 1, 1);
        public DateTime EndDate = new DateTime(1900, 1, 1);
        public DateTime CreatedDate = new DateTime(1900, 1, 1);
        public DateTime lastModifiedDate = new DateTime(1900, 1, 1);
        public string lastModifiedBy = "";
        public int lastModifiedId;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public int bookingId;
        public int siteId;
        public string siteName = "";
        public string roomName = "";
        public string title = "";
    }

    /// <summary>
    /// Inherits basicParametersClass only to reach its static addArgument helper used in
    /// faitArgument.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class TVTRoomTVToolsEventBDD : basicParametersClass
    {
        public int compteur;
        public int roomId;
        public string eventId = "";
        public int status;
        public string author = "";
        public string authorMail = "";
        public int authorId;
        public DateTime StartDate = new DateTime(1900, 1, 1);
        public DateTime EndDate = new DateTime(1900, 1, 1);
        public DateTime CreatedDate = new DateTime(1900, 1, 1);
        public DateTime lastModifiedDate = new DateTime(1900, 1, 1);
        public string lastModifiedBy = "";
        public int lastModifiedId;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public string title = "";
        public string description = "";
        public string participants = "";
        public string attachment1 = "";
        public string attachment2 = "";
        public string attachment3 = "";
        public string colorID = "";
        public string categories = "";
        public string location = "";
        public string alterName = "";
        public int recurrenceType;
        public string recurrence = "";
        public string exception = "";
        public int recurringEventId;
        public string placeN = "";
        public string placeT = "";
        public int linked;
        public int synchro;
        public int confCode;
        public int confirmed;
        public int batId;
        public int solId;
        public int doNotShow;
        public int anonymous;

        /// <summary>
        /// XmlSerializer skips bookingId, siteName and roomName, so call faitArgument before saving
        /// or they are lost.
        /// </summary>
        [XmlIgnore]
        public int bookingId;
        [XmlIgnore]
        public string siteName = "";
        [XmlIgnore]
        public string roomName = "";

        /// <summary>
        /// Rebuilds Param1 from scratch and drops whatever it held before. For example, bookingId
        /// 42, siteName "A" and an empty roomName give "1,42¤2,A".
        /// </summary>
        public void faitArgument()
        {
            // An exception is swallowed, which leaves Param1 with whatever arguments were added
            // before it.
            try
            {
                Param1 = "";
                // A zero booking id is treated as absent and written as no argument at all.
                if (bookingId != 0)
                {
                    Param1 = addArgument(Param1, 1, bookingId.ToString());
                }
                if (siteName != null && siteName != "")
                {
                    Param1 = addArgument(Param1, 2, siteName);
                }
                if (roomName != null && roomName != "")
                {
                    Param1 = addArgument(Param1, 3, roomName);
                }
            }
            catch
            {
            }
        }
    }

    [Obfuscation(Exclude = true)]
    public class TELREVEXRoomBraraLinEventRecurBDD
    {
        public int compteur;
        public int solId;
        public int batId;
        public int roomId;
        /// <summary>
        /// eventId is an int here, while the other two event classes store it as a string.
        /// </summary>
        public int eventId;
        public DateTime StartDate = new DateTime(1900, 1, 1);
        public DateTime EndDate = new DateTime(1900, 1, 1);
    }
}
