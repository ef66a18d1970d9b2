using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// 편집메뉴 기능 인터페이스.
    /// </summary>
    public class EditModel : IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// All menu texts start empty, not null, so the edit menu can be built before the texts are
        /// loaded.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        private string strUndoText = string.Empty;
        private string strRedoText = string.Empty;
        private string strCutText = string.Empty;
        private string strCopyText = string.Empty;
        private string strPasteText = string.Empty;
        private string strDeleteText = string.Empty;
        private string strAllSelectText = string.Empty;
        /// <summary>
        /// Texts for adding and deleting vertical columns in the editor.
        /// </summary>
        private string strPillarsAddText = string.Empty;
        private string strPillarsDelText = string.Empty;
        private string strIndentText = string.Empty;
        private string strOutdentText = string.Empty;
        /// <summary>
        /// Texts for converting to upper case and to lower case, as the property comments say.
        /// </summary>
        private string strBigText = string.Empty;
        private string strSmallText = string.Empty;
        private string strTreeDiagramText = string.Empty;
        private string strSearchText = string.Empty;
        /// <summary>
        /// This check state starts false and is the only non-text setting in this model.
        /// </summary>
        private bool isCheckTreeDiagram = false;
        /// <summary>
        /// Same message text also kept in SearchModel; the two are set apart and are not kept in
        /// step by this code.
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

        /// <summary>
        /// 원상복구 텍스트 (get, set)
        /// </summary>
        public string UndoText
        {
            get { return strUndoText; }
            set { strUndoText = value; }
        }

        /// <summary>
        /// 재실행 텍스트 (get, set)
        /// </summary>
        public string RedoText
        {
            get { return strRedoText; }
            set { strRedoText = value; }
        }

        /// <summary>
        /// 잘라내기 텍스트 (get, set)
        /// </summary>
        public string CutText
        {
            get { return strCutText; }
            set { strCutText = value; }
        }

        /// <summary>
        /// 복사 텍스트 (get, set)
        /// </summary>
        public string CopyText
        {
            get { return strCopyText; }
            set { strCopyText = value; }
        }

        /// <summary>
        /// 붙여넣기 텍스트 (get, set)
        /// </summary>
        public string PasteText
        {
            get { return strPasteText; }
            set { strPasteText = value; }
        }

        /// <summary>
        /// 삭제 텍스트 (get, set)
        /// </summary>
        public string DeleteText
        {
            get { return strDeleteText; }
            set { strDeleteText = value; }
        }

        /// <summary>
        /// 모두선택 텍스트 (get, set)
        /// </summary>
        public string AllSelectText
        {
            get { return strAllSelectText; }
            set { strAllSelectText = value; }
        }

        /// <summary>
        /// 세로추가 텍스트 (get, set)
        /// </summary>
        public string PillarsAddText
        {
            get { return strPillarsAddText; }
            set { strPillarsAddText = value; }
        }

        /// <summary>
        /// 세로삭제 텍스트 (get, set)
        /// </summary>
        public string PillarsDelText
        {
            get { return strPillarsDelText; }
            set { strPillarsDelText = value; }
        }

        /// <summary>
        /// 들여쓰기 텍스트 (get, set)
        /// </summary>
        public string IndentText
        {
            get { return strIndentText; }
            set { strIndentText = value; }
        }

        /// <summary>
        /// 내어쓰기 텍스트 (get, set)
        /// </summary>
        public string OutdentText
        {
            get { return strOutdentText; }
            set { strOutdentText = value; }
        }

        /// <summary>
        /// 대문자로 변환 텍스트 (get, set)
        /// </summary>
        public string BigText
        {
            get { return strBigText; }
            set { strBigText = value; }
        }

        /// <summary>
        /// 소문자로 변환 텍스트 (get, set)
        /// </summary>
        public string SmallText
        {
            get { return strSmallText; }
            set { strSmallText = value; }
        }

        /// <summary>
        /// TreeDiagram 텍스트 (get, set)
        /// </summary>
        public string TreeDiagramText
        {
            get { return strTreeDiagramText; }
            set { strTreeDiagramText = value; }
        }

        /// <summary>
        /// TreeDiagram 선택 여부 (get, set)
        /// </summary>
        public bool IsCheckTreeDiagram
        {
            // Plain field with no change notice, so a bound check mark updates only when the view
            // reads the value again.
            get { return isCheckTreeDiagram; }
            set { isCheckTreeDiagram = value; }
        }

        /// <summary>
        /// 찾기 텍스트 (get, set)
        /// </summary>
        public string SearchText
        {
            get { return strSearchText; }
            set { strSearchText = value; }
        }

        /// <summary>
        /// 찾을 단어 없음 메시지. (get, set)
        /// </summary>
        public string SearchWordEmptyMessage
        {
            // Empty by default; if never loaded, an empty search word shows an empty message.
            get { return strSearchWordEmptyMessage; }
            set { strSearchWordEmptyMessage = value; }
        }
        #endregion
    }
}
