using System.ComponentModel;

namespace iCANVAS.Module.Data
{
    /// <summary>
    /// An entry of a KeyValueCollection, found there by its Key; Tag carries what the caller hangs on it.
    /// Setting Value raises PropertyChanged("Value"), which the designer's tree nodes and tab headers follow.
    /// </summary>
    public class KeyValueItem : INotifyPropertyChanged
    {
        private string mValue;

        public KeyValueItem()
        {
        }

        public KeyValueItem(string key) : this(key, null, null) { }
        public KeyValueItem(string key, string value) : this(key, value, null) { }

        public KeyValueItem(string key, string value, object tag)
        {
            Key = key;
            mValue = value;
            Tag = tag;
        }

        public string Key { get; set; }

        public string Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                OnPropertyChanged("Value");
            }
        }

        public object Tag { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public override string ToString()
        {
            return Value ?? Key;
        }
    }
}
