// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (the common file dialogs): the members 006 calls,
// over Microsoft.Win32's open and save dialogs.
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None, Ok, Cancel }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }
        public string ExtensionList { get; }
    }

    public abstract class CommonFileDialog
    {
        public string Title { get; set; }
        public string DefaultExtension { get; set; }
        public string FileName { get; private set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        protected abstract FileDialog CreateDialog();

        public CommonFileDialogResult ShowDialog()
        {
            FileDialog dialog = CreateDialog();
            dialog.Title = Title;
            dialog.DefaultExt = DefaultExtension;
            dialog.Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.ExtensionList));
            if (dialog.ShowDialog() != true)
                return CommonFileDialogResult.Cancel;
            FileName = dialog.FileName;
            return CommonFileDialogResult.Ok;
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        protected override FileDialog CreateDialog() { return new OpenFileDialog(); }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        protected override FileDialog CreateDialog() { return new SaveFileDialog(); }
    }
}
