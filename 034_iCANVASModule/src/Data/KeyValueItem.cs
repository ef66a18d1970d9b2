namespace iCANVAS.Module.Data
{
    /// <summary>
    /// An entry of a KeyValueCollection, found there by its Key.
    /// </summary>
    public class KeyValueItem
    {
        public KeyValueItem()
        {
        }

        public KeyValueItem(string key)
        {
            Key = key;
        }

        public KeyValueItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public object Tag { get; set; }
    }
}
