using System.Collections.Generic;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// The export save dialog: a save-file dialog on the export filter without the file types the
    /// settings leave out (RemoveFilterIndex, 1-based filter entries, comma separated).
    /// </summary>
    public class CustomSaveFileDialog
    {
        public IWin32Window Owner { get; set; }
        public string fileName { get; set; }
        public string Filter { get; set; }
        public string initDirectory { get; set; }
        public string RemoveFilterIndex { get; set; }

        public DialogResult ShowDialog()
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.FileName = fileName;
                dlg.InitialDirectory = initDirectory;
                dlg.Filter = RemovedFilter();
                var result = Owner == null ? dlg.ShowDialog() : dlg.ShowDialog(Owner);
                if (result == DialogResult.OK) fileName = dlg.FileName;
                return result;
            }
        }

        private string RemovedFilter()
        {
            if (string.IsNullOrEmpty(Filter) || string.IsNullOrEmpty(RemoveFilterIndex)) return Filter;
            var removed = new HashSet<string>(RemoveFilterIndex.Split(','));
            string[] parts = Filter.Split('|');
            var kept = new List<string>();
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                if (removed.Contains((i / 2 + 1).ToString())) continue;
                kept.Add(parts[i]);
                kept.Add(parts[i + 1]);
            }
            return string.Join("|", kept);
        }
    }
}
