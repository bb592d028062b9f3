/*
 * Declares a public class with no members, so its instances carry no data.
 */
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TELREVEXRoomEvent
    {
    }
}
