namespace MCV.Model
{
    /// <summary>
    /// A control that activates another Excel sheet (WorkSheetName) when it is used.
    /// </summary>
    public interface IWorkSheetChangeSupport
    {
        string WorkSheetName { get; set; }

        bool SheetChange { get; set; }
    }
}
