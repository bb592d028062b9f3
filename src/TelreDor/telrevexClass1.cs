using System.Collections.Generic;

namespace TelreDor
{
    public class telrevexClass1
    {
        public List<QuaviZo.sources.MediaItems> list_mil;
    }
}
