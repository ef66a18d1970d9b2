/*
 * Shows a workflow as a diagram drawn by a web page inside a WebBrowser control, and feeds that
 * page the flow data as JSON. The constructor registers a broker object for scripting and
 * navigates to the page. When the page reports through the broker that it has finished loading,
 * the zoom is set and the starting flow is sent through the page's updateData function. Picking an
 * event in the combo box sends that flow instead, and the toolbar button alternates the layout
 * through changeDirection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using System.Activities;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using System.Windows.Interop;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow
{
    /// <summary>
    /// FlowDiagram.xaml 的互動邏輯
    /// </summary>
    public partial class FlowDiagram : Window
    {
        private BrowserBroker _broker;
        private ActionPlanModel _model;
        private ActivityBuilder _currentFlow;
        private bool _isVertical;
        public FlowDiagram()
        {
            InitializeComponent();

            _isVertical = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the XAML controls exist before they are
        /// used. Any exception is logged and swallowed, which leaves the window open with no
        /// content.
        /// </summary>
        public FlowDiagram(string baseURL, ActionPlanModel apmodel, ActivityBuilder ab)
            : this()
        {
            try
            {
                _broker = new BrowserBroker(XLWorkFlowModel.CurrentInstance.Property.EncryptedUserCode);
                _currentFlow = ab;
                _model = apmodel;
                if (_model != null)
                    cbEvents.ItemsSource = _model.GetAllFlowWithEventDescription();
                string url = string.Format("{0}/belvelia6/diagram/index.html", baseURL);
                _broker.OnCommand += _broker_OnCommand;
                // The broker becomes the page's scripting object once the control has loaded, and
                // script errors are suppressed at the same time.
                browser.Loaded += (s, e) =>
                {
                    Common.WPFWebBrowserHelper.ScriptErrorsSuppressed(browser, true);
                    browser.ObjectForScripting = _broker;
                };
                browser.Navigated += ((s, e) =>
                {
                });
                browser.Navigate(url);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, err.ToString());
            }
        }

        private void _broker_OnCommand(CommandArgs args)
        {
            // Data is pushed only after the page signals that loading is complete, because
            // InvokeScript needs the page's script functions to exist.
            if (args.Command == enCommand.cmdLoadComplete)
            {
                Util.ScreenInfo.SetZoom(browser);
                LoadData(_currentFlow);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window starts vertical, so the first click sends 0 and sets the flag to
                // false; the next click sends 90, and the two alternate from then on. The flag
                // flips only if the script call does not throw.
                if (_isVertical)
                {
                    browser.InvokeScript("changeDirection", 0);
                }
                else
                {
                    browser.InvokeScript("changeDirection", 90);
                }
                _isVertical = !_isVertical;
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, err.ToString());
            }

        }

        private void CbEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared, which throws and is logged.
                // Items are read dynamically through a Value property, and a null Value makes
                // LoadData merge every flow.
                dynamic t = e.AddedItems[0];
                ActivityBuilder ab = t.Value;
                LoadData(ab);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, err.ToString());
            }

        }

        private void LoadData(ActivityBuilder ab)
        {
            try
            {
                FlowDiagramModel fdm = null;

                // With no flow given, each non-null Value from the combo box is added into one
                // empty model, so the diagram shows all flows together. If the combo box has no
                // ItemsSource, the loop throws and the error is logged.
                if (ab == null)
                {
                    fdm = new FlowDiagramModel();
                    foreach (dynamic item in cbEvents.ItemsSource)
                    {
                        if (item.Value != null)
                        {
                            ab = item.Value;
                            FlowDiagramModel.GetFlowDiagramData(ab.Implementation, fdm, null);
                        }
                    }
                }
                else
                {
                    fdm = new FlowDiagramModel(ab.Implementation);
                }

                string data = JsonConvert.SerializeObject(fdm, Newtonsoft.Json.Formatting.Indented);
                browser.InvokeScript("updateData", data);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, err.ToString());
            }
        }
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Runs once the native window handle exists. It clears only the static-edge bit of the
            // extended style and keeps the other bits.
            var windowHandle = new System.Windows.Interop.WindowInteropHelper((Window)sender).Handle;
            var currentValue = WinAPI.GetWindowLong(windowHandle, (int)WinAPI.WindowLongFlags.GWL_EXSTYLE);
            WinAPI.SetWindowLong(windowHandle, (int)WinAPI.WindowLongFlags.GWL_EXSTYLE, currentValue & ~(uint)WinAPI.ExtendedWindowStyles.WS_EX_STATICEDGE);
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Template parts are looked up by name and skipped when absent: the overflow area is
            // hidden and the main panel border's margin is set to zero.
            ToolBar toolBar = sender as ToolBar;
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;

            if (overflowGrid != null)
            {
               overflowGrid.Visibility = Visibility.Collapsed;
            }

            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            
            {
               mainPanelBorder.Margin = new Thickness();
            }
        }
    }
}
