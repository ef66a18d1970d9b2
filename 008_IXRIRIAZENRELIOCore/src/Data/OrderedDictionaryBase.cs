/*
 * ObservableCollection base that declares a protected dictionary keyed by object, for derived
 * classes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class OrderedDictionaryBase<T> : ObservableCollection<T>
    {
        protected Dictionary<object, T> _items;
        public OrderedDictionaryBase() : base()
        {
        }
    }
}
