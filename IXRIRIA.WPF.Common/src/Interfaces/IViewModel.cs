namespace IXRIRIA.WPF.Common.Interfaces
{
    public interface IViewModel
    {
        IModel Model { get; set; }
    }
}
