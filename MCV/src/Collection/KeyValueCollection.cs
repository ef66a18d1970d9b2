using System;
using System.Collections.Generic;

namespace MCV.Collection
{
    /// <summary>
    /// List of KeyValueItem that is also looked up by key. Keys are compared as written.
    /// </summary>
    [Serializable]
    public class KeyValueCollection : List<KeyValueItem>
    {
        public KeyValueCollection()
        {
        }

        /// <summary>
        /// Parses "key=value;key=value" with the given separators. A part without the value
        /// separator is kept as a key with an empty value.
        /// </summary>
        public KeyValueCollection(string text, char itemSeparator, char valueSeparator)
        {
            if (string.IsNullOrEmpty(text)) return;
            foreach (string part in text.Split(itemSeparator))
            {
                if (part.Length == 0) continue;
                int pos = part.IndexOf(valueSeparator);
                if (pos < 0)
                    Add(part.Trim(), "");
                else
                    Add(part.Substring(0, pos).Trim(), part.Substring(pos + 1));
            }
        }

        public KeyValueItem Add(string key, string value)
        {
            KeyValueItem item = new KeyValueItem(key, value);
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds the key with itself as value (a list of names).
        /// </summary>
        public KeyValueItem Add(string key)
        {
            return Add(key, key);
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

        public bool RemoveKey(string key)
        {
            int index = IndexOf(key);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// The value of the key, or null when the key is absent.
        /// </summary>
        public string getValue(string key)
        {
            return getValue(key, null);
        }

        /// <summary>
        /// The value of the key, or defaultValue when the key is absent or its value is null.
        /// </summary>
        public string getValue(string key, string defaultValue)
        {
            KeyValueItem item = this[key];
            return item == null || item.Value == null ? defaultValue : item.Value;
        }

        /// <summary>
        /// The first key prefix + number (from 1) that is not in the collection.
        /// </summary>
        public string GetUniqueKey(string prefix)
        {
            int n = 1;
            while (ContainsKey(prefix + n)) n++;
            return prefix + n;
        }

        /// <summary>
        /// name itself when no item holds it as value (unless numbered is set), else the first
        /// name + number (from 1) that no item holds.
        /// </summary>
        public string GetUniqueValue(string name, bool numbered)
        {
            if (!numbered && !ContainsValue(name)) return name;
            int n = 1;
            while (ContainsValue(name + n)) n++;
            return name + n;
        }

        private bool ContainsValue(string value)
        {
            return Exists(item => item != null && item.Value == value);
        }
    }
}
