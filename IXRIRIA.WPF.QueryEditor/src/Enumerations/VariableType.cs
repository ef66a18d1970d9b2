/*
 * Two variable kinds, String and Numeric, with the default values 0 and 1.
 */
#region using directives

#endregion

namespace IXRIRIA.WPF.QueryEditor.Enumerations
{
    public enum VariableType
    {
        String,
        Numeric,
    }
}
