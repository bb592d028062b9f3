/*
 * Plain data holders. A Weather day carries its date with whole-number maximum and minimum
 * temperatures. A Current_Condition keeps its observation time as unparsed text beside
 * whole-number readings and description and icon lists.
 */
using System;
using System.Collections.Generic;

namespace premium.pastweather
{
    public class Weather
    {
        public DateTime date { get; set; }
        public int maxtempC { get; set; }
        public int mintempC { get; set; }
    }

    public class Current_Condition
    {
        public string observation_time { get; set; }
        public int temp_C { get; set; }
        public int humidity { get; set; }
        public int windspeedKmph { get; set; }
        public List<WeatherDesc> weatherDesc { get; set; }
        public List<WeatherIconUrl> weatherIconUrl { get; set; }
    }
}
