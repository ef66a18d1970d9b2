using System;

namespace IxriRia.Diagram.DataLoader
{
  /// <summary>
  /// Summary description for SchemaArgs.
  /// </summary>
  public class SchemaArgs : EventArgs
  {
    public object tag;
    public object paramTag;

    public QueryBuilder.Diagram.Info.enSchemaType SchemaType;
    public QueryBuilder.Diagram.Info.enTableType TableType;

    /// <summary>
    /// ErrorCode and ErrorMessage start at zero and null, and this class never sets them itself.
    /// </summary>
    public int ErrorCode;
    public string ErrorMessage;
    /// <summary>
    /// This public field is separate from the sender parameter that an event handler receives.
    /// </summary>
    public object sender;

    public SchemaArgs()
    {
    }
  }
}
