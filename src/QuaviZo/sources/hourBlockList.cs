/*
 * Keeps hourBlock entries in a list sorted by start time and offers searches over it. Add inserts
 * each block at its time position. cherchePlace and chercheDernierCycle locate a time and the last
 * earlier block whose element has _modeCycle1. The alignment searches and realCount skip part 5
 * blocks. Replacing hbl notifies, but Add changes the list in place without notifying.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace QuaviZo.sources
{
    public class hourBlockList : INotifyPropertyChanged
    {
        public List<hourBlock> _hbl = new List<hourBlock>();

        public List<hourBlock> hbl
        {
            get { return _hbl; }
            set
            {
                _hbl = value;
                OnPropertyChanged("hbl");
            }
        }

        /// <summary>
        /// Inserts before the first block that starts later, so equal starts keep insertion order
        /// and the list stays sorted as long as only Add fills it.
        /// </summary>
        public hourBlock Add(SElement se, DateTime start, DateTime end, int part)
        {
            hourBlock hb = new hourBlock();
            hb = new hourBlock();
            hb.start = start;
            hb.end = end;
            hb.se = se;
            hb.part = part;
            if (hbl.Count == 0)
            {
                hbl.Add(hb);
            }
            else
            {
                int num = 0;

                num = 0;
                for (; num < hbl.Count; num++)
                {
                    if (hbl[num].start > start)
                    {
                        break;
                    }
                }
                if (num == hbl.Count)
                {
                    hbl.Add(hb);
                }
                else
                {
                    hbl.Insert(num, hb);
                }
            }
            return hb;
        }

        //cherche l'objet seli
        public int chercheHourBlock(SElement s, int p)
        {
            // Returns the index of the first block with this exact SElement instance and part, -1
            // when none matches, and 0 on an empty list.
            if (hbl.Count == 0)
            {
                return 0;
            }
            for (int num = 0; num < hbl.Count; num++)
            {
                if (hbl[num]._se == s && hbl[num]._part == p)
                {
                    return num;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the last block starting at or before dt, or 0 when dt precedes
        /// every block or the list is empty. Example with starts 08:00, 09:00 and 10:00 and a dt of
        /// 09:30: the first later start is at index 2, so 1 is returned.
        /// </summary>
        public int cherchePlace(DateTime dt)
        {
            if (hbl.Count == 0)
            {
                return 0;
            }
            for (int num = 0; num < hbl.Count; num++)
            {
                if (dt < hbl[num].start)
                {
                    if (num > 0)
                        return num - 1;
                    return 0;
                }
            }
            if (hbl.Count > 0)
                return (hbl.Count - 1);
            return 0;
        }

        /// <summary>
        /// Walks back from place to 0 and returns the first block whose element has _modeCycle1, or
        /// 0 if none has it; place must be below Count.
        /// </summary>
        public int chercheDernierCycle(int place)
        {
            if (hbl.Count == 0)
            {
                return 0;
            }
            for (int num = place; num >= 0; num--)
            {
                if (hbl[num]._se._modeCycle1)
                    return num;
            }
            return 0;
        }

        /// <summary>
        /// Blocks count as the same when start, end and part match; the element is not compared.
        /// </summary>
        public bool compareHourBlocks(hourBlock hb1, hourBlock hb2)
        {
            bool b = false;
            if (hb1._start == hb2._start && hb1._end == hb2._end && hb1._part == hb2._part)
            {
                return true;
            }
            return b;
        }

        /// <summary>
        /// Returns the index just after the nearest block before the match whose part is not 5. It
        /// returns 0 when the match is first, and -1 when hb is absent or every earlier block has
        /// part 5. Example with parts 1, 5, 5 before the match: index 0 is found, so 1 is returned.
        /// </summary>
        public int chercheHoraireAlignerAvant(hourBlock hb)
        {
            if (hbl.Count == 0)
            {
                return -1;
            }
            for (int num = 0; num < hbl.Count; num++)
            {
                if (compareHourBlocks(hbl[num], hb))
                {
                    if (num == 0)
                    {
                        return 0;
                    }
                    for (int i = num - 1; i >= 0; i--)
                    {
                        if (hbl[i].part != 5)//passe à l'élément non "cache" precedent
                        {
                            return (i + 1);
                        }
                    }
                    return -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Forward mirror of the search above: returns one past the next block after the match
        /// whose part is not 5. It returns 0 when the match is last or only part 5 blocks follow,
        /// and -1 when hb is absent.
        /// </summary>
        public int chercheHoraireAlignerApres(hourBlock hb)
        {
            if (hbl.Count == 0)
            {
                return -1;
            }
            for (int num = 0; num < hbl.Count; num++)
            {
                if (compareHourBlocks(hbl[num], hb))
                {
                    if (num == hbl.Count - 1)
                    {
                        return 0;
                    }
                    for (int i = num + 1; i < hbl.Count; i++)
                    {
                        if (hbl[i].part != 5)//passe à l'élément non "cache" suivant
                        {
                            return (i + 1);
                        }
                    }
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Counts only the blocks whose part is not 5.
        /// </summary>
        public int realCount()
        {
            if (hbl.Count == 0)
            {
                return 0;
            }
            int res = 0;
            for (int i = 0; i < hbl.Count; i++)
            {
                if (hbl[i].part != 5)//tous sauf element cache
                {
                    res++;
                }
            }
            return res;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
