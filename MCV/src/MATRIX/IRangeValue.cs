namespace MCV.MATRIX
{
    /// <summary>
    /// A named Excel range (or cell) and its value, passed between the controls and the host.
    /// </summary>
    public interface IRangeValue
    {
        string Name { get; set; }

        string Value { get; set; }
    }
}
