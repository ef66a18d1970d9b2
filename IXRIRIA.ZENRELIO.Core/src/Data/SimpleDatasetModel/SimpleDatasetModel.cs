/*
 * Holds the editable description of a dataset: its query strings, database connection fields,
 * output settings and column list, with change notification for data binding. Every property
 * setter except RepoProperty and DataOnly raises PropertyChanged. The string setters and DBMSType
 * also raise ValueChanged with the old and new value when a handler is attached and the value
 * really changes. Copies come from either the copy constructor or Clone, which carry over
 * different members, and IsEqual compares two datasets through their JSON text. MakeDatasetName
 * picks a name that does not clash with the names already in a collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel
{
    /// <summary>
    /// Describes one column; only the members marked DataMember take part in data-contract
    /// serialization, and a new field starts enabled because isEnabled defaults to true.
    /// </summary>
    [DataContract]
    public class SimpleFieldModel
    {
        [DataMember]
        public int Index { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
        bool isEnabled = true;

        public SimpleFieldModel() { }
        public SimpleFieldModel(String  name)
        {
            Name = name;
        }       
    }


    public class SimpleDataset : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Signature of ValueChanged: the changed property as an enPropertyType, then its previous
        /// value and its new value.
        /// </summary>
        public delegate void PropertyValueChangedEvent(enPropertyType objType, object oldValue, object newValue);
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised only by the setters that compare old and new values, and only when they differ;
        /// unlike PropertyChanged, Clone copies its handlers to the clone.
        /// </summary>
        public event PropertyValueChangedEvent ValueChanged = null;


        /// <summary>
        /// Neither constructor sets this and neither copy path copies it, so a new or copied
        /// dataset has a null Fields collection.
        /// </summary>
        public ObservableCollection<SimpleFieldModel> Fields { get; set; }

        bool running = false;
        public bool IsRunning { get { return running; } set { running = value; OnPropertyChanged("IsRunning"); } }

        enDataType data_type = enDataType.DT_NONE;
        public enDataType DataType { get { return data_type; } set { data_type = value; OnPropertyChanged("DatasetType"); } }

        string code = string.Empty;
        public string Code 
        { 
            get { return code; } 
            set 
            { 
                // The comparison ignores case. Changing "abc" to "ABC" stores the new text and
                // raises PropertyChanged but not ValueChanged, and the same rule holds in each
                // string setter below.
                if(string.Compare(code, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = code;
                    code = value;
                    OnPropertyChanged("Code");
                    // ValueChanged fires after the field is updated and after PropertyChanged, so
                    // a handler that reads Code already sees the new value.
                    ValueChanged(enPropertyType.enCode, oldValue, code);
                }
                else
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            } 
        }

        string name = string.Empty;
        public string Name 
        { 
            get { return name; } 
            set 
            {
                if(string.Compare(name, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = name;
                    name = value;
                    OnPropertyChanged("Name");
                    ValueChanged(enPropertyType.enName, oldValue, name);
                }
                else
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            } 
        }
        string queryString = string.Empty;
        public string QueryString 
        { 
            get { return queryString; } 
            set 
            { 
                if(string.Compare(queryString, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = queryString;
                    queryString = value;
                    OnPropertyChanged("QueryString");
                    ValueChanged(enPropertyType.enQueryString, oldValue, queryString);
                }
                else
                {
                    queryString = value;
                    OnPropertyChanged("QueryString");
                }
            } 
        }
        string bindQueryString = string.Empty;
        public string BindQueryString 
        { 
            get { return bindQueryString; } 
            set 
            { 
                if(string.Compare(bindQueryString, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = bindQueryString;
                    bindQueryString = value;
                    OnPropertyChanged("BindQueryString");
                    ValueChanged(enPropertyType.enBindQueryString, oldValue, bindQueryString);

                }
                else
                {
                    bindQueryString = value;
                    OnPropertyChanged("BindQueryString");
                }
            } 
        }
        string dbms_code = string.Empty;
        public string DBMSCode 
        {
            get { return dbms_code; } 
            set
            {
                if(string.Compare(dbms_code, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = dbms_code;
                    dbms_code = value;
                    OnPropertyChanged("DBMSCode");
                    ValueChanged(enPropertyType.enDBMSCode, oldValue, dbms_code);
                }
                else
                {
                    dbms_code = value;
                    OnPropertyChanged("DBMSCode");
                }
            }
        }
        string dbms_name = string.Empty;
        public string DBMSName 
        {
            get { return dbms_name; } 
            set 
            {
                if(string.Compare(dbms_name, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = dbms_name;
                    dbms_name = value;
                    OnPropertyChanged("DBMSName");
                    ValueChanged(enPropertyType.enDBMSName, oldValue, dbms_name);
                }
                else
                {
                    dbms_name = value;
                    OnPropertyChanged("DBMSName");
                }
            }
        }
        string dbms_sid = string.Empty;
        public string DBMSSID 
        { 
            get { return dbms_sid; } 
            set
            {
                if(string.Compare(dbms_sid, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = dbms_sid;
                    dbms_sid = value;
                    OnPropertyChanged("DBMSSID");
                    ValueChanged(enPropertyType.enDBMSSID, oldValue, dbms_sid);
                }
                else
                {
                    dbms_sid = value;
                    OnPropertyChanged("DBMSSID");
                }
            }
        }
        string dbms_uid = string.Empty;
        public string DBMSUID 
        {
            get { return dbms_uid; } 
            set
            {
                if(string.Compare(dbms_uid, value, true) != 0  && ValueChanged != null)
                {
                    string oldValue = dbms_uid;
                    dbms_uid = value;
                    OnPropertyChanged("DBMSUID");
                    ValueChanged(enPropertyType.enDBMSUID, oldValue, dbms_uid);
                }
                else
                {
                    dbms_uid = value;
                    OnPropertyChanged("DBMSUID");
                }
            }
        }
        string dbms_oid = string.Empty;
        public string DBMSOID 
        { 
            get { return dbms_oid; } 
            set
            {
                if(string.Compare(dbms_oid, value, true) != 0 && ValueChanged != null)
                {
                    string oldValue = dbms_oid;
                    dbms_oid = value;
                    OnPropertyChanged("DBMSOID");
                    ValueChanged(enPropertyType.enDBMSOID, oldValue, dbms_oid);
                }
                else
                {
                    dbms_oid = value;
                    OnPropertyChanged("DBMSOID");
                }
            }
        }
        /// <summary>
        /// Defaults to 1; unlike the string properties it is compared exactly, so any different
        /// number raises ValueChanged.
        /// </summary>
        int dbms_type = 1;
        public int DBMSType
        {
            get { return dbms_type; }
            set
            {
                if(dbms_type != value && ValueChanged != null)
                {
                    int oldValue = dbms_type;
                    dbms_type = value;
                    OnPropertyChanged("DBMSType");
                    ValueChanged(enPropertyType.enDBMSType, oldValue, dbms_type);
                }
                else
                {
                    dbms_type = value;
                    OnPropertyChanged("DBMSType");
                }
            }
        }
        enOutputType output_type = enOutputType.OT_NONE;
        public enOutputType OutputType { get { return output_type; } set { output_type = value; OnPropertyChanged("OutputType"); } }

        string output_location = string.Empty;
        public string OutputLocation { get { return output_location; } set { output_location = value; OnPropertyChanged("OutputLocation"); } }

        string meta_xml = string.Empty;
        public string MetaXML { get { return meta_xml; } set { meta_xml = value; OnPropertyChanged("MetaXML"); } }

        RepositoryProperty repProperty = null;
        /// <summary>
        /// Both copy paths share this object by reference, and setting it raises no
        /// PropertyChanged.
        /// </summary>
        public RepositoryProperty RepoProperty { get { return repProperty; } set { repProperty = value; } }

        bool dataonly = true;
        /// <summary>
        /// Setting this also raises no change notification.
        /// </summary>
        public bool DataOnly { get { return dataonly; } set { dataonly = value; } }
        
        /// <summary>
        /// Every new instance gets a generated Code, and the copy constructor keeps it instead of
        /// taking the source's Code.
        /// </summary>
        public SimpleDataset()
        {
            Code = MTXEncoder.GetUniqueKey("DS");
            OutputType = enOutputType.OT_NONE;
        }
        /// <summary>
        /// Copies settings through the setters while ValueChanged is still null, so only
        /// PropertyChanged fires. Code, OutputType, OutputLocation, Fields and the event handlers
        /// are not taken from item.
        /// </summary>
        public SimpleDataset(SimpleDataset item) : this()
        {
            DataType = item.DataType;
            Name = item.Name;
            QueryString = item.QueryString;
            BindQueryString= item.BindQueryString;
            DBMSCode = item.DBMSCode;
            DBMSName = item.DBMSName;
            DBMSSID = item.DBMSSID;
            DBMSUID = item.DBMSUID;
            DBMSOID= item.DBMSOID;
            DBMSType = item.DBMSType;
            MetaXML = item.MetaXML;
            RepoProperty = item.RepoProperty;
            DataOnly = item.DataOnly;
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Makes a copy that keeps the source's Code, OutputType and ValueChanged handlers, but not
        /// OutputLocation, Fields, IsRunning or the PropertyChanged handlers.
        /// </summary>
        public object Clone()
        {
            SimpleDataset clone = new SimpleDataset();
            clone.DataType = DataType;
            clone.Code = Code;
            clone.Name = Name;
            clone.QueryString = QueryString;
            clone.BindQueryString = BindQueryString;
            clone.DBMSCode = DBMSCode;
            clone.DBMSName = DBMSName;
            clone.DBMSSID = DBMSSID;
            clone.DBMSUID = DBMSUID;
            clone.DBMSOID = DBMSOID;
            clone.DBMSType = DBMSType;
            clone.OutputType = OutputType;
            clone.MetaXML = MetaXML;
            clone.RepoProperty = RepoProperty;
            clone.DataOnly = DataOnly;

            // The handlers are attached last, so none of the setter calls above raise
            // ValueChanged; after this the source and the clone notify the same handlers.
            clone.ValueChanged = ValueChanged; //event
            return clone;
        }
        /// <summary>
        /// Lets outside code check whether any ValueChanged handler is attached, since an event
        /// cannot be read from outside its class.
        /// </summary>
        public bool IsValueChangedEvent()
        {
            if(ValueChanged == null) return false;
            return true;
        }
        
        /// <summary>
        /// Two datasets count as equal when their Json.NET serializations match while ignoring
        /// case. All public property values take part, including Fields, IsRunning and
        /// RepoProperty, so "Sales" equals "SALES". Any serialization failure yields false.
        /// </summary>
        public bool IsEqual(SimpleDataset destItem)
        {
            bool isEqual = false;

            try
            {
                string serializeString1 = JsonConvert.SerializeObject(this);
                string serializeString2 = JsonConvert.SerializeObject(destItem);
                if(string.Compare(serializeString1, serializeString2, true) == 0)
                {
                    isEqual = true;
                }
            }
            catch{}

            return isEqual;
        }

        /// <summary>
        /// Returns name unchanged when no dataset in collection has it, ignoring case. Otherwise it
        /// appends a parenthesised number one higher than the highest in use: with "Sales",
        /// "Sales(1)" and "Sales(3)" present it returns "Sales(4)". An exception anywhere yields an
        /// empty string.
        /// </summary>
        public static string MakeDatasetName(string name, Collection<SimpleDataset> collection)
        {
            string newname = string.Empty;
            try
            {
                List<SimpleDataset> list = new List<SimpleDataset>(collection);

                SimpleDataset exist = list.Find(delegate(SimpleDataset dataset)
                {
                    bool found = false;
                    if(string.Compare(dataset.Name, name, true) == 0) found = true;
                    return found;
                }
                );

                if(exist == null)
                {
                    newname = name;
                }
                else
                {
                    List<SimpleDataset> matchList = new List<SimpleDataset>();
                    // Only names that end in name followed by a parenthesised number count here,
                    // and this regex match is case-sensitive.
                    matchList = list.FindAll(delegate(SimpleDataset dataset)
                    {
                        string parttern = string.Format($"({name}\\([0-9]+\\))$");
                        return Regex.IsMatch(dataset.Name, parttern);
                    });

                    if(matchList.Count == 0)
                    {
                        // The base name exists but no numbered form does, so numbering starts at
                        // 1.
                        newname = string.Format($"{name}(1)");
                    }
                    else
                    {
                        //다음 counter 설정.
                        List<int> ncArray = new List<int>(10);
                        foreach(SimpleDataset dataset in matchList)
                        {
                            // Keeps only the digits of the whole name, so "Sales(3)" gives 3; a
                            // name with no digits counts as 0.
                            string numOnly = Regex.Replace(dataset.Name, @"\D", "");
                            if(string.IsNullOrEmpty(numOnly)) numOnly = "0";
                            ncArray.Add(int.Parse(numOnly));
                        }
                        newname = string.Format($"{name}({ncArray.Max() + 1})");
                    }
                }
            }
            catch(Exception) { }

            return newname;
        }
    }
}
