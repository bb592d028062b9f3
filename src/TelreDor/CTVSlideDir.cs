/*
 * Describes one slide directory by its full path and a root path, deriving the schedule level as
 * the path below the root; getDir then picks between that full path and the root's .Publish
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelreDor
{
    public class fontsList
    {
        public List<string> fontNames = new List<string>();
        public List<string> fontFiles = new List<string>();

    }

    public class CTVSlideDir
    {
        public string racineTVSlide = "";
        public string scheduleLevel = "";
        public string fullname = "";
        public string error = "";

        public fontsList fl = new fontsList();


        public CTVSlideDir(string racine, string fullname1, int playlistMode)
        {
            fullname = fullname1;
            racineTVSlide = racine;
            try
            {
                if (fullname1 == racine)
                    scheduleLevel = "";
                else
                {
                    scheduleLevel = fullname1;
                    // Example: root C:\TV and path C:\TV\A\B give A\B, and the extra skipped
                    // character is the separator. A null path throws here, and the message lands
                    // in error.
                    if (fullname.Contains(racine))
                        scheduleLevel = fullname1.Substring(racine.Length + 1);
                }

            } catch (Exception ex)
            {
                this.error=ex.Message;  
            }
        }

        public  string getDir(int mode)
        {
            if (mode == 0) return fullname;
            
            return racineTVSlide + "\\.Publish";
        }
    }
}
