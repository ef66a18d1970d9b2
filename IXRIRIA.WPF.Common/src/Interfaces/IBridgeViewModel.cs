namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// A view model that raises PropertyChanged on behalf of a partner view model.
    /// </summary>
    public interface IBridgeViewModel
    {
        void FirePropertyChangedForPartner(string propertyName);
    }
}
