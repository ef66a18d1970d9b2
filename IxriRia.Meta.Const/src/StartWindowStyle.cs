namespace IxriRia.Meta.Const
{
    /// <summary>The main window's layout: ribbon or desktop (each keeps its own docking layout file).</summary>
    public enum StartWindowStyle
    {
        Ribbon,
        Desktop,
    }
}
