/*
 * Holds string constants whose values are camelCase action names, one per query, save or session
 * operation. The class has only constants and an empty public constructor, so instances carry no
 * state and the constants are read through the type name.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class WebServiceActionKey
    {
        public const String SearchReportAuthInfo = "searchReportAuthInfo";
        public const String SearchMainMenuList = "searchMainMenuList";
        public const String SearchCagetoryMenuList = "searchCagetoryMenuList";
        public const String SearchFolderMenuList = "searchFolderMenuList";
        public const String SaveUserOption = "saveUserOption";
        public const String SearchReportList = "searchReportList";
        public const String GetDesignerList = "getDesignerList";
        public const String SearchReportInfo = "searchReportInfo";
        public const String SelectBookmarkListByFolder = "selectBookmarkListByFolder";
        public const String SelectBoardPopupList = "selectBoardPopupList";
        public const String SelectConfIdxList = "selectConfIdxList";
        /// <summary>
        /// The two session constants pair a check action with a matching delete action on a session
        /// file.
        /// </summary>
        public const String CheckSessionFile = "checkSessionFile";
        public const String DeleteSessionFile = "deleteSessionFile";

        public WebServiceActionKey()
        {
        }
    }
}
