using System.Collections.ObjectModel;

namespace iCANVAS.Module.Data
{
    /// <summary>
    /// Items in insertion order, also found by their Key; a key may be held once.
    /// </summary>
    public class KeyValueCollection : KeyedCollection<string, KeyValueItem>
    {
        protected override string GetKeyForItem(KeyValueItem item)
        {
            return item.Key;
        }

        public bool ContainsKey(string key)
        {
            return Contains(key);
        }

        public bool RemoveKey(string key)
        {
            return Remove(key);
        }

        /// <summary>
        /// The first key of the form prefix + number that no item holds: "DS1", "DS2", ...
        /// </summary>
        public string GetUniqueKey(string prefix)
        {
            int i = 1;
            while (Contains(prefix + i)) i++;
            return prefix + i;
        }
    }
}
