using System;
using System.Collections.ObjectModel;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// A list of model items that can also be looked up by Code. The string indexer returns null
    /// when no item has the code; codes need not be unique, the first match wins.
    /// </summary>
    [Serializable]
    public class InfoCollectionBase<T> : Collection<T> where T : InfoBase
    {
        public T this[string code]
        {
            get
            {
                int index = IndexOfKey(code);
                return index < 0 ? null : this[index];
            }
        }

        public bool Contains(string code)
        {
            return IndexOfKey(code) >= 0;
        }

        public void RemoveKey(string code)
        {
            int index = IndexOfKey(code);
            if (index >= 0) RemoveAt(index);
        }

        private int IndexOfKey(string code)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i] != null && this[i].Code == code) return i;
            }
            return -1;
        }
    }
}
