/*
 * Defines four Serializable response records. The first is a customer with address, tariff,
 * location, group, company and a rights period. Two are media records with the same field layout.
 * The last is a sub-record holding idMediasI, idComputer, a start date and a count. Nullable dates
 * let a missing start or end stay null instead of DateTime.MinValue.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    /// <summary>
    /// Serializable lets runtime formatters that require the attribute accept the type; plain
    /// public fields are what get written.
    /// </summary>
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class TVToolsResponseCustomerEVW
    {
        public int counter = 0;
        /// <summary>
        /// Title is an int here, not text.
        /// </summary>
        public int Title = 0;
        public string FirstName = "";
        public string LastName = "";
        public string Address1 = "";
        public string Address2 = "";
        public string Town = "";
        public string Zip = "";
        public string State = "";
        public int Country = 0;
        public int Language = 0;
        public int Location = 0;
        public int Tariff = 0;
        public int Status = 0;
        public string PIN = "";
        /// <summary>
        /// RightStart and RightEnd are nullable, so either bound can be absent.
        /// </summary>
        public DateTime? RightStart;
        public DateTime? RightEnd;
        public string LocationName = "";
        public string TariffName = "";
        public int customerGroup = 0;
        public string customerGroupName = "";
        public int company = 0;
        public string companyName = "";
        public int kodiLanguage = 0;
    }

    /// <summary>
    /// Same fields, in the same order, as TVToolsResponseMediasInfoEVW below.
    /// </summary>
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class TVToolsResponseMediasIEVW
    {
        public int compteur = 0;
        public int idTVT = 0;
        public string Title = "";
        public string filename = "";
        public DateTime? startD;
        public DateTime? endD;
        public int maxCount = 0;
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string param4 = "";
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class TVToolsResponseSubMediasIEVW
    {
        /// <summary>
        /// startD is nullable here as well, and maxCount starts at zero.
        /// </summary>
        public int compteur = 0;
        public int idMediasI = 0;
        public int idComputer = 0;
        public DateTime? startD;
        public int maxCount = 0;
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class TVToolsResponseMediasInfoEVW
    {
        public int compteur = 0;
        public int idTVT = 0;
        public string Title = "";
        public string filename = "";
        public DateTime? startD;
        public DateTime? endD;
        public int maxCount = 0;
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string param4 = "";
    }
}
