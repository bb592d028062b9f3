using System.Reflection;

namespace QuaviZo.sources
{
    // an element of TVTSInfoFile.fields (<Fields><Field>)
    [Obfuscation(Exclude = true)]
    public class TVTSInfoFileDesign
    {
    }
}
