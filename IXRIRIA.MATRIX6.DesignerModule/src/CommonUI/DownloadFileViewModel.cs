/*
 * Holds the bindable state of the download dialog: file details, progress, window style and
 * localized captions. Each observable property raises PropertyChanged when set. Setting
 * DownloadState also rewrites DownloadStateMessage and, in two states, FileSize, so the displayed
 * text follows the download state. The constructor fills the title and caption strings from
 * LanguageManager once. Those are plain properties without notification, so their values must be
 * in place before the view binds to this object.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    public class DownloadFileViewModel : INotifyPropertyChanged
    {
        #region [프로퍼티]
        public string WindowTitleString { get; set; }

        string _downloadStateMessage = String.Empty;
        public string DownloadStateMessage
        {
            get
            {
                return _downloadStateMessage;
            }
            set
            {
                _downloadStateMessage = value;
                FirePropertyChanged("DownloadStateMessage");
            }
        }

        public string SubTitleNameString { get; set; }

        public string SubTitleSizeString { get; set; }

        public string SubTitleTypeString { get; set; }

        public string SubTitleStartLocationString { get; set; }

        public string SubTitleOpenString { get; set; }

        public string SubTitleSaveString { get; set; }

        public string SubTitleCancelString { get; set; }

        public string SecurityWarningString { get; set; }

        string _fileName = String.Empty;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                FirePropertyChanged("FileName");
            }
        }

        string _fileSize = String.Empty;
        public string FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                _fileSize = value;
                FirePropertyChanged("FileSize");
            }
        }

        string _fileExt = String.Empty;
        public string FileExt
        {
            get
            {
                return _fileExt;
            }
            set
            {
                _fileExt = value;
                FirePropertyChanged("FileExt");
            }
        }

        string _fileType = String.Empty;
        public string FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                _fileType = value;
                FirePropertyChanged("FileType");
            }
        }

        string _fileStartLocation = String.Empty;
        public string FileStartLocation
        {
            get
            {
                return _fileStartLocation;
            }
            set
            {
                _fileStartLocation = value;
                FirePropertyChanged("FileStartLocation");
            }
        }

        string _fileDownloadTempPath = String.Empty;


        DownloadFileState _downloadState = DownloadFileState.Prepare;
        public DownloadFileState DownloadState
        {
            get
            {
                return _downloadState;
            }
            set
            {
                _downloadState = value;
                FirePropertyChanged("DownloadState");
                // DownloadState is announced first, then the status text is derived from it.
                // Prepare and Preparing also overwrite FileSize with a placeholder label, so a
                // real size written before entering either state is replaced and has to be written
                // again afterwards.
                switch (_downloadState)
                {
                    case DownloadFileState.Prepare:
                        this.DownloadStateMessage = LanguageManager.lblOpenorDownQuestion;
                        this.FileSize = LanguageManager.lblUnknown;
                        break;
                    case DownloadFileState.Preparing:
                        this.DownloadStateMessage = LanguageManager.msgPrepareDownload;
                        this.FileSize = LanguageManager.msgFileSizeCalculating;
                        break;
                    case DownloadFileState.PrepareCompleted:
                        this.DownloadStateMessage = LanguageManager.msgPrepareDownload;
                        break;
                    case DownloadFileState.Downloading:
                        // FileName is read at this moment as argument {0} of the localized format
                        // string, so it should be set before entering Downloading.
                        this.DownloadStateMessage = String.Format(LanguageManager.msgFileDownload, this.FileName);
                        break;
                    // Cancelling leaves the previous message and size on screen.
                    case DownloadFileState.DownloadCancel:
                        break;
                    case DownloadFileState.DownloadCompleted:
                        this.DownloadStateMessage = LanguageManager.msgDownloadComplete;
                        break;
                }
            }
        }


        /// <summary>
        /// Stored and announced as given; no range is enforced here.
        /// </summary>
        int _progressValue = 0;
        public int ProgressValue
        {
            get
            {
                return _progressValue;
            }
            set
            {
                _progressValue = value;
                FirePropertyChanged("ProgressValue");
            }
        }


        /// <summary>
        /// Defaults to SaveStyle, but the constructor always overwrites it with its argument.
        /// </summary>
        DownloadWindowStyle _windowStyle = DownloadWindowStyle.SaveStyle;
        public DownloadWindowStyle WindowStyle
        {
            get
            {
                return _windowStyle;
            }
            set
            {
                _windowStyle = value;
                FirePropertyChanged("WindowStyle");
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called from every setter, even when the new value equals the old one; with no
        /// subscribers nothing is raised.
        /// </summary>
        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public DownloadFileViewModel(DownloadWindowStyle type)
        {
            // WindowStyle is assigned first. A style other than SaveStyle or OpenStyle leaves
            // WindowTitleString null.
            this.WindowStyle = type;

            if (type == DownloadWindowStyle.SaveStyle)
                this.WindowTitleString = LanguageManager.lblFileDown;
            else if (type == DownloadWindowStyle.OpenStyle)
                this.WindowTitleString = LanguageManager.lblFileOpen;

            // Going through the DownloadState setter here sets the initial question message and
            // the unknown-size placeholder.
            this.DownloadState = DownloadFileState.Prepare;

            // Field captions get a trailing " :", so a label text X is shown as "X :".
            this.SubTitleNameString = String.Format("{0} :", LanguageManager.lblName);
            this.SubTitleSizeString = String.Format("{0} :", LanguageManager.DownVolume);
            this.SubTitleTypeString = String.Format("{0} :", LanguageManager.lblWriteType);
            this.SubTitleStartLocationString = String.Format("{0} :", LanguageManager.COMMON_MEMU_005);
            

            this.SubTitleOpenString = LanguageManager.lblButtonOpen;
            this.SubTitleSaveString = LanguageManager.lblButtonSave;
            this.SubTitleCancelString = LanguageManager.lblCancel;
            this.SecurityWarningString = LanguageManager.DownSecurityWarning;
        }
    }
}
