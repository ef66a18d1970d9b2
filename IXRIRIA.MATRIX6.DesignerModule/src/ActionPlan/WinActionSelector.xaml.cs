/*
 * Shows a modal window listing the actions an element supports. The chosen ActionItem is handed to
 * evtAddAction, either by OK or by a double-click, and the window then closes. After the native
 * window exists, OnSourceInitialized adds the dialog-modal-frame extended style through Win32
 * calls. The caller must set SelectedActionEvent before MakeItems, or the list stays empty, and
 * set evtAddAction before a choice is made, or nothing happens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using System.Runtime.InteropServices;
using MultiLanguagePack = IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public partial class WinActionSelector : Window
    {
        /// <summary>
        /// Checked only for null in MakeItems; its value is not otherwise read here.
        /// </summary>
        public ActionEvent SelectedActionEvent = null;

        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read and write the extended window
        /// style.
        /// </summary>
        private const int GWL_EXSTYLE = -20;

        //extended window styles
        private const int WS_EX_DLGMODALFRAME = 0x0001;

        //SetWindowPos Flags
        private const int SWP_NOSIZE = 0x0001;
        /// <summary>
        /// Combined in OnSourceInitialized so SetWindowPos keeps position, size and z-order and
        /// only reapplies the frame.
        /// </summary>
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;

        private const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        //SendMessage Declaration  
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Callback that receives the chosen ActionItem. While it is null, OK and double-click do
        /// nothing and the window stays open.
        /// </summary>
        public UIActionItemList.evtAddAction evtAddAction = null;

        public WinActionSelector()
        {
            try
            {
                InitializeComponent();
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                this.btnOK.Content = MultiLanguagePack.LanguageManager.lblOK;
                this.btnCancel.Content = MultiLanguagePack.LanguageManager.lblCancel;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// The handle exists only from this point on, so the style change cannot be made in the
        /// constructor. The style is read first and WS_EX_DLGMODALFRAME is OR-ed in, so existing
        /// bits are kept. SetWindowPos with SWP_FRAMECHANGED then makes the new frame take effect;
        /// its zero coordinates are ignored because of the NOMOVE and NOSIZE flags.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);

                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                int val = GetWindowLong(hwnd, GWL_EXSTYLE);
                SetWindowLong(hwnd, GWL_EXSTYLE, val | WS_EX_DLGMODALFRAME);

                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                    SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the list from element.SupportActionList only when both SelectedActionEvent and
        /// element are non-null; otherwise the list is left as it was.
        /// </summary>
        public void MakeItems(ActionElementBase element)
        {
            try
            {
                if (this.SelectedActionEvent != null && element != null)
                {
                    this.FActionPlanList.ItemsSource = element.SupportActionList;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.AddActionItem();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Shared by OK and double-click. Only a selected item of type ActionItem is passed on, and
        /// the window closes only after the callback has returned.
        /// </summary>
        private void AddActionItem()
        {
            try
            {
                if (this.FActionPlanList.SelectedItem != null)
                {
                    if (this.FActionPlanList.SelectedItem is IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionItem)
                    {
                        if (this.evtAddAction != null)
                        {
                            this.evtAddAction(this.FActionPlanList.SelectedItem as IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionItem);
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// A double-click on the border acts the same as OK; a single click does nothing.
        /// </summary>
        private void Border_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.ClickCount == 2)
                {
                    this.AddActionItem();
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
    }
}
