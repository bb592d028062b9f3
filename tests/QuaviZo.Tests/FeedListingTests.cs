/*
 * checks that the classes for several property listing feeds read small sample documents into the
 * expected typed fields. XML samples go through XmlSerializer via FeedRead.Xml and the apimo JSON
 * through Newtonsoft. Each test builds one document inline and asserts on values from each section
 * it contains.
 */
using System.IO;
using System.Xml.Serialization;
using beldeDor;
using Newtonsoft.Json;
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    internal static class FeedRead
    {
        public static T Xml<T>(string xml, string root = null)
        {
            // root, when given, names the document's root element in place of the type's default;
            // the tests whose root is ad, videos or annonce pass it.
            XmlSerializer xs = root == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), new XmlRootAttribute(root));
            // a malformed document makes Deserialize throw an InvalidOperationException, which
            // fails the test.
            return (T)xs.Deserialize(new StringReader(xml));
        }
    }

    public class FeedListingTests
    {
        [Fact]
        public void ListepaListingIsRead()
        {
            LISTEPA l = FeedRead.Xml<LISTEPA>("<LISTEPA><BIEN><INFO_GENERALES><AFF_ID>42</AFF_ID></INFO_GENERALES><AGENCE><AGENCE_CP>01000</AGENCE_CP></AGENCE>"
                + "<APPARTEMENT><NUM_ETAGE>3</NUM_ETAGE><SURFACE_HABITABLE>64,5</SURFACE_HABITABLE></APPARTEMENT>"
                + "<MAISON><NBRE_PIECES>5</NBRE_PIECES></MAISON><PARKING><CPVILLE>69003 Lyon</CPVILLE></PARKING>"
                + "<IMAGES><IMG>a.jpg</IMG><IMG>b.jpg</IMG></IMAGES><PIECES><PIECE><TYPE_PIECE>Cuisine</TYPE_PIECE></PIECE></PIECES></BIEN></LISTEPA>");
            LISTEPABIEN b = l.BIEN[0];
            // AFF_ID is read as an unsigned number, hence 42u.
            Assert.Equal(42u, b.INFO_GENERALES.AFF_ID);
            Assert.Equal("01000", b.AGENCE.AGENCE_CP);
            // APPARTEMENT is a choice list: ItemsElementName records which element each Items
            // entry came from, in document order, and the two arrays match by index.
            Assert.Equal(new[] { ItemsChoiceType1.NUM_ETAGE, ItemsChoiceType1.SURFACE_HABITABLE }, b.APPARTEMENT.ItemsElementName);
            // NUM_ETAGE is read as a byte, while SURFACE_HABITABLE stays the string "64,5" with
            // its comma.
            Assert.Equal(new object[] { (byte)3, "64,5" }, b.APPARTEMENT.Items);
            Assert.Equal(ItemsChoiceType2.NBRE_PIECES, b.MAISON.ItemsElementName[0]);
            Assert.Equal((byte)5, b.MAISON.Items[0]);
            Assert.Equal("69003 Lyon", b.PARKING.CPVILLE);
            // the IMG elements become a flat string array.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, b.IMAGES);
            Assert.Equal("Cuisine", b.PIECES[0].TYPE_PIECE);
        }

        [Fact]
        public void HektorAdAndVideosAreRead()
        {
            hektorAD ad = FeedRead.Xml<hektorAD>("<ad><reference>H-17</reference><prix currency=\"EUR\">250000</prix>"
                + "<ville id=\"69123\">Lyon</ville><surface_habitable unite=\"m2\">82</surface_habitable>"
                + "<pieces><piece><type>chambre</type><label lang=\"fr\">Chambre parentale</label></piece></pieces>"
                + "<chauffages><chauffage><type_chauffage>sol</type_chauffage></chauffage></chauffages><images><image>1.jpg</image></images></ad>", "ad");
            // every field of ad sits in one choice list in document order; plain text such as
            // reference comes back as a string, fields with attributes as their own types holding
            // text in Value.
            Assert.Equal(new[] { ItemsChoiceType.reference, ItemsChoiceType.prix, ItemsChoiceType.ville, ItemsChoiceType.surface_habitable,
                ItemsChoiceType.pieces, ItemsChoiceType.chauffages, ItemsChoiceType.images }, ad.ItemsElementName);
            Assert.Equal("H-17", ad.Items[0]);
            // prix text is read as unsigned, surface_habitable text stays a string.
            Assert.Equal(250000u, ((hektorADPrix)ad.Items[1]).Value);
            Assert.Equal("69123", ((hektorADVille)ad.Items[2]).id);
            Assert.Equal("82", ((hektorADSurface_habitable)ad.Items[3]).Value);
            Assert.Equal("Chambre parentale", ((hektorADPieces)ad.Items[4]).piece[0].label.Value);
            Assert.Equal("sol", ((hektorADChauffages)ad.Items[5]).chauffage[0].type_chauffage);
            Assert.Equal("1.jpg", ((hektorADImages)ad.Items[6]).image[0]);

            hektorADVideos v = FeedRead.Xml<hektorADVideos>("<videos><video rel=\"youtube\" id=\"7\">https://youtu.be/x</video></videos>", "videos");
            // the id attribute is read as unsigned 7, and the link text lands in Value.
            Assert.Equal(7u, v.video.id);
            Assert.Equal("https://youtu.be/x", v.video.Value);
        }

        [Fact]
        public void ApimoAgencyAndPropertiesAreRead()
        {
            // Newtonsoft accepts the single-quoted JSON, and nested objects and arrays map to
            // their own classes.
            apimoAgency a = JsonConvert.DeserializeObject<apimoAgency>("{'id':'12','name':'Agence du Port','city':{'name':'Sète','zipcode':'34200'},"
                + "'partners':[{'id':'3','name':'SeLoger'}],'users':[{'id':'8','firstname':'Anne','lastname':'Roux','email':'a@x.fr'}]}");
            Assert.Equal("34200", a.city.zipcode);
            Assert.Equal("SeLoger", a.partners[0].name);
            Assert.Equal("Roux", a.users[0].lastname);

            apimoRootobject r = JsonConvert.DeserializeObject<apimoRootobject>("{'total_items':1,'properties':[{'reference':'P1','rooms':4,"
                + "'area':{'unit':1,'value':91.5},'price':{'value':320000},'pictures':[{'url':'p.jpg'}],'comments':[{'title':'T','comment':'Vue mer'}]}]}");
            Property p = r.properties[0];
            Assert.Equal(4, p.rooms);
            // area value is a float, so 91.5f.
            Assert.Equal(91.5f, p.area.value);
            Assert.Equal(320000, p.price.value);
            Assert.Equal("Vue mer", p.comments[0].comment);
        }

        [Fact]
        public void SocialHousingAdIsRead()
        {
            // rent and phone stay strings, so "512.40" keeps its trailing zero and the phone its
            // leading zero.
            organismeAnnonce a = FeedRead.Xml<organismeAnnonce>("<annonce><id_annonce>A9</id_annonce><loyer_mensuel>512.40</loyer_mensuel>"
                + "<telephone_a_afficher>0472000000</telephone_a_afficher><photos><photo>f1.jpg</photo></photos>"
                + "<compo_foyer><compo_foyer_min>1</compo_foyer_min><compo_foyer_max>3</compo_foyer_max></compo_foyer></annonce>", "annonce");
            Assert.Equal("A9", a.id_annonce);
            Assert.Equal("512.40", a.loyer_mensuel);
            Assert.Equal("0472000000", a.telephone_a_afficher);
            Assert.Equal("f1.jpg", a.photos[0]);
            Assert.Equal("3", a.compo_foyer.compo_foyer_max);
        }
    }
}
