/*
 * Static designer settings shared across the process. IsScriptEncrypted starts true, and the other
 * properties keep their type defaults until assigned.
 */
namespace iCanvasDesigner.Models
{
    public static class DesignerOption
    {
        public static int MaxRecordCount { get; set; }

        public static bool IsScriptEncrypted { get { return mIsScriptEncrypted; } set { mIsScriptEncrypted = value; } }
        private static bool mIsScriptEncrypted = true;

        public static string LastAccessConnectionCode { get; set; }

        public static string StartUpReportCode { get; set; }
    }
}
