/*
 * Distinguishes function and table member lists, with None meaning neither.
 */
namespace IXRIRIA.WPF.QueryEditor.Enumerations
{
    public enum EditorMemberListType
    {
        Function,
        Table,
        None
    }
}
