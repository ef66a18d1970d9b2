/*
 * Holds one report's descriptive data, such as its code, name, descriptions, cache flag, update
 * and elapsed times, bookmark and menu flags, type and authority number, for data-contract
 * serialization and UI binding. Every property setter stores its value and then raises
 * PropertyChanged with that property's name through NotifyPropertyChanged, so bound views refresh.
 * Setting UpdateDate or ElapseTime also rewrites the matching display string. Under DataContract
 * only members marked DataMember are serialized: most go through their properties, BookType and
 * AuthorityNo go through their backing fields, and AuthorityButtonList is never serialized.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using MCV.MATRIX;

namespace MCV.Model
{
    /// <summary>
    /// Document Information.
    /// </summary>
    [DataContract]
    public class BookInfoModel : INotifyPropertyChanged
    {
        #region Private Members
        private string _reportCode;
        private string _name;
        private string _description;
        private string _conferenceDescription;
        private bool _isEnableCache;
        /// <summary>
        /// These initializers equal the type defaults, so the flags read false whether or not a
        /// constructor ran, as when DataContractSerializer creates the object without one.
        /// </summary>
        private bool _isBookMark = false;
        private bool _visiblePortalMenuCommand = false;
        private DateTime _updateDate;
        private string _updateDateString;
        private TimeSpan _elapseTime;
        private string _elapseTimeString;
        /// <summary>
        /// The field carries DataMember because the BookType property does not, so deserialization
        /// writes the field directly and raises no PropertyChanged for it.
        /// </summary>
        [DataMember]
        private int _bookType = 0;
        private string _typeName;
        [DataMember]//帳票種別がサーバーとクライアントでサーバー値と互換性を保つために権限番号の追加
        private int _authorityNo = 0;
        /// <summary>
        /// Neither this field nor its property is a DataMember, so the button list is lost across
        /// serialization and stays null until it is assigned again.
        /// </summary>
        private MCV.UI.MainButtonAuthorityEventArgs _authorityButtonList;

        #region Properties
        /// <summary>
        /// 帳票コード
        /// </summary>
        [DataMember]
        public string ReportCode
        {
            get { return _reportCode; }
            set
            {
                _reportCode = value;
                NotifyPropertyChanged("ReportCode");
            }
        }
        /// <summary>
        /// 帳票名称
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 帳票説明
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// コンファレンス表示帳票説明
        /// </summary>
        [DataMember]
        public string ConferenceDescription
        {
            get { return _conferenceDescription; }
            set
            {
                _conferenceDescription = value;
                NotifyPropertyChanged("ConferenceDescription");
            }
        }

        /// <summary>
        /// キャッシュ取得フラグ
        /// </summary>
        [DataMember]
        public bool IsEnableCache
        {
            get { return _isEnableCache; }
            set
            {
                _isEnableCache = value;
                NotifyPropertyChanged("IsEnableCache");
            }
        }

        /// <summary>
        /// 更新日時
        /// </summary>
        [DataMember]
        public DateTime UpdateDate
        {
            get { return _updateDate; }
            set
            {
                _updateDate = value;
                // The format uses a 12-hour clock with the culture's AM/PM designator, so 14:05
                // shows as 02:05 plus the designator. The text is assigned before UpdateDate is
                // notified, so listeners see UpdateTimeString change first.
                UpdateTimeString = _updateDate.ToString("yyyy-MM-dd hh:mm tt");
                NotifyPropertyChanged("UpdateDate");
            }
        }

        /// <summary>
        /// 更新日時
        /// </summary>
        [DataMember]
        public string UpdateTimeString
        {
            // This can be assigned on its own, so it may hold text that no longer matches
            // UpdateDate.
            get { return _updateDateString; }
            set
            {
                _updateDateString = value;
                NotifyPropertyChanged("UpdateTimeString");
            }
        }

        /// <summary>
        /// 処理時間
        /// </summary>
        [DataMember]
        public TimeSpan ElapseTime
        {
            get { return _elapseTime; }
            set
            {
                // The cast below truncates toward zero, so 90.9 seconds shows as "90 Sec" and any
                // span under one second shows as "0 Sec".
                _elapseTime = value;
                // ElapseTimeString is derived from the total seconds here. As with UpdateTimeString,
                // a deserialized ElapseTimeString is applied after ElapseTime and replaces the
                // derived text.
                ElapseTimeString = string.Format("{0} Sec", (int)_elapseTime.TotalSeconds);
                NotifyPropertyChanged("ElapseTime");
            }
        }

        /// <summary>
        /// 処理時間
        /// </summary>
        [DataMember]
        public string ElapseTimeString
        {
            get { return _elapseTimeString; }
            set
            {
                _elapseTimeString = value;
                NotifyPropertyChanged("ElapseTimeString");
            }
        }

        /// <summary>
        /// ブックマーク状態
        /// </summary>
        [DataMember]
        public bool IsBookMark
        {
            get { return _isBookMark; }
            set
            {
                _isBookMark = value;
                NotifyPropertyChanged("IsBookMark");
            }
        }

        /// <summary>
        /// メニュー表示用
        /// </summary>
        [DataMember]
        public bool VisiblePortalMenuCommand
        {
            get { return _visiblePortalMenuCommand; }
            set
            {
                _visiblePortalMenuCommand = value;
                NotifyPropertyChanged("VisiblePortalMenuCommand");
            }
        }

        /// <summary>
        /// 帳票種別
        /// </summary>
        public int BookType
        {
            get { return _bookType; }
            set
            {
                _bookType = value;
                NotifyPropertyChanged("BookType");
            }
        }

        /// <summary>
        /// 権限番号
        /// </summary>
        public int AuthorityNo
        {
            get { return _authorityNo; }
            set
            {
                _authorityNo = value;
                NotifyPropertyChanged("AuthorityNo");
            }
        }

        /// <summary>
        /// 帳票種別
        /// </summary>
        [DataMember]
        public string TypeName
        {
            get { return _typeName; }
            set
            {
                _typeName = value;
                NotifyPropertyChanged("TypeName");
            }
        }

        /// <summary>
        /// 権限ボタン一覧
        /// </summary>
        public MCV.UI.MainButtonAuthorityEventArgs AuthorityButtonList
        {
            get { return _authorityButtonList; }
            set
            {
                _authorityButtonList = value;
                NotifyPropertyChanged("AuthorityButtonList");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Bindings match the passed string
        /// against property names, so a mistyped name leaves bound views stale without any error.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #endregion
    }
}
