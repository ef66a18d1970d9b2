using System;
using System.Windows;
using System.Windows.Controls;
using iCANVAS.Common;

namespace iCANVAS.Dialog.Controls
{
    /// <summary>
    /// Text box for a file or folder name: characters Windows does not allow in file names are
    /// dropped with a message, and the name is cut to DialogSetting.MaxFileNameBytes UTF-8 bytes.
    /// </summary>
    public class FileNameEditor : TextBox
    {
        public FileNameEditor()
        {
            TextChanged += new TextChangedEventHandler(FileNameEditor_TextChanged);
        }

        void FileNameEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            string valid = Utility.getValidateFileName(Text);
            string cut = Utility.CutByByteString(valid, DialogSetting.MaxFileNameBytes);
            if (cut == Text) return;

            bool invalid = valid != Text;
            int caret = Math.Min(CaretIndex, cut.Length);
            Text = cut;
            CaretIndex = caret;
            if (!invalid) return;

            MessageBox.Show(ResourceManager.getLanguage("msgInvalidFilename", "A file name can't contain any of the following characters:\n\\ / : * ? \" < > |"),
                ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
