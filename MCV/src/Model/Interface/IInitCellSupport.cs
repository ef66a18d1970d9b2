namespace MCV.Model
{
    /// <summary>
    /// A control that takes its first value from an Excel cell (InitCell).
    /// </summary>
    public interface IInitCellSupport
    {
        string InitCell { get; set; }

        void setInitCellValue(string value);
    }
}
