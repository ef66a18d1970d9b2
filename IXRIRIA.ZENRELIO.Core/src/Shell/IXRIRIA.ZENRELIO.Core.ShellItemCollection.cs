using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    /// <summary>
    /// One level item collection.
    /// </summary>
    public class ShellItemCollection : ObservableCollection<ShellItem>
    {
        /// <summary>
        /// Three views are kept together: the observable list, code to item, and name to code.
        /// Every change must update all three. These methods hide the base members rather than
        /// override them, so calls through an ObservableCollection or IList reference skip the
        /// maps.
        /// </summary>
        private Dictionary<string, ShellItem> _items;
        private Dictionary<string, string> _names;

        /// <summary>
        /// Gets the <see cref="ShellItem"/> with the specified code.
        /// </summary>
        public ShellItem this[string code]
        {
            // An unknown code returns null. A null code throws from the dictionary.
            get
            {
                ShellItem item = null;
                if (_items.ContainsKey(code))
                    item = _items[code]; 

                return item;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ShellItemCollection"/> class.
        /// </summary>
        public ShellItemCollection()
            
        {
            _items = new Dictionary<string, ShellItem>();
            _names = new Dictionary<string, string>();
        }
        
        /// <summary>
        /// Determines whether the specified item is in <see cref="ShellItemCollection"/>.
        /// </summary>
        /// <param name="item">
        /// <paramref name="item"/> with Code in <see cref="ShellItemCollection"/> is located.
        /// </param>
        /// <returns>
        ///     <c>true</c> if value found in the collection.
        /// </returns>
        public bool Contains(ShellItem item)
        {
            // Membership is by Code, not by reference.
            return _items.ContainsKey(item.Code);
        }
        /// <summary>
        /// Determines whether the <see cref="ShellItemCollection"/>
        ///  contains an item with the
        /// specified key.
        /// </summary>
        /// <param name="Code">The key to locate in the <see cref="ShellItemCollection"></see>.</param>
        /// <returns>
        ///     <c>true</c> if value found in the collection.
        /// </returns>
        public bool ContainsKey(string Code)
        {
            return _items.ContainsKey(Code);
        }
        /// <summary>
        /// Determines whether the specified item name is in <see cref="ShellItemCollection"/>.
        /// </summary>
        /// <param name="name">The item name.</param>
        /// <returns>
        ///     <c>true</c> if value found in the collection.
        /// </returns>
        public bool ContainsName(string name)
        {
            // Names compare case-sensitively and are expected to be unique within the collection.
            return _names.ContainsKey(name);
        }
        /// <summary>
        /// Get the item with the specified name.
        /// </summary>
        /// <param name="name">The item name.</param>
        /// <returns><see cref="ShellItem"/></returns>
        public ShellItem GetItemFromName(string name)
        {
            ShellItem item = null;
            if (_names.ContainsKey(name))
                item = _items[_names[name]];

            return item;
        }

        /// <summary>
        /// Adds the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="item">The item.</param>
        public void Add(string code,ShellItem item)
        {
            // The code argument is unused; the key is always item.Code. An existing code leaves
            // the collection unchanged.
            if (!_items.ContainsKey(item.Code))
            {
                _items.Add(item.Code, item);
                base.Add(item);
                _names.Add(item.Name, item.Code);
            }
        }
        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public int IndexOf(ShellItem item)
        {
            return base.IndexOf(item);
        }
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(ShellItem item)
        {
            // For "DEFAULT" items and items under "MYDOCUMENT", the first entry with a code is
            // kept. Any other item replaces what is stored under its name or code.
            if (item.Code == "DEFAULT" || item.ParentCode == "MYDOCUMENT")
            {
                if (_items.ContainsKey(item.Code))
                    return;
            }

            if (_names.ContainsKey(item.Name))
            {
                this.Remove(item);
            }
            if (_items.ContainsKey(item.Code))
            {
                this.Remove(_items[item.Code]);
            }
            base.Add(item);
            _items.Add(item.Code, item);
            _names.Add(item.Name, item.Code);
            //Parentの子要素にAddする。
            if (!string.IsNullOrEmpty(item.ParentCode) && _items.ContainsKey(item.ParentCode))
            {
                ShellItem parentItem = _items[item.ParentCode];
                if (parentItem != item) //自分自身のParntでは、子に加えない..
                {
                    parentItem.Childs.Add(item);
                    item.Parent = parentItem;
                }
            }
        }
        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void Insert(int index, ShellItem item)
        {
            // An existing entry with the same code is replaced, and the name is remapped to this
            // item.
            if (_items.ContainsKey(item.Code))
            {
                this.Remove(item);
            }
            _items.Add(item.Code, item);
            base.Insert(index, item);
            if (_names.ContainsKey(item.Name))
                _names.Remove(item.Name);
            _names.Add(item.Name, item.Code);
        }
        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(ShellItem item)
        {
            if (_names.ContainsKey(item.Name))
                _names.Remove(item.Name);

            if (_items.ContainsKey(item.Code))
            {
                // Removes the instance stored under the code, which may differ from the argument
                // with the same code.
                base.Remove(_items[item.Code]);
                _items.Remove(item.Code);
            }
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // The maps are cleared together with the list so lookups never return removed items.
            _items.Clear();
            _names.Clear();
            base.Clear();
        }
    }
}
