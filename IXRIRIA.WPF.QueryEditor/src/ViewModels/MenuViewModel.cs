/*
 * Provides the menu header text shared by the menu view models; it is stored on Model through
 * IMenuModel, and setting it raises a change notice.
 */
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    public class MenuViewModel : ViewModel
    {
        #region Models

        public string MenuHeaderText
        {
            get { return (Model as IMenuModel).MenuHeaderText; }
            set
            {
                (Model as IMenuModel).MenuHeaderText = value;
                FirePropertyChanged("MenuHeaderText");
            }
        }

        #endregion
    }
}
