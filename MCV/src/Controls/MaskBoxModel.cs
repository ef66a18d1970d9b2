using System.ComponentModel;
using System.Xml.Serialization;
using MCV.Collection;

namespace MCV.Controls
{
    /// <summary>
    /// Model of a masked input: digits fill the placeholders of Mask (e.g. "0000-00-00").
    /// </summary>
    [XmlType]
    public class MaskBoxModel : TextBoxExModel
    {
        private string mMask = "";

        [Category("Data")]
        [XmlAttribute]
        public string Mask
        {
            get { return mMask; }
            set
            {
                mMask = value ?? "";
                if (mTextBox != null) mTextBox.Mask = mMask;
            }
        }

        public override string NameRule
        {
            get { return "MaskTextBox"; }
        }

        protected override void SetupTextBox(TextBoxEx box)
        {
            box.Mask = mMask;
        }

        public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, ControlHost);
            Mask = props.getValue("Mask", "");
        }
    }
}
