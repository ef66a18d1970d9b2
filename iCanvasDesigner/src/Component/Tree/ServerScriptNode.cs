/*
 * A tree node mirroring a server script element: its id comes from the element's key, its text
 * from the element's Value, and it has a fixed icon and can be edited. Renaming the node writes
 * the text back to Value through OnUpdateText. A "Value" change on the element updates the node
 * text through PropertyChanged. The Element setter moves the subscription to the new element, and
 * Dispose detaches it.
 */
using System.Windows;
using System.ComponentModel;
using iCanvasDesigner.Models.API;

namespace iCanvasDesigner.Component.Tree
{
    public class ServerScriptNode : Node
    {
        private ServerScriptElement mElement;
        public ServerScriptNode(TreeModel model, ServerScriptElement ele)
            : base(model)
        {
            Element = ele;
            Id        = ele.Key;
            Text      = ele.Value;
            NodeType = enNodeType.ServerScript;
        }
        public override string ExpandImage
        {
            get { return "ServerScript.png"; }
            set { }
        }
        public override string CollapsedImage
        {
            get { return "ServerScript.png"; }
            set { }
        }
        public override bool Editable
        {
            get { return true; }
            set { }
        }
        public override void OnUpdateText()
        {
            // Writes only when the text differs, so an unchanged name is not written back to the
            // element.
            if (mElement != null && mElement.Value != Text)
                mElement.Value = Text;
        }
        public ServerScriptElement Element
        {
            get { return mElement; }
            set
            {
                // Unsubscribes from the previous element first, so a replaced element no longer
                // changes this node's text. Null is accepted.
                if (mElement != null)
                {
                    mElement.PropertyChanged -= mDataSource_PropertyChanged;
                }
                mElement = value;
                if (mElement != null)
                {
                    mElement.PropertyChanged += mDataSource_PropertyChanged;
                }
            }
        }
        void mDataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                Text = mElement.Value;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Setting null detaches the PropertyChanged handler from the element.
            Element = null;
        }
    }
}
