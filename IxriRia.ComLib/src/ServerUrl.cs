using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// One entry of MTXConfigForWeb's server list: display name, URL and whether it is the selected one.
    /// </summary>
    public class ServerUrl
    {
        private string name;
        private string value;
        private bool selected;

        public ServerUrl(string name, string value, bool selected)
        {
            this.name = name;
            this.value = value;
            this.selected = selected;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }
    }
}
