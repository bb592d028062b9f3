using System.Reflection;

namespace QuaviZo.sources
{
    // a personalised user profile (table userProfiles)
    [Obfuscation(Exclude = true)]
    public class TVTUserProfilePersonalise
    {
        public int Compteur = 0;
        public string Profile = "";
        public string ProfileName = "";
    }
}
