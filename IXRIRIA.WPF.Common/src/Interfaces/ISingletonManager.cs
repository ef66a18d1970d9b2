namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// A manager of which the process holds one instance.
    /// </summary>
    public interface ISingletonManager<T>
    {
        T Instance { get; }
    }
}
