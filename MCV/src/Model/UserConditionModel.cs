/*
 * Holds one user condition: its name, caption, selected code values, display text, and the
 * EDITABLE and FROMTO flags. Each string getter turns null into an empty string and VALUES turns
 * null into an empty array, so these getters never return null even after null is assigned.
 */
namespace MCV.Model
{
    public class UserConditionModel
    {
        private string _NAME = "";
        public string NAME
        {
            get { return _NAME == null ? "" : _NAME; }
            set { _NAME = value; }
        }
        /// <summary>
        /// 条件キャプション
        /// </summary>
        private string _CAPTION = "";
        public string CAPTION
        {
            get { return _CAPTION == null ? "" : _CAPTION; }
            set { _CAPTION = value; }
        }
        /// <summary>
        /// ユーザー選択コード値
        /// </summary>
        private string[] _VALUES;
        public string[] VALUES
        {
            // While the field is null, each read returns a new empty array, so writes into the
            // returned array are not kept.
            get { return _VALUES == null ? new string[] { } : _VALUES; }
            set { _VALUES = value; }
        }
        /// <summary>
        /// ユーザー選択表示値
        /// </summary>
        private string _DISPVALUE = "";
        public string DISPVALUE
        {
            get { return _DISPVALUE == null ? "" : _DISPVALUE; }
            set { _DISPVALUE = value; }
        }
        /// <summary>
        /// DISPVALUEを帳票値として使用可能かどうかを判定(将来)
        /// </summary>
        public bool EDITABLE { get; set; }
        /// <summary>
        /// From To入力か、単独入力か判定
        /// </summary>
        public bool FROMTO { get; set; }

        /// <summary>
        /// The assignments repeat the field initializers; because the getters already map null to
        /// empty, they change nothing a caller can observe.
        /// </summary>
        public UserConditionModel()
        {
            NAME = string.Empty;
            CAPTION = string.Empty;
            DISPVALUE = string.Empty;

        }
    }
}
