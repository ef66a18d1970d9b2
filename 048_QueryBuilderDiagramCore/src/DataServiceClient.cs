namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// The loader a host hands the diagram (DiagramControl.DataLoader). The control only keeps it:
    /// fields are reloaded by the host, which sets TableInfo.TableFieldState and adds the table again.
    /// </summary>
    public class DataServiceClient
    {
    }
}
