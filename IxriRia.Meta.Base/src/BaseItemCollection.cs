using System;
using System.Collections;
using System.Collections.Generic;

namespace IxriRia.Meta.Base
{
    /// <summary>BaseItems in the order they were added, found by their key (Id); written to XML as a list.</summary>
    [Serializable]
    public class BaseItemCollection : IEnumerable<BaseItem>
    {
        private readonly List<BaseItem> FItems = new List<BaseItem>();
        private readonly Dictionary<string, BaseItem> FKeys = new Dictionary<string, BaseItem>();

        public int Count
        {
            get { return FItems.Count; }
        }

        public BaseItem this[string key]
        {
            get { return FKeys[key]; }
        }

        public BaseItem this[int index]
        {
            get { return FItems[index]; }
        }

        public void Add(BaseItem item)
        {
            FKeys.Add(item.Id, item);
            FItems.Add(item);
        }

        /// <summary>What XmlSerializer calls for each item it reads back (a document's fields).</summary>
        public void Add(object item)
        {
            Add((BaseItem)item);
        }

        /// <summary>An item holding a value (Name) under its key.</summary>
        public void Add(string key, string value)
        {
            Add(new BaseItem(key, value));
        }

        public void Add(string key)
        {
            Add(new BaseItem(key));
        }

        public bool ContainsKey(string key)
        {
            return key != null && FKeys.ContainsKey(key);
        }

        public void RemoveKey(string key)
        {
            BaseItem item;
            if (key != null && FKeys.TryGetValue(key, out item))
            {
                FKeys.Remove(key);
                FItems.Remove(item);
            }
        }

        public void RemoveAt(int index)
        {
            RemoveKey(FItems[index].Id);
        }

        /// <summary>The first key prefix + number (from 1) that is not in the collection.</summary>
        public string GetUniqueKey(string prefix)
        {
            int n = 1;
            while (ContainsKey(prefix + n)) n++;
            return prefix + n;
        }

        public void Clear()
        {
            FItems.Clear();
            FKeys.Clear();
        }

        public IEnumerator<BaseItem> GetEnumerator()
        {
            return FItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return FItems.GetEnumerator();
        }
    }
}
