/*
 * Places one time span of an SElement on a vertical grid, turning start and end times into pixel
 * positions from ScheduleSettings. Times before startHour count as the next day, so the grid runs
 * from startHour to the same hour one day later. _correction moves the top edge while keeping the
 * bottom edge, extended forces a fixed height, and part 5 is exempt from the minimum height.
 */
using System;
using System.ComponentModel;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class hourBlock : INotifyPropertyChanged
    {
        public DateTime _start;
        public DateTime _end;
        public SElement _se;
        public int _part;
        public double _height;

        /// <summary>
        /// When 1, height returns the fixed extended height from ScheduleSettings instead of the
        /// time-based value.
        /// </summary>
        public int extended;

        public DateTime start
        {
            get { return _start; }
            set
            {
                _start = value;
                OnPropertyChanged("start");
            }
        }

        public DateTime end
        {
            get { return _end; }
            set
            {
                _end = value;
                OnPropertyChanged("end");
            }
        }

        public SElement se
        {
            get { return _se; }
            set
            {
                _se = value;
                OnPropertyChanged("se");
            }
        }

        public int part
        {
            get { return _part; }
            set
            {
                _part = value;
                OnPropertyChanged("part");
            }
        }
        /// <summary>
        /// Pixel offset added to top and subtracted from height, so the bottom edge stays where the
        /// times put it.
        /// </summary>
        public double _correction;
        /// <summary>
        /// Converts start to seconds past startHour and scales by d, the grid's full pixel height
        /// (slots per hour × nbHours × slice height). Example: with startHour 6, TimeSlot 900,
        /// nbHours 24 and slice height 20, d is 1920. A start of 08:30 gives 9000 seconds and a top
        /// of 1920 × 9000 / 86400 = 200.
        /// </summary>
        public double top
        {
            get
            {
                double from;
                if (start.Hour < ScheduleSettings.startHour)
                {
                    from = (start.Hour + 24) * 3600 + start.Minute * 60 + start.Second;
                }
                else
                {
                    from = start.Hour * 3600 + start.Minute * 60 + start.Second;
                }
                from = from - ScheduleSettings.startHour * 3600;
                double to;
                int iTemp = end.Hour * 3600 + end.Minute * 60 + end.Second;
                if (iTemp <= ScheduleSettings.startHour * 3600)
                {
                    to = iTemp + 24 * 3600;
                }
                else
                {
                    to = iTemp;
                }
                to = to - ScheduleSettings.startHour * 3600;

                double d = (3600.0 / ScheduleSettings.TimeSlot) * ScheduleSettings.nbHours * ScheduleSettings.TimeSlotSliceHeight;

                double toppos = d * from / (ScheduleSettings.nbHours * 3600);

                if (_correction != 0)
                {
                    toppos += _correction;
                }
                return toppos;
            }
            set
            {
            }
        }

        /// <summary>
        /// Applies the same mapping as top to both times; with the example above and an end of
        /// 10:00, the bottom is 320 and the height 120.
        /// </summary>
        public double height
        {
            get
            {
                if (extended == 1)
                {
                    return ScheduleSettings.extentedHeightSchedulerElement;
                }

                double from;
                if (start.Hour < ScheduleSettings.startHour)
                {
                    from = (start.Hour + 24) * 3600 + start.Minute * 60 + start.Second;
                }
                else
                {
                    from = start.Hour * 3600 + start.Minute * 60 + start.Second;
                }
                from = from - ScheduleSettings.startHour * 3600;
                double to;
                int iTemp = end.Hour * 3600 + end.Minute * 60 + end.Second;
                // <= means an end exactly at startHour marks the end of the grid, while a start at
                // startHour marks its beginning.
                if (iTemp <= ScheduleSettings.startHour * 3600)
                {
                    to = iTemp + 24 * 3600;
                }
                else
                {
                    to = iTemp;
                }
                to = to - ScheduleSettings.startHour * 3600;

                double d = (3600.0 / ScheduleSettings.TimeSlot) * ScheduleSettings.nbHours * ScheduleSettings.TimeSlotSliceHeight;

                double toppos = d * from / (ScheduleSettings.nbHours * 3600);
                double height = d * to / (ScheduleSettings.nbHours * 3600);
                height = height - toppos;

                if (_correction != 0)
                {
                    height -= _correction;
                }

                // Every part other than 5 is clamped to at least 50.
                if (_part != 5 && height < 50)
                {
                    height = 50;
                }
                return height;
            }
            // The assigned value is ignored; setting only raises PropertyChanged so bindings
            // re-read the computed value.
            set
            {
                OnPropertyChanged("height");
            }
        }

        public double width
        {
            get
            {
                return ScheduleSettings.DayColumnWidth;
            }
            set
            {
                OnPropertyChanged("width");
            }
        }
        /// <summary>
        /// Copies the two times, the element and part without notifications. The SElement is
        /// shared, and extended and _correction return to 0.
        /// </summary>
        public hourBlock copiehb()
        {
            hourBlock hb = new hourBlock();
            hb._start = _start;
            hb._end = _end;
            hb._se = _se;
            hb._part = _part;

            return hb;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public hourBlock()
        {
        }
    }
}
