using System.ComponentModel;
using System.Windows;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// 회의 창 조회조건의 Tree Item 정보 객체
    /// </summary>
    public class ConferenceItemModel : INotifyPropertyChanged
    {
        /// <summary> 회의 창 파일 코드 </summary>
        private string _fileCode;
        /// <summary> 회의 창 리포트 코드 </summary>
        private string _reportCode;
        /// <summary> 회의 창 이름 </summary>
        private string _name;
        /// <summary> 회의 창 파일 속성 (G: 그룹 / U: 파일 / R : 리포트) </summary>
        private string _fileAttr;
        /// <summary> 회의 창 설명 </summary>
        private string _desc;
        /// <summary> 회의 창 파일 경로 </summary>
        private string _filePath;
        /// <summary> 회의 창 리포트 경로 </summary>
        private string _reportPath;
        /// <summary> 부모 파일 여부 (부모 파일일 경우 2, 자식 파일일 경우 1, 부모 파일이 없을 경우 0) </summary>
        private int _indent;
        /// <summary> 회의 창 파일 타입 (A: 회의창 / Z : 인라인) </summary>
        private string _fileType;
        /// <summary> 조회조건 창에서 택스트들 시작 위치 </summary>
        private Thickness _textPadding;
        /// <summary> 부모 파일과 자식 파일의 백그라운드 색 </summary>
        private string _textBackground;
        private bool _isFileExecute;
        /// <summary> 회의 창 파일 코드 </summary>
        public string FileCode
        {
            get { return _fileCode; }
            set
            {
                _fileCode = value;
                NotifyPropertyChanged("FileCode");
            }
        }
        /// <summary> 회의 창 리포트 코드 </summary>
        public string ReportCode
        {
            get { return _reportCode; }
            set
            {
                _reportCode = value;
                NotifyPropertyChanged("ReportCode");
            }
        }
        /// <summary> 회의 창 이름 </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary> 회의 창 파일 속성 (G: 그룹 / U: 파일 / R : 리포트) </summary>
        public string FileAttr
        {
            get { return _fileAttr; }
            set
            {
                _fileAttr = value;
                NotifyPropertyChanged("FileAttr");
            }
        }
        /// <summary> 회의 창 설명 </summary>
        public string Desc
        {
            get { return _desc; }
            set
            {
                _desc = value;
                NotifyPropertyChanged("Desc");
            }
        }

        /// <summary> 회의 창 파일 경로 </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                NotifyPropertyChanged("FilePath");
            }
        }

        /// <summary> 회의 창 리포트 경로 </summary>
        public string ReportPath
        {
            get { return _reportPath; }
            set
            {
                _reportPath = value;
                NotifyPropertyChanged("ReportPath");
            }
        }

        /// <summary> 부모 파일 여부 (부모 파일일 경우 2, 자식 파일일 경우 1, 부모 파일이 없을 경우 0) </summary>
        public int Indent
        {
            get { return _indent; }
            set
            {
                // Indent itself raises no change notice. Only TextPadding and TextBackground
                // notify, through their own setters.
                _indent = value;
                // Padding grows with the level, so 0, 1 and 2 give a left padding of 5, 6 and 7.
                // Only level 1, a child file, gets the grey background; 0 and 2 get white.
                TextPadding = new Thickness(value + 5, 0, 0, 0);
                if (value == 1)
                    TextBackground = "#FFDAD8D8";
                else
                    TextBackground = "White";
            }
        }

        /// <summary> 회의 창 파일 타입 (A: 회의창 / Z : 인라인) </summary>
        public string FileType
        {
            get { return _fileType; }
            set
            {
                _fileType = value;
                NotifyPropertyChanged("FileType");
            }
        }
        /// <summary>
        /// Derived from Indent. A value set here directly is replaced the next time Indent is set.
        /// </summary>
        public Thickness TextPadding
        {
            get { return _textPadding; }
            set
            {
                _textPadding = value;
                NotifyPropertyChanged("TextPadding");
            }
        }
        /// <summary>
        /// Derived from Indent like TextPadding. It holds a color string such as "#FFDAD8D8" or
        /// "White".
        /// </summary>
        public string TextBackground
        {
            get { return _textBackground; }
            set
            {
                _textBackground = value;
                NotifyPropertyChanged("TextBackground");
            }
        }

        public bool IsFileExecute
        {
            get { return _isFileExecute; }
            set
            {
                _isFileExecute = value;
                NotifyPropertyChanged("IsFileExecute");
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the handler is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
