/*
 * Base view model that holds a model reference and lets subclasses raise property-change
 * notifications for data binding.
 */
using System.ComponentModel;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.ViewModels
{
    public class ViewModel : INotifyPropertyChanged, IViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private IModel model = null;
        public IModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Subclasses call this after changing a property; with no subscribers, the null check
        /// makes it do nothing.
        /// </summary>
        protected void FirePropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
