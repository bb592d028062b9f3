/*
 * Represents one item inside a scheduled element, carrying MediaItemID, a sort order, a duration,
 * flags, a condition string and a packed parameter string. The argument values are saved only
 * through _paramSEI. metArgument decodes it with getArgument into _uneFois and _var1 to _var5, and
 * faitArgument encodes those fields back with addArgument. So after loading, metArgument must run
 * before the fields are read, and after editing them, faitArgument must run before saving or
 * comparing. Fields marked XmlIgnore are skipped by XmlSerializer and by compare, and CompareTo
 * sorts items by order.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class SEItem : INotifyPropertyChanged, IComparable
    {
        public int CompteurSEI;
        public int SEID;
        public int MediaItemID;
        public int typeSEI;
        public int order;
        public int _duration;
        public int _FlagsWA;



        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(PropertyChangedEventArgs ea)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(null, ea);
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        //Condition for SEI
        public string _condSEI = "";
        /// <summary>
        /// Saved form of the argument fields: "key,value" entries joined by ¤, with keys in
        /// ascending order, for example "1,1¤2,30".
        /// </summary>
        public string _paramSEI = "";
        #region variables qui ne sont pas sauvegardées

        /// <summary>
        /// ID mirrors MediaItemID, and the setter discards any assigned value.
        /// </summary>
        [XmlIgnore]

        public int ID
        {
            get { return MediaItemID; }
            set {; }
        }

        [XmlIgnore]

        public bool lie;

        /// <summary>
        /// True when key 1 of _paramSEI holds any non-empty value; faitArgument writes it back as
        /// "1".
        /// </summary>
        [XmlIgnore]

        public bool _uneFois; //élément qui se promène joue toutes les minutes

        /// <summary>
        /// _var1 to _var5 hold the integers of keys 2 to 6. 0 means the key is missing or not an
        /// integer, and faitArgument leaves out any field equal to 0.
        /// </summary>
        [XmlIgnore]

        public int _var1;  //variable au cas où
        [XmlIgnore]

        public int _var2;  //variable au cas où
        [XmlIgnore]

        public int _var3;  //variable au cas où
        [XmlIgnore]

        public int _var4;  //variable au cas où
        [XmlIgnore]

        public int _var5;  //variable au cas où
        #endregion

        #region variables temporaires

        [XmlIgnore]

        public int startTime;
        [XmlIgnore]

        public int scheduleLevel;

        [XmlIgnore]

        public int diffuseurID;//variable de travail
        #endregion

        public SEItem()
        {
            //init variables

            CompteurSEI = 0;

            startTime = 0;
            _duration = 0;
            _condSEI = "";
            _FlagsWA = 0;
        }
        /// <summary>
        /// Copies only the saved fields, then calls metArgument, so the copy's argument fields come
        /// from _paramSEI rather than from this item's current values. An edit to _var1 to _var5
        /// that has not gone through faitArgument is not carried over.
        /// </summary>
        public SEItem copieSEItem()
        {
            SEItem s = new SEItem();

            s.CompteurSEI = CompteurSEI;
            s.MediaItemID = MediaItemID;
            s.SEID = SEID;
            s.typeSEI = typeSEI;
            s.order = order;

            s._duration = _duration;
            s._condSEI = _condSEI;
            s._paramSEI = _paramSEI;
            s._FlagsWA = _FlagsWA;

            s.metArgument();

            return s;
        }
        /// <summary>
        /// Clears all six argument fields first, so a key missing from _paramSEI reads as false or
        /// 0.
        /// </summary>
        public void metArgument()
        {
            _uneFois = false;
            _var1 = 0;
            _var2 = 0;
            _var3 = 0;
            _var4 = 0;
            _var5 = 0;
            if (_paramSEI != null && _paramSEI != "")
            {
                string arg = getArgument(_paramSEI, 1);
                if (arg != "")
                {
                    _uneFois = true;
                }
                arg = getArgument(_paramSEI, 2);
                if (arg != "")
                {
                    // A value that is not an integer, or overflows int, makes int.Parse throw; the
                    // empty catch then leaves the field at 0.
                    try
                    {
                        _var1 = int.Parse(arg);
                    }
                    catch
                    {
                    }
                }
                arg = getArgument(_paramSEI, 3);
                if (arg != "")
                {
                    try
                    {
                        _var2 = int.Parse(arg);
                    }
                    catch
                    {
                    }
                }
                arg = getArgument(_paramSEI, 4);
                if (arg != "")
                {
                    try
                    {
                        _var3 = int.Parse(arg);
                    }
                    catch
                    {
                    }
                }
                arg = getArgument(_paramSEI, 5);
                if (arg != "")
                {
                    try
                    {
                        _var4 = int.Parse(arg);
                    }
                    catch
                    {
                    }
                }
                arg = getArgument(_paramSEI, 6);
                if (arg != "")
                {
                    try
                    {
                        _var5 = int.Parse(arg);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Returns the value under key num, or "" when the key is absent or the string is
        /// malformed; i1 marks the ¤ before the current entry and i2 its comma. Example with
        /// "1,1¤2,30" and num 2: key 1 is below 2, so i1 moves to the ¤ at 3. The next comma is at
        /// 5, key 2 matches, and no ¤ follows, so "30" is returned.
        /// </summary>
        public string getArgument(string source, int num)
        {
            int i1 = -1;
            int i2 = -1;
            int i3 = -1;
            try
            {
                if (source == null || source == "")
                {
                    return "";
                }
                do
                {
                    i2 = source.IndexOf(',', i1 + 1);
                    if (i2 == -1)
                    {
                        return ("");
                    }
                    string deb = source.Substring(i1 + 1, i2 - i1 - 1);
                    i3 = Int32.Parse(deb);
                    // Entries are read in order, so a larger key means num cannot appear later; a
                    // non-numeric key throws above and ends as "".
                    if (i3 > num)
                    {
                        return "";
                    }
                    if (i3 == num)
                    {
                        i1 = source.IndexOf('¤', i2 + 1);
                        if (i1 == -1)
                        {
                            return (source.Substring(i2 + 1));
                        }
                        else
                        {
                            return (source.Substring(i2 + 1, i1 - i2 - 1));
                        }
                    }
                    i1 = source.IndexOf('¤', i2 + 1);
                } while (i1 != -1);
                return ("");
            }
            catch
            {
            }
            return ("");
        }
        /// <summary>
        /// Rebuilds _paramSEI in key order 1 to 6, omitting false and 0 values. With _uneFois true
        /// and _var1 30 the result is "1,1¤2,30"; with every field clear it is "".
        /// </summary>
        public void faitArgument()
        {
            string res = "";

            if (_uneFois) res = addArgument(res, 1, "1");
            if (_var1 != 0) res = addArgument(res, 2, _var1.ToString());
            if (_var2 != 0) res = addArgument(res, 3, _var2.ToString());
            if (_var3 != 0) res = addArgument(res, 4, _var3.ToString());
            if (_var4 != 0) res = addArgument(res, 5, _var4.ToString());
            if (_var5 != 0) res = addArgument(res, 6, _var5.ToString());
            _paramSEI = res;
        }

        /// <summary>
        /// Appends "num,arg", prefixed by ¤ unless source is null or empty, and returns source
        /// unchanged for a null or empty arg. Keys must be added in ascending order for getArgument
        /// to find them.
        /// </summary>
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
        /// <summary>
        /// True only when every saved field matches mi, and false for null. Unsaved fields such as
        /// _var1 are not compared, so edits to them count only after faitArgument.
        /// </summary>
        public bool compare(SEItem mi)
        {
            try
            {
                if (mi == null)
                {
                    return false;
                }
                if (CompteurSEI != mi.CompteurSEI)
                {
                    return false;
                }
                if (SEID != mi.SEID)
                {
                    return false;
                }
                if (MediaItemID != mi.MediaItemID)
                {
                    return false;
                }
                if (typeSEI != mi.typeSEI)
                {
                    return false;
                }
                if (order != mi.order)
                {
                    return false;
                }
                if (_condSEI != mi._condSEI)
                {
                    return false;
                }
                if (_duration != mi._duration)
                {
                    return false;
                }
                if (_paramSEI != mi._paramSEI)
                {
                    return false;
                }
                if (_FlagsWA != mi._FlagsWA)
                {
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }
        /// <summary>
        /// Orders by the order field, lower first; obj must be a non-null SEItem, or the cast or
        /// field access throws.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            SEItem si = (SEItem)obj;
            if (si.order > order)
            {
                return (-1);
            }
            else
            {
                if (si.order < order)
                {
                    return 1;
                }
            }
            return (0);
        }


    }
}
