/*
 * Collection item that carries a SchemaPacket alongside the Id and Name it inherits from BaseItem.
 */
namespace IxriRia.Meta.UserControl
{
    public class SchemaPacketItem : IxriRia.Meta.Base.BaseItem
    {
        IxriRia.Meta.Biz.SchemaPacket _schemaPacket = null;
        public SchemaPacketItem()
        {

        }
        public SchemaPacketItem(string id)
            : base(id)
        {

        }
        public SchemaPacketItem(string id, string name)
            : base(id, name)
        {

        }

        /// <summary>
        /// This overload sets both Id and Name to the id and stores the packet. The other
        /// constructors leave SchemaPacket null.
        /// </summary>
        public SchemaPacketItem(string id, IxriRia.Meta.Biz.SchemaPacket packet)
        {
            base.Id = id;
            base.Name = id;
            _schemaPacket = packet;
        }

        public IxriRia.Meta.Biz.SchemaPacket SchemaPacket
        {
            get { return _schemaPacket; }
            set { _schemaPacket = value; }
        }
    }
}
