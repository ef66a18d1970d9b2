/*
 * Holds the module name that every MTXTrace log call in this program passes.
 */
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.iPortal.Common
{
    public class Constants
    {
        /// <summary>
        /// MTXTrace 파일명
        /// </summary>
        public const string ModuleName = "i-PORTAL_CS";
    }
}
