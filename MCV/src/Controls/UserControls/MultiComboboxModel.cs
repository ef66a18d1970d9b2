/*
 * Holds one key/value entry with a check state for a multi-select list. Setting Key or IsSelected
 * raises PropertyChanged so bound views refresh, while Value is a plain property that raises
 * nothing. CompareTo gives the same answer whatever it is compared with.
 */
using System.ComponentModel;

namespace MCV.Controls.UserControls
{
    //Item
    public class MultiComboboxModel : INotifyPropertyChanged, System.IComparable
    {
        /// <summary>
        /// key
        /// </summary>
        private string _key;

        /// <summary>
        /// チェックボックスの選択状態を表す
        /// True:チェックあり、False:チェックなし
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Assigns through the property setters, so Key raises PropertyChanged here; no handler can
        /// be attached yet, so nothing receives it.
        /// </summary>
        public MultiComboboxModel(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key
        {
            get { return this._key; }
            set
            {
                this._key = value;
                this.NotifyPropertyChanged("Key");
            }
        }
        /// <summary>
        /// value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// チェックボックスの選択状態を表す
        /// True:チェックあり、False:チェックなし
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and raising is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns 1 for any argument, including null or this same instance.
        /// </summary>
        public int CompareTo(object o)
        {
            return 1;
        }
    }
}
