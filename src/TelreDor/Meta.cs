/*
 * Plain data holder pairing title and description text with a Fields object.
 */
namespace TelreDor
{
    public class Meta
    {
        public string title { get; set; }
        public string description { get; set; }
        public Fields fields { get; set; }
    }
}
