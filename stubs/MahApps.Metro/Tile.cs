// Stand-in for MahApps.Metro's Tile: a Button with a Title, shown as its content when no other content is set.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class Tile : Button
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Tile), new PropertyMetadata(null, OnTitleChanged));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Tile tile = (Tile)d;
            if (tile.Content == null || Equals(tile.Content, e.OldValue))
                tile.Content = e.NewValue;
        }
    }
}
