/*
 * A tree node for a form or control. Its id and text are the given name, and its icon file is
 * "<type name>.png". The type "grid" is stored, and drawn, as "tablelayout". An exact "Form" type
 * gives the Form node type; every other type gives Control.
 */
using System;
using System.Windows;

namespace iCanvasDesigner.Component.Tree
{
    public class ControlNode : Node
    {
        private string mTypeName;
        public ControlNode(TreeModel model)
            : base(model)
        {
        }
        public ControlNode(TreeModel model, string name, string typeName)
            : base(model)
        {
            Id = Text = name;
            // Only the stored name is remapped. The node type check below still uses the original
            // typeName.
            if ("grid".Equals(typeName))
                mTypeName = "tablelayout";
            else
                mTypeName = typeName;

            if (typeName == "Form")
                NodeType = enNodeType.Form;
            else
                NodeType = enNodeType.Control;
        }
        public string TypeName { get { return mTypeName; } }
        public override string ExpandImage
        {
            get { return mTypeName + ".png"; }
            set { }
        }
        public override string CollapsedImage
        {
            get { return mTypeName + ".png"; }
            set { }
        }
    }
}
