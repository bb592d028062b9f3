/*
 * Holds one channel's identifier and a list of names; the list starts empty, so several names can
 * be added in order without a null check.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // chaîne d'un fichier XMLTV (<channel id="..."><display-name>...</display-name></channel>)
    [Obfuscation(Exclude = true)]
    public class XMLTVChannel
    {
        public string sid = "";
        public List<string> channels = new List<string>();

        public XMLTVChannel()
        {
        }
    }
}
