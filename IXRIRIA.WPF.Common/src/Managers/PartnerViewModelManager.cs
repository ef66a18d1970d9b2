using System.Collections.Generic;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Managers
{
    /// <summary>
    /// Pairs the view models of a menu and its toolbar (same type, shared model), so that a change
    /// made through one raises PropertyChanged on the other too.
    /// </summary>
    public class PartnerViewModelManager : ISingletonManager<PartnerViewModelManager>
    {
        private static readonly PartnerViewModelManager instance = new PartnerViewModelManager();
        private readonly List<IBridgeViewModel> viewModelList = new List<IBridgeViewModel>();

        private PartnerViewModelManager()
        {
        }

        public static PartnerViewModelManager Instance
        {
            get { return instance; }
        }

        PartnerViewModelManager ISingletonManager<PartnerViewModelManager>.Instance
        {
            get { return instance; }
        }

        public void AddViewModelList(IBridgeViewModel viewModel)
        {
            if (viewModel != null && !viewModelList.Contains(viewModel))
                viewModelList.Add(viewModel);
        }

        /// <summary>
        /// The other registered view model of the same type (null when it has none).
        /// </summary>
        public IBridgeViewModel GetPartnerViewModel(IBridgeViewModel viewModel)
        {
            foreach (IBridgeViewModel other in viewModelList)
                if (other != viewModel && other.GetType() == viewModel.GetType())
                    return other;
            return null;
        }
    }
}
