/*
 * Holds a state value and its date for a set of counters; stateDate starts at 1 January 1900
 * instead of DateTime.MinValue.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class TELREVEXComputerState
    {
        public int compteur;
        public int compteurC;
        public int compteurEVW;
        public int state;
        public DateTime stateDate = new DateTime(1900, 1, 1);
    }
}
