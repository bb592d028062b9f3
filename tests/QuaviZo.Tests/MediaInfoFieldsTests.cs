/*
 * Tests media items and the info card of each item. Each test starts the program on its own
 * temporary directory and writes through the local database object `tvtEVW`, then reads back to
 * check the result. `StartWithFields` saves field and list definitions and then starts again, so
 * that `ChampsDic` and `RensListeDic` are loaded from storage. `Card` loads an item's stored
 * values and completes them against those definitions. `Save` turns a new/old card pair into
 * changes, writes them and passes the result back to the program object. `Exec` runs raw SQL on
 * the same connection string to add rows the tests need.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class MediaInfoFieldsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random directory
        /// and nothing is shared between tests.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public MediaInfoFieldsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete removes everything the test wrote under the directory, together
            // with the directory itself.
            Directory.Delete(dir, true);
        }

        // rows that no CE code of the program writes
        private static void Exec(masterTVTClass TVT, string sql)
        {
            // Each call opens and disposes its own connection. The command runs a single
            // statement, and its affected-row count is ignored.
            using (SqlCeConnection c = new SqlCeConnection(TVT.tvtEVW.myConnectionString))
            {
                c.Open();
                new SqlCeCommand(sql, c).ExecuteNonQuery();
            }
        }

        private static MediaItems NewClip(masterTVTClass TVT)
        {
            // `First` throws if the start-up data has no root entry (level 0) of type 1. The clip
            // is created under that entry.
            MediaItems medias = TVT.tvt.list_mil.First(m => m.level == 0 && m.type == 1);
            return TVT.tvtEVW.createMediaItems(medias.compteur, 1, 0, 0, "Clip", "my_clip.mp4", 12, 1, "bob");
        }

        // a field of each kind and one list, saved by the definition windows, then a new start that loads them
        private masterTVTClass StartWithFields(out valiseAModifIDListe list, out valiseAModifIDRens[] fields)
        {
            // The first start gives a working program object. The definitions are saved through
            // the same two calls that the definition windows use.
            masterTVTClass TVT = Program.Start(dir);
            valiseAModifIDListeDef ld = new valiseAModifIDListeDef();
            // `Action` 1 marks new entries. The saves fill `CompteurLRD`, `CompteurLR` and
            // `CompteurNomsChamps` on these objects, and the tests read those counters afterwards.
            // The list must be saved before the fields, because the Colour field's type is 40 plus
            // `list.CompteurLRD`, and that counter only exists after this save.
            list = new valiseAModifIDListe { Action = 1, designation = "Colours", type = 2, classement = 1 };
            list.vAL_vAL1.Add(new valiseAModifIDListe1 { Action = 1, Nom = "Red", ordre = 2 });
            list.vAL_vAL1.Add(new valiseAModifIDListe1 { Action = 1, Nom = "Blue", ordre = 1 });
            ld.vAL.Add(list);
            TVT.tvtEVW.sauveIDListesWindowCE(ld);
            valiseAModifIDRensDef fd = new valiseAModifIDRensDef();
            // The tests use types 0 and 4 as text (`_rensString`), 1 as a number and 5 as a date.
            // The `ordreChamp` values 1 to 5 give the card order that the tests index as `_lid[0]`
            // to `_lid[4]`.
            fields = new[] {
                new valiseAModifIDRens { Action = 1, nomsChamp = "Author", typeChamp = 0, ordreChamp = 1, paramSEI = "1,2;" },
                new valiseAModifIDRens { Action = 1, nomsChamp = "Notes", typeChamp = 4, ordreChamp = 2 },
                new valiseAModifIDRens { Action = 1, nomsChamp = "Pages", typeChamp = 1, ordreChamp = 3 },
                new valiseAModifIDRens { Action = 1, nomsChamp = "Published", typeChamp = 5, ordreChamp = 4 },
                new valiseAModifIDRens { Action = 1, nomsChamp = "Colour", typeChamp = 40 + list.CompteurLRD, ordreChamp = 5 } };
            fd.vAL.AddRange(fields);
            TVT.tvtEVW.sauveIDRensFieldWindowCE(fd);
            // The second start reloads the saved definitions into a fresh program object, which
            // replaces the first one.
            TVT = Program.Start(dir);
            return TVT;
        }

        private static IDRens Card(masterTVTClass TVT, MediaItems mi, TVTUser user = null)
        {
            // `chargeID` returns only stored values (after `clearInfosID` it returns an empty
            // list). `completeID` then adds an entry for each field the user may see, so a fresh
            // clip gets all five entries. A null user is not filtered by rights.
            IDRens idr = TVT.tvtEVW.chargeID(mi.compteur, "");
            TVT.completeID(user, idr, mi);
            return idr;
        }

        private static IDRens Save(masterTVTClass TVT, IDRens newID, IDRens oldID)
        {
            // `sauveID` compares the new card with the old one and returns null when nothing
            // changed. `effectueModifsID` writes the changes, and `effectueModifsIDRetour` applies
            // its result to the new card. After that, the new card's item counters match those
            // read back from storage.
            TVT.effectueModifsIDRetour(newID, TVT.tvtEVW.effectueModifsID(TVT.sauveID(null, newID, oldID)));
            return newID;
        }

        [Fact]
        public void MediaItemsAreCreatedListedAndMoved()
        {
            masterTVTClass TVT = Program.Start(dir);
            // The folder is created under `list_mil[1]`. Moving the clip sets its `masterLevel` to
            // the folder, while its `level` keeps the parent it was created under, which the
            // assertion expects to be `list_mil[1]`.
            MediaItems folder = TVT.tvtEVW.createMediaItems(TVT.tvt.list_mil[1].compteur, 1, 1, 0, "Folder", "", 0, 0, "bob");
            MediaItems clip = NewClip(TVT);
            TVT.tvtEVW.updateMILElt(clip.compteur, folder.compteur);

            MediaItems read = TVT.tvtEVW.getMediaItemsList(0, null).Single(m => m.compteur == clip.compteur);
            Assert.True(string.IsNullOrEmpty(TVT.tvtEVW.error), TVT.tvtEVW.error);
            // The search name is the file name with the underscore and the dot replaced by spaces:
            // "my_clip.mp4" becomes "my clip mp4".
            Assert.Equal(new object[] { "my_clip.mp4", "Clip", "my clip mp4", TVT.tvt.list_mil[1].compteur, 12, 1, "bob", folder.compteur },
                new object[] { read.name, read.title, read.nameForSearch, read.level, read.duration, read.encoded, read.createdBy, read.masterLevel });
        }

        [Fact]
        public void ReservedMediaItemsAreGivenOnlyToTheirUsersAndUseIsFound()
        {
            masterTVTClass TVT = Program.Start(dir);
            MediaItems clip = NewClip(TVT);
            // With this `paramSEI` in place, the test expects user 9 to be given the clip and user
            // 7 not. A null user is given every item of the list.
            Exec(TVT, "UPDATE MediaItems SET paramSEI='1,1\u00a42,5:0,9:1' WHERE compteur=" + clip.compteur);
            List<MediaItems> l = TVT.tvtEVW.getMediaItemsList(0, null);
            Assert.True(TVT.getMediaItems(l, new TVTUser { Compteur = 9 }).ContainsKey(clip.compteur));
            Assert.False(TVT.getMediaItems(l, new TVTUser { Compteur = 7 }).ContainsKey(clip.compteur));
            Assert.Equal(l.Count, TVT.getMediaItems(l, null).Count);

            Assert.False(TVT.tvtEVW.testeSiMediaItemUtilise(clip.compteur));
            // The SEID of -1 needs no real schedule element. The row alone makes
            // `testeSiMediaItemUtilise` report the clip as used, and counter 0 is reported as
            // unused.
            Exec(TVT, "INSERT INTO ScheduleElementItems([SEID],[MediaItemID]) VALUES (-1," + clip.compteur + ")");
            Assert.True(TVT.tvtEVW.testeSiMediaItemUtilise(clip.compteur));
            Assert.False(TVT.tvtEVW.testeSiMediaItemUtilise(0));
        }

        [Fact]
        public void InfoCardIsFilledSavedReloadedAndCleared()
        {
            valiseAModifIDListe list;
            valiseAModifIDRens[] fields;
            masterTVTClass TVT = StartWithFields(out list, out fields);
            // The list field gets its `listeDef` from the list with the same counter when the
            // second start loads the definitions.
            Assert.Equal("Colours", TVT.ChampsDic[fields[4].CompteurNomsChamps].listeDef._designation);
            MediaItems clip = NewClip(TVT);
            // `nouvelID` builds an empty card with one entry per field, in `ordreChamp` order.
            Assert.Equal(fields.Select(f => f.CompteurNomsChamps), TVT.nouvelID(clip.compteur)._lid.Select(i => i._numeroChamp));

            IDRens card = Card(TVT, clip);
            card._lid[0]._rensString = "Hugo";
            card._lid[1]._rensString = "long notes";
            card._lid[2]._rensNum = 320;
            card._lid[3]._rensDate = new DateTime(1862, 4, 3);
            // The list field stores the counter of the chosen list entry as a number. Here that is
            // Blue, the second entry added.
            card._lid[4]._rensNum = list.vAL_vAL1[1].CompteurLR;
            // The old card is loaded before anything is stored, so all five values count as new.
            Save(TVT, card, Card(TVT, clip));

            IDRens read = Card(TVT, clip);
            Assert.Equal(new object[] { "Hugo", "long notes", 320, new DateTime(1862, 4, 3), list.vAL_vAL1[1].CompteurLR },
                new object[] { read._lid[0]._rensString, read._lid[1]._rensString, read._lid[2]._rensNum, read._lid[3]._rensDate, read._lid[4]._rensNum });
            Assert.Equal(card._lid.Select(i => i._numIDRensItem), read._lid.Select(i => i._numIDRensItem));
            TVT.tvtEVW.clearInfosID(clip.compteur);
            Assert.Empty(TVT.tvtEVW.chargeID(clip.compteur, "")._lid);
        }

        [Fact]
        public void InfoCardChangesModifyOrDeleteValuesAndNoChangeSavesNothing()
        {
            valiseAModifIDListe list;
            valiseAModifIDRens[] fields;
            masterTVTClass TVT = StartWithFields(out list, out fields);
            MediaItems clip = NewClip(TVT);
            IDRens card = Card(TVT, clip);
            card._lid[0]._rensString = "Hugo";
            card._lid[1]._rensString = "notes";
            card._lid[2]._rensNum = 320;
            card._lid[3]._rensDate = new DateTime(1862, 4, 3);
            IDRens saved = Save(TVT, card, Card(TVT, clip));
            // A card saved against itself, or an empty card saved against the saved one, gives no
            // changes. `effectueModifsID` accepts the resulting null and returns null.
            Assert.Null(TVT.sauveID(null, saved, saved));
            Assert.Null(TVT.sauveID(null, new IDRens(), saved));
            Assert.Null(TVT.tvtEVW.effectueModifsID(null));

            IDRens edit = Card(TVT, clip);
            // Author is emptied and the other three typed fields get new values. The `_mode`
            // values read back differ between entries, as the next assertion sets out.
            edit._lid[0]._rensString = "";
            edit._lid[1]._rensString = "other notes";
            edit._lid[2]._rensNum = 5;
            edit._lid[3]._rensDate = new DateTime(1900, 1, 1);
            Save(TVT, edit, Card(TVT, clip));
            IDRens read = Card(TVT, clip);
            Assert.Equal(new[] { 0, 1, 1, 0, 1 }, read._lid.Select(i => i._mode));
            Assert.Equal("other notes", read._lid[1]._rensString);
            Assert.Equal(5, read._lid[2]._rensNum);
        }

        [Fact]
        public void FieldRightsAndCategoryDecideWhatACardShows()
        {
            valiseAModifIDListe list;
            valiseAModifIDRens[] fields;
            masterTVTClass TVT = StartWithFields(out list, out fields);
            Champs pages = TVT.ChampsDic[fields[2].CompteurNomsChamps];
            // Worked case: with `_forbidOpen` set, a null user and a user with flag 1 still see
            // the field. User 5 (right 0) may see and change it, user 6 (right 1) may only see it,
            // and user 7, who has no rights entry, sees nothing.
            pages._forbidOpen = true;
            pages._slRightL.Add(new SElementRights { _userID = 5, _right = 0 });
            pages._slRightL.Add(new SElementRights { _userID = 6, _right = 1 });
            Assert.True(TVT.regardeSiChampVisible(null, pages) && TVT.regardeSiChampVisible(new TVTUser { Compteur = 7, flag = 1 }, pages));
            Assert.True(TVT.regardeSiChampVisible(new TVTUser { Compteur = 5 }, pages) && TVT.regardeSiChampModifiable(new TVTUser { Compteur = 5 }, pages));
            Assert.True(TVT.regardeSiChampVisible(new TVTUser { Compteur = 6 }, pages));
            Assert.False(TVT.regardeSiChampModifiable(new TVTUser { Compteur = 6 }, pages));
            Assert.False(TVT.regardeSiChampVisible(new TVTUser { Compteur = 7 }, pages));

            // These changes are made to the loaded definitions in memory only. Notes now belongs
            // to category 2, which the new clip's `_typeIDRens` does not match. For user 7 the
            // card therefore drops Notes (category) and Pages (rights), leaving Author, Published
            // and Colour.
            TVT.ChampsDic[fields[1].CompteurNomsChamps].typeCategorieID = 2;
            MediaItems clip = NewClip(TVT);
            Assert.Equal(new[] { fields[0], fields[3], fields[4] }.Select(f => f.CompteurNomsChamps),
                Card(TVT, clip, new TVTUser { Compteur = 7 })._lid.Select(i => i._numeroChamp));
            // Once the clip has category 2, a card built with no user holds all five fields.
            clip._typeIDRens = 2;
            Assert.Equal(5, Card(TVT, clip)._lid.Count);
        }

        [Fact]
        public void DefinitionWindowsChangeFieldsAndLists()
        {
            valiseAModifIDListe list;
            valiseAModifIDRens[] fields;
            masterTVTClass TVT = StartWithFields(out list, out fields);
            // The list entries are loaded by `ordre`: Blue (1) comes before Red (2).
            Assert.Equal(new[] { "Blue", "Red" }, TVT.RensListeDic[list.CompteurLRD]._m_RensListe.Select(r => r._Nom));
            MediaItems clip = NewClip(TVT);
            IDRens card = Card(TVT, clip);
            card._lid[1]._rensString = "notes";
            card._lid[2]._rensNum = 320;
            Save(TVT, card, Card(TVT, clip));

            valiseAModifIDRensDef fd = new valiseAModifIDRensDef();
            // `Action` 2 deletes Notes. `Action` 0 changes Pages to the text type, and
            // `oldTypeChamp` carries its previous type. The check below shows that neither field
            // keeps a stored value, and that the Colour value remains.
            fd.vAL.Add(new valiseAModifIDRens { Action = 2, CompteurNomsChamps = fields[1].CompteurNomsChamps, typeChamp = 4 });
            fd.vAL.Add(new valiseAModifIDRens { Action = 0, CompteurNomsChamps = fields[2].CompteurNomsChamps, nomsChamp = "Page count", typeChamp = 0, oldTypeChamp = 1, ordreChamp = 3 });
            TVT.tvtEVW.sauveIDRensFieldWindowCE(fd);
            valiseAModifIDListeDef ld = new valiseAModifIDListeDef();
            // Red is renamed Crimson with `ordre` 0, Blue is deleted, and Amber is added to the
            // list through `numeroListe`.
            ld.vAL1.Add(new valiseAModifIDListe1 { Action = 0, CompteurLR = list.vAL_vAL1[0].CompteurLR, Nom = "Crimson", ordre = 0 });
            ld.vAL1.Add(new valiseAModifIDListe1 { Action = 2, CompteurLR = list.vAL_vAL1[1].CompteurLR });
            ld.vAL1.Add(new valiseAModifIDListe1 { Action = 1, numeroListe = list.CompteurLRD, Nom = "Amber", ordre = 9 });
            TVT.tvtEVW.sauveIDListesWindowCE(ld);

            Assert.Equal(new[] { fields[4].CompteurNomsChamps }, TVT.tvtEVW.chargeID(clip.compteur, "")._lid.Select(i => i._numeroChamp));
            Assert.Equal(new[] { "Author", "Page count", "Published", "Colour" }, TVT.tvtEVW.chercheChamps().Select(c => c._nomChamp));
            Assert.Equal("1,2;", TVT.tvtEVW.chercheChamps()[0].paramSEI);
            // With this data, a third argument of 1 returns the entries by `ordre` (Crimson 0,
            // Amber 9), and 0 returns them by name. An unknown list counter gives null.
            Assert.Equal(new[] { "Crimson", "Amber" }, TVT.tvtEVW.reloadListe(list.CompteurLRD, 2, 1).Select(r => r._Nom));
            Assert.Equal(new[] { "Amber", "Crimson" }, TVT.tvtEVW.reloadListe(list.CompteurLRD, 2, 0).Select(r => r._Nom));
            Assert.Null(TVT.tvtEVW.reloadListe(99, 2, 1));
            // A list field whose number (45 − 40 = 5) has no entry in `RensListeDic` is left with
            // a null `listeDef`.
            TVT.tvt.m_nomsChamps.Add(new Champs { _typeChamp = 45 });
            TVT.MetRensListeDansChamps();
            Assert.Null(TVT.tvt.m_nomsChamps.Last().listeDef);
        }

        [Fact]
        public void CategoriesAreOrderedRenamedAndReordered()
        {
            masterTVTClass TVT = Program.Start(dir);
            // A fresh start holds a single category, with counter -1. The `chercheCategory`
            // results are compared after skipping that leading entry.
            Assert.Equal(new[] { -1 }, TVT.tvt.m_rensCategory.Select(c => c._compteur));
            Exec(TVT, "INSERT INTO RensCategory([catNum],[catName],[catOrder]) VALUES (1,'Books',1)");
            Exec(TVT, "INSERT INTO RensCategory([catNum],[catName],[catOrder]) VALUES (2,'Films',2)");
            List<rensCategory> cats = TVT.tvtEVW.chercheCategory(0);
            Assert.Equal(new[] { "Books", "Films" }, cats.Skip(1).Select(c => c._catName));
            cats[2]._catName = "Movies";
            // The list is passed in the order Films, Books, so saving both renames Films to Movies
            // and puts it first.
            TVT.tvtEVW.saveModifRensCategory(new List<rensCategory> { cats[2], cats[1] });
            Assert.Equal(new[] { "Movies", "Books" }, TVT.tvtEVW.chercheCategory(0).Skip(1).Select(c => c._catName));
            Assert.Single(TVT.tvtEVW.chercheCategory(1).Skip(1));
        }
    }
}
