/*
 * Provides a MahApps Metro window for browsing, searching, previewing, uploading, replacing and
 * deleting images stored in the MTX_IMAGE_FILE table and the WEB_IMAGES resource folder. It
 * exposes the chosen image's save name and pixel size to its caller. All server work goes through
 * one connection created from the document settings. Queries, DML statements and uploads are sent
 * asynchronously, and their results arrive in mConnection_ExecuteCompleted, which runs on the
 * window's dispatcher and routes by request tag: the window itself for list and DML results, an
 * ImageFileUploadTag for uploads. Selecting a row loads a preview from the download URL, and that
 * preview also supplies ImageSize.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using Microsoft.Win32.SafeHandles;
using IXRIRIA.ZENRELIO.Core.Data;
using MCV.Common;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;
using System.Windows.Interop;
using MahApps.Metro.Controls;

namespace MCV.Model.Converter
{
    /// <summary>
    /// Carries an upload's details through the asynchronous upload so the completion handler knows
    /// whether to insert a new row or only refresh the preview.
    /// </summary>
    public class ImageFileUploadTag
    {
        public String Code { get;set; }
        public string SaveName { get; set; }
        public String FileName { get; set; }
        /// <summary>
        /// True when an existing save name is being overwritten, false when a new row must be
        /// inserted after the upload.
        /// </summary>
        public bool Modify { get; set; }
    }

    public partial class ImageSelector : MetroWindow
    {
        IXRIRIA.ZENRELIO.Core.Data.DataSourceBase mConnection = null;
        BitmapImage imageSource = null;
        public IntPtr OwnerHandle { get; set; }

        private Document mDocument;
        /// <summary>
        /// Tick deadline set on each item click; together with mBeforeClickItem, it detects a
        /// second click on the same item.
        /// </summary>
        private long mBeforeClickTime = 0;
        private FrameworkElement mBeforeClickItem = null;

        /// <summary>
        /// Only builds the UI and sets localized captions; the connection and most event handlers
        /// are wired in the Document constructor.
        /// </summary>
        public ImageSelector()
        {
            InitializeComponent();

            btnUploadImage.Content = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.MSG_UpLoad;
            btnOK.Content = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblOK;
            btnCancel.Content = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblCancel;
        }

        public ImageSelector(Document doc) : this()
        {
            mDocument = doc;
            mConnection = mDocument.Setting.CreateConnection();
            // The completion handler is attached before the first doFilter, so the initial list
            // result is handled.
            mConnection.ExecuteCompleted += new EventHandler<IXRIRIA.ZENRELIO.Core.Data.RequestArgs>(mConnection_ExecuteCompleted);

            doFilter();

            // Each key press sends a new list query filtered by the search box text.
            txtSearch.KeyDown += new KeyEventHandler(txtSearch_KeyDown);
            FImgFilter.MouseLeftButtonDown += new MouseButtonEventHandler(FImgFilter_MouseLeftButtonDown);
            
            btnUploadImage.Click += new RoutedEventHandler(btnUploadImage_Click);
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);

            WindowStyle = System.Windows.WindowStyle.ToolWindow;
            FSearchView.SelectionChanged += new SelectionChangedEventHandler(FSearchView_SelectionChanged);
            Width = 500;
            Height = 400;

            FPreviewImage.LayoutUpdated += new EventHandler(FPreviewImage_LayoutUpdated);

            Title = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.MSG_ImageDialog;
        }

        private void btnUploadImage_Click(object sender, RoutedEventArgs e)
        {
            uploadImage(null);
        }

        /// <summary>
        /// A null or empty saveName uploads a new image under a generated name; otherwise the given
        /// save name is overwritten. With code K and file photo.png, SaveName becomes K + ".png".
        /// The extension is taken from the last dot, so a name without a dot throws, and the empty
        /// catch drops the upload.
        /// </summary>
        private void uploadImage(String saveName)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();
                openFileDlg.Filter = "Image files(*.jpg;*.png)|*.jpg;*.png";
                System.Windows.Forms.DialogResult dr = openFileDlg.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    ImageFileUploadTag tag = new ImageFileUploadTag();
                    tag.Code = MCV.Common.Utility.getUniqueKey("IMG");
                    tag.FileName = openFileDlg.SafeFileName;

                    if (String.IsNullOrEmpty(saveName))
                    {
                        tag.SaveName = tag.Code + openFileDlg.SafeFileName.Substring(openFileDlg.SafeFileName.LastIndexOf("."));
                        tag.Modify = false;
                    }
                    else
                    {
                        tag.SaveName = saveName;
                        tag.Modify = true;
                    }

                    // The upload is asynchronous; the tag comes back in
                    // mConnection_ExecuteCompleted with a ResourceFilePost request type.
                    mConnection.UploadFile("WEB_IMAGES", tag.SaveName, openFileDlg.OpenFile(), tag);
                     
                }    
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// Runs on every layout pass; it resizes the preview only when the image reports a width
        /// above 1 that differs from the current width, so once they match it does nothing.
        /// </summary>
        private void FPreviewImage_LayoutUpdated(object sender, EventArgs e)
        {
            if (imageSource != null)
            {
                if (imageSource.PixelWidth > 1 && FPreviewImage.Width != imageSource.PixelWidth)
                {
                    FPreviewImage.Width = imageSource.PixelWidth;
                    FPreviewImage.Height = imageSource.PixelHeight;
                }
            }

            // With no image at all, for example after a delete, the preview collapses to zero
            // size.
            if (FPreviewImage.Source == null && imageSource == null)
            {
                FPreviewImage.Width = 0;
                FPreviewImage.Height = 0;
            }

            
        }

        void FSearchView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared first, so a selection that is not a row leaves no stale preview.
            FPreviewImage.Source = null;
            if (FSearchView.SelectedItem != null && FSearchView.SelectedItem is DataRowView)
            {
                DataRowView drv = FSearchView.SelectedItem as DataRowView;
                String url = mDocument.Setting.getDownloadURL();

                // With download URL U and SAVE_NAME K.png, this gives
                // U?resourceno=WEB_IMAGES/K.png&flag=9.
                String downloadLink = string.Format("{0}?resourceno=WEB_IMAGES/{1}&flag=9", url, drv["SAVE_NAME"]);

                imageSource = new BitmapImage(new Uri(downloadLink));
                
                FPreviewImage.Source = imageSource;
            }

            // OK is enabled only while a row is selected.
            btnOK.IsEnabled = FSearchView.SelectedItem != null;
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        void FImgFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            doFilter();
        }

        void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            doFilter();
        }

        /// <summary>
        /// Pixel size of the image last loaded for preview, or 0x0 if none has been;
        /// ImageSourceEditor resizes models only when the width is above zero.
        /// </summary>
        public Size ImageSize
        {
            get
            {
                if (imageSource != null) return new Size(imageSource.PixelWidth, imageSource.PixelHeight);
                else return new Size(0,0);
            }
        }

        /// <summary>
        /// SAVE_NAME of the selected row, or null when nothing is selected.
        /// </summary>
        public string SelectedImage
        {
            get
            {
                if (FSearchView.SelectedItem == null)
                {
                    return null;
                }
                else
                {
                    DataRowView drv = FSearchView.SelectedItem as DataRowView;
                    return (string)drv["SAVE_NAME"];
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FSearchView.SelectedItem != null && FSearchView.SelectedItem is DataRowView)
                {
                    DataRowView drv = FSearchView.SelectedItem as DataRowView;
                    String code = drv["IMAGE_CODE"].ToString();
                    String sql = getImageDeleteSQL(code);
                    // Sent with the window as tag, so the completion goes to the window branch,
                    // where an Update result reruns the list query.
                    mConnection.ExecuteDML("MTXRPTY", sql, this);

                    // The preview is cleared at once; the list itself refreshes only when the DML
                    // completion arrives.
                    this.imageSource = null;
                    FPreviewImage.Source = null;
                }
            }
            catch (Exception ex)
            {
                 MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void Modify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FSearchView.SelectedItem != null && FSearchView.SelectedItem is DataRowView)
                {
                    DataRowView drv = FSearchView.SelectedItem as DataRowView;
                    String name = drv["SAVE_NAME"].ToString();
                    // Replacing reuses the row's save name, so the row is kept; the upload
                    // completion then takes the Modify branch and reloads the preview instead of
                    // inserting.
                    uploadImage(name);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            mDelete.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.Menu_Delete;
            mModify.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblModify;

            // Delete and Modify are enabled only when a row is selected.
            mModify.IsEnabled = mDelete.IsEnabled = FSearchView.SelectedItem != null;
        }

        private void doFilter()
        {
            // Sends the list query with the window as tag; the Select result becomes the list's
            // items source.
            mConnection.Execute("MTXRPTY", getImageListSQL(txtSearch.Text), this, 0);
        }

        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // Handling is marshalled onto the window's dispatcher because every branch touches
            // controls or starts new requests.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A nonzero status is only logged; the tag is not examined, so a failed upload
                // inserts no row.
                if (e.Status.Code != 0)
                {
                     MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, "ImageSelector_ExecuteError!! : " + e.Status.ErrorMessage);
                }
                else if (e.Tag is ImageSelector)
                {
                    if (e.RequestType == IXRIRIA.ZENRELIO.Core.enRequestType.Select)
                    {
                        FSearchView.ItemsSource = e.DataTable.DefaultView;
                    }
                    else if (e.RequestType == IXRIRIA.ZENRELIO.Core.enRequestType.Update)
                    {
                        doFilter();
                    }
                }
                else if (e.Tag is ImageFileUploadTag)
                {
                    if (e.RequestType == IXRIRIA.ZENRELIO.Core.enRequestType.ResourceFilePost)
                    {
                        ImageFileUploadTag tag = e.Tag as ImageFileUploadTag;
                        // A new upload inserts its row and puts the file name in the search box.
                        // If the insert completes as an Update, the reload that follows is
                        // filtered by this name.
                        if (!tag.Modify)
                        {
                            String sql = getImageInsertSQL(tag.Code, tag.SaveName, "WEB_IMAGES", tag.FileName);
                            mConnection.ExecuteDML("MTXRPTY", sql, this);
                            txtSearch.Text = tag.FileName;
                        }
                        else
                        {
                            // After an overwrite, the current selection is reloaded so the preview
                            // fetches the replaced file; the handler does not read its arguments,
                            // so null is passed.
                            FSearchView_SelectionChanged(null, null);
                        }
                    }
                }
            }) );
        }

        private string getImageListSQL(String keyword)
        {
            // Lists only rows whose DEL_FLAG is 'N'; the delete statement below removes rows
            // outright.
            String query = " SELECT IMAGE_CODE , IMAGE_NAME , FOLDER_CODE ,  SAVE_NAME FROM MTX_IMAGE_FILE " +
                           " WHERE DEL_FLAG = 'N' ";

            // Single quotes in the keyword are doubled, so O'Neil becomes LIKE '%O''Neil%'; an
            // empty keyword lists every undeleted image.
            if (!String.IsNullOrEmpty(keyword))
                query += " AND IMAGE_NAME LIKE '%" + keyword.Replace("'", "''") + "%' ";

            return query;
        }

        private string getImageDeleteSQL(String code)
        {
            String query = " DELETE FROM MTX_IMAGE_FILE " +
                           " WHERE IMAGE_CODE = '" + quoteSql(code) + "' ";

            return query;
        }

        /// <summary>
        /// Inserts with DEL_FLAG 'N' so the new row appears in the list query. The name and save
        /// name are escaped with Replace directly, so a null name or save name throws, unlike
        /// values escaped through quoteSql.
        /// </summary>
        public virtual string getImageInsertSQL(String code, String savename, String folder, String name)
        {
            string Query = " INSERT INTO MTX_IMAGE_FILE" +
                           "(IMAGE_CODE, IMAGE_NAME, SAVE_NAME,  FOLDER_CODE, DEL_FLAG)" +
                           " VALUES ('" + quoteSql(code) + "', '" + name.Replace("'", "''") + "', '" + savename.Replace("'", "''") + "', " +
                           "'" + quoteSql(folder) + "', 'N')";
            return Query;
        }

        private static string quoteSql(String value)
        {
            // Doubles single quotes; null stays null, which concatenates as an empty string, so a
            // null code produces ''.
            return value == null ? null : value.Replace("'", "''");
        }

        private void ItemBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(mBeforeClickItem != null && (sender as FrameworkElement) == mBeforeClickItem)
                {
                    // The deadline is the system double-click time after the previous click, so a
                    // second click on the same item within that time confirms the dialog.
                    if(mBeforeClickTime > DateTime.Now.Ticks)
                    {
                        this.DialogResult = true;
                    }
                }
                // The deadline is reset after every click, including a confirming one; with a 500
                // ms double-click time, a second click on the same element within 500 ms sets
                // DialogResult.
                mBeforeClickTime = DateTime.Now.AddMilliseconds(System.Windows.Forms.SystemInformation.DoubleClickTime).Ticks;
                mBeforeClickItem = sender as FrameworkElement;
            }
            catch (Exception)
            {
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Only with a positive owner handle does this set the dialog's native owner through
            // SetWindowLong with GWL_HWNDPARENT, which keeps it above that owner window.
            if (0 < (int)OwnerHandle)
            {
                // 대화상자 핸들을 구했다.
                IntPtr m_hWndDialog = new WindowInteropHelper(this).Handle;

                // 가급 소유자 개체를 설정한다.
                WindowInteropHelper Helper = new WindowInteropHelper(this);

                WinAPI.SetWindowLong(m_hWndDialog, WinAPI.GWL_HWNDPARENT, (uint)OwnerHandle);
            }
        }
    }
}
