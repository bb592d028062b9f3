using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class SElement : INotifyPropertyChanged, IComparable
    {
        #region variables qui sont sauvegardées

        public int CompteurSE;
        public string SEName;
        public DateTime _StartTime;
        public DateTime _EndTime;
        public int ScheduleID;
        public string paramSE;

        public List<SEItem> _seil;
        public List<SEItem> _seilLie;



        #endregion
        #region variables qui ne sont pas sauvegardées

        /// <summary>
        /// Same list as _seil under another name. It is XmlIgnore so the list is serialized only
        /// once.
        /// </summary>
        [XmlIgnore]
        public List<SEItem> seil
        {
            get { return _seil; }
            set { _seil = value; }
        }

        [XmlIgnore]
        public int tempId;

        [XmlIgnore]

        public DateTime firstOldStartTime;         //date precedente en mode edition, sert à supprimer l'element lors de la modification de la date de l'élément
        [XmlIgnore]
        public DateTime firstOldEndTime;           //date precedente en mode edition, sert à supprimer l'element lors de la modification de la date de l'élément

        [XmlIgnore]
        public DateTime oldStartTime;         //date precedente en mode edition, sert à supprimer l'element lors de la modification de la date de l'élément
        [XmlIgnore]
        public DateTime _previousStartTime;         //date precedente en lecture, sert à supprimer l'element lors de la modification de la date de l'élément

        [XmlIgnore]
        public DateTime oldEndTime;           //date precedente en mode edition, sert à supprimer l'element lors de la modification de la date de l'élément
        [XmlIgnore]
        public DateTime _previousEndTime;           //date precedente en lecture, sert à supprimer l'element lors de la modification de la date de l'élément
        /// <summary>
        /// This and the following working fields are not saved directly. faitArgument packs them
        /// into paramSE, which is saved.
        /// </summary>
        [XmlIgnore]

        public int toutesles;  //en minutes, 0 pas de repetition
        [XmlIgnore]

        public int jusqua;  //en minutes après le début date pour stopper la répétition
        [XmlIgnore]

        public List<int> repet;

        [XmlIgnore]

        public bool _ilEstLie; //traitement en commun avec l'élément précédent element de même durée affiché à côté du précédent
        [XmlIgnore]

        public bool _ilEstLie1; //inverse l'affichage

        [XmlIgnore]

        public bool _sizeToContent; //s'élargit ou se rétrécit dans le planning pour s'adapter au contenu

        [XmlIgnore]

        public int _BColor; //couleur de la partie colorée de l'élément

        [XmlIgnore]

        public bool _modeCycle; //mode affichage cyclique

        [XmlIgnore]

        public bool _modeCycle1;

        [XmlIgnore]

        public int lie;   //zone cliquable redirigeant vers autre planning horaire

        [XmlIgnore]

        public List<SElement> SElementLie;  //liste des éléments liés à cet élément

        [XmlIgnore]

        public int modeLiaison;

        [XmlIgnore]

        public int numModeLiaison; //nombre d'elements ajoutes avant ou après en cas de modeLiaison 2,3,4

        [XmlIgnore]

        public int _totalDuration;

        [XmlIgnore]

        public List<SElementRights> _seRightL;

        [XmlIgnore]
        public int scheduleLevel;
        #endregion

        #region gestion variables avec notification vers aide au planning
        /// <summary>
        /// The setter keeps the old value in _previousStartTime. Assigning _StartTime directly, as
        /// the constructor and copieSElement do, does not update it.
        /// </summary>
        [XmlIgnore]

        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                _previousStartTime = _StartTime;
                _StartTime = value;
            }
        }

        [XmlIgnore]

        public DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                _previousEndTime = _EndTime;
                _EndTime = value;
            }
        }

        [XmlIgnore]

        public int totalDuration
        {
            get { return _totalDuration; }
            set
            {
                _totalDuration = value;

            }
        }

        /// <summary>
        /// Setting modeCycle forces _sizeToContent to the same value, then rebuilds paramSE. Any
        /// earlier _sizeToContent choice is replaced.
        /// </summary>
        [XmlIgnore]

        public bool modeCycle
        {
            get { return _modeCycle; }
            set
            {
                _modeCycle = value;
                if (_modeCycle && !_sizeToContent)
                {
                     _sizeToContent = true;
                }
                if (!_modeCycle && _sizeToContent)
                {
                     _sizeToContent = false;
                }
                // Rebuilds paramSE from all working fields, so they must already hold their
                // current values when modeCycle is set.
                faitArgument();
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 1900-01-01 marks an unset date. The three lists are never null after construction.
        /// </summary>
        public SElement()
        {
            ////Init all variables

            _StartTime = new DateTime(1900, 1, 1, 0, 0, 0);
            _EndTime = new DateTime(1900, 1, 1, 0, 0, 0);
            _previousEndTime = new DateTime(1900, 1, 1, 0, 0, 0);
            _previousStartTime = new DateTime(1900, 1, 1, 0, 0, 0);
            CompteurSE = 0;
            _totalDuration = 0;
            paramSE = "";
            lie = 0;
            modeLiaison = 0;
            numModeLiaison = 0;

            _seil = new List<SEItem>();
            _seilLie = new List<SEItem>();
            _seRightL = new List<SElementRights>();
        }

        /// <summary>
        /// Orders by _StartTime ascending, and equal times compare as 0. obj must be an SElement.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            SElement se = (SElement)obj;
            if (se._StartTime > _StartTime)
            {
                return (-1);
            }
            else
            {
                if (se._StartTime < _StartTime)
                {
                    return 1;
                }
            }
            return (0);
        }

        /// <summary>
        /// The copy gets CompteurSE and ScheduleID of 0, and each item gets CompteurSEI and SEID of
        /// 0, so the copy carries none of the source's identifiers. _seilLie, _seRightL and the
        /// working fields are not copied; only paramSE, which encodes the working fields, is
        /// carried over.
        /// </summary>
        public SElement copieSElement()
        {
            int i;

            SElement s = new SElement();
            s.CompteurSE = 0;
            s.SEName = SEName;
            s._StartTime = _StartTime;
            s._EndTime = _EndTime;
            s.ScheduleID = 0;
            s.paramSE = paramSE;
            s._totalDuration = _totalDuration;


            //	copie du SEItem
            int iii = _seil.Count;
            if (iii > 0)
            {
                for (i = 0; i < iii; i++)
                {
                    SEItem sei = _seil[i];
                    SEItem sei1 = sei.copieSEItem();
                    sei1.CompteurSEI = 0;
                    sei1.SEID = 0;
                    s._seil.Add(sei1);
                }
            }
            //	fin de la copie du SEItem

            return s;
        }

        /// <summary>
        /// Key layout in paramSE: 1 modeCycle, 2 toutesles, 3 jusqua, 4 repet, 5 _BColor, 6 flag
        /// sum, 7 _modeCycle1, 8 lie, 9 liaison, 10 rights. Zero and false values are left out.
        /// </summary>
        public void faitArgument()
        {
            string res = "";

            if (_modeCycle) res = addArgument(res, 1, "1");
            if (toutesles != 0) res = addArgument(res, 2, toutesles.ToString());
            if (jusqua != 0) res = addArgument(res, 3, jusqua.ToString());

            // The repet values are joined by commas, for example [5, 10] gives "4,5,10". This
            // works because a value may hold commas.
            if (repet != null && repet.Count > 0)
            {
                string re1 = "";
                for (int i = 0; i < repet.Count; i++)
                {
                    if (re1 == "")
                    {
                        re1 = repet[i].ToString();
                    }
                    else
                    {
                        re1 = re1 + "," + repet[i].ToString();
                    }
                }

                res = addArgument(res, 4, re1);
            }
            
            if (_BColor != 0) res = addArgument(res, 5, _BColor.ToString());
            
            // Bit values are 1 for _ilEstLie, 2 for _sizeToContent and 4 for _ilEstLie1, so all
            // three set gives 6,7.
            int sum = 0;
            if (_ilEstLie) sum = sum + 1;
            if (_ilEstLie1) sum = sum + 4;
            if (_sizeToContent) sum = sum + 2;
            if (sum != 0) res = addArgument(res, 6, sum.ToString());
            
            if (_modeCycle1) res = addArgument(res, 7, "1");
            
            if (lie != 0) res = addArgument(res, 8, lie.ToString());
            
            // numModeLiaison must stay below 100 or it spills into the hundreds that hold
            // modeLiaison. Example: mode 2 with 3 elements gives 203.
            int iTemp = modeLiaison * 100 + numModeLiaison;
            if (iTemp != 0) res = addArgument(res, 9, iTemp.ToString());

            // Each right is written as "userID:right", comma separated. For example two rights
            // give "10,5:1,7:2".
            if (_seRightL.Count != 0)
            {
                string re1 = "";
                for (int i = 0; i < _seRightL.Count; i++)
                {
                    if (re1 != "")
                    {
                        re1 += ",";
                    }
                    re1 = re1 + _seRightL[i]._userID.ToString() + ":" + _seRightL[i]._right.ToString();
                }
                res = addArgument(res, 10, re1);
            }

            paramSE = res;
        }

        public string addArgument(string source, int num, string arg)
        {
            if (source == null)
            {
                source = "";
            }
            if (arg == null || arg == "")
            {
                return source;
            }
            if (source == "")
            {
                return (source + num.ToString() + "," + arg);
            }
            else
            {
                return (source + "¤" + num.ToString() + "," + arg);
            }
        }

        public bool compare(SElement mi)
        {
            bool b = true;
            try
            {
                if (mi == null)
                {
                    return false;
                }
                if (CompteurSE != mi.CompteurSE)
                {
                    return false;
                }
                if (SEName != mi.SEName)
                {
                    return false;
                }
                if (_StartTime != mi._StartTime)
                {
                    return false;
                }
                if (_EndTime != mi._EndTime)
                {
                    // A different end time still counts as equal when this element has
                    // _sizeToContent set. Only this side's flag is checked.
                    if ( !_sizeToContent )                        return false;
                }
                if (ScheduleID != mi.ScheduleID)
                {
                    return false;
                }
                if (paramSE != mi.paramSE)
                {
                    return false;
                }

                //comparaison des listes
                if ( _seil != null && mi._seil == null )
                {
                    return false;
                }
                if ( _seil == null && mi._seil != null )
                {
                    return false;
                }
                if ( _seil != null && mi._seil != null )
                {
                    int j1 = _seil.Count;
                    if ( j1 != mi._seil.Count )
                    {
                        return false;
                    }
                    for ( int i = 0; i < j1; i++ )
                    {
                        // A null entry on this side is skipped, so it matches anything at that
                        // position.
                        if ( _seil[i] != null )
                        {
                            if ( !_seil[i].compare( mi._seil[i] ) )
                            {
                                return false;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            return (b);
        }

    }  //fin de la class

}
