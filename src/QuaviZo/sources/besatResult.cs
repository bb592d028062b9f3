/*
 * Holds three integer results keyed by idME, all zero until set.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class besatResult
    {
        public int idME = 0;
        public int nbreP = 0;
        public int nbreR = 0;
    }
}
