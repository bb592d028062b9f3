/*
 * Default settings for one option: copy levels, a type code, default picture, logo and image
 * names, thumbnail sizes and colours. The public fields are all saved by XmlSerializer, with ints
 * starting at 0 and strings at "".
 */
using System.Xml.Serialization;
using System.Reflection;

namespace QuaviZo.sources
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class legalParametersOption
    {

        public int scheduleLevelForCopy;
        public int mediaLevelForCopy;

        public int typel;

        public string name = "";

        public string defaultPictoDirectory = "";
        public string defaultLogo = "";
        public string defaultImage = "";
        public string defaultMainImage = "";

        public int headDirectoryThumbnailW;
        public int headDirectoryThumbnailH;
        public int directoryThumbnailW;
        public int directoryThumbnailH;


        public string defaultHeadDirectoryBackgroundColor = "";
        public string defaultHeadDirectoryFontColor = "";
        public string defaultDirectoryBackgroundColor = "";
        public string defaultThumbnailBackgroundColor = "";

        public legalParametersOption()
        {
        }
    }
}
