using System;
using System.ComponentModel;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// The portal window's data (the DataContext of the left menu, header menus and title menu): the session property,
    /// the report trees the WidgetViewModel fills from content_action.jsp, the menu flags of the portal options
    /// (PortalProperty OP03_*/OP05_*) and the busy state of the viewer.
    /// </summary>
    public class WidgetModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>Folder codes of the two personal roots the left menu adds (my documents, favourites).</summary>
        public readonly string FLD_DOCUMENT = "MYFOLDER";
        public readonly string FLD_BOOKMARK = "BOOKMARK";

        public WidgetViewModel _vm;
        private bool _isRunning;
        private bool _isOpening;

        public WidgetModel(MatrixProperty property, MatrixProperty portalProperty, WidgetViewModel vm)
        {
            Property = property;
            PortalProperty = portalProperty;
            _vm = vm;
            AllFolders = new ShellItemCollection();
            AllFoldersList = new ShellItemCollection();
            AllReports = new ShellItemCollection();
            Reports = new ShellItemCollection();
            MyReports = new ShellItemCollection();
            SearchReports = new ShellItemCollection();
            CatagoryReports = new ShellItemCollection();
            CatagoryAllReports = new ShellItemCollection();
            WidgetResource = new ResourceModel();
        }

        public MatrixProperty Property { get; set; }
        public MatrixProperty PortalProperty { get; set; }
        public ResourceModel WidgetResource { get; set; }

        public ShellItemCollection AllFolders { get; set; }
        public ShellItemCollection AllFoldersList { get; set; }
        public ShellItemCollection AllReports { get; set; }
        public ShellItemCollection Reports { get; set; }
        public ShellItemCollection MyReports { get; set; }
        public ShellItemCollection SearchReports { get; set; }
        public ShellItemCollection CatagoryReports { get; set; }
        public ShellItemCollection CatagoryAllReports { get; set; }

        public ShellItem CurrentFolder { get; set; }
        public ShellItem CurrentBookMarkFolder { get; set; }
        public ShellItem CurrentMyDocumentFolder { get; set; }
        public string ActiveBookName { get; set; }
        public bool UseBdn { get; set; }
        public bool IsShowMessageBox { get; set; }
        public bool ExcelModuleRunningCheck { get; set; }

        private IXRIRIA.MATRIX6.DesignerModule.Interface.IPortalProperty Options { get { return Property == null ? null : Property.PortalProperty; } }
        public bool VisibleBookMark { get { return Options != null && Options.OP03_BOOKMARK; } }
        public bool VisibleMyDocument { get { return Options != null && Options.OP03_MY_DOCUMENT; } }
        public bool VisibleCatagory { get { return Options != null && Options.OP03_CATEGORY; } }
        public bool VisibleNotice { get { return IsBoard("NOTICE"); } }
        public bool VisibleFAQ { get { return IsBoard("FAQ"); } }
        public bool VisibleQNA { get { return IsBoard("QNA"); } }

        /// <summary>The boards the portal shows (OP05_BOARD on, the board codes listed in OP05_BOARD_TYPE).</summary>
        private bool IsBoard(string code)
        {
            return Options != null && Options.OP05_BOARD && (Options.OP05_BOARD_TYPE ?? "").ToUpper().Contains(code);
        }

        /// <summary>
        /// True when the portal's studio report type is SDX: such studio reports are not designed from this shell
        /// (no studio designer tile) and their books are opened without Edit and Save As.
        /// </summary>
        public bool CheckSDXAuthorityList()
        {
            PortalProperty options = Options as PortalProperty;
            return options != null && string.Equals(options.STUDIO_REPORT_TYPE, "SDX", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A request or report open is running (the window's busy state).</summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; NotifyPropertyChanged("IsRunning"); }
        }

        /// <summary>The window is still opening its first page.</summary>
        public bool IsOpening
        {
            get { return _isOpening; }
            set { _isOpening = value; NotifyPropertyChanged("IsOpening"); }
        }

        public void ShowProgress(bool show)
        {
            IsRunning = show;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        public void Dispose()
        {
            AllReports.Clear();
            AllFoldersList.Clear();
            _vm = null;
        }
    }
}
