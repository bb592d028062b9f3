/*
 * Four holder classes of the same shape, each carrying a single string in a property named value,
 * with no conversion or check on it.
 */
namespace premium.locationsearch
{
    public class AreaName
    {
        public string value { get; set; }
    }

    public class Country
    {
        public string value { get; set; }
    }

    public class Region
    {
        public string value { get; set; }
    }

    public class WeatherUrl
    {
        public string value { get; set; }
    }
}
