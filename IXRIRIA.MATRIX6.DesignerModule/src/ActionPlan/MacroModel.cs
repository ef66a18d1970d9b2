/*
 * Holds one macro entry's selection flag, name and synchronization flag, and raises
 * PropertyChanged with the property's name after every set, even when the value is unchanged, so
 * bound views refresh.
 */
using System;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public class MacroModel : INotifyPropertyChanged
    {

        private Boolean isCheck;

        public Boolean IsCheck
        {
            get { return isCheck; }
            set { isCheck = value; OnPropertyChanged("IsCheck"); }
        }



        private String macroName;

        public String MacroName
        {
            get { return macroName; }
            set { macroName = value; OnPropertyChanged("MacroName"); }
        }

        /// <summary>
        /// Backs IsSynchronization; its notification uses the property name, not this field's.
        /// </summary>
        private Boolean isSynchronisztion;

        public Boolean IsSynchronization
        {
            get { return isSynchronisztion; }
            set { isSynchronisztion = value; OnPropertyChanged("IsSynchronization"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying to a local keeps the null check and the call on the same delegate if
            // handlers detach meanwhile.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
