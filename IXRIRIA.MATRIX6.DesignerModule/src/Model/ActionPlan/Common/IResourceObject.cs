/*
 * Declares string lookup by key, with an overload that takes a fallback default.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.Common
{
    public interface IResourceObject
    {
        string getString(string key);

        string getString(string key, string defaultValue);
    }
}
