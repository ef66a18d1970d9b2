using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    /// <summary>
    /// Portal option flags; the upper-case member names are the COM-visible names and must not be
    /// renamed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("2B55770D-79B9-4EC2-AD52-93C18175F087")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IPortalProperty
    {

        /// <summary>
        /// 보고서 팝업 보기 사용 여부
        /// </summary>
        bool OP03_RPT_POPUPVIEW { get; set; }

        /// <summary>
        /// 즐겨 찾기 사용 여부
        /// </summary>
        bool OP03_BOOKMARK { get; set; }

        /// <summary>
        /// 카테고리 사용 여부
        /// </summary>
        bool OP03_CATEGORY { get; set; }

        /// <summary>
        /// 내 문서 사용 여부
        /// </summary>
        bool OP03_MY_DOCUMENT { get; set; }

        /// <summary>
        /// 검색 사용 여부
        /// </summary>
        bool OP03_SEARCH { get; set; }

        /// <summary>
        /// 게시판 사용 여부
        /// </summary>
        bool OP05_BOARD { get; set; }

        /// <summary>
        /// Board type is a string and is stored independently of the OP05_BOARD flag.
        /// </summary>
        string OP05_BOARD_TYPE { get; set; }

        /// <summary>
        /// 보고서 정렬 방법
        /// </summary>
        string OP03_RPT_SORT { get; set; }

        /// <summary>
        /// 다언어화 사용여부
        /// </summary>
        string OP_LANGUAGE { get; set; }


        /// <summary>
        /// 포탈 초기 화면 또는 뷰어에서 탐색기 트리를 조회하는 기본 값
        /// </summary>
        string OP02_NAVIROOT { get; set; }

        /// <summary>
        /// Tree auto-view flag plus depth; the depth is an int with no range check here.
        /// </summary>
        bool OP03_TREE_AUTOVIEW { get; set; }

        int OP03_TREE_AUTOVIEW_DEPTH { get; set; }

        /// <summary>
        /// Session extension and password-change flags.
        /// </summary>
        bool OP_EXTEND_SESSION { get; set; }

        bool OP02_USER_OPTION_CHG_PW { get; set; }

        /// <summary>
        /// User info display option carried as a string.
        /// </summary>
        string OP02_VIEW_USERINFO { get; set; }

        /// <summary>
        /// Login times are strings; their format is not fixed by this interface.
        /// </summary>
        string LOGIN_TIME { get; set; }

        string LAST_LOGIN_TIME { get; set; }



        /// <summary>
        /// 로그인 후 최초 포탈 MDI 생성시 설정된 URL을 단일 창으로 오픈함
        /// </summary>
        string InitUrl { get; set; }

        // 보고서 유형 / 캔버스 중 선택
        string STUDIO_REPORT_TYPE { get; set; }


        /// <summary>
        /// Tree style is taken from the enTreeStyle enum.
        /// </summary>
        enTreeStyle OP03_TREE_TYPE { get; set; }

        /// <summary>
        /// 중복 로그인 방지 사용여부
        /// </summary>
        bool ENABLE_OVERLAP_LOGIN { get; set; }

        /// <summary>
        /// 중복 로그인 체크 시간 (분)
        /// </summary>
        int OVERLAP_LOGIN_CHECK_INTERVAL { get; set; }

        /// <summary>
        /// 멀티탭화 여부
        /// </summary>
        bool OP04_TAB_FLAG { get; set; }

        /// <summary>
        /// 탭인 경우 닫기 버튼 표시 여부와 기존 본문창을 다시 생성하느냐 새로생성하여 띄우것인가 하는 정책 관련
        /// </summary>
        enCreateTabOpt OP04_TAB_CLOSE_FLAG { get; set; }

        /// <summary>
        /// 포탈 테마변경 기능
        /// </summary>
        string PORTAL_THEME { get; set; }

        /// <summary>
        /// Title icon given as a URL string.
        /// </summary>
        string PORTAL_TITLE_ICON_URL { get; set; }

        /// <summary>
        /// The login token is readable through this COM property.
        /// </summary>
        string LOGIN_TOKEN { get; set; }

        /// <summary>
        /// 포탈 게시판 Area 에서 Notice 게시판 게시물 조회 개수 (기본값 5)
        /// </summary>
        int OP05_BOARD_NOTICE_CNT { get; set; }

        /// <summary>
        /// Feature switches for file and custom buttons.
        /// </summary>
        bool OP06_NORMAL_FILE_USE { get; set; }

        bool OP06_CUSTOM_BTN_USE { get; set; }
    }
}
