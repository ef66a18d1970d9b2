/*
 * Drives a ListView whose GridView shows the rows of a DataView. SetColumns builds one column per
 * field with a header text and a bordered cell template. SetCellTemplate and
 * SetRowHeaderDataTemplate then change the content of chosen columns by index.
 * ClickOnGridViewColumnHeader sorts the view by a column and marks that header with a SortAdorner.
 * The last clicked header, its direction and its adorner are kept between clicks, so a second
 * click on the same header reverses the order. Columns must exist before their templates are
 * changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Views;

namespace IXRIRIA.WPF.Common.ViewModels
{
    public class ResultGridViewModel : ViewModel, IResultGridViewModel
    {
        #region DataView
        private DataView dataView = null;
        /// <summary>
        /// Setting DataView raises a change notice. Sort works on the default collection view of
        /// this object, which is shared with any ItemsSource bound straight to it.
        /// </summary>
        public DataView DataView
        {
            get
            {
                return dataView;
            }
            set
            {
                dataView = value;
                FirePropertyChanged("DataView");
            }
        }
        #endregion
        #region Private
        /// <summary>
        /// Sort state: the header last clicked, the direction it was sorted in, and the adorner
        /// drawn on it. That adorner must be removed from its header before a new one is added.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private SortAdorner _CurAdorner = null;
        #endregion
        #region Constructor
        public ResultGridViewModel() : base()
        {
        }
        #endregion

        #region Private Function
        #region GetDataTemplate
        /// <summary>
        /// Builds the default cell: a ContentPresenter showing the field named by path inside a
        /// thin grey border of the given height and font size. The field passes through
        /// LineBreakConverter, so only the first line of a multi-line value shows.
        /// </summary>
        private DataTemplate GetDataTemplate(string path, double height, double fontSize)
        {
            DataTemplate dt = new DataTemplate();

            try
            {
                Binding binding = new Binding(path);
                binding.Converter = new LineBreakConverter();

                FrameworkElementFactory fef = new FrameworkElementFactory(typeof(ContentPresenter));
                fef.SetValue(ContentPresenter.ContentProperty, binding);
                fef.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Left);
                fef.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
                fef.SetValue(TextBlock.FontSizeProperty, fontSize);


                FrameworkElementFactory fefBorder = new FrameworkElementFactory(typeof(Border));
                fefBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                // The negative margins pull the border out past the cell's own padding, so the
                // borders of neighbouring cells touch. The other templates use the same margins.
                fefBorder.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
                fefBorder.SetValue(Border.PaddingProperty, new Thickness(5, 0, 5, 0));
                fefBorder.SetValue(Border.MinWidthProperty, ResultGridVeiwSizeModel.BASE_MIN_WIDTH);
                fefBorder.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
                fefBorder.SetValue(Border.TagProperty, path);
                fefBorder.SetValue(Border.HeightProperty, height);

                fefBorder.AppendChild(fef);
                dt.VisualTree = fefBorder;
            }
            catch (Exception ex)
            {
                // On failure the template is returned as far as it was built, possibly with no
                // visual tree.
                MTXTrace.WriteLog("ResultGridViewModel_GetDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
            return dt;
        }
        #endregion

        #region SetRowHeaderDataTemplate
        /// <summary>
        /// Turns the column at index into a row header column: a right-aligned, 50-wide TextBlock
        /// bound to path inside a disabled border. It reuses and changes the column's existing
        /// template object.
        /// </summary>
        public void SetRowHeaderDataTemplate(ListView view, string path, int index)
        {
            // The lookup is outside the try, so a bad index or a view that is not a GridView
            // throws to the caller instead of being logged.
            GridViewColumn gvCol = (view.View as GridView).Columns[index];
            DataTemplate dt = gvCol.CellTemplate;

            try
            {
                FrameworkElementFactory fef = new FrameworkElementFactory(typeof(TextBlock));
                fef.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                fef.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);

                FrameworkElementFactory fefBorder = new FrameworkElementFactory(typeof(Border));
                fefBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                fefBorder.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
                fefBorder.SetValue(Border.PaddingProperty, new Thickness(3, 0, 3, 0));
                fefBorder.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
                fefBorder.SetValue(Border.TagProperty, path);

                fef.SetValue(TextBlock.WidthProperty, 50.0);
                // This Right alignment replaces the Center set above, because the later SetValue
                // on the same property wins.
                fef.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                fef.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                fefBorder.SetValue(Border.IsEnabledProperty, false);
                fef.SetValue(Border.IsEnabledProperty, false);
                fef.SetValue(TextBlock.TextProperty, new Binding(path));

                fefBorder.AppendChild(fef);
                dt.VisualTree = fefBorder;
                gvCol.CellTemplate = dt;

                // A disabled header container does not respond to mouse clicks.
                Style headerStyle = new Style(typeof(GridViewColumnHeader));
                headerStyle.Setters.Add(new Setter(Button.IsEnabledProperty, false));
                gvCol.HeaderContainerStyle = headerStyle;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("ResultGridViewModel_SetRowHeaderDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #region SetDataTemplate
        /// <summary>
        /// Fills dt with a cell for the element type chosen by type and returns it. Unlike
        /// GetDataTemplate, it sets no height, font size, minimum width or line-break conversion.
        /// </summary>
        private DataTemplate SetDataTemplate(DataTemplate dt, Type type, string path)
        {
            try
            {
                FrameworkElementFactory fef = new FrameworkElementFactory(type);
                // CheckBox.HorizontalAlignmentProperty is the FrameworkElement property reached
                // through CheckBox, so these setters fit every element type handled below.
                fef.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                fef.SetValue(CheckBox.VerticalAlignmentProperty, VerticalAlignment.Center);

                FrameworkElementFactory fefBorder = new FrameworkElementFactory(typeof(Border));
                fefBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                fefBorder.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
                fefBorder.SetValue(Border.PaddingProperty, new Thickness(3, 0, 3, 0));
                fefBorder.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
                fefBorder.SetValue(Border.TagProperty, path);

                if (type == typeof(CheckBox))
                {
                    // The check box is disabled, so the cell shows the value without letting the
                    // user toggle it.
                    fef.SetValue(CheckBox.IsEnabledProperty, false);
                    fef.SetValue(CheckBox.IsCheckedProperty, new Binding(path));
                }
                else if (type == typeof(GridButtonImage))
                {
                    Binding b = new Binding(path);
                    // FavoritelImageConverter turns the field value into an image source, and the
                    // hand cursor marks the 16 by 16 image as clickable.
                    b.Converter = new FavoritelImageConverter();
                    fef.SetValue(GridButtonImage.WidthProperty, 16.0);
                    fef.SetValue(GridButtonImage.HeightProperty, 16.0);
                    fef.SetValue(GridButtonImage.CursorProperty, Cursors.Hand);
                    fef.SetValue(GridButtonImage.SourceProperty, b);
                }
                else if (type == typeof(Image))
                {
                    fef.SetValue(GridButtonImage.WidthProperty, 16.0);
                    fef.SetValue(GridButtonImage.HeightProperty, 16.0);
                    fef.SetValue(GridButtonImage.SourceProperty, new Binding(path));
                }
                else if (type == typeof(QueryHistoryDateTime))
                {
                    Binding b = new Binding(path);
                    b.Converter = new DateTimeCultureConverter();
                    fef.SetValue(QueryHistoryDateTime.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    fef.SetValue(TextBlock.TextProperty, b);
                }
                else
                {
                    // Any other type is treated as a text element: TextBlock.Text is bound to the
                    // field and right aligned.
                    fef.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    fef.SetValue(TextBlock.TextProperty, new Binding(path));
                }

                fefBorder.AppendChild(fef);
                dt.VisualTree = fefBorder;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("ResultGridViewModel_SetDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }

            return dt;
        }
        #endregion

        #region Sort
        /// <summary>
        /// Replaces any earlier sort with a single sort on the field sortBy, then refreshes so the
        /// view reorders at once.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            try
            {
                ICollectionView dataView = CollectionViewSource.GetDefaultView(DataView);
                if (dataView != null)
                {
                    dataView.SortDescriptions.Clear();
                    SortDescription sd = new SortDescription(sortBy, direction);
                    dataView.SortDescriptions.Add(sd);
                    dataView.Refresh();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("ResultGridViewModel_Sort", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #endregion

        #region Public Function
        #region SetColumns
        /// <summary>
        /// Rebuilds every column from parallel arrays: field names, header texts and widths, each
        /// needing at least columns.Length entries. A width of -1.0 leaves Width unset so the
        /// column sizes itself. For example, widths {120, -1.0} fix the first column and let the
        /// second size automatically.
        /// </summary>
        public void SetColumns(ListView view, string[] columns, string[] visualColumns, double[] widths, double height, double fontSize)
        {
            try
            {
                (view.View as GridView).Columns.Clear();
                // Forgetting the last header makes the next header click sort ascending.
                _lastHeaderClicked = null;


                for (int i = 0; i < columns.Length; i++)
                {
                    var column = new GridViewColumn();
                    var block = new TextBlock();
                    block.TextAlignment = TextAlignment.Center;
                    block.VerticalAlignment = VerticalAlignment.Center;
                    block.Text = visualColumns[i];
                    column.Header = block;
                    column.CellTemplate = GetDataTemplate(columns[i], height, fontSize);
                    // The field name is kept in the column's Tag, where
                    // ClickOnGridViewColumnHeader reads it as the sort key.
                    column.SetValue(FrameworkElement.TagProperty, columns[i]);
                    if (widths[i] != -1.0)
                        column.Width = widths[i];

                    (view.View as GridView).Columns.Add(column);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("ResultGridViewModel_SetColumns", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #region SetCellTemplate
        /// <summary>
        /// Replaces the content of the column at index with an element of type bound to path. The
        /// lookup is outside any try, so a bad index throws to the caller.
        /// </summary>
        public void SetCellTemplate(ListView view, string path, int index, Type type)
        {
            GridViewColumn gvCol = (view.View as GridView).Columns[index];
            gvCol.CellTemplate = SetDataTemplate(gvCol.CellTemplate, type, path);
        }

        #endregion
        #region Clear
        public void Clear(ListView view)
        {
            (view.View as GridView).Columns.Clear();
            view.ItemsSource = null;
        }
        #endregion

        #region ClickOnGridViewColumnHeader
        /// <summary>
        /// Sorts by the clicked header's field and toggles direction on repeated clicks: clicking A
        /// sorts A ascending, A again sorts it descending, then B sorts ascending. Clicks are
        /// ignored while there is no DataView, when target is not a column header, or when it is
        /// the padding header past the last column.
        /// </summary>
        public void ClickOnGridViewColumnHeader(object target)
        {
            try
            {
                if (DataView != null)
                {
                    GridViewColumnHeader column = target as GridViewColumnHeader;

                    if (column != null)
                    {
                        if (column.Role != GridViewColumnHeaderRole.Padding)
                        {
                            ListSortDirection direction;

                            if (column != _lastHeaderClicked)
                            {
                                direction = ListSortDirection.Ascending;
                            }
                            else
                            {
                                if (_lastDirection == ListSortDirection.Ascending)
                                    direction = ListSortDirection.Descending;
                                else
                                    direction = ListSortDirection.Ascending;
                            }

                            // Window.TagProperty is the same FrameworkElement Tag property that
                            // SetColumns stored the field name in.
                            var sortBy = column.Column.GetValue(Window.TagProperty) as string;

                            Sort(sortBy, direction);

                            // The previous header's template is cleared and its adorner taken off
                            // before the new adorner goes on, so only one header shows a sort
                            // mark.
                            if (_lastHeaderClicked != null)
                            {
                                _lastHeaderClicked.Column.HeaderTemplate = null;
                                AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Remove(_CurAdorner);
                            }

                            // The state is saved before the adorner is drawn, so the next click
                            // compares against this header and direction.
                            _lastHeaderClicked = column;
                            _lastDirection = direction;

                            _CurAdorner = new SortAdorner(_lastHeaderClicked, direction);
                            AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Add(_CurAdorner);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("ResultGridViewModel_ClickOnGridViewColumnHeader", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #endregion
    }
}
