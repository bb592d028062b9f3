/*
 * Plain data holder whose id is a string, not a number, beside a name.
 */
namespace TelreDor
{
    public class Partner
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
