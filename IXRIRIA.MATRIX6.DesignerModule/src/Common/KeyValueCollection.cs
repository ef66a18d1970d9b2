using System;
using System.Collections.Generic;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Key/value items in insertion order, found by key.
    /// </summary>
    [Serializable]
    public class KeyValueCollection : List<KeyValueItem>
    {
        public KeyValueItem Add(string key, string value)
        {
            KeyValueItem item = new KeyValueItem(key, value);
            Add(item);
            return item;
        }

        /// <summary>Adds the key with itself as the value.</summary>
        public KeyValueItem Add(string key)
        {
            return Add(key, key);
        }

        /// <summary>Adds the item unless its key is already there (then false).</summary>
        public new bool Add(KeyValueItem item)
        {
            if (item != null && ContainsKey(item.Key)) return false;
            base.Add(item);
            return true;
        }

        public KeyValueItem this[string key]
        {
            get
            {
                int index = IndexOf(key);
                return index < 0 ? null : this[index];
            }
        }

        public int IndexOf(string key)
        {
            return FindIndex(item => item != null && item.Key == key);
        }

        public bool ContainsKey(string key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>The value of key as a number; defaultValue when the key is missing or not a number.</summary>
        public int GetValue(string key, int defaultValue)
        {
            KeyValueItem item = this[key];
            int value;
            return item != null && int.TryParse(item.Value, out value) ? value : defaultValue;
        }

        public bool RemoveKey(string key)
        {
            int index = IndexOf(key);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }
    }
}
