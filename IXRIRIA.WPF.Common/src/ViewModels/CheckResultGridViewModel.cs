/*
 * Builds and manages the columns of a ListView's GridView that shows DataView rows, with one
 * optional check column. SetColumns clears the grid and creates one column per entry of the
 * parallel column arrays, each with a cell template built in code. SetCellTemplate can later swap
 * one column's template for a CheckBox, Image, ComboBox or text cell. The check column's header
 * can be a CheckBox whose click writes its state into every row of DataView, and that column's
 * position is kept in checkIndex for ReleaseHeader. The template builders, SetColumns and
 * SetCellTemplate log errors to MTXTrace rather than throwing them.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;

using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.ViewModels
{
	public class CheckResultGridViewModel : ViewModel, IResultGridViewModel
	{
		private DataView dataView = null;
		/// <summary>
		/// Index of the check column, set by SetColumns and -1 until then; if several entries match
		/// the check column name, the last one wins.
		/// </summary>
		private int checkIndex = -1;
		/// <summary>
		/// Chosen in SetColumns: true gives the check column a select-all CheckBox header, false
		/// gives it the plain text header. It only affects columns built after it is set.
		/// </summary>
		private bool useTotalCheckBox = true;

		public bool UseTotalCheckBox
		{
			set
			{
				this.useTotalCheckBox = value;
			}
		}

		/// <summary>
		/// Rows that the header CheckBox writes to; setting it raises PropertyChanged for DataView.
		/// </summary>
		public DataView DataView
		{
			get	{ return this.dataView;	}
			set	{ this.dataView = value; this.FirePropertyChanged("DataView"); }
		}
          

		public CheckResultGridViewModel()
		{

		}

		/// <summary>
		/// Builds the check column's cell: a centred CheckBox bound to the row field named by path,
		/// inside a grey-bordered Border of the given height whose Tag carries the path. If
		/// building fails, the error is logged and an empty template is returned.
		/// </summary>
		private DataTemplate GetCheckBoxDataTemplate(string path, double height)
		{
			DataTemplate dt = new DataTemplate();
			try
			{
				FrameworkElementFactory checkFactory = new FrameworkElementFactory(typeof(CheckBox));				
				checkFactory.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
				checkFactory.SetValue(CheckBox.VerticalAlignmentProperty, VerticalAlignment.Center);
				// IsChecked binds two-way by default, so ticking a cell writes the value back to
				// the row field.
				checkFactory.SetValue(CheckBox.IsCheckedProperty, new Binding(path));
				
				FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
				borderFactory.SetValue(Border.BorderThicknessProperty, new Thickness(1.0d));
				borderFactory.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
				borderFactory.SetValue(Border.PaddingProperty, new Thickness(3, 0, 3, 0));
				borderFactory.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
				borderFactory.SetValue(Border.TagProperty, path);
				borderFactory.SetValue(Border.HeightProperty, height);
				borderFactory.AppendChild(checkFactory);
				dt.VisualTree = borderFactory;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("CheckResultGridViewModel_GetCheckBoxDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}

			return dt;
		}

		/// <summary>
		/// Builds the text cell for ordinary columns. The row field passes through
		/// LineBreakConverter and is shown by a ContentPresenter inside a bordered Border at least
		/// ResultGridVeiwSizeModel.BASE_MIN_WIDTH wide. Unlike the check template, it does not
		/// apply the height.
		/// </summary>
		private DataTemplate GetDataTemplate(string path, double height, double fontSize)
		{
			DataTemplate dt = new DataTemplate();

			try
			{
                Binding bind = new Binding(path);
                bind.Converter = new LineBreakConverter();
					
				FrameworkElementFactory textFactory = new FrameworkElementFactory(typeof(ContentPresenter));
                textFactory.SetValue(ContentPresenter.ContentProperty, bind);
				// These TextBlock properties are set on the presenter itself; font size is
				// inherited, so it reaches the text the presenter generates.
				textFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Left);
				textFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
				textFactory.SetValue(TextBlock.FontSizeProperty, fontSize);
				FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
				borderFactory.SetValue(Border.BorderThicknessProperty, new Thickness(1.0d));
                borderFactory.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
                borderFactory.SetValue(Border.PaddingProperty, new Thickness(5, 0, 5, 0));
                borderFactory.SetValue(Border.MinWidthProperty, ResultGridVeiwSizeModel.BASE_MIN_WIDTH);
                borderFactory.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
				borderFactory.SetValue(Border.TagProperty, path);
                borderFactory.AppendChild(textFactory);
				dt.VisualTree = borderFactory;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("CheckResultGridViewModel_GetDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}

			return dt;
		}

		/// <summary>
		/// Replaces the visual tree of the template passed in, which is the column's current one,
		/// with a Border holding an element of the given type, then returns that same template. The
		/// old tree, including GetDataTemplate's converter and minimum width, is discarded.
		/// </summary>
		private DataTemplate SetDataTemplate(DataTemplate dt, Type type, string path, string[] items)
		{
			try
			{
				FrameworkElementFactory factory = new FrameworkElementFactory(type);
				factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

				FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
				borderFactory.SetValue(Border.BorderThicknessProperty, new Thickness(1.0d));
				borderFactory.SetValue(Border.MarginProperty, new Thickness(-6, -3, -7, -3));
				borderFactory.SetValue(Border.PaddingProperty, new Thickness(3, 0, 3, 0));
				borderFactory.SetValue(Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(100, 186, 186, 190)));
				borderFactory.SetValue(Border.TagProperty, path);

				if (type == typeof(CheckBox))
				{
					factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
					// Disabled, so this CheckBox only displays the value.
					factory.SetValue(UIElement.IsEnabledProperty, false);
					factory.SetValue(CheckBox.IsCheckedProperty, new Binding(path));
				}
				else if (type == typeof(Image))
				{
					factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
					factory.SetValue(FrameworkElement.WidthProperty, 16d);
					factory.SetValue(FrameworkElement.HeightProperty, 16d);
					factory.SetValue(Image.SourceProperty, new Binding(path));
				}
                else if (type == typeof(ComboBox))
                {
                    // TwoWay, so picking an item writes it back to the row field. items fills the
                    // list and is null when the four-argument SetCellTemplate is used.
                    Binding bind = new Binding(path);
                    bind.Mode = BindingMode.TwoWay;

					factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                    factory.SetValue(ComboBox.ItemsSourceProperty, items);
                    factory.SetValue(ComboBox.SelectedItemProperty, bind);
                }
				else
				{
					factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
					factory.SetValue(TextBlock.TextProperty, new Binding(path));
				}
				borderFactory.AppendChild(factory);
				dt.VisualTree = borderFactory;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("CheckResultGridViewModel_SetDataTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}

			return dt;
		}

		/// <summary>
		/// columns, visualColumns and widths are read at the same index, so each needs at least
		/// columns.Length entries. A column named CheckResultGridView.CHECK_COLUMN_NAME becomes a
		/// FixedWidthColumn with the check template; every other column becomes a text column
		/// titled visualColumns[i]. A width of -1 leaves Width unset. Each column's Tag holds its
		/// field name.
		/// </summary>
		public void SetColumns(ListView view, string[] columns, string[] visualColumns, double[] widths, double height, double fontSize)
		{
			try
			{
				(view.View as GridView).Columns.Clear();
				for (int i = 0; i < columns.Length; i++)
				{
					GridViewColumn gvc = null;
					if (CheckResultGridView.CHECK_COLUMN_NAME != columns[i])
					{
						gvc = new GridViewColumn();
						gvc.Header = visualColumns[i];
						gvc.CellTemplate = this.GetDataTemplate(columns[i], height, fontSize);
						if(widths[i] != -1)
							gvc.Width = widths[i];
					}
					else
					{
                        CheckBox checkAllBox = new CheckBox();

						gvc = new FixedWidthColumn();

						// With useTotalCheckBox, the header is a CheckBox wired to CheckHeader;
						// otherwise visualColumns[i] is shown.
						if(true == this.useTotalCheckBox)
						{
							gvc.Header = checkAllBox;
							checkAllBox.Click += new RoutedEventHandler(CheckHeader);
						}
						else
						{
							gvc.Header = visualColumns[i];
						}

						gvc.CellTemplate = this.GetCheckBoxDataTemplate(columns[i], height);
						(gvc as FixedWidthColumn).FixedWidth = widths[i];
						checkIndex = i;
					}					
					gvc.SetValue(FrameworkElement.TagProperty, columns[i]);
					(view.View as GridView).Columns.Add(gvc);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("CheckResultGridViewModel_SetColumns", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}
		}

		/// <summary>
		/// Swaps the cell template of the column at index for one built by SetDataTemplate; this
		/// overload gives ComboBox cells no items.
		/// </summary>
		public void SetCellTemplate(ListView view, string path, int index, Type type)
		{
			try
			{
				GridViewColumn gvc = (view.View as GridView).Columns[index];
				gvc.CellTemplate = this.SetDataTemplate(gvc.CellTemplate, type, path, null);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("CheckResultGridViewModel_SetCellTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}
		}

        /// <summary>
        /// Same as the other overload, except items becomes the ComboBox list.
        /// </summary>
        public void SetCellTemplate(ListView view, string path, int index, Type type, string[] items)
        {
            try
            {
                GridViewColumn gvc = (view.View as GridView).Columns[index];           

                gvc.CellTemplate = this.SetDataTemplate(gvc.CellTemplate, type, path, items);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("CheckResultGridViewModel_SetCellTemplate", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Unticks the select-all header at checkIndex. This needs SetColumns to have built that
        /// column with useTotalCheckBox on, because the header is cast to CheckBox.
        /// </summary>
        public void ReleaseHeader(ListView view)
        {
			((view.View as GridView).Columns[this.checkIndex].Header as CheckBox).IsChecked = false;
        }

        /// <summary>
        /// Copies the header's IsChecked into the check field of each row of the current DataView,
        /// so every row follows the header.
        /// </summary>
        private void CheckHeader(object sender, RoutedEventArgs e)
        {
            foreach (DataRowView row in dataView)
                row[CheckResultGridView.CHECK_COLUMN_NAME] = (sender as CheckBox).IsChecked;
        }

        /// <summary>
        /// Removes all columns and detaches the items; checkIndex and DataView keep their values.
        /// </summary>
        public void Clear(ListView view)
        {
            (view.View as GridView).Columns.Clear();
            view.ItemsSource = null;
        }
    }
}
