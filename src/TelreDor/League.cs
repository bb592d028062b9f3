/*
 * Plain data holder. season is an int, while round, logo and flag stay unparsed strings, and no
 * value is checked.
 */
namespace TelreDor
{
    public class League
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string country { get; set; }
        public string logo { get; set; }
        public string flag { get; set; }
        public int season { get; set; }
        public string round { get; set; }
    }
}
