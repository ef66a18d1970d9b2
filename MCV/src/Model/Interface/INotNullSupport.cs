namespace MCV.Model
{
    /// <summary>
    /// A control that must hold a value before the report runs.
    /// </summary>
    public interface INotNullSupport
    {
        bool NotNull { get; set; }

        /// <summary>False when the control is required and holds no value.</summary>
        bool CheckNotNull();
    }
}
