/*
 * Holds a timezone lookup reply: Timezone wraps Data, which has one request and one time zone
 * entry giving local time and its offset from UTC.
 */
using System;

namespace premium.timezone
{
    public class Timezone
    {
        public Data data;
        public Timezone() { }
    }



    public class Data
    {
        public Request request;
        public Time_Zone time_zone;

        public Data() { }
    }
    public class Request
    {
        public string type { get; set; }
        public string query { get; set; }
    }

    public class Time_Zone
    {
        public DateTime localtime { get; set; }
        public float utcOffset { get; set; }
    }
}
