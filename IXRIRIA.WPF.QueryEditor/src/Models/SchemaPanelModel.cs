using System.Collections.Generic;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Views;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// The schema panel's state: the schemas of the connection, the selected one and its tree items.
    /// </summary>
    public class SchemaPanelModel : IModel
    {
        public Dictionary<string, SchemaInfo> SchemaInfoList { get; set; } = new Dictionary<string, SchemaInfo>();
        public List<string> SchemaList { get; set; } = new List<string>();
        public int SelectedIndex { get; set; } = -1;
        public List<TreeListViewItem> ItemList { get; set; } = new List<TreeListViewItem>();
        public string SPLoadingText { get; set; } = string.Empty;
        public string SPSearchButton { get; set; } = string.Empty;
        public string SPSearchWordText { get; set; } = string.Empty;
    }
}
