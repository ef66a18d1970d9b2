using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.CRUD
{
    /// <summary>
    /// One step of a batch save plan: a table mapping (the Excel ranges written to TableName with
    /// DMLType) or free SQL, run on the connection ConnectionCode; its editor is kept as the tag.
    /// </summary>
    [DataContract]
    public class Execute : INotifyPropertyChanged
    {
        private string _name;
        private bool _isFocus;
        private bool _editMode;
        private object _tag;

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }

        [DataMember] public enExecutionType ExecutionType { get; set; }
        [DataMember] public enExecutionOption ExecutionOption { get; set; }
        [DataMember] public enDMLType DMLType { get; set; }
        [DataMember] public enSaveMode SaveMode { get; set; }
        [DataMember] public string TableName { get; set; }
        [DataMember] public string SQLText { get; set; }
        [DataMember] public string ConnectionCode { get; set; }
        [DataMember] public ObservableCollection<TableModel> TableList { get; set; }
        [DataMember] public bool Activated { get; set; }
        /// <summary>The name of the plan the step runs in (stamped when the plan runs).</summary>
        public string PlanName { get; set; }

        // Session values the editors use to reach the server; not saved with the plan.
        public string ServerURL { get; set; }
        public string UserCode { get; set; }
        public string Depts { get; set; }
        public string Mtxrpty { get; set; }

        public bool IsFocus
        {
            get { return _isFocus; }
            set { _isFocus = value; NotifyPropertyChanged("IsFocus"); }
        }

        public bool EditMode
        {
            get { return _editMode; }
            set { _editMode = value; NotifyPropertyChanged("EditMode"); }
        }

        public Execute()
        {
            TableList = new ObservableCollection<TableModel>();
        }

        public void SetName(string name)
        {
            Name = name;
        }

        /// <summary>The editor (UIBatchTable / UIBatchSQL) that shows this step.</summary>
        public object getTag()
        {
            return _tag;
        }

        public void setTag(object tag)
        {
            _tag = tag;
        }

        /// <summary>A copy made through the saved form (without the editor).</summary>
        public Execute Clone()
        {
            Execute copy = Util.Global.DeepClone<Execute>(this);
            copy.ServerURL = ServerURL;
            copy.UserCode = UserCode;
            copy.Depts = Depts;
            copy.Mtxrpty = Mtxrpty;
            return copy;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
