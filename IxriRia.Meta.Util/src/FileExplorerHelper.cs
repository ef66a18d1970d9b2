/*
 * Shows a save or open file dialog, modal to the owner form when one is given, and returns the
 * chosen path, or an empty string unless the user confirms with OK.
 */
using System.Windows.Forms;

namespace IxriRia.Meta.Util
{
    public class FileExplorerHelper
    {
        /// <summary>
        /// Default filter used when a caller passes null: text files first, then any file.
        /// </summary>
        static string MetaFileFilter = "Meta files (*.txt)|*.txt|All files (*.*)|*.*";
        public static string GetSaveFilePath(string _filter, Form owner)
        {
            string _savepath = "";
            DialogResult result;
            SaveFileDialog dialog = new SaveFileDialog();
            if (_filter == null) dialog.Filter = MetaFileFilter;
            else dialog.Filter = _filter;
            if (owner != null) result = dialog.ShowDialog(owner);
            else  result = dialog.ShowDialog();
            // Any other result, such as Cancel, leaves the path empty, so callers test for an
            // empty string rather than null.
            if (result == DialogResult.OK)
            {
                _savepath = dialog.FileName;
            }
            dialog.Dispose();
            dialog = null;
            return _savepath;
        }
        public static string GetOpenFilePath(string _filter, Form owner) 
        {
            string _path = "";
            DialogResult result;
            OpenFileDialog dialog = new OpenFileDialog();
            if (_filter == null) dialog.Filter = MetaFileFilter;
            else dialog.Filter = _filter;
            if (owner != null) result = dialog.ShowDialog(owner);
            else result = dialog.ShowDialog();
             
            if (result == DialogResult.OK)
            {
                _path  = dialog.FileName;

            }
            dialog.Dispose();
            dialog = null;
            return _path;
        }
    }
}
