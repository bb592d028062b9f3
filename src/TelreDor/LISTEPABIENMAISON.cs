/*
 * Holds one record as an ordered list of XML child elements whose names and value types are chosen
 * per entry rather than fixed per property. XmlSerializer fills the parallel arrays Items and
 * ItemsElementName together: for each recognised child element it appends the parsed value to
 * Items and the matching enum value to ItemsElementName at the same index. When writing, it walks
 * both arrays by index, taking the element name from ItemsElementName and the value from Items.
 * Callers must keep both arrays the same length and in step. Element order and repeated elements
 * from the source are kept, because nothing groups entries by name.
 */
using System;
using System.Xml.Serialization;
namespace TelreDor
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class LISTEPABIENMAISON {
        
        /// <summary>
        /// Entries are boxed byte or ushort values, strings, or objects, depending on the element
        /// name at the same index. The field is null until a record is read or assigned.
        /// </summary>
        private object[] itemsField;
        
        /// <summary>
        /// The value at index i names the element for Items[i]. The serializer maps each enum
        /// member to the element of the same name listed on Items.
        /// </summary>
        private ItemsChoiceType2[] itemsElementNameField;
        
        /// <summary>
        /// Each attribute binds one element name to the CLR type its text is parsed into. Most
        /// counts and flags are byte (0 to 255), so NBRE_PIECES with content 300 fails, while
        /// ANNEE_CONSTRUCTION and PICTOGRAMME use ushort (0 to 65535). For example, CPVILLE "x"
        /// followed by NBRE_PIECES 5 yields Items {"x", (byte)5} with ItemsElementName {CPVILLE,
        /// NBRE_PIECES}. NUM_ETAGE is byte here, so -1 fails, unlike the sbyte in LISTEPABIENCAVE.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ACCES_HANDICAPES", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("AFFICHAGE_DPE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("AFFICHETTE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ALARME", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ANNEE_CONSTRUCTION", typeof(ushort))]
        [System.Xml.Serialization.XmlElementAttribute("ASCENSEUR", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("BAIL", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("CATEGORIE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("CATEGORIE_MERE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("CHAUFFAGE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("COMMENTAIRES_GESTION", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("CONSOMMATIONENERGETIQUE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("COUP_COEUR", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("CPVILLE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("CPVILLEWEB", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("CUISINE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("DATE_DPE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("DATE_ECHEANCE_MANDAT", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("DATE_PREMIER_MANDAT", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("DERNIER_ETAGE_MANSARDE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_AMIANTE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_ASSAINISSEMENT", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_CARREZ", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_ELECT", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_GAZ", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_PARASITAIRE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAGNOSTIC_PLOMB", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("DIAG_COMMENTAIRES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("DIGICODE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("ETAT_COMMUNS", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ETAT_EXTERIEUR", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ETAT_GENERAL", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ETAT_INTERIEUR", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("EXPOSITION_SEJOUR", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FACADE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("FENETRE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FORME_MANDAT", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("GARDIEN", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("GAZEFFETDESERRE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("GRENIER", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("HONORAIRES_VENDEUR", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("INTERPHONE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("ISOLATION", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("JARDIN", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("LOI_CARREZ", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("MEUBLE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_CHAMBRES", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_ETAGE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_GARAGE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_NIVEAUX", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_PARKING", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_PIECES", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_SALLE_BAIN", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_SALLE_EAU", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_TERRASSE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NBRE_WC", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NEUF_ANCIEN", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("NOMBREBOX", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("NUM_DERNIER_ETAGE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("NUM_ETAGE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("OBSERVATIONS", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("OBSERVATIONS_WEB", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PICTOGRAMME", typeof(ushort))]
        [System.Xml.Serialization.XmlElementAttribute("POINTS_POSITIFS", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PRESTATIONS_COMMENTAIRES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PRIX_MANDAT", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PROFONDEUR", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("REF_AFFAIRE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("REGIME_FISCAL", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("REM_CHAUFFAGE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RISQUE_POLLUTION", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("SEJOUR_DOUBLE", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("SELECTION_PAGE_ACCUEIL", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("SHON", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("SOUS_SOL", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("SS_TYPE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_CARREZ", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_DEPENDANCE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_HABITABLE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_SEJOUR", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_TERRAIN", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SURFACE_TERRASSE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PASSERELLE_DE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PASSERELLE_ES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PASSERELLE_US", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_1", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_1_DE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_1_ES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_1_US", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_2", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_2_DE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_2_ES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_2_US", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_3", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_3_DE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_3_ES", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PERSO_3_US", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_PORTAILS", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TEXTE_VITRINE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TITRE_FICHE_COMMERCIALE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TITRE_VITRINE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TYPE_RESIDENCE", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("TYPE_TRANSACTION", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("VENDU", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("VISA_VIS", typeof(byte))]
        [System.Xml.Serialization.XmlElementAttribute("VISIOPHONE", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("VOLETS", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            // The getter returns the stored array itself, so a caller that changes its elements
            // changes this record directly.
            get {
                return this.itemsField;
            }
            // Writing requires Items[i] to be of the type listed for the name in
            // ItemsElementName[i]. A string placed under a byte name, or arrays of different
            // lengths, makes the serializer throw InvalidOperationException at write time, not
            // here.
            set {
                this.itemsField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this array from being written as an element of its own. Its contents
        /// appear only as the names of the Items elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType2[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            // Replacing this array without replacing Items can leave the two out of step. The
            // setter does not check this.
            set {
                this.itemsElementNameField = value;
            }
        }
    }
}
