/*
 * A list entry holding only a title string. Setting Title raises PropertyChanged so bound views
 * refresh. CompareTo gives the same result whatever it is compared with.
 */
using System.ComponentModel;

namespace MCV.Controls.UserControls
{
    public class PickListItem : INotifyPropertyChanged, System.IComparable
    {

        private string _title;

        public PickListItem(string title)
        {
            // Assigns through the setter, so the change notification fires even while
            // constructing, when no handler can yet be attached.
            this.Title = title;
        }

        public string Title
        {

            get { return this._title; }

            set
            {

                this._title = value;
                this.NotifyPropertyChanged("Title");

            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {

            // With no subscribers the event field is null, and raising is skipped.
            if (this.PropertyChanged != null)
            {

                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            }

        }

        public int CompareTo(object o)
        {

            // Returns 1 for any argument, including null or this same instance.
            return 1;

        }

    }
}
