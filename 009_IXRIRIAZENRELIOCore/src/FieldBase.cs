namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary>
    /// Holds one value of any type.
    /// </summary>
    public class FieldBase
    {
        public object Value { get; set; }

        public override string ToString()
        {
            // Throws when Value is null.
            return Value.ToString();
        }
    }
}
