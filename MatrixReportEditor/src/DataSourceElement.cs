using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// A data source of the report document: Key is its id, Value (Caption) its name, with the SQL, its
    /// connection, parameters and result columns as the document's DataSources/Data element holds them.
    /// </summary>
    [ComVisible(false)]
    public class DataSourceElement : KeyValueItem
    {
        public DataSourceElement(string key, string value) : base(key, value)
        {
            SQL = "";
            MetaViewInfo = "";
            Params = new KeyValueCollection();
            Columns = new KeyValueCollection();
        }

        public string Caption
        {
            get { return this.Value; }
            set
            {
                this.Value = value;
                if (OnTextPropertieChange != null) OnTextPropertieChange(this, new TextPropertieChangeArgs("Caption", value));
            }
        }

        public string SQL { get; set; }

        /// <summary>The editor text of the data source: its SQL.</summary>
        public string ScriptText
        {
            get { return SQL; }
            set { SQL = value; }
        }

        public string ConnectionCode { get; set; }
        /// <summary>QueryParamItem entries by parameter name (":name").</summary>
        public KeyValueCollection Params { get; set; }
        /// <summary>Result column name to "Numeric" or "String".</summary>
        public KeyValueCollection Columns { get; set; }
        public bool Encrypted { get; set; }
        public bool UseCache { get; set; }
        public bool UseMeta { get; set; }
        public bool UseServerDataSource { get; set; }
        public int MetaSQLExecuteType { get; set; }
        public string MetaViewInfo { get; set; }

        public event EventHandler<TextPropertieChangeArgs> OnTextPropertieChange;

        /// <summary>Tells the followers of PropertyChanged that the columns (and parameters) were read again.</summary>
        public void Update()
        {
            OnPropertyChanged("Columns");
        }
    }
}
