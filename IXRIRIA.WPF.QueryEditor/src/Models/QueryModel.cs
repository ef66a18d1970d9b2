using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// 조회메뉴 기능 인터페이스
    /// </summary>
    public class QueryModel : IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// Starts at 0; a long, so the count can go past the int range.
        /// </summary>
        private long numDataCount = 0;
        /// <summary>
        /// All texts start empty, not null, so the query menu and its dialogs can be bound before
        /// the texts are loaded.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        private string strDataCountText = string.Empty;
        private string strDataCountTipText = string.Empty;
        private string strDataPrevText = string.Empty;
        private string strAttrDetailViewText = string.Empty;
        private string strListplayText = string.Empty;
        private string strOlapPlayText = string.Empty;
        private string strQueryHistoryText = string.Empty;
        private string strVarSettingText = string.Empty;
        private string strQueryExportText = string.Empty;
        private string strQueryExportFileTypeText = string.Empty;
        private string strQueryImportText = string.Empty;
        private string strQueryBuilderText = string.Empty;
        private string strStopDataPrevText = string.Empty;
        /// <summary>
        /// Texts for the query history management window: title, tooltip, the two view modes and
        /// four column headers.
        /// </summary>
        private string strQHMTitleText = string.Empty;
        private string strQHMTipText = string.Empty;
        private string strQHMTotalViewText = string.Empty;
        private string strQHMSingleViewText = string.Empty;
        private string strQHMColumn1Text = string.Empty;
        private string strQHMColumn2Text = string.Empty;
        private string strQHMColumn3Text = string.Empty;
        private string strQHMColumn4Text = string.Empty;
        /// <summary>
        /// Six column headers and a table info label for the attribute detail view.
        /// </summary>
        private string strADVColumn1Text = string.Empty;
        private string strADVColumn2Text = string.Empty;
        private string strADVColumn3Text = string.Empty;
        private string strADVColumn4Text = string.Empty;
        private string strADVColumn5Text = string.Empty;
        private string strADVColumn6Text = string.Empty;
        private string strADVTableInfoText = string.Empty;
        /// <summary>
        /// Shared button captions for this menu's dialogs; other models keep their own close
        /// captions apart from these.
        /// </summary>
        private string strCopyButton = string.Empty;
        private string strCloseButton = string.Empty;
        private string strPrevButton = string.Empty;
        private string strNextButton = string.Empty;
        private string strTreeDiagramText = string.Empty;
        /// <summary>
        /// Message texts start empty; if one is never loaded, the related prompt shows blank.
        /// </summary>
        private string strValidateErrorDataCount = string.Empty;
        private string strSuccessSQLImport = string.Empty;
        private string strIsNotQuery = string.Empty;
        private string strConfirmErrorCheckText = string.Empty;
        private string strNotExistedTable = string.Empty;
        private string strAddQueryHistoryMessageText = string.Empty;
        private string strListPlayQueryMessageText = string.Empty;
        #endregion
        #region public 변수
        /// <summary>
        /// DataCount (get, set)
        /// </summary>
        public long DataCount
        {
            // No range check; a negative or zero count is stored as given, and checking it is left
            // to callers.
            get { return numDataCount; }
            set { numDataCount = value; }
        }

        /// <summary>
        /// 메뉴 텍스트 (get, set)
        /// </summary>
        public string MenuHeaderText
        {
            get { return strMenuHeaderText; }
            set { strMenuHeaderText = value; }
        }

        /// <summary>
        /// DataCount 텍스트 (get, set)
        /// </summary>
        public string DataCountText
        {
            get { return strDataCountText; }
            set { strDataCountText = value; }
        }

        /// <summary>
        /// DataCount 툴팁 텍스트 (get, set)
        /// </summary>
        public string DataCountTipText
        {
            get { return strDataCountTipText; }
            set { strDataCountTipText = value; }
        }

        /// <summary>
        /// DataPrev 텍스트 (get, set)
        /// </summary>
        public string DataPrevText
        {
            get { return strDataPrevText; }
            set { strDataPrevText = value; }
        }

        /// <summary>
        /// 속성 자세히 보기 텍스트 (get, set)
        /// </summary>
        public string AttrDetailViewText
        {
            get { return strAttrDetailViewText; }
            set { strAttrDetailViewText = value; }
        }

        /// <summary>
        /// ListPlay 텍스트 (get, set)
        /// </summary>
        public string ListplayText
        {
            get { return strListplayText; }
            set { strListplayText = value; }
        }

        /// <summary>
        /// OLAP 텍스트 (get, set)
        /// </summary>
        public string OlapPlayText 
        {
            get { return strOlapPlayText; }
            set { strOlapPlayText = value; }
        }

        /// <summary>
        /// 질의이력 텍스트 (get, set)
        /// </summary>
        public string QueryHistoryText
        {
            get { return strQueryHistoryText; }
            set { strQueryHistoryText = value; }
        }

        /// <summary>
        /// 변수설정 텍스트 (get, set)
        /// </summary>
        public string VarSettingText
        {
            get { return strVarSettingText; }
            set { strVarSettingText = value; }
        }

        /// <summary>
        /// 질의내보내기 텍스트 (get, set)
        /// </summary>
        public string QueryExportText
        {
            get { return strQueryExportText; }
            set { strQueryExportText = value; }
        }

        /// <summary>
        /// 질의가져오기 텍스트 (get, set)
        /// </summary>
        public string QueryImportText
        {
            get { return strQueryImportText; }
            set { strQueryImportText = value; }
        }

        /// <summary>
        /// 질의편집기 텍스트 (get, set)
        /// </summary>
        public string QueryBuilderText
        {
            get { return strQueryBuilderText; }
            set { strQueryBuilderText = value; }
        }

        /// <summary>
        /// 작업 취소 버튼 텍스트 (get, set)
        /// </summary>
        public string StopDataPrevText
        {
            // Caption of the button that stops a running data preview.
            get { return strStopDataPrevText; }
            set { strStopDataPrevText = value; }
        }

        /// <summary>
        /// 질의이력관리 타이틀 (get, set)
        /// </summary>
        public string QHMTitleText
        {
            get { return strQHMTitleText; }
            set { strQHMTitleText = value; }
        }

        /// <summary>
        /// 질의이력관리 툴팁 (get, set)
        /// </summary>
        public string QHMTipText
        {
            get { return strQHMTipText; }
            set { strQHMTipText = value; }
        }

        /// <summary>
        /// 전체보기 텍스트 (get, set)
        /// </summary>
        public string QHMTotalViewText
        {
            get { return strQHMTotalViewText; }
            set { strQHMTotalViewText = value; }
        }

        /// <summary>
        /// 선택보기 텍스트 (get, set)
        /// </summary>
        public string QHMSingleViewText
        {
            get { return strQHMSingleViewText; }
            set { strQHMSingleViewText = value; }
        }

        /// <summary>
        /// 질의이력관리 컬럼1 (get, set)
        /// </summary>
        public string QHMColumn1Text
        {
            get { return strQHMColumn1Text; }
            set { strQHMColumn1Text = value; }
        }

        /// <summary>
        /// 질의이력관리 컬럼2 (get, set)
        /// </summary>
        public string QHMColumn2Text
        {
            get { return strQHMColumn2Text; }
            set { strQHMColumn2Text = value; }
        }

        /// <summary>
        /// 질의이력관리 컬럼3 (get, set)
        /// </summary>
        public string QHMColumn3Text
        {
            get { return strQHMColumn3Text; }
            set { strQHMColumn3Text = value; }
        }

        /// <summary>
        /// 질의이력관리 컬럼4 (get, set)
        /// </summary>
        public string QHMColumn4Text
        {
            get { return strQHMColumn4Text; }
            set { strQHMColumn4Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼1 (get, set)
        /// </summary>
        public string ADVColumn1Text
        {
            get { return strADVColumn1Text; }
            set { strADVColumn1Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼2 (get, set)
        /// </summary>
        public string ADVColumn2Text
        {
            get { return strADVColumn2Text; }
            set { strADVColumn2Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼3 (get, set)
        /// </summary>
        public string ADVColumn3Text
        {
            get { return strADVColumn3Text; }
            set { strADVColumn3Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼4 (get, set)
        /// </summary>
        public string ADVColumn4Text
        {
            get { return strADVColumn4Text; }
            set { strADVColumn4Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼5 (get, set)
        /// </summary>
        public string ADVColumn5Text
        {
            get { return strADVColumn5Text; }
            set { strADVColumn5Text = value; }
        }

        /// <summary>
        /// 전체보기 컬럼6 (get, set)
        /// </summary>
        public string ADVColumn6Text
        {
            get { return strADVColumn6Text; }
            set { strADVColumn6Text = value; }
        }

        /// <summary>
        /// 전체보기의 테이블 정보 (get, set)
        /// </summary>
        public string ADVTableInfoText
        {
            get { return strADVTableInfoText; }
            set { strADVTableInfoText = value; }
        }

        /// <summary>
        /// 복사버튼 (get, set)
        /// </summary>
        public string CopyButton
        {
            get { return strCopyButton; }
            set { strCopyButton = value; }
        }

        /// <summary>
        /// 닫기버튼 (get, set)
        /// </summary>
        public string CloseButton
        {
            get { return strCloseButton; }
            set { strCloseButton = value; }
        }

        /// <summary>
        /// 이전버튼 (get, set)
        /// </summary>
        public string PrevButton
        {
            get { return strPrevButton; }
            set { strPrevButton = value; }
        }

        /// <summary>
        /// 다음버튼 (get, set)
        /// </summary>
        public string NextButton
        {
            get { return strNextButton; }
            set { strNextButton = value; }
        }

        /// <summary>
        /// TreeDiagram (get, set)
        /// </summary>
        public string TreeDiagramText
        {
            get { return strTreeDiagramText; }
            set { strTreeDiagramText = value; }
        }

        /// <summary>
        /// Data Count를 검증하는 메시지. (get, set)
        /// </summary>
        public string ValidateErrorDataCount
        {
            // Only the message text; the check on DataCount itself is not done in this model.
            get { return strValidateErrorDataCount; }
            set { strValidateErrorDataCount = value; }
        }

        /// <summary>
        /// SQL 불러오기 성공 메시지. (get, set)
        /// </summary>
        public string SuccessSQLImport
        {
            get { return strSuccessSQLImport; }
            set { strSuccessSQLImport = value; }
        }

        /// <summary>
        /// 잘못된 쿼리 메시지 (get, set)
        /// </summary>
        public string IsNotQuery
        {
            get { return strIsNotQuery; }
            set { strIsNotQuery = value; }
        }

        /// <summary>
        /// 오류 확인 메시지. (get, set)
        /// </summary>
        public string ConfirmErrorCheckText
        {
            get { return strConfirmErrorCheckText; }
            set { strConfirmErrorCheckText = value; }
        }

        /// <summary>
        /// 존재하지 않는 테이블. (get, set)
        /// </summary>
        public string NotExistedTable
        {
            get { return strNotExistedTable; }
            set { strNotExistedTable = value; }
        }

        /// <summary>
        /// 질문 이력에 추가 메시지. (get, set)
        /// </summary>
        public string AddQueryHistoryMessageText
        {
            get { return strAddQueryHistoryMessageText; }
            set { strAddQueryHistoryMessageText = value; }
        }

        /// <summary>
        /// ListPlay 질의. (get, set)
        /// </summary>
        public string ListPlayQueryMessageText
        {
            get { return strListPlayQueryMessageText; }
            set { strListPlayQueryMessageText = value; }
        }
        #endregion
    }
}
