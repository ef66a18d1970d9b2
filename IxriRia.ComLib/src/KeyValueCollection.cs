using System;
using System.Collections.ObjectModel;

namespace IxriRia.Base
{
    /// <summary>
    /// KeyValueItems looked up by their Key.
    /// </summary>
    public class KeyValueCollection : KeyedCollection<string, KeyValueItem>
    {
        protected override string GetKeyForItem(KeyValueItem item)
        {
            return item.Key;
        }
    }
}
