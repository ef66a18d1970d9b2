namespace MCV.Model
{
    /// <summary>
    /// A WPF control drawn for a control model on a sheet canvas.
    /// </summary>
    public interface IBaseControl
    {
        BaseControlModel Model { get; }

        void Release();
    }
}
