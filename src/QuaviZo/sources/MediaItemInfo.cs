/*
 * Tree node for one media item row. It has plain properties and a Children list that every
 * instance creates empty. ToString prints every property except Children on one line, for example
 * "ID=3, Type=1, Level=0, DirType=0, Name=a, Title=b".
 */
using System;
using System.Collections.Generic;

namespace QuaviZo.sources
{
    // ligne de MediaItems vue par MediaItemsCleaner (compteur, type, level, name, title, dirType)
    public class MediaItemInfo
    {
        public int Compteur { get; set; }
        public int Type { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int DirType { get; set; }
        public List<MediaItemInfo> Children { get; set; } = new List<MediaItemInfo>();

        public override string ToString()
        {
            return $"ID={Compteur}, Type={Type}, Level={Level}, DirType={DirType}, Name={Name}, Title={Title}";
        }
    }
}
