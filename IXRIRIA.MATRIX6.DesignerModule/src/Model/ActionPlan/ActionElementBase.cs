using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// A node of the action plan tree (folder, book, sheet, range, name, shape, pivot table,
    /// control): its events and the actions it supports.
    /// </summary>
    [DataContract]
    public abstract class ActionElementBase
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public enElementType Type { get; set; }

        [DataMember]
        public bool IsFixed { get; set; }

        [DataMember]
        public iMETA.enControlType ControlType { get; set; }

        [DataMember]
        public ObservableCollection<ActionEvent> Events { get; set; }

        [DataMember]
        public ObservableCollection<ActionElementBase> Childs { get; set; }

        protected ActionElementBase(string id, string name, enElementType type, params ActionEvent[] events)
        {
            ID = id;
            Name = name;
            Type = type;
            Events = new ObservableCollection<ActionEvent>(events);
            Childs = new ObservableCollection<ActionElementBase>();
        }

        /// <summary>New instances of the actions this element offers in the action selector.</summary>
        public virtual ObservableCollection<ActionItem> SupportActionList
        {
            get
            {
                return new ObservableCollection<ActionItem>(new ActionItem[]
                {
                    new RefreshAction(), new RefreshSheetAction(), new ClearAction(), new CopyPasteAction(),
                    new MacroCallAction(), new HyperLinkAction(), new HideRowColAction(), new CellInfoAction(),
                    new ExecutePlanAction(), new ActiveConditionAction()
                });
            }
        }

        /// <summary>The element's event of the given type, or null.</summary>
        public ActionEvent GetEvent(Type eventType)
        {
            return Events == null ? null : Events.FirstOrDefault(e => e != null && eventType.IsInstanceOfType(e));
        }

        /// <summary>A copy of the element with copies of its child list (the events are shared).</summary>
        public ActionElementBase Clone()
        {
            var copy = (ActionElementBase)MemberwiseClone();
            copy.Childs = new ObservableCollection<ActionElementBase>(Childs);
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
