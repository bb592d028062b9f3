/*
 * Match shapes parallel to Response1, rooted at Response3, differing in that goals and half-time
 * and full-time scores are plain ints rather than nullable ones.
 */
namespace TelreDor
{
    public class Response3
    {
        public Fixture fixture { get; set; }
        public League league { get; set; }
        public Teams3 teams { get; set; }
        public Goals3 goals { get; set; }
        public Score3 score { get; set; }
    }

    public class Teams3
    {
        public Home3 home { get; set; }
        public Away3 away { get; set; }
    }

    public class Home3
    {
        public int id { get; set; }
        public string name { get; set; }
        public string logo { get; set; }
        public bool? winner { get; set; }
    }

    public class Away3
    {
        public int id { get; set; }
        public string name { get; set; }
        public string logo { get; set; }
        public bool? winner { get; set; }
    }

    /// <summary>
    /// Non-nullable, so a JSON null score fails to bind here, and a missing key leaves 0, which
    /// cannot be told apart from a real nil score.
    /// </summary>
    public class Goals3
    {
        public int home { get; set; }
        public int away { get; set; }
    }

    public class Score3
    {
        public Halftime3 halftime { get; set; }
        public Fulltime3 fulltime { get; set; }
        public Extratime3 extratime { get; set; }
        public Penalty3 penalty { get; set; }
    }

    public class Halftime3
    {
        public int home { get; set; }
        public int away { get; set; }
    }

    public class Fulltime3
    {
        public int home { get; set; }
        public int away { get; set; }
    }

    /// <summary>
    /// Typed as object like Extratime, so extra-time and penalty values arrive unconverted and must
    /// be type-checked before use.
    /// </summary>
    public class Extratime3
    {
        public object home { get; set; }
        public object away { get; set; }
    }

    public class Penalty3
    {
        public object home { get; set; }
        public object away { get; set; }
    }
}
