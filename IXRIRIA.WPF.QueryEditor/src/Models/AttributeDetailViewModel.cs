using System.Data;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// AttributeDetailViewModel
    /// </summary>
    public class AttributeDetailViewModel : IMenuModel, IModel
    {
        #region private 변수
        /// <summary>
        /// Stays null until a caller assigns it; readers must handle null before the attribute
        /// details are loaded.
        /// </summary>
        private DataTable totalAttributeInfo = null; // 속성 전체 상세 정보(DataTable)
        /// <summary>
        /// All display texts start empty, not null, so they can be bound or concatenated before any
        /// text is loaded.
        /// </summary>
        private string strMenuHeaderText = string.Empty;
        private string strTableInfoText = string.Empty;
        private string strSearchWordText = string.Empty;
        private string strSearchButton = string.Empty;
        #endregion
        #region public 변수
        /// <summary>
        /// 속성 전체 상세 정보 (get, set)
        /// </summary>
        public DataTable TotalAttributeInfo
        {
            // Returns the same table instance that was assigned, so changes made through it are
            // seen by every holder of the reference.
            get { return totalAttributeInfo; }
            set { totalAttributeInfo = value; }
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
        /// 테이블 정보 텍스트. (get, set)
        /// </summary>
        public string TableInfoText
        {
            get { return strTableInfoText; }
            set { strTableInfoText = value; }
        }

        /// <summary>
        /// 검색어 라벨 텍스트. (get, set)
        /// </summary>
        public string SearchWordText
        {
            get { return strSearchWordText; }
            set { strSearchWordText = value; }
        }

        /// <summary>
        /// 검색 버튼 텍스트. (get, set)
        /// </summary>
        public string SearchButton
        {
            get { return strSearchButton; }
            set { strSearchButton = value; }
        }
        #endregion
    }
}
