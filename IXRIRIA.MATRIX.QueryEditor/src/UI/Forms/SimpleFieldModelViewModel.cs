/*
 * Wraps a dataset field for WPF data binding by copying its index, name and enabled flag, and
 * derives the text styling from that flag: enabled fields show normal black text, disabled ones
 * italic, struck-through light gray. Callers should change the flag through setEnabled so bound
 * views re-read the styles.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    public class SimpleFieldModelViewModel : ZENRELIO.Core.Data.SimpleDatasetModel.SimpleFieldModel, INotifyPropertyChanged
    {
        public SimpleFieldModelViewModel(ZENRELIO.Core.Data.SimpleDatasetModel.SimpleFieldModel model)
        {
            Index = model.Index;
            Name = model.Name;
            IsEnabled = model.IsEnabled;
        }
        /// <summary>
        /// Notifies only the three derived style properties, not IsEnabled itself.
        /// </summary>
        public void setEnabled(bool value)
        {
            IsEnabled = value;
            NotifyPropertyChange("FontStyle");
            NotifyPropertyChange("TextDecoration");
            NotifyPropertyChange("Foreground");
        }

        public FontStyle FontStyle
        {
            get
            {
                if(IsEnabled) return FontStyles.Normal;
                else return FontStyles.Italic;
            }
        }

        public TextDecorationCollection TextDecoration
        {
            get
            {
                // Null leaves the text undecorated.
                if(IsEnabled) return null;
                else return TextDecorations.Strikethrough;
            }
        }

        public Brush Foreground
        {
            get
            {
                // Each read creates a new brush instance.
                if(IsEnabled) return new SolidColorBrush(Colors.Black);
                else return new SolidColorBrush(Colors.LightGray);
            }
        }

        private void NotifyPropertyChange(String name)
        {
            // With no handler attached, nothing is raised.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
