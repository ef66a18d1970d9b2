/*
 * Holds the settings of one cell hyperlink (base cell, action and event types, refresh flag, and
 * the cells, macro and area it works on) and builds one from the attributes of the XML element the
 * reader is positioned on.
 */
using System;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public partial class HyperlinkModel : IDisposable
    {
        public string BaseCell { get; set; }
        public enLinkActionType ActionType { get; set; }
        public enLinkEventType EventType { get; set; }
        public bool DataRefresh { get; set; }
        public string ActivateCell { get; set; }
        public string MacroName { get; set; }
        public string RowLinkCell { get; set; }
        public string ColLinkCell { get; set; }
        public string EventArea { get; set; }

        #region Constructors
        #endregion

        #region Functions
        public void Dispose()
        {
        }
        public static HyperlinkModel Deserialize(XmlReader reader)
        {
            HyperlinkModel model = new HyperlinkModel();
            model.BaseCell = reader.GetAttribute("BaseCell");
            // Attributes are read without moving the reader. A missing ActionType or EventType
            // gives null, which Convert.ToInt16 turns into 0. A non-numeric value throws
            // FormatException, and one outside -32768..32767 throws OverflowException. A missing
            // DataRefresh likewise becomes false, while missing string attributes stay null.
            model.ActionType = (enLinkActionType)(Convert.ToInt16(reader.GetAttribute("ActionType")));
            model.EventType = (enLinkEventType)(Convert.ToInt16(reader.GetAttribute("EventType")));
            model.DataRefresh = Convert.ToBoolean(reader.GetAttribute("DataRefresh"));
            model.ActivateCell = reader.GetAttribute("ActivateCell");
            model.MacroName = reader.GetAttribute("MacroName");
            model.RowLinkCell = reader.GetAttribute("RowLinkCell");
            model.ColLinkCell = reader.GetAttribute("ColLinkCell");
            model.EventArea = reader.GetAttribute("EventArea");

            return model;
        }
        #endregion
    }
}
