/*
 * Exercises the file helpers of masterTVTClass on a throwaway data folder made by
 * MasterTVTClassTests.Start. Covered here: media typing, and copying, renaming and deleting a
 * video together with the derived files kept under temp beside it. Also covered: listing an ID's
 * pictures and attachments, moving media, per-ID message lists, reading XMLTV channels and room
 * occupancy statistics. Each test deletes its parent folder at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class MasterTVTClassFilesTests
    {
        static readonly string[] derives = { "_mp4.jpg", "_mp4_orig.jpg", "_mp4.wmv", "_mp4.mp4", "_mp4.txt", ".txt", "_pdfprop.txt", "_mp4_encrypted.txt", "_md5.txt" };

        [Fact]
        public void MediaTypeComesFromTheExtension()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            // The type follows the extension, with case ignored. jpg and psd give 2, mp3 gives 3,
            // pdf and docx give 4, while mp4, an unknown extension and a name without one all give
            // 1.
            Assert.Equal(new[] { 2, 2, 3, 4, 4, 1, 1, 1 },
                new[] { "a.JPG", "b.psd", "c.mp3", "d.pdf", "e.Docx", "f.mp4", "g.xyz", "sans" }.Select(TVT.retourneTypeMedia));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void AVideoIsCopiedRenamedAndDeletedWithItsDerivedFiles()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            string vids = Path.Combine(TVT.TVToolsDir, "vids");
            Directory.CreateDirectory(vids);
            string clip = Path.Combine(vids, "clip.mp4");
            File.WriteAllText(clip, "V");
            foreach (string d in derives) File.WriteAllText(vids + "\\temp\\clip" + d, d);

            // Copy returns 0 and duplicates every derived file under the base name copie. Rename
            // returns 0, moves the video and renames its derived files from clip to nouveau,
            // leaving none under clip.
            Assert.Equal(0, TVT.copyVideoFile(clip, Path.Combine(vids, "copie.mp4")));
            Assert.Equal(0, TVT.renameVideoFile(clip, "nouveau.mp4"));
            Assert.False(File.Exists(clip));
            Assert.Equal("V", File.ReadAllText(Path.Combine(vids, "nouveau.mp4")));
            foreach (string d in derives)
            {
                Assert.Equal(d, File.ReadAllText(vids + "\\temp\\copie" + d));
                Assert.Equal(d, File.ReadAllText(vids + "\\temp\\nouveau" + d));
                Assert.False(File.Exists(vids + "\\temp\\clip" + d));
            }

            // Deleting copie.mp4 with flag 1 removes the video and all its copie derived files,
            // but leaves those of nouveau.
            TVT.deleteVideoFile(Path.Combine(vids, "copie.mp4"), 1);
            Assert.False(File.Exists(Path.Combine(vids, "copie.mp4")));
            Assert.DoesNotContain(derives, d => File.Exists(vids + "\\temp\\copie" + d));
            Assert.True(File.Exists(vids + "\\temp\\nouveau_mp4.jpg"));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void AVideoIsNeitherCopiedNorRenamedOntoAnotherOrFromNothing()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            string a = Path.Combine(TVT.TVToolsDir, "a.mp4");
            string b = Path.Combine(TVT.TVToolsDir, "b.mp4");
            File.WriteAllText(a, "A");
            File.WriteAllText(b, "B");
            // The value -1 means nothing was done: copying or renaming onto an existing file, or
            // from a missing source, is refused. So b keeps B and y.mp4 never appears.
            Assert.Equal(-1, TVT.copyVideoFile(a, b));
            Assert.Equal(-1, TVT.renameVideoFile(a, "b.mp4"));
            Assert.Equal(-1, TVT.copyVideoFile(Path.Combine(TVT.TVToolsDir, "x.mp4"), Path.Combine(TVT.TVToolsDir, "y.mp4")));
            Assert.Equal(-1, TVT.renameVideoFile(Path.Combine(TVT.TVToolsDir, "x.mp4"), "y.mp4"));
            Assert.Equal("B", File.ReadAllText(b));
            Assert.False(File.Exists(Path.Combine(TVT.TVToolsDir, "y.mp4")));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void PicturesAndAttachedFilesOfAnID()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            string ids = TVT.TVToolsDir + "\\IDs";
            string pict = ids + "\\7\\pictures";
            // The result is null both when the pictures folder is missing and when it exists but
            // holds no files.
            Assert.Null(TVT.testeSiDirectoryPicturesExiste(7, TVT.TVToolsDir));
            Directory.CreateDirectory(pict);
            Assert.Null(TVT.testeSiDirectoryPicturesExiste(7, TVT.TVToolsDir));
            foreach (string d in new[] { "sub", "temp" }) Directory.CreateDirectory(Path.Combine(pict, d));
            foreach (string n in new[] { "a.jpg", "B.PNG", "c.txt", "~d.jpg", "Thumbs.db", "f.cos", "sub/g.gif", "temp/h.jpg" })
                File.WriteAllText(Path.Combine(pict, n), n);
            // Only images are listed, relative to pictures and with / as separator. Subfolders are
            // searched except temp; c.txt, ~d.jpg, Thumbs.db and f.cos are left out.
            Assert.Equal(new[] { "B.PNG", "a.jpg", "sub/g.gif" }, TVT.testeSiDirectoryPicturesExiste(7, TVT.TVToolsDir).OrderBy(s => s, StringComparer.Ordinal));

            Assert.Empty(TVT.chercheListeFichiersAttaches(ids, 8));
            string fiche = ids + "\\8";
            foreach (string d in new[] { "docs", "pictures", "temp" }) Directory.CreateDirectory(Path.Combine(fiche, d));
            foreach (string n in new[] { "r.pdf", "fiche.txt", "~x.doc", "desktop.ini", "docs/s.docx", "pictures/p.jpg", "temp/t.txt" })
                File.WriteAllText(Path.Combine(fiche, n), n);
            // Attachments are searched recursively from the ID folder, skipping pictures, temp,
            // fiche.txt, ~x.doc and desktop.ini. A missing ID folder gave an empty list rather
            // than null.
            Assert.Equal(new[] { "docs/s.docx", "r.pdf" }, TVT.chercheListeFichiersAttaches(ids, 8).OrderBy(s => s, StringComparer.Ordinal));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void AMediaFileMovesOnlyOntoAFreeName()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            string m = TVT.VideosDir + "\\m.mp4";
            string dest = TVT.TVToolsDir + "\\Medias\\sub\\m.mp4";
            File.WriteAllText(m, "1");
            // The move creates the missing Medias\sub folders of dest first.
            Assert.True(TVT.moveMediaItems(m, dest));
            Assert.Equal("1", File.ReadAllText(dest));
            Assert.True(TVT.moveMediaItems(m, dest));
            File.WriteAllText(m, "2");
            // Once dest exists, moving a new m onto it returns false and leaves both dest's
            // content 1 and m in place; the repeat call just before still returned true.
            Assert.False(TVT.moveMediaItems(m, dest));
            Assert.Equal("1", File.ReadAllText(dest));
            Assert.True(File.Exists(m));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void IPTVMessagesAreAddedToTheListOfEachID()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            GeneralParams gp = new GeneralParams();
            gp.var2 = 42;
            gp.listi = new List<int> { 3, 5 };
            // Each call appends message var2 to File_<id>.xml for every id in listi, so ID 3
            // collects 42 then 43 and ID 5 gets only 42. The call with default parameters changes
            // neither list.
            TVT.gereIPTVMessageList(TVT.TVToolsDir, gp);
            gp.var2 = 43;
            gp.listi = new List<int> { 3 };
            TVT.gereIPTVMessageList(TVT.TVToolsDir, gp);
            TVT.gereIPTVMessageList(TVT.TVToolsDir, new GeneralParams());

            string ids = TVT.TVToolsDir + "\\IPTVMessages\\IDs\\File_";
            Assert.Equal(new[] { 42, 43 }, new IPTVML().load(ids + "3.xml").Items.Select(i => i.num));
            Assert.Equal(new[] { 42 }, new IPTVML().load(ids + "5.xml").Items.Select(i => i.num));
            // Each line-break form (CRLF, a lone CR and a lone LF) becomes a single ¤, and null
            // maps to the empty string.
            Assert.Equal("a¤b¤c¤d", TVT.transformeCRLF("a\r\nb\rc\nd"));
            Assert.Equal("", TVT.transformeCRLF(null));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void XMLTVGivesEachChannelOnceWithItsNames()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            string f = Path.Combine(parent, "tv.xml");
            File.WriteAllText(f, "<?xml version=\"1.0\"?><!DOCTYPE tv SYSTEM \"xmltv.dtd\"><tv>"
                + "<channel id=\"C1.fr\"><display-name>TF1</display-name><display-name lang=\"en\">TF One</display-name><icon src=\"i\"/></channel>"
                + "<channel id=\"C2.fr\"><display-name>France 2</display-name></channel><channel><display-name>sans id</display-name></channel>"
                + "<programme channel=\"C1.fr\" start=\"20240101\"><title>t</title></programme></tv>");
            // One XMLTVChannel per channel element that has an id, in file order, with its display
            // names gathered in channels. The id-less channel and the programme are ignored, and a
            // missing file gives an empty list.
            List<XMLTVChannel> l = TVT.loadXMLTV(f);
            Assert.Equal(new[] { "C1.fr", "C2.fr" }, l.Select(c => c.sid));
            Assert.Equal(new[] { "TF1", "TF One" }, l[0].channels);
            Assert.Empty(TVT.loadXMLTV(f + "x"));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void RoomStatisticsCountOpenDaysAndFillHoursAndDays()
        {
            masterTVTClass TVT = MasterTVTClassTests.Start(out string parent);
            roomStatsDemand rsd = new roomStatsDemand();
            rsd.idRoom = 9;
            rsd.dtStart = new DateTime(2024, 1, 1);
            rsd.dtEnd = new DateTime(2024, 1, 15);
            // From Monday 1 to Monday 15 January the count is the ten weekdays before the end
            // date. Each open day contributes 540 minutes, 9h to 18h.
            Assert.Equal(10, TVT.getRoomStatsNbreJours(rsd));
            Assert.Equal(10 * 540, TVT.getRoomStatsTotalMinutes(rsd));
            Assert.Null(TVT.makeRoomStats(rsd).tab);

            rsd.rsl = new List<RoomStat> {
                new RoomStat { hdeb = 570, hfin = 660, jour = 1 },      // lundi 9h30-11h
                new RoomStat { hdeb = 480, hfin = 600, jour = 3 },      // mercredi 8h-10h, compté de 9h
                new RoomStat { hdeb = 1020, hfin = 1200, jour = 5 },    // vendredi 17h-20h, compté jusqu'à 18h
                new RoomStat { hdeb = 615, hfin = 630, jour = 2 },      // mardi 10h15-10h30
                new RoomStat { hdeb = 600, hfin = 700, jour = 6 },      // samedi 10h-11h40
            };
            roomStatsResult r = TVT.makeRoomStats(rsd);
            Assert.Equal("", r.error);
            Assert.Equal(225, r.totalMinutes);
            // tab holds minutes per hour from 9h, clipped to 9h-18h. Hour 9 gets 30 from Monday
            // plus 60 from Wednesday, hour 10 gets 60 plus Tuesday's 15, and index 8 gets Friday's
            // 17h-18h. Saturday is ignored, so the total is 225.
            Assert.Equal(new[] { 90, 75, 0, 0, 0, 0, 0, 0, 60, 0 }, r.tab);
            // tabj holds minutes per weekday, Monday first.
            Assert.Equal(new[] { 90, 15, 60, 0, 60 }, r.tabj);
            Assert.All(r.drs, d => Assert.Equal(9, d.id));

            // With week set, all seven days count, so the period has 14 days and Saturday joins
            // the totals.
            rsd.rsp.week = true;
            Assert.Equal(14, TVT.getRoomStatsNbreJours(rsd));
            r = TVT.makeRoomStats(rsd);
            Assert.Equal(325, r.totalMinutes);
            // Saturday's 10h-11h40 adds 60 to hour 10 and 40 to hour 11, raising the total to 325.
            Assert.Equal(new[] { 90, 135, 40, 0, 0, 0, 0, 0, 60, 0 }, r.tab);
            // tabj now has seven entries indexed by jour, and Saturday adds its 100 minutes at
            // index 6.
            Assert.Equal(new[] { 0, 90, 15, 60, 0, 60, 100 }, r.tabj);
            Directory.Delete(parent, true);
        }
    }
}
