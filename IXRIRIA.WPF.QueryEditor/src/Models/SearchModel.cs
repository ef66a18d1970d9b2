using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Interfaces;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// 찾기-찾기, 편집-찾기 기능 인터페이스.
    /// </summary>
    public class SearchModel: IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// The plain labels start empty; the two UIText members are left null until assigned.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        /// <summary>
        /// Unlike the string texts this stays null until set, so code that shows the replace result
        /// must check for null first.
        /// </summary>
        private UIText utSuccessReplaceWord = null;
        private string strCloseButton = string.Empty;
        private string strSFindContentText = string.Empty;
        private string strSReplaceContentText = string.Empty;
        private string strSTargetAreaText = string.Empty;
        private string strNextFindButton = string.Empty;
        private string strReplaceButton = string.Empty;
        private string strAllReplaceButton = string.Empty;
        private string strSBigOrSmallCheckBox = string.Empty;
        private string strSFindOnlyWordCheckBox = string.Empty;
        private string strSTotalDocuRButton = string.Empty;
        private string strSSelectDocuRButton = string.Empty;
        /// <summary>
        /// Empty string by default; if it is not loaded, an empty search word would show an empty
        /// message.
        /// </summary>
        private string strSearchWordEmptyMessage = string.Empty;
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

        public string SFindContentText
        {
            get { return strSFindContentText; }
            set { strSFindContentText = value; }
        }

        public string SReplaceContentText
        {
            get { return strSReplaceContentText; }
            set { strSReplaceContentText = value; }
        }

        public string STargetAreaText
        {
            get { return strSTargetAreaText; }
            set { strSTargetAreaText = value; }
        }

        /// <summary>
        /// 바꾸기 성공 메시지 (get, set)
        /// </summary>
        public UIText SuccessReplaceWord
        {
            // Hands back the assigned UIText reference itself, so changes made through it are seen
            // by every holder.
            get { return utSuccessReplaceWord; }
            set { utSuccessReplaceWord = value; }
        }

        /// <summary>
        /// 닫기 버튼 (get, set)
        /// </summary>
        public string CloseButton
        {
            get { return strCloseButton; }
            set { strCloseButton = value; }
        }

        /// <summary>
        /// Next찾기 버튼 (get, set)
        /// </summary>
        public string NextFindButton
        {
            get { return strNextFindButton; }
            set { strNextFindButton = value; }
        }

        /// <summary>
        /// Replace 버튼 (get, set)
        /// </summary>
        public string ReplaceButton
        {
            get { return strReplaceButton; }
            set { strReplaceButton = value; }
        }

        /// <summary>
        /// AllReplace 버튼 (get, set)
        /// </summary>
        public string AllReplaceButton
        {
            get { return strAllReplaceButton; }
            set { strAllReplaceButton = value; }
        }

        /// <summary>
        /// 대소문자 구분 체크박스 (get, set)
        /// </summary>
        public string SBigOrSmallCheckBox
        {
            // This is the label of the case-sensitivity check box, not its checked state, which
            // this model does not hold.
            get { return strSBigOrSmallCheckBox; }
            set { strSBigOrSmallCheckBox = value; }
        }

        /// <summary>
        /// 단어 단위로 찾기 체크박스 (get, set)
        /// </summary>
        public string SFindOnlyWordCheckBox
        {
            get { return strSFindOnlyWordCheckBox; }
            set { strSFindOnlyWordCheckBox = value; }
        }

        /// <summary>
        /// 문서 전체 라디오버튼 (get, set)
        /// </summary>
        public string STotalDocuRButton
        {
            // Labels only for the two search range options; which one is chosen is not kept in
            // this class.
            get { return strSTotalDocuRButton; }
            set { strSTotalDocuRButton = value; }
        }

        /// <summary>
        /// 선택 문서 라디오버튼 (get, set)
        /// </summary>
        public string SSelectDocuRButton
        {
            get { return strSSelectDocuRButton; }
            set { strSSelectDocuRButton = value; }
        }

        /// <summary>
        /// 찾을 단어 없음 메시지 (get, set)
        /// </summary>
        public string SearchWordEmptyMessage
        {
            get { return strSearchWordEmptyMessage; }
            set { strSearchWordEmptyMessage = value; }
        }
        #endregion
    }
}
