/*
 * View model that filters a DataView by free text. Setting SearchText builds a RowFilter that
 * matches the text anywhere in any string column, then notifies bindings of both the view and the
 * text. DefaultView must be assigned before a non-empty search, since the filter is built from its
 * table's columns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Text;
using IXRIRIA.ZENRELIO.Core.Util;
namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    public class DataGridViewModel : INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _searchText = string.Empty;
        public string SearchText
        {
            get
            {
                return _searchText;

            }
            set
            {
                _searchText = value;
                // An empty or null search leaves the builder empty, so RowFilter becomes an empty
                // string and every row is shown; the same happens when the table has no string
                // columns.
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(_searchText))
                {
                    string escapedText = EscapeLikeValue(_searchText);
                    foreach (DataColumn column in _dataview.Table.Columns)
                    {
                        if (column.DataType == typeof(string))
                        {
                            if(0 < sb.Length) sb.Append(" OR ");
                            // Column names escape ']' with a backslash so a name containing it
                            // stays inside the brackets; e.g. text 50% on columns Name and Code
                            // gives [Name] LIKE '%50[%]%' OR [Code] LIKE '%50[%]%'.
                            sb.AppendFormat("[{0}] LIKE '%{1}%'", column.ColumnName.Replace("]", "\\]"), escapedText);
                        }
                    }
                }
                try
                {
                    // An invalid expression is logged instead of thrown, so a bad search does not
                    // escape the setter.
                    _dataview.RowFilter = sb.ToString();
                }
                catch (Exception exp)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trap, exp.ToString());
                }
                OnPropertyChanged("DefaultView");
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Makes user text literal inside a LIKE pattern: wildcard and bracket characters are
        /// wrapped in brackets and a single quote is doubled, so O'Neil becomes O''Neil and does
        /// not end the string literal.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        escaped.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        escaped.Append("''");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }


        private DataView _dataview;
        public DataView DefaultView
        {
            get
            {
                return _dataview;

            }
            set
            {
                _dataview = value;
                OnPropertyChanged("DefaultView");
            }
        }
    }
}
