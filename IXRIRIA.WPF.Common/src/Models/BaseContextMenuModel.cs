using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Models
{
    public class BaseContextMenuModel : IModel
    {
        public string Copy { get; set; } = string.Empty;
        public string Cut { get; set; } = string.Empty;
        public string Paste { get; set; } = string.Empty;
    }
}
