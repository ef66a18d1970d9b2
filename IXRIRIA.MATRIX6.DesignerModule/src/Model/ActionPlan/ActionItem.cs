using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using ParamItem = IXRIRIA.MATRIX6.DesignerModule.Common.ParamItem;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// One action of an event (refresh, clear, copy, macro call, ...): its values are kept as named
    /// parameters (serialised), Execute runs it on the workbook of the view model.
    /// </summary>
    [DataContract]
    public abstract class ActionItem : INotifyPropertyChanged, ICloneable, IDisposable
    {
        private bool _isFocus;
        private bool _editMode;

        [DataMember]
        public List<ParamItem> Params { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public bool IsFixed { get; set; }

        /// <summary>True when Execute returns before the action ends (OnExecuteComplete tells the end).</summary>
        [XmlIgnore]
        public bool ASyncExecute { get; set; }

        public virtual string HelpText { get { return ""; } }

        [XmlIgnore]
        public bool IsFocus
        {
            get { return _isFocus; }
            set { _isFocus = value; NotifyPropertyChanged("IsFocus"); }
        }

        [XmlIgnore]
        public bool EditMode
        {
            get { return _editMode; }
            set { _editMode = value; NotifyPropertyChanged("EditMode"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>Raised with the book's file arguments when the action has run.</summary>
        public event EventHandler<MatrixFileArgs> OnExecuteComplete;

        protected ActionItem()
        {
            Params = new List<ParamItem>();
        }

        public virtual object Execute(BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            return null;
        }

        public virtual void Cancel()
        {
        }

        /// <summary>Lets go of the Excel objects the action holds (the handlers of its completion).</summary>
        public virtual void Dispose()
        {
            OnExecuteComplete = null;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>Takes the range objects again from the stored addresses.</summary>
        public virtual void SyncRangeObjectFromAddress(Microsoft.Office.Interop.Excel.Application xlapp)
        {
        }

        /// <summary>Stores the addresses of the range objects being edited.</summary>
        public virtual void SyncAddressFromRangeObject()
        {
        }

        protected void RaiseOnExecuteComplete(MatrixFileArgs args)
        {
            OnExecuteComplete?.Invoke(this, args);
        }

        protected void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private ParamItem FindParam(string key)
        {
            if (Params == null) Params = new List<ParamItem>();
            return Params.Find(p => p.Key == key);
        }

        public string getParamString(string key, string defaultValue)
        {
            var p = FindParam(key);
            return p == null || p.Value == null ? defaultValue : p.Value;
        }

        public bool getParamBoolean(string key, bool defaultValue)
        {
            bool value;
            var p = FindParam(key);
            return p != null && bool.TryParse(p.Value, out value) ? value : defaultValue;
        }

        public int getParamInt(string key, int defaultValue)
        {
            int value;
            var p = FindParam(key);
            return p != null && int.TryParse(p.Value, out value) ? value : defaultValue;
        }

        public void setParam(string key, object value)
        {
            var p = FindParam(key);
            string text = value == null ? null : Convert.ToString(value);
            if (p == null) Params.Add(new ParamItem { Key = key, Value = text });
            else p.Value = text;
            NotifyPropertyChanged(key);
        }
    }
}
