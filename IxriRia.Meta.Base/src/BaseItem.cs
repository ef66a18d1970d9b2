using System;

namespace IxriRia.Meta.Base
{
    /// <summary>
    /// An item of the designer's keyed collections (BaseItemCollection): its key (Id), a name or value, and
    /// for relation items the codes of the two fields it joins.
    /// </summary>
    [Serializable]
    public class BaseItem
    {
        public BaseItem()
        {
        }

        public BaseItem(string id)
            : this(id, id)
        {
        }

        public BaseItem(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string FromFieldCode { get; set; }
        public string ToFieldCode { get; set; }

        /// <summary>Gives the item a new unique key.</summary>
        public void CreateUniqueKey()
        {
            Id = Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public BaseItem Clone()
        {
            return (BaseItem)MemberwiseClone();
        }
    }
}
