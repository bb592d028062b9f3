/*
 * Record for one media library element, inheriting getArgument from basicParametersClass. Its
 * public fields are stored and serialized. The XmlIgnore fields hold working state; putArgument
 * rebuilds _forbidOpen and _slRightL from paramSEI, so it must run after paramSEI is loaded or
 * changed. Name is a read-only view of name that is kept out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // élément de la médiathèque (table MediaItems), les colonnes dans l'ordre lu par getMediaItemSQL
    [Obfuscation(Exclude = true)]
    public class MediaItems : basicParametersClass
    {
        public int compteur = 0;
        public int type = 0;            // 0 designs 1 medias 2 groups 3 commands 4 templates 5 databases
        public int level = 0;           // 0 = racine
        public string name = "";
        public int dirType = 0;
        public string title = "";
        public string description = "";
        public string subtype = "";
        public int sizex = 0;
        public int sizey = 0;
        public DateTime lastModified;
        public int company_ID = 0;
        public int duration = 0;
        public string paramSEI = "";
        public string condSEI = "";
        public string descriptionRTF = "";
        public int _typeIDRens = 0;
        public string realName = "";
        public DateTime created;
        public int encoded = 0;
        public int masterLevel = 0;
        public string Param6 = "";
        public string canvaId = "";
        public string createdBy = "";
        public string lastModifiedBy = "";
        public string nameForSearch = "";
        public bool archived = false;
        public DateTime archivedDate;
        public int archiveType = 0;
        public int archivedBy = 0;
        public string archivedByEmail = "";

        // pour l'import d'une partie de base
        [XmlIgnore]
        public int tempId = 0;
        [XmlIgnore]
        public bool change = false;
        [XmlIgnore]
        public string root = "";
        [XmlIgnore]
        public bool attached = false;

        // tirés de paramSEI par putArgument
        [XmlIgnore]
        public bool _forbidOpen = false;
        [XmlIgnore]
        public List<SElementRights> _slRightL = new List<SElementRights>();

        [XmlIgnore]
        public string Name
        {
            get { return name; }
        }

        public MediaItems()
        {
        }

        public void putArgument()
        {
            // Both outputs are reset first, so calling putArgument again replaces earlier results
            // rather than adding to them. A null or empty paramSEI leaves them reset.
            _forbidOpen = false;
            _slRightL = new List<SElementRights>();
            if (paramSEI != null && paramSEI != "")
            {
                // 1: accès réservé
                string s = getArgument(paramSEI, 1);
                // Only the exact text "1" sets the flag; "01" or " 1" do not.
                if (s == "1")
                {
                    _forbidOpen = true;
                }
                // 2: droits par utilisateur "userID:right,userID:right"
                s = getArgument(paramSEI, 2);
                if (s != "")
                {
                    int coma = 0;
                    string part = "";
                    string part1 = "";
                    // Takes one comma-separated entry per pass. For example, "12:3,7:1" gives two
                    // rights: user 12 with right 3 and user 7 with right 1. An entry without ':'
                    // is skipped, and so is an empty entry such as the one produced by ",,".
                    while (s != "")
                    {
                        coma = s.IndexOf(',');
                        if (coma != -1)
                        {
                            part = s.Substring(0, coma);
                            s = s.Substring(coma + 1);
                        }
                        else
                        {
                            part = s;
                            s = "";
                        }
                        coma = part.IndexOf(':');
                        if (coma != -1)
                        {
                            // The entry is split at its first ':' only. "5:2:1" puts "2:1" in
                            // part1, which then fails to parse.
                            part1 = part.Substring(coma + 1);
                            part = part.Substring(0, coma);
                            // int.Parse throws on text that is not a number or that overflows, and
                            // nothing here catches the exception. putArgument then stops, and the
                            // rights added so far stay in _slRightL.
                            int no = int.Parse(part);
                            int u = int.Parse(part1);
                            SElementRights e = new SElementRights();
                            e._userID = no;
                            e._right = u;
                            _slRightL.Add(e);
                        }
                    }
                }
            }
        }
    }
}
