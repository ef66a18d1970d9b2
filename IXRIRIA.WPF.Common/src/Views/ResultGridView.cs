/*
 * A ListView that hands all column, template, data and clearing work to the ResultGridViewModel
 * stored in its own resources under the key "viewModel", and passes itself so the model can build
 * the grid on this control. The SetColumns overloads fill in the base height and font size from
 * ResultGridVeiwSizeModel before delegating. Header clicks go to the model only when IsMain is
 * false.
 */
using System;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.ViewModels; 
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Data;
using IXRIRIA.WPF.Common.Models;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// ResultGridView.xaml 的交互逻辑
    /// </summary>
    public partial class ResultGridView : ListView, IResultGridView
    {
        public static readonly DependencyProperty IsMainProperty;
 
        static ResultGridView()
        {   
            var propertyMetaData = new FrameworkPropertyMetadata
            {
                DefaultValue = false,
                AffectsMeasure = true,
                Inherits = true
            };          

            // IsMain uses plain PropertyMetadata, so it defaults to false and has no change
            // callback.
            IsMainProperty = DependencyProperty.Register("IsMain", typeof(bool), typeof(ResultGridView), new PropertyMetadata());
        }
        public ResultGridView()
        {
            InitializeComponent();
        }

        public bool IsMain
        {
            get { return (bool)GetValue(IsMainProperty); }
            set { SetValue(IsMainProperty, value); }
        }

        public void SetColumns(string[] columns, string[] visualColumns, double[] widths)
        {
            // Uses the base height, and the next overload then adds the base font size.
            SetColumns(columns, visualColumns, widths, ResultGridVeiwSizeModel.BASE_HEIGHT);
        }

        public void SetColumns(string[] columns, string[] visualColumns, double[] widths, double height)
        {
            SetColumns(columns, visualColumns, widths, height, ResultGridVeiwSizeModel.BASE_FONTSIZE);
        }

        /// <summary>
        /// Every column setter ends here, so height and font size always reach the model.
        /// </summary>
        public void SetColumns(string[] columns, string[] visualColumns, double[] widths, double height, double fontSize)
        {
            (Resources["viewModel"] as ResultGridViewModel).SetColumns(this, columns, visualColumns, widths, height, fontSize);
        }

        public void SetCellTemplate(string path, int index, Type type)
        {
            (Resources["viewModel"] as ResultGridViewModel).SetCellTemplate(this, path, index, type);
        }

        public void SetRowHeaderDataTemplate(string path, int index)
        {
            (Resources["viewModel"] as ResultGridViewModel).SetRowHeaderDataTemplate(this, path, index);
        }

        /// <summary>
        /// Only swaps the model's DataView and does not touch the columns set earlier.
        /// </summary>
        public void SetDataView(DataView dataView)
        {
            (Resources["viewModel"] as ResultGridViewModel).DataView = dataView;
        }

        public void Clear()
        {
            (Resources["viewModel"] as ResultGridViewModel).Clear(this);
        }

        private void ClickOnGridViewColumnHeader(object sender, RoutedEventArgs e)
        {
            if(IsMain == false)
            {
                (Resources["viewModel"] as ResultGridViewModel).ClickOnGridViewColumnHeader(e.OriginalSource);
            } 
            // Marked handled whether or not the model saw the click, so a header click on this
            // grid never bubbles to outer elements.
            e.Handled = true;
        }
    }
}
