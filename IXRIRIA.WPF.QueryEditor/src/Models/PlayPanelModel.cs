using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// PlayPanelModel
    /// </summary>
    public class PlayPanelModel : IModel
    {
        #region private 변수
        /// <summary>
        /// The four play texts start empty and are only labels; the chosen mode is held in playType
        /// and isDataOnly.
        /// </summary>
        private string strListText = string.Empty;
        private string strOlapText = string.Empty;
        private string strNoneText = string.Empty;
        private string strDataOnlyText = string.Empty;
        /// <summary>
        /// A new panel starts in list play until a caller picks another QueryEventType.
        /// </summary>
        private QueryEventType playType = QueryEventType.LISTPLAY;
        /// <summary>
        /// Kept apart from playType, so the data-only choice can be set together with either play
        /// type.
        /// </summary>
        private bool isDataOnly = false;
        #endregion
        #region public 변수
        /// <summary>
        /// ListPlay TEXT (get, set)
        /// </summary>
        public string ListText
        {
            get { return strListText; }
            set { strListText = value; }
        }

        /// <summary>
        /// OlapPlay TEXT (get, set)
        /// </summary>
        public string OlapText
        {
            get { return strOlapText; }
            set { strOlapText = value; }
        }

        /// <summary>
        /// None TEXT (get, set)
        /// </summary>
        public string NoneText
        {
            get { return strNoneText; }
            set { strNoneText = value; }
        }

        /// <summary>
        /// DataOnly TEXT (get, set)
        /// </summary>
        public string DataOnlyText
        {
            get { return strDataOnlyText; }
            set { strDataOnlyText = value; }
        }

        /// <summary>
        /// 플레이 타입 (get, set)
        /// </summary>
        public QueryEventType PlayType
        {
            get { return playType; }
            set { playType = value; }
        }

        /// <summary>
        /// DataOnly 플레이 여부 (get, set)
        /// </summary>
        public bool IsDataOnly
        {
            get { return isDataOnly; }
            set { isDataOnly = value; }
        }
        #endregion
    }
}
