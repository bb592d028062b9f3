/*
 * Round-trips the program's model objects through files and strings and checks that what comes
 * back matches. The objects covered are myXML database descriptions (with their record order,
 * weights and time conditions), XMLDesign pages whose objects are stored as nested Base64, PDF
 * settings, design lists, booking error logs, sync registries and configuration files. It also
 * pins the arithmetic of the planner's hour blocks. xUnit builds a new instance for each test, so
 * the constructor gives every test its own empty temporary directory and Dispose removes it with
 * everything written inside. Col, Doc and Playlist assemble in-memory myXML documents column by
 * column, each column a myField holding one myRecord per row.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class ModelFilesTests : IDisposable
    {
        // with its ending '/', the program's own '\\' paths stay inside the directory
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";

        public ModelFilesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Deleting recursively takes every file the tests write under the directory with it;
            // files written to the working directory are not covered here and are removed by the
            // test that makes them.
            Directory.Delete(dir, true);
        }

        private static myField Col(string name, params string[] values)
        {
            // One record per value, in the given order, so the nth value of each column forms row
            // n of the document.
            myField f = new myField { name = name, type = "string" };
            foreach (string v in values) f.records.Add(new myRecord { val = v });
            return f;
        }

        private static myXML Doc(params myField[] fields)
        {
            myXML x = new myXML();
            x.fields.AddRange(fields);
            return x;
        }

        // the columns refaitWeightList reads: tvtdb, tvtid, tvtcond and validate at their places
        private static myXML Playlist(string[] conds, string[] validate)
        {
            // Row numbers 1..n serve as id, name and tvtorder, so the weight list read back in the
            // test names rows by these strings; columns the code does not need are filled with
            // empty strings.
            string[] ids = Enumerable.Range(1, conds.Length).Select(i => i.ToString()).ToArray();
            string[] none = ids.Select(i => "").ToArray();
            return Doc(Col("id", ids), Col("tvtdb", none), Col("tvtid", none), Col("name", ids), Col("tvtorder", ids),
                Col("tvtcond", conds), Col("f6", none), Col("f7", none), Col("validate", validate));
        }

        private static string Base64(string s)
        {
            // Design files keep their object payloads as Base64 of UTF-8 text, so the tests build
            // them the same way, nesting one call inside another for text objects.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        // ---- 29 myXML
        [Fact]
        public void MyXmlSavedToAFileLoadsBackItsRecordsInOrder()
        {
            // tvtorder 3, 1, 2 means the loaded rows come back sorted by it: row 2 (b) first, then
            // row 3 (c), then row 1 (a), which is why the id set on b and the flags set on c
            // reappear at positions 0 and 1.
            myXML x = Doc(Col("id", "1", "2", "3"), Col("name", "a", "b", "c"), Col("validate", "true", "true", ""),
                Col("price", "", "", ""), Col("tvtorder", "3", "1", "2"));
            x.title = "Menu";
            x.var4 = "model";
            x.fields[1].records[1].id = 42;
            x.fields[1].records[2].mfl = true;
            x.fields[1].records[2].mval = "c2";
            string file = Path.Combine(dir, "db.xml");
            // saveMyXML reports its outcome through error, so an empty string is the success
            // check.
            x.saveMyXML(file);
            Assert.Equal("", x.error);

            myXML y = new myXML().loadMyXML(file);
            Assert.Equal("Menu", y.title);
            // var5 was never set, yet the load is expected to yield "1"; the test pins that value.
            Assert.Equal("1", y.var5);
            Assert.Equal(new[] { "b", "c", "a" }, y.fields[1].records.Select(r => r.val));
            Assert.Equal(42, y.fields[1].records[0].id);
            // After the same reordering the validate values true, true, empty become true, empty,
            // true, and the empty one is expected back as false.
            Assert.Equal(new[] { "true", "false", "true" }, y.fields[2].records.Select(r => r.val));
            Assert.True(y.fields[1].records[1].mfl);
            Assert.Equal("c2", y.fields[1].records[1].mval);
        }

        [Fact]
        public void MyXmlStringFormKeepsTheSubFieldsOfAFieldAndItsType()
        {
            myXML x = Doc(Col("id", "7"));
            myField lines = new myField { name = "lines", type = "list" };
            lines.fields.Add(new myField { name = "a", type = "string" });
            lines.fields.Add(new myField { name = "b", type = "string" });
            myRecordL sub = new myRecordL();
            sub.records.Add(new myRecord { val = "x" });
            sub.records.Add(new myRecord { val = "y", id = 5 });
            myRecord r = new myRecord();
            r.recordls.Add(sub);
            lines.records.Add(r);
            x.fields.Add(lines);

            // The string form is written with both flags false; the sub-field names of a list
            // field, its type and the nested recordls rows, including a non-zero id, must all
            // survive it.
            myXML y = new myXML().loadMyXMLFromString(x.saveMyXMLToString(false, false));
            Assert.Equal("list", y.fields[1].type);
            Assert.Equal(new[] { "a", "b" }, y.fields[1].fields.Select(f => f.name));
            Assert.Equal(new[] { "x", "y" }, y.fields[1].records[0].recordls[0].records.Select(v => v.val));
            Assert.Equal(5, y.fields[1].records[0].recordls[0].records[1].id);
        }

        [Fact]
        public void MyXmlOrderIndexRenumbersDuplicatesOnlyWhenAsked()
        {
            myXML one = Doc(Col("id", "5"), Col("tvtorder", "0"));
            // A lone row gets null back, yet its order 0 is still rewritten to 1 in place, so even
            // this call changes the document.
            Assert.Null(one.construitTableau(2));
            Assert.Equal("1", one.fields[1].records[0].val);

            myXML x = Doc(Col("id", "1", "2", "3"), Col("tvtorder", "2", "2", "1"));
            // Orders 2, 2, 1 come back sorted as 1, 2, 2; without the second argument the
            // duplicate is left alone and updatedOrders stays false.
            Assert.Equal(new[] { 1, 2, 2 }, x.construitTableau(2).Select(o => o.order));
            Assert.False(x.updatedOrders);
            // With renumbering, the row with order 1 (id 3) leads and the two duplicates become 2
            // and 3, which sets updatedOrders.
            var renumbered = x.construitTableau(2, true);
            Assert.Equal(3, renumbered[0].id);
            Assert.Equal(new[] { 1, 2, 3 }, renumbered.Select(o => o.order));
            Assert.True(x.updatedOrders);
        }

        [Fact]
        public void MyXmlWeightListRepeatsActiveRecordsByTheirWeight()
        {
            // Row 1 has weight 3 and row 2 the default of one, giving 1,1,1,2; row 3 has weight 2
            // but an empty validate, so it is left out. Only the counts are checked, not the order
            // within the list.
            myXML x = Playlist(new[] { "wg:3,st:0", "", "wg:2" }, new[] { "true", "true", "" });
            x.refaitWeightList();
            Assert.Equal(new[] { "1", "1", "1", "2" }, x.weightList.Split(',').OrderBy(s => s));

            // When no active row has a weight above 1, the list is expected to stay empty rather
            // than name each row once.
            myXML noWeight = Playlist(new[] { "wg:1", "" }, new[] { "true", "true" });
            noWeight.refaitWeightList();
            Assert.Equal("", noWeight.weightList);
        }

        [Fact]
        public void MyXmlTimeConditionsAreReadAndAnEmptyRangeIsDroppedOnSave()
        {
            // One string exercises every key: dates are read day/month/year, a bad value such as
            // st:x does not replace the earlier 480, and bare dates without a key are gathered
            // into customDates.
            timeConditions c = new myXML().prendConditions("st:480,et:1080,sd:1/2/2024,ed:31/12/2024,wg:2,jj:65,dur:30,setMD:1,hidden:1,st:x,25/12/2024,1/1/2025");
            Assert.Equal((480, 1080, 2, 30, 1, 1), (c.st, c.et, c.wg, c.dur, c.setMD, c.hidden));
            Assert.Equal(new DateTime(2024, 2, 1), c.sd);
            Assert.Equal(new DateTime(2024, 12, 31), c.ed);
            // jj:65 sets the first and last of the seven day flags, matching 65 = 1 + 64.
            Assert.Equal(new[] { true, false, false, false, false, false, true }, c.days);
            Assert.Equal("25/12/2024,1/1/2025", c.customDates);
            // An empty condition string parses to defaults, with st at 0.
            Assert.Equal(0, new myXML().prendConditions("").st);

            myXML empty = Doc(Col("id", "1"));
            // Equal st and et of 400 are expected to vanish on save while 300 and 300 survive;
            // both outcomes are fixed here, so a change to that rule fails this test.
            empty.tvtcond = "st:400,et:400";
            Assert.Equal("", new myXML().loadMyXMLFromString(empty.saveMyXMLToString(false, false)).tvtcond);
            myXML kept = Doc(Col("id", "1"));
            kept.tvtcond = "st:300,et:300";
            Assert.Equal("st:300,et:300", new myXML().loadMyXMLFromString(kept.saveMyXMLToString(false, false)).tvtcond);
        }

        [Fact]
        public void MyXmlLoadAndSaveReportTheirErrors()
        {
            myXML x = new myXML();
            // A missing file and truncated XML both give null with a message in error; a
            // well-formed file whose root is not TVTDatabase also gives null.
            Assert.Null(x.loadMyXML(Path.Combine(dir, "none.xml")));
            Assert.NotEqual("", x.error);
            myXML y = new myXML();
            Assert.Null(y.loadMyXMLFromString("<?xml version=\"1.0\"?><TVTDatabase>"));
            Assert.NotEqual("", y.error);
            Assert.Null(new myXML().loadMyXMLFromString("<?xml version=\"1.0\"?><Other><title>t</title></Other>"));

            myXML z = Doc(Col("id", "1"));
            // The missing subfolder is not created by saveMyXML; the failure shows only in error
            // and no file is left behind.
            string file = Path.Combine(dir, "missing", "db.xml");
            z.saveMyXML(file);
            Assert.NotEqual("", z.error);
            Assert.False(File.Exists(file));
        }

        // ---- 30 XMLDesign
        [Fact]
        public void XmlDesignSavedLoadsBackWithItsObjectsDecoded()
        {
            XMLDesign d = new XMLDesign();
            XMLDesignPages page = new XMLDesignPages { nbreObjet = 2 };
            // Core holds Base64 of the inner object's XML; for the text object the RTF and HTML
            // inside are Base64 again, so loading has to decode two levels, and the accented RTF
            // checks that UTF-8 survives.
            page.objets.Add(new XMLDesignObject { typeObjet = 1, Core = Base64("<XMLDesignFond></XMLDesignFond>") });
            page.objets.Add(new XMLDesignObject { typeObjet = 6, Core = Base64("<XMLDesignTexte><RTF>" + Base64("{\\rtf1 été}") + "</RTF><HTML>" + Base64("<b>hi</b>") + "</HTML></XMLDesignTexte>") });
            d.page.Add(page);
            d.xmlBDD.Add(new XMLBDD { Core = Base64("<XMLDesignBDD></XMLDesignBDD>") });
            string file = dir + "\\Designs\\design.xml";
            d.save(file);
            Assert.Equal("", d.error);

            XMLDesign l = new XMLDesign();
            // load returns a new object rather than filling l, while the error message is left on
            // l, the instance load was called on.
            XMLDesign r = l.load(file);
            Assert.Equal("", l.error);
            Assert.IsType<XMLDesignFond>(r.page[0].objets[0].objg);
            XMLDesignTexte t = Assert.IsType<XMLDesignTexte>(r.page[0].objets[1].objg);
            Assert.Equal("{\\rtf1 été}", t.decodedRTF);
            Assert.Equal("<b>hi</b>", t.decodedHTML);
            Assert.NotNull(r.xmlBDD[0].xmlDesignBDD);
        }

        [Fact]
        public void XmlDesignLoadReportsAMissingFileAndABadObject()
        {
            XMLDesign l = new XMLDesign();
            Assert.Null(l.load(Path.Combine(dir, "none.xml")));
            Assert.StartsWith("fail to load", l.error);

            XMLDesign d = new XMLDesign();
            XMLDesignPages page = new XMLDesignPages { nbreObjet = 2 };
            page.objets.Add(new XMLDesignObject { typeObjet = 1, Core = Base64("<XMLDesignFond></XMLDesignFond>") });
            // A Core that is not Base64 fails only its own object: load still returns the design
            // with an error starting "fail to load", decodes the good object and leaves objg null
            // for the bad one.
            page.objets.Add(new XMLDesignObject { typeObjet = 6, Core = "not base64!" });
            d.page.Add(page);
            string file = dir + "\\bad.xml";
            d.save(file);
            XMLDesign b = new XMLDesign();
            XMLDesign r = b.load(file);
            Assert.StartsWith("fail to load", b.error);
            Assert.IsType<XMLDesignFond>(r.page[0].objets[0].objg);
            Assert.Null(r.page[0].objets[1].objg);
        }

        [Fact]
        public void PdfSettingsAndDesignListAreWrittenThenLoaded()
        {
            // Each settings class writes itself to a path and loads from one, returning a new
            // object on success and null when the file is missing.
            new TVToolsPDFVSettings { dpi = 96, pdfName = "a.pdf", end = 3 }.write(Path.Combine(dir, "pdf.xml"));
            TVToolsPDFVSettings p = new TVToolsPDFVSettings().load(Path.Combine(dir, "pdf.xml"));
            Assert.Equal((96, "a.pdf", 3), (p.dpi, p.pdfName, p.end));

            DesignList dl = new DesignList();
            dl.itemList.Add(new DesignListItem { name = "d1", date = "2024-01-02" });
            dl.write(Path.Combine(dir, "list.xml"));
            DesignListItem item = new DesignList().load(Path.Combine(dir, "list.xml")).itemList.Single();
            Assert.Equal(("d1", "2024-01-02"), (item.name, item.date));

            Assert.Null(new TVToolsPDFVSettings().load(Path.Combine(dir, "none.xml")));
            Assert.Null(new DesignList().load(Path.Combine(dir, "none.xml")));
        }

        // ---- 32 booking errors and sync registries
        [Fact]
        public void BookingErrorsAreLoggedEachToItsFileAndReadBack()
        {
            // ajouteErreur is static and writes into the working directory, not the test folder,
            // so files present before the calls are noted and only new ones are checked, then
            // deleted in finally even when an assertion fails.
            string[] before = Directory.GetFiles(".", "errorJobs*");
            TVTBookingErrors.ajouteErreur(1, 2, 3, "Salle A", "The server is temporarily unavailable", 0, "Exchange", "Siège");
            TVTBookingErrors.ajouteErreur(1, 2, 4, "Salle B", "Access denied", 0, "Exchange", "Siège");
            // Two calls are expected to make two files, one per error.
            string[] made = Directory.GetFiles(".", "errorJobs*").Except(before).ToArray();
            try
            {
                Assert.Equal(2, made.Length);
                // Each file holds a single element; sorting by idRoom, the third argument, puts
                // Salle A before Salle B.
                TVTBookingErrorElt[] elts = made.Select(f => new TVTBookingErrors().load(f).Elts.Single()).OrderBy(e => e.idRoom).ToArray();
                // The unavailable-server message is expected to give type 1 and the access error
                // type 0, and BatName comes from the last argument.
                Assert.Equal(("Salle A", 1, "Siège"), (elts[0].name, elts[0].type, elts[0].BatName));
                Assert.Equal(("Salle B", 0, "Access denied"), (elts[1].name, elts[1].type, elts[1].error));
            }
            finally
            {
                foreach (string f in made) File.Delete(f);
            }
        }

        [Fact]
        public void BookingSyncAndGoogleSyncRegistriesAreWrittenThenLoaded()
        {
            // Program.Start supplies the masterTVTClass whose SerializeObject and
            // DeserializeObject handle the classes that have no write and load of their own here.
            masterTVTClass TVT = Program.Start(dir);
            TELREVEXBookingSynchro bs = new TELREVEXBookingSynchro { mailForReport = "report@example.com" };
            bs.BElts.Add(new TELREVEXBookingSynchroElt { id = 1, name = "A-B", bookingID1 = 2, roomID1 = 3, bookingID2 = 4, roomID2 = 5 });
            bs.write(Path.Combine(dir, "sync.xml"));
            TELREVEXBookingSynchro bs2 = new TELREVEXBookingSynchro().load(Path.Combine(dir, "sync.xml"));
            Assert.Equal("report@example.com", bs2.mailForReport);
            Assert.Equal(("A-B", 3, 5), (bs2.BElts[0].name, bs2.BElts[0].roomID1, bs2.BElts[0].roomID2));

            TELREVEXBookingAllGoogleSync gs = new TELREVEXBookingAllGoogleSync();
            gs.Elts.Add(new TELREVEXBookingAllGoogleSyncElt { id = 1, name = "cal", token = "tok", directoryId = "dir1", done = true });
            TVT.SerializeObject(gs, Path.Combine(dir, "google.xml"));
            TELREVEXBookingAllGoogleSyncElt g = ((TELREVEXBookingAllGoogleSync)TVT.DeserializeObject(Path.Combine(dir, "google.xml"), new TELREVEXBookingAllGoogleSync())).Elts.Single();
            Assert.Equal(("tok", "dir1", true), (g.token, g.directoryId, g.done));

            TVTBookingSynchroErrors se = new TVTBookingSynchroErrors();
            se.BElts.Add(new TVTBookingSynchroErrorsElt { id = 1, bookingID1 = 2, title1 = "x" });
            se.write(Path.Combine(dir, "conflicts.xml"));
            TVTBookingSynchroErrors se2 = new TVTBookingSynchroErrors().load(Path.Combine(dir, "conflicts.xml"));
            // As far as this test shows, compare matches a stored element field by field: the same
            // id, booking and title give true, a different title gives false.
            Assert.True(se2.compare(new TVTBookingSynchroErrorsElt { id = 1, bookingID1 = 2, title1 = "x" }));
            Assert.False(se2.compare(new TVTBookingSynchroErrorsElt { id = 1, bookingID1 = 2, title1 = "y" }));
        }

        [Fact]
        public void BookingRegistriesWithoutAFile()
        {
            masterTVTClass TVT = Program.Start(dir);
            Assert.Null(new TVTBookingErrors().load(Path.Combine(dir, "none.xml")));
            Assert.Null(new TELREVEXBookingSynchro().load(Path.Combine(dir, "none.xml")));
            TELREVEXBookingAllGoogleSync empty = new TELREVEXBookingAllGoogleSync();
            // With no file, DeserializeObject hands back the very default object it was given, not
            // null and not a copy.
            Assert.Same(empty, TVT.DeserializeObject(Path.Combine(dir, "none.xml"), empty));
        }

        // ---- 33 config files
        [Fact]
        public void ConfigFilesAreWrittenThenLoaded()
        {
            masterTVTClass TVT = Program.Start(dir);
            new legalParameters { name = "L", mode = 2, email = "e@example.com", param3Id = 9 }.write(Path.Combine(dir, "legal.xml"));
            legalParameters lp = new legalParameters().load(Path.Combine(dir, "legal.xml"));
            Assert.Equal(("L", 2, "e@example.com", 9), (lp.name, lp.mode, lp.email, lp.param3Id));

            legalParametersOptions lo = new legalParametersOptions();
            lo.configs.Add(new legalParametersConfig { name = "c" });
            lo.configs[0].options.Add(new legalParametersOption { name = "o", typel = 3 });
            lo.write(Path.Combine(dir, "legalOptions.xml"));
            Assert.Equal(3, new legalParametersOptions().load(Path.Combine(dir, "legalOptions.xml")).configs[0].options[0].typel);

            new teamsParameters { roomId = 4, resolutionDiffuseurTy = 1080 }.write(Path.Combine(dir, "teams.xml"));
            teamsParameters tp = new teamsParameters().load(Path.Combine(dir, "teams.xml"));
            Assert.Equal((4, 1080), (tp.roomId, tp.resolutionDiffuseurTy));

            TVTSInfoFile info = new TVTSInfoFile { name = "screen", startHour = 6, date = new DateTime(2024, 2, 3, 4, 5, 6), iptv = true };
            info.fields.Add(new TVTSInfoFileDesign());
            TVT.SerializeObject(info, Path.Combine(dir, "info.xml"));
            TVTSInfoFile info2 = (TVTSInfoFile)TVT.DeserializeObject(Path.Combine(dir, "info.xml"), new TVTSInfoFile());
            // The date keeps its seconds and the fields list keeps its one element.
            Assert.Equal(("screen", 6, new DateTime(2024, 2, 3, 4, 5, 6), true, 1), (info2.name, info2.startHour, info2.date, info2.iptv, info2.fields.Count));

            new EcranCommandParams { duration = 30, command = "play", nomGrille = "g", ID = 7 }.write(Path.Combine(dir, "ecran.xml"));
            EcranCommandParams ec = new EcranCommandParams().load(Path.Combine(dir, "ecran.xml"));
            Assert.Equal((30, "play", "g", 7), (ec.duration, ec.command, ec.nomGrille, ec.ID));

            messageFile mf = new messageFile();
            // Each message line is an index, a comma and text; only the first comma splits, so
            // message 1 keeps its own comma.
            mf.mil.Add("0,Bonjour");
            mf.mil.Add("1,Salle, occupée");
            TVT.SerializeObject(mf, Path.Combine(dir, "messages.xml"));
            TVT.chargeMessage(Path.Combine(dir, "messages.xml"));
            Assert.Equal("Salle, occupée", TVT.getMessage(1));
            // An index with no line gives an empty string.
            Assert.Equal("", TVT.getMessage(2));
        }

        [Fact]
        public void ConfigFilesWithoutAFileOrWrittenByHand()
        {
            masterTVTClass TVT = Program.Start(dir);
            Assert.Null(new legalParameters().load(Path.Combine(dir, "none.xml")));
            Assert.Null(new teamsParameters().load(Path.Combine(dir, "none.xml")));
            Assert.Null(new EcranCommandParams().load(Path.Combine(dir, "none.xml")));
            TVT.chargeMessage(Path.Combine(dir, "none.xml"));
            // After a failed load, index 0 gives a fixed notice instead of message text.
            Assert.Equal("messages file not loaded", TVT.getMessage(0));

            // A file written by hand with only two elements still loads and keeps the two values
            // given.
            File.WriteAllText(Path.Combine(dir, "hand.xml"), "<EcranCommandParams><duration>5</duration><command>stop</command></EcranCommandParams>");
            EcranCommandParams ec = new EcranCommandParams().load(Path.Combine(dir, "hand.xml"));
            Assert.Equal((5, "stop"), (ec.duration, ec.command));
        }

        // ---- 34 planner view models
        [Fact]
        public void HourBlockListKeepsItsBlocksInStartOrder()
        {
            hourBlockList l = new hourBlockList();
            DateTime d = new DateTime(2024, 1, 1);
            SElement a = new SElement(), b = new SElement(), c = new SElement();
            // Blocks are added out of time order, and c twice, once with 5 as the last argument.
            l.Add(a, d.AddHours(10), d.AddHours(11), 0);
            l.Add(b, d.AddHours(12), d.AddHours(13), 0);
            l.Add(c, d.AddHours(9), d.AddHours(10), 5);
            l.Add(c, d.AddHours(11), d.AddHours(12), 0);
            // The list stays sorted by start whatever the adding order, so the lookups below use
            // indexes of the sorted list.
            Assert.Equal(new[] { 9, 10, 11, 12 }, l.hbl.Select(h => h.start.Hour));
            // Four blocks give a realCount of 3.
            Assert.Equal(3, l.realCount());
            // b, at 12:00, sits at index 3; asking for b with 1 instead of 0 finds nothing and
            // returns -1.
            Assert.Equal(3, l.chercheHourBlock(b, 0));
            Assert.Equal(-1, l.chercheHourBlock(b, 1));
            // 11:30 falls inside the 11:00–12:00 block, which is at index 2.
            Assert.Equal(2, l.cherchePlace(d.AddHours(11.5)));
        }

        [Fact]
        public void HourBlockPlacesItselfOnTheDayFromTheStartHour()
        {
            DateTime d = new DateTime(2024, 1, 1);
            hourBlock hb = new hourBlock { start = d.AddHours(10), end = d.AddHours(11.5) };
            // The expected values fit 46 units per hour counted from 9:00: 10:00 gives a top of
            // 46, and one and a half hours a height of 69.
            Assert.Equal((46.0, 69.0), (hb.top, hb.height));
            hourBlock night = new hourBlock { start = d.AddHours(2), end = d.AddHours(2.25) };
            // 2:00 is seventeen hours after 9:00, so top is 17 × 46 = 782; a quarter hour would be
            // 11.5 high, but 50 is expected here.
            Assert.Equal((782.0, 50.0), (night.top, night.height));
            night.part = 5;
            // With part set to 5 the raw 11.5 is expected, and with extended set to 1 the height
            // becomes 500.
            Assert.Equal(11.5, night.height);
            night.extended = 1;
            Assert.Equal(500.0, night.height);

            dataGridHours g = new dataGridHours();
            int changes = 0;
            // Setting Hour to the value it already holds raises no event, so 3, 3, 4 give two
            // notifications.
            g.PropertyChanged += (s, e) => changes++;
            g.Hour = 3;
            g.Hour = 3;
            g.Hour = 4;
            Assert.Equal(2, changes);
        }
    }
}
