using System;
using iCANVAS.Module.Data;

namespace iCanvasDesigner.Models.API
{
    /// <summary>
    /// A report element (server script, SQL data source, control) that the document created, deleted or selected.
    /// </summary>
    public class DocumentElementEventArgs : EventArgs
    {
        public DocumentElementEventArgs(enNodeType type, KeyValueItem data)
        {
            Type = type;
            Data = data;
        }

        public enNodeType Type { get; private set; }
        public KeyValueItem Data { get; private set; }
    }
}
