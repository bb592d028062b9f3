/*
 * Turns a string of '1' and other characters into the Rights flags: character k sets Rights[k+1],
 * and Rights[0] is never touched.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TELREVEXUserRights
    {
        public bool[] Rights = new bool[40];

        public void chargeRights(string rightString)
        {
            // Clears every flag from index 1 first, so a short or empty string leaves the
            // remaining rights false instead of stale.
            for (int i = 1; i < Rights.Length; i++)
            {
                Rights[i] = false;
            }
            if (rightString == null || rightString == "")
            {
                return;
            }
            // For "101", Rights[1] and Rights[3] become true and Rights[2] false; any character
            // except '1' counts as false, and characters past the 39th are ignored.
            for (int i = 1; i < Rights.Length && i <= rightString.Length; i++)
            {
                Rights[i] = rightString[i - 1] == '1';
            }
        }
    }
}
