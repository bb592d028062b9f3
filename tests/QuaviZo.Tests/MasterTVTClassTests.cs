/*
 * Tests the general utilities of masterTVTClass: the debug log, folder and file operations, zip
 * archives, string compression, and XML serialisation to files and strings. It also covers the
 * numbered message table, player PCs built from .dst files, and the file exchange behind the
 * simple search. Start builds a fresh instance on a random temporary folder through Program.Start,
 * and each test removes that folder when done. The class joins path segments with backslashes, so
 * the tests build their expected paths the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class MasterTVTClassTests
    {
        // the data directory is <parent>/data: the program's "\\" paths land in <parent> on Linux
        internal static masterTVTClass Start(out string parent)
        {
            parent = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string dir = Path.Combine(parent, "data");
            Directory.CreateDirectory(dir);
            return Program.Start(dir);
        }

        /// <summary>
        /// Path of the log file that AjouteDebug appends to.
        /// </summary>
        static string Log(masterTVTClass TVT)
        {
            return TVT.TVToolsLocalTempDirectory + "\\prive\\temp\\logTVT.txt";
        }

        [Fact]
        public void DebugLogIsWrittenClearedAndTrimmedAbove2MB()
        {
            masterTVTClass TVT = Start(out string parent);
            TVT.AjouteDebug("premier");
            TVT.AjouteDebug("second");
            string[] lines = File.ReadAllLines(Log(TVT));
            Assert.Equal(2, lines.Length);
            // Each AjouteDebug call adds one line ending in a colon and the message.
            Assert.EndsWith(":second", lines[1]);

            // Level 0 deletes the log file and level 1 recreates it empty.
            TVT.configureDebug(0);
            Assert.False(File.Exists(Log(TVT)));
            TVT.configureDebug(1);
            Assert.Equal(0, new FileInfo(Log(TVT)).Length);

            // A log of exactly 2 MB is kept; one more byte makes verifieDebug delete it.
            File.WriteAllText(Log(TVT), new string('x', 2 * 1024 * 1024));
            TVT.verifieDebug();
            Assert.True(File.Exists(Log(TVT)));
            File.AppendAllText(Log(TVT), "x");
            TVT.verifieDebug();
            Assert.False(File.Exists(Log(TVT)));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void FoldersAreCreatedCopiedRenamedAndEmptied()
        {
            masterTVTClass TVT = Start(out string parent);
            string src = Path.Combine(parent, "src");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "A");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "B");

            // For a file path, every missing folder above the file is created, x then x\y, but not
            // the file itself.
            TVT.creeTousDirectory(TVT.TVToolsDir + "\\x\\y\\f.xml");
            Assert.True(Directory.Exists(TVT.TVToolsDir + "\\x"));
            Assert.True(Directory.Exists(TVT.TVToolsDir + "\\x\\y"));

            // DirectoryCopy with true and CopyAll both copy recursively, so sub\b.txt reaches both
            // targets.
            TVT.DirectoryCopy(src, Path.Combine(parent, "c1"), true);
            TVT.CopyAll(new DirectoryInfo(src), new DirectoryInfo(Path.Combine(parent, "c2")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(parent, "c1", "sub", "b.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(parent, "c2", "sub", "b.txt")));

            TVT.renameDirectory(Path.Combine(parent, "c2"), Path.Combine(parent, "c3"));
            Assert.True(File.Exists(Path.Combine(parent, "c3", "a.txt")));
            Assert.True(TVT.copyFile(Path.Combine(src, "a.txt"), Path.Combine(parent, "a2.txt")));
            Assert.True(TVT.renameFile(Path.Combine(parent, "a2.txt"), Path.Combine(parent, "a3.txt")));
            Assert.Equal("A", File.ReadAllText(Path.Combine(parent, "a3.txt")));

            Assert.Equal("", TVT.deleteContentDirectory(Path.Combine(parent, "c1")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(parent, "c1")));
            // With true, deleteDirectory only empties c3; with false, it removes the folder. Both
            // calls, like deleteContentDirectory, return the empty string on success.
            Assert.Equal("", TVT.deleteDirectory(Path.Combine(parent, "c3"), true));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(parent, "c3")));
            Assert.Equal("", TVT.deleteDirectory(Path.Combine(parent, "c3"), false));
            Assert.False(Directory.Exists(Path.Combine(parent, "c3")));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void MissingFilesAndFoldersInTheUtilities()
        {
            masterTVTClass TVT = Start(out string parent);
            string none = Path.Combine(parent, "none");
            string f = Path.Combine(parent, "f.txt");
            File.WriteAllText(f, "F");

            // A missing source is handled differently by each helper: DirectoryCopy throws, while
            // CopyAll creates an empty target.
            Assert.Throws<DirectoryNotFoundException>(() => TVT.DirectoryCopy(none, Path.Combine(parent, "d1"), true));
            TVT.CopyAll(new DirectoryInfo(none), new DirectoryInfo(Path.Combine(parent, "d2")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(parent, "d2")));
            // renameDirectory does not throw on a missing source, but writes a renameDirectory
            // error line to the debug log.
            TVT.renameDirectory(none, Path.Combine(parent, "d3"));
            Assert.Contains("renameDirectory error", File.ReadAllText(Log(TVT)));

            Assert.False(TVT.copyFile(none, Path.Combine(parent, "g.txt")));
            // copyFile returns false for a missing source and also when source and target are the
            // same file.
            Assert.False(TVT.copyFile(f, f));
            Assert.False(TVT.renameFile(none, Path.Combine(parent, "g.txt")));
            // Deleting a missing folder still returns the empty string, and emptying a missing
            // folder creates it.
            Assert.Equal("", TVT.deleteDirectory(none, true));
            Assert.False(Directory.Exists(none));
            Assert.Equal("", TVT.deleteContentDirectory(none));
            Assert.True(Directory.Exists(none));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void CompressZipDirThenUnZipGivesTheFilesBack()
        {
            masterTVTClass TVT = Start(out string parent);
            string src = Path.Combine(parent, "src");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "contenu é");
            File.WriteAllText(Path.Combine(src, "Thumbs.db"), "T");
            // Zip entry times have a two-second resolution, so the even 10 seconds can come back
            // unchanged.
            File.SetLastWriteTime(Path.Combine(src, "a.txt"), new DateTime(2020, 5, 6, 7, 8, 10));
            string zip = Path.Combine(parent, "a.zip");
            TVT.CompressZipDir(zip, src);

            string dst = Path.Combine(parent, "dst");
            // UnZip creates dst, returns the empty string on success, restores the UTF-8 text and
            // write time, and Thumbs.db was not packed.
            Assert.Equal("", TVT.UnZip(zip, dst, 4096));
            Assert.Equal("contenu é", File.ReadAllText(dst + "\\a.txt"));
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 10), File.GetLastWriteTime(dst + "\\a.txt"));
            Assert.False(File.Exists(dst + "\\Thumbs.db"));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void UnZipStripsTheTvtoolsFolderAndUnZipOnlyTakesOneEntryOfIt()
        {
            masterTVTClass TVT = Start(out string parent);
            string zip = Path.Combine(parent, "p.zip");
            // The archive is built by hand with two entries under tvtools and one at the top, each
            // holding its own name as content.
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string n in new[] { "tvtools/a.txt", "tvtools/sub/b.txt", "c.txt" })
                {
                    zs.PutNextEntry(new ZipEntry(n));
                    byte[] b = System.Text.Encoding.UTF8.GetBytes(n);
                    zs.Write(b, 0, b.Length);
                }
            }
            string dst = Path.Combine(parent, "dst");
            // A leading tvtools/ is dropped from entry names, so tvtools/sub/b.txt lands in
            // dst\sub\b.txt; top-level entries are extracted as they are.
            Assert.Equal("", TVT.UnZip(zip, dst, 4096));
            Assert.Equal("tvtools/sub/b.txt", File.ReadAllText(dst + "\\sub\\b.txt"));
            Assert.Equal("c.txt", File.ReadAllText(dst + "\\c.txt"));

            string one = Path.Combine(parent, "one");
            // UnZipOnly extracts the one entry inside tvtools that matches the path, with case
            // ignored and backslash as separator. It returns false for c.txt outside tvtools and
            // for an absent name.
            Assert.True(TVT.UnZipOnly(zip, one, 4096, "SUB\\b.txt"));
            Assert.Equal("tvtools/sub/b.txt", File.ReadAllText(one + "\\sub\\b.txt"));
            Assert.False(File.Exists(one + "\\a.txt"));
            Assert.False(TVT.UnZipOnly(zip, one, 4096, "c.txt"));
            Assert.False(TVT.UnZipOnly(zip, one, 4096, "z.txt"));

            // For a missing archive, UnZip returns an error text naming it, while UnZipOnly
            // throws.
            Assert.Contains("nope.zip", TVT.UnZip(Path.Combine(parent, "nope.zip"), dst, 4096));
            Assert.Throws<FileNotFoundException>(() => TVT.UnZipOnly(Path.Combine(parent, "nope.zip"), one, 4096, "a.txt"));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void StringCompressionsRoundTrip()
        {
            masterTVTClass TVT = Start(out string parent);
            // The empty string and a long text with ¤, accents and CRLF go through each of the
            // three compression pairs.
            foreach (string t in new[] { "", "Bonjour ¤ été\r\n" + string.Join(",", Enumerable.Range(0, 50000)) })
            {
                Assert.Equal(t, TVT.DecompressString(TVT.CompressString(t)));
                Assert.Equal(t, TVT.unzipString(TVT.zipString(t)));
                Assert.Equal(t, TVT.unzipString2(TVT.zipString2(t)));
            }
            Directory.Delete(parent, true);
        }

        [Fact]
        public void ObjectsAreSerialisedToAFileAndToAString()
        {
            masterTVTClass TVT = Start(out string parent);
            GeneralParams gp = new GeneralParams();
            gp.com = 3;
            gp.command1 = "été <¤>";
            gp.listi = new List<int> { 4, 5 };
            string f = TVT.TVToolsDir + "\\prive\\temp\\gp.xml";
            // SerializeObject with a path writes XML to the file; without one it returns the XML
            // text. Both forms read back with the same values.
            TVT.SerializeObject(gp, f);
            GeneralParams fromFile = (GeneralParams)TVT.DeserializeObject(f, new GeneralParams());
            GeneralParams fromString = (GeneralParams)TVT.DeserializeObjectString(TVT.SerializeObject(gp), new GeneralParams());
            foreach (GeneralParams back in new[] { fromFile, fromString })
            {
                Assert.Equal(3, back.com);
                Assert.Equal("été <¤>", back.command1);
                Assert.Equal(new[] { 4, 5 }, back.listi);
            }

            // Serialising a Dictionary to the same file leaves the earlier content readable, so
            // com is still 3.
            TVT.SerializeObject(new Dictionary<string, int>(), f);
            Assert.Equal(3, ((GeneralParams)TVT.DeserializeObject(f, new GeneralParams())).com);

            GeneralParams given = new GeneralParams();
            // On a missing file or malformed text, the deserialisers return the very instance
            // passed in, while the OrNull variant returns null.
            Assert.Same(given, TVT.DeserializeObject(f + "x", given));
            Assert.Same(given, TVT.DeserializeObjectString("<generalParams", given));
            Assert.Null(TVT.DeserializeObjectStringOrNull("<generalParams", given));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void MessagesAreReadByNumberAndCivilitiesFromThem()
        {
            masterTVTClass TVT = Start(out string parent);
            Assert.Equal("messages file not loaded", TVT.getMessage(1));
            messageFile mf = new messageFile();
            // Each entry is a number, a comma and the text; entry 1754 adds a second comma, which
            // getMessage keeps in the returned text.
            for (int i = 0; i < 2000; i++) mf.mil.Add(i + ",texte " + i + (i == 1754 ? ", suite" : ""));
            string f = TVT.TVToolsDir + "\\messages.xml";
            TVT.SerializeObject(mf, f);
            TVT.chargeMessage(f);

            Assert.Equal("texte 12", TVT.getMessage(12));
            Assert.Equal("texte 1754, suite", TVT.getMessage(1754));
            // Numbers outside the loaded range 0-1999 give the empty string.
            Assert.Equal("", TVT.getMessage(-1));
            Assert.Equal("", TVT.getMessage(2000));
            // getCivilite maps 0 to message 1753, 1 and 2 to 1754, 3 to 1913, and 4 to the empty
            // string.
            Assert.Equal(new[] { "texte 1753", "texte 1754, suite", "texte 1754, suite", "texte 1913", "" },
                Enumerable.Range(0, 5).Select(TVT.getCivilite));

            // A failed load of a missing file drops the messages loaded before.
            TVT.chargeMessage(f + "x");
            Assert.Equal("messages file not loaded", TVT.getMessage(12));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void PlayerPCsComeFromTheDstFilesUnderTheMasterLevel()
        {
            masterTVTClass TVT = Start(out string parent);
            List<ScheduleLevels> l = TVT.tvt.list_sll;
            // list_sll starts with one level, and without a prive\Distants folder nothing is
            // added.
            TVT.getPlayerPCList(ref l, 5, TVT.TVToolsDir);
            Assert.Single(l);

            string distants = TVT.TVToolsDir + "\\prive\\Distants";
            Directory.CreateDirectory(distants);
            // Only .dst files count. Each line splits at its first comma into name and value, so
            // the url value keeps its second comma; the line without a comma is skipped.
            File.WriteAllText(Path.Combine(distants, "Salle A.dst"), "ip,10.0.0.5\nsans virgule\nurl,http://a,b\n");
            File.WriteAllText(Path.Combine(distants, "notes.txt"), "ip,x");
            TVT.getPlayerPCList(ref l, 5, TVT.TVToolsDir);

            Assert.Equal(2, l.Count);
            ScheduleLevels pc = l[1];
            // The new entry is named after the file without extension, has compteur -1, takes the
            // first level's compteur as level and gets the passed company ID 5.
            Assert.Equal(new object[] { "Salle A", -1, l[0].compteur, 5 }, new object[] { pc.name, pc.compteur, pc.level, pc.company_ID });
            Assert.Equal(new[] { "ip", "url" }, pc.playerPCParamsCom);
            Assert.Equal(new[] { "10.0.0.5", "http://a,b" }, pc.playerPCParamsVal);

            ScheduleLevels missing = new ScheduleLevels();
            missing.name = "absent";
            // For a name with no .dst file, the parameter arrays stay null.
            TVT.PlayerPCLoad(ref missing, TVT.TVToolsDir);
            Assert.Null(missing.playerPCParamsCom);
            Directory.Delete(parent, true);
        }

        [Fact]
        public void SimpleSearchWritesItsJobAndReadsTheAnswerOnce()
        {
            masterTVTClass TVT = Start(out string parent);
            string jobs = TVT.TVToolsLocalDirectory + "\\prive\\dotNET\\doSimpleSearch\\jobs\\";
            // DoSimpleSearch deletes this stale answer before writing its job, so an old result
            // cannot be read as the new one.
            File.WriteAllText(jobs + "answer_4.xml", "ancienne");
            TVT.DoSimpleSearch(4, "plage", 1);

            Assert.False(File.Exists(jobs + "answer_4.xml"));
            GeneralParams job = new GeneralParams().load(jobs + "config_4.xml");
            // The job holds command 1, the IDs folder, the search text, the flag, and with flag 1
            // the videos folder; with flag 0 command3 is empty.
            Assert.Equal(new object[] { 1, TVT.TVToolsDir + "\\IDs", "plage", 1, TVT.VideosDir },
                new object[] { job.com, job.command1, job.command2, job.var1, job.command3 });
            Assert.Null(TVT.DoSimpleSearchRes(4));

            GeneralParams answer = new GeneralParams();
            answer.listi = new List<int> { 12, 30 };
            answer.write(jobs + "answer_4.xml");
            // A valid answer returns its listi once and is then consumed, so the next call gets
            // null, as it did before any answer existed.
            Assert.Equal(new[] { 12, 30 }, TVT.DoSimpleSearchRes(4));
            Assert.Null(TVT.DoSimpleSearchRes(4));

            TVT.DoSimpleSearch(4, "x", 0);
            Assert.Equal("", new GeneralParams().load(jobs + "config_4.xml").command3);
            File.WriteAllText(jobs + "answer_4.xml", "illisible");
            // An unreadable answer also gives null and is deleted.
            Assert.Null(TVT.DoSimpleSearchRes(4));
            Assert.False(File.Exists(jobs + "answer_4.xml"));
            Directory.Delete(parent, true);
        }
    }
}
