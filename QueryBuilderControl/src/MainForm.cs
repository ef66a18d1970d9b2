using System;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core;

namespace QueryBuilderControl
{
    /// <summary>
    /// The query builder window the hosts open: UIMain with the file commands (New, Open, Save, Save As)
    /// above it, OK and Close below it, and the user and DBMS on the status bar. OK hands the host the
    /// SQL and the diagram XML through OnQueryBuilderSaveClick; the host closes the window.
    /// </summary>
    public class MainForm : Form
    {
        private readonly UIMain FMain = new UIMain();
        private readonly ToolStripStatusLabel FStatus = new ToolStripStatusLabel();

        public event EventHandler<OnQueryBuilderSaveEventArgs> OnQueryBuilderSaveClick;

        public MainForm()
        {
            Text = ResourceHelper.getString("QueryBuilder", "Query Builder");
            Size = new System.Drawing.Size(1000, 760);
            StartPosition = FormStartPosition.CenterScreen;

            ToolStrip tools = new ToolStrip();
            tools.Items.Add("New", null, (s, e) => FMain.NewFile());
            tools.Items.Add("Open", null, (s, e) => FMain.OpenFile());
            tools.Items.Add("Save", null, (s, e) => FMain.Save());
            tools.Items.Add("Save As", null, (s, e) => FMain.SaveAs());

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button close = new Button { Text = ResourceHelper.getString("Close", "Close") };
            Button ok = new Button { Text = ResourceHelper.getString("OK", "OK") };
            close.Click += (s, e) => Close();
            ok.Click += (s, e) => SaveClick();
            buttons.Controls.Add(close);
            buttons.Controls.Add(ok);
            CancelButton = close;

            StatusStrip status = new StatusStrip();
            status.Items.Add(FStatus);

            FMain.Dock = DockStyle.Fill;
            FMain.OnFileNameChanged += (s, e) => Text = ResourceHelper.getString("QueryBuilder", "Query Builder") + " - " + FMain.getChangeFileName();
            FMain.OnServerInfoReadEnd += (s, e) => FStatus.Text = string.Format("{0} {1}  {2} ({3})",
                ResourceHelper.getString("STATUS_USER_INFO", "Current user").Trim(), ConnectionSetting.UserCode, ConnectionSetting.DBMSNAME, e.DBMS_NAME);

            Controls.Add(FMain);
            Controls.Add(buttons);
            Controls.Add(tools);
            Controls.Add(status);
        }

        public ConnectionSetting ConnectionSetting
        {
            get { return FMain.ConnectionSetting; }
            set { FMain.ConnectionSetting = value; }
        }

        public void setDiagramXML(string xml)
        {
            FMain.setDiagramXML(xml);
        }

        private void SaveClick()
        {
            if (OnQueryBuilderSaveClick != null)
            {
                OnQueryBuilderSaveClick(this, new OnQueryBuilderSaveEventArgs(FMain.getQuery(), FMain.getDiagramXML()));
            }
        }
    }
}
