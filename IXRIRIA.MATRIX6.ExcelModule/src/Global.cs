using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using System;
using System.Windows;
using DesignerGlobal = IXRIRIA.MATRIX6.DesignerModule.Util.Global;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Process-wide state of the add-in: the designer's Global (session property, XML copies,
    /// message boxes) and the add-in's own flags and helpers.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// True when the add-in runs as a general Excel add-in (HKCU GXLAddin) rather than under the designer.
        /// </summary>
        public static bool UseXLAddin { get; set; }

        public static MatrixProperty Property
        {
            get { return DesignerGlobal.Property; }
            set { DesignerGlobal.Property = value; }
        }

        public static string SerializeXML<T>(T obj)
        {
            return DesignerGlobal.SerializeXML<T>(obj);
        }

        public static MessageBoxResult ShowMessageBox(string message)
        {
            return DesignerGlobal.ShowMessageBox(message);
        }

        public static ZENRELIO.Core.Util.WinAPI.MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button, int hwnd)
        {
            return DesignerGlobal.ShowMessageBox(message, caption, button, hwnd);
        }

        /// <summary>
        /// Writes a usage log line (report refreshed, closed, ...) to the repository through the
        /// session's connection.
        /// </summary>
        public static void SendRepositoryLog(MatrixProperty property, enLogType logType, string attribute1, string attribute2, string attribute3)
        {
            var conn = property.GetConnection("");
            conn.SendRepositoryLog(enModuleType.MS_Excel, logType, attribute1, attribute2, attribute3);
        }

        /// <summary>
        /// The column name a meta item's value comes back under: its alias, wrapped in its group
        /// function when it has one (SUM(AMT)).
        /// </summary>
        public static string GetColumnAlias(string alias, DesignerModule.Model.iMETA.enGroupFunc groupFunc)
        {
            if (groupFunc == DesignerModule.Model.iMETA.enGroupFunc.None) return alias;
            return string.Format("{0}({1})", groupFunc.ToString().ToUpperInvariant(), alias);
        }

        public static bool IsOS64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// True when the workbook defines the name.
        /// </summary>
        public static bool IsExistName(Excel.Workbook wb, string name)
        {
            foreach (Excel.Name n in wb.Names)
            {
                if (string.Compare(n.Name, name, true) == 0) return true;
            }
            return false;
        }
    }
}
