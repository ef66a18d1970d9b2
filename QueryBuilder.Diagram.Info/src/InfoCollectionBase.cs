using System;
using System.Collections.ObjectModel;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// A list of model items keyed by Code: adding an item whose code is already held does nothing,
    /// the string indexer returns null when no item has the code, and Contains finds an item by its
    /// code. Items without a code are always added.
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

        protected override void InsertItem(int index, T item)
        {
            if (item != null && item.Code != null && Contains(item.Code)) return;
            base.InsertItem(index, item);
        }

        /// <summary>Adds the item under the code it is keyed by (its Code), unless that code is held.</summary>
        public void Add(string code, T item)
        {
            if (!Contains(code)) Add(item);
        }

        public bool Contains(string code)
        {
            return IndexOfKey(code) >= 0;
        }

        /// <summary>Whether an item of the same code is held (an item read back from a file is another object); one without a code is looked up as itself.</summary>
        public new bool Contains(T item)
        {
            return item == null || item.Code == null ? base.Contains(item) : Contains(item.Code);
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
