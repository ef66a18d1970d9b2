namespace MCV.Model
{
    /// <summary>
    /// A list control that also writes the display text of its selection to a cell (LinkedCellText).
    /// </summary>
    public interface ILinkedCellTextSupport
    {
        string LinkedCellText { get; set; }

        string LinkedCellValue2 { get; }
    }
}
