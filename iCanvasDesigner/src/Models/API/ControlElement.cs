/*
 * Records one control of the report document: its name, its class name, the key of the icon shown
 * for it and a cached class description. The constructor stores the class name in both Type and
 * ClassName and picks the icon key from it; APIDocument later fills Instance when the control is
 * looked up by name.
 */
using System;
using System.Xml.Serialization;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ControlElement
    {
        public ControlElement(string name, string clsName)
        {
            this.Name = name;
            this.Type = clsName;
            this.ClassName = clsName;
            // The match is exact and case-sensitive; a null or unlisted class name gets the empty
            // icon key. Several classes share a key: Tree and TreeGrid both give "treegrid", the
            // four text inputs "textbox", the four calendar variants "datepicker", and PickList
            // and FileUploadButton "picklist".
            switch (ClassName)
            {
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
                case "istudio.control.HighChart_C":
                    ICon = "HighChart_C";
                    break;
                case "istudio.control.PickList":
                case "istudio.control.FileUploadButton":
                    ICon = "picklist";
                    break;
                case "istudio.control.RadioButton":
                    ICon = "radiobutton";
                    break;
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
                    ICon = "";
                    break;
            }
        }

        /// <summary>
        /// APIDocument's control lookups compare this both with the plain name and with the name
        /// after a leading ":".
        /// </summary>
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Type { get; set; }

        /// <summary>
        /// Must equal a catalogue class Name exactly for the control to count as using that class.
        /// </summary>
        [XmlAttribute()]
        public string ClassName { get; set; }

        [XmlAttribute()]
        public string CustomClassName { get; set; }

        [XmlAttribute()]
        public string Parent { get; set; }

        [XmlAttribute()]
        public string ICon { get; set; }

        /// <summary>
        /// Filled with APIDocument.getClass(ClassName) on first lookup and reused after that; it
        /// stays null while no class matches.
        /// </summary>
        public Class Instance { get; set; }

        
    }
}
