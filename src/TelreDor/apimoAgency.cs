/*
 * Property bags for one agency record and its company, brand and city, filled by deserializing
 * JSON; they carry no behaviour.
 */
namespace TelreDor
{
    public class apimoAgency
    {
        public string id { get; set; }
        public string reference { get; set; }
        public bool active { get; set; }
        public string name { get; set; }
        public Company company { get; set; }
        public Brand brand { get; set; }
        public string address { get; set; }
        /// <summary>
        /// Typed as object, so whatever JSON value it holds is kept unconverted and must be
        /// type-checked before use.
        /// </summary>
        public object address_more { get; set; }
        public City city { get; set; }
        public string country { get; set; }
        public string region { get; set; }
        /// <summary>
        /// Coordinates, timetable and timestamps stay as strings and are not parsed on load.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string logo { get; set; }
        public string logo_svg { get; set; }
        public string picture { get; set; }
        public string currency { get; set; }
        public string timetable { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        public string providers { get; set; }
        /// <summary>
        /// These arrays stay null, not empty, when the key is absent from the JSON.
        /// </summary>
        public Partner[] partners { get; set; }
        public User[] users { get; set; }
        public string parameters { get; set; }
        public string subscription { get; set; }
    }

    public class Company
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Brand
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class City
    {
        public string id { get; set; }
        public string name { get; set; }
        public string zipcode { get; set; }
    }


}
