/*
 * Drives TVToolsEveryWhereDatabase, which EveryWhere.Program.Open creates in a temporary folder,
 * with one company created through command 1 and connected. It covers company login and keys,
 * device registration under a shared device limit, player PC records, the text commands of
 * sendCommandDatabase, options, customers, interactive medias, and per-item counters with logs.
 * Most methods report problems through the ref string e and return "0", "", false or null instead
 * of throwing, so each test checks e as well as the return value. Device ids are given out in
 * insert order starting at 1, which the asserts depend on.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using everyWhereDatabase;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class EveryWhereTests : IDisposable
    {
        readonly string dir;
        readonly TVToolsEveryWhereDatabase evw;

        // la base EVW comme l'exemple la crée, avec la société 1 "acme" connectée
        public EveryWhereTests()
        {
            // A random folder under the temp path, so each test gets its own database.
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string e = "";
            evw = EveryWhere.Program.Open(dir, ref e);
            // Command 1 takes parent!name!password; parent 0 makes this company number 1.
            evw.sendCommandDatabase("1!0!acme!pw", ref e);
            evw.ConnectCE("pw", "acme", ref e);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Wraps findDevice with empty strings and throwaway ref values for every argument that the
        /// tests here do not check.
        /// </summary>
        string Find(int type, string name, string machineCode, int company, ref string e)
        {
            string level = "";
            bool mustSetIP = false;
            int lv = 0;
            return evw.findDevice(type, name, machineCode, "", "", "", ref level, company, "", ref mustSetIP, ref lv, "", "", "", ref e);
        }

        /// <summary>
        /// Runs raw SQL on the same database, to set columns that no method here writes.
        /// </summary>
        void Sql(string sql)
        {
            using (SqlCeConnection c = new SqlCeConnection(evw.myConnectionString))
            {
                c.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void CompanyConnectsAndItsKeyNamePasswordAndRegistrationPasswordAreRead()
        {
            string e = "";
            Assert.Equal("1", evw.ConnectCE("pw", "acme", ref e));
            // A company with no key stored gives an empty string, while an unknown company gives
            // "0".
            Assert.Equal("", evw.searchKey(1, ref e));
            evw.changeKeyCE(1, "KEY1", ref e);
            Assert.Equal("KEY1", evw.searchKey(1, ref e));
            // changeCompanyCE replaces both name and password, so the login must now use the new
            // pair.
            evw.changeCompanyCE(1, "acme2", "pw2", ref e);
            Assert.Equal("1", evw.ConnectCE("pw2", "acme2", ref e));
            // forceCompanyCE sets name, password and key in one call and returns true.
            Assert.True(evw.forceCompanyCE("acme3", "pw3", "KEY3", ref e));
            Assert.Equal("1", evw.ConnectCE("pw3", "acme3", ref e));
            Assert.Equal("KEY3", evw.searchKey(1, ref e));
            Sql("UPDATE Companies SET passwordforRegister='reg' WHERE companyID=1");
            Assert.Equal("reg", evw.findCompanyRegisterPasswordCE(1, ref e));
            Assert.Equal("", e);
        }

        [Fact]
        public void TwoDevicesRegisterAThirdIsRefusedAndAKnownOneIsAcceptedAgain()
        {
            string e = "";
            // Devices of types 2 and 5 both count toward the limit of two and get ids 1 and 2.
            Assert.Equal("1", Find(2, "screen1", "", 1, ref e));
            Assert.Equal("2", Find(5, "screen2", "", 1, ref e));
            Assert.Equal("", e);
            // The third device is refused with "0" and a "too many" message in e; e is then
            // cleared by hand, because the methods do not reset it.
            Assert.Equal("0", Find(4, "screen3", "", 1, ref e));
            Assert.Contains("too many", e);
            e = "";
            // A device already registered is accepted again at the limit and keeps its id.
            Assert.Equal("1", Find(2, "screen1", "", 1, ref e));
            Assert.Equal("", e);
        }

        [Fact]
        public void DeviceLimitCountsEveryCompanyEachPathItsTypesAndAnUndecodableKeyKeepsTwo()
        {
            string e = "";
            // A second company, id 2; with the key set below, the limit stays at two devices in
            // total across both companies.
            evw.sendCommandDatabase("1!0!other!pw", ref e);
            evw.changeKeyCE(1, "bm90IGEga2V5", ref e);
            // A device of company 2 takes id 1, and one of company 1 takes id 2, so the third is
            // refused for company 1.
            Assert.Equal("1", Find(2, "a", "", 2, ref e));
            Assert.Equal("2", Find(2, "b", "", 1, ref e));
            Assert.Equal("0", Find(2, "c", "", 1, ref e));
            Assert.Contains("too many", e);

            bool mustSetIP = false;
            e = "";
            // The Android path applies the same count and reports it as "(2/2)".
            Assert.Equal("0", evw.findAndroidCE("c", "", "", 1, "", ref mustSetIP, ref e));
            Assert.Contains("too many android devices! (2/2)", e);

            e = "";
            // The ¤ in the second argument splits it into two entries, "p1" and "p1-hdmi1", taking
            // ids 3 and 4 even though two devices already exist.
            Assert.Equal("3", evw.insertPlayerPCCE("pc1", "p1¤hdmi1", 1, 1, ref e));
            // A new player PC is refused here, and one with a known name is accepted again.
            Assert.Equal("0", evw.insertPlayerPCCE("pc2", "p2", 1, 1, ref e));
            Assert.Contains("too many devices! (2/2)", e);
            e = "";
            Assert.Equal("3", evw.insertPlayerPCCE("pc1", "p1", 1, 1, ref e));
            // With 3 as its third argument the insert is accepted at 2/2 and gets id 5.
            Assert.Equal("5", evw.insertPlayerPCCE("pc3", "p3", 3, 1, ref e));
            Assert.Equal(new[] { "a", "b", "p1", "p1-hdmi1", "p3" }, evw.getPlayerPCList1(new[] { 1, 2 }, ref e).Select(t => t.PCName).OrderBy(n => n));
        }

        [Fact]
        public void AKnownDeviceGetsItsLevelBackAndANameWithAnotherMachineCodeIsRefused()
        {
            string e = "";
            string level = "hall";
            bool mustSetIP = false;
            int lv = 0;
            // The first call with a machine code sets mustSetIP to true.
            Assert.Equal("1", evw.findDevice(5, "screen1", "mc1", "", "", "", ref level, 1, "", ref mustSetIP, ref lv, "", "", "", ref e));
            Assert.True(mustSetIP);
            evw.saveComputerScheduleLevel(1, 9, "lobby", ref e);

            level = "";
            mustSetIP = false;
            // On the next lookup the device gets back the level saved for it (name "lobby", number
            // 9), and with an empty IP mustSetIP stays false.
            Assert.Equal("1", evw.findDevice(5, "screen1", "mc1", "", "", "", ref level, 1, "", ref mustSetIP, ref lv, "", "", "", ref e));
            Assert.Equal(("lobby", 9, false, ""), (level, lv, mustSetIP, e));
            // Passing an IP sets mustSetIP to true again.
            Assert.Equal("1", evw.findDevice(5, "screen1", "mc1", "", "", "", ref level, 1, "1.2.3.4", ref mustSetIP, ref lv, "", "", "", ref e));
            Assert.True(mustSetIP);

            // An empty machine code is accepted for a known name.
            Assert.Equal("1", Find(5, "screen1", "", 1, ref e));
            Assert.Equal("", e);
            // A different machine code still returns the id but puts "not the same uniqueID" into
            // e.
            Assert.Equal("1", Find(5, "screen1", "mc2", 1, ref e));
            Assert.Contains("not the same uniqueID", e);
        }

        [Fact]
        public void PlayerPCIsFoundRenamedSavedListedAndItsActivityDated()
        {
            string e = "";
            Find(2, "screen1", "", 1, ref e);
            TVToolsResponseComputersEVW t = null;
            // The second argument must match the device's stored code; the device is found, its
            // name is returned, and t is filled with its record.
            Assert.Equal("screen1", evw.findPlayerPC(1, "Android", ref t, ref e));
            evw.updatePlayerPC(1, "Android", "hall¤hdmi", 1, ref e);
            t.MaintenanceType = 3;
            t.level = 7;
            t.MaintenanceLogin = "admin";
            t.S4 = "4,1.2.3.4";
            // saveComputer writes MaintenanceType, MaintenanceLogin, level and S4 from t, and the
            // next two calls overwrite the name and the level.
            Assert.True(evw.saveComputer(t, ref e));
            Assert.True(evw.saveComputerName(1, "lobby", ref e));
            // The schedule level name given here is what S1 holds when read back.
            Assert.True(evw.saveComputerScheduleLevel(1, 9, "level9", ref e));
            // With true, the activity date is written into S3 followed by ", Stop".
            evw.metAJourDateDerniereActivite(1, true, ref e);

            TVToolsResponseComputersEVW s = evw.getPlayerPC(1, ref e);
            Assert.Equal(("lobby", 3, "admin", 9, "level9", "4,1.2.3.4"), (s.PCName, s.MaintenanceType, s.MaintenanceLogin, s.level, s.S1, s.S4));
            Assert.EndsWith(", Stop", s.S3);
            // The list starts with the delay, 60 by default (see the options test), followed by
            // name!id!1 for each device.
            Assert.Equal("60!lobby!1!1", evw.getPlayerPCList(new[] { 1 }, ref e));
            Assert.Single(evw.getPlayerPCList1(new[] { 1 }, ref e));
            Assert.Equal("", e);
        }

        [Fact]
        public void CompaniesTreeAndAdminCommands()
        {
            string e = "";
            // Command 1 with parent 1 creates company 2 under company 1 and answers "ok:" with the
            // new id.
            Assert.Equal("ok:2", evw.sendCommandDatabase("1!1!branch!pw2", ref e));
            // A company's list holds itself and the companies below it: company 1 gives 1 and 2,
            // company 2 gives only 2.
            Assert.Equal(new[] { 1, 2 }, evw.getCompaniesListEVW(1, ref e).id);
            Assert.Equal(new[] { 2 }, evw.getCompaniesListEVW(2, ref e).id);
            // Command 2 renames company 2 and sets its password, as the login below shows.
            Assert.StartsWith("ok", evw.sendCommandDatabase("2!2!branch2!pw3", ref e));
            Assert.Equal("2", evw.ConnectCE("pw3", "branch2", ref e));
            // Command 5 answers with the password of the company whose id it is given.
            Assert.Equal("com:5!pw3", evw.sendCommandDatabase("5!2", ref e));

            Find(2, "screen1", "", 1, ref e);
            Find(2, "screen0", "", 0, ref e);
            // Command 8 looks a device up by name and answers "found" or "not found".
            Assert.Equal("com:8!found", evw.sendCommandDatabase("8!screen1", ref e));
            // Command 4 removes company 1's devices, and command 6 then removes the device of
            // company 0.
            Assert.Equal("ok", evw.sendCommandDatabase("4!1", ref e));
            Assert.Equal("com:8!not found", evw.sendCommandDatabase("8!screen1", ref e));
            Assert.Equal("ok", evw.sendCommandDatabase("6!", ref e));
            Assert.Equal("com:8!not found", evw.sendCommandDatabase("8!screen0", ref e));
            // Command 3 deletes company 2, so company 1's list shrinks back to itself.
            Assert.Equal("ok", evw.sendCommandDatabase("3!2", ref e));
            Assert.Equal(new[] { 1 }, evw.getCompaniesListEVW(1, ref e).id);
            Assert.Equal("", e);
        }

        [Fact]
        public void UnknownCompanyWrongPasswordUnknownDeviceAndBadCommandAreRefused()
        {
            string e = "";
            // None of these failures writes into e; each one is signalled only by its return
            // value.
            Assert.Equal("0", evw.ConnectCE("wrong", "acme", ref e));
            Assert.Equal("0", evw.ConnectCE("pw", "nobody", ref e));
            Assert.Equal("0", evw.searchKey(99, ref e));
            Assert.Equal("0", evw.findCompanyRegisterPasswordCE(99, ref e));
            Assert.StartsWith("com:5!error:id not found", evw.sendCommandDatabase("5!99", ref e));
            Assert.Equal("cannot find master company", evw.getCompaniesListEVW(99, ref e).error);
            Assert.Null(evw.getPlayerPC(99, ref e));
            Assert.Equal("", e);

            TVToolsResponseComputersEVW t = null;
            Find(2, "screen1", "", 1, ref e);
            // A wrong code returns "" and sets the message in e.
            Assert.Equal("", evw.findPlayerPC(1, "otherCode", ref t, ref e));
            Assert.Equal("cannot find PlayerPC in Database2", e);

            e = "";
            // An unknown command number returns "" and leaves e empty.
            Assert.Equal("", evw.sendCommandDatabase("9!x", ref e));
            Assert.Equal("", e);
            // Command 1 with too few fields returns "" and sets e.
            Assert.Equal("", evw.sendCommandDatabase("1!0!nopassword", ref e));
            Assert.NotEqual("", e);
        }

        [Fact]
        public void OptionsAreSavedAndReadBackAndGiveThePlayerListDelay()
        {
            string e = "";
            TVTOptionsEVW o = evw.chargeOptions(0, ref e);
            o.tvtoolsLocalDir = "media";
            o.bufSX[2] = "three";
            o.bufVX[8] = 45;
            // sauveOptions writes the whole object for company 0, and the next call reads it back
            // from the database.
            evw.sauveOptions(o, 0, ref e);
            o = evw.chargeOptions(0, ref e);
            Assert.Equal(("media", "three", 45), (o.tvtoolsLocalDir, o.bufSX[2], o.bufVX[8]));
            // This overload loads the options into the layer itself, which is where
            // getPlayerPCList takes its leading delay from bufVX[8].
            Assert.True(evw.chargeOptions(ref e));
            // No devices exist here, so the list is only the delay, 45.
            Assert.Equal("45", evw.getPlayerPCList(new[] { 1 }, ref e));
            Assert.True(string.IsNullOrEmpty(e), e);
        }

        [Fact]
        public void WithoutAnOptionsRowTheLayerStaysShut()
        {
            string e = "";
            // A company with no options row gives empty options, not an error.
            Assert.Equal("", evw.chargeOptions(7, ref e).tvtoolsLocalDir);
            Sql("DELETE FROM mainOptions");
            // Opened with no mainOptions rows, the layer has ok set to 0 and refuses every call
            // shown.
            TVToolsEveryWhereDatabase shut = EveryWhere.Program.Open(dir, ref e);
            Assert.Equal(0, shut.ok);
            Assert.Equal("0", shut.ConnectCE("pw", "acme", ref e));
            Assert.Equal("error", shut.getCompaniesListEVW(1, ref e).error);
        }

        [Fact]
        public void CustomersAreInsertedListedSavedAndDeleted()
        {
            string e = "";
            TVToolsResponseCustomerEVW c = new TVToolsResponseCustomerEVW { FirstName = "Ann", LastName = "Lee", Town = "Lyon", Status = 2, PIN = "1234", RightStart = new DateTime(2024, 1, 2, 3, 4, 0), company = 1, kodiLanguage = 4 };
            // insertCustomer returns the new counter, 1 for the first customer.
            c.counter = evw.insertCustomer(c, ref e);
            Assert.Equal(1, c.counter);
            TVToolsResponseCustomerEVW r = evw.getCustomerList(0, ref e).Single();
            Assert.Equal(("Ann", "Lyon", 2, "1234", new DateTime(2024, 1, 2, 3, 4, 0), 1, 4), (r.FirstName, r.Town, r.Status, r.PIN, r.RightStart.Value, r.company, r.kodiLanguage));
            c.FirstName = "Bob";
            c.Status = 3;
            c.RightEnd = new DateTime(2025, 5, 6, 7, 8, 0);
            Assert.True(evw.saveCustomer(c, ref e));
            // The argument filters by status, and 0 returns every customer; after the save, status
            // 2 finds nothing and status 3 finds the customer.
            Assert.Empty(evw.getCustomerList(2, ref e));
            r = evw.getCustomerList(3, ref e).Single();
            Assert.Equal(("Bob", "Lee", new DateTime(2025, 5, 6, 7, 8, 0)), (r.FirstName, r.LastName, r.RightEnd.Value));
            // Command 7 deletes the customer with the given counter.
            Assert.Equal("ok", evw.sendCommandDatabase("7!1", ref e));
            Assert.Empty(evw.getCustomerList(0, ref e));
            Assert.Equal("", e);
        }

        [Fact]
        public void InteractiveMediasAreInsertedListedAndSaved()
        {
            string e = "";
            TVToolsResponseMediasIEVW m = new TVToolsResponseMediasIEVW { idTVT = 12, Title = "Quiz", filename = "quiz.mp4", startD = new DateTime(2024, 1, 1), maxCount = 5, param1 = "p1" };
            // insertMediasI returns the new compteur, starting at 1.
            m.compteur = evw.insertMediasI(m, ref e);
            Assert.Equal(1, m.compteur);
            m.Title = "Quiz2";
            m.endD = new DateTime(2024, 12, 31);
            m.maxCount = 9;
            m.param4 = "p4";
            // The save changes Title, endD, maxCount and param4, while filename, startD and param1
            // keep their inserted values.
            Assert.True(evw.saveMediasI(m, ref e));
            TVToolsResponseMediasIEVW r = evw.getMediasIList(0, ref e).Single();
            Assert.Equal((12, "Quiz2", "quiz.mp4", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), 9, "p1", "p4"),
                (r.idTVT, r.Title, r.filename, r.startD.Value, r.endD.Value, r.maxCount, r.param1, r.param4));
            Assert.Equal("", e);
        }

        [Fact]
        public void BesatQuotasAreKeptPerScheduleItemWithTheDefaultsAndLogged()
        {
            string e = "";
            evw.metBesatInfos(0, 100, 5, 7, 5, ref e);
            // A second call for the same item and device (100, 7) replaces the stored counts, so 5
            // and 4 are read back below.
            evw.metBesatInfos(0, 100, 5, 7, 4, ref e);
            // Item 101 is written with 0 in the device position; for device 7, the full list below
            // shows it as (101, 3, 3).
            evw.metBesatInfos(0, 101, 3, 0, 1, ref e);
            evw.metBesatInfos(0, 100, 8, 0, 8, ref e);
            int p = 0, r = 0;
            Assert.True(evw.chercheBesatInfos(0, 100, ref p, 7, ref r, ref e));
            Assert.Equal((5, 4), (p, r));
            // An item with no row returns false.
            Assert.False(evw.chercheBesatInfos(0, 102, ref p, 7, ref r, ref e));
            Assert.Equal(new[] { (100, 5, 4), (101, 3, 3) }, evw.chercheBesatInfosFull(7, null, ref e).Select(b => (b.idME, b.nbreP, b.nbreR)));
            // A non-null list keeps only the item ids it contains.
            Assert.Equal(new[] { 101 }, evw.chercheBesatInfosFull(7, new List<int> { 101 }, ref e).Select(b => b.idME));

            evw.metBesatLogs(100, 7, new DateTime(2024, 3, 4, 5, 6, 0), 1, ref e);
            evw.metBesatLogs(101, 7, new DateTime(2024, 3, 4, 5, 7, 0), 2, ref e);
            TVToolsResponseSubMediasIEVW l = evw.chercheBesatLogs(100, 7, ref e).Single();
            Assert.Equal((100, 7, new DateTime(2024, 3, 4, 5, 6, 0), 1), (l.idMediasI, l.idComputer, l.startD.Value, l.maxCount));
            // Zeros for item and device return every log row.
            Assert.Equal(2, evw.chercheBesatLogs(0, 0, ref e).Count);
            Assert.Equal("", e);
        }

        [Fact]
        public void FirstDeviceOnAScheduleLevelIsFoundWithTheCount()
        {
            string e = "";
            Find(2, "screen1", "", 1, ref e);
            Find(2, "screen2", "", 1, ref e);
            evw.saveComputerScheduleLevel(1, 9, "lobby", ref e);
            evw.saveComputerScheduleLevel(2, 9, "lobby", ref e);
            string name = "";
            int nbre = 0;
            // The return value is the first device on level 9 (id 1), and name and nbre are filled
            // with its name and the number of devices on that level.
            Assert.Equal(1, evw.chercheDiffuseurForCurrentScheduleLevel(9, ref name, ref nbre, ref e));
            Assert.Equal(("screen1", 2), (name, nbre));
            nbre = 0;
            // A level with no device returns 0 and leaves nbre at 0.
            Assert.Equal(0, evw.chercheDiffuseurForCurrentScheduleLevel(5, ref name, ref nbre, ref e));
            Assert.Equal(0, nbre);
            Assert.Equal("", e);
        }
    }
}
