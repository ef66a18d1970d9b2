/*
 * WPF window that hosts a ucWinCommonDataSource for a given document and data-source type. Once
 * its content has rendered, it passes OwnerHandle on to that control and makes itself a child of
 * that native owner window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Model.Converter
{
    public partial class WinCommonDataSource : Window
    {
        #region Field
        #endregion
        #region Property
        /// <summary>
        /// Native handle of the owner window; the owner link is made in Window_ContentRendered, so
        /// it has to be set before the window renders.
        /// </summary>
        public IntPtr OwnerHandle
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public WinCommonDataSource()
        {
            InitializeComponent();
        }
        public WinCommonDataSource(Document doc, enDataSourceSupprtType sourceType)
            : this()
        {
            ucWinCommonDataSource ctrl = new ucWinCommonDataSource(doc, sourceType);
            // OwnerHandle still holds its default here, because no caller can set it before the
            // constructor ends; Window_ContentRendered copies it again.
            ctrl.OwnerHandle = OwnerHandle;
            Content = ctrl;
        }
        #endregion

        #region Event Handler
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ucWinCommonDataSource ctrl = Content as ucWinCommonDataSource;
            if (ctrl != null)
                ctrl.OwnerHandle = OwnerHandle;
            // A handle of zero or less leaves the window without an owner; otherwise
            // GWL_HWNDPARENT sets this window's native owner to OwnerHandle.
            if ((int)OwnerHandle > 0)
            {
                IntPtr wndHanle = new WindowInteropHelper(this).Handle;
                WindowInteropHelper helper = new WindowInteropHelper(this);
                WinAPI.SetWindowLong(wndHanle, WinAPI.GWL_HWNDPARENT, (uint)(int)OwnerHandle);
            }
        }
        #endregion

    }
}
