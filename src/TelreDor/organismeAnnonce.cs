/*
 * Reads and writes one announcement record as XML through System.Xml.Serialization.XmlSerializer.
 * Each public property wraps a private field and maps to a child element with the same name. Every
 * member except photos and compo_foyer is a string, so dates, counts, coordinates and flags pass
 * through as raw text. Any parsing or validation is left to the caller. The only behaviour is get
 * and set, so the class keeps no invariants and any property may be null, which is what an element
 * absent from the input leaves behind.
 */
using System.Xml.Serialization;

namespace TelreDor
{
/// <summary>
/// SerializableAttribute marks the type for runtime serialization, which is separate from the XML
/// mapping. DesignerCategory("code") makes Visual Studio open the file as code rather than in a
/// component designer. XmlType with AnonymousType = true tells XmlSerializer that the type stands
/// for an unnamed complex type defined inline. The type therefore gets no type name of its own in a
/// schema, and its element name is decided where the type is used, not here.
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class organismeAnnonce
{

    /// <summary>
    /// Every field is private and is touched only by its matching property. XmlSerializer maps
    /// public members only, so renaming a field changes no XML. Renaming a property changes the
    /// element name it reads and writes.
    /// </summary>
    private string charges_avec_chauffageField;

    /// <summary>
    /// Kept as text, so an identifier with leading zeros or letters, such as "00123", survives a
    /// round trip unchanged instead of becoming 123.
    /// </summary>
    private string id_annonceField;

    private string code_typeField;

    private string typeField;

    private string afficher_telephoneField;

    private string titreField;

    private string ascenseurField;

    private string date_disponibiliteField;

    private string etageField;

    private string code_postalField;

    private string adresseField;

    private string adresse2Field;

    private string villeField;

    private string digicodeField;

    private string interphoneField;

    private string charges_locativesField;

    /// <summary>
    /// Numeric-looking values such as this one, charges_locatives, loyer_mensuel_cc and the revenus
    /// fields are strings. Input written as "450,50" or "450.50" is stored exactly as given.
    /// Comparing or adding them needs explicit parsing with a chosen culture.
    /// </summary>
    private string loyer_mensuelField;

    private string telephone_a_afficherField;

    /// <summary>
    /// Stays null when the input has no photos element. An empty photos element yields an empty
    /// array instead.
    /// </summary>
    private string[] photosField;

    private string referenceField;

    private string texteField;

    private string afficher_prixField;

    private string location_activeField;

    private string afficher_communeField;

    private string communiquer_adresse_exacteField;

    private string loyer_mensuel_ccField;

    /// <summary>
    /// Coordinates are strings too, so both "48,85" and "48.85" deserialize without error. Nothing
    /// here checks range or format.
    /// </summary>
    private string latitudeField;

    private string longitudeField;

    private string contact_a_afficherField;

    private string email_a_afficherField;

    private string surface_corrigeeField;

    private string balconField;

    private string caveField;

    private string avec_stationnementField;

    private string fibre_optiqueField;

    private string grenierField;

    private string avec_doucheField;

    private string avec_baignoireField;

    private string surface_habitableField;

    private string terrasseField;

    private string avec_jardinField;

    private string gardienField;

    private string dpe_date_realisationField;

    private string dpe_etiquette_consoField;

    private string dpe_etiquette_gesField;

    private string revenus_min_foyerField;

    private string revenus_mensuels_maxField;

    /// <summary>
    /// The only member typed with another class. XmlSerializer builds an
    /// organismeAnnonceCompo_foyer from the content of the compo_foyer element and leaves this
    /// field null when that element is missing.
    /// </summary>
    private organismeAnnonceCompo_foyer compo_foyerField;

    private string local_velosField;

    private string charges_avec_eau_chaudeField;

    private string plafond_ressourcesField;

    private string chauffage_energieField;

    private string chauffage_typeField;

    private string nb_pieces_logementField;

    private string nombre_de_chambresField;

    private string dpe_valeur_consoField;

    private string dpe_valeur_gesField;

    /// <summary>
    /// Each property passes straight through to its field. With no XmlElement attribute, the
    /// element name is exactly the property name, including case and underscores. An input element
    /// spelled differently, for example Charges_avec_chauffage, is treated as unknown and skipped,
    /// and the property stays null.
    /// </summary>
    public string charges_avec_chauffage
    {
        get
        {
            return this.charges_avec_chauffageField;
        }
        set
        {
            this.charges_avec_chauffageField = value;
        }
    }

    public string id_annonce
    {
        get
        {
            return this.id_annonceField;
        }
        set
        {
            this.id_annonceField = value;
        }
    }

    public string code_type
    {
        get
        {
            return this.code_typeField;
        }
        set
        {
            this.code_typeField = value;
        }
    }

    /// <summary>
    /// A property named type is legal C# and maps to an element called type. It has nothing to do
    /// with System.Type.
    /// </summary>
    public string type
    {
        get
        {
            return this.typeField;
        }
        set
        {
            this.typeField = value;
        }
    }

    /// <summary>
    /// Flags such as this one, ascenseur and location_active are strings rather than bool. Any
    /// text, whether "1", "true" or anything else, deserializes without error, and interpreting it
    /// is left to the caller.
    /// </summary>
    public string afficher_telephone
    {
        get
        {
            return this.afficher_telephoneField;
        }
        set
        {
            this.afficher_telephoneField = value;
        }
    }

    public string titre
    {
        get
        {
            return this.titreField;
        }
        set
        {
            this.titreField = value;
        }
    }

    public string ascenseur
    {
        get
        {
            return this.ascenseurField;
        }
        set
        {
            this.ascenseurField = value;
        }
    }

    /// <summary>
    /// No DateTime conversion happens here, so an unexpected date format never makes
    /// deserialization fail. Code that converts this value must handle text it cannot parse.
    /// </summary>
    public string date_disponibilite
    {
        get
        {
            return this.date_disponibiliteField;
        }
        set
        {
            this.date_disponibiliteField = value;
        }
    }

    public string etage
    {
        get
        {
            return this.etageField;
        }
        set
        {
            this.etageField = value;
        }
    }

    public string code_postal
    {
        get
        {
            return this.code_postalField;
        }
        set
        {
            this.code_postalField = value;
        }
    }

    public string adresse
    {
        get
        {
            return this.adresseField;
        }
        set
        {
            this.adresseField = value;
        }
    }

    public string adresse2
    {
        get
        {
            return this.adresse2Field;
        }
        set
        {
            this.adresse2Field = value;
        }
    }

    public string ville
    {
        get
        {
            return this.villeField;
        }
        set
        {
            this.villeField = value;
        }
    }

    public string digicode
    {
        get
        {
            return this.digicodeField;
        }
        set
        {
            this.digicodeField = value;
        }
    }

    public string interphone
    {
        get
        {
            return this.interphoneField;
        }
        set
        {
            this.interphoneField = value;
        }
    }

    public string charges_locatives
    {
        get
        {
            return this.charges_locativesField;
        }
        set
        {
            this.charges_locativesField = value;
        }
    }

    public string loyer_mensuel
    {
        get
        {
            return this.loyer_mensuelField;
        }
        set
        {
            this.loyer_mensuelField = value;
        }
    }

    public string telephone_a_afficher
    {
        get
        {
            return this.telephone_a_afficherField;
        }
        set
        {
            this.telephone_a_afficherField = value;
        }
    }

    /// <summary>
    /// Serializes as a photos element that wraps one photo element per entry. For example, the
    /// array { "a.jpg", "b.jpg" } becomes
    /// &lt;photos&gt;&lt;photo&gt;a.jpg&lt;/photo&gt;&lt;photo&gt;b.jpg&lt;/photo&gt;&lt;/photos&gt;.
    /// Because IsNullable = false, a null entry is not written as an xsi:nil photo element.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("photo", IsNullable = false)]
    public string[] photos
    {
        // Returns the stored array itself rather than a copy, so changing one of its entries
        // changes this instance's list.
        get
        {
            return this.photosField;
        }
        set
        {
            // Replaces the whole array reference. Assigning null removes the photos element from
            // the next serialized output.
            this.photosField = value;
        }
    }

    public string reference
    {
        get
        {
            return this.referenceField;
        }
        set
        {
            this.referenceField = value;
        }
    }

    public string texte
    {
        get
        {
            return this.texteField;
        }
        set
        {
            this.texteField = value;
        }
    }

    public string afficher_prix
    {
        get
        {
            return this.afficher_prixField;
        }
        set
        {
            this.afficher_prixField = value;
        }
    }

    public string location_active
    {
        get
        {
            return this.location_activeField;
        }
        set
        {
            this.location_activeField = value;
        }
    }

    public string afficher_commune
    {
        get
        {
            return this.afficher_communeField;
        }
        set
        {
            this.afficher_communeField = value;
        }
    }

    public string communiquer_adresse_exacte
    {
        get
        {
            return this.communiquer_adresse_exacteField;
        }
        set
        {
            this.communiquer_adresse_exacteField = value;
        }
    }

    public string loyer_mensuel_cc
    {
        get
        {
            return this.loyer_mensuel_ccField;
        }
        set
        {
            this.loyer_mensuel_ccField = value;
        }
    }

    public string latitude
    {
        get
        {
            return this.latitudeField;
        }
        set
        {
            this.latitudeField = value;
        }
    }

    public string longitude
    {
        get
        {
            return this.longitudeField;
        }
        set
        {
            this.longitudeField = value;
        }
    }

    public string contact_a_afficher
    {
        get
        {
            return this.contact_a_afficherField;
        }
        set
        {
            this.contact_a_afficherField = value;
        }
    }

    public string email_a_afficher
    {
        get
        {
            return this.email_a_afficherField;
        }
        set
        {
            this.email_a_afficherField = value;
        }
    }

    public string surface_corrigee
    {
        get
        {
            return this.surface_corrigeeField;
        }
        set
        {
            this.surface_corrigeeField = value;
        }
    }

    public string balcon
    {
        get
        {
            return this.balconField;
        }
        set
        {
            this.balconField = value;
        }
    }

    public string cave
    {
        get
        {
            return this.caveField;
        }
        set
        {
            this.caveField = value;
        }
    }

    public string avec_stationnement
    {
        get
        {
            return this.avec_stationnementField;
        }
        set
        {
            this.avec_stationnementField = value;
        }
    }

    public string fibre_optique
    {
        get
        {
            return this.fibre_optiqueField;
        }
        set
        {
            this.fibre_optiqueField = value;
        }
    }

    public string grenier
    {
        get
        {
            return this.grenierField;
        }
        set
        {
            this.grenierField = value;
        }
    }

    public string avec_douche
    {
        get
        {
            return this.avec_doucheField;
        }
        set
        {
            this.avec_doucheField = value;
        }
    }

    public string avec_baignoire
    {
        get
        {
            return this.avec_baignoireField;
        }
        set
        {
            this.avec_baignoireField = value;
        }
    }

    public string surface_habitable
    {
        get
        {
            return this.surface_habitableField;
        }
        set
        {
            this.surface_habitableField = value;
        }
    }

    public string terrasse
    {
        get
        {
            return this.terrasseField;
        }
        set
        {
            this.terrasseField = value;
        }
    }

    public string avec_jardin
    {
        get
        {
            return this.avec_jardinField;
        }
        set
        {
            this.avec_jardinField = value;
        }
    }

    public string gardien
    {
        get
        {
            return this.gardienField;
        }
        set
        {
            this.gardienField = value;
        }
    }

    public string dpe_date_realisation
    {
        get
        {
            return this.dpe_date_realisationField;
        }
        set
        {
            this.dpe_date_realisationField = value;
        }
    }

    public string dpe_etiquette_conso
    {
        get
        {
            return this.dpe_etiquette_consoField;
        }
        set
        {
            this.dpe_etiquette_consoField = value;
        }
    }

    public string dpe_etiquette_ges
    {
        get
        {
            return this.dpe_etiquette_gesField;
        }
        set
        {
            this.dpe_etiquette_gesField = value;
        }
    }

    public string revenus_min_foyer
    {
        get
        {
            return this.revenus_min_foyerField;
        }
        set
        {
            this.revenus_min_foyerField = value;
        }
    }

    public string revenus_mensuels_max
    {
        get
        {
            return this.revenus_mensuels_maxField;
        }
        set
        {
            this.revenus_mensuels_maxField = value;
        }
    }

    /// <summary>
    /// The child object is held by reference, so changes made through it show up in this record.
    /// Assigning null drops the compo_foyer element from serialized output.
    /// </summary>
    public organismeAnnonceCompo_foyer compo_foyer
    {
        get
        {
            return this.compo_foyerField;
        }
        set
        {
            this.compo_foyerField = value;
        }
    }

    public string local_velos
    {
        get
        {
            return this.local_velosField;
        }
        set
        {
            this.local_velosField = value;
        }
    }

    public string charges_avec_eau_chaude
    {
        get
        {
            return this.charges_avec_eau_chaudeField;
        }
        set
        {
            this.charges_avec_eau_chaudeField = value;
        }
    }

    public string plafond_ressources
    {
        get
        {
            return this.plafond_ressourcesField;
        }
        set
        {
            this.plafond_ressourcesField = value;
        }
    }

    public string chauffage_energie
    {
        get
        {
            return this.chauffage_energieField;
        }
        set
        {
            this.chauffage_energieField = value;
        }
    }

    public string chauffage_type
    {
        get
        {
            return this.chauffage_typeField;
        }
        set
        {
            this.chauffage_typeField = value;
        }
    }

    /// <summary>
    /// Held as text like nombre_de_chambres, so a value such as "3" needs parsing before any
    /// arithmetic or comparison. An empty element yields an empty string, not zero.
    /// </summary>
    public string nb_pieces_logement
    {
        get
        {
            return this.nb_pieces_logementField;
        }
        set
        {
            this.nb_pieces_logementField = value;
        }
    }

    public string nombre_de_chambres
    {
        get
        {
            return this.nombre_de_chambresField;
        }
        set
        {
            this.nombre_de_chambresField = value;
        }
    }

    public string dpe_valeur_conso
    {
        get
        {
            return this.dpe_valeur_consoField;
        }
        set
        {
            this.dpe_valeur_consoField = value;
        }
    }

    /// <summary>
    /// Last mapped member. Adding an element to the record takes both a private field and a public
    /// property named exactly like the element, following the same pattern as every member above.
    /// </summary>
    public string dpe_valeur_ges
    {
        get
        {
            return this.dpe_valeur_gesField;
        }
        set
        {
            this.dpe_valeur_gesField = value;
        }
    }
}
}
