/*
 * Defines three Serializable statistics records. statsMDB names a record of a media database.
 * statsMDBSub refers to a statsMDB entry through statsMDBId and adds a computer id, start date and
 * version. statsDiffs ties a diffId to an mdbId and mdbType. Every DateTime field starts at
 * DateTime.MinValue.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    [Serializable]
    [Obfuscation(Exclude = true)]
    public class statsMDB
    {
        public int counter = 0;
        public int mdbId = 0;
        public string mdbName = "";
        public int mdbRecordId = 0;
        public string Title = "";
        public DateTime lastModified;
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class statsMDBSub
    {
        public int counter = 0;
        public int statsMDBId = 0;
        public int idComputer = 0;
        public DateTime startD;
        public int version = 0;
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class statsDiffs
    {
        public int counter = 0;
        public int diffId = 0;
        public int mdbId = 0;
        public int mdbType = 0;
        public DateTime lastModified;
    }
}
