/*
 * Each test gets its own temporary root folder, runs Program.Start on a "data" subfolder, and
 * works on the TVToolsLocalDatabase returned in tvtEVW. The tests cover users, user groups,
 * company login, options, personalised profiles and languages. Results are checked through the
 * object's own readers, or through raw SQL sent by the Sql and Rows helpers over the same
 * connection string. Most tests end by asserting that the error field stayed empty.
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
    public class UsersOptionsTests : IDisposable
    {
        /// <summary>
        /// Keeping data under a separate root lets Dispose delete everything Start wrote, since
        /// xUnit builds a new instance, and so a new folder, for each test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly masterTVTClass TVT;
        private readonly TVToolsLocalDatabase db;

        public UsersOptionsTests()
        {
            Directory.CreateDirectory(root);
            string dir = Path.Combine(root, "data");
            Directory.CreateDirectory(dir);
            TVT = Program.Start(dir);
            db = TVT.tvtEVW;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Opens a fresh connection per statement; used to seed rows that the object offers no
        /// writer for.
        /// </summary>
        private void Sql(string command)
        {
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(command, c)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads columns 0 to 2 as int, string and string, joined as "n:a:b"; a NULL text column
        /// would make GetString throw.
        /// </summary>
        private List<string> Rows(string command)
        {
            List<string> rows = new List<string>();
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(command, c))
                using (SqlCeDataReader r = cmd.ExecuteReader())
                    while (r.Read()) rows.Add(r.GetInt32(0) + ":" + r.GetString(1) + ":" + r.GetString(2));
            }
            return rows;
        }

        [Fact]
        public void UserAddedIsListedUpdatedAndDeleted()
        {
            TVTUser u = new TVTUser { Name = "alice", Password = "pw", email = "a@b", info = "i", rightString = "", startingLevelTemplates1 = "",
                flag = 3, startingLevelMessage = 7, headLevel = 12, startingLevelMD = 8 };
            db.TVTUserAdd(u, 0);
            // TVTUserAdd is expected to fill u.Compteur, since the listed row's counter must equal
            // it.
            TVTUser l = db.getTVTUserList(0, false).Single();
            Assert.Equal(new object[] { u.Compteur, "alice", "pw", 3, 7, 12, 8 },
                new object[] { l.Compteur, l.Name, l.Password, l.flag, l.startingLevelMessage, l.headLevel, l.startingLevelMD });
            // A user added under 0 is not listed under 5, so the first argument scopes users in
            // both calls.
            Assert.Empty(db.getTVTUserList(5, false));

            l.Name = "bob"; l.param2 = "p2";
            db.TVTUserUpdate(l);
            l = db.getTVTUserList(0, false).Single();
            // The update stores the new Name and param2 while startingLevelMessage stays 7.
            Assert.Equal("bob/p2/7", l.Name + "/" + l.param2 + "/" + l.startingLevelMessage);

            // Deleting a counter that matches no row leaves the one user in place.
            db.TVTUserDelete(u.Compteur + 1);
            Assert.Single(db.getTVTUserList(0, false));
            db.TVTUserDelete(u.Compteur);
            Assert.Empty(db.getTVTUserList(0, false));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void UserUpdateIsSkippedWhenRightsCannotBeSaved()
        {
            TVTUser u = new TVTUser { Name = "alice", Password = "", email = "", info = "", rightString = "", startingLevelTemplates1 = "" };
            db.TVTUserAdd(u, 0);
            u.Name = "bob";
            // With cannotSaveRights set, TVTUserUpdate is expected to write nothing, so the name
            // stays "alice".
            u.cannotSaveRights = true;
            db.TVTUserUpdate(u);
            Assert.Equal("alice", db.getTVTUserList(0, false).Single().Name);
        }

        [Fact]
        public void UserGroupsAreListedByNameWithTheirRights()
        {
            // Group "b" sets right1 and right2; group "a" sets log, right1 to right3 and leaves
            // description unset; unset right columns read as false.
            Sql("INSERT INTO usersgroups([Name],[description],[log],[right1],[right2]) VALUES ('b','d',1,1,0);");
            Sql("INSERT INTO usersgroups([Name],[log],[right1],[right2],[right3]) VALUES ('a',0,0,1,1);");
            List<TVTUserGroup> g = db.getTVTUserGroupList();
            // Groups are listed by name, so "a" comes before "b" whatever the insert order.
            Assert.Equal(new[] { "a", "b" }, g.Select(x => x.Name));
            // Rights[n] holds column right n and index 0 is skipped: for "a", right1=0, right2=1,
            // right3=1 and unset right4 give false, true, true, false.
            Assert.Equal(new[] { false, true, true, false }, g[0].Rights.Skip(1).Take(4));
            Assert.Equal(new[] { true, false, false }, g[1].Rights.Skip(1).Take(3));
            Assert.Equal("d/1", g[1].description + "/" + g[1].log);
        }

        [Fact]
        public void LoginTakesTheCompanyNameAndPasswordAndRefusesAWrongOne()
        {
            db.CompaniesAddNewCompany("ACME", "secret");
            Sql("UPDATE Companies SET [key]='CODE', [key1]=2 WHERE Name='ACME';");
            int bddid = 0, prot = 0;
            string code = "";
            // A correct company name and password return "1", copy key into code and key1 into
            // prot, and set a positive bddid.
            Assert.Equal("1", db.ConnectCE("secret", "ACME", ref bddid, "alice", ref code, ref prot));
            Assert.Equal("CODE/2", code + "/" + prot);
            Assert.True(bddid > 0);

            // A wrong password returns "0" and resets bddid and prot to 0.
            Assert.Equal("0", db.ConnectCE("wrong", "ACME", ref bddid, "alice", ref code, ref prot));
            Assert.Equal("0/0", bddid + "/" + prot);
            Assert.Equal("0", db.ConnectCE("secret", "OTHER", ref bddid, "alice", ref code, ref prot));
            // An empty password with a null user name is refused as well.
            Assert.Equal("0", db.ConnectCE("", "ACME", ref bddid, null, ref code, ref prot));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void OptionsSavedAreLoadedAgainAndLoadDatasUnpacksTheMemos()
        {
            TVTOptionsEVW t = new TVTOptionsEVW { tvtoolsLocalDir = "dir" };
            t.bufVX[28] = 5; t.bufSX[5] = "s6"; t.bufSX[29] = "s30";
            // bufMemo2 carries arguments 1, 31 and 61; bufMemo1 carries argument 2.
            t.bufMemo2 = basicParametersClass.addArgument(basicParametersClass.addArgument(basicParametersClass.addArgument("", 1, "11"), 31, "a"), 61, "22");
            t.bufMemo1 = basicParametersClass.addArgument("", 2, "b");
            db.sauveOptions(t, 0);
            TVTOptionsEVW r = db.chargeOptions(0, false);
            // sauveOptions followed by chargeOptions returns the directory, the chosen bufVX and
            // bufSX slots, and both memos unchanged.
            Assert.Equal(new object[] { "dir", 5, "s6", "s30", t.bufMemo1, t.bufMemo2 },
                new object[] { r.tvtoolsLocalDir, r.bufVX[28], r.bufSX[5], r.bufSX[29], r.bufMemo1, r.bufMemo2 });

            // loadDatas is expected to unpack argument 1 into bufVX1[0]=11, argument 31 into
            // bufSX1[0]="a", argument 61 into bufVX2[0]=22, and bufMemo1's argument 2 into
            // bufSX2[1]="b". It also sets TVToolsDir from tvtoolsLocalDir.
            TVT.loadDatas(0, 0, null);
            TVTOptionsEVW o = TVT.tvt.tvto;
            Assert.Equal(new object[] { 11, "a", 22, "b", "dir" }, new object[] { o.bufVX1[0], o.bufSX1[0], o.bufVX2[0], o.bufSX2[1], TVT.TVToolsDir });
        }

        [Fact]
        public void OptionsRulesOfLoadAndSave()
        {
            // An id with no saved options loads as null, not as blank options.
            Assert.Null(db.chargeOptions(3, false));
            TVTOptionsEVW t = new TVTOptionsEVW();
            t.bufSX[0] = "admin"; t.bufSX[1] = "pwd"; t.bufSX[10] = "tv";
            db.sauveOptions(t, 3);
            TVTOptionsEVW r = db.chargeOptions(3, false);
            // bufSX[0] and bufSX[1] come back blank after saving. An empty bufSX[11] is filled
            // from bufSX[10], so "tv" gives "tv/videos".
            Assert.Equal(new[] { "", "", "tv", "tv/videos" }, new[] { r.bufSX[0], r.bufSX[1], r.bufSX[10], r.bufSX[11] });
            t.bufSX[11] = "v";
            // Once bufSX[11] has a value it is kept as given rather than rebuilt from bufSX[10].
            db.sauveOptions(t, 3);
            Assert.Equal("v", db.chargeOptions(3, false).bufSX[11]);
        }

        [Fact]
        public void CreateOptionsCopiesTheMasterCompanyOrStartsBlank()
        {
            TVTOptionsEVW t = new TVTOptionsEVW { tvtoolsLocalDir = "m", bufMemo2 = "1,4" };
            t.bufVX[3] = 64;
            db.sauveOptions(t, 7);
            // Creating options for 8 with master 7 copies 7's directory, bufVX[3] and bufMemo2.
            TVTOptionsEVW c = db.CreateOptionsCE(8, 7);
            Assert.Equal(new object[] { "m", 64, "1,4" }, new object[] { c.tvtoolsLocalDir, c.bufVX[3], c.bufMemo2 });
            // With master 0 the new options come back blank: empty directory, zero values and an
            // empty memo.
            c = db.CreateOptionsCE(9, 0);
            Assert.Equal(new object[] { "", 0, "" }, new object[] { c.tvtoolsLocalDir, c.bufVX[3], c.bufMemo2 });
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void PersonalisedProfilesAreAddedAndDeleted()
        {
            // The add returns the new row's counter; null arguments are expected to be stored as
            // empty text, which Rows then reads as "b::".
            int a = db.TVTUserProfilePersonaliseAddProfile("R1,R2", "Editors");
            int b = db.TVTUserProfilePersonaliseAddProfile(null, null);
            Assert.Equal(new[] { a + ":R1,R2:Editors", b + "::" }, Rows("SELECT * FROM userProfiles ORDER BY compteur;"));
            db.TVTUserProfilePersonaliseDelete(a);
            // Deleting a counter with no row leaves b in place.
            db.TVTUserProfilePersonaliseDelete(b + 1);
            Assert.Equal(new[] { b + "::" }, Rows("SELECT * FROM userProfiles;"));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void LanguagesAreSeededThenAddedUpdatedAndDeleted()
        {
            // Start is expected to seed exactly one language.
            TVTLangue fr = TVT.tvt.list_langues.ldi.Single();
            Assert.Equal("Français/FR/France.png", fr.name + "/" + fr.extension + "/" + fr.filename);
            Assert.Equal(fr.compteur, db.getTVTLangue().Single().compteur);

            HeadTVTLangue h = new HeadTVTLangue();
            h.ldi.Add(new TVTLangue { name = "English", extension = "EN", filename = "uk.png", Default = 1 });
            fr.order = 2; fr.extension = "FRA";
            h.ldi.Add(fr);
            // English is inserted and gets its counter in h.ldi[0], and fr is updated in place.
            // With fr.order at 2 the list puts English first, and only English keeps Default 1.
            Assert.True(db.TVTLangueUpdateAll(h));
            Assert.Equal(new[] { h.ldi[0].compteur + "English/EN/1", fr.compteur + "Français/FRA/0" },
                db.getTVTLangue().Select(x => x.compteur + x.name + "/" + x.extension + "/" + x.Default));

            h = new HeadTVTLangue();
            h.ldi.Add(fr);
            h.ldiD.Add(fr);
            // A language in both ldi and ldiD makes TVTLangueUpdateAll return false, yet fr is
            // still deleted, leaving only English.
            Assert.False(db.TVTLangueUpdateAll(h));
            Assert.Equal("English", db.getTVTLangue().Single().name);
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }
    }
}
