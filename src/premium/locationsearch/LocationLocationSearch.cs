/*
 * Holds the shape of a location search reply: LocationSearch wraps Search_API, whose result list
 * gives each match's area, country, region, coordinates, population, weather links and time
 * offset.
 */
using System;
using System.Collections.Generic;

namespace premium.locationsearch
{

    public class LocationSearch
    {
        public Search_API search_API;

        public LocationSearch() { }
    }
    public class Search_API
    {
        public List<Result> result;
        public Search_API() { }
    }

    public class Result
    {
        public List<AreaName> areaName { get; set; }
        public List<Country> country { get; set; }
        public float latitude { get; set; }
        public float longitude { get; set; }
        public double population { get; set; }
        public List<Region> region { get; set; }
        public List<WeatherUrl> weatherUrl { get; set; }
        /// <summary>
        /// This means the TimeZone class below, not System.TimeZone, because types in the enclosing
        /// namespace are found before those imported by using.
        /// </summary>
        public TimeZone timezone { get; set; }
    }

    public class TimeZone
    {
        public float offset { get; set; }
    }


}
