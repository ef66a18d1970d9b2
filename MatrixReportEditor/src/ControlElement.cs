/*
 * Holds one control's description in a report layout, with each value exposed as an XML attribute
 * for System.Xml.Serialization. The constructor runs two independent switches on the same clsName.
 * The first maps the element type names ending in "Element" to a viewer script ClassName. The
 * second maps "istudio.control" class names to an icon key. The two switches test disjoint sets of
 * strings, so a name that gets a mapped ClassName ends with an empty ICon. An istudio name gets an
 * icon while its ClassName stays equal to itself.
 */
using System.Xml.Serialization;

namespace MatrixReportEditor
{
    /// <summary>
    /// ComVisible(false) keeps this type hidden from COM clients even if the assembly itself is
    /// COM-visible.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ControlElement
    {
        /// <summary>
        /// Type always keeps clsName as given, while ClassName gets the viewer script class mapped
        /// from it, so the two differ for every known element type.
        /// </summary>
        public ControlElement(string name, string clsName)
        {
            // Name is stored as given with no check, so null or duplicate names are accepted here.
            this.Name = name;
            // Type is assigned before any mapping, so it always holds the raw clsName whatever the
            // switches below decide.
            this.Type = clsName;
            // The string switch compares case-sensitively, so "buttonelement" misses the
            // "ButtonElement" case and falls to default. For example, "ButtonElement" gives
            // ClassName "IxriRia.Silverlight.Viewer.ScriptButton" while Type stays
            // "ButtonElement".
            switch (clsName)
            {
                case "MatrixGroupElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptGroupControl";
                    break;
                case "MatrixTextBoxElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixTextBox";
                    break;
                case "ButtonElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptButton";
                    break;
                case "MatrixGridElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixGrid";
                    break;
                case "ComboBoxElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptComboBox";
                    break;
                case "TextBlockElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptTextBlock";
                    break;
                case "MatrixDataGridElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixDataGrid";
                    break;
                case "CheckBoxElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptCheckBox";
                    break;
                case "MatrixTreeGridElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptTreeGrid";
                    break;
                // The cube grid maps to ScriptMatrixOlapGrid and the OLAP grid to
                // ScriptMatrixSOlapGrid, so swapping or renaming either changes the ClassName
                // saved for that type.
                case "MatrixCubeGridElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixOlapGrid";
                    break;
                case "MatrixOlapGridElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixSOlapGrid";
                    break;
                case "MatrixSpreadSheetElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixSpreadSheet";
                    break;
                case "MatrixChartElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptChart";
                    break;
                // CChartElement and, further down, GChartElement map to their own script classes,
                // separate from ScriptChart, which MatrixChartElement uses.
                case "CChartElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptCChart";
                    break;
                case "GaugeElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptGauge";
                    break;
                case "MatrixBrowserElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptMatrixBrowser";
                    break;
                case "TextBoxElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptTextBox";
                    break;
                case "RadioButtonElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptRadioButton";
                    break;
                case "MatrixTreeComboBoxElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptTreeComboBox";
                    break;
                case "DatePickerElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptDatePicker";
                    break;
                case "ImageElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptImage";
                    break;
                case "GChartElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptGChart";
                    break;
                // Mapping CustomControlElement sets only ClassName; CustomClassName stays unset by
                // the constructor for this type as for every other.
                case "CustomControlElement":
                    this.ClassName = "IxriRia.Silverlight.Viewer.ScriptCustomControl";
                    break;
                // Unknown element types keep their own name as ClassName, so ClassName equals Type
                // for them. A null clsName also lands here, leaving both null.
                default:
                    this.ClassName= clsName;
                    break;
            } 
            // ICon names the icon of the designer's (036) controls; class names not listed get an empty icon.
            switch (clsName)
            {
                // This switch runs after ClassName is already settled. For example,
                // "istudio.control.grid.TreeGrid" falls to the first switch's default, so
                // ClassName becomes the same string, and here ICon becomes "treegrid".
                case "istudio.control.grid.TreeGrid":
                    ICon = "treegrid";
                    break;
                case "istudio.control.ComboBox":
                    ICon = "combobox";
                    break;
                case "istudio.control.Label":
                    ICon = "label";
                    break;
                case "istudio.control.TextBox":
                // The four text-input variants fall through to one shared "textbox" icon.
                case "istudio.control.MaskTextBox":
                case "istudio.control.NumberBox":
                case "istudio.control.RichTextBox":
                    ICon = "textbox";
                    break;
                case "istudio.control.grid.DataGrid":
                    ICon = "datagrid";
                    break;
                case "istudio.control.Image":
                    ICon = "image";
                    break;
                // Tree shares the "treegrid" icon with grid.TreeGrid, so the icon alone cannot
                // tell the two apart.
                case "istudio.control.Tree":
                    ICon = "treegrid";
                    break;
                case "istudio.control.CheckBox":
                    ICon = "checkbox";
                    break;
                case "istudio.control.table.TableLayout":
                    ICon = "tablelayout";
                    break;
                case "istudio.control.Chart":
                    ICon = "chart";
                    break;
                case "istudio.control.PivotGrid":
                    ICon = "pivotgrid";
                    break;
                case "istudio.control.Group":
                    ICon = "groupbox";
                    break;
                case "istudio.control.MultiComboBox":
                    ICon = "multicombo";
                    break;
                case "istudio.control.Button":
                    ICon = "button";
                    break;
                case "istudio.control.PieChart":
                    ICon = "piechart";
                    break;
                case "istudio.control.ScatterChart":
                    ICon = "scatterchart";
                    break;
                case "istudio.control.PolygonChart":
                    ICon = "polygon";
                    break;
                // Unlike the other keys, this icon key keeps its mixed case "HighChart_C", so any
                // lookup of it must match that case.
                case "istudio.control.HighChart_C":
                    ICon = "HighChart_C";
                    break;
                // FileUploadButton falls through to the "picklist" icon along with PickList.
                case "istudio.control.PickList":
                case "istudio.control.FileUploadButton":
                    ICon = "picklist";
                    break;
                case "istudio.control.RadioButton":
                    ICon = "radiobutton";
                    break;
                // All four calendar variants share the "datepicker" icon.
                case "istudio.control.Calendar":
                case "istudio.control.CalendarFromTo":
                case "istudio.control.CalendarYM":
                case "istudio.control.CalendarYMFromTo":
                    ICon = "datepicker";
                    break;
                case "istudio.control.WebContainer":
                    ICon = "browser";
                    break;
                default:
                    // Every path through this switch assigns a string literal, so ICon is never
                    // null right after construction, though the public setter can change it later.
                    ICon = "";
                    break;
            }
            
        }

        #region Attributes

        /// <summary>
        /// User customization say name of element
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// The element type name passed to the constructor, such as "ButtonElement".
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Class of each xaml element 
        /// </summary>
        [XmlAttribute]
        public string ClassName { get; set; }
        /// <summary>
        /// Optional class name kept beside ClassName; the constructor never sets it.
        /// </summary>
        [XmlAttribute]
        public string CustomClassName { get; set; }

        /// <summary>
        /// Parent is a plain string that the constructor never sets, so it is null until a caller
        /// assigns it.
        /// </summary>
        [XmlAttribute]
        public string Parent { get; set; }

        /// <summary>
        /// ICon has a public setter, so the value chosen by the constructor can be overwritten
        /// after construction.
        /// </summary>
        [XmlAttribute]
        public string ICon { get; set; }

        /// <summary>
        /// Instance is the only member here not marked [XmlAttribute], so it is not written as an
        /// attribute like the others.
        /// </summary>
        Class instance;
        /// <summary>
        /// Instance is a plain pass-through to the backing field, with no null check, so it is null
        /// until a caller assigns it.
        /// </summary>
        public Class Instance
        {
            get { return instance; }
            set { instance = value; }
        }


        #endregion
    }
}
