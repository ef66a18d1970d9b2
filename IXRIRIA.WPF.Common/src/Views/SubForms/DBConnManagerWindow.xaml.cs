using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.WPF.Common.Views.SubForms
{
    /// <summary>
    /// The DB connection dialog: the connections of the repository (R025) and the user's favourites
    /// (R060); OK hands the selected row back in Tag.
    /// </summary>
    public partial class DBConnManagerWindow : Window, ILanguageControl
    {
        public DBConnManagerWindow()
        {
            InitializeComponent();
        }

        private DBConnManagerViewModel ViewModel
        {
            get { return Resources["viewModel"] as DBConnManagerViewModel; }
        }

        /// <summary>
        /// The row selected in the visible tab's grid.
        /// </summary>
        public object SelectedGridValue
        {
            get { return (tabControl.SelectedIndex == 1 ? FavoriteGridView : TotalGridView).SelectedValue; }
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            if (langDict != null)
                ViewModel.SetLanguage(langDict);
        }

        /// <summary>
        /// Lays out the columns of both grids and requests the connection list.
        /// </summary>
        public void InitGridView()
        {
            bool useFavorite = QueryManagerStore.Instance.QueryManager.UseFavoriteDB;
            List<string> columns = new List<string>(DatabaseManager.DB_CONNECTION_COLUMN_NAMES);
            List<string> headers = new List<string> { ViewModel.DCMColumn1Text, ViewModel.DCMColumn2Text };
            List<double> widths = new List<double> { 150, 200 };
            if (useFavorite)
            {
                columns.Add(CheckResultGridView.CHECK_COLUMN_NAME);
                headers.Add(string.Empty);
                widths.Add(30);
            }
            foreach (ResultGridView grid in new[] { TotalGridView, FavoriteGridView })
            {
                grid.SetColumns(columns.ToArray(), headers.ToArray(), widths.ToArray());
                if (useFavorite)
                    grid.SetCellTemplate(CheckResultGridView.CHECK_COLUMN_NAME, columns.Count - 1, typeof(GridButtonImage));
            }
            DatabaseManager.Instance.SelectDBList(this, ViewModel.CompletedSelectDBList);
        }

        private void DoubleClickOnGridView(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListView).SelectedValue != null)
                ViewModel.ConnectDatabase(this, (sender as ListView).SelectedValue);
        }

        /// <summary>
        /// A click on a row's favourite image registers the connection as a favourite, or removes it.
        /// </summary>
        private void ClickOnFavoriteButton(object sender, MouseButtonEventArgs e)
        {
            GridButtonImage image = e.OriginalSource as GridButtonImage;
            DataRowView row = image == null ? null : image.DataContext as DataRowView;
            if (row == null)
                return;
            bool isFavoriteGrid = sender == FavoriteGridView;
            string state = row[CheckResultGridView.CHECK_COLUMN_NAME].ToString();
            string dbmsCode = row[isFavoriteGrid ? DatabaseManager.FAVORITE_COLUMN_NAMES[1] : DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString();
            ViewModel.UpdateFavorite(this, !isFavoriteGrid && state == GridButtonImageType.Normal, dbmsCode);
            e.Handled = true;
        }
    }
}
