using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// An entry of a KeyValueCollection, found there by its Key; Tag carries what the caller hangs on it.
    /// </summary>
    [ComVisible(false)]
    public class KeyValueItem
    {
        public KeyValueItem(string key) : this(key, null, null) { }
        public KeyValueItem(string key, string value) : this(key, value, null) { }

        public KeyValueItem(string key, string value, object tag)
        {
            Key = key;
            Value = value;
            Tag = tag;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Value ?? Key;
        }
    }
}
