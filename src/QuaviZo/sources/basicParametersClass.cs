/*
 * Packs and reads numbered arguments in one string of the form "1,a¤2,b", where each entry is a
 * number, a comma and a value, and entries are joined by '¤'. addArgument appends entries and
 * getArgument scans them for one number. getNumberOfArgument and getSubArgument split a single
 * value on plain commas. Subclasses use these helpers to keep extra fields inside one Param
 * string.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class basicParametersClass
    {
        /// <summary>
        /// Walks the entries left to right and stops as soon as an entry number exceeds num, so it
        /// relies on ascending numbers. In "1,42¤3,R", asking for 2 returns "" on reaching 3.
        /// </summary>
        public static string getArgument(string source, int num)
        {
            int i1 = -1;
            int i2 = -1;
            int i3 = -1;
            try
            {
                if (source == null || source == "")
                {
                    return "";
                }
                do
                {
                    i2 = source.IndexOf(',', i1 + 1);
                    if (i2 == -1)
                    {
                        return ("");
                    }
                    string deb = source.Substring(i1 + 1, i2 - i1 - 1);
                    // A non-numeric prefix makes Int32.Parse throw, and the catch below turns that
                    // into "".
                    i3 = Int32.Parse(deb);
                    if (i3 > num)
                    {
                        return "";
                    }
                    if (i3 == num)
                    {
                        // The value runs to the next '¤' or to the end of the string, so it may
                        // contain commas but not '¤'.
                        i1 = source.IndexOf('¤', i2 + 1);
                        if (i1 == -1)
                        {
                            return (source.Substring(i2 + 1));
                        }
                        else
                        {
                            return (source.Substring(i2 + 1, i1 - i2 - 1));
                        }
                    }
                    // Moves to the separator after this entry; when there is none, the loop ends
                    // and the result is "".
                    i1 = source.IndexOf('¤', i2 + 1);
                } while (i1 != -1);
                return ("");
            }
            catch
            {
            }
            return ("");
        }

        /// <summary>
        /// Checks neither order nor duplicates. Adding 1 to "2,x" gives "2,x¤1,y", and getArgument
        /// then cannot find 1 because it stops at 2.
        /// </summary>
        public static string addArgument(string source, int num, string arg)
        {
            if (source == null)
            {
                source = "";
            }
            // An empty value adds no entry, so reading that number later gives "", the same as a
            // missing one.
            if (arg == null || arg == "")
            {
                return source;
            }
            if (source == "")
            {
                return (source + num.ToString() + "," + arg);
            }
            else
            {
                return (source + "¤" + num.ToString() + "," + arg);
            }
        }

        // nombre de sous-arguments séparés par ',' (faitArgument de RechercheElementInfoPresetElt)
        public static int getNumberOfArgument(string source)
        {
            if (source == null || source == "")
            {
                return 0;
            }
            // The count is commas plus one, so "a,b,c" gives 3 and a string with no comma gives 1.
            int nb = 1;
            int i1 = source.IndexOf(',');
            while (i1 != -1)
            {
                nb++;
                i1 = source.IndexOf(',', i1 + 1);
            }
            return nb;
        }

        // sous-argument numéro num (à partir de 0) parmi les nb sous-arguments séparés par ','
        public static string getSubArgument(string source, int num, int nb)
        {
            try
            {
                // For "a,b,c" with num 1 and nb 3, the loop moves past the first comma to index 2,
                // and the result is "b". num 2 takes the rest of the string, "c", and num 3 or
                // more returns "".
                if (source == null || source == "" || num >= nb)
                {
                    return "";
                }
                int i1 = 0;
                for (int i = 0; i < num; i++)
                {
                    i1 = source.IndexOf(',', i1);
                    if (i1 == -1)
                    {
                        return "";
                    }
                    i1++;
                }
                int i2 = source.IndexOf(',', i1);
                if (i2 == -1)
                {
                    return (source.Substring(i1));
                }
                return (source.Substring(i1, i2 - i1));
            }
            catch
            {
            }
            return ("");
        }
    }
}
