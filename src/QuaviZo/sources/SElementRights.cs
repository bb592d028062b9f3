/*
 * Pairs a user id with an integer right value; SElement writes a list of these into key 10 of
 * paramSE as comma-separated "user:right" pairs.
 */
using System.ComponentModel;

namespace QuaviZo.sources
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public class SElementRights : INotifyPropertyChanged
    {
        public int _userID;
        public int _right;

        public event PropertyChangedEventHandler PropertyChanged;


        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public SElementRights()
        {
            _userID = 0;
            _right = 0;
        }
        /// <summary>
        /// Equal when both the user id and the right match; a null argument gives false.
        /// </summary>
        public bool compare(SElementRights mi)
        {
            try
            {
                if (mi == null)
                {
                    return false;
                }
                if (_userID != mi._userID)
                {
                    return false;
                }
                if (_right != mi._right)
                {
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }
    }
}
