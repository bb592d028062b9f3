/*
 * Checks that the model classes can pack their fields into argument strings and unpack them again.
 * Each test sets fields and calls the packing method (faitArgument or faitArgument1). It then
 * copies only the resulting string properties into a fresh instance, calls the unpacking method
 * (putArgument or metArgument) and compares fields. As the literals show, the strings hold
 * index,value pairs separated by ¤, except in myXML, which separates entries with semicolons. Some
 * objects are unpacked while still empty before their fields are set.
 */
using System;
using System.Collections.Generic;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class ArgumentPackingTests
    {
        // ---- through basicParametersClass
        [Fact]
        public void ModelsOnBasicParametersPackAndUnpackTheirArguments()
        {
            // Schedule packs paramSpecialDate into SName, so copying SName alone is enough for s2
            // to recover 5.
            Schedule s = new Schedule { paramSpecialDate = 5 };
            s.faitArgument();
            Schedule s2 = new Schedule { SName = s.SName };
            s2.putArgument();
            Assert.Equal(5, s2.paramSpecialDate);

            // The title holds a comma, which must not split its value. Param1 and Param4 are the
            // only strings copied to d2, so between them they carry the scalar fields and the
            // multi-wall list.
            TVTDashboardItem d = new TVTDashboardItem { imageID = 3, Title = "Hall, north", userIDS1 = "1;2", userID4 = 8 };
            d.mw = new List<TELREVEXDashboardItemMultiWall> { new TELREVEXDashboardItemMultiWall { name = "w", dx = 1, dy = 2, tx = 3, ty = 4, dir = "h", template = "t" } };
            d.faitArgument();
            TVTDashboardItem d2 = new TVTDashboardItem { Param1 = d.Param1, Param4 = d.Param4 };
            d2.putArgument();
            Assert.Equal((3, "Hall, north", "1;2", 8), (d2.imageID, d2.Title, d2.userIDS1, d2.userID4));
            Assert.Equal(("w", 2, 4, "t"), (d2.mw[0].name, d2.mw[0].dy, d2.mw[0].ty, d2.mw[0].template));

            TVTComputer c = new TVTComputer();
            // putArgument runs on the empty computer before any field is set. Brand is never set
            // and comes back as the empty string after the round trip.
            c.putArgument();
            c.version = "1.2";
            c.rooted = true;
            c.UserVariable8 = "u8";
            c.licence = "L1";
            c.faitArgument();
            TVTComputer c2 = new TVTComputer { Param1 = c.Param1 };
            c2.putArgument();
            Assert.Equal(("1.2", true, "u8", "L1", ""), (c2.version, c2.rooted, c2.UserVariable8, c2.licence, c2.Brand));

            TVTUser u = new TVTUser();
            u.putArgument();
            u.profilSignage = 2;
            u.slRightL1.Add(new SElementRights { _userID = 3, _right = 2 });
            u.slRightL1.Add(new SElementRights { _userID = 4, _right = 1 });
            u.webAccessRights = 7;
            u.MicrosoftAppSecret = "secret";
            u.lastModified = new DateTime(2024, 5, 6, 7, 8, 9);
            u.disabledAccount = 1;
            u.faitArgument();
            // TVTUser spreads its fields over param2, param4, param5, param6 and param8. The
            // DateTime and the rights list both survive. Checking the second rights entry shows
            // that list order is kept.
            TVTUser u2 = new TVTUser { param2 = u.param2, param4 = u.param4, param5 = u.param5, param6 = u.param6, param8 = u.param8 };
            u2.putArgument();
            Assert.Equal((2, 7, "secret", new DateTime(2024, 5, 6, 7, 8, 9), 1), (u2.profilSignage, u2.webAccessRights, u2.MicrosoftAppSecret, u2.lastModified, u2.disabledAccount));
            Assert.Equal((4, 1), (u2.slRightL1[1]._userID, u2.slRightL1[1]._right));

            // The constructor takes an argument string, and pair 1 sets iptvDirectory. Packing and
            // rebuilding from the packed string yields the same path.
            Assert.Equal("/media/iptv", new IPTVDefinition(new IPTVDefinition("1,/media/iptv").faitArgument()).iptvDirectory);

            // The search text contains a comma, so preset elements must survive commas inside
            // values. Here metArgument takes the string directly.
            RechercheElementInfoPreset p = new RechercheElementInfoPreset { presetName = "p" };
            p.elt.Add(new RechercheElementInfoPresetElt { _textToSearch = "Lyon, Paris", _numToSearch = 7 });
            RechercheElementInfoPreset p2 = new RechercheElementInfoPreset();
            p2.metArgument(p.faitArgument());
            Assert.Equal(("Lyon, Paris", 7), (p2.elt[0]._textToSearch, p2.elt[0]._numToSearch));
        }

        [Fact]
        public void ArgumentStringsWithNothingToRead()
        {
            // getArgument returns the empty string for null, for empty input, for text with no
            // pair, and for a non-numeric index.
            Assert.Equal("", basicParametersClass.getArgument(null, 1));
            Assert.Equal("", basicParametersClass.getArgument("", 1));
            Assert.Equal("", basicParametersClass.getArgument("no comma", 1));
            Assert.Equal("", basicParametersClass.getArgument("x,1", 1));
            // Index 2 is missing between 1 and 3, and index 1 comes after 2; both give an empty
            // result.
            Assert.Equal("", basicParametersClass.getArgument("1,a¤3,c", 2));
            Assert.Equal("", basicParametersClass.getArgument("2,b¤1,a", 1));
            // addArgument leaves the string unchanged for an empty value and treats null as an
            // empty string to append to.
            Assert.Equal("1,a", basicParametersClass.addArgument("1,a", 2, ""));
            Assert.Equal("2,b", basicParametersClass.addArgument(null, 2, "b"));

            // An empty Param4 leaves mw null rather than an empty list. Packing an unset Schedule
            // gives an empty SName.
            TVTDashboardItem d = new TVTDashboardItem { Param4 = "" };
            d.putArgument();
            Assert.Null(d.mw);
            Schedule s = new Schedule();
            s.faitArgument();
            Assert.Equal("", s.SName);
        }

        // ---- the local copies
        [Fact]
        public void ElementsAndItemsPackTheirArguments()
        {
            // paramSE is read right after the fields are set, with no packing call. Position 1
            // holds 1 for modeCycle true, and 4 joins repet with commas. Position 9 reads 203 for
            // modeLiaison 2 and numModeLiaison 3. Position 10 holds each right as userID:right.
            SElement se = new SElement { toutesles = 15, repet = new List<int> { 10, 20 }, _BColor = 255, lie = 7, modeLiaison = 2, numModeLiaison = 3 };
            se._seRightL.Add(new SElementRights { _userID = 4, _right = 1 });
            se.modeCycle = true;
            Assert.Equal("1", basicParametersClass.getArgument(se.paramSE, 1));
            Assert.Equal("10,20", basicParametersClass.getArgument(se.paramSE, 4));
            Assert.Equal("2", basicParametersClass.getArgument(se.paramSE, 6));
            Assert.Equal("203", basicParametersClass.getArgument(se.paramSE, 9));
            Assert.Equal("4:1", basicParametersClass.getArgument(se.paramSE, 10));
            Assert.Equal("", basicParametersClass.getArgument(se.paramSE, 3));

            SEItem si = new SEItem { _uneFois = true, _var2 = 3, _var5 = -1 };
            si.faitArgument();
            // The copy keeps _uneFois, _var2 and _var5 and leaves _var1 at 0.
            SEItem copy = si.copieSEItem();
            Assert.Equal((true, 0, 3, -1), (copy._uneFois, copy._var1, copy._var2, copy._var5));
            // The entry with index x is not a number and does not match index 2.
            Assert.Equal("", si.getArgument("1,a¤x,b", 2));
        }

        [Fact]
        public void BuildingPacksItsOptionsAndUnpacksItsRoomsSensorsAndBoards()
        {
            Batiment b = new Batiment();
            // metArgument fills defaults on the fresh building. hdeb is never set, yet it comes
            // back as 9.
            b.metArgument();
            b.hfin = 20;
            b.startDate = new DateTime(2024, 3, 1);
            // The comma inside domoticServerName checks that values may contain commas.
            b.domoticServerName = "dom,1";
            b.IPX800URL = "http://ipx";
            b.IPX800Password = "pw";
            b.faitArgument();
            Assert.Equal("", b.getArgument(b.Param1, 4));

            Batiment b2 = new Batiment { Param1 = b.Param1 };
            // Rooms, boards and sensors each carry their own Param1, and the building's single
            // metArgument call unpacks them all.
            b2.Rooms.Add(new Room { Param1 = "1,5¤2,6" });
            b2.IPX800s = new List<IPX800> { new IPX800 { Param1 = "1,http://board¤2,admin¤3,secret" } };
            b2.capteurs.Add(new capteur { Param1 = "1,60¤2,300" });
            b2.metArgument();
            Assert.Equal((9, 20, new DateTime(2024, 3, 1), "dom,1", "http://ipx", "pw"), (b2.hdeb, b2.hfin, b2.startDate, b2.domoticServerName, b2.IPX800URL, b2.IPX800Password));
            Assert.Equal((5, 6), (b2.Rooms[0].idCapteur, b2.Rooms[0].idCapteurLum));
            Assert.Equal(("admin", "secret"), (b2.IPX800s[0].user, b2.IPX800s[0].password));
            Assert.Equal(("60", "300"), (b2.capteurs[0].heartBeatDelay, b2.capteurs[0].occupancyDelay));

            // With an unparsable date at index 2, hfin comes back as 18 rather than the 20 given
            // at index 5.
            Batiment bad = new Batiment { Param1 = "2,not a date¤5,20" };
            bad.metArgument();
            Assert.Equal(18, bad.hfin);
        }

        [Fact]
        public void DeviceRecordPacksItsTwoArgumentStrings()
        {
            TVToolsResponseComputersEVW e = new TVToolsResponseComputersEVW { IP = "10.0.0.2", lat = "45.1", RDPWidth = 1920, selectedDevices = "1,2", MAC = "aa:bb", freeSpace = 10, licencePb = 1 };
            // S4 and S5 are the only strings copied to e2. alarm is never set on e, yet it reads
            // back as true.
            e.faitArgument();
            e.faitArgument1();
            TVToolsResponseComputersEVW e2 = new TVToolsResponseComputersEVW { S4 = e.S4, S5 = e.S5 };
            e2.metArgument();
            Assert.Equal(("10.0.0.2", "45.1", 1920, "1,2"), (e2.IP, e2.lat, e2.RDPWidth, e2.selectedDevices));
            Assert.Equal(("aa:bb", 10, true, 1), (e2.MAC, e2.freeSpace, e2.alarm, e2.licencePb));

            // Setting index 2 of S5 to 15 turns alarm false on the next unpack.
            e2.S5 = e2.addArgument("", 2, "15");
            e2.metArgument();
            Assert.False(e2.alarm);
        }

        [Fact]
        public void MyXmlPacksItsSpecialParametersWithSemicolons()
        {
            // Entries are index, comma, value, with semicolons between them: publishedDate at 30,
            // playListIds at 33 and Hairdressers at 37. The unset startDate reads back empty.
            myXML x = new myXML { publishedDate = "1/2/2024", playListIds = "3,4", Hairdressers = "h1,h2" };
            x.faitArgument();
            Assert.Equal("30,1/2/2024;33,3,4;37,h1,h2", x.specialTypeParameter);
            myXML x2 = new myXML { specialTypeParameter = x.specialTypeParameter };
            x2.metArgument();
            Assert.Equal(("1/2/2024", "3,4", "h1,h2", ""), (x2.publishedDate, x2.playListIds, x2.Hairdressers, x2.startDate));

            // remplaceArgument swaps a value in place. Replacing the last entry adds a trailing
            // semicolon, and an empty string gets the new entry followed by a semicolon.
            Assert.Equal("30,a;33,z;37,c", x.remplaceArgument("30,a;33,b;37,c", 33, "z"));
            Assert.Equal("30,a;37,z;", x.remplaceArgument("30,a;37,c", 37, "z"));
            Assert.Equal("33,n;", x.remplaceArgument("", 33, "n"));
        }
    }
}
