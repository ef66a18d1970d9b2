namespace MCV.Model
{
    /// <summary>
    /// A control whose value is written to and read from an Excel cell (LinkedCell).
    /// </summary>
    public interface ILinkedCellSupport
    {
        string LinkedCell { get; set; }

        string getLinkedCellValue();

        void setLinkedCellValue(string value);
    }
}
