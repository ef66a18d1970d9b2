/*
 * Declares a meta item's code, name, description, image path, type, category and child collection;
 * every property has a setter, so implementers must accept writes.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    public interface IMetaItem
    {
        string Code
        {
            get; set;
        }

        string Name
        {
            get; set;
        }

        string Description
        {
            get; set;
        }

        string ImagePath
        {
            get; set;
        }

        enMetaItemType Type
        {
            get; set;
        }

        enMetaItemCategory Category
        {
            get; set;
        }

        MetaItemCollection Childs
        {
            get; set;
        }
    }
}
