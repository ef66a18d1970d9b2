using DevExpress.XtraEditors.Repository;

namespace IxriRia.Meta.UserControl
{
    /// <summary>In-place editor for numbers (declared by InputObjectExplorer, which creates none).</summary>
    public class RepositoryNumberEdit : RepositoryItemTextEdit
    {
    }
}
