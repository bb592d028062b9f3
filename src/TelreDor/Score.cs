/*
 * Plain data holder with four reference properties for score parts, each null until set.
 */
namespace TelreDor
{
    public class Score
    {
        public Halftime halftime { get; set; }
        public Fulltime fulltime { get; set; }
        public Extratime extratime { get; set; }
        public Penalty penalty { get; set; }
    }
}
