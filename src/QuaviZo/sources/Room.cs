/*
 * Record for one room, inheriting getArgument from basicParametersClass. metArgument fills the two
 * XmlIgnore sensor ids from parts 1 and 2 of Param1. compare checks a fixed list of stored fields
 * against another room and reports the first difference as a code. The two methods are
 * independent: compare does not look at the sensor ids.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class Room : basicParametersClass
    {
        public int id;
        public int site;
        public string name = "";
        public string description = "";
        public string calendarName = "";
        public string calendarID = "";
        public string user = "";
        public string password = "";
        public int type;
        public int capacity;
        public int Flags1;
        public int Flags2;
        public int logoID;
        public string logo = "";
        public int mid;
        public int order;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public DateTime lastStat;
        public DateTime lastError;
        public string signageName = "";
        public string Param6 = "";
        public int occupied;
        public DateTime lastModifiedEvent;
        public int clign;
        public int clign1;
        public int idBElt;

        /// <summary>
        /// These are not serialized and metArgument does not reset them. They keep their earlier
        /// values when Param1 is empty or a part fails to parse.
        /// </summary>
        [XmlIgnore]
        public int idCapteur;
        [XmlIgnore]
        public int idCapteurLum;

        public void metArgument()
        {
            // The outer catch covers exceptions thrown by getArgument itself.
            try
            {
                if (Param1 != null && Param1 != "")
                {
                    string tp = getArgument(Param1, 1);
                    // Each part is parsed in its own try, so a bad first part does not stop the
                    // second. If the first part is "4" and the second is "x", idCapteur becomes 4
                    // and idCapteurLum keeps its previous value.
                    if (tp != "")
                    {
                        try
                        {
                            idCapteur = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 2);
                    if (tp != "")
                    {
                        try
                        {
                            idCapteurLum = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Compares fields in a fixed order and stops at the first mismatch, setting cause from R1
        /// for site up to R20 for Param5. cause is not touched when the rooms match. id,
        /// signageName, Param6, the dates, occupied, clign, clign1, idBElt and the sensor ids are
        /// not compared, so rooms that differ only in those count as equal.
        /// </summary>
        public bool compare(Room r, ref string cause)
        {
            if (site != r.site)
            {
                cause = "R1";
                return false;
            }
            // Strings are compared by value with ==, which treats null as different from "". A
            // room holding null where the other holds "" therefore reports a mismatch.
            if (name != r.name)
            {
                cause = "R2";
                return false;
            }
            if (description != r.description)
            {
                cause = "R3";
                return false;
            }
            if (calendarName != r.calendarName)
            {
                cause = "R4";
                return false;
            }
            if (calendarID != r.calendarID)
            {
                cause = "R5";
                return false;
            }
            if (user != r.user)
            {
                cause = "R6";
                return false;
            }
            // A difference in password alone gives R7. Each code identifies its field only by its
            // position in this order.
            if (password != r.password)
            {
                cause = "R7";
                return false;
            }
            if (type != r.type)
            {
                cause = "R8";
                return false;
            }
            if (capacity != r.capacity)
            {
                cause = "R9";
                return false;
            }
            if (Flags1 != r.Flags1)
            {
                cause = "R10";
                return false;
            }
            if (Flags2 != r.Flags2)
            {
                cause = "R11";
                return false;
            }
            if (logoID != r.logoID)
            {
                cause = "R12";
                return false;
            }
            if (logo != r.logo)
            {
                cause = "R13";
                return false;
            }
            if (mid != r.mid)
            {
                cause = "R14";
                return false;
            }
            if (order != r.order)
            {
                cause = "R15";
                return false;
            }
            // Param1 is compared as raw text. Rooms with equal parsed sensor ids but a differently
            // written Param1 still differ, with R16.
            if (Param1 != r.Param1)
            {
                cause = "R16";
                return false;
            }
            if (Param2 != r.Param2)
            {
                cause = "R17";
                return false;
            }
            if (Param3 != r.Param3)
            {
                cause = "R18";
                return false;
            }
            if (Param4 != r.Param4)
            {
                cause = "R19";
                return false;
            }
            if (Param5 != r.Param5)
            {
                cause = "R20";
                return false;
            }
            // Reached only when all twenty checks above match.
            return true;
        }
    }
}
