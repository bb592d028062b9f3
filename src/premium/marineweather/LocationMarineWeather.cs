/*
 * Holds the shape of a marine weather reply: MarineWeather wraps Data, which lists the request and
 * weather entries, with small classes for astronomy times and the description and icon texts.
 */
using System;
using System.Collections.Generic;

namespace premium.marineweather
{
    public class MarineWeather
    {
        public Data data;

        public MarineWeather() { }
    }
    /// <summary>
    /// Data, Request and the text holders share names with types in premium.pastweather and
    /// premium.timezone; the separate namespaces keep them distinct.
    /// </summary>
    public class Data
    {
        public List<Request> request;
        public List<Weather> weather;

        public Data() { }
    }

    public class Astronomy
    {
        public DateTime sunrise { get; set; }
        public DateTime sunset { get; set; }
        public DateTime moonrise { get; set; }
        public DateTime moonset { get; set; }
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
