/*
 * Reads an RSS channel through FeedRead with root channel, and two shop JSON envelopes through
 * Json.NET, then checks the nested values each model exposes.
 */
using Newtonsoft.Json;
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    public class FeedRssCkelTests
    {
        [Fact]
        public void RssChannelIsRead()
        {
            rssChannel c = FeedRead.Xml<rssChannel>("<channel><title>Actus</title><ttl>30</ttl><image><url>logo.png</url></image>"
                + "<item><title>Match ce soir</title><descriptionEquipe>U15</descriptionEquipe><guid isPermaLink=\"false\">n-1</guid></item></channel>", "channel");
            Assert.Equal("Actus", c.title);
            Assert.Equal(30, c.ttl);
            Assert.Equal("logo.png", c.image.url);
            Assert.Equal("U15", c.item[0].descriptionEquipe);
            // guid carries an isPermaLink attribute, so its text is read through Value.
            Assert.Equal("n-1", c.item[0].guid.Value);
        }

        [Fact]
        public void CkelFamiliesAndProductsAreRead()
        {
            CKELRootFamily fam = JsonConvert.DeserializeObject<CKELRootFamily>("{'result':'ok','data':[{'id':'7','name':'Fromages'}]}");
            Assert.Equal("Fromages", fam.data[0].name);
            // Products nest twice: the outer data holds info with the total count and an inner
            // data array of products. Families put their array directly under data.
            CKELHeadProduct p = JsonConvert.DeserializeObject<CKELHeadProduct>("{'result':'ok','data':{'info':{'total_products':1},"
                + "'data':[{'id':'31','short_name':'Comté','actif':true,'price':{'incl_tax_price':'21.90'},'family':{'name':'Fromages'}}]}}");
            Assert.Equal(1, p.data.info.total_products);
            Assert.Equal("Comté", p.data.data[0].short_name);
            Assert.Equal("21.90", p.data.data[0].price.incl_tax_price);
        }
    }
}
