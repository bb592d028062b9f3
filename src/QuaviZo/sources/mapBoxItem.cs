/*
 * Defines two Serializable request records that share a type, four string params, and asked and
 * last dates. mapBoxMTItem adds an authorized flag, refreshEvery, maxCallsPerDay and four integer
 * params. Neither date has an initializer, so both start at DateTime.MinValue.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class mapBoxItem
    {
        public int counter = 0;
        public int type = 0;
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string param4 = "";
        public DateTime asked;
        public DateTime last;
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class mapBoxMTItem
    {
        public int counter = 0;
        public int type = 0;
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string param4 = "";
        public DateTime asked;
        public DateTime last;
        public int authorized = 0;
        public int refreshEvery = 0;
        public int maxCallsPerDay = 0;
        public int iparam1 = 0;
        public int iparam2 = 0;
        public int iparam3 = 0;
        public int iparam4 = 0;
    }
}
