/*
 * Backs the database connection window, which lists every database and, when the shared
 * QueryManager enables favorites, a second list of favorites. CompletedSelectDBList stores the
 * list in TotalDataTable and, in favorite mode, adds a check column and requests the favorite
 * list. CompletedSelectFavoriteList then links each favorite to its database by DBMS code and
 * binds both grids. UpdateFavorite sends register or delete requests whose callbacks keep the
 * GridButtonImageType markers and FavoriteDataTable in step. The OK command closes the window with
 * the selected value in its Tag, and the label properties store their text in DBConnManagerModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Data;

using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Others;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.WPF.Common.ViewModels
{
	public class DBConnManagerViewModel : ViewModel
	{
		/// <summary>
		/// Every database from the list request; in favorite mode it gains a check column holding a
		/// GridButtonImageType marker for each row.
		/// </summary>
		private DataTable totalDataTable = null;
		/// <summary>
		/// Favorite rows that remain after CompletedSelectFavoriteList drops those with no match in
		/// TotalDataTable.
		/// </summary>
		private DataTable favoriteDataTable = null;

		public DBConnManagerViewModel()
		{
			this.Model = new DBConnManagerModel();

			// CanOKButtonClick always returns true, so the command is always enabled.
			this.OKButtonClickCommand = new DelegateCommand(OKButtonClick, CanOKButtonClick);
		}

		/// <summary>
		/// Computed on each read from the shared QueryManager setting; it raises no change
		/// notification.
		/// </summary>
		public Visibility TabVisibility
		{
			get
			{
				return (QueryManagerStore.Instance.QueryManager.UseFavoriteDB ? Visibility.Visible : Visibility.Collapsed);
			}
		}

		public string DCMTitleText
		{
			get
			{
				return (Model as DBConnManagerModel).DCMTitleText;
			}
			set
			{
				(Model as DBConnManagerModel).DCMTitleText = value;
				this.FirePropertyChanged("DCMTitleText");
			}
		}

		public string DCMTipText
		{
			get
			{
				return (Model as DBConnManagerModel).DCMTipText;
			}
			set
			{
				(Model as DBConnManagerModel).DCMTipText = value;
				this.FirePropertyChanged("DCMTipText");
			}
		}

		public string DCMColumn1Text
		{
			get
			{
				return (Model as DBConnManagerModel).DCMColumn1Text;
			}
			set
			{
				(Model as DBConnManagerModel).DCMColumn1Text = value;
				this.FirePropertyChanged("DCMColumn1Text");
			}
		}

		public string DCMColumn2Text
		{
			get
			{
				return (Model as DBConnManagerModel).DCMColumn2Text;
			}
			set
			{
				(Model as DBConnManagerModel).DCMColumn2Text = value;
				this.FirePropertyChanged("DCMColumn2Text");
			}
		}

		public string DCMTotalText
		{
			get
			{
				return (Model as DBConnManagerModel).DCMTotalText;
			}
			set
			{
				(Model as DBConnManagerModel).DCMTotalText = value;
				this.FirePropertyChanged("DCMTotalText");
			}
		}

		public string DCMFavoriteText
		{
			get
			{
				return (Model as DBConnManagerModel).DCMFavoriteText;
			}
			set
			{
				(Model as DBConnManagerModel).DCMFavoriteText = value;
				this.FirePropertyChanged("DCMFavoriteText");
			}
		}

		public string ConnectButton
		{
			get
			{
				return (Model as DBConnManagerModel).ConnectButton;
			}
			set
			{
				(Model as DBConnManagerModel).ConnectButton = value;
				this.FirePropertyChanged("ConnectButton");
			}
		}

		public string CancelButton
		{
			get
			{
				return (Model as DBConnManagerModel).CancelButton;
			}
			set
			{
				(Model as DBConnManagerModel).CancelButton = value;
				this.FirePropertyChanged("CancelButton");
			}
		}

		/// <summary>
		/// Neither table setter raises PropertyChanged; the completion callbacks hand the grids
		/// their views through SetDataView.
		/// </summary>
		public DataTable TotalDataTable
		{
			get	{ return this.totalDataTable; }
			set	{ this.totalDataTable = value; }
		}

		public DataTable FavoriteDataTable
		{
			get	{ return this.favoriteDataTable; }
			set	{ this.favoriteDataTable = value; }
		}

		public ICommand OKButtonClickCommand { get; set; }

		/// <summary>
		/// All eight keys must be in langDict, because a missing key makes the Dictionary indexer
		/// throw. Each setter raises its own change notification.
		/// </summary>
		public void SetLanguage(Dictionary<string, UIText> langDict)
		{
			this.DCMTitleText = langDict["ctxtDCMTitle"].ToString();
			this.DCMTipText = langDict["ctxtDCMTip"].ToString();
			this.DCMColumn1Text = langDict["ctxtDCMColumn1"].ToString();
			this.DCMColumn2Text = langDict["ctxtDCMColumn2"].ToString();
			this.DCMTotalText = langDict["ctxtDCMTotalText"].ToString();
			this.DCMFavoriteText = langDict["ctxtDCMFavoriteText"].ToString();
			this.ConnectButton = langDict["cbtnConnect"].ToString();
			this.CancelButton = langDict["cbtnCancel"].ToString();
		}

		/// <summary>
		/// Finds the TotalDataTable row whose DBMS code matches dbmsCode as text and asks
		/// DatabaseManager to register or delete it as a favorite. The row comes back as args.Tag
		/// in CompletedRegistFavorite or CompletedDeleteFavorite. If no row matches, no request is
		/// sent.
		/// </summary>
		public void UpdateFavorite(DBConnManagerWindow window, bool isRegist, string dbmsCode)
		{
			try
			{
				DataRow sourceRow = null;

				for (int i = 0; i < this.TotalDataTable.Rows.Count; i++)
				{
					if (this.TotalDataTable.Rows[i][DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString() == dbmsCode)
					{
						sourceRow = this.TotalDataTable.Rows[i];
						break;
					}
				}

				if (sourceRow != null)
				{
					if (isRegist)
					{
						DatabaseManager.Instance.RegistFavoriteDB(sourceRow, dbmsCode, CompletedRegistFavorite);
					}
					else
					{
						DatabaseManager.Instance.DeleteFavoriteDB(sourceRow, dbmsCode, CompletedDeleteFavorite);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("DBConnManagerViewModel_UpdateFavorite", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}
		}

		/// <summary>
		/// Stores the choice in window.Tag before setting DialogResult to true, which closes the
		/// dialog.
		/// </summary>
		public void ConnectDatabase(DBConnManagerWindow window, object selectedValue)
		{
			window.Tag = selectedValue;

			window.DialogResult = true;
		}


		/// <summary>
		/// Fills targetRow following the favorite table's columns. The check column gets the Delete
		/// marker, FAVORITE_COLUMN_NAMES[1] gets the source row's DBMS code, and every other column
		/// is copied by name, so SourceRow must have each of those columns. Example: favorite
		/// columns [check, FAVORITE_COLUMN_NAMES[1], X] give Delete, the source code and
		/// SourceRow[X].
		/// </summary>
		private void CloneFavoriteColumn(DataRow SourceRow, DataRow targetRow)
		{
			try
			{
				for (int i = 0; i < this.FavoriteDataTable.Columns.Count; i++)
				{
					if (this.FavoriteDataTable.Columns[i].ColumnName == CheckResultGridView.CHECK_COLUMN_NAME)
						targetRow.SetField<string>(CheckResultGridView.CHECK_COLUMN_NAME, GridButtonImageType.Delete);
					else if (this.FavoriteDataTable.Columns[i].ColumnName == DatabaseManager.FAVORITE_COLUMN_NAMES[1])
						targetRow.SetField<object>(DatabaseManager.FAVORITE_COLUMN_NAMES[1], SourceRow[DatabaseManager.DBMS_CODE_COLUMN_NAME]);
					else
						targetRow.SetField<object>(this.FavoriteDataTable.Columns[i].ColumnName, SourceRow[this.FavoriteDataTable.Columns[i].ColumnName]);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("DBConnManagerViewModel_CloneFavoriteColumn", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
			}
		}


		/// <summary>
		/// param is cast to the DBConnManagerWindow, and its SelectedGridValue becomes the result.
		/// </summary>
		public void OKButtonClick(object param)
		{
			DBConnManagerWindow window = param as DBConnManagerWindow;
			this.ConnectDatabase(param as DBConnManagerWindow, window.SelectedGridValue);
		}

		public bool CanOKButtonClick(object param)
		{
			return true;
		}

		/// <summary>
		/// Callback for the database list, with args.Tag holding the window. On success, a second
		/// dispatcher action fills the grids; because that action is only queued, CloseConnection
		/// below runs before it.
		/// </summary>
		public void CompletedSelectDBList(object sender, RequestArgs args)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (args.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.OK)
				{
					MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
				}
				else
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						this.TotalDataTable = args.DataTable;

						// In favorite mode, every row starts with the Normal marker and binding
						// waits for the favorite list. Otherwise the total grid is bound here, its
						// first row is selected and each row's second field is logged as the DB
						// name.
						if (QueryManagerStore.Instance.QueryManager.UseFavoriteDB)
						{
							DataColumn checkedColumn = new DataColumn(CheckResultGridView.CHECK_COLUMN_NAME);
							args.DataTable.Columns.Add(checkedColumn);
							for (int i = 0; i < TotalDataTable.Rows.Count; i++)
								TotalDataTable.Rows[i].SetField<string>(checkedColumn.ColumnName, GridButtonImageType.Normal);

							DatabaseManager.Instance.SelectFavoriteList(args.Tag as DBConnManagerWindow, CompletedSelectFavoriteList);
						}
						else
						{
							(args.Tag as DBConnManagerWindow).TotalGridView.SetDataView(this.TotalDataTable.DefaultView);
							if ((args.Tag as DBConnManagerWindow).TotalGridView.Items.Count > 0)
								(args.Tag as DBConnManagerWindow).TotalGridView.SelectedIndex = 0;

							string str = string.Empty;
							for (int i = 0; i < (args.Tag as DBConnManagerWindow).TotalGridView.Items.Count; i++)
							{
								DataRowView rowView = (args.Tag as DBConnManagerWindow).TotalGridView.Items[i] as DataRowView;
								string dbname = rowView.Row.ItemArray[1] as string;

								str += string.Format("DB_NAME : {0}\n", dbname);
							}
							MTXTrace.WriteLog("IXRIRIA.WPF.Common", MTXTrace.enDebugType.Debug, str);
						}

						// The sort goes to the default collection view of
						// TotalDataTable.DefaultView, ordering rows by DBMS_ALIAS_NAME ascending.
						ICollectionView view = CollectionViewSource.GetDefaultView(this.TotalDataTable.DefaultView);
						view.SortDescriptions.Clear();
						SortDescription sortDescription = new SortDescription("DBMS_ALIAS_NAME", ListSortDirection.Ascending);
						view.SortDescriptions.Add(sortDescription);
						view.Refresh();
					}));
				}

				// Runs on both the error and success paths, before the queued grid update.
				DatabaseManager.Instance.CloseConnection();
			}));	
		}

		/// <summary>
		/// Callback for the favorite list; it relies on CompletedSelectDBList having already filled
		/// TotalDataTable and added its check column.
		/// </summary>
		public void CompletedSelectFavoriteList(object sender, RequestArgs args)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (args.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.OK)
				{
					MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
				}
				else
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						DataRow sourceRow = null;
						int index = -1;

						DataColumn checkedColumn = new DataColumn(CheckResultGridView.CHECK_COLUMN_NAME);
						args.DataTable.Columns.Add(checkedColumn);

						// Walks backward so RemoveAt(i) never shifts a row not yet visited. On a
						// DBMS code match, the favorite is marked Delete and the total row
						// Favorite. If index reaches the row count, nothing matched and the
						// favorite is dropped. Example: with total codes A and B and favorites A
						// and C, C is removed, favorite A shows Delete and total A shows Favorite.
						for (int i = args.DataTable.Rows.Count - 1; i >= 0; i--)
						{
							sourceRow = args.DataTable.Rows[i];
							index = 0;

							for (; index < this.TotalDataTable.Rows.Count; index++)
							{
								if (sourceRow[DatabaseManager.FAVORITE_COLUMN_NAMES[1]].ToString() ==
									this.TotalDataTable.Rows[index][DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString())
								{
									sourceRow.SetField<string>(CheckResultGridView.CHECK_COLUMN_NAME, GridButtonImageType.Delete);
									this.TotalDataTable.Rows[index].SetField<string>(CheckResultGridView.CHECK_COLUMN_NAME, GridButtonImageType.Favorite);
									break;
								}
							}

							if(index == this.TotalDataTable.Rows.Count)
								args.DataTable.Rows.RemoveAt(i);
						}

						this.FavoriteDataTable = args.DataTable;

						(args.Tag as DBConnManagerWindow).FavoriteGridView.SetDataView(this.FavoriteDataTable.DefaultView);
						(args.Tag as DBConnManagerWindow).TotalGridView.SetDataView(this.TotalDataTable.DefaultView);

						if ((args.Tag as DBConnManagerWindow).TotalGridView.Items.Count > 0)
							(args.Tag as DBConnManagerWindow).TotalGridView.SelectedIndex = 0;
					}));
				}

				DatabaseManager.Instance.CloseConnection();
			}));	
		}

		/// <summary>
		/// On success, args.Tag is the TotalDataTable row sent by UpdateFavorite. It is marked
		/// Favorite and copied into a new FavoriteDataTable row, which then appears in that table's
		/// DefaultView.
		/// </summary>
		public void CompletedRegistFavorite(object sender, RequestArgs args)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (args.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.OK)
				{
					MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
				}
				else
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						DataRow newRow = null;
						DataRow sourceRow = (DataRow)args.Tag;

						newRow = this.FavoriteDataTable.NewRow();

						sourceRow.SetField<string>(CheckResultGridView.CHECK_COLUMN_NAME, GridButtonImageType.Favorite);

						CloneFavoriteColumn(sourceRow, newRow);

						this.FavoriteDataTable.Rows.Add(newRow);
					}));
				}

				DatabaseManager.Instance.CloseConnection();
			}));	
		}

		/// <summary>
		/// Finds the first favorite whose stored DBMS code equals that of the row in args.Tag,
		/// resets that row to the Normal marker and removes the favorite. If no favorite matches,
		/// neither table changes.
		/// </summary>
		public void CompletedDeleteFavorite(object sender, RequestArgs args)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (args.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.OK)
				{
					MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
				}
				else
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						DataRow rmvRow = null;
						DataRow sourceRow = (DataRow)args.Tag;

						for (int i = 0; i < this.FavoriteDataTable.Rows.Count; i++)
						{
							if (this.FavoriteDataTable.Rows[i][DatabaseManager.FAVORITE_COLUMN_NAMES[1]].ToString() == sourceRow[DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString())
							{
								rmvRow = this.FavoriteDataTable.Rows[i];
								break;
							}
						}

						if(rmvRow != null)
						{
							sourceRow.SetField<string>(CheckResultGridView.CHECK_COLUMN_NAME, GridButtonImageType.Normal);

							this.FavoriteDataTable.Rows.Remove(rmvRow);
						}
					}));
				}

				// As in the other callbacks, the connection is closed whatever the status.
				DatabaseManager.Instance.CloseConnection();
			}));	
		}
	}
}
