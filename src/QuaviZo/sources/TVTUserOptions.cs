/*
 * Holds one user's options. Field initializers run before the constructor body, so bufSX and bufVX
 * both get optionsNumber, 30, slots; the string slots start null, not empty.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // options d'un utilisateur (table usersOptions: userNum, bufSX1..n, bufVX1..n, bufMemo1, bufMemo2)
    [Obfuscation(Exclude = true)]
    public class TVTUserOptions
    {
        public int optionsNumber = 30;
        public string[] bufSX;
        public int[] bufVX;
        public string bufMemo1 = "";
        public string bufMemo2 = "";

        public TVTUserOptions()
        {
            bufSX = new string[optionsNumber];
            bufVX = new int[optionsNumber];
        }
    }
}
