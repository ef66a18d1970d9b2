using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace iCANVAS.Module.Data
{
    /// <summary>
    /// Items in insertion order, looked up by their Key (null when no item has it).
    /// </summary>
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

        public void Add(string key)
        {
            Add(new KeyValueItem(key));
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

        /// <summary>The prefix followed by the first number from 1 up that no item has as its key: "DS1", "DS2", ...</summary>
        public string GetUniqueKey(string prefix)
        {
            int n = 1;
            while (ContainsKey(prefix + n)) n++;
            return prefix + n;
        }

        /// <summary>Orders the items by their keys (ordinal).</summary>
        public void SortAscByKey()
        {
            ((List<KeyValueItem>)Items).Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
        }
    }
}
