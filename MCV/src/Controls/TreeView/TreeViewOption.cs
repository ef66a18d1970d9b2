/*
 * Holds the settings TreeViewNode reads: the row columns for key, parent key, value, name,
 * description and image, plus indent, font, selection type and the icon download base.
 */
using System.Windows.Media;
using MCV.Model;
namespace MCV.Controls.TreeView
{
    public class TreeViewOption
    {
        public TreeViewOption()
        {
            // Defaults are 20 units of indent per level and a black font, so node font properties
            // fall back only if FontStyle is later set to null.
            Indent = 20;
            FontStyle = new FontStyleEx();
            FontStyle.Color = new ColorEx(Colors.Black);
        }

        public double Indent { get; set; }

        public int AutoExpandDepth { get; set; }

        public string KeyPath { get; set; }

        public string ValuePath { get; set; }

        public string ParentKeyPath { get; set; }

        public string NamePath { get; set; }

        public string DescriptionPath { get; set; }

        public string ImageNamePath { get; set; }

        public string DownloadURL { get; set; }

        public FontStyleEx FontStyle { get; set; }

        public enTreeNodeSelectionType SelectionType { get; set; }

        /// <summary>
        /// 驗證 Option
        /// </summary>
        public bool IsValidate()
        {
            // Clears the previous message, then checks KeyPath before ParentKeyPath, so only the
            // first missing path is reported.
            this.ValidateMessage = null;
            if (string.IsNullOrEmpty(KeyPath))
            {
                this.ValidateMessage = "Path[Code] is Empty";
                return false;
            }
            else if (string.IsNullOrEmpty(this.ParentKeyPath))
            {
                this.ValidateMessage = "Path[ParentCode] is Empty";
                return false;
            }

            return true;
        }

        public string ValidateMessage { get; set; }
    }
}
