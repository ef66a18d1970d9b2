/*
 * Wraps a ComboBoxBaseModel so a property grid can show its data settings as an expandable object
 * in the Data category. ValueColumnName and DisplayColumnName read and write straight through to
 * the wrapped model, so an edit in the grid changes that model at once and nothing is stored here.
 * DataSourceName reports the wrapped model's DataSource as text.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using MCV.MATRIX;
using MCV.Common;
using MCV.Controls;
using MCV.Model.Converter;

namespace MCV.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlType()]
    public class DataSourceModel
    {
        #region メンバー変数

        /// <summary>
        /// メンバー変数
        /// </summary>
        private ComboBoxBaseModel _model;


        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model"></param>
        public DataSourceModel(ComboBoxBaseModel model)
        {
            // The model is kept by reference and must not be null, because every property
            // dereferences it without a check.
            _model = model;
        }

        /// <summary>
        /// 値列名
        /// </summary>
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute()]
        public virtual string ValueColumnName
        {
            get
            {
                // Each read goes to the wrapped model, so the grid always shows that model's
                // current value.
                return _model.ValueColumnName;
            }
            set
            {
                _model.ValueColumnName = value;
            }
        }

        /// <summary>
        /// 表示列名
        /// </summary>
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute()]
        public virtual string DisplayColumnName
        {
            get
            {
                return _model.DisplayColumnName;
            }
            set
            {
                _model.DisplayColumnName = value;
            }
        }

        /// <summary>
        /// データソース名
        /// </summary>
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute()]
        public virtual string DataSourceName
        {
            get
            {
                // The name is the wrapped model's DataSource text, or null while DataSource
                // is not set.
                return _model.DataSource == null ? null : _model.DataSource.ToString();
            }
            set
            {
            }
        }
    }
}
