/*
 * Tests the local database's schedule tree, search queries, change journal and encoding job queue.
 * valiseAModif is a batch passed to effectueModifs: lists of schedules, elements and items to
 * save, and lists of counters to delete. New counters are written back into the saved objects, so
 * later batches can refer to them. Exec writes rows straight into the search tables over the
 * database's SQL Server Compact connection string, Item builds an item from a media id and order,
 * and Ids prints items as media:order for compact comparisons.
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
    public class SchedulesJournalTests : IDisposable
    {
        private readonly string dir;
        private readonly TVToolsLocalDatabase db;

        public SchedulesJournalTests()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            db = Program.Start(dir).tvtEVW;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private void Exec(string sql)
        {
            // Each statement opens its own connection, which using disposes when the statement is
            // done.
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        private static SEItem Item(int media, int order)
        {
            SEItem sei = new SEItem();
            sei.MediaItemID = media;
            sei.order = order;
            return sei;
        }

        private static string Ids(List<SEItem> items)
        {
            return string.Join(",", items.Select(i => i.MediaItemID + ":" + i.order));
        }

        [Fact]
        public void EffectueModifsSavesAScheduleWithItsElementAndItemsReadBackInOrder()
        {
            valiseAModif vAM = new valiseAModif();
            Schedule s = new Schedule { SName = "Lundi", SDay = new DateTime(2024, 1, 1), SLevel = 1 };
            SElement se = new SElement { SEName = "matin", _StartTime = new DateTime(2024, 1, 1, 8, 0, 0), _EndTime = new DateTime(2024, 1, 1, 12, 0, 0) };
            se._seil.Add(Item(5, 2));
            se._seil.Add(Item(6, 1));
            se._seil[0]._FlagsWA = 3;
            s.sel.Add(se);
            vAM.sl.Add(s);

            // The schedule is saved first so its new CompteurS can become the element's
            // ScheduleID, and the items are stored under the element's new CompteurSE.
            db.effectueModifs(vAM, 0);

            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(s.CompteurS, se.ScheduleID);
            // Items read back sorted by order: media 6 with order 1 before media 5 with order 2,
            // so the flags set on the first added item show at index 1.
            Assert.Equal("6:1,5:2", Ids(db.readAllSEItemOfSElement(se.CompteurSE)));
            Assert.Equal(3, db.readAllSEItemOfSElement(se.CompteurSE)[1]._FlagsWA);
        }

        [Fact]
        public void EffectueModifsSkipsLinkedItemsUpdatesByCounterAndDeletesDownTheTree()
        {
            valiseAModif vAM = new valiseAModif();
            Schedule s = new Schedule { SName = "Lundi" };
            SElement se = new SElement();
            SEItem kept = Item(5, 1);
            SEItem linked = Item(7, 3);
            // An item marked lie is not saved and keeps CompteurSEI 0.
            linked.lie = true;
            se._seil.Add(kept);
            se._seil.Add(linked);
            s.sel.Add(se);
            vAM.sl.Add(s);
            db.effectueModifs(vAM, 0);
            Assert.Equal(0, linked.CompteurSEI);

            valiseAModif update = new valiseAModif();
            kept.MediaItemID = 8;
            update.sei.Add(kept);
            // kept already has a counter, so it is updated in place; the new item, with only SEID
            // set, is inserted beside it.
            update.sei.Add(new SEItem { SEID = se.CompteurSE, MediaItemID = 9, order = 2 });
            db.effectueModifs(update, 0);
            Assert.Equal("8:1,9:2", Ids(db.readAllSEItemOfSElement(se.CompteurSE)));

            // Deletion lists hold counters; removing one item leaves its siblings.
            db.effectueModifs(new valiseAModif { SEItemAVirer = { kept.CompteurSEI } }, 0);
            Assert.Equal("9:2", Ids(db.readAllSEItemOfSElement(se.CompteurSE)));

            SElement other = new SElement { ScheduleID = s.CompteurS };
            other._seil.Add(Item(10, 1));
            db.effectueModifs(new valiseAModif { se = { other } }, 0);
            // Deleting an element removes its items too; its list reads back empty, not null.
            db.effectueModifs(new valiseAModif { SElementAVirer = { other.CompteurSE } }, 0);
            Assert.Empty(db.readAllSEItemOfSElement(other.CompteurSE));

            // Deleting the schedule removes its elements and their items.
            db.effectueModifs(new valiseAModif { ScheduleAVirer = { s.CompteurS } }, 0);
            Assert.Empty(db.readAllSEItemOfSElement(se.CompteurSE));
            // A zero element counter gives null, whereas a real element without items gives an
            // empty list.
            Assert.Null(db.readAllSEItemOfSElement(0));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void DoSearchFindsTheItemsAndFillsTheirColumns()
        {
            Exec("INSERT INTO RensString([numId],[numeroChamp],[datas]) VALUES (10,1,'alpha');");
            Exec("INSERT INTO RensString([numId],[numeroChamp],[datas]) VALUES (11,1,'beta');");
            Exec("INSERT INTO RensNum([numId],[numeroChamp],[val]) VALUES (10,2,7);");

            // The first criterion's query returns ids with a text value and, with type 2 and sort
            // 1, fills column 0; the second has no query and, with type 1, fills column 1 from
            // numeric field 2.
            List<RechercheElementRes> res = db.DoSearch(new List<RechercheElementInfoT> {
                new RechercheElementInfoT { myQuery = "SELECT RensString.[numId], RensString.[datas] FROM RensString WHERE RensString.[datas] LIKE '%a%';", type = 2, sort = 1 },
                new RechercheElementInfoT { myQuery = "", type = 1, sort = 1, numeroChamp = 2 } });

            // Both alpha and beta contain an a; only id 10 has a numeric value, so id 11's second
            // column is null.
            Assert.Equal(new[] { 10, 11 }, res.Select(r => r.id));
            Assert.Equal("alpha", res[0].columns[0].valString);
            Assert.Equal(7, res[0].columns[1].valNum);
            Assert.Null(res[1].columns[1]);
            // DoSearchQuery runs one query and returns just the ids.
            Assert.Equal(new List<int> { 11 }, db.DoSearchQuery("SELECT RensString.[numId] FROM RensString WHERE RensString.[datas]='beta';"));
        }

        [Fact]
        public void DoSearchCombinesCriteriaAndCompletesItemsFoundByAnUnsortedQuery()
        {
            Exec("INSERT INTO RensString([numId],[numeroChamp],[datas]) VALUES (10,1,'alpha');");
            Exec("INSERT INTO RensString([numId],[numeroChamp],[datas]) VALUES (11,1,'beta');");
            Exec("INSERT INTO RensNum([numId],[numeroChamp],[val]) VALUES (11,2,9);");
            RechercheElementInfoT withA = new RechercheElementInfoT { myQuery = "SELECT RensString.[numId] FROM RensString WHERE RensString.[datas] LIKE '%a%';" };
            RechercheElementInfoT alpha = new RechercheElementInfoT { myQuery = "SELECT RensString.[numId] FROM RensString WHERE RensString.[datas]='alpha';" };
            RechercheElementInfoT big = new RechercheElementInfoT { myQuery = "SELECT RensNum.[numId] FROM RensNum WHERE RensNum.[val]>8;" };
            RechercheElementInfoT none = new RechercheElementInfoT { myQuery = "SELECT RensNum.[numId] FROM RensNum WHERE RensNum.[val]>100;" };
            RechercheElementInfoT orBig = new RechercheElementInfoT { myQuery = big.myQuery, andOr = 1 };

            // With the default andOr the id sets intersect: {10, 11} and {11} give 11; andOr 1 on
            // the second criterion joins them, so {10} and {11} give 10 and 11.
            Assert.Equal(new[] { 11 }, db.DoSearch(new List<RechercheElementInfoT> { withA, big }).Select(r => r.id));
            Assert.Equal(new[] { 10, 11 }, db.DoSearch(new List<RechercheElementInfoT> { alpha, orBig }).Select(r => r.id));
            // An empty intersection gives null rather than an empty list, and so does an empty
            // query.
            Assert.Null(db.DoSearch(new List<RechercheElementInfoT> { none, withA }));
            Assert.Null(db.DoSearchQuery(""));

            // withA returns ids only and has no sort, yet the column criterion still fills id 11's
            // numeric value of 9.
            List<RechercheElementRes> res = db.DoSearch(new List<RechercheElementInfoT> {
                withA, new RechercheElementInfoT { myQuery = "", type = 1, sort = 1, numeroChamp = 2 } });
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(9, res[1].columns[1].valNum);
        }

        [Fact]
        public void AnEditLockIsSeenByOtherMachinesThenReportedAsAChange()
        {
            DateTime before = DateTime.Now.AddSeconds(-5);
            // Machine 1 opens an edit lock on item 10 of type 2 and gets its id; machine 2,
            // checking the same item and type, sees the user name that holds it.
            int lockId = db.signaleChangementPourMediaItem(1, 10, 2, "alice");
            Assert.Equal("alice", db.verifieChangementPourMediaItem(2, 10, 2, before));

            // Closing the lock with its id records the change, so machine 2 then gets "changed"
            // and a journal entry naming machine 1.
            db.finChangementPourMediaItem(lockId, 1, 1, 10, 2, "alice");

            Assert.Equal("changed", db.verifieChangementPourMediaItem(2, 10, 2, before));
            Assert.True(db.chercheChangementsBool(2, before));
            changementsBase ch = Assert.Single(db.chercheChangements(2, before));
            Assert.Equal(new[] { 2, 10, 1 }, new[] { ch.type, ch.id, ch.IDMachine });
        }

        [Fact]
        public void TheChangeJournalLeavesOutTheOwnMachineOtherItemsTypeOneAndOlderChanges()
        {
            DateTime before = DateTime.Now.AddSeconds(-5);
            db.signaleChangementPourMediaItem(1, 10, 2, "alice");
            // The machine holding the lock sees nothing, and so does a check of the same item
            // under another type.
            Assert.Equal("", db.verifieChangementPourMediaItem(1, 10, 2, before));
            Assert.Equal("", db.verifieChangementPourMediaItem(2, 10, 3, before));

            // Lock id 0 records changes by machine 3 without a prior lock: item 12 of type 1 and
            // items 13 and 14 of type 4.
            db.finChangementPourMediaItem(0, 1, 3, 12, 1, "bob");
            db.finChangementPourMediaItem(0, 1, 3, 13, 4, "bob");
            db.finChangementPourMediaItem(0, 1, 3, 14, 4, "bob");
            Assert.Equal("", db.verifieChangementPourMediaItem(2, 11, 2, before));
            // Machine 3 sees none of its own changes, and a time after them hides every change.
            Assert.False(db.chercheChangementsBool(3, before));
            Assert.False(db.chercheChangementsBool(2, DateTime.Now.AddSeconds(5)));
            // Machine 2 gets 13 and 14; item 12, of type 1, is left out, and item 10's open lock
            // is not counted as a change.
            Assert.Equal(new[] { 13, 14 }, db.chercheChangements(2, before).Select(c => c.id).OrderBy(i => i));

            // cleanJournalModif removes the entry for one item and type only.
            db.cleanJournalModif(13, 4);
            Assert.Equal(14, Assert.Single(db.chercheChangements(2, before)).id);

            db.resetJournalModif();
            // After a full reset the search gives null, not an empty list.
            Assert.Null(db.chercheChangements(2, before));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void EncodingJobsAreQueuedOncePerItemListedAndCleared()
        {
            // Two jobs for item 10 and one for item 11; the list holds one entry per item, keeping
            // the first job for item 10.
            db.createNewJob(10, "a.mp4", 1, "srv.mp4", 0);
            db.createNewJob(10, "b.mp4", 0, null, 1);
            db.createNewJob(11, "c.mp4", 0, null, 2);

            List<encodeJob> jobs = db.chercheEncodeJobs();
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
            Assert.Equal(new[] { 10, 11 }, jobs.Select(j => j._numID));
            // The first job's type 1, not-done state and both file names come back.
            Assert.Equal(new object[] { 1, 0, "a.mp4", "srv.mp4", 1, 0 },
                new object[] { jobs[0]._typeJob, jobs[0]._doneJob, jobs[0].s1, jobs[0].s2, jobs[0].v2, jobs[0].v3 });
            // A null second file name reads back as an empty string.
            Assert.Equal("", jobs[1].s2);

            db.clearJobs();
            // After clearJobs the queue gives null rather than an empty list.
            Assert.Null(db.chercheEncodeJobs());
        }
    }
}
