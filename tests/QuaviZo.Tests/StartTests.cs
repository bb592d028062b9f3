/*
 * Starts the program twice on the same fresh temporary folder. The test checks that the first
 * start reports no error and creates six level-0 entries in a fixed order, and that the second
 * start finds those same entries again.
 */
using System.IO;
using System.Linq;
using QuaviZo.sources;
using Xunit;

namespace QuaviZo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartCreatesTheSixRootFoldersOnceAndFindsThemAgain()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);

            masterTVTClass TVT = Program.Start(dir);
            Assert.True(string.IsNullOrEmpty(TVT.tvtEVW.error), TVT.tvtEVW.error);
            string[] roots = TVT.tvt.list_mil.Where(mi => mi.level == 0).Select(mi => mi.title).ToArray();
            Assert.Equal(new[] { "Designs", "Medias", "Groups", "Commands", "Templates", "Databases" }, roots);

            masterTVTClass again = Program.Start(dir);
            Assert.True(string.IsNullOrEmpty(again.tvtEVW.error), again.tvtEVW.error);
            // Equal counters in the same order show that the second start reused the stored
            // entries instead of adding a new set.
            Assert.Equal(TVT.tvt.list_mil.Select(mi => mi.compteur), again.tvt.list_mil.Select(mi => mi.compteur));
            Directory.Delete(dir, true);
        }
    }
}
