/*
 * Holds relative JSP paths under portal/service, with no leading slash, so any base they are
 * appended to must end in a separator.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class WebServiceUrl
    {
        public const String ContentService = "portal/service/content_action.jsp";
        public const String BookmarkService = "portal/service/bookmark_action.jsp";
        public const String NoticeService = "portal/service/board_action.jsp";
        public const String ConfService = "portal/service/conf_action.jsp";
        public const String LoginService = "portal/service/login_action.jsp";

        public WebServiceUrl()
        {
        }
    }
}
