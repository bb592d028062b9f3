/*
 * Holds a record saved as XML: its public properties and lists are serialized, while the
 * [XmlIgnore] settings fields travel only inside the string Param1, encoded as numbered key,value
 * entries joined by '¤'. metArgument resets those fields to defaults, unpacks Param1 into them
 * through getArgument, then calls metArgument on each IPX800, capteur and Room. faitArgument does
 * the reverse, rebuilding Param1 with addArgument from every field that differs from its default.
 * Since the settings persist only through Param1, faitArgument must run before saving or
 * comparing, and metArgument after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    /// <summary>
    /// Keys 1 to 26 of Param1 map to fixed fields. metArgument and faitArgument must use the same
    /// mapping, and keys must be written in ascending order because getArgument stops at the first
    /// larger key.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class Batiment
    {
        /// <summary>
        /// Key 2, read and written as yyyy-MM-dd. The 1900-01-01 value set by metArgument means
        /// unset, and faitArgument leaves it out.
        /// </summary>
        [XmlIgnore]
        public DateTime startDate;
        /// <summary>
        /// Key 3, with the same format and unset value as startDate.
        /// </summary>
        [XmlIgnore]
        public DateTime endDate;
        /// <summary>
        /// Key 1; 0 means absent and is not written back.
        /// </summary>
        [XmlIgnore]
        public int modeStats;
        /// <summary>
        /// Key 4. metArgument defaults it to 9 and faitArgument omits it while it is 9, so an
        /// explicit 9 is never stored.
        /// </summary>
        [XmlIgnore]
        public int hdeb;
        /// <summary>
        /// Key 5; defaults to 18 and is omitted when it is 18.
        /// </summary>
        [XmlIgnore]
        public int hfin;
        [XmlIgnore]
        public int flags;
        [XmlIgnore]
        public int cleodeFlags;
        [XmlIgnore]
        public int capteur;
        /// <summary>
        /// Key 20. Like the three capteurLum fields below (keys 21 to 23), it stays 0 when missing
        /// or unparsable and is written only when non-zero.
        /// </summary>
        [XmlIgnore]
        public int capteurLum;
        
        [XmlIgnore]
        public int capteurLumStart;
        [XmlIgnore]
        public int capteurLumEnd;
        [XmlIgnore]
        public int capteurLumDays;
        [XmlIgnore]
        public int domoticServerID;
        /// <summary>
        /// Key 9, copied as raw text; empty means absent.
        /// </summary>
        [XmlIgnore]
        public string domoticServerName;
        /// <summary>
        /// Key 10, kept as text without parsing, so any value free of '¤' round-trips unchanged;
        /// occupancyDelay (key 11) works the same way.
        /// </summary>
        [XmlIgnore]
        public string heartBeatDelay;
        [XmlIgnore]
        public string occupancyDelay;
        [XmlIgnore]
        public int cleodeLiberation;
        [XmlIgnore]
        public int cleodeReservation;
        /// <summary>
        /// Not part of Param1 and excluded from XML. Neither metArgument nor faitArgument touches
        /// it or mustClign below, so both live only in memory.
        /// </summary>
        [XmlIgnore]
        public bool mustCleode;
        [XmlIgnore]
        public bool mustClign;
        [XmlIgnore]
        public int cleodeEventDuration;
        /// <summary>
        /// Key 17, which is why it is handled after the subject (key 16) in both metArgument and
        /// faitArgument.
        /// </summary>
        [XmlIgnore]
        public int cleodeEventDuration1;
        /// <summary>
        /// Key 18, stored as yyyy-MM-dd, so the time of day is lost on a round trip; 1900-01-01
        /// means unset.
        /// </summary>
        [XmlIgnore]
        public System.DateTime lastModified; // Date de la dernière modification du batiment en consultation uniquement;
        /// <summary>
        /// Neither in Param1 nor in the XML, and nothing in this class sets it.
        /// </summary>
        [XmlIgnore]
        public System.DateTime capteurLastModified; // Date de la dernière modification du capteur;
        /// <summary>
        /// Key 16, raw text; an empty string means absent.
        /// </summary>
        [XmlIgnore]
        public string cleodeEventSubject = "";

        /// <summary>
        /// Keys 24, 25 and 26 hold these three strings as raw text. The constructor and metArgument
        /// both reset them to empty strings.
        /// </summary>
        [XmlIgnore]
        public string IPX800URL;
        [XmlIgnore]
        public string IPX800User;
        [XmlIgnore]
        public string IPX800Password;

        /// <summary>
        /// Skipped by compare, so two records that differ only by id count as equal.
        /// </summary>
        public int id { get; set; }
        public int bookingElt { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Flags1, Flags2 and Param2 to Param5 are serialized as they are and checked by compare.
        /// Param5 is also cleared by faitArgument5.
        /// </summary>
        public int Flags1 { get; set; }
        public int Flags2 { get; set; }
        /// <summary>
        /// Holds the encoded settings, e.g. "1,2¤4,10" for modeStats 2 and hdeb 10. faitArgument
        /// rebuilds it from the fields, so text written here directly is replaced on the next call.
        /// </summary>
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string Param5 { get; set; }
        public int ubeeState { get; set; }
        public System.DateTime ubeeStateLastModified { get; set; }
        public System.DateTime lastModifiedEvent { get; set; } // Date de la dernière modification des écrans du batiment
        /// <summary>
        /// Compared by index in compare, so reordering rooms makes two records differ.
        /// </summary>
        public List<Room> Rooms { get; set; }
        /// <summary>
        /// A public field, still serialized by XmlSerializer. It is created at declaration and is
        /// not checked by compare.
        /// </summary>
        public List<ressource> ressources = new List<ressource>();
        public bool modifs { get; set; }
        public List<int> deletedRooms {get ; set;}
        public List<int> deletedRessources { get; set; }
        /// <summary>
        /// Unlike the other lists, the constructor does not create this one, so it stays null
        /// unless assigned; metArgument checks for null before iterating.
        /// </summary>
        public List<IPX800> IPX800s { get; set; }
        public List<capteur> capteurs { get; set; }
        public List<int> deletedCapteurs { get; set; }
        public List<int> deletedIPX800s { get; set; }
        public List<TELREVEXFloor> Floors { get; set; }
        public List<int> deletedFloors { get; set; }
        [XmlIgnore]
        public string nomListeSalles = "";
        /// <summary>
        /// Gives the serialized properties other than IPX800s non-null values (empty strings, empty
        /// lists, 1900-01-01 dates). Most settings fields keep their C# defaults until metArgument
        /// runs; domoticServerName, heartBeatDelay and occupancyDelay start as null.
        /// </summary>
        public Batiment()
        {
            id = 0;
            bookingElt = 0;
            name = "";
            description = "";
            Flags1 = 0;
            Flags2 = 0;
            Param1 = "";
            Param2 = "";
            Param3 = "";
            Param4 = "";
            Param5 = "";
            ubeeState = 0;
            ubeeStateLastModified = new System.DateTime(1900, 1, 1);
            lastModifiedEvent =new System.DateTime(1900, 1, 1);
            Rooms = new List<Room>();
            modifs = false;
            deletedRooms = new List<int>();
            deletedRessources = new List<int>();
            capteurs = new List<capteur>();
            deletedCapteurs = new List<int>();
            deletedIPX800s = new List<int>();
            Floors = new List<TELREVEXFloor>();
            deletedFloors = new List<int>();
            nomListeSalles = "";
            IPX800URL = "";
            IPX800User = "";
            IPX800Password = "";
        }

        /// <summary>
        /// Reloads the settings fields from Param1. Everything is reset first, so a key missing
        /// from Param1 yields the default rather than an older value. Each integer key has its own
        /// try, so a bad number just keeps the default. Date keys have none, so a malformed date
        /// jumps to the outer catch, leaving later keys at their defaults and skipping the child
        /// metArgument calls.
        /// </summary>
        public void metArgument()
        {
            try
            {
                startDate = new System.DateTime(1900, 1, 1);
                endDate = new System.DateTime(1900, 1, 1);
                lastModified = new System.DateTime(1900, 1, 1);
                modeStats = 0;
                hdeb = 9;
                hfin = 18;
                flags = 0;
                capteur = 0;
                capteurLum = 0;

                capteurLumStart = 0;
                capteurLumEnd = 0;
                capteurLumDays = 0;
                domoticServerID = 0;
                domoticServerName = "";
                heartBeatDelay = "";
                occupancyDelay = "";
                cleodeLiberation = 0;
                cleodeReservation = 0;
                cleodeFlags = 0;
                cleodeEventDuration = 0;
                cleodeEventDuration1 = 0;
                cleodeEventSubject = "";
                nomListeSalles = "";
                IPX800URL = "";
                IPX800User = "";
                IPX800Password = "";
                CultureInfo provider = new CultureInfo("fr-FR");
                // A null or empty Param1 leaves every field at the defaults just set; the child
                // calls below still run.
                if (Param1 != null && Param1 != "")
                {
                    string tp = getArgument(Param1, 1);
                    if (tp != "")
                    {
                        try
                        {
                            modeStats = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 2);
                    if (tp != "")
                    {
                        // Needs exactly a four-digit year, two-digit month and two-digit day
                        // joined by '-'; anything else throws out to the outer catch.
                        startDate = System.DateTime.ParseExact(tp, "yyyy-MM-dd", provider);
                    }
                    tp = getArgument(Param1, 3);
                    if (tp != "")
                    {
                        endDate = System.DateTime.ParseExact(tp, "yyyy-MM-dd", provider);
                    }
                    tp = getArgument(Param1, 4);
                    if (tp != "")
                    {
                        try
                        {
                            hdeb = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 5);
                    if (tp != "")
                    {
                        try
                        {
                            hfin = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 6);
                    if (tp != "")
                    {
                        try
                        {
                            flags = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 7);
                    if (tp != "")
                    {
                        try
                        {
                            capteur = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }

                    tp = getArgument(Param1, 8);
                    if (tp != "")
                    {
                        try
                        {
                            domoticServerID = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }

                    // Text keys are assigned directly, so a missing one becomes an empty string,
                    // not null.
                    domoticServerName = getArgument(Param1, 9);
                    heartBeatDelay = getArgument(Param1, 10);
                    occupancyDelay = getArgument(Param1, 11);

                    tp = getArgument(Param1, 12);
                    if (tp != "")
                    {
                        try
                        {
                            cleodeLiberation = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 13);
                    if (tp != "")
                    {
                        try
                        {
                            cleodeReservation = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 14);
                    if (tp != "")
                    {
                        try
                        {
                            cleodeFlags = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 15);
                    if (tp != "")
                    {
                        try
                        {
                            cleodeEventDuration = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 16);
                    cleodeEventSubject = tp;

                    tp = getArgument(Param1, 17);
                    if (tp != "")
                    {
                        try
                        {
                            cleodeEventDuration1 = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 18);
                    if (tp != "")
                    {
                        lastModified = System.DateTime.ParseExact(tp, "yyyy-MM-dd", provider);
                    }
                    tp = getArgument(Param1, 19); // Nom de la liste des salles pour l'habilitation de booking des activités
                    nomListeSalles = tp;


                    tp = getArgument(Param1, 20);
                    if (tp != "")
                    {
                        try
                        {
                            capteurLum = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 21);
                    if (tp != "")
                    {
                        try
                        {
                            capteurLumStart = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 22);
                    if (tp != "")
                    {
                        try
                        {
                            capteurLumEnd = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }
                    tp = getArgument(Param1, 23);
                    if (tp != "")
                    {
                        try
                        {
                            capteurLumDays = int.Parse(tp);
                        }
                        catch
                        {
                        }
                    }

                    IPX800URL = getArgument(Param1, 24);
                    IPX800User = getArgument(Param1, 25);
                    IPX800Password = getArgument(Param1, 26);
                }
                // Children are reloaded after this object's own keys, in the order IPX800s,
                // capteurs, Rooms; a null list is skipped.
                if (IPX800s != null && IPX800s.Count > 0)
                {
                    for (int i = 0; i < IPX800s.Count; i++)
                    {
                        IPX800s[i].metArgument();
                    }
                }
                if (capteurs != null && capteurs.Count > 0)
                {
                    for (int i = 0; i < capteurs.Count; i++)
                    {
                        capteurs[i].metArgument();
                    }
                }
                if (Rooms != null && Rooms.Count > 0)
                {
                    for (int i = 0; i < Rooms.Count; i++)
                    {
                        Rooms[i].metArgument();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the value stored under key num in text shaped like "k,value¤k,value", or "" when
        /// the key is absent, source is empty or a key fails to parse. car holds the last '¤'
        /// position (starting at -1) and fs the comma after it; the text between them is the key.
        /// For "1,2¤4,10¤5,19" and num 4: key 1 is passed, car moves to the '¤' at index 3, the
        /// next key is 4, and the value runs from index 6 to the '¤' at 8, giving "10". num 3 stops
        /// at key 4 and returns "".
        /// </summary>
        public string getArgument(string source, int num)
        {
            int car = -1;
            int fs = -1;
            int cur = -1;

            try
            {
                if (source == null || source == "")
                {
                    return "";
                }
                do
                {
                    fs = source.IndexOf(',', car + 1);
                    if (fs == -1)
                    {
                        return "";
                    }
                    String tmp = source.Substring(car + 1, fs - car - 1);
                    // A non-numeric key throws and the catch returns "", so one damaged entry
                    // hides every key after it.
                    cur = int.Parse(tmp);
                    if (cur > num)
                    {
                        return "";
                    }
                    if (cur == num)
                    {
                        // The value ends at the next '¤' or at the end of the text. Commas inside
                        // a value are kept, since only the first comma after the key is used.
                        car = source.IndexOf('¤', fs + 1);
                        if (car == -1)
                        {
                            return source.Substring(fs + 1);
                        }
                        return source.Substring(fs + 1, car - fs - 1);
                    }
                    // Moves to the next entry; with no further '¤' the loop ends and the key
                    // counts as missing.
                    car = source.IndexOf('¤', fs + 1);
                } while (car != -1);
                return "";
            }
            catch
            {
            }

            return "";
        }
        /// <summary>
        /// Rebuilds Param1 from the fields, appending keys 1 to 26 in ascending order and writing a
        /// field only when it differs from the default metArgument would give it. For example,
        /// modeStats 2 and hdeb 10 with everything else at default give "1,2¤4,10". Reading that
        /// back with metArgument restores the omitted fields to those same defaults.
        /// </summary>
        public void faitArgument()
        {
            try
            {
                // Cleared first, so any key not written below, including keys metArgument does not
                // read, is dropped.
                Param1 = "";
                if (modeStats != 0)
                {
                    Param1 = addArgument(Param1, 1, modeStats.ToString());
                }
                CultureInfo provider = new CultureInfo("fr-FR");
                if (startDate != new System.DateTime(1900, 1, 1))
                {
                    string t1 = startDate.ToString("yyyy-MM-dd", provider);
                    Param1 = addArgument(Param1, 2, t1);
                }
                if (endDate != new System.DateTime(1900, 1, 1))
                {
                    string t1 = endDate.ToString("yyyy-MM-dd", provider);
                    Param1 = addArgument(Param1, 3, t1);
                }
                if (hdeb != 9)
                {
                    Param1 = addArgument(Param1, 4, hdeb.ToString());
                }
                if (hfin != 18)
                {
                    Param1 = addArgument(Param1, 5, hfin.ToString());
                }
                if (flags != 0)
                {
                    Param1 = addArgument(Param1, 6, flags.ToString());
                }
                if (capteur != 0)
                {
                    Param1 = addArgument(Param1, 7, capteur.ToString());
                }
                if (domoticServerID != 0)
                {
                    Param1 = addArgument(Param1, 8, domoticServerID.ToString());
                }
                // Text fields are written only when not empty, matching getArgument returning ""
                // for a missing key.
                if (domoticServerName != "")
                {
                    Param1 = addArgument(Param1, 9, domoticServerName.ToString());
                }
                if (heartBeatDelay != "")
                {
                    Param1 = addArgument(Param1, 10, heartBeatDelay.ToString());
                }
                if (occupancyDelay != "")
                {
                    Param1 = addArgument(Param1, 11, occupancyDelay.ToString());
                }
                if (cleodeLiberation != 0)
                {
                    Param1 = addArgument(Param1, 12, cleodeLiberation.ToString());
                }
                if (cleodeReservation != 0)
                {
                    Param1 = addArgument(Param1, 13, cleodeReservation.ToString());
                }
                if (cleodeFlags != 0)
                {
                    Param1 = addArgument(Param1, 14, cleodeFlags.ToString());
                }
                if (cleodeEventDuration != 0)
                {
                    Param1 = addArgument(Param1, 15, cleodeEventDuration.ToString());
                }
                if (cleodeEventSubject != "")
                {
                    Param1 = addArgument(Param1, 16, cleodeEventSubject);
                }
                if (cleodeEventDuration1 != 0)
                {
                    Param1 = addArgument(Param1, 17, cleodeEventDuration1.ToString());
                }
                if (lastModified != new System.DateTime(1900, 1, 1))
                {
                    string t2 = lastModified.ToString("yyyy-MM-dd", provider);
                    Param1 = addArgument(Param1, 18, t2);
                }
                if (nomListeSalles != "")
                {
                    Param1 = addArgument(Param1, 19, nomListeSalles);
                }
                if (capteurLum != 0)
                {
                    Param1 = addArgument(Param1, 20, capteurLum.ToString());
                }
                if (capteurLumStart != 0)
                {
                    Param1 = addArgument(Param1, 21, capteurLumStart.ToString());
                }
                if (capteurLumEnd != 0)
                {
                    Param1 = addArgument(Param1, 22, capteurLumEnd.ToString());
                }
                if (capteurLumDays != 0)
                {
                    Param1 = addArgument(Param1, 23, capteurLumDays.ToString());
                }
                if (IPX800URL != "")
                {
                    Param1 = addArgument(Param1, 24, IPX800URL);
                }
                if (IPX800User != "")
                {
                    Param1 = addArgument(Param1, 25, IPX800User);
                }
                if (IPX800Password != "")
                {
                    Param1 = addArgument(Param1, 26, IPX800Password);
                }
   
            }
            catch
            {
            }
        }
        /// <summary>
        /// Only empties Param5; nothing is encoded into it.
        /// </summary>
        public void faitArgument5()
        {
            try
            {
                Param5 = "";
            }
            catch
            {
            }
        }
        /// <summary>
        /// Appends one num,arg entry and returns the new text, with a '¤' before it unless source
        /// is empty: ("", 4, "10") gives "4,10", then ("4,10", 5, "19") gives "4,10¤5,19". A null
        /// source counts as empty, and a null or empty arg returns source unchanged, so empty
        /// values never become entries. Order and duplicates are not checked, so callers must add
        /// keys in ascending order.
        /// </summary>
        public string addArgument(string source, int num, string arg)
        {
            if (source == null)
            {
                source = "";
            }
            if (arg == null || arg == "")
            {
                return source;
            }
            if (source == "")
            {
                return source + num.ToString() + "," + arg;
            }
            return source + "¤" + num.ToString() + "," + arg;
        }

        /// <summary>
        /// Returns false at the first difference and puts a code in cause. B1 to B10 cover
        /// bookingElt, name, description, Flags1, Flags2 and Param1 to Param5 in that order, R0
        /// means differing room counts, and otherwise the code is whatever Room.compare reports.
        /// The settings fields are compared only through Param1, so changes to them show up only
        /// after faitArgument.
        /// </summary>
        public bool compare(Batiment b, ref string cause)
        {
            if (bookingElt != b.bookingElt)
            {
                cause = "B1";
                return false;
            }
            if (name != b.name)
            {
                cause = "B2";
                return false;
            }
            if (description != b.description)
            {
                cause = "B3";
                return false;
            }
            if (Flags1 != b.Flags1)
            {
                cause = "B4";
                return false;
            }
            if (Flags2 != b.Flags2)
            {
                cause = "B5";
                return false;
            }
            if (Param1 != b.Param1)
            {
                cause = "B6";
                return false;
            }
            if (Param2 != b.Param2)
            {
                cause = "B7";
                return false;
            }
            if (Param3 != b.Param3)
            {
                cause = "B8";
                return false;
            }
            if (Param4 != b.Param4)
            {
                cause = "B9";
                return false;
            }
            if (Param5 != b.Param5)
            {
                cause = "B10";
                return false;
            }
            // Rooms are checked only when both lists exist; if either is null they are treated as
            // equal.
            if (Rooms != null && b.Rooms != null)
            {
                if (Rooms.Count != b.Rooms.Count)
                {
                    cause = "R0";
                    return false;
                }
                for (int i = 0; i < Rooms.Count; i++)
                {
                    if (Rooms[i].compare(b.Rooms[i],ref cause) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
