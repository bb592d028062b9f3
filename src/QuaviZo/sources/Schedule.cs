/*
 * Describes a schedule with its name, day, validity date, level, type and the SElement entries it
 * contains, plus small holder types for copied data and web session records. SName doubles as a
 * packed argument string through the inherited getArgument and addArgument. putArgument reads key
 * 1 into paramSpecialDate, and faitArgument writes it back, replacing SName. hB is an
 * hourBlockList that is neither saved, copied nor compared.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class Schedule : basicParametersClass
    {
        //variables qui sont sauvegardées
        public int CompteurS;
        public string SName;
        public DateTime SDay;
        public DateTime SDValid;
        public int SLevel;
        public DateTime lastModified;
        public int SDefaultSchedule;
        public int SType;
        public int STypeTrouve;
        public int TrouveCompteurS;
        /// <summary>
        /// Saved element list; compare checks it against another schedule entry by entry, in index
        /// order.
        /// </summary>
        public List<SElement> sel;
        public int user;
        /// <summary>
        /// Not saved itself; its saved form is key 1 inside SName.
        /// </summary>
        [XmlIgnore]

        public int paramSpecialDate;

        //variables qui ne sont pas sauvegardées
        [XmlIgnore]

        public hourBlockList hB = new hourBlockList();

        [XmlIgnore]

        public int tempId;

        [XmlIgnore]

        public int tempLevelId;

        public Schedule()
        {
            //init variables

            SName = "";
            CompteurS = 0;
            STypeTrouve = 0;
            SType = 0;
            sel = new List<SElement>();
            SDValid = new System.DateTime( 1901, 1, 1 );
            SLevel = 0;
            user = 0;
            lastModified = new System.DateTime(1901, 1, 1);
        }

        //copier le schedule
        public Schedule copySchedule()
        {
            // The copy gets a new list holding the same SElement objects. Adding or removing
            // elements stays separate, but editing an element shows in both; paramSpecialDate, hB,
            // tempId and tempLevelId keep their defaults.
            Schedule s = new Schedule();
            s.CompteurS = CompteurS;
            s.SName = SName;
            s.SDay = SDay;
            s.SDValid = SDValid;
            s.SLevel = SLevel;
            s.SDefaultSchedule = SDefaultSchedule;
            s.SType = SType;
            s.STypeTrouve = STypeTrouve;
            s.TrouveCompteurS = TrouveCompteurS;
            s.sel = new List<SElement>(sel);
            s.user = user;
            s.lastModified = lastModified;
            return s;
        }

        /// <summary>
        /// Checks the saved scalar fields, then the element lists by count and by pairwise compare.
        /// user is not compared, and a null entry in this list is skipped.
        /// </summary>
        public bool compare(Schedule mi)
        {
            try
            {
                if (mi == null)
                {
                    return false;
                }
                if (CompteurS != mi.CompteurS)
                {
                    return false;
                }
                if (SName != mi.SName)
                {
                    return false;
                }
                if (SDay != mi.SDay)
                {
                    return false;
                }
                if (SDValid != mi.SDValid)
                {
                    return false;
                }
                if (SLevel != mi.SLevel)
                {
                    return false;
                }
                if (SDefaultSchedule != mi.SDefaultSchedule)
                {
                    return false;
                }
                if (SType != mi.SType)
                {
                    return false;
                }
                if (STypeTrouve != mi.STypeTrouve)
                {
                    return false;
                }
                if (lastModified != mi.lastModified)
                {
                    return false;
                }
                if (TrouveCompteurS != mi.TrouveCompteurS)
                {
                    return false;
                }

                //comparaison des listes
                if (sel != null && mi.sel == null)
                {
                    return false;
                }
                if (sel == null && mi.sel != null)
                {
                    return false;
                }
                if (sel != null && mi.sel != null)
                {
                    int j1 = sel.Count;
                    if (j1 != mi.sel.Count)
                    {
                        return false;
                    }
                    for (int iii = 0; iii < j1; iii++)
                    {
                        if (sel[iii] != null)
                        {
                            if (!sel[iii].compare( mi.sel[iii] ))
                            {
                                return false;
                            }
                        }
                    }
                }
                
            }
            catch
            {
            }
            return (true);
        }

        /// <summary>
        /// Resets paramSpecialDate to 0, then parses key 1 of SName; a non-integer value makes
        /// int.Parse throw to the caller.
        /// </summary>
        public void putArgument()
        {
            paramSpecialDate = 0;
            if (SName != null && SName != "")
            {
                string arg = getArgument(SName, 1);
                if (arg != "")
                {
                    paramSpecialDate = int.Parse(arg);
                }
            }
        }

        /// <summary>
        /// Replaces SName entirely: it becomes "" when paramSpecialDate is 0, and otherwise holds
        /// only the encoded key 1.
        /// </summary>
        public void faitArgument()
        {
            SName = "";
            if (paramSpecialDate != 0) SName = addArgument(SName, 1, paramSpecialDate.ToString());
        }
    }

    /// <summary>
    /// Groups a schedule with lists of elements and items under an integer type; both lists start
    /// empty.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class myCopyClass
    {
        public int type;
        public Schedule s;
        public List<SEItem> lsei = new List<SEItem>();
        public List<SElement> lse = new List<SElement>();
    }

    /// <summary>
    /// Session record holding an email, a guid string and a list of integer ids.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class webAccessUserSession
    {
        public string email { get; set; }
        public string guid { get; set; }
        public List<int> everyWhereId { get; set; }
    }

    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class webAccessUserHeadSession
    {
        public List<webAccessUserSession> waus { get; set; }
        /// <summary>
        /// Creates the waus list empty, so records can be added without a null check.
        /// </summary>
        public webAccessUserHeadSession()
        {
            waus = new List<webAccessUserSession>();
        }
    }
}
