using System;
using System.Activities;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// An event of an element (open, sheet activate, click, ...) with the actions it runs, or with
    /// its workflow (XAML kept in WorkFlowXML, read into Builder).
    /// </summary>
    [DataContract]
    public abstract class ActionEvent
    {
        private ActivityBuilder _builder;
        private string _workFlowXML;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public enActionEvent EventType { get; set; }

        [DataMember]
        public ObservableCollection<ActionItem> Actions { get; set; }

        [DataMember]
        public string WorkFlowXML
        {
            get { return _workFlowXML; }
            set { _workFlowXML = value; _builder = null; }
        }

        [XmlIgnore]
        public ActivityBuilder Builder
        {
            get
            {
                if (_builder == null && !string.IsNullOrEmpty(_workFlowXML)) _builder = ActibityBuilderEx.DeSerialize(_workFlowXML);
                return _builder;
            }
            set { _builder = value; }
        }

        protected ActionEvent(enActionEvent type, string name)
        {
            EventType = type;
            Name = name;
            Actions = new ObservableCollection<ActionItem>();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Actions = new ObservableCollection<ActionItem>();
        }

        /// <summary>The first action of the given type, or null.</summary>
        public ActionItem GetAction(Type actionType)
        {
            return Actions == null ? null : Actions.FirstOrDefault(a => a != null && actionType.IsInstanceOfType(a));
        }
    }

    [DataContract]
    public class OpenDocumentCompleteEvent : ActionEvent
    {
        public OpenDocumentCompleteEvent() : base(enActionEvent.OpenDocumentComplete, "OpenDocumentComplete") { }
    }

    [DataContract]
    public class SheetActivateEvent : ActionEvent
    {
        public SheetActivateEvent() : base(enActionEvent.SheetActivate, "SheetActivate") { }
    }

    [DataContract]
    public class LButtonClickEvent : ActionEvent
    {
        public LButtonClickEvent() : base(enActionEvent.LButtonClick, "LButtonClick") { }
    }

    [DataContract]
    public class DoubleClickEvent : ActionEvent
    {
        public DoubleClickEvent() : base(enActionEvent.LButtonDoubleClick, "LButtonDoubleClick") { }
    }

    [DataContract]
    public class DataRefreshClick : ActionEvent
    {
        public DataRefreshClick() : base(enActionEvent.DataRefreshClick, "DataRefreshClick") { }
    }

    [DataContract]
    public class ControlValueChangeEvent : ActionEvent
    {
        public ControlValueChangeEvent() : base(enActionEvent.None, "ControlValueChange") { }
    }
}
