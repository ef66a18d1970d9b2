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
    }

    [DataContract]
    public class ShapeElement : ActionElementBase
    {
        public ShapeElement(string id, string name) : base(id, name, enElementType.Shape, new LButtonClickEvent()) { }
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
    }

    [DataContract]
    public class RefreshButtonElement : ControlElement
    {
        public RefreshButtonElement(string id, string name) : base(id, name)
        {
            ControlType = iMETA.enControlType.RefreshButton;
        }
    }

    /// <summary>The element the action list view edits (the actions of one event).</summary>
    [DataContract]
    public class ActionPlanItemElement : ActionElementBase
    {
        public ActionPlanItemElement(string name) : base(name, name, enElementType.None) { }
    }
}
