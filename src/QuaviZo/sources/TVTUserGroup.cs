using System.Reflection;

namespace QuaviZo.sources
{
    // a user group (table usersgroups): Rights[1..39] are its 39 boolean right columns
    [Obfuscation(Exclude = true)]
    public class TVTUserGroup
    {
        public int Compteur = 0;
        public string Name = "";
        public string description = "";
        public int log = 0;
        public bool[] Rights = new bool[40];
    }
}
