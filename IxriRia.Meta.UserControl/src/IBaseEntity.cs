/*
 * Exposes a read-only Name that every implementing entity must provide.
 */
namespace IxriRia.Meta.UserControl
{
    public interface IBaseEntity
    {
        string Name { get; }
    }
}
