/*
 * Each test reads a JSON sample from the school feed into its source model and copies a few fields
 * into the matching TELREVEX cache class. It then writes that cache to a temporary file and reads
 * it back twice: with load from the path and with loadFromString from the file's text. This checks
 * that the cache keeps accented text and the formatted dates. The temp file is deleted at the end.
 */
using System.IO;
using Newtonsoft.Json;
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    public class FeedOzeTests
    {
        [Fact]
        public void NoticesAreReadAndCached()
        {
            OzeAffichage a = JsonConvert.DeserializeObject<OzeRootAffichage>("{'objs':[{'libelle':'Sortie au musée','contenu':'<p>Jeudi</p>',"
                + "'expiredDate':'2024-03-08T18:00:00','_createdBy':{'nom':'Martin'},'destinataires':[{'uai':'0690001A'}]}]}").objs[0];
            Assert.Equal("Martin", a._createdBy.nom);
            Assert.Equal("0690001A", a.destinataires[0].uai);
            TELREVEXOzeHeadAffichages h = new TELREVEXOzeHeadAffichages();
            // The cache stores dates as preformatted strings: expiredDate 2024-03-08T18:00:00
            // becomes 2024-03-08 18:00 with the yyyy-MM-dd HH:mm pattern.
            h.objs.Add(new TELREVEXOzeAffichage { titre = a.libelle, description = a.contenu, dateFin = a.expiredDate.ToString("yyyy-MM-dd HH:mm") });
            string f = Path.GetTempFileName();
            h.write(f);
            Assert.Equal("Sortie au musée", h.load(f).objs[0].titre);
            Assert.Equal("2024-03-08 18:00", h.loadFromString(File.ReadAllText(f)).objs[0].dateFin);
            File.Delete(f);
        }

        [Fact]
        public void AgendaIsReadAndCached()
        {
            oZeAgenda e = JsonConvert.DeserializeObject<oZeRootAgenda>("{'objs':[{'libelle':'Conseil de classe','description':'4e A',"
                + "'dateDebut':'2024-03-12T17:00:00','lieu':{'libelle':'Salle B12'}}]}").objs[0];
            Assert.Equal("Salle B12", e.lieu.libelle);
            TELREVEXOzeHeadAgendas h = new TELREVEXOzeHeadAgendas();
            h.objs.Add(new TELREVEXOzeAgenda { titre = e.libelle, description = e.description, dateDebut = e.dateDebut.ToString("yyyy-MM-dd HH:mm") });
            string f = Path.GetTempFileName();
            h.write(f);
            Assert.Equal("Conseil de classe", h.load(f).objs[0].titre);
            Assert.Equal("2024-03-12 17:00", h.loadFromString(File.ReadAllText(f)).objs[0].dateDebut);
            File.Delete(f);
        }

        [Fact]
        public void TimetableIsReadAndCached()
        {
            oZeObject o = JsonConvert.DeserializeObject<oZeRootObject>("{'objs':[{'salles':[{'libelle':'B12'}],'classes':[{'libelle':'4A'}],"
                + "'profs':[{'nom':'Durand','prenom':'Paul'}],'matieres':[{'id':'MATHS','libelle':'Mathématiques'}],'manuel':true,"
                + "'dateDebut':'2024-03-04T08:00:00','recurrence':{'modeRecurrence':1}}]}").objs[0];
            // modeRecurrence inside the nested recurrence object reads as the integer 1.
            Assert.Equal(1, o.recurrence.modeRecurrence);
            TELREVEXOzeHeadEvents h = new TELREVEXOzeHeadEvents();
            // Only the first room, class, teacher and subject are copied. manuel goes through
            // bool.ToString, so the cache holds True, and dateDebut keeps only the time, 08:00.
            h.objs.Add(new TELREVEXOzeEvent { salle = o.salles[0].libelle, classe = o.classes[0].libelle, nomProf = o.profs[0].nom,
                matiereL = o.matieres[0].libelle, manuel = o.manuel.ToString(), dateDebut = o.dateDebut.ToString("HH:mm") });
            string f = Path.GetTempFileName();
            h.write(f);
            TELREVEXOzeEvent back = h.load(f).objs[0];
            Assert.Equal("B12", back.salle);
            Assert.Equal("Mathématiques", back.matiereL);
            Assert.Equal("True", back.manuel);
            Assert.Equal("08:00", h.loadFromString(File.ReadAllText(f)).objs[0].dateDebut);
            File.Delete(f);
        }
    }
}
