using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>The save dialog filter of an export format.</summary>
    public static class ExportFileFormatConverter
    {
        /// <summary>
        /// The Excel formats offer .xlsx, .xls and .xlsb (in that order, so a filter index can be
        /// removed from them); every other format its own extension.
        /// </summary>
        public static string GetFilter(ExportFileFormat format)
        {
            switch (format)
            {
                case ExportFileFormat.enSheet:
                case ExportFileFormat.enWorkBook:
                    return string.Join("|", LanguageManager.ExportFileFilterXlsx, LanguageManager.ExportFileFilter, LanguageManager.ExportFileFilterXlsb);
                case ExportFileFormat.enHwp: return "HWP (*.HWP)|*.HWP";
                case ExportFileFormat.enMht: return "MHT (*.MHT)|*.MHT";
                case ExportFileFormat.enHtml: return "HTML (*.HTML)|*.HTML";
                case ExportFileFormat.enJpg: return "JPEG (*.JPG)|*.JPG";
                case ExportFileFormat.enCSV: return "CSV (*.CSV)|*.CSV";
                case ExportFileFormat.PDF: return "PDF (*.PDF)|*.PDF";
                default: return LanguageManager.ExportFileFilterXlsx;
            }
        }
    }
}
