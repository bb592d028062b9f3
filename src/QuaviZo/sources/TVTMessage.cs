/*
 * Models a message list and its items as plain records. The list carries its items in two separate
 * collections, so one object can hand both the inserts or updates and the deletes to whatever
 * saves it. Both collections are created along with the list, and each item is stamped with the
 * local time when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // one message of a message list (table MMessageItems)
    [Obfuscation(Exclude = true)]
    public class TVTMessageItem
    {
        public int compteur = 0;
        public int dashboard = 0;
        public int type = 0;
        public int mid = 0;
        public int order = 0;
        public string name = "";
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        /// <summary>
        /// DateTime.Now is read once per new item, so an item gets the time of its creation unless
        /// a caller overwrites dt.
        /// </summary>
        public DateTime dt = DateTime.Now;
    }

    // a message list (table MMessages); ldi: items to add or update, ldiD: items to delete
    [Obfuscation(Exclude = true)]
    public class TVTMessage
    {
        public int compteur = 0;
        public int company_ID = 0;
        public int level = 0;
        public int dirType = 0;
        public string name = "";
        public string Bdds = "";
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public List<TVTMessageItem> ldi = new List<TVTMessageItem>();
        public List<TVTMessageItem> ldiD = new List<TVTMessageItem>();
    }
}
