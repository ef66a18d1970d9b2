using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// The report lists the portal hands the designer: the resource type of a list item's module code.
    /// </summary>
    public class ReportInfoListArgs
    {
        /// <summary>The resource type of a module code (D0 report, SX and ST studio reports, FL folder, ...).</summary>
        public static enResourceType GetResourceTypeFromType(string moduleCode)
        {
            return ShellItem.GetItemTypeFromModuleCode(moduleCode);
        }
    }
}
