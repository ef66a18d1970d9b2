/*
 * Code-behind for the download dialog, which shows a file's name, size, type, source and progress
 * and reports the user's choice through the DownloadOpen, DownloadSave and DownloadCancel events.
 * Callers set the public properties. Each setter keeps its own field and, when a view model
 * exists, forwards a display form of the value to DownloadFileViewModel, which becomes the
 * DataContext in Loaded. Setting DownloadState also resizes the window according to style and
 * state.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    public partial class DownloadWindow : MetroWindow
    {
        /// <summary>
        /// Only the constructor taking a style creates this. After the parameterless constructor it
        /// stays null, so the setters below only store their fields and WindowTitleString returns
        /// an empty string.
        /// </summary>
        private DownloadFileViewModel ViewModel { get; set; }
        public string WindowTitleString => ViewModel?.WindowTitleString ?? string.Empty;

        public string FilePath { get; set; }

        private string _fileName = String.Empty;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                if (ViewModel != null)
                    ViewModel.FileName = _fileName;
            }
        }

        private string _fileExt = String.Empty;
        public string FileExt
        {
            get
            {
                return _fileExt;
            }
            set
            {
                // ViewModel.FileExt must be assigned before GetFileTypeString runs, because that
                // method formats ViewModel.FileExt rather than its argument.
                _fileExt = value;
                if (ViewModel != null)
                {
                    ViewModel.FileExt = _fileExt;
                    ViewModel.FileType = GetFileTypeString(_fileExt);
                }
            }
        }

        private long _fileSize = 0;
        public long FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                _fileSize = value;
                // Forwarded as text, for example 1536 becomes "1.5 KB". Moving DownloadState to
                // Prepare or Preparing later replaces this text with a placeholder.
                if (ViewModel != null)
                    ViewModel.FileSize = FormatBytes(_fileSize);
            }
        }

        private string _fileType = String.Empty;

        private string _fileStartLocation = String.Empty;
        public string FileStartLocation
        {
            get
            {
                return _fileStartLocation;
            }
            set
            {
                _fileStartLocation = value;
                if (ViewModel != null)
                    ViewModel.FileStartLocation = _fileStartLocation;
            }
        }

        private string _fileDownloadTempPath = String.Empty;

        private DownloadFileState _downloadState = DownloadFileState.Prepare;
        public DownloadFileState DownloadState
        {
            get
            {
                return _downloadState;
            }
            set
            {
                _downloadState = value;

                // In SaveStyle the dialog is 200 high while only asking, and 230 once a preparing,
                // downloading or completed state shows progress. DownloadCancel leaves the height
                // unchanged. OpenStyle always uses 190.
                if (WinStyle == DownloadWindowStyle.SaveStyle)
                {
                    switch (_downloadState)
                    {
                        case DownloadFileState.Prepare:
                            this.Height = 200;
                            break;
                        case DownloadFileState.PrepareCompleted:
                        case DownloadFileState.Preparing:
                        case DownloadFileState.Downloading:
                        case DownloadFileState.DownloadCompleted:
                            this.Height = 230;
                            break;
                    }
                }
                else if (WinStyle == DownloadWindowStyle.OpenStyle)
                {
                    this.Height = 190;
                }

                if (ViewModel != null)
                    ViewModel.DownloadState = _downloadState;
            }
        }


        private int _progressValue = 0;
        public int ProgressValue
        {
            get
            {
                return _progressValue;
            }
            set
            {
                _progressValue = value;
                if (ViewModel != null)
                    ViewModel.ProgressValue = _progressValue;
            }
        }

        public Boolean IsDownloadCompleted { get; set; }

        public DownloadWindowStyle WinStyle { get; set; }

        public delegate void DownloadOpenEvent();
        public event DownloadOpenEvent DownloadOpen;

        public delegate void DownloadSaveEvent();
        public event DownloadSaveEvent DownloadSave;

        public delegate void DownloadCancelEvent();
        public event DownloadCancelEvent DownloadCancel;

        private const int BUFFER_SIZE = 4096;
        private const string USER_AGENT = "ixriria/i-matrix";

        public DownloadWindow()
        {
            InitializeComponent();
            IsDownloadCompleted = false;
        }

        public DownloadWindow(DownloadWindowStyle _winType) : this()
        {
            this.WinStyle = _winType;
            ViewModel = new DownloadFileViewModel(_winType);

            // ViewModel already exists here, so both the height and the initial status text are
            // applied.
            this.DownloadState = DownloadFileState.Prepare;
        }


        //미리 로딩
         private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = ViewModel;

            if (WinStyle == DownloadWindowStyle.OpenStyle)
            {
                // In OpenStyle the dialog starts at once, and DownloadOpen fires without a button
                // click. The view model is moved to Preparing directly, so this window's own
                // DownloadState field stays at Prepare.
                ViewModel.DownloadState = DownloadFileState.Preparing;
                DownloadOpen?.Invoke();
            }
        }

        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Fires on every close, including after the cancel button and after a completed
            // download, so handlers also run when nothing is in progress.
            DownloadCancel?.Invoke();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button _clickBtn = sender as Button;

            // Tag is matched as a string, and a button with any other Tag does nothing. "cancel"
            // only closes the window; the Closing handler then raises DownloadCancel.
            switch (_clickBtn.Tag)
            {
                case "open":
                    DownloadOpen?.Invoke();
                    break;
                case "save":
                    DownloadSave?.Invoke();
                    break;
                case "cancel":
                    this.Close();
                    break;

            }
        }

        #region FormatBytes
        private static String FormatBytes(long bytes)
        {
            // Units are tried from largest to smallest, and the first unit the value strictly
            // exceeds is used. 1536 skips GB and MB and passes KB, giving "1.5 KB". Exactly 1024
            // falls through to the byte unit and gives "1024 Bytes". The ##.## format keeps at
            // most two decimals.
            string[] Suffix = { "GB", "MB", "KB", "Bytes" };
            long unit = (long)Math.Pow(1024, Suffix.Length - 1);

            foreach (string suffix in Suffix)
            {
                if (bytes > unit)
                    return String.Format("{0:##.##} {1}", decimal.Divide(bytes, unit), suffix);

                unit /= 1024;
            }

            return "0 Bytes";
        }
        #endregion

        public string GetStartLocation(string _url)
        {
            string _startLocation = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(_url))
                    return _startLocation;

                _startLocation = _url.Replace(new Uri(_url).AbsolutePath, "");
            }
            catch (Exception e)
            {
                throw e;
            }
            return _startLocation;
        }

        public string GetFileTypeString(string _fileExt)
        {
            string _resultString = String.Empty;
            try
            {
                // Extensions are matched case-sensitively with their leading dot, so ".CSV"
                // reaches the default branch, and an empty extension gives "None".
                switch (_fileExt)
                {
                    case ".csv":
                        _resultString = String.Format("CSV File({0})", ViewModel.FileExt);
                        break;
                    case ".txt":
                        _resultString = String.Format("Text File({0})", ViewModel.FileExt);
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        _resultString = String.Format("Excel File({0})", ViewModel.FileExt);
                        break;
                    case ".ppt":
                    case ".pptx":
                        _resultString = String.Format("PowerPoint File({0})", ViewModel.FileExt);
                        break;
                    case ".mtsd":
                        _resultString = String.Format("i-AUD Report File({0})", ViewModel.FileExt);
                        break;
                    case ".mtv":
                    case ".mtvx":
                        _resultString = String.Format("i-META View File({0})", ViewModel.FileExt);
                        break;
                    case "":
                        _resultString = "None";
                        break;
                    default:
                        // Drops the first character, expected to be the dot, and upper-cases the
                        // rest: ".pdf" gives "PDF File(.pdf)".
                        _resultString = String.Format("{0} File({1})",
                            ViewModel.FileExt.ToUpper().Remove(0, 1), ViewModel.FileExt);
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return _resultString;
        }
    }
}
