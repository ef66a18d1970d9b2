/*
 * Shows a modal dialog that asks for a folder name and creates that folder under `CurrentNode`,
 * which must be set before OK is pressed. The OK button and the Enter key both call `btnOk_Click`,
 * and both are only available while the trimmed name is non-empty. For the local-computer
 * namespace the folder is checked against the parent's entries and created on disk right away. For
 * other namespaces a `CreateFolder` request goes to the report service and the window stays
 * disabled until `mReportServiceClient_OnExecuteCompleted` reports back and closes it or shows the
 * error.
 */
using System;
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
	/// WinCreateFolder.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class WinCreateFolder : Window
	{
		/// <summary>
		/// Guards the Loaded handler so focus and icon setup run only once, even if Loaded fires
		/// again.
		/// </summary>
		private bool _isLoaded = false;

		private ReportServiceClient mReportServiceClient = null;

		#region ##### properties
		public TreeControl.Node CurrentNode { get; set; }
		#endregion ##### properties

		#region ##### WinCreateFolder
		public WinCreateFolder()
		{
			this.InitializeComponent();
			this.btnOk.Click += new RoutedEventHandler(btnOk_Click);
			this.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);

			this.btnOk.Content = ResourceManager.getLanguage("lblOK", "OK");
			this.btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");

			// OK starts disabled; `FName_TextChanged` enables it only when the text holds a
			// non-whitespace character.
			this.btnOk.IsEnabled = false;
			this.FName.TextChanged += new TextChangedEventHandler(FName_TextChanged);

			this.Title = ResourceManager.getLanguage("mnuCreateFolder", "Create New Folder");
			this.lblTitle.Text = ResourceManager.getLanguage("TITLE_FOLDER_NAME_ENTER", "Enter a folder name.");

			this.mReportServiceClient = new ReportServiceClient();
			this.mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);

			// Enter acts as OK only while the button is enabled, so an empty name can't be
			// submitted from the keyboard; the null arguments are never read by `btnOk_Click`.
			this.FName.KeyDown += (sender, e) =>
			{
				if (e.Key == Key.Return && this.btnOk.IsEnabled == true)
				{
					btnOk_Click(null, null);
				}
			};

			this.Loaded += new RoutedEventHandler(WinCreateFolder_Loaded);
		}

		private void WinCreateFolder_Loaded(object sender, RoutedEventArgs e)
		{
			if (this._isLoaded) return;
			this._isLoaded = true;

			this.FName.Focus();
			FileDialog.setWindowIcon(this);
		}
		private void FName_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.btnOk.IsEnabled = !string.IsNullOrEmpty(this.FName.Text.Trim());
		}

		#endregion ##### WinCreateFolder

		#region ##### WinCreateFolder.Event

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
				if (this.CurrentNode.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
				{
					// For local folders `FolderCode` holds the parent directory path; the new path
					// is built from the untrimmed text.
					string p = CurrentNode.FolderCode;
					string folder = System.IO.Path.Combine(p, this.FName.Text);

					DirectoryInfo dir = new DirectoryInfo(p);
					DirectoryInfo[] dirs = dir.GetDirectories();
					foreach (DirectoryInfo item in dirs)
					{
						// Full paths are compared with ordinal `==`: parent "C:\A" plus name "B"
						// gives "C:\A\B", which matches an existing "C:\A\B" but not "C:\A\b".
						if (item.FullName == folder)
						{
							string msg = ResourceManager.getLanguage("msgFileExist", "The file already exists in the same directory.");
							MessageBox.Show(msg, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
							return;
						}
					}

					// Files are checked as well, because an existing file with the same name also
					// blocks a directory of that name.
					FileInfo[] files = dir.GetFiles();

					foreach (var item in files)
					{
						if (item.FullName == folder)
						{
							string msg = ResourceManager.getLanguage("msgFileExist", "The file already exists in the same directory.");
							MessageBox.Show(msg, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
							return;
						}
					}
					
					Directory.CreateDirectory(folder);
					// Setting `DialogResult` closes the modal dialog and reports success to the
					// caller.
					this.DialogResult = true;
				}
				else
				{
					// The flag is true only for the repository namespace; "F0" is the module code
					// that `WinRename` also treats as a folder.
					bool isReportFileDialog = this.CurrentNode.FolderNameSpace == enFolderNameSpace.nsRepository;
					this.mReportServiceClient.Execute(
						enFileDialogServiceType.CreateFolder,
						this.CurrentNode.Id,
						this.FName.Text,
						"F0",
						this.CurrentNode,
						isReportFileDialog
					);
					// Disabling the window blocks a second submit while the request is pending;
					// the completion handler enables it again.
					this.IsEnabled = false;
				}
			}
			catch (Exception ex)
			{
				// Exceptions such as IO errors are only logged, so the dialog stays open with no
				// message.
				LogManager.WriteLog("WinCreateFolder", ex);
			}
		}

		private void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e)
		{
			// Control and `DialogResult` updates are queued onto the window's dispatcher thread
			// instead of running on the event's thread.
			this.Dispatcher.BeginInvoke(new Action(
				() =>
				{
					this.IsEnabled = true;

					// On failure the error is shown and the dialog stays open so the user can try
					// another name.
					if (e.IsSuccess == false)
					{
						MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					switch (e.ServiceType)
					{
						case enFileDialogServiceType.CreateFolder:
							this.DialogResult = true;
							break;
						default:
							break;
					}
				})
			);

		}

		#endregion ##### WinCreateFolder.Event
	}
}
