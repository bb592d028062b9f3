/*
 * Declares data shapes for three feeds, with no logic of their own. The rss* classes carry
 * XmlSerializer attributes describing an RSS channel: a channel holds an optional image and
 * repeated item elements, and each item holds a guid whose flag is an attribute and whose
 * identifier is the element text. The CKEL* and ckel* classes describe product catalogue data: a
 * result/code/message envelope around either id-name pairs or a product list with totals, plus a
 * flat product row with typed fields. oZeRootAgenda and oZeAgenda describe agenda entries.
 * _Createdby is the author record shared with the display types in OZE_Affichage.cs.
 */
namespace TelreDor {
    using System.Xml.Serialization;

    /// <summary>
    /// AnonymousType=true tells XmlSerializer not to emit a named schema type for this class, so it
    /// exists only as the content of the element that holds it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rssChannel {
        
        private string titleField;
        
        private string linkField;
        
        private string descriptionField;
        
        private string lastBuildDateField;
        
        private string generatorField;
        
        /// <summary>
        /// ttl is a byte, so it can only hold 0 to 255. A larger value in the XML makes
        /// XmlSerializer fail the whole deserialization rather than clamp it.
        /// </summary>
        private byte ttlField;
        
        private string languageField;
        
        private rssChannelImage imageField;
        
        private rssChannelItem[] itemField;

        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        public string link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string lastBuildDate {
            get {
                return this.lastBuildDateField;
            }
            set {
                this.lastBuildDateField = value;
            }
        }

        public string generator {
            get {
                return this.generatorField;
            }
            set {
                this.generatorField = value;
            }
        }

