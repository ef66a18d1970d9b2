/*
 * Lists four property ordering modes, numbered 0 to 3, from no sorting to categorized
 * alphabetical.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    public enum PropertySort
    {
        NoSort, 
        Alphabetical, 
        Categorized, 
        CategorizedAlphabetical
    }
}
