using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace MCV.Controls
{
    /// <summary>
    /// Model of a text area: the box takes several lines and wraps them.
    /// </summary>
    [XmlType]
    public class RichTextBoxExModel : TextBoxExModel
    {
        public RichTextBoxExModel()
            : base()
        {
            Height = 60;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
        }

        public override string NameRule
        {
            get { return "TextArea"; }
        }

        protected override void SetupTextBox(TextBoxEx box)
        {
            box.AcceptsReturn = true;
            box.TextWrapping = TextWrapping.Wrap;
            box.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