        public byte ttl {
            get {
                return this.ttlField;
            }
            set {
                this.ttlField = value;
            }
        }

        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }

        public rssChannelImage image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }

        /// <summary>
        /// Mapping the array to element name item with no wrapper makes each entry a sibling
        /// &lt;item&gt; directly under the channel. Without this attribute XmlSerializer would
        /// expect an &lt;item&gt; wrapper holding &lt;rssChannelItem&gt; children. A channel with
        /// no item elements leaves this array null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public rssChannelItem[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rssChannelImage {
        
        private string titleField;
        
        private string urlField;
        
        private string linkField;

        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }

        public string link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }
    }

    /// <summary>
    /// Beyond title, link, description, author, pubDate and guid, the description* properties are
    /// extra child elements read by their own names. Any element absent from an item leaves its
    /// property null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rssChannelItem {
        
        private string titleField;
        
        private string linkField;
        
        private string descriptionField;
        
        private string descriptionDateEvenementField;
        
        private string descriptionDomaineField;
        
        private string descriptionCategorieField;
        
        private string descriptionDescriptifField;
        
        private string descriptionOrigineField;
        
        private string descriptionEquipeField;
        
        private string descriptionDateInfoEquipeField;
        
        private string authorField;
        
        private string pubDateField;
        
        private rssChannelItemGuid guidField;

        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        public string link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string descriptionDateEvenement {
            get {
                return this.descriptionDateEvenementField;
            }
            set {
                this.descriptionDateEvenementField = value;
            }
        }

        public string descriptionDomaine {
            get {
                return this.descriptionDomaineField;
            }
            set {
                this.descriptionDomaineField = value;
            }
        }

        public string descriptionCategorie {
            get {
                return this.descriptionCategorieField;
            }
            set {
                this.descriptionCategorieField = value;
            }
        }

        public string descriptionDescriptif {
            get {
                return this.descriptionDescriptifField;
            }
            set {
                this.descriptionDescriptifField = value;
            }
        }

        public string descriptionOrigine {
            get {
                return this.descriptionOrigineField;
            }
            set {
                this.descriptionOrigineField = value;
            }
        }

        public string descriptionEquipe {
            get {
                return this.descriptionEquipeField;
            }
            set {
                this.descriptionEquipeField = value;
            }
        }

        public string descriptionDateInfoEquipe {
            get {
                return this.descriptionDateInfoEquipeField;
            }
            set {
                this.descriptionDateInfoEquipeField = value;
            }
        }

        public string author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
            }
        }

        public string pubDate {
            get {
                return this.pubDateField;
            }
            set {
                this.pubDateField = value;
            }
        }

        public rssChannelItemGuid guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rssChannelItemGuid {
        
        private bool isPermaLinkField;
        
        private string valueField;

        /// <summary>
        /// isPermaLink is read from an attribute of the guid element. When the attribute is absent
        /// it stays false, the bool default.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPermaLink {
            get {
                return this.isPermaLinkField;
            }
            set {
                this.isPermaLinkField = value;
            }
        }

        /// <summary>
        /// XmlText binds Value to the text inside &lt;guid&gt;, so that element carries the
        /// identifier as content and the flag as an attribute.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }


    /// <summary>
    /// CKELRootFamily and Rootobject have identical members, so either can hold the same
    /// result/code/message envelope. Its data is an array of id-name pairs.
    /// </summary>
    public class CKELRootFamily
    {
        public string result { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public Datum[] data { get; set; }
    }

    public class Datum
    {
        public string id { get; set; }
        public string name { get; set; }
    }


    public class Rootobject
    {
        public string result { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public Datum[] data { get; set; }
    }


    /// <summary>
    /// Product response envelope. Here data is a single CKELHeadProduct1 object, which wraps the
    /// product list together with counters and a debug string.
    /// </summary>
    public class CKELHeadProduct
    {
        public string result { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public CKELHeadProduct1 data { get; set; }
    }

    public class CKELHeadProduct1
    {
        public Info info { get; set; }
        public System.Collections.Generic.List<CKELProduct> data { get; set; }
        public string debug { get; set; }
    }

    /// <summary>
    /// Three integer counters for a product list. Nothing in these classes checks that they agree
    /// with the length of CKELHeadProduct1.data.
    /// </summary>
    public class Info
    {
        public int total_products { get; set; }
        public int total_skipped_products { get; set; }
        public int returned_products { get; set; }
    }

    /// <summary>
    /// One catalogue product, split into nested objects. Prices, weights, stock levels and dates in
    /// those objects are all strings, so these types do no numeric or date parsing.
    /// </summary>
    public class CKELProduct
    {
        public string id { get; set; }
        public string short_name { get; set; }
        public string long_name { get; set; }
        public string condit { get; set; }
        public string unigest_code { get; set; }
        public bool actif { get; set; }
        public Weight weight { get; set; }
        public Collection collection { get; set; }
        public Shelf shelf { get; set; }
        public Family family { get; set; }
        public Sub_Family sub_family { get; set; }
        public References references { get; set; }
        public Info_Libre info_libre { get; set; }
        public Taxes taxes { get; set; }
        public Price price { get; set; }
        public Date date { get; set; }
        public Stock stock { get; set; }
    }

    public class Weight
    {
        /// <summary>
        /// is_weighed is a string here, whereas the flat ckelObject carries the same notion as the
        /// bool pesable.
        /// </summary>
        public string is_weighed { get; set; }
        public string weight { get; set; }
        public string tare { get; set; }
    }

    public class Collection
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Shelf
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Family
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Sub_Family
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class References
    {
        public string barcode { get; set; }
        public string internal_ref { get; set; }
        public string supplier_ref { get; set; }
        public string marque { get; set; }
    }

    public class Info_Libre
    {
        public string id { get; set; }
        public string content { get; set; }
        public string type { get; set; }
        public string date_modif { get; set; }
    }

    public class Taxes
    {
        public Vat vat { get; set; }
    }

    public class Vat
    {
        public string id { get; set; }
        public string name { get; set; }
        public string rate { get; set; }
    }

    public class Price
    {
        public string buying_price { get; set; }
        public string exc_tax_price { get; set; }
        public string incl_tax_price { get; set; }
        public string min_price { get; set; }
        public string wap { get; set; }
        /// <summary>
        /// pos_prices is an untyped object array, so its entries are given no structure by these
        /// classes.
        /// </summary>
        public object[] pos_prices { get; set; }
    }

    public class Date
    {
        public string date_add { get; set; }
        public string date_update { get; set; }
    }

    public class Stock
    {
        public string stock { get; set; }
        public string date_last_mvt { get; set; }
    }

    /// <summary>
    /// The list in objs has no initialiser, so it is null until assigned, unlike the list in
    /// OzeRootAffichage.
    /// </summary>
    public class ckelRootObject
    {
        public System.Collections.Generic.List<ckelObject> objs { get; set; }
    }

    /// <summary>
    /// Flat product record. The nested groups of CKELProduct appear here as prefixed id/name pairs,
    /// and numeric fields are typed as int, float or bool instead of string.
    /// </summary>
    public class ckelObject
    {
        public int id { get; set; }
        public string nom_court { get; set; }
        public string nom_long { get; set; }
        public int rayon_id { get; set; }
        public string rayon_nom { get; set; }
        public int famille_id { get; set; }
        public string famille_nom { get; set; }
        public int sous_famille_id { get; set; }
        public string sous_famille_nom { get; set; }
        /// <summary>
        /// prix_base is a float, so prices carry single-precision rounding; for example 0.1 is
        /// stored as roughly 0.100000001.
        /// </summary>
        public float prix_base { get; set; }
        public int code_tva { get; set; }
        /// <summary>
        /// taux_tva is an int, so a fractional rate such as 5.5 cannot be held here, while Vat.rate
        /// on CKELProduct is a string.
        /// </summary>
        public int taux_tva { get; set; }
        public string code_interne { get; set; }
        public string code_barre { get; set; }
        public int condit { get; set; }
        public string code_unigest { get; set; }
        public bool pesable { get; set; }
        public int contenance { get; set; }
        public string unite { get; set; }
        public string infos_libre { get; set; }
        public int stock { get; set; }
    }



    /// <summary>
    /// objs has no initialiser, so a new oZeRootAgenda holds null rather than an empty list.
    /// </summary>
    public class oZeRootAgenda
    {
        public System.Collections.Generic.List<oZeAgenda> objs { get; set; }
    }

    public class oZeAgenda
    {
        /// <summary>
        /// dateDebut and dateFin are non-nullable, so a missing value becomes DateTime.MinValue.
        /// _createdDate and _lastEditedDate are nullable and stay null when absent.
        /// </summary>
        public System.DateTime dateDebut { get; set; }
        public System.DateTime dateFin { get; set; }
        public string description { get; set; }
        public string[] uais { get; set; }
        public Lieu lieu { get; set; }
        public bool visibleTous { get; set; }
        public string[] cibles { get; set; }
        public int _deletedStatus { get; set; }
        /// <summary>
        /// The deletion fields are strings here, including _deletedBy, whereas the creation and
        /// edit authors use the _Createdby record.
        /// </summary>
        public string _deletedDate { get; set; }
        public string _deletedBy { get; set; }
        public string _idOwner { get; set; }
        public System.Nullable<System.DateTime> _createdDate { get; set; }
        public _Createdby _createdBy { get; set; }
        public System.Nullable<System.DateTime> _lastEditedDate { get; set; }
        public _Createdby _lastEditedBy { get; set; }
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    public class Lieu
    {
        public string libelle { get; set; }
        public string _id { get; set; }
    }

    /// <summary>
    /// Author record used by oZeAgenda, OzeAffichage, Destinataire and Usersfilter. The event
    /// classes in OZE_Event.cs use their own Createdby and Lasteditedby shapes instead.
    /// </summary>
    public class _Createdby
    {
        public string _id { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string categorie { get; set; }
        public string nomaffiche { get; set; }
        /// <summary>
        /// listesDynamiques is a single string, not a collection.
        /// </summary>
        public string listesDynamiques { get; set; }
        public bool desactive { get; set; }
        public string email { get; set; }
        public string mailPrincipal { get; set; }
    }

}
