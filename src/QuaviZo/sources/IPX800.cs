/*
 * Record for one IPX800 unit, inheriting getArgument from basicParametersClass. metArgument takes
 * url, user and password from parts 1 to 3 of Param1. These three fields are XmlIgnore, so they
 * are not stored and must be rebuilt by calling metArgument after Param1 is loaded or changed.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class IPX800 : basicParametersClass
    {
        public int id;
        public int batimentId;
        public string name = "";
        public string description = "";
        public int Flags1;
        public int Flags2;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public int state;
        public DateTime stateLastModified = new DateTime(1900, 1, 1);
        public int output1;
        public int output2;
        public int input1;
        public int input2;
        public DateTime valsLastModified = new DateTime(1900, 1, 1);

        [XmlIgnore]
        public string url = "";
        [XmlIgnore]
        public string user = "";
        [XmlIgnore]
        public string password = "";

        public void metArgument()
        {
            try
            {
                // The three values are reset first. An empty Param1 leaves them empty, and an
                // exception part way leaves them partly filled rather than holding stale values.
                url = "";
                user = "";
                password = "";
                if (Param1 != null && Param1 != "")
                {
                    url = getArgument(Param1, 1);
                    user = getArgument(Param1, 2);
                    password = getArgument(Param1, 3);
                }
            }
            catch
            {
            }
        }
    }
}
