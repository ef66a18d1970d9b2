/*
 * Keeps an ordered, observable list of meta items plus two lookup maps: one from Code to item, and
 * one from Description or FormatDescription to Code. These let items be found by code or label
 * without scanning. The Add, Insert, Remove and Clear overloads update the list and both maps
 * together. A handler on the collection's own CollectionChanged event drops the description keys
 * of items reported as old. Formula lookups scan the code map, and the static GetAllChilds builds
 * a fresh collection from an item's direct children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    /// <summary>
    /// 메타아이템 컬렉션
    /// </summary>
    [Serializable]
    [CollectionDataContract]
    public class MetaItemCollection : ObservableCollection<MetaItemBase>
    {
        /// <summary>
        /// Holds one entry per code, so adding a duplicate code either replaces the stored item or
        /// is ignored, depending on the Add overload.
        /// </summary>
        private Dictionary<string, MetaItemBase> _items = null;
        /// <summary>
        /// The first item to claim a label keeps it; later items with the same label are not
        /// recorded.
        /// </summary>
        private Dictionary<string, string> _descriptions = null;

        /// <summary>
        /// Reads the underlying list, so this is the number of list entries, not the size of the
        /// code map.
        /// </summary>
        public int Count { get { return this.Items.Count; } }
        public void CopyItems(MetaItemCollection dest)
        {
            // Copies only top-level items, because Add runs with includeChild false; Add also
            // rebuilds dest's maps.
            dest.Clear();
            foreach (MetaItemBase item in this)
            {
                dest.Add(item, false);
            }
        }
        /// <summary>
        /// 코드로 검색
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public MetaItemBase this[string code]
        {
            get
            {
                MetaItemBase item = null;
                    
                // Returns null for an unknown code instead of throwing, so callers must check the
                // result.
                if (_items.ContainsKey(code))
                    item = _items[code];

                return item;
            }
        }

        public MetaItemCollection()
            : base()
        {
            this._items = new Dictionary<string, MetaItemBase>();
            this._descriptions = new Dictionary<string, string>();
            // Subscribing to its own event lets removals made through base members such as
            // RemoveAt also drop description keys.
            this.CollectionChanged += MetaItemCollection_CollectionChanged;
        }

        private void MetaItemCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var i in e.OldItems)
                {
                    MetaItemBase metaitem = i as MetaItemBase;
                    if (metaitem == null)
                        continue;

                    // Only the Description key is dropped here; the FormatDescription key and the
                    // code map are handled by Remove.
                    if (this._descriptions.ContainsKey(metaitem.Description))
                        this._descriptions.Remove(metaitem.Description);
                }
            }
        }
        public MetaItemBase GetItemFromDescription(string description)
        {
            MetaItemBase metaitem = null;
            if(_descriptions.ContainsKey(description))
            {
                // Takes two lookups: the label gives a code, and the code gives the item. An item
                // with Code "C1", Description "Sales" and FormatDescription "Sales (%)" is found
                // by either label.
                metaitem = this._items[this._descriptions[description]];
            }

            return metaitem;
            
        }
        /// <summary>
        /// Formula로 검색
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        public MetaItemBase GetItemFromFormula(string formula)
        {
            // Scans linearly in dictionary order and returns the first match. There is no empty
            // check, so a null formula matches an item whose Formula is null.
            foreach (KeyValuePair<string, MetaItemBase> item in this._items)
            {
                if (item.Value.Formula == formula)
                    return item.Value;
            }
            return null;
        }
        /// <summary>
        /// MetaItem으로 검색
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(MetaItemBase item)
        {
            // Compares by code, not by reference, so another instance with the same code counts as
            // contained.
            return this._items.ContainsKey(item.Code);
        }
        /// <summary>
        /// Code으로 검색
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public bool ContainsKey(string Code)
        {
            if (string.IsNullOrEmpty(Code))
                return false;

            return this._items.ContainsKey(Code);
        }
        public bool ContainsDescription(string description)
        {
            if (string.IsNullOrEmpty(description))
                return false;

            return this._descriptions.ContainsKey(description);
        }
        public bool ContainsFormula(string formula)
        {
            bool result = false;
            if (string.IsNullOrEmpty(formula))
                return result;

            foreach (KeyValuePair<string, MetaItemBase> item in this._items)
            {
                if (item.Value.Formula == formula)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="code">키</param>
        /// <param name="item">항목</param>
        public void Add(string code, MetaItemBase item)
        {
            // An existing code keeps the stored item and drops the new one, and no description
            // keys are recorded here.
            if (!this._items.ContainsKey(item.Code))
            {
                this._items.Add(item.Code, item);
                base.Add(item);
            }
        }
        public int IndexOf(MetaItemBase item)
        {
            return base.IndexOf(item);
        }
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="item">항목</param>
        /// <param name="includeChild">하위 항목 포함</param>
        public new void Add(MetaItemBase item, bool includeChild = false)
        {
            // A same-code item is replaced: the old one is removed and the new one is appended at
            // the end, so its position changes.
            if (this._items.ContainsKey(item.Code))
            {
                Remove(item);
            }
            base.Add(item);
            this._items.Add(item.Code, item);
            if (!_descriptions.ContainsKey(item.Description))
                this._descriptions.Add(item.Description, item.Code);
            if (!_descriptions.ContainsKey(item.FormatDescription))
                this._descriptions.Add(item.FormatDescription, item.Code);
            if (includeChild)
            {
                // Recurses through every descendant depth-first, with each child following its
                // parent.
                foreach (MetaItemBase child in item.Childs)
                {
                    this.Add(child, includeChild);
                }
            }
        }
        /// <summary>
        /// Insert시에 해당 인덱스에 bind가 필요한 경우
        /// </summary>
        /// <param name="index">위치</param>
        /// <param name="item">항목</param>
        public new void Insert(int index, MetaItemBase item)
        {
            // Removing the old entry first shifts indexes. With [A, B, C], inserting B' (same code
            // as B) at 2 removes B to give [A, C], then yields [A, C, B'].
            if (this._items.ContainsKey(item.Code))
            {
                Remove(item);
            }
            this._items.Add(item.Code, item);
            if (!_descriptions.ContainsKey(item.Description))
                this._descriptions.Add(item.Description, item.Code);
            if (!_descriptions.ContainsKey(item.FormatDescription))
                this._descriptions.Add(item.FormatDescription, item.Code);
            base.Insert(index, item);
        }
        public new void Remove(MetaItemBase item)
        {
            if (this._items.ContainsKey(item.Code))
            {
                // Removes the instance stored under the code, which may differ from the argument.
                // The base removal raises CollectionChanged, whose handler may already drop the
                // Description key, hence the guards below.
                base.Remove(this._items[item.Code]);
                this._items.Remove(item.Code);
            }
            if (_descriptions.ContainsKey(item.Description))
                this._descriptions.Remove(item.Description);
            if (_descriptions.ContainsKey(item.FormatDescription))
                this._descriptions.Remove(item.FormatDescription);
        }
        public new void Clear()
        {
            // The maps are cleared directly because the Reset event from base.Clear carries no old
            // items for the handler.
            this._items.Clear();
            this._descriptions.Clear();
            base.Clear();
        }

        public static MetaItemCollection GetAllChilds(MetaItemBase item, bool includeCurrentItem = false)
        {
            MetaItemCollection items = new MetaItemCollection();
            if (includeCurrentItem) items.Add(item);
            // Adds only direct children, because AddChildItems calls Add with includeChild false.
            AddChildItems(item, items);

            return items;
        }
        private static void AddChildItems(MetaItemBase item, MetaItemCollection items)
        {
            foreach (MetaItemBase child in item.Childs)
            {
                items.Add(child);
            }
        }
    }
}
