using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Interfaces;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// 파일메뉴 기능 인터페이스
    /// </summary>
    public class FileModel : IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// Plain menu texts start empty; AlreadyDBConnection is a UIText and starts null instead.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        private string strDBConnectText = string.Empty;
        private string strNewText = string.Empty;
        private string strOpenText = string.Empty;
        private string strSaveText = string.Empty;
        private string strPrintText = string.Empty;
        private string strCloseText = string.Empty;
        /// <summary>
        /// Null until assigned, so the already-connected check must test for null before showing
        /// this text.
        /// </summary>
        private UIText utAlreadyDBConnection = null;
        /// <summary>
        /// Failure texts start empty; if never loaded, a failed save or load shows an empty
        /// message.
        /// </summary>
        private string strFailFileSave = string.Empty;
        private string strFailFileLoad = string.Empty;
        #endregion
        #region public 변수
        /// <summary>
        /// 메뉴 텍스트 (get, set)
        /// </summary>
        public string MenuHeaderText
        {
            get { return strMenuHeaderText; }
            set { strMenuHeaderText = value; }
        }

        /// <summary>
        /// DB연결 텍스트 (get, set)
        /// </summary>
        public string DBConnectText
        {
            get { return strDBConnectText; }
            set { strDBConnectText = value; }
        }

        /// <summary>
        /// 새로 만들기 텍스트 (get, set)
        /// </summary>
        public string NewText
        {
            get { return strNewText; }
            set { strNewText = value; }
        }

        /// <summary>
        /// 열기 텍스트 (get, set)
        /// </summary>
        public string OpenText
        {
            get { return strOpenText; }
            set { strOpenText = value; }
        }

        /// <summary>
        /// 저장 텍스트 (get, set)
        /// </summary>
        public string SaveText
        {
            get { return strSaveText; }
            set { strSaveText = value; }
        }

        /// <summary>
        /// 인쇄(출력) 텍스트 (get, set)
        /// </summary>
        public string PrintText
        {
            get { return strPrintText; }
            set { strPrintText = value; }
        }

        /// <summary>
        /// 끝내기(닫기) 텍스트 (get, set)
        /// </summary>
        public string CloseText
        {
            get { return strCloseText; }
            set { strCloseText = value; }
        }

        /// <summary>
        /// 이미 연결된 DB정보 체크 (get, set)
        /// </summary>
        public UIText AlreadyDBConnection
        {
            // Returns the assigned UIText reference, not a copy.
            get { return utAlreadyDBConnection; }
            set { utAlreadyDBConnection = value; }
        }

        /// <summary>
        /// 파일 저장 실패 (get, set)
        /// </summary>
        public string FailFileSave
        {
            get { return strFailFileSave; }
            set { strFailFileSave = value; }
        }

        /// <summary>
        /// 파일 불러오기 실퍠 (get, set)
        /// </summary>
        public string FailFileLoad
        {
            get { return strFailFileLoad; }
            set { strFailFileLoad = value; }
        }
        #endregion
    }
}
