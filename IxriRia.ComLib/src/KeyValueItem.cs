using System;

namespace IxriRia.Base
{
    /// <summary>
    /// An item kept under a key (its name): the base of the report, sheet and data loader infos.
    /// </summary>
    public class KeyValueItem
    {
        private string key = string.Empty;

        public KeyValueItem()
        {
        }

        public KeyValueItem(string key)
        {
            this.key = key;
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
    }
}
