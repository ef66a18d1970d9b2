using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// 엑셀 쉬트에 쓰여질때 발생되는 이벤터 아규먼트
    /// </summary>
    public partial class SheetWriteArgs
    {
        /// <summary>
        /// 엑셀 쉬트에 쓰여질때 발생되는 이벤터 아규먼트 생성자
        /// </summary>
        public SheetWriteArgs(BookModel wb, DatasetRef dsref)
        {
            // Keeps the workbook and dataset reference passed in; neither is checked for null.
            WorkBook = wb;
            DSRef = dsref;
        }

        public BookModel WorkBook { get; set; }

        public DatasetRef DSRef { get; set; }

        /// <summary>
        /// The dataset written (set by the writer).
        /// </summary>
        public DatasetModel Dataset { get; set; }
    }
}
