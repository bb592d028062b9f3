/*
 * Reads one shared football fixture sample into two response models, and a rugby standings sample
 * into its own model, then asserts on nested teams, scores and standings.
 */
using Newtonsoft.Json;
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    public class FeedSportTests
    {
        /// <summary>
        /// This fixture text is used by both fixture models. extratime holds nulls, and both reads
        /// below succeed with them.
        /// </summary>
        const string Match = "{'fixture':{'id':868,'date':'2024-05-19T19:00:00+00:00','periods':{'first':1716145200,'second':1716148800},"
            + "'venue':{'name':'Parc des Princes','city':'Paris'},'status':{'long':'Match Finished','short':'FT','elapsed':90}},"
            + "'league':{'id':61,'name':'Ligue 1','season':2023,'round':'Regular Season - 34'},"
            + "'teams':{'home':{'id':85,'name':'Paris SG','winner':true},'away':{'id':79,'name':'Lille','winner':false}},"
            + "'goals':{'home':2,'away':1},'score':{'halftime':{'home':1,'away':0},'fulltime':{'home':2,'away':1},'extratime':{'home':null,'away':null}}}";

        [Fact]
        public void FootballAndSoccerFixturesAreRead()
        {
            Response1 f = JsonConvert.DeserializeObject<Response1>(Match);
            Assert.Equal(868, f.fixture.id);
            Assert.Equal("Paris", f.fixture.venue.city);
            // The JSON keys short and long are C# keywords, so the status model exposes them as
            // _short and _long.
            Assert.Equal("FT", f.fixture.status._short);
            Assert.Equal("Match Finished", f.fixture.status._long);
            Assert.Equal("Regular Season - 34", f.league.round);
            Assert.Equal("Lille", f.teams.away.name);
            Assert.Equal(1, f.score.halftime.home);
            Assert.Equal(2, f.score.fulltime.home);

            // Reading the same text as Response3 checks that this second model also maps the
            // league, goals and score fields.
            Response3 s = JsonConvert.DeserializeObject<Response3>(Match);
            Assert.Equal(2023, s.league.season);
            Assert.Equal(1, s.goals.away);
            Assert.Equal(1, s.score.fulltime.away);
        }

        [Fact]
        public void RugbyStandingsAreRead()
        {
            RapidTop14 r = JsonConvert.DeserializeObject<RapidTop14>("{'meta':{'title':'Standings','fields':{'comp_id':'Integer'}},"
                + "'results':{'comp_name':'Top 14','standings':[{'table_name':'Top 14','teams':[{'position':1,'name':'Toulouse','points':78}]}]}}");
            Assert.Equal("Standings", r.meta.title);
            Assert.Equal("Integer", r.meta.fields.comp_id);
            Assert.Equal("Toulouse", r.results.standings[0].teams[0].name);
            Assert.Equal(78, r.results.standings[0].teams[0].points);
        }
    }
}
