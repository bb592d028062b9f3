/*
 * Exercises the local database's room-booking tables: a booking element with its buildings and
 * rooms is added, read back, updated and deleted, and buildings are also handled on their own.
 * Each test gets a new temporary directory, from which Program.Start builds the database reached
 * through tvtEVW, and Dispose deletes the directory. Tests end by checking that the database's
 * error string stayed empty.
 */
using System;
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class RoomBookingTests : IDisposable
    {
        private readonly string dir;
        private readonly TVToolsLocalDatabase db;

        public RoomBookingTests()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            db = Program.Start(dir).tvtEVW;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BookingIsAddedWithItsBuildingsAndRoomsThenUpdatedAndDeleted()
        {
            TVTBookingElt booking = new TVTBookingElt { filename = "Offices", mode = 2, url = "https://cal", Param1 = "p1" };
            Batiment building = new Batiment { name = "North", description = "main", Flags1 = 3 };
            building.Rooms.Add(new Room { name = "Blue", calendarName = "cal", calendarID = "c1", user = "u", password = "pw", type = 3, capacity = 12, logoID = 5, logo = "logo.png", mid = 6, order = 7, Param5 = "p5" });
            building.Rooms.Add(new Room { name = "Amber" });
            booking.Batiments.Add(building);
            // With idBElt still 0, TVTBookingUpdate adds the booking under company 4 and writes
            // the new ids back into booking.idBElt and building.id, which the checks below rely
            // on.
            db.TVTBookingUpdate(booking, 4);

            TVTBookingElt read = db.getTVTRoomBookingElts(4, 0).Single();
            Assert.Equal(new object[] { booking.idBElt, 4, "Offices", 2, "https://cal", "p1" }, new object[] { read.idBElt, read.company_ID, read.filename, read.mode, read.url, read.Param1 });
            Batiment readBuilding = db.getBatiments(booking.idBElt).Single();
            Assert.Equal(new object[] { building.id, booking.idBElt, "North", "main", 3 }, new object[] { readBuilding.id, readBuilding.bookingElt, readBuilding.name, readBuilding.description, readBuilding.Flags1 });
            // Rooms come back sorted by name, Amber before Blue, not in the order added.
            Assert.Equal(new[] { "Amber", "Blue" }, readBuilding.Rooms.Select(r => r.name));
            Room blue = readBuilding.Rooms[1];
            // Each room carries its building's id as site and the booking's id as idBElt.
            Assert.Equal(new object[] { building.id, booking.idBElt, "cal", "c1", "u", "pw", 3, 12, 5, "logo.png", 6, 7, "p5" },
                new object[] { blue.site, blue.idBElt, blue.calendarName, blue.calendarID, blue.user, blue.password, blue.type, blue.capacity, blue.logoID, blue.logo, blue.mid, blue.order, blue.Param5 });

            booking.filename = "Offices 2";
            booking.nbreJours = 7;
            booking.Description = "Siege";
            // The same call, now with a non-zero idBElt, updates the row in place: one booking
            // remains, holding the new values.
            db.TVTBookingUpdate(booking, 4);
            read = db.getTVTRoomBookingElts(4, 0).Single();
            Assert.Equal(new object[] { "Offices 2", 7, "Siege" }, new object[] { read.filename, read.nbreJours, read.Description });

            db.TVTBookingDelete(booking.idBElt);
            Assert.Empty(db.getTVTRoomBookingElts(4, 0));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void UpdatingANewBookingAddsItAndListsAndDeletesKeepToTheirCompanyAndId()
        {
            TVTBookingElt first = new TVTBookingElt { filename = "B" };
            db.TVTBookingUpdate(first, 1);
            TVTBookingElt second = new TVTBookingElt { filename = "A" };
            // TVTBookingEltAddCE adds directly; the element for company 2 must not appear in
            // company 1's list.
            db.TVTBookingEltAddCE(second, 1);
            db.TVTBookingEltAddCE(new TVTBookingElt { filename = "Other" }, 2);

            Assert.NotEqual(0, first.idBElt);
            // Listing is by company and sorted by filename.
            Assert.Equal(new[] { "A", "B" }, db.getTVTRoomBookingElts(1, 0).Select(b => b.filename));
            // Deleting an id that does not exist is expected to do nothing and leave error empty.
            db.TVTBookingDelete(999);
            db.TVTBookingDelete(first.idBElt);
            Assert.Equal(new[] { "A" }, db.getTVTRoomBookingElts(1, 0).Select(b => b.filename));
            Assert.Single(db.getTVTRoomBookingElts(2, 0));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }

        [Fact]
        public void BuildingsAreAddedUpdatedAndDeletedAndKeepTheirPackedOptions()
        {
            TVTBookingElt booking = new TVTBookingElt { idBElt = 8 };
            booking.Batiments.Add(new Batiment { name = "West" });
            // The first call returns true and the second, after only a rename, false; the new name
            // is stored either way, as the later listing of West 2 shows.
            Assert.True(db.BatimentUpdateAllCE(booking));
            booking.Batiments[0].name = "West 2";
            Assert.False(db.BatimentUpdateAllCE(booking));

            Batiment options = new Batiment { bookingElt = 8, name = "East" };
            // metArgument unpacks the building's packed options into fields and faitArgument packs
            // them back, so edits go between the two calls; after reading, metArgument runs again
            // before the fields are checked.
            options.metArgument();
            options.hdeb = 8;
            options.heartBeatDelay = "30";
            options.IPX800URL = "http://ipx,1/a";
            options.IPX800Password = "pw";
            options.faitArgument();
            db.BatimentAddCE(options);
            db.BatimentAddCE(new Batiment { bookingElt = 9, name = "Elsewhere" });
            Batiment read = db.getBatiments(8).First();
            read.metArgument();
            // hfin was never set yet comes back as 18, and the URL with a comma and slash survives
            // packing.
            Assert.Equal(new object[] { "East", 8, 18, "30", "http://ipx,1/a", "pw" }, new object[] { read.name, read.hdeb, read.hfin, read.heartBeatDelay, read.IPX800URL, read.IPX800Password });
            Assert.Equal(new[] { "East", "West 2" }, db.getBatiments(8).Select(b => b.name));

            db.BatimentDeleteCE(options.id);
            Assert.Equal(new[] { "West 2" }, db.getBatiments(8).Select(b => b.name));
            // BatimentDeleteAllCE removes only booking 8's buildings; booking 9 keeps its one.
            db.BatimentDeleteAllCE(booking);
            Assert.Empty(db.getBatiments(8));
            Assert.Single(db.getBatiments(9));
            Assert.True(string.IsNullOrEmpty(db.error), db.error);
        }
    }
}
