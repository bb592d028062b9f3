/*
 * Holds the shape of a past weather reply: PastWeather wraps Data, which lists current conditions,
 * request entries and weather entries, with small holders for description and icon text.
 */
using System.Collections.Generic;

namespace premium.pastweather
{
    public class PastWeather
    {
        public Data data;

        public PastWeather() { }
    }


    public class Data
    {
        public List<Current_Condition> current_condition;
        public List<Request> request;
        public List<Weather> weather;

        public Data() { }
    }
    public class Request
    {
        public string query { get; set; }
        public string type { get; set; }
    }
    public class WeatherDesc
    {
        public string value { get; set; }
    }
    public class WeatherIconUrl
    {
        public string value { get; set; }
    }

}
