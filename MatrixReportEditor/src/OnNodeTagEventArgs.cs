/*
 * Event data that pairs a node type with the KeyValueItem it refers to; the constructor sets both,
 * and both stay writable so handlers can replace them.
 */
using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    [ComVisible(false)]
    public class OnNodeTagEventArgs : EventArgs
    {

        private enNodeType mNodeType;
        private KeyValueItem mData;


        public OnNodeTagEventArgs(enNodeType t, KeyValueItem data)
        {
            this.NodeType = t;
            this.Data = data;
        }

        public enNodeType NodeType { get => mNodeType; set => mNodeType = value; }

        public KeyValueItem Data { get => mData; set => mData = value; }
    }
}
