/*
 * Shapes for a property listing payload: apimoRootobject carries an array of Property records with
 * a total count and a timestamp, and each Property nests its city, area, price, view, pictures,
 * comments and regulations. Numeric codes such as category, subtype and the service lists are
 * stored as raw ints with no lookup here. The remaining classes describe other parts of a listing
 * in the same plain style.
 */
namespace TelreDor
{
    public class apimoRootobject
    {
        public Property[] properties { get; set; }
        public int total_items { get; set; }
        /// <summary>
        /// Stored as a 32-bit int, so the value must lie within int range to bind.
        /// </summary>
        public int timestamp { get; set; }
    }

    public class Property
    {
        public string reference { get; set; }
        public int category { get; set; }
        public int subtype { get; set; }
        public string cadastre_reference { get; set; }
        public apimoCity city { get; set; }
        public apimoArea area { get; set; }
        /// <summary>
        /// Room and bedroom counts are nullable, so an absent or null count stays null instead of
        /// reading as 0.
        /// </summary>
        public int? rooms { get; set; }
        public int? bedrooms { get; set; }
        public apimoPrice price { get; set; }
        public apimoView view { get; set; }
        /// <summary>
        /// Arrays of nullable ints, so single entries may be null as well as the whole array.
        /// </summary>
        public int?[] services { get; set; }
        public int?[] proximities { get; set; }
        public apimoPicture[] pictures { get; set; }
        public apimoComment1[] comments { get; set; }
        public apimoRegulation[] regulations { get; set; }
    }

    public class apimoAgreement
    {
        public int type { get; set; }
        public string reference { get; set; }
        public string start_at { get; set; }
        public string end_at { get; set; }
    }

    public class apimoRegion
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class apimoCity
    {
        public int id { get; set; }
        public string name { get; set; }
        public string zipcode { get; set; }
    }

    public class apimoDistrict
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// unit is a plain int code; the three surface figures are nullable floats, so a missing figure
    /// is null rather than 0.
    /// </summary>
    public class apimoArea
    {
        public int unit { get; set; }
        public float? value { get; set; }
        public float? total { get; set; }
        public float? weighted { get; set; }
    }

    public class apimoPrice
    {
        /// <summary>
        /// Nullable, so a listing without a price keeps null instead of 0.
        /// </summary>
        public int? value { get; set; }
    }

    public class apimoResidence
    {
        public int? fees { get; set; }
        public int? period { get; set; }
    }

    public class apimoView
    {
        public int?[] landscape { get; set; }
    }

    public class apimoConstruction
    {
        public string[] method { get; set; }
        /// <summary>
        /// Years and floor levels are strings, so they pass through exactly as sent and need
        /// parsing before any arithmetic.
        /// </summary>
        public string construction_year { get; set; }
        public string renovation_year { get; set; }
    }

    public class apimoFloor
    {
        public int? type { get; set; }
        public string levels { get; set; }
        public string floors { get; set; }
    }

    public class apimoHeating
    {
        public int? device { get; set; }
        public int? access { get; set; }
        public int? type { get; set; }
    }

    public class apimoWater
    {
        public int? hot_device { get; set; }
        public int? hot_access { get; set; }
        public int? waste { get; set; }
    }

    public class apimoStyle
    {
        public string name { get; set; }
    }

    public class apimoPicture
    {
        public string url { get; set; }
    }

    public class apimoComment
    {
        public string language { get; set; }
        public string comment { get; set; }
    }

    public class apimoComment1
    {
        public string title { get; set; }
        public string comment { get; set; }
    }

    /// <summary>
    /// A per-room area entry: type and number are plain ints, while the surface and floor may be
    /// null.
    /// </summary>
    public class apimoArea1
    {
        public int type { get; set; }
        public int number { get; set; }
        public float? area { get; set; }
        public apimoFloor1 floor { get; set; }
    }

    public class apimoFloor1
    {
        public int? type { get; set; }
        public int? value { get; set; }
    }

    /// <summary>
    /// Pairs an int type code with its value kept as text.
    /// </summary>
    public class apimoRegulation
    {
        public int type { get; set; }
        public string value { get; set; }
    }
}
