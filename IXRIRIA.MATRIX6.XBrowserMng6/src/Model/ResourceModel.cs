/*
 * Holds the icon image paths and the report and tree font settings as bindable properties for a
 * WPF view. Every setter stores the new value in its backing field, then calls
 * NotifyPropertyChanged with the property's own name so that bound controls read the value again.
 * The constructor writes the icon paths straight into their fields, and the two font sizes get
 * field initializers. ReportFontFamily stays null and ReportFontWeight stays at its struct default
 * until something assigns them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// No setter checks for equality, so assigning the same value still raises PropertyChanged and
    /// bound targets refresh anyway.
    /// </summary>
    public class ResourceModel : INotifyPropertyChanged
    {
        #region fields
        private string matrixImageUrl;
        private string canvasImageUrl;
        /// <summary>
        /// Backs Canvas6ImageUrl. The notification uses the property name, not this field name,
        /// because bindings match on the property name.
        /// </summary>
        private string cavas6ImageUrl;
        private string streamImageUrl;
        private string metaViewImageUrl;
        private string newMetaViewImageUrl;
        private string folderImageUrl;
        private string folderOpenImageUrl;
        #endregion

        #region properties
        /// <summary>
        /// Document Icon URL 
        /// </summary>
        public string MatrixImageUrl
        {
            get { return matrixImageUrl; }
            set
            {
                matrixImageUrl = value;
                // This string must match the property name exactly. If it doesn't, bindings to
                // MatrixImageUrl go stale and no error is raised.
                NotifyPropertyChanged("MatrixImageUrl");
            }
        }

        /// <summary>
        /// Canvas 5.0(*.cvs) Icon URL
        /// </summary>
        public string CanvasImageUrl
        {
            get { return canvasImageUrl; }
            set
            {
                canvasImageUrl = value;
                NotifyPropertyChanged("CanvasImageUrl");
            }
        }

        /// <summary>
        /// Canvas 6.0(*.cvs6) Icon URL
        /// </summary>
        public string Canvas6ImageUrl
        {
            get { return cavas6ImageUrl; }
            set
            {
                cavas6ImageUrl = value;
                NotifyPropertyChanged("Canvas6ImageUrl");
            }
        }

        /// <summary>
        /// MetaSheetStream Icon URL
        /// </summary>
        public string StreamImageUrl
        {
            get { return streamImageUrl; }
            set
            {
                streamImageUrl = value;
                NotifyPropertyChanged("StreamImageUrl");
            }
        }

        /// <summary>
        /// MetaSheet View Icon URL
        /// </summary>
        public string MetaViewImageUrl
        {
            get { return metaViewImageUrl; }
            set
            {
                metaViewImageUrl = value;
                NotifyPropertyChanged("MetaViewImageUrl");
            }
        }

        /// <summary>
        /// Works like the other icon properties but has no summary. It defaults to the
        /// treeicon_metaview image, while MetaViewImageUrl defaults to the treeicon_imeta image.
        /// </summary>
        public string NewMetaViewImageUrl
        {
            get { return newMetaViewImageUrl; }
            set
            {
                newMetaViewImageUrl = value;
                NotifyPropertyChanged("NewMetaViewImageUrl");
            }
        }

        /// <summary>
        /// Folder Icon URL
        /// </summary>
        public string FolderImageUrl
        {
            get { return folderImageUrl; }
            set
            {
                folderImageUrl = value;
                NotifyPropertyChanged("FolderImageUrl");
            }
        }

        /// <summary>
        /// Folder Open Icon URL
        /// </summary>
        public string FolderOpenImageUrl
        {
            get { return folderOpenImageUrl; }
            set
            {
                folderOpenImageUrl = value;
                NotifyPropertyChanged("FolderOpenImageUrl");
            }
        }

        /// <summary>
        /// The default of 15 holds until the setter runs. The setter stores any value as given,
        /// with no range check, so zero or negative sizes reach the bindings unchanged.
        /// </summary>
        private int reportTitleFontSize = 15;

        /// <summary>
        /// 보고서 속성의 제목 폰트 크기
        /// </summary>
        public int ReportTitleFontSize
        {
            get { return reportTitleFontSize; }
            set
            {
                reportTitleFontSize = value;
                NotifyPropertyChanged("ReportTitleFontSize");
            }
        }

        /// <summary>
        /// The constructor never assigns this field, so bindings see null until a family is set.
        /// </summary>
        private FontFamily reportFontFamily;

        /// <summary>
        /// 보고서 속성의 폰트패밀리
        /// </summary>
        public FontFamily ReportFontFamily
        {
            get { return reportFontFamily; }
            set
            {
                reportFontFamily = value;
                NotifyPropertyChanged("ReportFontFamily");
            }
        }

        /// <summary>
        /// Has no initializer, so it holds default(FontWeight) until it is set.
        /// </summary>
        private FontWeight reportFontWeight;
        /// <summary>
        /// 보고서 속성의 폰트굵기
        /// </summary>
        public FontWeight ReportFontWeight
        {
            get { return reportFontWeight; }
            set
            {
                reportFontWeight = value;
                NotifyPropertyChanged("ReportFontWeight");
            }
        }

        /// <summary>
        /// Defaults to 12, three less than the report title size of 15. Like that size, it isn't
        /// checked on assignment.
        /// </summary>
        private int treeItemFontSize = 12;
        /// <summary>
        /// 왼쪽 트리뷰 아이템 폰트크기
        /// </summary>
        public int TreeItemFontSize
        {
            get { return treeItemFontSize; }
            set
            {
                treeItemFontSize = value;
                NotifyPropertyChanged("TreeItemFontSize");
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Writes the backing fields directly instead of going through the setters, so no
        /// PropertyChanged fires during construction. The paths are WPF relative pack URIs of the
        /// form /assembly;component/path, which resolve to resources compiled into the XBrowserMng6
        /// assembly.
        /// </summary>
        public ResourceModel()
        {
            matrixImageUrl = @"/XBrowserMng6;component/Resources/Images/D0.png";
            cavas6ImageUrl = @"/XBrowserMng6;component/Resources/Images/SD.png";
            canvasImageUrl = @"/XBrowserMng6;component/Resources/Images/MW.png";
            streamImageUrl = @"/XBrowserMng6;component/Resources/Images/ST.png";
            folderImageUrl = @"/XBrowserMng6;component/Resources/Images/folder.gif";
            folderOpenImageUrl = @"/XBrowserMng6;component/Resources/Images/folderopen.gif";

            metaViewImageUrl = @"/XBrowserMng6;component/Resources/Images/treeicon_imeta.png";
            newMetaViewImageUrl = @"/XBrowserMng6;component/Resources/Images/treeicon_metaview.png";
        }
        #endregion

        #region PropertyChanged
        /// <summary>
        /// Raised synchronously from NotifyPropertyChanged, on whatever thread ran the setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 변경된 프로퍼티를 PropertyChanged 이벤트로 통보함
        /// </summary>
        /// <param name="propertyName">프로퍼티명</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // The event is null while nothing is subscribed. This check keeps the setters usable
            // before any binding attaches; without it, every assignment would throw a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
