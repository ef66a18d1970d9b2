/*
 * Observable collection with a protected object-keyed dictionary for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class OrderedDictionaryBase<T> : ObservableCollection<T>
    {
        protected Dictionary<Object, T> _items = null;
    }
}
