/*
 * Carries the arguments of an event for showing object information: the sending object, two
 * tree-list nodes, the view type to use, and a Cancel flag.
 */
using System;
using DevExpress.XtraTreeList.Nodes;

using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;


namespace IxriRia.Meta.UserControl
{
    public class ShowObjectInfoEventArgs : EventArgs
    {
        public object sender;
        public TreeListNode AfterNode;
        public TreeListNode BeforeNode;
        public enObjectInfoViewType ViewType;
        public bool Cancel;

        public ShowObjectInfoEventArgs()
        {
        }
    }
}
