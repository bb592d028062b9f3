/*
 * Holds the settings of one booking element as public fields: ids, two mode and day-count pairs,
 * connection strings, a logo, keys, flags and five Param strings. The Batiments list is created
 * with the instance, so callers can add buildings to it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TVTBookingElt
    {
        public int idBElt;
        public int company_ID;
        public string filename = "";
        public int mode;
        public int mode1;
        public string Description = "";
        public int nbreJours;
        public int nbreJours1;
        public string url = "";
        public string user = "";
        public string password = "";
        public int logoID;
        public string logo = "";
        public int calendarNum;
        public string TVTKeyID = "";
        public string TVTKeyRoomListG = "";
        public int Flags1;
        public int Flags2;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public List<Batiment> Batiments = new List<Batiment>();
    }
}
