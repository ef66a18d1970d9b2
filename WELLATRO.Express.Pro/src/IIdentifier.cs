/*
 * Requires implementers to expose a read-only Name string.
 */
namespace WELLATRO.Express.Pro
{
    public interface IIdentifier
    {
        string Name{get;}
    }
}
