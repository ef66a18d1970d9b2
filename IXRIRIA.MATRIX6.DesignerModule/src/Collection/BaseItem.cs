/*
 * Holds an identifier and display name for data-contract serialization; ToString shows both with
 * the runtime type, and Clone copies the two fields into a new item.
 */
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Collection
{
    [DataContract]
    public class BaseItem
    {

        private string _Id = "";
        private string _name = "";

        public BaseItem() { }
        public BaseItem(string id, string name)
        {
            _Id = id;
            _name = name;
        }

        [DataMember]
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return string.Format("[{0}]{1}  {2}", Id, Name, this.GetType().ToString());
        }

        /// <summary>
        /// Always builds a plain BaseItem, so a subclass that does not override this gets back a
        /// BaseItem without its own fields.
        /// </summary>
        public virtual object Clone()
        {
            BaseItem di = new BaseItem();
            di.Id = Id;
            di.Name = Name;
            return di;
        }
    }
}
