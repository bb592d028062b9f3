using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // chaîne IPTV (table IPTVChannels: compteur, number, name, logo)
    [Obfuscation(Exclude = true)]
    public class IPTVChannel
    {
        public int compteur = 0;
        public int number = 0;
        public string name = "";
        public string logo = "";

        public IPTVChannel()
        {
        }
    }
}
