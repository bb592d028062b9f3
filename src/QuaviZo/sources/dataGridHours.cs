/*
 * Exposes a bindable hour value that raises PropertyChanged only when the value actually changes.
 */
using System.ComponentModel;
using System.Windows;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class dataGridHours : INotifyPropertyChanged
    {
        public int _Hour;

        public int Hour
        {
            get { return _Hour; }
            set
            {
                // Skipping equal values means assigning the same hour again sends no notification.
                if (value != this._Hour)
                {
                    _Hour = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Hour"));
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
