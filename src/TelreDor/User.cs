/*
 * Plain data holder of a user's text fields: even id is a string, and none of them is checked or
 * required.
 */
namespace TelreDor
{
    public class User
    {
        public string id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string mobile { get; set; }
        public string picture { get; set; }
    }
}
