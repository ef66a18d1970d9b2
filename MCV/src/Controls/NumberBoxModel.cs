using System.Windows;
using System.Xml.Serialization;

namespace MCV.Controls
{
    /// <summary>
    /// Model of a number input: the box takes only a number, right-aligned.
    /// </summary>
    [XmlType]
    public class NumberBoxModel : TextBoxExModel
    {
        public NumberBoxModel()
            : base()
        {
            ContentAlignment = System.Drawing.ContentAlignment.MiddleRight;
        }

        public override string NameRule
        {
            get { return "NumberBox"; }
        }

        protected override void SetupTextBox(TextBoxEx box)
        {
            box.NumberOnly = true;
        }
    }
}
