using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// The execution date cell of the query history grid (shown through DateTimeCultureConverter).
    /// </summary>
    public class QueryHistoryDateTime : TextBlock
    {
    }
}
