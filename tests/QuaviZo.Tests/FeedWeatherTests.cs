/*
 * Reads four weather documents (location search, marine, past weather and time zone) into their
 * premium.* models with Json.NET. It checks that values sent as text convert to the numeric and
 * date types of the model properties.
 */
using Newtonsoft.Json;
using Xunit;

namespace QuaviZo.Tests
{
    public class FeedWeatherTests
    {
        [Fact]
        public void WorldWeatherOnlineDocumentsAreRead()
        {
            var loc = JsonConvert.DeserializeObject<premium.locationsearch.LocationSearch>("{'search_api':{'result':[{'areaName':[{'value':'Brest'}],"
                + "'country':[{'value':'France'}],'region':[{'value':'Bretagne'}],'latitude':'48.400','weatherUrl':[{'value':'http://w/brest'}],'timezone':{'offset':'1.0'}}]}}");
            // The JSON key search_api fills search_API because Json.NET matches property names
            // without regard to case.
            var r = loc.search_API.result[0];
            Assert.Equal("Brest", r.areaName[0].value);
            Assert.Equal("Bretagne", r.region[0].value);
            // Numbers arrive as strings. Here offset 1.0 becomes the float 1; further down,
            // maxtempC 19 becomes an int and swellHeight_m 1.2 becomes a float.
            Assert.Equal(1f, r.timezone.offset);

            var marine = JsonConvert.DeserializeObject<premium.marineweather.MarineWeather>("{'data':{'request':[{'type':'LatLon'}],'weather':[{'date':'2024-06-01',"
                + "'astronomy':[{'sunrise':'05:50 AM'}],'maxtempC':'19','hourly':[{'time':'300','waterTemp_C':'15','swellHeight_m':'1.2','weatherDesc':[{'value':'Sunny'}]}]}]}}");
            var w = marine.data.weather[0];
            Assert.Equal(19, w.maxtempC);
            // sunrise 05:50 AM parses into a DateTime whose Hour is 5; the time zone's localtime
            // 2024-06-01 14:05 later gives Hour 14.
            Assert.Equal(5, w.astronomy[0].sunrise.Hour);
            Assert.Equal(1.2f, w.hourly[0].swellHeight_m);
            Assert.Equal("Sunny", w.hourly[0].weatherDesc[0].value);

            var past = JsonConvert.DeserializeObject<premium.pastweather.PastWeather>("{'data':{'current_condition':[{'temp_C':'12',"
                + "'weatherDesc':[{'value':'Light rain'}]}],'weather':[{'date':'2024-01-15','mintempC':'4'}]}}");
            Assert.Equal("Light rain", past.data.current_condition[0].weatherDesc[0].value);
            Assert.Equal(4, past.data.weather[0].mintempC);

            var tz = JsonConvert.DeserializeObject<premium.timezone.Timezone>("{'data':{'request':{'type':'City','query':'Brest, France'},"
                + "'time_zone':{'localtime':'2024-06-01 14:05','utcOffset':'2.0'}}}");
            Assert.Equal("City", tz.data.request.type);
            Assert.Equal(14, tz.data.time_zone.localtime.Hour);
            Assert.Equal(2f, tz.data.time_zone.utcOffset);
        }
    }
}
