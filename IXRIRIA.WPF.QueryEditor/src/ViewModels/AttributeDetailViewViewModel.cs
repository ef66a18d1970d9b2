/*
 * Two view models for menu-driven WPF windows: the first only creates its model and takes its menu
 * header from a language dictionary. The second keeps its state in an AttributeDetailViewModel and
 * shows that model's attribute DataTable in a ResultGridView. InitGridView stores the table, lays
 * out the columns and binds the grid to the table's DefaultView. SearchEditor then rebinds the
 * same view with a LIKE row filter on the third column. InitGridView must run first, because every
 * filter reads TotalAttributeInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    public class QueryEditorNewTabItemViewModel : MenuViewModel
    {
        /// <summary>
        /// Creates the model before any property is read, since every property goes through it.
        /// </summary>
        public QueryEditorNewTabItemViewModel()
        {
            Model = new QueryEditorNewTabItemModel();
        }


        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if "qemiNew" is absent.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            MenuHeaderText = langDict["qemiNew"].ToString();
        }
    }

    public class AttributeDetailViewViewModel : MenuViewModel
    {

        #region Attribute

        /// <summary>
        /// The table backing the grid; InitGridView sets it, and filtering always works on its
        /// DefaultView.
        /// </summary>
        public DataTable TotalAttributeInfo
        {
            get
            {
                return (this.Model as AttributeDetailViewModel).TotalAttributeInfo;
            }
            set
            {
                (this.Model as AttributeDetailViewModel).TotalAttributeInfo = value;
            }
        }
        public string TableInfoText
        {
            get
            {
                return (this.Model as AttributeDetailViewModel).TableInfoText;
            }
            set
            {
                (this.Model as AttributeDetailViewModel).TableInfoText = value;
                // Notifies bound controls, because the model stores the value without raising
                // change events.
                FirePropertyChanged("TableInfoText");
            }
        }
        public string SearchWordText
        {
            get
            {
                return (this.Model as AttributeDetailViewModel).SearchWordText;
            }
            set
            {
                (this.Model as AttributeDetailViewModel).SearchWordText = value;
                FirePropertyChanged("SearchWordText");
            }
        }
        public string SearchButton
        {
            get
            {
                return (this.Model as AttributeDetailViewModel).SearchButton;
            }
            set
            {
                (this.Model as AttributeDetailViewModel).SearchButton = value;
                FirePropertyChanged("SearchButton");
            }
        }

        #endregion
        public AttributeDetailViewViewModel()
        {
            Model = new AttributeDetailViewModel();

            // Both commands are always enabled, since their CanExecute methods return true.
            SearchEditorCommand = new DelegateCommand(SearchEditor, CanSearchEditor);
            CloseEditorCommand = new DelegateCommand(CloseEditor, CanCloseEditor);
        }


        public ICommand SearchEditorCommand { get; set; }
        public ICommand CloseEditorCommand { get; set; }


        /// <summary>
        /// Each of the three keys must exist in langDict, or the indexer throws before the
        /// remaining texts are set.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            MenuHeaderText = langDict["qetxtADVTitle"].ToString();
            SearchButton = langDict["cbtnSearch"].ToString();
            SearchWordText = langDict["qetbSPSearchWord"].ToString();
        }
        /// <summary>
        /// Applies rowFilter to the table's shared DefaultView and returns a OneTime binding to it,
        /// so the grid reads its items only once per call. Callers therefore create and set a new
        /// binding after each filter change. If an exception occurs, it is logged and a binding
        /// without a source may be returned.
        /// </summary>
        private Binding GetResultGridViewBinding(ResultGridView resultGridView, string rowFilter)
        {
            Binding targetBinding = new Binding();
            try
            {
                DataView dataView = TotalAttributeInfo.DefaultView;
                targetBinding.Mode = BindingMode.OneTime;

                dataView.RowFilter = rowFilter;
                targetBinding.Source = dataView;

                resultGridView.SetDataView(dataView);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AttributeDetailViewViewModel_GetResultGridViewBinding", MTXTrace.enDebugType.Exception, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
            return targetBinding;
        }
        public void InitGridView(ResultGridView resultGridView, string[] columnVisualNames, DataTable totalAttrInfo)
        {
            try
            {
                // Columns 0 and 1 get fixed widths of 20 and 100; the other four pass -1 to
                // SetColumns.
                double[] columnWidths = new double[] { 20, 100, -1, -1, -1, -1 };

                TotalAttributeInfo = totalAttrInfo;

                resultGridView.SetColumns(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES, columnVisualNames, columnWidths);

                // Only columns 0, 1 and 5 get explicit cell templates, with column 5 shown as a
                // CheckBox.
                resultGridView.SetCellTemplate(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[0], 0, typeof(TextBlock));
                resultGridView.SetCellTemplate(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1], 1, typeof(TextBlock));
                resultGridView.SetCellTemplate(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[5], 5, typeof(CheckBox));

                // An empty filter clears any previous RowFilter, so all rows show.
                Binding targetBinding = GetResultGridViewBinding(resultGridView, string.Empty);
                resultGridView.SetBinding(ItemsControl.ItemsSourceProperty, targetBinding);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AttributeDetailViewViewModel_InitGridView", MTXTrace.enDebugType.Exception, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        #region Method

        /// <summary>
        /// Makes user text literal inside a RowFilter LIKE pattern. Wildcards and brackets are
        /// wrapped in brackets, and single quotes are doubled so the quoted literal does not end
        /// early; for example, 50%'s becomes 50[%]''s.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    builder.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    builder.Append("''");
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }

        public void SearchEditor(object param)
        {
            try
            {
                AttributeDetailViewWindow attrWindow = param as AttributeDetailViewWindow;

                // Trimming makes a whitespace-only entry behave like an empty one and show all
                // rows.
                string searchWord = attrWindow.tbSearchWord.Text.Trim();
                string rowFilter;
                // The search word cat becomes "<third column> Like '%cat%'", which matches any
                // value containing cat.
                if (!string.IsNullOrEmpty(searchWord))
                    rowFilter = string.Format("{0} Like '%{1}%'", DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[2], EscapeLikeValue(searchWord));
                else
                    rowFilter = string.Empty;

                // Rebinding is required because the binding is OneTime, and setting the filter
                // alone would not refresh the grid.
                Binding targetBinding = GetResultGridViewBinding(attrWindow.resultGridView, rowFilter);
                attrWindow.resultGridView.SetBinding(ItemsControl.ItemsSourceProperty, targetBinding);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AttributeDetailViewViewModel_SearchEditor", MTXTrace.enDebugType.Exception, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        public bool CanSearchEditor(object param)
        {
            return true;
        }

        public void CloseEditor(object param)
        {
            // The command parameter must be the window to close.
            Window w = param as Window;
            w.Close();
        }
        public bool CanCloseEditor(object param)
        {
            return true;
        }

        #endregion
    }
}
