/*
 * Named configuration holding a password string and its list of options; it is serialized as one
 * entry of legalParametersOptions.configs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

namespace QuaviZo.sources
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class legalParametersConfig
    {

        public legalParametersConfig()
        {
        }

        public string name = "";
        public string password = "";
        public List<legalParametersOption> options = new List<legalParametersOption>();

    }
}
