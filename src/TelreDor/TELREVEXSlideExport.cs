/*
 * Holds one slide export's settings as public fields with no logic; strings start as empty strings
 * and the group list as an empty list, while numbers and flags start at zero and false.
 */
using System.Collections.Generic;

namespace TelreDor
{
    public class TELREVEXSlideExport
    {
        public string Dir = "";
        public int StartHour;
        public int EndHour;
        public List<string> listeGroups = new List<string>();
        public int ChangeOnlyAfterEndOfCycle;
        public string XMLScreenOn = "";
        public string XMLScreenOff = "";
        public string XMLScreenState = "";
        public string iptvDir = "";
        public string emergencyDatabase = "";
        public string SamsungScreenCommand = "";
        public bool find;
        public int playlistMode;
        public bool iptv;
        public int scheduleLevelId;
        public int generalSwitchOff;

    }
}
