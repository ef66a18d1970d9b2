namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// Marker of the models that a ViewModel holds in its Model property.
    /// </summary>
    public interface IModel
    {
    }
}
