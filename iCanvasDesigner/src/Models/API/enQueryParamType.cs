/*
 * Enumerates the two query parameter kinds: numeric and string.
 */
namespace iCanvasDesigner.Models.API
{
    public enum enQueryParamType
    {
        Numeric,
        String,
    }
}
