using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Models
{
    public class LoadingPanelModel : IModel
    {
        public string TitleText { get; set; } = string.Empty;
        public string LoadingText { get; set; } = string.Empty;
        public string CancelButton { get; set; } = string.Empty;
    }
}
