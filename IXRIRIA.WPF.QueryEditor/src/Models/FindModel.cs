using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// 찾기메뉴 기능 인터페이스
    /// </summary>
    public class FindModel : IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// All find menu and go-to-line dialog texts start empty, not null.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        private string strSearchText = string.Empty;
        private string strRowMovementText = string.Empty;
        private string strRMTitleText = string.Empty;
        private string strRMCaptionText = string.Empty;
        /// <summary>
        /// Texts named after the FormatException and ArgumentOutOfRangeException cases of the
        /// row-number move dialog.
        /// </summary>
        private string strFailCaseFormatException = string.Empty;
        private string strFailCaseArgumentOutOfRangeException = string.Empty;
        private string strOKButton = string.Empty;
        private string strCancelButton = string.Empty;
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
        /// 찾기 텍스트 (get, set)
        /// </summary>
        public string SearchText
        {
            get { return strSearchText; }
            set { strSearchText = value; }
        }

        /// <summary>
        /// 이동 텍스트 (get, set)
        /// </summary>
        public string RowMovementText
        {
            get { return strRowMovementText; }
            set { strRowMovementText = value; }
        }

        /// <summary>
        /// 행 번호 이동 팝업 타이틀 텍스트 (get, set)
        /// </summary>
        public string RMTitleText
        {
            get { return strRMTitleText; }
            set { strRMTitleText = value; }
        }

        /// <summary>
        /// 행 번호 이동 텍스트박스 캡션 (get, set)
        /// </summary>
        public string RMCaptionText
        {
            get { return strRMCaptionText; }
            set { strRMCaptionText = value; }
        }

        /// <summary>
        /// 포맷 에러 예외처리 (get, set)
        /// </summary>
        public string FailCaseFormatException
        {
            // Text for the FormatException case, by its name; kept apart from the out-of-range
            // text so each case gets its own message.
            get { return strFailCaseFormatException; }
            set { strFailCaseFormatException = value; }
        }

        /// <summary>
        /// 범위 초과 예외처리 (get, set)
        /// </summary>
        public string FailCaseArgumentOutOfRangeException
        {
            // Text for the ArgumentOutOfRangeException case, by its name.
            get { return strFailCaseArgumentOutOfRangeException; }
            set { strFailCaseArgumentOutOfRangeException = value; }
        }

        /// <summary>
        /// 확인 버튼 (get, set)
        /// </summary>
        public string OKButton
        {
            // Button captions are held here apart from VarSettingModel's, so each dialog can carry
            // its own.
            get { return strOKButton; }
            set { strOKButton = value; }
        }

        /// <summary>
        /// 취소 버튼 (get, set)
        /// </summary>
        public string CancelButton
        {
            get { return strCancelButton; }
            set { strCancelButton = value; }
        }
        #endregion
    }
}
