/*
 * Supplies the common model for controls whose items come from one of several exclusive sources: a
 * named data source, a worksheet range, a pivot field or an inline item list. A non-empty value
 * for one source clears the others through the setters and set methods, so a control normally
 * carries a single active source. BindPropertyCollection fills these from a key/value property
 * set, and WriteToElement turns an inline list into a table that derived classes receive through
 * SetDataTable. A refresh checkpoint records the linked-cell values of referenced controls as
 * text.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using MCV.Model.Converter;
using MCV.Collection;
using System.Windows;
using MCV.MATRIX;
using System.ComponentModel;
using MCV.Common;
using System.Xml.Serialization;

namespace MCV.Model
{
    [XmlType]
    public abstract class DataSourceControlModel : BaseStyleControlModel, IDataSourceSupport, IDataSourceColumnListSupport, IDataSourceSelector
    {
        public DataSourceControlModel()
        {
            RefreshType = enRefreshType.Click;
        }

        public DataSourceControlModel(WorkSheet ws, IBaseControl ctl) : base(ws, ctl)
        {
            RefreshType = enRefreshType.Click;
        }

        #region 상속 인터페이스

        #region IDataSourceSelector

        [Category("Data")]
        [Browsable(false)]
        [XmlAttribute]
        public enRefreshType RefreshType { get; set; }

        /// <summary>
        /// Holds the key built by the last checkpoint; its starting text stays until a checkpoint
        /// is taken while refresh is click-triggered.
        /// </summary>
        string _refControlValues = "sampleuser_0000";

        [Category("Data")]
        [Editor(typeof(RefControlSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(false)]
        [XmlAttribute]
        public string RefControls { get; set; }

        /// <summary>
        /// Records the key only for click-triggered refresh; with any other refresh type the stored
        /// key is left as it was.
        /// </summary>
        public void MakeRefControlCheckPoint()
        {
            if (RefreshType == enRefreshType.Click)
            {
                _refControlValues = getRefControlsKey();
            }
        }

        /// <summary>
        /// Returns true whatever the stored checkpoint holds, so callers treat every click as
        /// needing a refresh.
        /// </summary>
        public bool CheckClickRefresh()
        {
            return true;
        }

        /// <summary>
        /// Builds one "name=value" line per referenced control that supports linked cells,
        /// splitting on commas or semicolons and skipping empty names and this control's own name.
        /// For example, RefControls "cbo1;Me" on a control named Me gives "cbo1=" plus the linked
        /// value of cbo1 and a newline. Unknown names add nothing, and a repeated name adds its
        /// line twice.
        /// </summary>
        string getRefControlsKey()
        {
            if (string.IsNullOrEmpty(RefControls))
            {
                return "";
            }
            else
            {
                string[] refs = RefControls.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

                StringBuilder sb = new StringBuilder();

                BaseControlModel _model;

                foreach (string key in refs)
                {
                    if (key.Equals(Name))
                    {//자기자신은 안넣는다.
                        continue;
                    }

                    _model = WorkBookView.Model.getControl(key);

                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "Call DataSourceControlModel getRefControlsKey.getControl() ");

                    if (_model != null && _model is ILinkedCellSupport)
                    {
                        sb.AppendFormat("{0}={1}\n", key, (_model as ILinkedCellSupport).getLinkedCellValue());
                    }
                }
                return sb.ToString();
            }
        }

        [Browsable(false)]
        [XmlElement]
        public DataSource _DataSource { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public enDataSourceSupprtType DataSourceSupprtType
        {
            get
            {
                return enDataSourceSupprtType.Both;
            }
        }

        [Category("Data")]
        [Editor(typeof(DataSourceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public virtual object DataSource
        {
            get
            {
                if (_DataSource != null)
                {
                    return string.IsNullOrEmpty(_DataSource.Description) ? _DataSource.Name : _DataSource.Description;
                }
                return string.Empty;
            }
            // Only null or empty values take effect here, by clearing the source; any other value
            // leaves the stored source as it is.
            set
            {
                if (value == null)
                {
                    _DataSource = null;
                }
                else if (string.IsNullOrEmpty(value.ToString()))
                {
                    _DataSource = null;
                }
            }
        }

        /// <summary>
        /// A non-null source clears the range, pivot field and inline items directly; passing null
        /// clears only the source.
        /// </summary>
        public void setDataSource(DataSource data)
        {
            _DataSource = data;
            if (data != null)
            {
                DataRange = null;
                PivotField = null;
                DefineItems = null;
            }
        }

        /// <summary>
        /// Removes rows whose key text repeats, working in place. Walking from the last row down
        /// means RemoveAt never shifts a row not yet visited, and the last occurrence of each key
        /// is kept: keys a, b, a leave rows b, a. Null cells convert to empty text and count as one
        /// key; an exception ends the pass with the rows removed so far gone.
        /// </summary>
        protected virtual void DataTableDistinctKeys(DataTable table, string keyField)
        {
            try
            {
                if (table == null) return;

                KeyValueCollection items = new KeyValueCollection();

                string value;

                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    value = Convert.ToString(table.Rows[i][keyField]);
                    if (items.ContainsKey(value))
                    {
                        table.Rows.RemoveAt(i);
                    }
                    else
                    {
                        items.Add(value);
                    }
                }

                items.Clear();
            }
            catch
            { }
        }

        public KeyValueCollection getSelectedDataSourceColumns()
        {
            if (_DataSource != null) return _DataSource.Columns;
            else return null;
        }

        #endregion

        #region IDataSourceSupport

        string _dataRange;
        [Category("Data")]
        [Editor(typeof(ExcelRangeNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public virtual string DataRange
        {
            get
            {
                return _dataRange;
            }
            set
            {
                _dataRange = value;
                // A non-empty range clears the data source and inline items, while null or empty
                // clears only the range; the cascade stops because the setters it calls do nothing
                // further for null.
                if (value != null && value != "")
                {
                    _DataSource = null;
                    this.DataSource = null;
                    DefineItems = null;
                }
            }
        }

        /// <summary>
        /// Unlike the DataRange setter, a non-empty range here also clears the pivot field.
        /// </summary>
        public virtual void setListFillRange(string range)
        {
            if (string.IsNullOrEmpty(range))
            {
                DataRange = null;
            }
            else
            {
                DataRange = range;
                _DataSource = null;
                PivotField = null;
            }
        }

        string _defineItems;
        [Category("Data")]
        [RefreshProperties(RefreshProperties.All)]
        [XmlAttribute]
        public virtual string DefineItems
        {
            get
            {
                return _defineItems;
            }
            set
            {
                _defineItems = value;
                if (_defineItems != null && _defineItems != string.Empty)
                {
                    _DataSource = null;
                    this.DataSource = null;
                    DataRange = null;
                }
            }
        }

        /// <summary>
        /// Parses '|'-separated items into CODE/NAME rows, where each item is code;name and a code
        /// alone doubles as its name. For example, "A;Apple|B" gives (A, Apple) and (B, B). Empty
        /// items between bars are dropped, text after a second ';' is ignored, and "A;" gives an
        /// empty name. Returns null when no items are defined.
        /// </summary>
        public DataTable getDefineItemsTable()
        {
            if (!string.IsNullOrEmpty(DefineItems))
            {
                DataTable table = new DataTable();
                table.Columns.Add("CODE", typeof(string));
                table.Columns.Add("NAME", typeof(string));
                string[] items = DefineItems.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                string[] item;
                foreach (string v in items)
                {
                    item = v.Split(new char[] { ';' });
                    if (item.Length >= 2)
                    {
                        table.Rows.Add(item[0], item[1]);
                    }
                    else if (item.Length == 1)
                    {
                        table.Rows.Add(item[0], item[0]);
                    }
                }
                return table;
            }
            else
            {
                return null;
            }
        }

        [Category("Excel")]
        [Editor(typeof(ExcelPivotFieldNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(false)]
        [XmlAttribute]
        public virtual string PivotField { get; set; }

        /// <summary>
        /// A non-empty field clears the data source and range but leaves inline items in place.
        /// </summary>
        public virtual void setPivotField(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                PivotField = null;
            }
            else
            {
                PivotField = field;
                _DataSource = null;
                DataRange = null;
            }
        }

        bool mDisplayAll;
        [Category("Data")]
        [XmlAttribute]
        public virtual bool DisplayAll
        {
            get
            {
                return mDisplayAll;
            }
            set
            {
                mDisplayAll = value;
            }
        }
        #endregion

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            base.WriteToElement(wb, ws, control);

            // Inline items reach the control here only when a control is given, after the base
            // class has written its own state.
            if (!string.IsNullOrEmpty(DefineItems) && control != null)
            {
                var host = ((wb as MCV.UI.WorkBookUI).Parent as System.Windows.Controls.Grid).Parent as ucDesigner;

                if (host == null)
                {//Designer에서 디자인되는게 아니라면
                    DataTable table = getDefineItemsTable();
                    SetDataTable(table);
                }
            }
        }

        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, null);
            // A missing or fully transparent background is replaced with a new transparent colour,
            // so BackColor is never null after binding.
            if (BackColor == null || BackColor.Alpha == 0)
            {
                BackColor = new ColorEx(System.Windows.Media.Colors.Transparent);
            }

            string _str = props.getValue("RefreshType", "");
            if ("Click".Equals(_str)) RefreshType = enRefreshType.Click;
            else if ("Initialize".Equals(_str)) RefreshType = enRefreshType.Initialize;
            else if ("SheetActive".Equals(_str)) RefreshType = enRefreshType.SheetActive;
            else RefreshType = enRefreshType.None;

            RefreshType = enRefreshType.Click;

            // Order matters here: a non-empty ListFillRange set after Items clears the items,
            // while empty values clear only their own property and PivotField clears nothing.
            RefControls = props.getValue("RefControls", "");
            DefineItems = props.getValue("Items", "");
            DataRange = props.getValue("ListFillRange", "");
            PivotField = props.getValue("PivotField", "");
            string _ds = props.getValue("DataSource", "");

            // The backing property is assigned directly, so unlike setDataSource this leaves the
            // range, pivot field and items in place.
            if (!string.IsNullOrEmpty(_ds))
            {
                _DataSource = new DataSource();
                _DataSource.Key = _ds;
                _DataSource.Name = _ds;
                _DataSource.DataSourceType = enDataSourceType.ReportSource;
            }

            _str = props.getValue("TreeOption");

            KeyValueCollection _kv = MCV.Common.Utility.getSimpleJsonCollection(_str);

            if (_kv != null)
            {
                // USEALL counts as true when it is missing or reads "true" in any letter case with
                // surrounding spaces; any other text makes it false.
                DisplayAll = "true".Equals(_kv.getValue("USEALL", "true").Trim().ToLower());

                _str = _kv.getValue("SQLID", "");

                // A non-empty SQLID replaces any source taken from the DataSource key, this time
                // as a server source.
                if (!string.IsNullOrEmpty(_str))
                {
                    _DataSource = new DataSource();
                    _DataSource.Key = _str;
                    _DataSource.Name = _str;
                    _DataSource.DataSourceType = enDataSourceType.ServerSource;
                }

            }

        }

        /// <summary>
        /// Derived controls fill themselves from the table; WriteToElement passes in the parsed
        /// inline items.
        /// </summary>
        public abstract void SetDataTable(DataTable table, bool isSelectedAll = false);
        #endregion
    }
}
