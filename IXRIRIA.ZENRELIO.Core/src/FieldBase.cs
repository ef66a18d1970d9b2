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
            // Returns an empty string when Value is null.
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}
