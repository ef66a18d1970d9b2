/*
 * Pairs a column name with the icon shown beside it in the editor.
 */
using System;
using System.Windows.Media;

namespace IXRIRIA.MATRIX.QueryEditor.Common
{
    public class DBTableColumn
    {
        public ImageSource icon { get; set; }
        public string name { get; set; }

        public DBTableColumn(ImageSource _icon, string _name)
        {
            // A null icon falls back to the attribute image bundled in the QueryEditor assembly
            // via a pack URI; the name is stored unchecked.
            if (_icon == null)
            {
                this.icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX.QueryEditor;component/UI/Images/attribute_16.png"));
            }
            else
            {
                this.icon = _icon;
            }
            this.name = _name;
        }
    }
}
