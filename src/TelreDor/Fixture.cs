/*
 * Plain data holder. date, timestamp and timezone are separate auto-properties, so nothing keeps
 * them in step with each other.
 */
namespace TelreDor
{
    public class Fixture
    {
        public int id { get; set; }
        public string referee { get; set; }
        public string timezone { get; set; }
        public System.DateTime date { get; set; }
        public int timestamp { get; set; }
        public Periods periods { get; set; }
        public Venue venue { get; set; }
        public Status1 status { get; set; }
    }
}
