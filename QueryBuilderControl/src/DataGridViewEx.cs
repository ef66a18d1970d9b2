using System.Windows.Forms;

namespace QueryBuilderControl
{
    /// <summary>
    /// The builder's grids. 043 holds a grid of this name (MCV.Controls.DataGridViewEx) in MCViewer, a WPF
    /// library; this WinForms library does not reference it, and the designers here set every property.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
    }
}
