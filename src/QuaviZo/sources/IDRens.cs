/*
 * Data classes for info fields and info values. Champs describes a field, IDRens groups the values
 * of one card in _lid, and IDRensItem holds one value and can refer to its Champs. Each underscore
 * field is public and stored, and XmlSerializer writes it. The few wrapper properties are marked
 * XmlIgnore and raise PropertyChanged when set, so listeners are told of a change only when the
 * property is assigned, not the field. rensCategory is a plain record holding a ten-slot int
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    // one info field definition (table RensFields)
    [Obfuscation(Exclude = true)]
    public class Champs : INotifyPropertyChanged
    {
        public int _CompteurNomsChamps;
        public int _typeChamp;
        public int _ordreChamp;
        public string _descriptionChamp;
        public string _nomChamp;
        public int _recherche;
        public int _dupliquer;
        public int _typeCategorieID;
        public int _format;
        public string paramSEI;
        /// <summary>
        /// As a public field, this is included when XmlSerializer writes a Champs, so the
        /// referenced list definition is written with it.
        /// </summary>
        public RensListeDef _listeDef;
        public bool _forbidOpen;
        /// <summary>
        /// The constructor creates this list empty, so callers can add to it without a null check.
        /// </summary>
        public List<SElementRights> _slRightL;

        /// <summary>
        /// XmlIgnore keeps the property out of the XML because the _ordreChamp field already
        /// carries the value; without it, the value would be written twice.
        /// </summary>
        [XmlIgnore]
        public int ordreChamp
        {
            get { return _ordreChamp; }
            set
            {
                _ordreChamp = value;
                OnPropertyChanged("ordreChamp");
            }
        }
        [XmlIgnore]
        public int typeCategorieID
        {
            get { return _typeCategorieID; }
            set
            {
                _typeCategorieID = value;
                OnPropertyChanged("typeCategorieID");
            }
        }
        [XmlIgnore]
        public RensListeDef listeDef
        {
            get { return _listeDef; }
            set
            {
                _listeDef = value;
                OnPropertyChanged("listeDef");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Strings start as empty rather than null, so readers can compare them with "" directly.
        /// _listeDef starts as null.
        /// </summary>
        public Champs()
        {
            _CompteurNomsChamps = 0;
            _typeChamp = 0;
            _ordreChamp = 0;
            _descriptionChamp = "";
            _nomChamp = "";
            _recherche = 0;
            _dupliquer = 0;
            _typeCategorieID = 0;
            _format = 0;
            paramSEI = "";
            _listeDef = null;
            _forbidOpen = false;
            _slRightL = new List<SElementRights>();
        }
    }

    // the info card of one item: its values, one IDRensItem per field
    [Obfuscation(Exclude = true)]
    public class IDRens : INotifyPropertyChanged
    {
        public int _numIDRens;
        public string _realName;
        /// <summary>
        /// Holds one IDRensItem per value on the card and starts empty. Each item also carries its
        /// own _numIDRens number.
        /// </summary>
        public List<IDRensItem> _lid;

        [XmlIgnore]
        public int numIDRens
        {
            get { return _numIDRens; }
            set
            {
                _numIDRens = value;
                OnPropertyChanged("numIDRens");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IDRens()
        {
            // Starts as 0 until a number is assigned, for example by the numIDRens property, which
            // also notifies listeners.
            _numIDRens = 0;
            _realName = "";
            _lid = new List<IDRensItem>();
        }
    }

    // one value of an info card (tables RensString, RensMemo, RensNum, RensDate)
    [Obfuscation(Exclude = true)]
    public class IDRensItem : INotifyPropertyChanged
    {
        public int _numIDRensItem;
        public int _numIDRens;
        public int _numeroChamp;
        public int _typeChamp;
        public string _rensString;
        public int _rensNum;
        public DateTime _rensDate;
        public int _mode;
        /// <summary>
        /// The field definition for this value. It starts as null, so code that reads champs must
        /// handle a value not yet linked to a definition.
        /// </summary>
        public Champs _champs;

        [XmlIgnore]
        public int numIDRensItem
        {
            get { return _numIDRensItem; }
            set
            {
                _numIDRensItem = value;
                OnPropertyChanged("numIDRensItem");
            }
        }
        [XmlIgnore]
        public int numeroChamp
        {
            get { return _numeroChamp; }
            set
            {
                _numeroChamp = value;
                OnPropertyChanged("numeroChamp");
            }
        }
        [XmlIgnore]
        public string rensString
        {
            get { return _rensString; }
            set
            {
                _rensString = value;
                OnPropertyChanged("rensString");
            }
        }
        [XmlIgnore]
        public Champs champs
        {
            get { return _champs; }
            set
            {
                _champs = value;
                OnPropertyChanged("champs");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IDRensItem()
        {
            _numIDRensItem = 0;
            _numIDRens = 0;
            _numeroChamp = 0;
            _typeChamp = 0;
            _rensString = "";
            _rensNum = 0;
            // The string, number and date slots all exist on every item. The date starts at the
            // year-1900 value used by other records here, not at DateTime.MinValue.
            _rensDate = new DateTime(1900, 1, 1);
            _mode = 0;
            _champs = null;
        }
    }

    // one info category (table RensCategory)
    [Obfuscation(Exclude = true)]
    public class rensCategory
    {
        public int _compteur;
        public int _catNum;
        public string _catName;
        public int _catOrder;
        public int _catColor;
        public int[] _bufVX;

        public rensCategory()
        {
            _compteur = 0;
            _catNum = 0;
            _catName = "";
            _catOrder = 0;
            _catColor = 0;
            // Always allocated with exactly ten slots, indexes 0 to 9, all zero until filled.
            _bufVX = new int[10];
        }
    }
}
