/*
 * Hosts a title-menu UI that is built at run time from a XAML string, and forwards book data,
 * check-box toggles, permission checks and schedule-button visibility to the ucTitleMenuControl
 * found inside that content. The XAML text is kept in the static UIXml, so an instance that has
 * not loaded yet loads the same markup from its Loaded handler. LoadXml passes the text through
 * the owning ViewerWindow's view model, parses it, installs it as Content and hands the root to
 * the window's main content. Each forwarding member looks up the inner control afresh in the
 * current Content and does nothing when none is found.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    public partial class ucTitleMenuContainer : ContainerBase, ISkinSupport
    {
        private BookInfoModel _bookModel = null;
        /// <summary>
        /// Shared by all instances; LoadXml sets it only while it is still null, so the first
        /// markup passed in is the one kept.
        /// </summary>
        public static string UIXml { get; set; }
        /// <summary>
        /// Set only after a successful load, so a failed parse leaves the next Loaded event free to
        /// try again.
        /// </summary>
        private bool isLoadXml = false;

        public ucTitleMenuContainer() : base()
        {
            InitializeComponent();

            Loaded += UcTitleMenuContainer_Loaded;
        }

        private void UcTitleMenuContainer_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is built until some instance has supplied markup through LoadXml.
            if (!String.IsNullOrEmpty(UIXml))
            {
                if (!isLoadXml)
                {
                    LoadXml(UIXml);
                }
            }
        }

        public BookInfoModel BookModel
        {
            get
            {
                return _bookModel;
            }
            set
            {
                _bookModel = value;
                // Pushes the new model into the inner title-menu control when the current content
                // contains one.
                DependencyObject control = Content as DependencyObject;
                DependencyObject ret = FindControl<ucTitleMenuControl>(control);
                if (ret != null)
                {
                    (ret as ucTitleMenuControl).BookModel = value;
                }
            }
        }

        public void LoadXml(string xml)
        {
            try
            {
                if (UIXml == null) UIXml = xml;

                ViewerWindow window = Window.GetWindow(this) as ViewerWindow;
                // Binding happens after UIXml is stored, so the shared text stays unbound and each
                // load binds it again for its own window.
                xml = window.ViewModel.BindXamlText(xml);

                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml ?? ""));
                FrameworkElement ctrl = System.Windows.Markup.XamlReader.Load(stream) as FrameworkElement;

                Content = ctrl;

                if (window != null)
                    window.SelectMainContent.InitControls(ctrl);

                // A height declared on the markup root becomes the title row height in the main
                // content, and the root's own Height is reset to NaN (auto) so that the row sets
                // its size.
                if (!Double.IsNaN(ctrl.Height))
                {
                    window.SelectMainContent.ViewModel.RowTitleHeight = ctrl.Height;
                    ctrl.Height = Double.NaN;
                }

                isLoadXml = true;
            }
            catch (Exception e)
            {
                // The logged text is the bound markup if binding finished before the failure,
                // otherwise the raw input.
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("TitleMenuContainer LoadXML String : {0}", xml));
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Stack, e.ToString());
            }
        }

        public void SetContent(DependencyObject control)
        {
            try
            {
                Content = control;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Stack, e.ToString());
            }
        }

        public void SetSkinControlProperty(DependencyObject depObj, string controlID, string name, object value)
        {

        }

        public void SetButtonCheck(string cmd)
        {
            DependencyObject control = Content as DependencyObject;
            DependencyObject ret = FindControl<ucTitleMenuControl>(control);
            if (ret != null)
            {
                ucTitleMenuControl item = ret as ucTitleMenuControl;
                switch (cmd)
                {
                    // Each known command flips the matching check box on the inner control; any
                    // other command is ignored.
                    case "DisplayWorkbookTabs":
                        item.m_SheetTab.IsChecked = !item.m_SheetTab.IsChecked;
                        break;
                    case "DisplayStatusBar":
                        item.m_StatusBar.IsChecked = !item.m_StatusBar.IsChecked;
                        break;
                    case "DisplayFormulaBar":
                        item.m_FormulaBar.IsChecked = !item.m_FormulaBar.IsChecked;
                        break;
                    default:
                        break;
                }
            }
        }

        public void MatrixButtonsAuthorityCheck()
        {
            DependencyObject control = Content as DependencyObject;
            DependencyObject ret = FindControl<ucTitleMenuControl>(control);
            if (ret != null)
            {
                (ret as ucTitleMenuControl).MatrixButtonsAuthorityCheck();
            }
        }

        public void ShowScheduleButton(bool isShow)
        {
            DependencyObject control = Content as DependencyObject;
            DependencyObject ret = FindControl<ucTitleMenuControl>(control);
            if (ret != null)
            {
                (ret as ucTitleMenuControl).ShowScheduleButton(isShow);
            }
        }
    }
}
