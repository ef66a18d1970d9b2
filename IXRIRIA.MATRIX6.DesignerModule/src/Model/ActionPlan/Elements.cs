using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    [DataContract]
    public class FolderElement : ActionElementBase
    {
        public FolderElement(string id, string name) : base(id, name, enElementType.Folder) { }
    }

    [DataContract]
    public class BookElement : ActionElementBase
    {
        public BookElement(string id, string name) : base(id, name, enElementType.Book, new OpenDocumentCompleteEvent()) { }
    }

    [DataContract]
    public class SheetElement : ActionElementBase
    {
        public SheetElement(string id, string name) : base(id, name, enElementType.Sheet, new SheetActivateEvent()) { }

        /// <summary>The sheet of the open book (not saved).</summary>
        public Microsoft.Office.Interop.Excel.Worksheet Object { get; set; }
    }

    [DataContract]
    public class RangeElement : ActionElementBase
    {
        public RangeElement(string id, string name) : base(id, name, enElementType.Range, new LButtonClickEvent(), new DoubleClickEvent()) { }
    }

    [DataContract]
    public class NameElement : ActionElementBase
    {
        public NameElement(string id, string name) : base(id, name, enElementType.Name, new LButtonClickEvent(), new DoubleClickEvent()) { }

        /// <summary>The name of the open book (not saved).</summary>
        public Microsoft.Office.Interop.Excel.Name Object { get; set; }
    }

    [DataContract]
    public class ShapeElement : ActionElementBase
    {
        public ShapeElement(string id, string name) : base(id, name, enElementType.Shape, new LButtonClickEvent()) { }

        /// <summary>The sheet that holds the shape.</summary>
        [DataMember]
        public string SheetName { get; set; }
    }

    [DataContract]
    public class PivotTableElement : ActionElementBase
    {
        public PivotTableElement(string id, string name) : base(id, name, enElementType.PivotTable, new DoubleClickEvent()) { }
    }

    [DataContract]
    public class ControlElement : ActionElementBase
    {
        public ControlElement(string id, string name) : base(id, name, enElementType.Control, new LButtonClickEvent(), new ControlValueChangeEvent()) { }

        /// <summary>The element of a condition control (button, image, radio button or check box) with its control type.</summary>
        public ControlElement(string id, string name, MCV.Model.BaseControlModel control) : this(id, name)
        {
            if (control.Control is MCV.Controls.ButtonEx) ControlType = iMETA.enControlType.Button;
            else if (control.Control is MCV.Controls.ImageControl) ControlType = iMETA.enControlType.Image;
            else if (control.Control is MCV.Controls.RadioButtonEx) ControlType = iMETA.enControlType.RadioButton;
            else if (control.Control is MCV.Controls.CheckBoxEx) ControlType = iMETA.enControlType.CheckBox;
        }
    }

    [DataContract]
    public class RefreshButtonElement : ControlElement
    {
        public RefreshButtonElement(string id, string name) : base(id, name)
        {
            ControlType = iMETA.enControlType.RefreshButton;
        }
    }

    /// <summary>The actions of the event the action list view edits.</summary>
    public class ActionPlanItemElement
    {
        public string Name { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<ActionItem> ActionItemList { get; set; }

        public ActionPlanItemElement(string name)
        {
            Name = name;
        }

        public void AddAction(ActionItem action)
        {
            ActionItemList.Add(action);
        }

        public void RemoveAction(ActionItem action)
        {
            ActionItemList.Remove(action);
        }
    }
}
