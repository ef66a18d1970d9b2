using System;
using System.Data;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// A result grid with a check (or button image) column named CHECK_COLUMN_NAME.
    /// </summary>
    public partial class CheckResultGridView : ListView, IResultGridView
    {
        public const string CHECK_COLUMN_NAME = "CHECK_COLUMN";

        public CheckResultGridView()
        {
            InitializeComponent();
        }

        private CheckResultGridViewModel ViewModel
        {
            get { return Resources["viewModel"] as CheckResultGridViewModel; }
        }

        public bool UseTotalCheckBox
        {
            set { ViewModel.UseTotalCheckBox = value; }
        }

        public void SetColumns(string[] columns, string[] visualColumns, double[] widths)
        {
            ViewModel.SetColumns(this, columns, visualColumns, widths, ResultGridVeiwSizeModel.BASE_HEIGHT, ResultGridVeiwSizeModel.BASE_FONTSIZE);
        }

        public void SetCellTemplate(string path, int index, Type type)
        {
            ViewModel.SetCellTemplate(this, path, index, type);
        }

        public void SetCellTemplate(string path, int index, Type type, string[] items)
        {
            ViewModel.SetCellTemplate(this, path, index, type, items);
        }

        public void SetDataView(DataView dataView)
        {
            ViewModel.DataView = dataView;
        }

        public void ReleaseHeader()
        {
            ViewModel.ReleaseHeader(this);
        }

        public void Clear()
        {
            ViewModel.Clear(this);
        }
    }
}
