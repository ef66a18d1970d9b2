/*
 * This title-bar menu control for a workbook viewer binds four panels to the book assigned through
 * BookModel. When loaded, it reads the hosting WidgetModel and its property object from
 * DataContext. MatrixButtonsAuthorityCheck then shows or hides the viewer-option toggles and sets
 * button tooltips from the book type, the authority flags and the property settings. It reads
 * bookModel, model and property, so BookModel must be set and Loaded must have run first. Errors
 * in the constructor, the setter, Loaded and the authority check are written to the trace log
 * instead of being rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using System.Windows.Markup;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucTitleMenuControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucTitleMenuControl : UserControl
    {
         
        /// <summary>
        /// Set only in the Loaded handler; if DataContext is not a WidgetModel the cast yields null
        /// and reading Property throws, which is then logged.
        /// </summary>
        private WidgetModel model;
        private MCV.Model.BookInfoModel bookModel = null;
        
        private MatrixProperty property = null;
        
        /// <summary>
        /// Becomes true after the first Loaded, so the one-time setup steps there do not run again.
        /// </summary>
        private bool InitLoad { get; set; }

        public MCV.Model.BookInfoModel BookModel
        {
            get
            {
                return bookModel;
            }
            set
            {
                try
                {
                    // The same book object becomes the DataContext of all four panels, so their
                    // bindings resolve against it; assigning null clears them.
                    bookModel = value;
                    stkImageAndTitle.DataContext = value;
                    stkBookInfo.DataContext = value;
                    stkReportCache.DataContext = value;
                    stkButton.DataContext = value;
                }
                catch (Exception ex)
                {

                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                }
            }
        }

        public ucTitleMenuControl()
        {
            try
            {

                InitializeComponent();

                InitLoad = false;

                this.Loaded += ucTitleMenuControl_Loaded;

                // The schedule button starts hidden; a caller must pass true to show it.
                ShowScheduleButton(false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void ucTitleMenuControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

               model = DataContext as WidgetModel;
               property = model.Property;

               if (!InitLoad)
               {
                   // The checkboxes are seeded from the property settings only once, so later
                   // Loaded events do not overwrite what the user has toggled.
                   m_SheetTab.IsChecked = property.DisplayWorkbookTabs;
                   m_FormulaBar.IsChecked = property.DisplayFormulaBar;
                   m_StatusBar.IsChecked = property.DisplayStatusBar;
               }

               // Line breaks are stripped from the save label so the menu header stays on one
               // line.
               mnuSave.Header = LanguageManager.lblCache + " " + LanguageManager.lblButtonSave.Replace("\n", "");
                // Subscribed on the first load only: Loaded fires again when the control is re-hosted.
                if (!InitLoad)
                    mnuSave.Click += (s, ee) =>
                    {
                        // BookModel must be set before the click; cache off sends DisabledCache
                        // and cache on sends EnabledCache to the active window.
                        if (!BookModel.IsEnableCache)
                        {
                            model._vm.ActiveWindow.MenuControl(enPopupTopMenu.DisabledCache.ToString());
                        }
                        else
                        {
                            model._vm.ActiveWindow.MenuControl(enPopupTopMenu.EnabledCache.ToString());
                        }
                    };
                InitLoad = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void MatrixButtonsAuthorityCheck()
        {
            try
            {
                // Type 3 shows both toggles, but the first collapses again when Heading, SheetTab,
                // StatBar and Formulas are all false; every other type collapses both.
                if (bookModel.BookType == 3)
                {
                    ViewerOptionToggle.Visibility = Visibility.Visible;
                    ViewerOptionToggle2.Visibility = Visibility.Visible;

                    MCV.UI.MainButtonAuthorityEventArgs currentValue = bookModel.AuthorityButtonList;
                    if (!currentValue.Heading && !currentValue.SheetTab && !currentValue.StatBar && !currentValue.Formulas)
                        ViewerOptionToggle.Visibility = System.Windows.Visibility.Collapsed;
                    else
                        ViewerOptionToggle.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewerOptionToggle.Visibility = System.Windows.Visibility.Collapsed;
                    ViewerOptionToggle2.Visibility = System.Windows.Visibility.Collapsed;
                }



                // This runs after the type branch, so without report cache the second toggle stays
                // hidden even for type 3.
                if (!property.UseReportCache)
                    ViewerOptionToggle2.Visibility = System.Windows.Visibility.Collapsed;


                if (model.CheckSDXAuthorityList())
                {
                    // Only type 4 books lose Edit and SaveAs here, and only when
                    // CheckSDXAuthorityList returns true.
                    if (bookModel.BookType == 4)
                    {
                        bookModel.AuthorityButtonList.Edit = false;
                        bookModel.AuthorityButtonList.SaveAs = false;

                        bookModel.AuthorityButtonList = bookModel.AuthorityButtonList;
                    }
                }
                // Types 5 and 14 give btnSaveAs the Save label and btnMetaViewSave the Save As
                // label; other types set only btnSaveAs, leaving btnMetaViewSave's tooltip
                // unchanged.
                if (BookModel.BookType == 5 || BookModel.BookType == 14)
                {
                    btnSaveAs.ToolTip = LanguageManager.lblButtonSave;
                    btnMetaViewSave.ToolTip = LanguageManager.lblSaveAs;
                }
                else
                {
                    btnSaveAs.ToolTip = LanguageManager.lblSaveAs;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Re-evaluated on each popup open; there is no try/catch here, so a null BookModel throws.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
        {

           if (BookModel.AuthorityButtonList.Formulas)
                m_FormulaBar.Visibility = Visibility.Visible;

            else
                m_FormulaBar.Visibility = Visibility.Collapsed;

        }

        public void ShowScheduleButton(bool isShow)
        {
            if (isShow)
                btnSchedule.Visibility = Visibility.Visible;
            else
                btnSchedule.Visibility = Visibility.Collapsed;
        }
       
    }
}
