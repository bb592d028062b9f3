using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // niveau de l'arborescence des diffuseurs (table ScheduleLevels)
    [Obfuscation(Exclude = true)]
    public class ScheduleLevels
    {
        public int compteur = 0;
        public int level = 0;           // 0 = niveau maître
        public string name = "";
        public string description = "";
        public int company_ID = 0;
        public string paramSL = "";
        public string paramSL1 = "";
        public int masterLevel = 0;
        public int FlagsWA = 0;

        [XmlIgnore]
        public int type = 0;
        // paramètres d'un PC diffuseur distant (fichier .dst "commande,valeur")
        [XmlIgnore]
        public List<string> playerPCParamsCom;
        [XmlIgnore]
        public List<string> playerPCParamsVal;

        // pour l'import d'une partie de base
        [XmlIgnore]
        public int tempId = 0;
        [XmlIgnore]
        public int tempLevelId = 0;

        public ScheduleLevels()
        {
        }
    }
}
