/*
 * Plain data holders with no logic. A Weather day holds its date, whole-number temperature bounds
 * and lists of astronomy and Hourly entries. Each Hourly entry keeps its time as unparsed text and
 * the swell height as a float.
 */
using System;
using System.Collections.Generic;

namespace premium.marineweather
{
    public class Weather
    {
        public DateTime date { get; set; }
        public List<Astronomy> astronomy { get; set; }
        public int maxtempC { get; set; }
        public int mintempC { get; set; }
        public List<Hourly> hourly { get; set; }
    }

    public class Hourly
    {
        public string time { get; set; }
        public int tempC { get; set; }
        public int waterTemp_C { get; set; }
        public float swellHeight_m { get; set; }
        public List<WeatherDesc> weatherDesc { get; set; }
        public List<WeatherIconUrl> weatherIconUrl { get; set; }
    }
}
