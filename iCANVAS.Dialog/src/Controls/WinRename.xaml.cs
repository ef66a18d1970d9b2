/*
 * Shows a modal rename dialog for `CurrentNode`, prefilled with its current name, and closes with
 * true only when a rename happened. An unchanged name closes the dialog with false. Local items
 * are renamed on disk: sibling entries, other than the item itself, are gathered by full path, and
 * a counter is added to the name until it no longer collides. Repository items are renamed through
 * the report service, which is asked to rename a folder or a report depending on the module code.
 * In that case the window stays disabled until the completion handler either closes it or shows
 * the error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using iCANVAS.Common;
using iCANVAS.Dialog.Biz;

namespace iCANVAS.Dialog.Controls
{
	/// <summary>
	/// WinRename.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class WinRename : Window
	{
		/// <summary>
		/// Guards the Loaded handler so a repeated Loaded event doesn't reset the text the user has
		/// typed.
		/// </summary>
		private bool _isLoaded = false;

		private ReportServiceClient mReportServiceClient = null;

		#region ##### properties
		public ReportNode CurrentNode { get; set; }
		#endregion ##### properties

		#region ##### WinRename
		public WinRename()
		{
			this.InitializeComponent();

			this.btnOk.Click += new RoutedEventHandler(btnOk_Click);
			this.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);

			this.lblTitle.Text = ResourceManager.getLanguage("TITLE_CHANGE_NAME_ENTER", "Enter a name to change");

			this.btnOk.Content = ResourceManager.getLanguage("lblOK", "OK");
			this.btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");

			this.btnOk.IsEnabled = false;
			this.FName.TextChanged += new TextChangedEventHandler(FName_TextChanged);

			this.Title = ResourceManager.getLanguage("mnuRename", "Rename");

			this.mReportServiceClient = new ReportServiceClient();
			this.mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);


			this.Loaded += new RoutedEventHandler(WinRename_Loaded);
			this.FName.KeyDown += (sender, e) =>
			{
				if (e.Key == Key.Return && this.btnOk.IsEnabled == true)
				{
					btnOk_Click(null, null);
				}
			};
		}

		private void WinRename_Loaded(object sender, RoutedEventArgs e)
		{
			if (this._isLoaded) return;
			this._isLoaded = true;

			// `CurrentNode` must be set before the window loads; the name is selected so that
			// typing replaces it.
			this.FName.Text = this.CurrentNode.FileName;
			this.FName.SelectAll();
			this.FName.Focus();
			FileDialog.setWindowIcon(this);
		}
		private void FName_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.btnOk.IsEnabled = !string.IsNullOrEmpty(this.FName.Text.Trim());
		}

		#endregion ##### WinRename

		#region ##### WinRename.Event

		/// <summary>
		/// Button : [Cancel]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ReportNode rn = this.CurrentNode;

				string filename = this.FName.Text;
				// This is an exact, case-sensitive comparison, so "Report" renamed to "report"
				// goes ahead as a rename.
				if (this.FName.Text == this.CurrentNode.FileName)
				{
					this.DialogResult = false;
					return;
				}

				if (rn.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
				{
					string fname;

					int cnt = 0;
					DirectoryInfo dir = new DirectoryInfo(rn.PathFolder);

					DirectoryInfo[] dirs = dir.GetDirectories();
					FileInfo[] files = dir.GetFiles();

					// The item being renamed is left out of the sibling map so its own path never
					// counts as a collision.
					string oldpath = System.IO.Path.Combine(rn.PathFolder, rn.OldFileName);
					Dictionary<string, object> clist = new Dictionary<string, object>();
					foreach (var item in dirs)
					{
						if (item.FullName.Equals(oldpath))
						{
							continue;
						}
						clist.Add(item.FullName, item);
					}
					foreach (var item in files)
					{
						if (item.FullName.Equals(oldpath))
						{
							continue;
						}
						clist.Add(item.FullName, item);
					}

					//폴더 인경우
					if (rn.ModuleCode == "F0")
					{
						DirectoryInfo ofolder = new DirectoryInfo(rn.FullPath);

						cnt = 0;
						fname = this.FName.Text;

						// Example: text "Data" with siblings "Data" and "Data1" tries "Data", then
						// "Data1", then settles on "Data2".
						while (true)
						{
							filename = System.IO.Path.Combine(rn.PathFolder, fname);
							if (clist.ContainsKey(filename))
							{
								cnt++;
								fname = this.FName.Text + cnt.ToString();
							}
							else
							{
								break;
							}
						}

						// If the resolved path is the folder's own path, nothing is moved;
						// `FileName` is restored and the dialog closes with false.
						if (ofolder.FullName == filename)
						{
							rn.FileName = rn.OldFileName;
							this.DialogResult = false;
							return;
						}

						ofolder.MoveTo(filename);
						this.DialogResult = true;
					}
					else
					{
						FileInfo file = new FileInfo(rn.FullPath);

						cnt = 0;
						fname = this.FName.Text;
						string preStr = fname;
						string suffix = "";
						// The name is split at the last dot, so "sales.v2.rpt" gives "sales.v2"
						// and ".rpt", and a collision yields "sales.v21.rpt". ".cfg" gives an
						// empty prefix, so its collision yields "1.cfg".
						if (!(fname.LastIndexOf('.') < 0))
						{
							preStr = fname.Substring(0, fname.LastIndexOf('.'));
							suffix = fname.Substring(fname.LastIndexOf('.'));
						}

						while (true)
						{
							filename = System.IO.Path.Combine(rn.PathFolder, fname);
							if (clist.ContainsKey(filename))
							{
								cnt++;
								fname = preStr + cnt.ToString() + suffix;
							}
							else
							{
								break;
							}
						}

						if (file.FullName == filename)
						{
							rn.FileName = rn.OldFileName;
							this.DialogResult = false;
							return;
						}
						// Renames the file by moving it within the same parent folder to the first
						// free name.
						file.MoveTo(filename);
						this.DialogResult = true;
					}
				}
				else
				{
					// The flag is false only for the My Documents repository namespace and true
					// for every other non-local namespace.
					bool isReportFileDialog = true;
					if(rn.FolderNameSpace == enFolderNameSpace.nsRepositoryMydocument)
					{
						isReportFileDialog = false;
					}

					// Module code "F0" marks a folder; `FileCode` identifies the item on the
					// server and `FileDesc` is sent with the request.
					if (CurrentNode.ModuleCode == "F0")
					{
						//폴더 이름 변경
						this.mReportServiceClient.Execute(
							enFileDialogServiceType.RenameFolder,
							rn.FileCode,
							this.FName.Text,
							CurrentNode.ModuleCode,
							this.CurrentNode,
							isReportFileDialog,
							rn.FileDesc
						);
					}
					else
					{
						//리포트 이름 변경
						this.mReportServiceClient.Execute(
							enFileDialogServiceType.RenameReport,
							rn.FileCode,
							this.FName.Text,
							CurrentNode.ModuleCode,
							this.CurrentNode,
							isReportFileDialog,
							rn.FileDesc
						);
					}

					// Disabling the window blocks a second submit while the request is pending;
					// the completion handler enables it again.
					this.IsEnabled = false;
				}
			}
			catch (Exception ex)
			{
				// Exceptions such as a failed `MoveTo` are only logged, so the dialog stays open
				// with no message.
				LogManager.WriteLog("WinRename", ex);
			}
		}

		private void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e)
		{
			// Control and `DialogResult` updates are queued onto the window's dispatcher thread;
			// on failure the error is shown and the dialog stays open.
			this.Dispatcher.BeginInvoke(new Action(
				() =>
				{
					this.IsEnabled = true;

					if (e.IsSuccess == false)
					{
						MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					switch (e.ServiceType)
					{
						// Either kind of rename closes the dialog with true; other service types
						// leave it open.
						case enFileDialogServiceType.RenameFolder:
						case enFileDialogServiceType.RenameReport:
							this.DialogResult = true;
							break;
						default:
							break;
					}
				})
			);
		}

		#endregion ##### WinRename.Event
	}
}
