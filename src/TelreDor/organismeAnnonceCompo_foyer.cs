/*
 * Maps the compo_foyer_min and compo_foyer_max child elements of an anonymous XML type for
 * XmlSerializer.
 */
using System;
using System.Xml.Serialization;
namespace TelreDor
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class organismeAnnonceCompo_foyer
    {

        /// <summary>
        /// Both bounds are strings, so nothing parses them or checks that min does not exceed max;
        /// an absent element leaves null.
        /// </summary>
        private string compo_foyer_minField;

        private string compo_foyer_maxField;

        public string compo_foyer_min
        {
            get
            {
                return this.compo_foyer_minField;
            }
            set
            {
                this.compo_foyer_minField = value;
            }
        }

        public string compo_foyer_max
        {
            get
            {
                return this.compo_foyer_maxField;
            }
            set
            {
                this.compo_foyer_maxField = value;
            }
        }
    }
}
