using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class DatabaseCareTests : IDisposable
    {
        private readonly string dir;
        private readonly masterTVTClass TVT;
        private readonly TVToolsLocalDatabase db;
        private readonly string file;

        public DatabaseCareTests()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            TVT = Program.Start(dir);
            db = TVT.tvtEVW;
            // The database file itself, whose size and bytes are compared against the backups.
            file = TVT.TVToolsLocalDirectory + "\\TVTools.sdf";
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs any statement and returns the first column of the first row as a string; it is also
        /// used for statements that return no rows.
        /// </summary>
        private string Scalar(string sql)
        {
            using (SqlCeConnection c = new SqlCeConnection(db.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, c)) return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Joins every schema statement, ordered by object name, so two schemas can be compared as
        /// a single string.
        /// </summary>
        private string Schema()
        {
            return Scalar("SELECT group_concat(sql, ';') FROM (SELECT sql FROM sqlite_master ORDER BY name);");
        }

        // the backup of the day a number of days ago, named as the code names it beside the database
        private string Backup(int daysAgo)
        {
            // With daysAgo 0 this is today's backup, which the backup methods write.
            return TVT.TVToolsLocalDirectory + "\\backups\\TVTools-" + DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd") + ".sdf";
        }

        /// <summary>
        /// 100 rows of 3000 characters, then deleted, leave roughly 300 KB of free pages in the
        /// file, so compaction has something to shrink.
        /// </summary>
        private void FillAndEmptyJournal()
        {
            for (int i = 0; i < 100; i++) Scalar("INSERT INTO Journal([user]) VALUES ('" + new string('x', 3000) + "');");
            Scalar("DELETE FROM Journal;");
        }

        [Fact]
        public void UpgradeRunsOnceAndAgainOnlyOnADatabaseBelowVersion110()
        {
            Scalar("INSERT INTO mainOptions([company_ID],[bufMemo1]) VALUES (1,'x');");
            string schema = Schema();

            // A null return means the upgrade succeeded; on a current database it changes neither
            // the schema nor the data.
            Assert.Null(db.updateDatabaseDefinition());
            Assert.Equal(schema, Schema());
            Assert.Equal("1,110", Scalar("SELECT count(*) || ',' || max(version) FROM databaseVersion;"));
            Assert.Equal("x", Scalar("SELECT bufMemo1 FROM mainOptions;"));

            // Setting the version to 100 and dropping a table makes the upgrade run again; it
            // recreates the same schema, leaves one version row at 110, and empties bufMemo1.
            Scalar("UPDATE databaseVersion SET version=100;");
            Scalar("DROP TABLE Licences;");
            Assert.Null(db.updateDatabaseDefinitionCE());
            Assert.Equal(schema, Schema());
            Assert.Equal("1,110", Scalar("SELECT count(*) || ',' || max(version) FROM databaseVersion;"));
            Assert.Equal("", Scalar("SELECT bufMemo1 FROM mainOptions;"));
        }

        [Fact]
        public void BackupCompactsTheDatabaseCopiesItOnceADayAndKeepsOnlyTheOldestBackupOf3To30DaysAgo()
        {
            // Fake backups from 1, 3, 5, 10 and 31 days ago.
            foreach (int d in new[] { 1, 3, 5, 10, 31 }) File.WriteAllText(Backup(d), "old");
            FillAndEmptyJournal();
            long size = new FileInfo(file).Length;

            db.backupDatabase(TVT.TVToolsLocalDirectory, "TVTools.sdf");

            Assert.True(new FileInfo(file).Length < size);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Backup(0)));
            // Among the backups from 3 to 30 days ago, only the oldest (10 days) is kept, and 3
            // and 5 are deleted; the 1-day and 31-day copies fall outside that range and are left
            // alone.
            Assert.Equal(new[] { true, false, false, true, true }, new[] { 1, 3, 5, 10, 31 }.Select(d => File.Exists(Backup(d))).ToArray());

            Scalar("INSERT INTO Journal([user]) VALUES ('later');");
            // Today's backup already exists, so a second backup on the same day does not overwrite
            // it, even though the database has changed.
            db.backupDatabase(TVT.TVToolsLocalDirectory, "TVTools.sdf");
            Assert.NotEqual(File.ReadAllBytes(file), File.ReadAllBytes(Backup(0)));
        }

        [Fact]
        public void BackupDatabaseCECopiesWithoutCompactingAndCleanBackupDatabaseCEKeepsTheOldestOf3To30DaysAgo()
        {
            foreach (int d in new[] { 2, 4, 30 }) File.WriteAllText(Backup(d), "old");
            FillAndEmptyJournal();
            long size = new FileInfo(file).Length;

            db.cleanBackupDatabaseCE(TVT.TVToolsLocalDirectory, "TVTools.sdf");
            // Of 2, 4 and 30 days, only 4 falls in range without being the oldest, so it alone is
            // deleted; this shows 30 days counts as inside the range.
            Assert.Equal(new[] { true, false, true }, new[] { 2, 4, 30 }.Select(d => File.Exists(Backup(d))).ToArray());

            db.backupDatabaseCE(TVT.TVToolsLocalDirectory, "TVTools.sdf");
            // Today's copy has the uncompacted size, so this backup does not compact first.
            Assert.Equal(size, new FileInfo(Backup(0)).Length);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Backup(0)));
        }

        [Fact]
        public void RepairSaysAnIntactDatabaseIsOkAndShrinksItOnlyWhenAsked()
        {
            FillAndEmptyJournal();
            long size = new FileInfo(file).Length;

            // The boolean only controls compaction: with false the size is unchanged, with true
            // the file shrinks.
            Assert.Equal("repairDatabaseCE: Database is OK", db.repairDatabase(false));
            Assert.Equal(size, new FileInfo(file).Length);
            Assert.Equal("repairDatabaseCE: Database is OK", db.repairDatabase(true));
            Assert.True(new FileInfo(file).Length < size);
        }

        [Fact]
        public void RepairDropsTheRowsOfADamagedPageKeepsTheRestAndGivesUpOnAFileThatIsNoDatabase()
        {
            // Sixty companies with 500-character names spread the Companies table over several
            // leaf pages.
            for (int i = 1; i <= 60; i++) db.CompaniesAddNewCompany("C" + i + new string('y', 500), "p");
            long page = long.Parse(Scalar("SELECT pageno FROM dbstat WHERE name='Companies' AND pagetype='leaf' ORDER BY pageno LIMIT 1 OFFSET 2;"));
            // Pages are numbered from 1, so the third leaf page starts at (page-1)*page_size; one
            // byte written there damages that page.
            using (FileStream fs = new FileStream(file, FileMode.Open)) { fs.Position = (page - 1) * long.Parse(Scalar("PRAGMA page_size;")); fs.WriteByte(7); }

            Assert.Equal("repairDatabaseCE: Database is corrupted.\r\nNow Database is OK", db.repairDatabase(false));
            // Only the rows on the damaged page are lost, so 40 to 59 rows remain, including the
            // first and last companies; other tables such as MediaItems keep their 6 rows.
            Assert.InRange(int.Parse(Scalar("SELECT count(*) FROM Companies;")), 40, 59);
            Assert.Equal("2", Scalar("SELECT count(*) FROM Companies WHERE companyID IN (1, 60);"));
            Assert.Equal("6", Scalar("SELECT count(*) FROM MediaItems;"));
            Assert.Equal("repairDatabaseCE: Database is OK", db.repairDatabase(false));

            // Overwriting the first 16 bytes makes the file unreadable as a database, and repair
            // gives up with a message ending in "always corrupted".
            using (FileStream fs = new FileStream(file, FileMode.Open)) fs.Write(new byte[16], 0, 16);
            Assert.EndsWith("always corrupted", db.repairDatabase(false));
        }

        [Fact]
        public void DeleteDatabaseRefusesWithFewerThanTwoCompaniesElseResetsAllButTheKeptCompany()
        {
            db.CompaniesAddNewCompany("A", "pa");
            Scalar("INSERT INTO mainOptions([company_ID]) VALUES (1);");
            Scalar("INSERT INTO mainOptions([company_ID]) VALUES (2);");
            Scalar("INSERT INTO users([Name]) VALUES ('u');");
            // With one company the reset is refused and the 6 media items stay.
            Assert.False(db.deleteDatabase(1));
            Assert.Equal("6", Scalar("SELECT count(*) FROM MediaItems;"));

            db.CompaniesAddNewCompany("B", "pb");
            Assert.True(db.deleteDatabase(1));
            // After the reset, only company 1 and its mainOptions row remain, and media items,
            // schedule levels, schedule groups and users are all emptied.
            Assert.Equal("1,1,0,0,0,0", Scalar("SELECT (SELECT group_concat(companyID) FROM Companies) || ',' || (SELECT group_concat(company_ID) FROM mainOptions) || ',' || (SELECT count(*) FROM MediaItems) || ',' || (SELECT count(*) FROM ScheduleLevels) || ',' || (SELECT count(*) FROM ScheduleGroups) || ',' || (SELECT count(*) FROM users);"));
            // Languages is not emptied by the reset.
            Assert.Equal("1", Scalar("SELECT count(*) FROM Languages;"));
        }
    }
}
