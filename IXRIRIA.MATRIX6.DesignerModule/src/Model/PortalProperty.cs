/*
 * Carries a flat set of serializable portal options behind IPortalProperty. It has no logic of its
 * own, so every value is set and read by other code. String, bool, int and enum settings sit side
 * by side, and none are defaulted or validated here.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.WorkFlowCore;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [Serializable]
    public class PortalProperty : IPortalProperty
    {
        public bool OP03_RPT_POPUPVIEW { get; set; }
        public bool OP03_BOOKMARK { get; set; }
        public bool OP03_CATEGORY { get; set; }
        public bool OP03_MY_DOCUMENT { get; set; }
        public bool OP03_SEARCH { get; set; }
        public bool OP05_BOARD { get; set; }
        public string OP05_BOARD_TYPE { get; set; }
        public string OP03_RPT_SORT { get; set; }
        public string OP_LANGUAGE { get; set; }
        public string OP02_NAVIROOT { get; set; }
        public bool OP03_TREE_AUTOVIEW { get; set; }
        /// <summary>
        /// Depth paired with OP03_TREE_AUTOVIEW. Nothing here checks that it is positive or that
        /// the flag is on.
        /// </summary>
        public int OP03_TREE_AUTOVIEW_DEPTH { get; set; }
        public bool OP_EXTEND_SESSION { get; set; }
        public bool OP02_USER_OPTION_CHG_PW { get; set; }
        public string OP02_VIEW_USERINFO { get; set; }
        /// <summary>
        /// Both login times are kept as plain strings, so no date format is enforced by this class.
        /// </summary>
        public string LOGIN_TIME {  get; set; }
        public string LAST_LOGIN_TIME { get; set; }
        public bool UseRecycleCanvasReport { get; set; }
        public string InitUrl { get; set; }
        public string STUDIO_REPORT_TYPE { get; set; }
        public enTreeStyle OP03_TREE_TYPE { get; set; }
        public bool ENABLE_OVERLAP_LOGIN { get; set; }
        /// <summary>
        /// Interval paired with ENABLE_OVERLAP_LOGIN. No unit or range is enforced here.
        /// </summary>
        public int OVERLAP_LOGIN_CHECK_INTERVAL { get; set; }
        public bool OP04_TAB_FLAG { get; set; }
        public enCreateTabOpt OP04_TAB_CLOSE_FLAG { get; set; }
        public string PORTAL_THEME { get; set; }
        public string PORTAL_TITLE_ICON_URL { get; set; }
        public string LOGIN_TOKEN { get; set; }
        public int OP05_BOARD_NOTICE_CNT { get; set; }
        public bool OP06_NORMAL_FILE_USE { get; set; }
        public bool OP06_CUSTOM_BTN_USE { get; set; }
    }
}
