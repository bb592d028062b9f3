/*
 * Maps a videos XML element for XmlSerializer: the outer class holds a single video child, whose
 * rel and id come from attributes and whose text content becomes Value. Both types are plain
 * field-backed property bags with no logic.
 */
namespace beldeDor
{
    using System.Xml.Serialization;
    
    [XmlType(AnonymousType=true)]
    public class hektorADVideos
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public hektorADVideos()
        {
        }
        
        private hektorADVideosVideo videoField;
        
        /// <summary>
        /// Stays null when the element has no video child.
        /// </summary>
        public hektorADVideosVideo video
        {
            get
            {
                return this.videoField;
            }
            set
            {
                this.videoField = value;
            }
        }
    }

    [XmlType(AnonymousType=true)]
    public class hektorADVideosVideo
    {
        public hektorADVideosVideo()
        {
        }
        
        private string relField;
        private uint idField;
        private string valueField;
        
        [XmlAttribute]
        public string rel
        {
            get
            {
                return this.relField;
            }
            set
            {
                this.relField = value;
            }
        }
        
        /// <summary>
        /// Being uint, a negative or non-numeric id attribute makes deserialization fail.
        /// </summary>
        [XmlAttribute]
        public uint id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        
        [XmlText]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
