/*
 * Plain data holder for one company. Every field is public and starts at zero or an empty string,
 * and the constructor sets nothing more.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // société (table Companies: companyID, Name, password, master_companyID, passwordforRegister)
    [Obfuscation(Exclude = true)]
    public class CompaniesLevels
    {
        public int compteur = 0;
        public string name = "";
        public string password = "";
        public int level = 0;
        public string passwordforRegister = "";

        public CompaniesLevels()
        {
        }
    }
}
