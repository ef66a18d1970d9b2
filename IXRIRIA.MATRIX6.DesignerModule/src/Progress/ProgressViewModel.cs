/*
 * Holds the bindable state of a progress display: title, detail text, range, current value and
 * whether cancel is allowed. Each property setter except ProgressWindowHandle stores the value and
 * then raises PropertyChanged with the property's name, so bound UI refreshes. The handle is
 * stored without notification. Setters raise the event even when the value is unchanged, and
 * nothing here ties Value to the Minimum to Maximum range.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    public class ProgressViewModel : INotifyPropertyChanged
    {
        private string _title;
        private string _detail;
        private int _minimum;
        private int _maximum;
        private int _value;
        /// <summary>
        /// Native handle of a progress window. Its setter raises no change notification, so
        /// bindings to ProgressWindowHandle do not update when it changes.
        /// </summary>
        private IntPtr _progressWindowHandle;
        private bool _enableCancel;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                NotifyPropertyChanged("Detail");
            }
        }

        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                NotifyPropertyChanged("Minimum");
            }
        }

        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                NotifyPropertyChanged("Maximum");
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }

        public IntPtr ProgressWindowHandle
        {
            get
            {
                return _progressWindowHandle;
            }
            set
            {
                _progressWindowHandle = value;
            }
        }

        public bool EnableCancel
        {
            get
            {
                return _enableCancel;
            }
            set
            {
                _enableCancel = value;
                NotifyPropertyChanged("EnableCancel");
            }
        }

        /// <summary>
        /// With no subscribers this does nothing. The name passed must match the property name
        /// exactly, since bindings look properties up by that string.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
