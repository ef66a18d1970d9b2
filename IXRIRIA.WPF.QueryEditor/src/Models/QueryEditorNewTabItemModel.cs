/*
 * Holds one menu header string for the new query-editor tab item to meet IMenuModel and IModel; it
 * starts empty and is stored and returned unchanged.
 */
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// QueryEditorNewTabItemModel.
    /// </summary>
    public class QueryEditorNewTabItemModel : IMenuModel, IModel
    {
        #region private 변수
        private string strMenuHeaderText = string.Empty;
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
        #endregion
    }
}
