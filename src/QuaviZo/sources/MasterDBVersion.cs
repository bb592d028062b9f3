/*
 * Holds a count and a current value. Its only constructor sets both together; there is no
 * parameterless constructor.
 */
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class MasterDBVersion
    {
        public int Count = 0;
        public int CurrentValue = 0;

        public MasterDBVersion(int count, int currentValue)
        {
            Count = count;
            CurrentValue = currentValue;
        }
    }
}
