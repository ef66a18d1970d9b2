using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MCV.Controls
{
    /// <summary>
    /// Model of a code search box: a double click opens the code popup (WinCommonPopUp) for
    /// SQLCode with the box's text as the search word, and the codes picked there (in ValueColumn,
    /// or the first column) become the value, joined by commas.
    /// </summary>
    [XmlType]
    public class CommonPopupModel : TextBoxExModel
    {
        [Category("Data")]
        [XmlAttribute]
        public string SQLCode { get; set; }

        [Category("Data")]
        [XmlAttribute]
        public string ValueColumn { get; set; }

        [Category("Data")]
        [XmlAttribute]
        public enCommonPopUpSelectionMode SelectionMode { get; set; }

        public override string NameRule
        {
            get { return "PopupSearch"; }
        }

        protected override void SetupTextBox(TextBoxEx box)
        {
            box.MouseDoubleClick += (s, e) => ShowPopup();
            box.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.F2) ShowPopup(); };
        }

        private void ShowPopup()
        {
            WinCommonPopUp popup = new WinCommonPopUp(Parent.Parent);
            popup.SQLCode = SQLCode;
            popup.BaseKeyWord = getLinkedCellValue();
            popup.SelectionMode = SelectionMode;
            if (popup.ShowDialog() == true)
            {
                List<string> values = popup.getSelectedValues(ValueColumn);
                string value = string.Join(",", values);
                setLinkedCellValue(value);
                ControlValue = value;
                ExcuteDefaultAction(value);
            }
        }
    }
}
