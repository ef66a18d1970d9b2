/*
 * Acts as the host view for a condition viewer that runs inside a plugin, using the plugin model
 * for settings, the database connection and a command channel to the host. The constructor
 * deserializes the dataset definitions once into _datasets, which getDataSourceList and the two
 * update methods then read. Calls that need data from the host go through InvokeCommand: it sends
 * a command through the model and, when a reply is wanted, opens an inbound named pipe and waits
 * for the host to write the result. Replies that carry lists come back as XML and are deserialized
 * by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Pipes;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using MCV.MATRIX;
using MCV.Model;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    public class belveLiaConditionViewer : IControlHostView
    {
        #region private attributes...

        /// <summary>
        /// Section name passed to every MTXTrace.WriteLog call in this class, so all of its log
        /// lines are grouped under one module.
        /// </summary>
        private const string ModuleSectionName = "i-MATRIX.DesignerModule";

        /// <summary>
        /// InvokeCommand listens on a pipe with this name for replies, so the host must write its
        /// answer to the same name.
        /// </summary>
        private const string PluginHostPipeName = "P_PLUGINHOST";

        /// <summary>
        /// Supplies the settings, the connection, the dataset XML and the SendCommand channel; it
        /// is set once in the constructor and read by almost every member.
        /// </summary>
        IPluginModel _model;

        /// <summary>
        /// Dataset definitions built from _model.DatasetXML; the update methods look entries up by
        /// IDataSource.Name.
        /// </summary>
        DatasetCollection _datasets;

        #endregion

        #region public Properties...

        /// <summary>
        /// Each of these properties reads _model.Property on every access, so the values follow the
        /// model rather than being cached here.
        /// </summary>
        public int GetCalendarWeeklyDefineDay
        {
            get { return _model.Property.CalendarWeeklyDefineDay; }
        }

        public bool HidePrevSheetConditionControl
        {
            get { return _model.Property.HidePrevSheetConditionControl; }
        }

        public bool IsDesignerMode
        {
            get { return _model.Property.IsDesignerMode; }
        }

        public bool ShowConditionViewerScrollBar
        {
            get { return _model.Property.ShowConditionViewerScrollBar; }
        }

        #endregion

        public bool IsRuntimeDesign { set; get; }

        public object propertyWindow { get; set; }
        public object propertyWPFWindow { get; set; }

        #region constructor...
        /// <summary>
        /// The model is stored before deserialization, so if DatasetXML cannot be parsed the
        /// exception is only logged, _model is still set and _datasets stays null.
        /// </summary>
        public belveLiaConditionViewer(IPluginModel pluginModel)
        {
            try
            {
                _model = pluginModel;
                _datasets = DatasetCollection.Deserialize(_model.DatasetXML, null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }
        }

        #endregion

        public List<string> getVariables()
        {
            return null;
        }

        public object getConnection()
        {
            // Hands back whatever connection object the model's properties provide, untyped, for
            // the caller to cast.
            return _model.Property.GetMatrixConnection();
        }

        public List<IRangeValue> getRangeValues(List<String> rangeNames)
        {
            List<IRangeValue> list = new List<IRangeValue>();

            return list;
        }

        public string getRangeValue(string rangeName)
        {
            string rngValue = "";

            return rngValue;
        }

        public bool setRangeValues(List<IRangeValue> rangeValues)
        {
            return true;
        }

        /// <summary>
        /// Builds one DataSource per dataset, copying its connection code and source SQL. The first
        /// constructor argument is the dataset's Code and the second its Name.
        /// </summary>
        public List<IDataSource> getDataSourceList()
        {
            List<IDataSource> list = new List<IDataSource>();
            foreach (var item in _datasets)
            {
                DataSource ds = new DataSource(item.Value.Code, item.Value.Name);
                ds.ConnectionCode = item.Value.ConnectionCode;
                ds.SQL = item.Value.SourceSQL;

                // Type mapping: a dataset whose SourceType is iMETA becomes a PARSE source, and
                // any other type becomes SELECT.
                if (item.Value.SourceType == Model.enDataSourceType.iMETA) 
                    ds.DataSourceType = MCV.Model.enDataSourceType.PARSE;
                else 
                    ds.DataSourceType = MCV.Model.enDataSourceType.SELECT;

                list.Add(ds);
            }

            return list;
        }

        /// <summary>
        /// Looks the requested source up in _datasets, has the host bind its SQL, and passes the
        /// filled DataSource to the callback. Returns true only once the callback has returned. An
        /// unknown name returns false without calling the callback, and any exception is logged and
        /// also gives false.
        /// </summary>
        public bool UpdateDataSource(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            bool sent = false;
            try
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.USER,
                    string.Format("UpdateDataSource Start:{0}", ds.Name));

                DataSource src = new DataSource(ds.Name, ds.Description);

                if (_datasets.ContainsKey(ds.Name))
                {
                    DatasetModel dataset = _datasets[ds.Name];

                    // The stored SQL is sent with the BindSQLText command, and the host's reply
                    // over the pipe becomes the SQL. InvokeCommand returns an empty string on its
                    // own errors, and that empty string is then used as the SQL.
                    var sql = InvokeCommand("BindSQLText", new object[] { dataset.SourceSQL}, true, int.MaxValue);

                    #region iMETA office을 위한 추가 
                    src.SQL = sql;
                    src.ConnectionCode = dataset.ConnectionCode;
                    // The source type comes from the caller's ds, not from the dataset's
                    // SourceType as in getDataSourceList.
                    src.DataSourceType = ds.DataSourceType;
                    #endregion

                    MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.USER,
                    string.Format("UpdateDataSource SQL:{0}", sql));

                    action.Invoke(
                                src,
                                tag,
                                true,
                                string.Empty);
                    // This is set only after the callback returns, so an exception thrown inside
                    // the callback leaves the result false.
                    sent = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return sent;
        }

        /// <summary>
        /// Follows the same lookup, bind and callback steps as UpdateDataSource, but it writes no
        /// start or SQL log lines and reports no result.
        /// </summary>
        public void UpdateDataSourceDistinct(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            try
            {
                DataSource src = new DataSource(ds.Name, ds.Description);
                if (_datasets.ContainsKey(ds.Name))
                {
                    DatasetModel dataset = _datasets[ds.Name];

                    var sql = InvokeCommand("BindSQLText", new object[] { dataset.SourceSQL}, true, int.MaxValue);

                    #region iMETA office을 위한 추가 
                    src.SQL = sql;
                    src.ConnectionCode = dataset.ConnectionCode;
                    src.DataSourceType = ds.DataSourceType;
                    #endregion

                    action.Invoke(
                                src,
                                tag,
                                true,
                                string.Empty);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }
        }

        public DataTable getListFillRange(string range)
        {
            DataTable dt = new DataTable();

            return dt;
        }

        public List<string> getPivotFieldItems(string fieldName, bool checkedValue)
        {
            List<string> items = new List<string>();

            for (int i = 0; i < 100; i++)
            {
                items.Add(fieldName + i.ToString());
            }

            return items;
        }

        public void setPivotFieldValue(string fieldName, string fieldValue)
        {
            System.Windows.MessageBox.Show("MATRIXViewer.setPivotFieldValue(" + fieldName + "," + fieldValue + ")");
        }

        public void getExcelRange(enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action)
        {
            try
            {
                // The range type is sent as its integer value together with the previous range
                // name, and the call waits for the host's reply.
                var result = InvokeCommand("GetRefRange", new object[] { (int)type, beforeRangeName}, true, int.MaxValue);
                // The callback fires only for a non-empty reply. An empty result, whether from the
                // host or from a failed InvokeCommand, leaves the callback uncalled.
                if (string.IsNullOrEmpty(result) == false) 
                    action(tag, result);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }
        }

        /// <summary>
        /// Sends the command first, and only if isReturn is set does it create the pipe server and
        /// wait for the host to connect and write. With the defaults it returns "" as soon as the
        /// command is sent. Exceptions are logged and "" is returned.
        /// </summary>
        public string InvokeCommand(string command, object[] args, bool isReturn = false, int timeout = 3000)
        {
            var value = "";

            try
            {
                _model.SendCommand(command, args);

                if (isReturn)
                {
                    // The pipe is inbound and byte-mode, with at most one instance. A second
                    // InvokeCommand waiting at the same time cannot create a server with this
                    // name, so it fails and returns "". The using block frees the name after each
                    // reply.
                    using (NamedPipeServerStream pipeServer
                        = new NamedPipeServerStream(
                            PluginHostPipeName,
                            PipeDirection.In,
                            1,
                            PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous))
                    {
                        value = PluginHelper.WaitForConnectionEx(pipeServer, timeout);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return value;
        }

        public List<string> getWorkSheetNames()
        {
            List<string> names = null;
            try
            {
                // The host sends the list of names as XML. If deserialization throws, the error is
                // logged and null is returned.
                var str = InvokeCommand("GetWorkSheetNames", new object[0], true, int.MaxValue);
                names = Global.DeSerializeXML<List<string>>(str);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return names;
        }

        public String getActiveSheetName()
        {
            String name = null;
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return name;
        }

        public void setActiveWorkSheet(string code, string name)
        {
        }

        public void OnCommand(enCommandType type, object value)
        {
        }

        bool IControlHostView.MacroCall(string macroName, string controlName, string value)
        {
            return false;
        }

        public List<string> getExcelRangeNames()
        {
            // Starts from an empty list, so a deserialization exception returns an empty list
            // rather than the null that getWorkSheetNames gives.
            List<string> names = new List<string>();
            try
            {
                var str = InvokeCommand("GetExcelRangeNames", new object[0], true, int.MaxValue);
                names = Global.DeSerializeXML<List<string>>(str);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return names;
        }

        public List<ExcelPivotField> getPivotFieldList()
        {
            // As in getExcelRangeNames, the empty list is kept if deserializing the host's XML
            // throws.
            List<ExcelPivotField> list = new List<ExcelPivotField>();
            try
            {
                var str = InvokeCommand("GetPivotFieldList", new object[0], true, int.MaxValue);
                list = Global.DeSerializeXML<List<ExcelPivotField>>(str);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }

            return list;
        }

        public String getBindSQL(String sql)
        {
            return "";
        }

        public bool setControlValue(IRangeValue rangeValue)
        {
            return false;
        }

        public bool setRangeValue(IRangeValue rangeValue, System.Threading.AutoResetEvent wait = null)
        {
            return false;
        }

        public void ShowQueryEditor()
        {
            // This call uses the default isReturn, so no pipe is opened and nothing is waited for.
            InvokeCommand("ShowQueryEditor", new object[0]);
        }

        public object getApplication()
        {
            return null;
        }

        public void ShowPropertyWindow(bool isShow)
        {
        }

        public void setControlSize(double size)
        {
        }

        public void EnableAllMenu(bool bEnable)
        {
        }

        public bool IsReportCacheMode()
        {
            return false;
        }

        public void SheetNameChange()
        {
        }

        public bool IsViewerOpenning()
        {
            return false;
        }

        public void SetBorderStyle(String rngName)
        {
            try
            {
                // Sends the range name without waiting for a reply. InvokeCommand already logs its
                // own errors, so this catch only sees errors raised outside it.
                InvokeCommand("SetBorderStyle", new object[] { rngName });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    ModuleSectionName,
                    MTXTrace.enDebugType.ERROR,
                    ex.ToString());
            }
        }
    }
}
