/*
 * Declares the contract a tree view host implements to receive node clicks and expand-list
 * updates, plus enums for sort order and combo sort key.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;


namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls
{
    public interface ITreeViewNodeContainer
    {
        StyleItem ControlStyle { set; get; }
        void NotifyOnNodeClick( TreeViewNode node );
        void UpdateExpandList();
    }

    public enum enSortType
    {
        Asc, // 0
        Desc, // 1
        None // 2
    }

    public enum enComBoSortBy
    {
        Default, Value, Label
    }
}
