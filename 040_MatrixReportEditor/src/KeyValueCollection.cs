using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// Items in insertion order, looked up by their Key.
    /// </summary>
    [ComVisible(false)]
    public class KeyValueCollection : Collection<KeyValueItem>
    {
        public KeyValueItem this[string key]
        {
            get
            {
                foreach (KeyValueItem item in this)
                    if (item.Key == key) return item;
                return null;
            }
        }

        public void Add(string key, string value)
        {
            Add(new KeyValueItem(key, value));
        }

        public bool ContainsKey(string key)
        {
            return this[key] != null;
        }

        public void RemoveKey(string key)
        {
            KeyValueItem item = this[key];
            if (item != null) Remove(item);
        }

        /// <summary>The prefix followed by the first number from 1 up that no item has as its key.</summary>
        public string GetUniqueKey(string prefix)
        {
            int n = 1;
            while (ContainsKey(prefix + n)) n++;
            return prefix + n;
        }
    }
}
