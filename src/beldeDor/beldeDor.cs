/*
 * Maps an XML record with many optional child elements onto objects for the standard
 * XmlSerializer, plus three plain classes for a room and its labels in three languages. The root
 * class keeps its whole content as one ordered object array, with a parallel enum array naming the
 * element each value belongs to. The other XML classes model the structured children, such as a
 * heating entry, a co-ownership block, the id with its date attributes, a room and the price with
 * its currency. Reading XML fills both arrays in step, and writing walks them together, so they
 * must stay the same length and in matching order.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace beldeDor
{
    /// <summary>
    /// Marks the class for the standard XmlSerializer; AnonymousType means the schema type has no
    /// name of its own and takes the name of the element that contains it, so this class name never
    /// appears in the XML.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorAD {
        
        /// <summary>
        /// Holds the child values in the order they appear in the XML; each entry is boxed as int,
        /// uint, string, DateTime or one of the nested classes, depending on which element it came
        /// from.
        /// </summary>
        private object[] itemsField;
        
        /// <summary>
        /// Runs parallel to itemsField: entry i names the element that entry i of itemsField was
        /// read from or will be written as.
        /// </summary>
        private ItemsChoiceType[] itemsElementNameField;


        public hektorAD()
        {
        }

        /// <summary>
        /// Maps every allowed child element name to the CLR type its value is stored as. Many names
        /// share int or string, so the type alone can't tell which element an item is, and
        /// XmlChoiceIdentifier makes the serializer take the name from ItemsElementName at the same
        /// index. For example, reading &lt;chambres&gt;3&lt;/chambres&gt;&lt;cave&gt;1&lt;/cave&gt;
        /// gives Items {3, 1} with the two matching enum values in ItemsElementName. Int- or
        /// uint-mapped elements must hold whole numbers in range, so empty, decimal or (for uint)
        /// negative text makes deserialization fail, while string-mapped elements accept any text.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("a_renover", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("agence", typeof(hektorADAgence))]
        [System.Xml.Serialization.XmlElementAttribute("agenceLocation", typeof(hektorADAgenceLocation))]
        [System.Xml.Serialization.XmlElementAttribute("agenceLogo", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("agenceVille", typeof(hektorADAgenceVille))]
        [System.Xml.Serialization.XmlElementAttribute("agence_idunique", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("annee_construction", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ascenseur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("balcon", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("buanderie", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("cave", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("chambres", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("charge_comprise", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("charges", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("chauffage", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("chauffages", typeof(hektorADChauffages))]
        [System.Xml.Serialization.XmlElementAttribute("class_emission_gaz", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("class_energie", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("cle_agence", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("cons_energie", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("copropriete", typeof(hektorADCopropriete))]
        [System.Xml.Serialization.XmlElementAttribute("corps", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("corps_impression", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("coup_de_coeur", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("cp", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("cuisine", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("date_diag_energie", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("date_dispo", typeof(System.DateTime), DataType="date")]
        [System.Xml.Serialization.XmlElementAttribute("datedebut_mandat", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("datefin_mandat", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("departement", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("dpe_annee_ref_estim", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("dpe_couts_max_estim", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("dpe_couts_min_estim", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("dpe_vierge", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("email", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("emission_gaz", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("energie_chauffage", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("environnement", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("erp_date", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("etage", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("exposition", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("foncier", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("format_chauffage", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("haute_altitude", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("honoraires", typeof(uint))]
        [System.Xml.Serialization.XmlElementAttribute("honorairesAChargeDe", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("honorairesMandant", typeof(uint))]
        [System.Xml.Serialization.XmlElementAttribute("honorairesPourcentageAcquereur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("id", typeof(hektorADID))]
        [System.Xml.Serialization.XmlElementAttribute("images", typeof(hektorADImages))]
        [System.Xml.Serialization.XmlElementAttribute("isLePack", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("jardin", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("loyer_base", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("loyer_reference_majore", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("mail_negociateur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("meuble", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_balcon", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_etages", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_garage", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_niveaux", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_parking_ext", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_parking_int", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("nb_pieces", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur_id", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur_idunique", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur_nom", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur_prenom", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("negociateur_titre", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("numero_mandat", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("parking", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("pays", typeof(hektorADPays))]
        [System.Xml.Serialization.XmlElementAttribute("photo_negociateur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("pieces", typeof(hektorADPieces))]
        [System.Xml.Serialization.XmlElementAttribute("piscine", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("plain_pied", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("prestige", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("prix", typeof(hektorADPrix))]
        [System.Xml.Serialization.XmlElementAttribute("prixnetvendeur", typeof(uint))]
        [System.Xml.Serialization.XmlElementAttribute("quartiers", typeof(hektorADQuartiers))]
        [System.Xml.Serialization.XmlElementAttribute("reference", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("reference_client", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sdb", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("sde", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("secteurs", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("soumis_encadrement_loyer", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("status", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("regime_fiscal", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("surface_carrez", typeof(hektorADSurface_carrez))]
        [System.Xml.Serialization.XmlElementAttribute("surface_habitable", typeof(hektorADSurface_habitable))]
        [System.Xml.Serialization.XmlElementAttribute("surface_sejour", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("tel_negociateur", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("telephone", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("terrasse", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("titre", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("type_bien", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("type_bien_code", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("type_mandat", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("type_offre", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("type_offre_code", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("url", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("urlBaremeHono", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("valeurEnergieFinale", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ville", typeof(hektorADVille))]
        [System.Xml.Serialization.XmlElementAttribute("vue", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("wc", typeof(int))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            // Returns the stored array itself, so edits through it change what the serializer
            // writes; changing its length without changing ItemsElementName breaks the index
            // pairing.
            get {
                return this.itemsField;
            }
            // A new Items array needs an ItemsElementName array of the same length whose entries
            // fit each item's type, or writing the XML fails.
            set {
                this.itemsField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this array out of the XML as an element of its own; it is filled and
        /// read only through the choice identifier on Items.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }

    /// <summary>
    /// One heating entry with three optional text children named after its properties; an element
    /// missing from the XML leaves its property null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADChauffagesChauffage {
        
        private string type_chauffageField;
        
        private string energie_chauffageField;
        
        private string format_chauffageField;

        public hektorADChauffagesChauffage()
        {
        }

        public string type_chauffage {
            get {
                return this.type_chauffageField;
            }
            set {
                this.type_chauffageField = value;
            }
        }
        
        public string energie_chauffage {
            get {
                return this.energie_chauffageField;
            }
            set {
                this.energie_chauffageField = value;
            }
        }
        
        public string format_chauffage {
            get {
                return this.format_chauffageField;
            }
            set {
                this.format_chauffageField = value;
            }
        }
    }

    /// <summary>
    /// A nested block with five children, three kept as raw text and two parsed as int.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADCopropriete {
        
        private string copropriete_lotField;
        
        /// <summary>
        /// As a plain int with no companion presence flag, an absent element leaves 0, so a missing
        /// value and an explicit 0 look the same after reading; copropriete_plan_sauvegarde behaves
        /// the same way.
        /// </summary>
        private int copropriete_nb_lotField;
        
        private string copropriete_quote_partField;
        
        private int copropriete_plan_sauvegardeField;
        
        private string copropriete_statut_syndicatField;

        public hektorADCopropriete()
        {
        }

        public string copropriete_lot {
            get {
                return this.copropriete_lotField;
            }
            set {
                this.copropriete_lotField = value;
            }
        }
        
        public int copropriete_nb_lot {
            get {
                return this.copropriete_nb_lotField;
            }
            set {
                this.copropriete_nb_lotField = value;
            }
        }
        
        public string copropriete_quote_part {
            get {
                return this.copropriete_quote_partField;
            }
            set {
                this.copropriete_quote_partField = value;
            }
        }
        
        public int copropriete_plan_sauvegarde {
            get {
                return this.copropriete_plan_sauvegardeField;
            }
            set {
                this.copropriete_plan_sauvegardeField = value;
            }
        }
        
        public string copropriete_statut_syndicat {
            get {
                return this.copropriete_statut_syndicatField;
            }
            set {
                this.copropriete_statut_syndicatField = value;
            }
        }
    }

    /// <summary>
    /// An element whose text is an int, carrying three attributes. For example, &lt;id
    /// mandateKey="K1"&gt;42&lt;/id&gt; gives Value 42 and mandateKey "K1", while dateEnr and
    /// dateMaj stay at default(DateTime) because their attributes are absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADID {
        
        private System.DateTime dateEnrField;
        
        private System.DateTime dateMajField;
        
        private string mandateKeyField;
        
        private int valueField;

        public hektorADID()
        {
        }

        /// <summary>
        /// DataType="date" reads and writes only the calendar date in xs:date form, so any time
        /// part set in code is dropped on output.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime dateEnr {
            get {
                return this.dateEnrField;
            }
            set {
                this.dateEnrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime dateMaj {
            get {
                return this.dateMajField;
            }
            set {
                this.dateMajField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mandateKey {
            get {
                return this.mandateKeyField;
            }
            set {
                this.mandateKeyField = value;
            }
        }
        
        /// <summary>
        /// XmlText binds the element's own text to this property; text that is not a whole number
        /// in int range makes deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// A room entry whose type, surface and etage are kept as raw strings, so a surface written
    /// with a comma decimal, for instance, is kept as written rather than parsed.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPiecesPiece {
        
        private string typeField;
        
        private string surfaceField;
        
        /// <summary>
        /// label and description are nested element types rather than plain text, so their content
        /// is read through their own classes.
        /// </summary>
        private hektorADPiecesPieceLabel labelField;
        
        private hektorADPiecesPieceDescription descriptionField;
        
        private string etageField;

        public hektorADPiecesPiece()
        {
        }

        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public string surface {
            get {
                return this.surfaceField;
            }
            set {
                this.surfaceField = value;
            }
        }
        
        public hektorADPiecesPieceLabel label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        public hektorADPiecesPieceDescription description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string etage {
            get {
                return this.etageField;
            }
            set {
                this.etageField = value;
            }
        }
    }

    /// <summary>
    /// A price element with a currency attribute and a numeric text value. For example, &lt;prix
    /// currency="EUR"&gt;250000&lt;/prix&gt; gives currency "EUR" and Value 250000, while
    /// "250000.50" or a negative amount fails to read because Value is uint.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class hektorADPrix {
        
        private string currencyField;
        
        /// <summary>
        /// As a uint, the amount ranges from 0 to 4294967295; larger text fails to parse.
        /// </summary>
        private uint valueField;

        public hektorADPrix()
        {
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public uint Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// Carries no XML attributes, so any serializer matching by name uses the property names
    /// exactly as written; beds is an object array, so the shape of its entries is not fixed here.
    /// </summary>
    public class spiRoom
    {
        public Names1 names { get; set; }
        public Descriptions1 descriptions { get; set; }
        /// <summary>
        /// A float keeps about seven significant digits, so an area such as 12345.678 may not
        /// round-trip exactly.
        /// </summary>
        public float surfaceArea { get; set; }
        public string exposure { get; set; }
        public Object[] beds { get; set; }
    }

    /// <summary>
    /// Holds one text per language code; any language left unset stays null.
    /// </summary>
    public class Names1
    {
        public string fr { get; set; }
        public string en { get; set; }
        public string es { get; set; }
    }


    /// <summary>
    /// Has the same three slots as Names1 but is a separate type, so a names object can't be
    /// assigned where descriptions are expected.
    /// </summary>
    public class Descriptions1
    {
        public string fr { get; set; }
        public string en { get; set; }
        public string es { get; set; }
    }
}
