/*
 * Plain property classes that a JSON deserializer fills from football fixture and league
 * statistics payloads; none holds logic, so each field's meaning and null handling come only from
 * its declared type. Response1 is the root of one match, linking its fixture, league, teams, goals
 * and score, while Games with Win, Draw and Lose holds per-team tallies. Status1 uses
 * Newtonsoft.Json attributes, so that is the library these shapes are written for.
 */
namespace TelreDor
{
    public class Comment1
    {
        public string language { get; set; }
        public string comment { get; set; }
    }

    /// <summary>
    /// All three values are strings, so a numeric league, season or last value stays as text and
    /// must be parsed by the caller.
    /// </summary>
    public class Parameters
    {
        public string league { get; set; }
        public string season { get; set; }

        public string last { get; set; }
    }

    public class Paging
    {
        public int current { get; set; }
        public int total { get; set; }
    }

    public class Response
    {
        public League league { get; set; }
    }


    public class Goals
    {
        public string _for { get; set; }
        public string against { get; set; }
    }

    public class Response1
    {
        public Fixture fixture { get; set; }
        public League league { get; set; }
        public Teams teams { get; set; }
        public Goals1 goals { get; set; }
        public Score score { get; set; }
    }

    public class Periods
    {
        public int first { get; set; }
        public int second { get; set; }
    }

    public class Venue
    {
        public string name { get; set; }
        public string city { get; set; }
    }

    public class Status1
    {
        /// <summary>
        /// The JSON keys long and short are C# keywords, so these attributes map them onto the
        /// underscore-prefixed properties.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("long")]
        public string _long { get; set; }
        [Newtonsoft.Json.JsonProperty("short")]
        public string _short { get; set; }
        public int elapsed { get; set; }
    }

    public class Teams
    {
        public Home1 home { get; set; }
        public Away1 away { get; set; }
    }

    public class Home1
    {
        public int id { get; set; }
        public string name { get; set; }
        public string logo { get; set; }
        /// <summary>
        /// Nullable so that a JSON null leaves winner null instead of reading as false; Away1 keeps
        /// the same rule.
        /// </summary>
        public bool? winner { get; set; }
    }

    public class Away1
    {
        public int id { get; set; }
        public string name { get; set; }
        public string logo { get; set; }
        public bool? winner { get; set; }
    }

    /// <summary>
    /// Nullable goal counts let Newtonsoft.Json accept a null score, which it rejects when binding
    /// to a plain int; Halftime and Fulltime follow the same pattern.
    /// </summary>
    public class Goals1
    {
        public int? home { get; set; }
        public int? away { get; set; }
    }

    public class Halftime
    {
        public int? home { get; set; }
        public int? away { get; set; }
    }

    public class Fulltime
    {
        public int? home { get; set; }
        public int? away { get; set; }
    }

    /// <summary>
    /// Typed as object so any JSON value, null or a number alike, is kept without conversion;
    /// callers must check the runtime type before using it.
    /// </summary>
    public class Extratime
    {
        public object home { get; set; }
        public object away { get; set; }
    }

    public class Penalty
    {
        public object home { get; set; }
        public object away { get; set; }
    }


    public class Group
    {
        public string name { get; set; }
    }


    /// <summary>
    /// Percentages are strings and are not derived from the totals, so they are not checked against
    /// played.
    /// </summary>
    public class Games
    {
        public int played { get; set; }
        public Win win { get; set; }
        public Draw draw { get; set; }
        public Lose lose { get; set; }
    }

    public class Win
    {
        public int total { get; set; }
        public string percentage { get; set; }
    }

    public class Draw
    {
        public int total { get; set; }
        public string percentage { get; set; }
    }

    public class Lose
    {
        public int total { get; set; }
        public string percentage { get; set; }
    }


}
