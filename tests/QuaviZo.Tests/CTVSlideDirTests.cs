/*
 * Builds a CTVSlideDir from a root folder and a screen folder below it, then checks the folder
 * relative to the root and the two paths that getDir returns.
 */
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    public class CTVSlideDirTests
    {
        [Fact]
        public void GetDirGivesTheFolderOrThePublishFolder()
        {
            CTVSlideDir d = new CTVSlideDir("C:\\TVSlide", "C:\\TVSlide\\Hall\\Ecran1", 0);
            Assert.Equal("Hall\\Ecran1", d.scheduleLevel);
            Assert.Equal("C:\\TVSlide\\Hall\\Ecran1", d.getDir(0));
            Assert.Equal("C:\\TVSlide\\.Publish", d.getDir(1));
        }
    }
}
