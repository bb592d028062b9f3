/*
 * Tests the local database's storage of messages, dashboards and their items, scheduled jobs,
 * licence items, licence server profiles and IPTV channels. Before each test the constructor
 * starts the program in a fresh temporary directory and keeps its `tvtEVW` as `db`. Each add call
 * fills `compteur` on the object passed in, and the tests use that counter as a parent level, an
 * item key or a delete argument. Most tests end by asserting that `db.error` is empty, and show
 * its text if it isn't.
 */
using System;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class MessagesDashboardsTests : IDisposable
    {
        private readonly string dir;
        private readonly masterTVTClass TVT;
        /// <summary>
        /// This is the same object as `TVT.tvtEVW`, kept under a short name.
        /// </summary>
        private readonly TVToolsLocalDatabase db;

        /// <summary>
        /// xUnit runs this constructor for each test, so every test starts from a freshly started
        /// program with its own files.
        /// </summary>
        public MessagesDashboardsTests()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            TVT = Program.Start(dir);
            db = TVT.tvtEVW;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MessagesAreAddedWithTheirItemsUpdatedAndDeletedWithTheirFolder()
        {
            // The folder sits under the first message master level loaded at start, and `dirType`
            // 1 marks it as a folder.
            TVTMessage folder = new TVTMessage { name = "Folder", level = TVT.tvt.list_tvmpl[0].compteur, dirType = 1 };
            db.TVTMessageAdd(folder, 0);
            TVTMessage message = new TVTMessage { name = "Hello", level = folder.compteur, Param1 = "p1" };
            db.TVTMessageAdd(message, 0);
            // Items put in `ldi` are written for the message by `TVTMessageItemAddAll`. The
            // `type`, `mid` and `dt` values come back unchanged.
            message.ldi.Add(new TVTMessageItem { dashboard = message.compteur, name = "old", type = 2, mid = 3, dt = new DateTime(2024, 5, 6, 7, 8, 0) });
            message.ldi.Add(new TVTMessageItem { dashboard = message.compteur, name = "new", dt = new DateTime(2024, 5, 7, 0, 0, 0) });
            db.TVTMessageItemAddAll(message);
            message.name = "Hello2";
            db.TVTMessageUpdate(message);

            // The items come back newest `dt` first, so "new" is listed before "old".
            Assert.Equal(new[] { "new", "old" }, db.getTVTMessageItemList(message.compteur).Select(i => i.name));
            TVTMessageItem old = db.getTVTMessageItemList(message.compteur)[1];
            Assert.Equal(new object[] { 2, 3, new DateTime(2024, 5, 6, 7, 8, 0) }, new object[] { old.type, old.mid, old.dt });
            TVTMessage read = db.getTVTMessageList(0).Single(m => m.compteur == message.compteur);
            Assert.Equal(new object[] { "Hello2", folder.compteur, "p1" }, new object[] { read.name, read.level, read.Param1 });

            // Deleting the folder also removes the message inside it and that message's items.
            // Only the master level is left.
            db.TVTMessageDelete(folder.compteur, 1);
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { "Master Level" }, db.getTVTMessageList(0).Select(m => m.name));
            Assert.Empty(db.getTVTMessageItemList(message.compteur));
        }

        [Fact]
        public void MessageItemCallsAddUpdateAndDeleteItemsAndEachCompanyGetsItsMasterLevel()
        {
            // No message with counter 7 exists, so items are stored by their `dashboard` number
            // alone.
            TVTMessageItem first = new TVTMessageItem { dashboard = 7, name = "first" };
            db.TVTMessageItemAdd(first);
            first.name = "renamed";
            db.TVTMessageItemsUpdate(first);
            TVTMessage message = new TVTMessage { compteur = 7 };
            message.ldi.Add(new TVTMessageItem { dashboard = 7, name = "added" });
            message.ldiD.Add(first);
            // `ldi` items are added and `ldiD` items deleted. In these tests the call returns true
            // whenever `ldi` holds a new item and false otherwise, so the repeated call returns
            // false.
            Assert.True(db.TVTMessageItemsUpdateAll(message));
            Assert.Equal(new[] { "added" }, db.getTVTMessageItemList(7).Select(i => i.name));
            Assert.False(db.TVTMessageItemsUpdateAll(message));

            db.TVTMessageItemAdd(new TVTMessageItem { dashboard = 8, name = "other" });
            db.TVTMessageItemDelete(message.ldi[0].compteur);
            Assert.Empty(db.getTVTMessageItemList(7));
            // A delete-all for message 9 leaves the item of message 8 untouched.
            // `TVTMessageItemClear` then removes every item.
            db.TVTMessageItemDeleteAll(new TVTMessage { compteur = 9 });
            Assert.Single(db.getTVTMessageItemList(8));
            db.TVTMessageItemClear();
            Assert.Empty(db.getTVTMessageItemList(8));

            // The argument selects a company. Company 5, which has no messages, still gets a
            // master level of its own, and the two lists hold one entry each.
            Assert.Equal("Master Level", db.getTVTMessageList(5).Single().name);
            Assert.Equal(2, db.getTVTMessageList(0).Count + db.getTVTMessageList(5).Count);
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void DashboardsAreAddedWithTheirItemsUpdatedAndDeletedWithTheirFolder()
        {
            // As for messages, the folder sits under the first dashboard master level, with
            // `dirType` 1.
            TVTDashboard folder = new TVTDashboard { name = "Folder", level = TVT.tvt.list_tvapl[0].compteur, dirType = 1 };
            db.TVTDashboardAdd(folder, 0);
            TVTDashboard board = new TVTDashboard { name = "Board", level = folder.compteur, Bdds = "b" };
            db.TVTDashboardAdd(board, 0);
            TVTDashboardItem item = new TVTDashboardItem { dashboard = board.compteur, name = "item", order = 2, type = 4, mid = 5 };
            db.TVTDashboardItemAdd(item);
            board.name = "Board2";
            board.ldi.Add(new TVTDashboardItem { dashboard = board.compteur, name = "first", order = 1 });
            // The board is renamed in memory only. Since no other update call follows, the stored
            // name "Board2" checked below shows that `TVTDashboardItemsUpdateAll` writes the board
            // as well as adding "first".
            Assert.True(db.TVTDashboardItemsUpdateAll(board));

            // Items come back by `order`, so "first" (1) is listed before "item" (2).
            Assert.Equal(new[] { "first", "item" }, db.getTVTDashboardItemList(board.compteur).Select(i => i.name));
            TVTDashboard read = db.getTVTDashboardList(0).Single(d => d.compteur == board.compteur);
            Assert.Equal(new object[] { "Board2", "b", folder.compteur }, new object[] { read.name, read.Bdds, read.level });

            db.TVTDashboardDelete(folder.compteur, 1);
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { "Master Level" }, db.getTVTDashboardList(0).Select(d => d.name));
            Assert.Empty(db.getTVTDashboardItemList(board.compteur));
        }

        [Fact]
        public void DashboardItemCallsUpdateAndDeleteItems()
        {
            TVTDashboard board = new TVTDashboard { compteur = 7 };
            board.ldi.Add(new TVTDashboardItem { dashboard = 7, name = "a", order = 1 });
            board.ldi.Add(new TVTDashboardItem { dashboard = 7, name = "b", order = 2 });
            db.TVTDashboardItemAddAll(board);
            // Raising the `order` of "a" to 3 moves it after "b", whose `order` is 2.
            board.ldi[0].order = 3;
            db.TVTDashboardItemsUpdate(board.ldi[0]);
            Assert.Equal(new[] { "b", "a" }, db.getTVTDashboardItemList(7).Select(i => i.name));

            board.ldi[1].name = "b2";
            board.ldiD.Add(board.ldi[0]);
            board.ldi.RemoveAt(0);
            // Here the call only updates "b2" and deletes "a", so it returns false while still
            // writing both changes.
            Assert.False(db.TVTDashboardItemsUpdateAll(board));
            Assert.Equal(new[] { "b2" }, db.getTVTDashboardItemList(7).Select(i => i.name));
            db.TVTDashboardItemDelete(board.ldi[0].compteur);
            Assert.Empty(db.getTVTDashboardItemList(7));

            db.TVTDashboardItemAdd(new TVTDashboardItem { dashboard = 7 });
            db.TVTDashboardItemAdd(new TVTDashboardItem { dashboard = 8 });
            // The delete-all uses the board's counter, 7, so the item for dashboard 8 survives.
            db.TVTDashboardItemDeleteAll(board);
            Assert.Empty(db.getTVTDashboardItemList(7));
            Assert.Single(db.getTVTDashboardItemList(8));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void ScheduledJobsAreAddedListedByCompanyUpdatedAndDeleted()
        {
            ScheduledJobs job = new ScheduledJobs { name = "nightly", level = 4, type = 2, recurType = 3, recurInterval = 15, beginDate = new DateTime(2024, 1, 2, 3, 4, 0), Param1 = "a" };
            // The second argument is stored as `company_ID`. `lastExecuted` and `Param2` are set
            // after the add and reach storage through `ScheduledJobsUpdate`.
            db.ScheduledJobsdAdd(job, 7);
            db.ScheduledJobsdAdd(new ScheduledJobs { name = "another" }, 7);
            job.lastExecuted = new DateTime(2024, 6, 1, 12, 0, 0);
            job.Param2 = "b";
            db.ScheduledJobsUpdate(job);

            ScheduledJobs read = db.getScheduledJobsList(7).Single(j => j.compteur == job.compteur);
            Assert.Equal(new object[] { 7, 4, 2, 3, 15, "a", "b" }, new object[] { read.company_ID, read.level, read.type, read.recurType, read.recurInterval, read.Param1, read.Param2 });
            // `endDate` and `jobDate` were never set, yet they come back as fixed default dates
            // rather than null.
            Assert.Equal(new DateTime?[] { new DateTime(2024, 1, 2, 3, 4, 0), new DateTime(2040, 1, 1), new DateTime(2000, 1, 1), new DateTime(2024, 6, 1, 12, 0, 0) },
                new[] { read.beginDate, read.endDate, read.jobDate, read.lastExecuted });
            Assert.Empty(db.getScheduledJobsList(0));

            db.ScheduledJobsDelete(job.compteur);
            Assert.Equal(new[] { "another" }, db.getScheduledJobsList(7).Select(j => j.name));
            // After this call with 0, the remaining job of company 7 is gone as well.
            db.ScheduledJobsDelete(0);
            Assert.Empty(db.getScheduledJobsList(7));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void LicenceItemsOfALevelAreAddedUpdatedAndDeletedTogether()
        {
            TVTLicence licence = new TVTLicence { level = 5 };
            licence.ldi.Add(new TVTLicenceItem { level = 5, name = "n1", Param1 = "a" });
            licence.ldi.Add(new TVTLicenceItem { level = 5, name = "n2" });
            // Licence items are grouped by `level` 5. Adding two items returns true.
            Assert.True(db.TVTLicenceItemsUpdateAll(licence));

            // The change batch updates the first item (`Param3`) and deletes the second. With
            // nothing added, the call returns false.
            TVTLicence change = new TVTLicence { level = 5 };
            change.ldi.Add(licence.ldi[0]);
            change.ldi[0].Param3 = "c";
            change.ldiD.Add(licence.ldi[1]);
            Assert.False(db.TVTLicenceItemsUpdateAll(change));

            TVTLicenceItem read = db.getTVTLicenceItemList(5).Single();
            // The unset `Param2` reads back as an empty string, and the updated item keeps its
            // counter.
            Assert.Equal(new object[] { licence.ldi[0].compteur, "n1", "a", "", "c" }, new object[] { read.compteur, read.name, read.Param1, read.Param2, read.Param3 });
            Assert.Empty(db.getTVTLicenceItemList(0));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void LicenceServersAreAddedUpdatedListedByCompanyAndDeleted()
        {
            // Each profile add returns the new counter. A null key is accepted.
            int zeta = db.SLicenseAddProfile("Zeta", "K1");
            int acme = db.SLicenseAddProfile("ACME", null);
            SLicense sl = db.getSLicenseList().Single(s => s.compteur == zeta);
            sl.key2 = "K2";
            sl.URL = "u";
            sl.Problem = 3;
            db.SLicenseUpdateProfile(sl);

            // The list comes back sorted by company name, so the profile added second comes first.
            Assert.Equal(new[] { acme, zeta }, db.getSLicenseList().Select(s => s.compteur));
            SLicense read = db.getSLicenseList()[1];
            Assert.Equal(new object[] { "Zeta", "K1", "K2", "u", 3 }, new object[] { read.Company, read.key1, read.key2, read.URL, read.Problem });
            db.SLicenseDelete(zeta);
            Assert.Equal(new[] { "ACME" }, db.getSLicenseList().Select(s => s.Company));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void FindServeurAcceptsOnlyTheServersKeyAndRecordsTheConnexion()
        {
            int id = db.SLicenseAddProfile("ACME", "K1");
            string dts = "", message = "";
            int problem = 0;
            // A wrong key, or a name that doesn't match the stored company, returns 0. The right
            // key with the company name plus a suffix returns the profile counter. It also stores
            // the returned `dts` as `LastConnexion` and the third argument as `URL`.
            Assert.Equal(0, db.findServeur("BAD", "ACME", "d", "", ref dts, ref problem, ref message));
            Assert.Equal(0, db.findServeur("K1", "Other", "d", "", ref dts, ref problem, ref message));
            Assert.Equal(id, db.findServeur("K1", "ACME_site", "datas", "site", ref dts, ref problem, ref message));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);

            SLicense read = db.getSLicenseList().Single();
            Assert.Equal(new[] { dts, "datas" }, new[] { read.LastConnexion, read.URL });
            string dtsBase = "", name = "";
            // `findServeur1` succeeds only with that counter together with the stored `dts`, and
            // returns the company name. A different `dts` or an unknown counter fails, and the
            // unknown counter also leaves "cannot find" in `error`.
            Assert.True(db.findServeur1(id, dts, ref dtsBase, ref name));
            Assert.Equal("ACME", name);
            Assert.False(db.findServeur1(id, "earlier", ref dtsBase, ref name));
            Assert.False(db.findServeur1(id + 1, dts, ref dtsBase, ref name));
            Assert.Contains("cannot find", db.error);
        }

        [Fact]
        public void FindServeur2SetsTheKeyOfAKnownServerAndAddsAnUnknownOne()
        {
            int acme = db.SLicenseAddProfile("ACME", "K1");
            db.SLicenseAddProfile("Beta", "KB");
            // A known company gets its key replaced and returns its counter. An unknown one is
            // added with the given key and is listed last by name.
            Assert.Equal(acme, db.findServeur2("ACME", "K2"));
            int gamma = db.findServeur2("Gamma", "KG");

            Assert.Equal(new[] { "ACME", "Beta", "Gamma" }, db.getSLicenseList().Select(s => s.Company));
            Assert.Equal(gamma, db.getSLicenseList()[2].compteur);
            Assert.Equal(new[] { "K2", "KB", "KG" }, db.getSLicenseList().Select(s => s.key1));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void IPTVChannelsAreAddedListedByNameUpdatedAndDeleted()
        {
            IPTVChannel zeta = new IPTVChannel { number = 5, name = "Zeta", logo = "z.png" };
            // A null logo is accepted.
            db.TVTIPTVChannelAddCE(zeta);
            IPTVChannel alpha = new IPTVChannel { number = 1, name = "Alpha", logo = null };
            db.TVTIPTVChannelAddCE(alpha);
            zeta.name = "Beta";
            zeta.number = 9;
            // The update writes both the new name and the new number, and the logo is left as it
            // was. The list is sorted by name, so the renamed channel now comes after Alpha.
            db.TVTIPTVChannelUpdateCE(zeta);

            Assert.Equal(new[] { "Alpha", "Beta" }, db.getIPTVChannelsListCE(0).Select(c => c.name));
            IPTVChannel read = db.getIPTVChannelsListCE(0)[1];
            Assert.Equal(new object[] { zeta.compteur, 9, "z.png" }, new object[] { read.compteur, read.number, read.logo });
            db.TVTIPTVChannelDeleteCE(alpha.compteur);
            Assert.Equal(new[] { zeta.compteur }, db.getIPTVChannelsListCE(0).Select(c => c.compteur));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }
    }
}
