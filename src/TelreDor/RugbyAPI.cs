/*
 * Data shapes for two JSON sources: a list of dated text items, and a rugby league table. The
 * table comes in two parallel forms: Fields, Standings_Array and Teams_Array keep every value as a
 * string and hold a single table and a single team, while Results, Standing2 and Team2 use arrays
 * and typed ints. RapidTop14 is the root of the typed form.
 */
using System.Collections.Generic;

namespace TelreDor
{
    /// <summary>
    /// Public fields rather than properties; Newtonsoft.Json and XmlSerializer both bind public
    /// fields, so either can fill items.
    /// </summary>
    public class TELREVEXFete
    {
        public List<itemF> items;
    }
    public class itemF
    {
        public string date;
        public string texte;
    }



    public class RapidTop14
    {
        public Meta meta { get; set; }
        public Results results { get; set; }
    }
    public class Fields
    {
        public string comp_id { get; set; }
        public string comp_name { get; set; }
        public string season { get; set; }
        public Standings_Array standings_array { get; set; }
    }

    public class Standings_Array
    {
        public string table_name { get; set; }
        public Teams_Array teams_array { get; set; }
    }

    /// <summary>
    /// Every column is a string, so sorting or summing on position or points needs parsing first;
    /// Team2 holds the same columns as ints.
    /// </summary>
    public class Teams_Array
    {
        public string position { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string played { get; set; }
        public string won { get; set; }
        public string drawn { get; set; }
        public string lost { get; set; }
        public string tries_for { get; set; }
        public string tries_against { get; set; }
        public string tries_diff { get; set; }
        public string points_for { get; set; }
        public string points_against { get; set; }
        public string points_diff { get; set; }
        public string try_bonus { get; set; }
        public string losing_bonus { get; set; }
        public string bye_bonus { get; set; }
        public string points { get; set; }
    }

    public class Results
    {
        public string comp_id { get; set; }
        public string comp_name { get; set; }
        public string season { get; set; }
        public Standing2[] standings { get; set; }
    }

    public class Standing2
    {
        public string table_name { get; set; }
        public Team2[] teams { get; set; }
    }

    /// <summary>
    /// Difference and bonus columns are stored as received and not recomputed, so tries_diff is not
    /// checked against tries_for minus tries_against.
    /// </summary>
    public class Team2
    {
        public int position { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public int played { get; set; }
        public int won { get; set; }
        public int drawn { get; set; }
        public int lost { get; set; }
        public int tries_for { get; set; }
        public int tries_against { get; set; }
        public int tries_diff { get; set; }
        public int points_for { get; set; }
        public int points_against { get; set; }
        public int points_diff { get; set; }
        public int try_bonus { get; set; }
        public int losing_bonus { get; set; }
        public int bye_bonus { get; set; }
        public int points { get; set; }
    }


}
