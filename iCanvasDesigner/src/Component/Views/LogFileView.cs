/*
 * Hosts a LogViewEditor as a closable tab. Refresh requests rerun the editor's log file view,
 * close requests call NotifyClose, and save requests write the editor's content to a file. The
 * editor is also the tab's menu command target, and Key identifies the log returned by getModel.
 */
using iCanvasDesigner.Component.Editor;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models;
using iCANVAS.Module.Data;

namespace iCanvasDesigner.Component.Views
{
	public class LogFileView : TabItemControl
	{
		public LogFileView()
		{
			VisibleHideIcon = true;
			Editor = new LogViewEditor();
			Editor.OnRefreshKeyDown += Editor_OnRefreshKeyDown;
			this.Content = Editor;
			HeaderText = "Log";
			IConImage = "LogFile.png";

			Editor.OnCloseEditor += (sender, e) =>
			{
				this.NotifyClose();
			};

			Editor.OnSaveReport += (sender, e) =>
			{
				this.Editor.SaveAsFile();
			};
		}

		public override enNodeType TabType
		{
			get
			{
				return enNodeType.LogFile;
			}

			set
			{ }
		}
		public DesignerModel Model
		{
			get
			{
				return Editor.Model;
			}

			set
			{
				Editor.Model = value;
			}
		}

		public override KeyValueItem getModel()
		{
			return new KeyValueItem(Key);
		}

		private void Editor_OnRefreshKeyDown(object sender, System.EventArgs e)
		{
			Editor.ExecuteLogFileView();
		}

		public LogViewEditor Editor { get; set; }

		public override IMenuCommandSupport getCommandControl()
		{
			return Editor;
		}

		public string Key { get; set; }
	}
}
