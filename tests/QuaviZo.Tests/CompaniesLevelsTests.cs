/*
 * exercises the company, schedule level and schedule group calls of the local CE database, each
 * test against a fresh program instance. The constructor makes a random temporary folder and hands
 * it to Program.Start, and Dispose deletes that folder with everything in it. Rows the API has no
 * call for are written with raw SQL through Exec. Results are checked through the database's own
 * list and get calls or by counting rows with Count. Most tests also assert that db.error is still
 * empty after the calls.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    // jobs 6–8: companies, schedule levels tree and schedule groups on the CE database
    public class CompaniesLevelsTests : IDisposable
    {
        /// <summary>
        /// unique folder for this test instance; GetRandomFileName keeps repeated runs from sharing
        /// a database.
        /// </summary>
        readonly string dir;
        readonly masterTVTClass TVT;
        readonly TVToolsLocalDatabase db;

        public CompaniesLevelsTests()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // db comes from the started program's tvtEVW, so API calls and the raw SQL below share
            // one connection string.
            TVT = Program.Start(dir);
            db = TVT.tvtEVW;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        void Exec(string sql)
        {
            // every statement opens and disposes its own connection, so nothing stays open between
            // steps or when Dispose deletes the folder.
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        int Count(string table, string where)
        {
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                // table and where are pasted into the SQL as given; callers pass "1=1" to count a
                // whole table, and Convert.ToInt32 turns the object from ExecuteScalar into an
                // int.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT COUNT(*) FROM " + table + " WHERE " + where + ";", c))
                    return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        int CompanyId(string name)
        {
            // Single throws when no company or more than one has that name, so names within a test
            // must be unique.
            return db.getCompaniesLevelsList(0).Single(c => c.name == name).compteur;
        }

        // a schedule level with one schedule, one element and one item; a group with one item; a media, a user, options
        void GiveData(int company)
        {
            // the new level goes under the first entry the level list returns for the company,
            // which is its master level; the returned id is the level the schedule below points
            // at.
            int level = db.ScheduleLevelsAddSubLevel(company, db.getScheduleLevelsList(company, null)[0].compteur, "SL", "", 0);
            Exec("INSERT INTO Schedules([SName],[SLevel]) VALUES ('s','" + level + "');");
            // MAX(CompteurS) picks the schedule just inserted, and MAX(CompteurSE) on the next
            // line the element, so schedule, element and item stay linked without reading ids
            // back.
            Exec("INSERT INTO ScheduleElements([SEName],[ScheduleID]) VALUES ('e',(SELECT MAX(CompteurS) FROM Schedules));");
            Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID]) VALUES ((SELECT MAX(CompteurSE) FROM ScheduleElements),'1');");
            ScheduleGroups g = db.ScheduleGroupsAddSubLevel(company, db.getScheduleGroupsList(company)[0].compteur, 0, "G");
            // a group's items live in ScheduleElementItems under the negated group id, e.g. group
            // 5 gives SEID -5; this is the second item row per call.
            Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID]) VALUES ('" + (-g.compteur) + "','1');");
            Exec("INSERT INTO MediaItems([name],[company_ID]) VALUES ('m','" + company + "');");
            // one row in each of the four tables, tied by numId to the media item just inserted.
            foreach (string t in new[] { "RensDate", "RensNum", "RensString", "RensMemo" })
                Exec("INSERT INTO " + t + "([numId],[numeroChamp]) VALUES ((SELECT MAX(compteur) FROM MediaItems),'1');");
            Exec("INSERT INTO users([Name],[company_ID]) VALUES ('u','" + company + "');");
            Exec("INSERT INTO mainOptions([company_ID]) VALUES ('" + company + "');");
        }

        [Fact]
        public void CompaniesAreAddedRenamedAndListedWithTheirSubCompanies()
        {
            db.CompaniesAddNewCompany("Beta", "pb");
            // Beta is added before Alpha, yet the list below starts with Alpha: companies come
            // sorted by name, not by insertion.
            db.CompaniesAddNewCompany("Alpha", "pa");
            db.CompaniesLevelsAddSubLevel(CompanyId("Alpha"), "Alpha.1");
            // CompaniesLevelsRename changes only the name, so Gamma keeps Beta's password pb,
            // while CompaniesRename on the next line also writes the password.
            db.CompaniesLevelsRename(CompanyId("Beta"), "Gamma");
            db.CompaniesRename(new CompaniesLevels { compteur = CompanyId("Alpha"), name = "Alpha", password = "new" });

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            // Alpha.1 was added as a sub-company with no password and lists with an empty one.
            Assert.Equal(new[] { "Alpha/new", "Alpha.1/", "Gamma/pb" },
                db.getCompaniesLevelsList(0).Select(c => c.name + "/" + c.password));
            // a sub-company's level field holds its parent's id.
            Assert.Equal(CompanyId("Alpha"), db.getCompaniesLevelsList(0).Single(c => c.name == "Alpha.1").level);
        }

        [Fact]
        public void DeletingACompanyRemovesItsRowsAndSubCompaniesAndLeavesTheOtherCompany()
        {
            db.CompaniesAddNewCompany("A", "");
            db.CompaniesAddNewCompany("B", "");
            int a = CompanyId("A"), b = CompanyId("B");
            db.CompaniesLevelsAddSubLevel(a, "A.1");
            GiveData(a);
            GiveData(b);

            // true means the delete went ahead; A.1 goes with A, as the list check shows.
            Assert.True(db.CompaniesLevelsDelete(a));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { "B" }, db.getCompaniesLevelsList(0).Select(c => c.name));
            foreach (string t in new[] { "ScheduleLevels", "ScheduleGroups", "MediaItems", "users", "mainOptions" })
            {
                Assert.Equal(0, Count(t, "company_ID=" + a));
                Assert.NotEqual(0, Count(t, "company_ID=" + b));
            }
            // each company got one set of data, so B's set is all that remains: one schedule, one
            // element, two item rows (the schedule's item and the group item) and one row in each
            // Rens table.
            Assert.Equal(1, Count("Schedules", "1=1"));
            Assert.Equal(1, Count("ScheduleElements", "1=1"));
            Assert.Equal(2, Count("ScheduleElementItems", "1=1"));
            foreach (string t in new[] { "RensDate", "RensNum", "RensString", "RensMemo" })
                Assert.Equal(1, Count(t, "1=1"));
        }

        [Fact]
        public void ACompanyIsNotDeletedWhileFewerThanTwoExistAndClearSparesWhatItsModeSays()
        {
            db.CompaniesAddNewCompany("A", "");
            int a = CompanyId("A");
            // with a single company the delete returns false and the company stays listed.
            Assert.False(db.CompaniesLevelsDelete(a));
            Assert.Single(db.getCompaniesLevelsList(0));

            GiveData(a);
            // mode 2 removes every schedule level of the company, master level included, and its
            // groups, but keeps its media items.
            db.CompaniesLevelsClear(a, 2);
            Assert.Equal(0, Count("ScheduleLevels", "company_ID=" + a));
            Assert.Equal(0, Count("ScheduleGroups", "company_ID=" + a));
            Assert.Equal(1, Count("MediaItems", "company_ID=" + a));

            // mode 1 removes the media items while users and mainOptions rows survive; neither
            // mode removes the company itself.
            db.CompaniesLevelsClear(a, 1);
            Assert.Equal(0, Count("MediaItems", "company_ID=" + a));
            Assert.Equal(1, Count("users", "company_ID=" + a));
            Assert.Equal(1, Count("mainOptions", "company_ID=" + a));
            Assert.Single(db.getCompaniesLevelsList(0));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void ScheduleLevelsAreAddedRenamedUpdatedAndMoved()
        {
            // the first list call for company 0 creates its master level, so Single finds exactly
            // that row.
            int root = db.getScheduleLevelsList(0, null).Single().compteur;
            int a = db.ScheduleLevelsAddSubLevel(0, root, "A", "pA", 0);
            int b = db.ScheduleLevelsAddSubLevel(0, root, "B", null, 0);
            db.ScheduleLevelsRename(b, "B2");
            ScheduleLevels sa = db.getScheduleLevelsList(0, null).Single(s => s.compteur == a);
            sa.description = "d";
            sa.paramSL1 = "p1";
            sa.FlagsWA = 3;
            // only description, paramSL1 and FlagsWA change on the fetched row; paramSL keeps the
            // "pA" given at creation.
            db.ScheduleLevelsUpdate(sa, 0);
            // B's masterLevel becomes A while its level stays the root, so tree parent and
            // masterLevel are separate fields.
            db.updateSLLElt(b, a);

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            var l = db.getScheduleLevelsList(0, null);
            // the master level is named "Master Level" with level 0, and rows come as master, A,
            // B2.
            Assert.Equal(new[] { "Master Level/0", "A/" + root, "B2/" + root }, l.Select(s => s.name + "/" + s.level));
            Assert.Equal("d pA p1 3", l[1].description + " " + l[1].paramSL + " " + l[1].paramSL1 + " " + l[1].FlagsWA);
            Assert.Equal(a, l[2].masterLevel);
        }

        [Fact]
        public void AScheduleLevelIsDeletedWithItsSubLevelsAndTheirSchedules()
        {
            int root = db.getScheduleLevelsList(0, null).Single().compteur;
            int a = db.ScheduleLevelsAddSubLevel(0, root, "A", "", 0);
            int a1 = db.ScheduleLevelsAddSubLevel(0, a, "A.1", "", 0);
            int b = db.ScheduleLevelsAddSubLevel(0, root, "B", "", 0);
            foreach (int level in new[] { a1, b })
            {
                Exec("INSERT INTO Schedules([SName],[SLevel]) VALUES ('s','" + level + "');");
                Exec("INSERT INTO ScheduleElements([SEName],[ScheduleID]) VALUES ('e',(SELECT MAX(CompteurS) FROM Schedules));");
                Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID]) VALUES ((SELECT MAX(CompteurSE) FROM ScheduleElements),'1');");
            }

            // A.1 under A goes too, with its schedule, element and item; B keeps its own chain, so
            // each count is 1.
            db.ScheduleLevelsDelete(a);

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { "Master Level", "B" }, db.getScheduleLevelsList(0, null).Select(s => s.name));
            Assert.Equal(1, Count("Schedules", "SLevel=" + b));
            Assert.Equal(1, Count("ScheduleElements", "1=1"));
            Assert.Equal(1, Count("ScheduleElementItems", "1=1"));
        }

        [Fact]
        public void ScheduleLevelsListMakesOneMasterLevelAndKeepsOnlyTheUsersHeadLevel()
        {
            // asking twice for company 5 still gives one row, so the master level is made only
            // when missing.
            Assert.Single(db.getScheduleLevelsList(5, null));
            Assert.Single(db.getScheduleLevelsList(5, null));

            int root = db.getScheduleLevelsList(0, null).Single().compteur;
            db.ScheduleLevelsAddSubLevel(0, root, "A", "", 7);
            db.ScheduleLevelsAddSubLevel(0, root, "B", "", 8);
            TVTUser user = new TVTUser();
            user.headLevel = 8;
            // with headLevel 8, only the master level and B, added with 8 as its last argument,
            // are listed; A, added with 7, is dropped.
            Assert.Equal(new[] { "Master Level", "B" }, db.getScheduleLevelsList(0, user).Select(s => s.name));
        }

        [Fact]
        public void ScheduleGroupsAreCreatedRenamedAndUpdated()
        {
            int root = db.getScheduleGroupsList(0).Single().compteur;
            // the third argument ends up as dirType: 1 for this folder, 0 for plain groups.
            ScheduleGroups folder = db.ScheduleGroupsAddSubLevel(0, root, 1, "Folder");
            // both creeScheduleGroup and ScheduleGroupsCreateGroup add a group under the given
            // parent; the first returns the row, the second only its id.
            ScheduleGroups g = db.creeScheduleGroup("G", folder.compteur, 0, 0);
            int h = db.ScheduleGroupsCreateGroup(new ScheduleGroups { name = "H", level = root });
            db.ScheduleGroupsRename(g.compteur, "G2");
            ScheduleGroups u = db.getScheduleGroups(g.compteur);
            u.title = "t";
            u.description = "d";
            u.paramSEI = "p";
            u.condSEI = "c";
            u.duration = 42;
            db.updateModifsScheduleGroups(u, 0);

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            // the root group is "Groups" with level 0 and dirType 1, and the list is sorted by
            // name.
            Assert.Equal(new[] { "Folder/" + root + "/1", "G2/" + folder.compteur + "/0", "Groups/0/1", "H/" + root + "/0" },
                db.getScheduleGroupsList(0).Select(s => s.name + "/" + s.level + "/" + s.dirType));
            ScheduleGroups r = db.getScheduleGroups(g.compteur);
            Assert.Equal("t d p c 42", r.title + " " + r.description + " " + r.paramSEI + " " + r.condSEI + " " + r.duration);
            // an id with no row gives null; h + 100 lies past every id made here.
            Assert.Null(db.getScheduleGroups(h + 100));
        }

        [Fact]
        public void AFolderGroupIsDeletedWithItsGroupsAndTheirItems()
        {
            int root = db.getScheduleGroupsList(0).Single().compteur;
            ScheduleGroups folder = db.ScheduleGroupsAddSubLevel(0, root, 1, "Folder");
            ScheduleGroups g = db.ScheduleGroupsAddSubLevel(0, folder.compteur, 0, "G");
            ScheduleGroups h = db.ScheduleGroupsAddSubLevel(0, root, 0, "H");
            // order1 values run against insertion order to show the read sorts by them.
            Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID],[order1]) VALUES ('" + (-g.compteur) + "','7','2');");
            Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID],[order1]) VALUES ('" + (-g.compteur) + "','8','1');");
            Exec("INSERT INTO ScheduleElementItems([SEID],[MediaItemID],[order1]) VALUES ('" + (-h.compteur) + "','9','1');");
            // items come sorted by order1, so 8 (order1 1) precedes 7 (order1 2); id 0 has no
            // group and yields null.
            Assert.Equal(new[] { 8, 7 }, db.readAllSEItemOfScheduleGroup(g.compteur).Select(i => i.MediaItemID));
            Assert.Null(db.readAllSEItemOfScheduleGroup(0));
            Assert.True(db.testeSiMediaItemUtilise(7));

            // deleting the folder takes G inside it and G's item rows, so media 7 is no longer in
            // use, while H beside the folder keeps item 9.
            db.ScheduleGroupsDelete(folder.compteur, 1);

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { "Groups", "H" }, db.getScheduleGroupsList(0).Select(s => s.name));
            Assert.Null(db.getScheduleGroups(g.compteur));
            Assert.False(db.testeSiMediaItemUtilise(7));
            Assert.True(db.testeSiMediaItemUtilise(9));
        }
    }
}
