using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Models
{
    public class DBConnManagerModel : IModel
    {
        public string DCMTitleText { get; set; } = string.Empty;
        public string DCMTipText { get; set; } = string.Empty;
        public string DCMColumn1Text { get; set; } = string.Empty;
        public string DCMColumn2Text { get; set; } = string.Empty;
        public string DCMTotalText { get; set; } = string.Empty;
        public string DCMFavoriteText { get; set; } = string.Empty;
        public string ConnectButton { get; set; } = string.Empty;
        public string CancelButton { get; set; } = string.Empty;
    }
}
