/*
 * Writes the nine ASCII digits "123456789" to a temporary file and checks that CRC32 over the
 * opened stream gives the standard CRC-32 check value.
 */
using System.IO;
using TelreDor;
using Xunit;

namespace QuaviZo.Tests
{
    public class CRC32Tests
    {
        [Fact]
        public void Crc32OfAFileIsTheStandardCheckValue()
        {
            string f = Path.GetTempFileName();
            File.WriteAllText(f, "123456789");
            using (FileStream fs = File.OpenRead(f))
                Assert.Equal(0xCBF43926u, new CRC32().GetCrc32(fs));
            File.Delete(f);
        }
    }
}
