/*
 * Hosts the action plan editor control ucActionPlan in a topmost Metro window and connects the
 * two. The constructor gives the control the caller's model, a clone of it (also published as
 * XLWorkFlowModel.CurrentActionPlanModel), the element list, the datasets and the property.
 * OnSourceInitialized then passes the native handle to the control, adjusts the frame through
 * user32, restores the saved position and size, and forwards the cell-address event. On close the
 * bounds go back into application settings. The two converters turn an element type into an icon
 * path and invert a Visibility value.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Drawing;
using System.Windows.Forms;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Windows.Data;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// ActionPlanMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ActionPlanMainWindow : MetroWindow
    {
        /// <summary>
        /// Win32 values for the user32 imports below: GWL_EXSTYLE selects the extended style word,
        /// WS_EX_DLGMODALFRAME is the bit added to it, and the SWP_ flags tell SetWindowPos what to
        /// leave unchanged.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hwnd,
                            IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        ///MAIN WINDOW에 EVENT를 전달하기 위해 만들어짐
        public event EventHandler<GetCellArgs> OnGetCellAdress;

        /// <summary>
        /// Reports the dialog result chosen inside the editor control, or None while the control
        /// does not exist.
        /// </summary>
        public System.Windows.Forms.DialogResult Result
        {
            get
            {
                if (ucActionPlan != null)
                    return ucActionPlan.Result;

                return System.Windows.Forms.DialogResult.None;
            }
        }
        /// <summary>
        /// Any exception during setup is logged and swallowed, so the window can still appear with
        /// only part of the control's state assigned.
        /// </summary>
        public ActionPlanMainWindow(ActionPlanModel actionPlanModel,
            List<ActionElementBase> actionElementList,
            DatasetCollection dataSetCollection, MatrixProperty property)
        {
            try
            {
                InitializeComponent();

                ucActionPlan.actionPlanModel = actionPlanModel;
                ucActionPlan.ConditionSheets  = actionPlanModel.ConditionSheets;
                ucActionPlan.actionElementList = actionElementList;
                // XLWorkFlowModel.CurrentActionPlanModel is set to this same clone below, so both
                // refer to one edited copy while the caller's model stays separate.
                ucActionPlan.cloneActionPlanModel = actionPlanModel.Clone();
                ucActionPlan.MainWindow = this;
                ucActionPlan.dataSetCollection = dataSetCollection;
                ucActionPlan.Property = property;
                this.Title = LanguageManager.lblActionPlan;

                XLWorkFlowModel.CurrentActionPlanModel = ucActionPlan.cloneActionPlanModel;
                // Topmost is tied to activation: the window stays above others only while active
                // and drops back when another window takes focus.
                this.Topmost = true;
                this.Activated += ActionPlanMainWindow_Activated;
                this.Deactivated += ActionPlanMainWindow_Deactivated;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void ActionPlanMainWindow_Deactivated(object sender, EventArgs e)
        {
            this.Topmost = false;
        }

        private void ActionPlanMainWindow_Activated(object sender, EventArgs e)
        {
            this.Topmost = true;
        }

        #region 윈도우 설정
        /// <summary>
        /// 초기 실행 윈도우창 크기 및 위치 복구
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e) //윈도우 로드 이벤트
        {
            try
            {
                // The native handle exists only from this point on, so the handle and style work
                // is done here and not in the constructor.
                base.OnSourceInitialized(e);

                var wndHelper = new WindowInteropHelper(this);
                var hwnd = wndHelper.Handle;

                ucActionPlan.Handle = hwnd.ToInt32();

                // Change the extended window style to not show a window icon
                var exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                // OR keeps every existing extended style bit and adds only the modal-frame bit;
                // the following SetWindowPos with SWP_FRAMECHANGED redraws the frame with the new
                // style, while NOMOVE, NOSIZE and NOZORDER keep position, size and stacking.
                SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);

                // Update the window's non-client area to reflect the changes
                SetWindowPos(
                    hwnd,
                    IntPtr.Zero,
                    0,
                    0,
                    0,
                    0,
                    SWP_FRAMECHANGED | SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER);

                // The saved location is used only when its X is above zero and a 10x10 area there
                // touches some screen's working area; a saved X of 0 or less, as on a monitor left
                // of the primary, keeps the default startup location.
                if (Properties.Settings.Default.APLocation.X > 0 &&
                    IsVisibleOnAnyScreen(Properties.Settings.Default.APLocation))
                {
                    this.WindowStartupLocation = WindowStartupLocation.Manual;

                    this.Left = Properties.Settings.Default.APLocation.X;
                    this.Top = Properties.Settings.Default.APLocation.Y;
                }

                // Size is restored whether or not the location was.
                this.Width = Properties.Settings.Default.APSize.Width;
                this.Height = Properties.Settings.Default.APSize.Height;

                // This adds the handlers subscribed to the window's OnGetCellAdress at this moment
                // to the control's event, so callers must subscribe before the source is
                // initialized; later subscriptions are not passed on, and an empty list adds
                // nothing.
                ucActionPlan.OnGetCellAdress += OnGetCellAdress;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }

        }
        /// <summary>
        /// Writes the current bounds into application settings when the window closes; Left and Top
        /// are truncated to whole pixels.
        /// </summary>
        private void AppDrawInfoSave()
        {
            try
            {
                Properties.Settings.Default.APLocation = new System.Drawing.Point((int)this.Left, (int)this.Top);

                // When maximized or minimized, Width and Height do not describe the normal window,
                // so RestoreBounds supplies the size it returns to.
                if (WindowState == System.Windows.WindowState.Normal)
                {
                    Properties.Settings.Default.APSize = new System.Drawing.Size((int)this.Width, (int)this.Height);
                }
                else
                {
                    Properties.Settings.Default.APSize = new System.Drawing.Size((int)this.RestoreBounds.Size.Width, (int)this.RestoreBounds.Size.Height);
                }

                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Tests whether a 10x10 square at pt overlaps any screen's working area. Example: with one
        /// 1920x1080 screen, (1915, 500) gives true and (2500, 500) gives false. An exception is
        /// logged and counts as not visible.
        /// </summary>
        private bool IsVisibleOnAnyScreen(System.Drawing.Point pt)
        {
            try
            {
                Rectangle formRectangle = new Rectangle(pt, new System.Drawing.Size() { Width = 10, Height = 10 });

                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.IntersectsWith(formRectangle))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }

            return false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            AppDrawInfoSave();
        }
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(sender as Window).Handle;
            uint value = WinAPI.GetWindowLong(hwnd, WinAPI.GWL_STYLE);
            // -131073 is the bitwise complement of 0x20000, so the AND clears that one GWL_STYLE
            // bit and keeps all others.
            WinAPI.SetWindowLong(hwnd, WinAPI.GWL_STYLE, (uint)(value & -131073));
        }
        #endregion
    }
    /// <summary>
    /// Maps an enElementType to a relative icon path: Book, Name, Range and Shape get their own
    /// image, any other member gets Sheet.png, and a value of another type gives null. One way
    /// only.
    /// </summary>
    public class IconPathConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnobj = null;

            if (value.GetType() == typeof(enElementType))
            {
                enElementType type = (enElementType)value;
                
               switch(type)
                {
                    case enElementType.Book:
                        returnobj = "Images/Book.png";
                        break;
                    case enElementType.Name:
                        returnobj = "Images/Name.png";
                        break;
                    case enElementType.Range:
                        returnobj = "Images/Range.png";
                        break;
                    case enElementType.Shape:
                        returnobj = "Images/Shape.png";
                        break;
                    default:                       
                        returnobj = "Images/Sheet.png";
                        break;

                }
            }

            return returnobj;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// One-way inversion: Collapsed becomes Visible, while both Visible and Hidden become
    /// Collapsed.
    /// </summary>
    public class InvertVisibilityConverter : IValueConverter
    {
        #region IValueConverter 멤버

        /// <summary>
        /// 반대 여부에 따라 값을 변환합니다.
        /// </summary>
        /// <param name="value">원본 값입니다.</param>
        /// <param name="targetType">대상 값입니다.</param>
        /// <param name="parameter">파라미터입니다.</param>
        /// <param name="culture">문화권입니다.</param>
        /// <returns>변환된 값입니다.</returns>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only a Visibility target is accepted; any other target type throws
            // InvalidOperationException.
            if (targetType == typeof(Visibility))
            {
               Visibility invisible = (Visibility)value;
                return invisible == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                throw new InvalidOperationException(
                    "Converter can only convert to value of type Visibility.");
        }

        /// <summary>
        /// 반대 여부에 따라 값을 다시 변환합니다.
        /// </summary>
        /// <param name="value">원본 값입니다.</param>
        /// <param name="targetType">대상 값입니다.</param>
        /// <param name="parameter">파라미터입니다.</param>
        /// <param name="culture">문화권입니다.</param>
        /// <returns>반대 여부에 따라 다시 변환된 값입니다.</returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("Invalid call - one way only");
        }

        #endregion
    }

}
