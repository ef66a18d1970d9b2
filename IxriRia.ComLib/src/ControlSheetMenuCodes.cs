/*
 * Menu command codes with no explicit values, so numbering starts at Cut = 0 and rises by one in
 * declaration order; for example, Bold is 4. Inserting a member in the middle shifts the value of
 * every member after it.
 */
namespace IxriRia.ComLib
{
    /// <summary>
    /// ControlSheetMenuCodes Enumeration
    /// </summary>
    public enum ControlSheetMenuCodes
    {
        Cut, Copy, Paste, Delete,
        Bold, Italic, Underline, FontName, FontSize, FontColor, BackColor,
        AlignLeft, AlignCenter, AlignRight,
        AlignFull,
        LineNumber, LineHeader, Outdent, Indent,
        HorizonLine,
        Undo, Redo,
        Link, Picture,
        HtmlTextBox, HtmlCheckBox, HtmlRadio, HtmlDropDown, HtmlListBox, HtmlTextArea, HtmlButton, HtmlReset, HtmlSubmit, HtmlHidden,
        Table, Grid, Pivot, DateTimePicker, CalcEdit, LookUpDropDown,
        Designer, Preview, Source,
        Design,
        SkinX,
        MaskTextBox,
        HtmlLabel,
        MultiCombo
    }
}
