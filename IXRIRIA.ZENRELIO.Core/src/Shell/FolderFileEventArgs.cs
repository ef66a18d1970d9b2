/*
 * Event data for a file dialog: dialog type, namespace and selected files. Files starts as an
 * empty collection.
 */
using System;
using System.Xml.Serialization;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    public class FolderFileEventArgs : EventArgs
    {
        public enFileDialogType DialogType { get; set; }
        public FolderFileCollection Files { get; set; }
        public enFolderNamespace Namespace { get; set; }

        public FolderFileEventArgs()
            : base()
        {
            Files = new FolderFileCollection();
        }
    }
}
