/*
 * Hosts the left-hand panel of a ViewerWindow. SetContent installs a ready control as Content,
 * while LoadXml parses XAML markup into a new FrameworkElement and installs that instead. Before
 * parsing, the window's view model rewrites the markup, and after installing, the window's main
 * content is told to initialize the new controls. Tree and conference commands go to whatever
 * control FindControl returns from that content, after an as-cast to the expected type; when the
 * cast fails, nothing happens. The content and command methods catch their exceptions and write
 * them to the MTXTrace log rather than propagating them.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// UCLeftContainer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucLeftContainer : ContainerBase, ISkinSupport
    {
        public ucLeftContainer()
        {
            InitializeComponent();

            // Loaded can fire again whenever the control re-enters the visual tree, so MinWidth is
            // taken again from the current content each time.
            this.Loaded += ucLeftContainer_Loaded;
        }

        void ucLeftContainer_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the panel's minimum width to the width its content has after layout. This
            // assumes Content is a FrameworkElement at this point; if Content is null, reading
            // ActualWidth throws out of the handler.
            MinWidth = ((FrameworkElement)Content).ActualWidth;
        }

        public void SetContent(DependencyObject control)
        {
            try
            {
                this.Content = control;
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void LoadXml(string xml)
        {
            try
            {
                // Window.GetWindow returns null while the control is not hosted in a window, and
                // the as-cast gives null for any other window type. In both cases binding and
                // InitControls are skipped and the raw markup is parsed.
                ViewerWindow window = Window.GetWindow(this) as ViewerWindow;
                if (window != null)
                {
                    xml = window.ViewModel.BindXamlText(xml);
                }

                // Null markup becomes an empty document so that GetBytes does not throw; the
                // parser then rejects the empty input and the catch block logs it.
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml ?? ""));

                // If the markup's root element is not a FrameworkElement, the cast gives null and
                // the panel ends up empty.
                var control = XamlReader.Load(stream) as FrameworkElement;
                this.Content = control;
                // Runs only after the new tree has been assigned as Content, so InitControls
                // receives the same instance the panel now shows.
                if (window != null) window.SelectMainContent.InitControls(control);
            }
            catch (Exception ex)
            {
                // Logs the current value of xml, which is the bound text if BindXamlText had
                // already returned before the failure.
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Trace,
                    string.Format("LeftContainer LoadXML String : {0}", xml));
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());

            }
        }

        public DependencyObject FindControl<T>()
        {
            var rt = Content as DependencyObject;
            // Null or non-DependencyObject content yields null, which each caller below treats as
            // nothing to forward to; otherwise the search is delegated to the two-argument
            // FindControl overload, starting from the content root.
            if (rt == null) return null;
            return FindControl<LeftControlBase>(rt);
        }

        public void LoadTreeChildItems(string folderCode)
        {
            try
            {
                LeftControlBase lc = FindControl<LeftControlBase>() as LeftControlBase;
                if (lc != null)
                {
                    lc.LoadTreeChildItems(folderCode);
                }
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ConferenceListPrev()
        {
            try
            {
                // The as-cast yields null when the found control is a different kind of left
                // control, so the call is skipped without error.
                ucMainLeftStartConference lc = FindControl<ucMainLeftStartConference>() as ucMainLeftStartConference;
                if (lc != null)
                {
                    lc.ConferenceListPrev();
                }
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ConferenceListNext()
        {
            try
            {
                ucMainLeftStartConference lc = FindControl<ucMainLeftStartConference>() as ucMainLeftStartConference;
                if (lc != null)
                {
                    lc.ConferenceListNext();
                }
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void LoadConferenceList(string id)
        {
            try
            {
                ucMainLeftStartConference lc = FindControl<ucMainLeftStartConference>() as ucMainLeftStartConference;
                if (lc != null)
                {
                    lc.LoadConferenceList(id);
                }
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void InitLeftConferenceTree(ShellItem item)
        {
            try
            {
                // The same as-cast pattern applies here: the tree is initialized only when the
                // found control is a ucMainLeftConference.
                ucMainLeftConference lc = FindControl<ucMainLeftConference>() as ucMainLeftConference;
                if (lc != null)
                {
                    lc.InitTreeControl(item);
                }
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void SetSkinControlProperty(DependencyObject depObj, string controlID, string name, object value)
        {
            
        } 
    }
}
