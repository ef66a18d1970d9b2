using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MatrixCoreLib;
using PeldeVia.Check;
using PeldeVia.Check.Model;
using System.Management;
using System.Globalization;

namespace IXRIRIA.Trace {
    public partial class frmMain : Form {
        private ConfigHelper mConfigHelper;

        private BackgroundWorker mWorker;
        private Queue<QueueItem> mMessageQueue;
        private int m_startTick = Environment.TickCount;
        private bool mStop = false;
        private readonly object mQueueLock = new object();
        private bool mWorking = false;

        private CheckMatrixEnviroment chkEnv;

        Dictionary<string, StringBuilder> mStockTextList = new Dictionary<string, StringBuilder>();

        /// <summary>The language of the texts: the login dialog's choice, else the command line's.</summary>
        public static string LangCode { get; set; }
        /// <summary>The font family frmBrowser and frmDetail switch their controls to; empty keeps the designer fonts.</summary>
        public static new string DefaultFont { get; set; }
        /// <summary>The server the checks run against, as chosen in the login dialog.</summary>
        public static string ChkServerVal { get; set; }

        private PipeServer mPipeServer;
        private CheckController mCheckController;

        /// <summary>The physical memory of this machine in MB (WMI), 0 where it cannot be read.</summary>
        public static int GetPhysicalMemory() {
            try {
                foreach (ManagementObject item in new ManagementObjectSearcher("Select TotalPhysicalMemory from Win32_ComputerSystem").Get()) {
                    return (int)(Convert.ToInt64(item["TotalPhysicalMemory"]) / (1024 * 1024));
                }
            } catch { }
            return 0;
        }

        public frmMain() {
            InitializeComponent();
            this.mConfigHelper = new ConfigHelper();
            ResourceHelper.LoadDocument(LangCode);
            this.mnuMain.Items.Add(new ToolStripMenuItem("Check", null, mnuCheck_Click));
            this.mnuMain.Items.Add(new ToolStripMenuItem("Server SQL", null, mnuServerSQL_Click));

            this.lstvOutput.KeyUp += new KeyEventHandler(lstvOutput_KeyUp);
            DebugMonitor.OnOutputDebugString += new OnOutputDebugStringHandler(DebugMonitor_OnOutputDebugString);
            // The traces 008's PipeTrace sends come through the same queue as the debug output.
            mPipeServer = new PipeServer();
            mPipeServer.OnMessage += delegate(object sender, PipeServerEventArgs e) {
                DebugMonitor_OnOutputDebugString(0, e.Message);
            };
            mPipeServer.Start();
            this.mnuCheckSystem.Visible = false;
            try {
                DebugMonitor.Start();
            } catch(ApplicationException e) {
                MessageBox.Show(e.Message,"Failed to start PeldeVia", MessageBoxButtons.OK);
                return;
            }
        }

        private void readConfig() {
            this.mConfigHelper.Read();
            {
                this.mnuEnviroment.Checked = mConfigHelper.Enviroment;
                this.mnuPerformance.Checked = mConfigHelper.Performance;
                this.mnuSQL.Checked = mConfigHelper.SQL;
                this.mnuError.Checked = mConfigHelper.Error;
                this.mnuDebug.Checked = mConfigHelper.Debug;
                this.mnuMatrixCore.Checked = mConfigHelper.Core;
                tbxServiceURL.Text = mConfigHelper.ServerPath;
                // Clamped at 0 because a value outside the NumericUpDown range throws. The upper
                // limit is set to 100000 in the designer.
                this.numberLimitRows.Value = Math.Max(0, mConfigHelper.LimitRows);
            }
        }

        private void saveConfig() {
            try {
                mConfigHelper.Enviroment = this.mnuEnviroment.Checked;
                mConfigHelper.Performance = this.mnuPerformance.Checked;
                mConfigHelper.SQL = this.mnuSQL.Checked;
                mConfigHelper.Error = this.mnuError.Checked;
                mConfigHelper.Debug = this.mnuDebug.Checked;
                mConfigHelper.Core = this.mnuMatrixCore.Checked;
                mConfigHelper.ServerPath = tbxServiceURL.Text;
                mConfigHelper.LimitRows = Math.Max(0, Convert.ToInt32(numberLimitRows.Value));
                mConfigHelper.Save();
            } catch { }
        }

        private void DebugMonitor_OnOutputDebugString(int pid, string text) {
            if (this.mStop) {
                return;
            }

            try {
                bool start;
                lock (this.mQueueLock) {
                    if(this.mMessageQueue == null) {
                        this.mMessageQueue = new Queue<QueueItem>();
                    }
                    this.mMessageQueue.Enqueue(new QueueItem(pid, text));
                    start = !this.mWorking;
                    this.mWorking = true;
                }
                
                if (!start) {
                    return;
                }
                if (this.mWorker == null || this.mWorker.IsBusy) {
                    this.mWorker = new BackgroundWorker();
                    // The worker drains whatever is queued and then ends. A later message restarts
                    // it once it has finished.
                    this.mWorker.DoWork += delegate(object sender, DoWorkEventArgs e) {
                        while(true) {
                            QueueItem item;
                            lock (this.mQueueLock) {
                                if (this.mMessageQueue.Count == 0) {
                                    this.mWorking = false;
                                    return;
                                }
                                item = this.mMessageQueue.Dequeue();
                            }
                            try {
                                this.processing(item.PId, item.Message);
                            } catch { }

                            if (this.mStop) {
                                lock (this.mQueueLock) {
                                    this.mMessageQueue.Clear();
                                    this.mWorking = false;
                                }
                                return;
                            }
                        }
                        
                    };
                }
                if (!this.mWorker.IsBusy) {
                    this.mWorker.RunWorkerAsync();
                }
            } catch {
            }
        }

        private void processing(int pid, string text) {
            // Only messages longer than the "<@S@>" prefix are handled at all; shorter ones are
            // dropped without being shown.
            if (text.Length > "<@S@>".Length) {
                // Chunked message: the key runs from "<@S@>" through "<@E@>", and the rest is one
                // chunk. Chunks with the same key collect in mStockTextList until a chunk that
                // holds "<@EOF@>" arrives.
                if (text.StartsWith("<@S@>")) {// 신규 C# 
                    int e = text.IndexOf("<@E@>");
                    if (e > -1) e += "<@E@>".Length;

                    // The key keeps both markers, so the same sender must repeat the exact same
                    // header on every chunk for the pieces to join.
                    string key = text.Substring(0, e);
                    string value = text.Substring(e, text.Length-e);

                    // Up to two trailing line-break characters are cut, which covers a "\r\n"
                    // ending. For example, "abc\r\n" becomes "abc".
                    if (value.Substring(value.Length - 1, 1) == "\n" || value.Substring(value.Length - 1, 1) == "\r") value = value.Substring(0, value.Length - 1);
                    if (value.Substring(value.Length - 1, 1) == "\n" || value.Substring(value.Length - 1, 1) == "\r") value = value.Substring(0, value.Length - 1);

                    // The joined text is shown only if earlier chunks were stored under this key.
                    // An "<@EOF@>" chunk with no stored chunks is dropped. The final chunk is
                    // appended with its "<@EOF@>" marker still in it.
                    if (value.IndexOf("<@EOF@>") >= 0) {
                        if (mStockTextList.ContainsKey(key)) {
                            StringBuilder sb = mStockTextList[key];
                            this.AppendText(pid, sb.ToString() +value);
                            // Removing the key lets the next message from the same sender start a
                            // new buffer.
                            mStockTextList.Remove(key);
                        }

                    } else {
                        StringBuilder sb;
                        if (mStockTextList.ContainsKey(key)) {
                            sb = mStockTextList[key];
                        } else {
                            sb = new StringBuilder(8000);
                            mStockTextList.Add(key, sb);
                        }

                        sb.Append(value);
                    }
                } else { // 예전 버전.
                    // Messages without the "<@S@>" header go straight through as a single line.
                    this.AppendText(pid, text);
                }
            }
        }

        /// <summary>
        /// Expected layout is "&lt;@&gt;MTX&lt;@&gt;TYPE\tMODULE\tINFO". Anything that lacks the
        /// prefix, or fails to parse, is silently ignored through the empty catch.
        /// </summary>
        public void AppendText(int pid, string text) {
            try {
                int startStrLen = "<@>MTX<@>".Length;
                if (text.Substring(0,startStrLen).CompareTo("<@>MTX<@>") != 0) {
                    return;
                }
                int pos = text.IndexOf("\t", startStrLen);
                if(0 < pos) {
                    string type = text.Substring(startStrLen, pos - startStrLen);
                    // Filtering happens before the row number is taken, so skipped messages use up
                    // no sequence numbers.
                    if (!this.IsCaptureType(type, text)) return;

                    int seq = this.lstvOutput.Items.Count + 1;
                    // Milliseconds since the form was created. It is formatted in AppendList as
                    // seconds, for example 12345 becomes "12.345".
                    int currentTick = Environment.TickCount - this.m_startTick;
                    int lastPos = text.IndexOf("\t", pos + 1);
                    string module = text.Substring(pos + 1, lastPos - pos - 1);
                    string info = text.Substring(lastPos + 1);

                    // This method is called from the BackgroundWorker thread, so list changes must
                    // be marshalled to the UI thread.
                    if (lstvOutput.InvokeRequired) {
                        lstvOutput.Invoke(new MethodInvoker(delegate() {
                            AppendList(seq, currentTick, module, type, info);
                        }));
                    } else {
                        AppendList(seq, currentTick, module, type, info);
                    }
                }
            } catch { }
        }


        /// <summary>
        /// Adds one row with columns #, Time, Module, Type, Info and, from the second row on,
        /// Elapsed. The Info sub-item's Tag holds the full decoded text, and the detail, search and
        /// highlight code reads it. It is the only sub-item given a Tag, which is why those loops
        /// stop at the first Tag found.
        /// </summary>
        private int AppendList(int seq, int currentTick, string module, string type, string info) {
            ListViewItem data = null;
            data = this.lstvOutput.Items.Add(seq.ToString());
            data.SubItems.Add(string.Format("{0:0.000}", Convert.ToDouble(currentTick) / 1000D));
            data.SubItems.Add(module);
            data.SubItems.Add(type);
            ListViewItem.ListViewSubItem subItem = data.SubItems.Add(info);

            string text = info;
            // Only SQL and DBG rows have their payload decoded. The span between the last "<DATA>"
            // and the following "</DATA>" is replaced by its decoded form, and then every DATA tag
            // is stripped.
            if ( type.Equals("SQL") || type.Equals("DBG")) {
                // match indexof <DATA>
                if (text.IndexOf("<DATA>") >= 0) {
                    string str = string.Empty;
                    int offset = text.LastIndexOf("<DATA>") + "<DATA>".Length;
                    int pos = text.IndexOf("</DATA>", offset);
                    if (offset > -1 && pos > -1) {
                        str = text.Substring(offset, pos - offset);
                    }
                    if (str != string.Empty) {
                        MTXEncoder encoder = new MTXEncoderClass();
                        text = text.Replace(str, encoder.DecryptUTF8(str)).Replace("<DATA>", "").Replace("</DATA>", "");
                    }
                }
            }
            subItem.Tag = text;

            if (type.CompareTo("ERR") == 0) {
                data.ForeColor = Color.Red;
            } else if (type.CompareTo("SQL") == 0) {
                data.ForeColor = Color.Blue;
            } else if (type.CompareTo("ENV") == 0) {
                data.ForeColor = Color.DarkGreen;
            }

            // Elapsed is this row's time minus the previous row's Time column, parsed with the
            // invariant culture. For example, 12.345 - 12.000 gives "0.345". The first row has no
            // Elapsed cell.
            if (1 < seq) {
                double diff = Convert.ToDouble(currentTick) / 1000D - double.Parse(this.lstvOutput.Items[data.Index - 1].SubItems[1].Text, System.Globalization.CultureInfo.InvariantCulture);

                data.SubItems.Add(string.Format("{0:0.000}", diff));
            }
            this.lstvOutput.EnsureVisible(data.Index);
            return data.Index;
        }

        /// <summary>
        /// The MatrixCore filter is checked against the second tab-separated field, the module,
        /// before the type filter is applied. Types outside the five known ones are never captured.
        /// </summary>
        private bool IsCaptureType(string type, string text) {
            if (this.mnuMatrixCore.CheckState != CheckState.Checked) {
                string[] split = text.Split(new char[] { '\t' });
                if (split[1].Equals("MatrixCore")) {
                    return false;
                }
            }
            bool isCapture = false;
            switch(type.Trim()) {
                case "DBG": 
                    if (this.mnuDebug.CheckState == CheckState.Checked) {
                        isCapture = true;
                    }
                    break;
                case "PER":
                    if (this.mnuPerformance.CheckState == CheckState.Checked) {
                        isCapture = true;
                    }
                    break;
                case "ERR":
                    if (this.mnuError.CheckState == CheckState.Checked) {
                        isCapture = true;
                    }
                    break;
                case "ENV":
                    if (this.mnuEnviroment.CheckState == CheckState.Checked) {
                        isCapture = true;
                    }
                    break;
                case "SQL":
                    if (this.mnuSQL.CheckState == CheckState.Checked) {
                        isCapture = true;
                    }
                    break;
                default: 
                    break;
            }
            return isCapture;
        }

        private void mnuClear_Click(object sender, EventArgs e) {
            this.lstvOutput.Items.Clear();
        }

        private void mnuSaveAs_Click(object sender, EventArgs e) {
            if (tabMain.SelectedIndex == 0) {
                SaveAsClientTrace();
            } else if ( tabMain.SelectedIndex == 1) {
                SaveServerLog();
            }
        }

        /// <summary>
        /// When the Environment filter is on, an environment check runs first so its rows are part
        /// of the saved file.
        /// </summary>
        private void SaveAsClientTrace() {
            if (mnuEnviroment.Checked) {
                IXRIRIA.Trace.TraceInfo.CheckEnvironment(this);
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "log files (*.log)|*.log";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK) {
                using (StreamWriter sw = new StreamWriter(dlg.FileName)) {
                    // item.Text is written and then every sub-item, including sub-item 0, which
                    // repeats the row number. A saved line is therefore seq, seq, time, module,
                    // type, info[, elapsed], and mnuOpen_Click reads module, type and info from
                    // fields 3, 4 and 5.
                    foreach (ListViewItem item in this.lstvOutput.Items) {
                        string text = item.Text;
                        for (int i = 0; i < item.SubItems.Count; ++i) {
                            // Embedded tabs become four spaces so the field split on reload stays
                            // aligned.
                            text += string.Format("\t{0}", item.SubItems[i].Text.Replace("\t", "    "));
                        }

                        // Line breaks are removed so that each row takes up exactly one line in
                        // the file.
                        sw.WriteLine(text.Replace("\r\n", "").Replace("\n", "").Replace("\r", ""));
                    }
                }
            }
        }

        private void mnuExit_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void lstvOutput_SelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Shows the selected row's Tag text. A "◐...◑" key section marks where the text ends:
        /// everything from '◐' on is left out of the detail view.
        /// </summary>
        private void ShowDetail() {
            try {
                txtDetailView.Text = "";
                if (this.lstvOutput.SelectedItems != null && this.lstvOutput.SelectedItems.Count == 1) {
                    if (this.lstvOutput.SelectedItems[0].SubItems != null && this.lstvOutput.SelectedItems[0].SubItems.Count > 0) {
                        foreach (ListViewItem.ListViewSubItem item in lstvOutput.SelectedItems[0].SubItems) {
                            if (item.Tag != null) {
                                string text = item.Tag as string;
                                int startIdx = text.IndexOf('◐');
                                int endIdx = -1;
                                if (startIdx >= 0) {
                                    endIdx = text.IndexOf('◑');
                                }
                                if (startIdx > -1 && endIdx > -1) {
                                    text = text.Substring(0, startIdx);
                                }
                                txtDetailView.Text = text;
                                break;
                            }
                        }
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Highlights every row whose tagged text contains the keyword and resets all other rows to
        /// white. The search is ordinal and case-sensitive.
        /// </summary>
        private void fnKeywordSearch() {
            PeldeVia.UI.frmSearch f = new PeldeVia.UI.frmSearch();
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                foreach (ListViewItem data in lstvOutput.Items) {
                    data.BackColor = Color.White;
                    if (data.SubItems != null && data.SubItems.Count > 0) {
                        foreach (ListViewItem.ListViewSubItem item in data.SubItems) {
                            if (item.Tag != null) {
                                string text = item.Tag as string;
                                int index = text.IndexOf(f.KeyWord);
                                if (index > -1) {
                                    data.BackColor = Color.SpringGreen;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        void lstvOutput_KeyUp(object sender, KeyEventArgs e) {
            switch (e.KeyCode) {
                case Keys.Left:
                    break;
                case Keys.Right:
                    break;
                case Keys.Up:
                case Keys.Down:
                case Keys.Enter:
                case Keys.Home:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                ShowDetail();
                break;
                default:
                    break;
            }
        }

        private void lstvOutput_KeyDown(object sender, KeyEventArgs e) {
            // Ctrl+X clears the list, Ctrl+E ends every process named "excel" after confirmation,
            // and Ctrl+F opens the keyword search.
            if (Control.ModifierKeys == Keys.Control) {
                if ( e.KeyCode==Keys.X) {
                    this.lstvOutput.Items.Clear();
                } else if (e.KeyCode == Keys.E) {
                    if (MessageBox.Show("모든 Excel 프로세스를 종료하시겠습니까?", "Excel 강제 종료", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK) {
                        Process[] processes = System.Diagnostics.Process.GetProcesses();
                        for (int i = processes.Length - 1; i >= 0; i--) {
                            if (processes[i].ProcessName.ToLower().Equals("excel")) {
                                processes[i].Kill();
                            }
                        }
                        processes = null;
                    }
                } else if (e.KeyCode == Keys.F) {
                    this.fnKeywordSearch();
                }
            }
            switch (e.KeyCode) {
				case Keys.Enter:
                ShowDetail();
                break;
                default:
                break;
            }
        }

        /// <summary>
        /// Double-clicking a row takes its "◐...◑" key and colours cyan every row with the same
        /// key. If the clicked row has no key, all rows are only reset to white.
        /// </summary>
        private void lstvOutput_MouseDoubleClick(object sender, MouseEventArgs e) {
            
            Point p = lstvOutput.PointToClient(Control.MousePosition);
            var item = lstvOutput.HitTest(p);
            if (item.SubItem == null || item.SubItem.Tag == null) {return;}
            var txt = item.SubItem.Tag as string;
            if (string.IsNullOrEmpty(txt)) {return;}
            int startIdx = txt.IndexOf('◐');
            int endIdx = -1;
            if (startIdx >= 0) {
                endIdx = txt.IndexOf('◑');
            }
            string keyName = "";
            if (startIdx > -1 && endIdx > -1) {
                // The key includes the leading '◐' but not the '◑', and it is compared the same
                // way on every row.
                keyName = txt.Substring(startIdx, endIdx - startIdx);
            }
            foreach (ListViewItem data in lstvOutput.Items) {
                data.BackColor = Color.White;
                if (startIdx > -1 && endIdx > -1) {
                    if (data.SubItems != null && data.SubItems.Count > 0) {
                        foreach (ListViewItem.ListViewSubItem it in data.SubItems) {
                            if (it.Tag != null) {
                                string text = it.Tag as string;
                                int c_startIdx = text.IndexOf('◐');
                                int c_endIdx = -1;
                                if (c_startIdx >= 0) {
                                    c_endIdx = text.IndexOf('◑');
                                }
                                if (c_startIdx > -1 && c_endIdx > -1) {
                                    string c_keyName = text.Substring(c_startIdx, c_endIdx - c_startIdx);
                                    if (keyName.Equals(c_keyName)) {
                                        data.BackColor = Color.Cyan;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void lstvOutput_MouseClick(object sender, MouseEventArgs e) {
            ShowDetail();
        }

        /// <summary>
        /// While stopped, incoming messages are dropped, and a running worker empties the queue
        /// after its current item.
        /// </summary>
        private void mnuStop_Click(object sender, EventArgs e) {
            mStop = !mStop;
            if (mStop) {
                mnuStop.Text = "Start";
            } else {
                mnuStop.Text = "Stop";
            }
        }

        /// <summary>
        /// Reads a file written by SaveAsClientTrace. Lines with fewer than six tab fields, or rows
        /// that fail to add, are skipped. The times are not restored: every row gets time 0.
        /// </summary>
        private void mnuOpen_Click(object sender, EventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "log files (*.log)|*.log";
            dlg.FilterIndex = 1;
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                this.lstvOutput.BeginUpdate();
                try {
                    string[] lines = File.ReadAllLines(dlg.FileName);
                    int index = 0;
                    foreach (string line in lines) {
                        string[] row = line.Split(new char[] { '\t' });
                        if (row.Length > 5) {
                            try {
                                // The row number starts at 0, so the first two loaded rows both
                                // get no Elapsed cell. Later Elapsed values are all 0 because
                                // every time is 0.
                                this.AppendList(index, 0, row[3], row[4], row[5]);
                                ++index;
                            } catch (Exception) {

                            }
                        }
                    }
                } catch {

                } finally {
                    this.lstvOutput.EndUpdate();
                }
            }
        }

        /// <summary>
        /// All filters except Error are switched off during the check so only the check's own rows
        /// and errors are added. Afterwards they are restored from the saved configuration, not
        /// from their state before the check.
        /// </summary>
        private void mnuCheckSystem_Click(object sender, EventArgs e) {
            this.mnuEnviroment.Checked = false;
            this.mnuPerformance.Checked = false;
            this.mnuSQL.Checked = false;
            this.mnuDebug.Checked = false;
            this.mnuMatrixCore.Checked = false;

            string url = @"http://XXX.XXX.XXX.XXX:XXXX/matrix/servlet/Webquery.maf";
            if(this.InputBox("MATRIX Server URL 연결 (maf)", "주소 :", ref url) == DialogResult.OK) {
                chkEnv = null;// 새로운 정보가 입력.
            } else {
                return;
            }

            // A new checker is created on every accepted run, because chkEnv was just set to null.
            if (chkEnv == null) {
                chkEnv = new CheckMatrixEnviroment();
                chkEnv.ServerURL = url;
                chkEnv.OnStatusChange += new EventHandler<CheckEventArgs>(chkEnv_OnStatusChange);
            }

            chkEnv.CheckStart();
            this.mnuEnviroment.Checked = mConfigHelper.Enviroment;
            this.mnuPerformance.Checked = mConfigHelper.Performance;
            this.mnuSQL.Checked = mConfigHelper.SQL;
            this.mnuError.Checked = mConfigHelper.Error;
            this.mnuDebug.Checked = mConfigHelper.Debug;
            this.mnuMatrixCore.Checked = mConfigHelper.Core;
            
            chkEnv.Dispose();
            chkEnv = null;
        }

        /// <summary>
        /// Results of the system check are added as rows with module "CHECK", using the same
        /// sequence and timing as captured messages.
        /// </summary>
        void chkEnv_OnStatusChange(object sender, CheckEventArgs e) {
            int seq = this.lstvOutput.Items.Count + 1;
            int currentTick = Environment.TickCount - this.m_startTick;
            AppendList(seq, currentTick, "CHECK", e.Type, e.Message);
        }

        /// <summary>
        /// Runs the check plug-ins (CheckController) against the server of the login dialog; each
        /// report becomes a "CHECK" row, and the result document is in CheckController.resultXML.
        /// </summary>
        private void mnuCheck_Click(object sender, EventArgs e) {
            if (mCheckController != null) {
                mCheckController.Stop();
            }
            mCheckController = new CheckController(ChkServerVal, this.Handle);
            mCheckController.main = this;
            mCheckController.Mode = enTraceMode.Check;
            mCheckController.OnStatusChange += delegate(object s, CheckEventArgs args) {
                this.Invoke(new MethodInvoker(delegate() { chkEnv_OnStatusChange(s, args); }));
            };
            mCheckController.CheckStart();
        }

        /// <summary>
        /// Shows the server's SQL log (Studio.maf, service.GetSqlLogService) in the Server tab.
        /// </summary>
        private void mnuServerSQL_Click(object sender, EventArgs e) {
            ServerSQLLogReader reader = new ServerSQLLogReader();
            reader.ServiceURL = this.tbxServiceURL.Text;
            reader.OnGetSQLClosed += delegate(object s, GetSQLEventArgs args) {
                this.BeginInvoke(new MethodInvoker(delegate() {
                    tabMain.SelectedIndex = 1;
                    lblCurrentLogFile.Text = "SQL";
                    tbxServerLogContent.Text = args.Result ? args.Item.logstr : args.Item.retMsg;
                }));
            };
            reader.ReadServerSQL();
        }

        /// <summary>
        /// Builds a small modal prompt. The entered text is written back to value even when the
        /// user cancels.
        /// </summary>
        public DialogResult InputBox(string title, string promptText, ref string value) {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;

            buttonOk.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // The dialog is at least 400 pixels wide, or wider when a long label needs it.
            form.ClientSize = new Size(Math.Max(400, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            return dialogResult;
        }

        #region [ Server tab event list ]
        private void btnServerLogRefresh_Click(object sender, EventArgs e) {
            try {
                // The whole form is disabled while the server request runs. The finally block
                // turns it back on even after an early return.
                this.Enabled = false;
                mCurrentLogModelNode = null;
                tbxServerLogContent.Text = "";
                lblCurrentLogFile.Text = "";
                this.tbxServerLogContent.SelectionStart = tbxServerLogContent.Text.Length;
                this.tbxServerLogContent.ScrollToCaret();
                
                if (string.IsNullOrEmpty(tbxServiceURL.Text)) {
                    MessageBox.Show(this, "Service URL is Empty", "PeldeVia", MessageBoxButtons.OK);
                    return;
                }

                // Read Server Log files
                ServerLogReader serverLogReader = new ServerLogReader();
                string ret = serverLogReader.ReadFileList(treeServerLogList, this.tbxServiceURL.Text);
                serverLogReader = null; // It can be GC collect

                if (!string.IsNullOrEmpty(ret)) {  // error 발생 시
                    tbxServerLogContent.Text = ret;

                    tbxServerLogContent.SelectionStart = tbxServerLogContent.Text.Length;
                    tbxServerLogContent.ScrollToCaret();
                }
                // The URL is stored only after a listing attempt that did not throw.
                saveConfig();
            } catch (Exception ex) {
                tbxServerLogContent.Text = ex.ToString();
                tbxServerLogContent.SelectionStart = tbxServerLogContent.Text.Length;
                tbxServerLogContent.ScrollToCaret();
            } finally {
                this.Enabled = true;
            }
        }
        private void treeServerLogList_AfterCollapse(object sender, TreeViewEventArgs e) {
            // Image indexes 0 and 1 are the closed and open folder icons. Indexes 2 and above are
            // files and keep their icon.
            if(e.Node.ImageIndex >= 2) // match leaf nodes
                return; 
            e.Node.ImageIndex = e.Node.SelectedImageIndex = 0; // folder
        }
        private void treeServerLogList_AfterExpand(object sender, TreeViewEventArgs e) {
            if (e.Node.ImageIndex >= 2) // match leaf nodes
                return;
            e.Node.ImageIndex = e.Node.SelectedImageIndex = 1; // folder
        }
        LogModelNode mCurrentLogModelNode;
        private void treeServerLogList_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            LogModelNode tag = e.Node.Tag as LogModelNode;
            viewLogFile(tag);
        }

        private void btnRefreshLogFile_Click(object sender, EventArgs e) {
            viewLogFile(mCurrentLogModelNode);
        }

        /// <summary>
        /// Only nodes of type "File" are loaded. At most numberLimitRows rows are read, which the
        /// label calls "last rows". The node is remembered so that Reload can fetch it again.
        /// </summary>
        private void viewLogFile(LogModelNode tag) {
            try {
                if (tag == null) {
                    return;
                }
                if (!tag.Type.Equals("File")) {
                    return;
                }
                if (string.IsNullOrEmpty(this.tbxServiceURL.Text)) {
                    MessageBox.Show(this, "Service URL is Empty", "PeldeVia", MessageBoxButtons.OK);
                    return;
                }

                // Read Server Log files
                ServerLogReader serverLogReader = new ServerLogReader();
                tbxServerLogContent.Text = serverLogReader.ReadFileText(treeServerLogList, this.tbxServiceURL.Text, Convert.ToInt32(numberLimitRows.Value), tag);
                this.tbxServerLogContent.SelectionStart = this.tbxServerLogContent.Text.Length;
                this.tbxServerLogContent.ScrollToCaret();
                serverLogReader = null; // It can be GC collect
                this.lblCurrentLogFile.Text = tag.Path;
                mCurrentLogModelNode = tag;
            } catch (Exception ex) {
                tbxServerLogContent.Text = ex.ToString();
            }
        }

        private void SaveServerLog() {
            try {
                ServerLogReader serverLogReader = new ServerLogReader();
                // The file list is fetched again before saving. If that returns an error text,
                // nothing is saved.
                string ret = serverLogReader.ReadFileList(treeServerLogList, tbxServiceURL.Text);
                if (!string.IsNullOrEmpty(ret)) {  // error 발생 시
                    tbxServerLogContent.Text = ret;

                    tbxServerLogContent.SelectionStart = tbxServerLogContent.Text.Length;
                    tbxServerLogContent.ScrollToCaret();
                } else {
                    serverLogReader.SaveServerLog(treeServerLogList, this.tbxServiceURL.Text);
                    serverLogReader = null; // It can be GC collect
                }
            } catch (Exception ex) {
                tbxServerLogContent.Text = ex.ToString();
                tbxServerLogContent.SelectionStart = tbxServerLogContent.Text.Length;
                tbxServerLogContent.ScrollToCaret();
            }
        }

        LogModelNode _ContextMenuLogTag = null;
        TreeNode _ContextMenuNode = null;
        private void mnuSaveLogFile_Click(object sender, EventArgs e) {
            try {
                if (_ContextMenuLogTag == null)
                    return;
                ServerLogReader serverLogReader = new ServerLogReader();
                serverLogReader.SaveServerLog(treeServerLogList, _ContextMenuLogTag, this.tbxServiceURL.Text);
                serverLogReader = null; // It can be GC collect
            } catch (Exception ex)  {
                MessageBox.Show(ex.ToString());
            } 
        }

        private void mnuDeleteLogFile_Click(object sender, EventArgs e) {
            try {
                if (_ContextMenuLogTag == null)
                    return;
                ServerLogReader serverLogReader = new ServerLogReader();
                string ret = serverLogReader.DeleteServerLog(treeServerLogList, _ContextMenuLogTag, this.tbxServiceURL.Text);
                // The tree node is removed only when the server replies exactly "<@OK@>".
                if ("<@OK@>".Equals(ret) && _ContextMenuNode!=null) {
                    _ContextMenuNode.Remove();
                }
                serverLogReader = null; // It can be GC collect
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Every mouse press clears the context target and hides Save and Delete. They come back
        /// only on a right-click over a "File" node, so the context menu never acts on a stale
        /// node.
        /// </summary>
        private void treeServerLogList_MouseDown(object sender, MouseEventArgs e) {
            try {
                this._ContextMenuLogTag = null;
                this._ContextMenuNode = null;
                mnuDeleteLogFile.Visible = false;
                mnuSaveLogFile.Visible = false;
                if (e.Button == MouseButtons.Right) {
                    Point p = new Point(e.X, e.Y);
                    TreeNode tn = treeServerLogList.GetNodeAt(p);
                    if (tn != null && tn.Tag is LogModelNode) {
                        LogModelNode tag = tn.Tag as LogModelNode;
                        if (tag != null && tag.Type == "File") {
                            treeServerLogList.SelectedNode = tn;
                            this.mnuDeleteLogFile.Visible = true;
                            this.mnuSaveLogFile.Visible = true;
                            this._ContextMenuLogTag = tag;
                            this._ContextMenuNode = tn;
                        }
                    }
                }
            } catch { }
        }
        #endregion

        private void Menu_CheckedChanged(object sender, EventArgs e) {
            saveConfig();
        }

        private bool mMainLoaded = false;

        /// <summary>
        /// The handlers are attached after readConfig so that setting the menu checks from the
        /// configuration does not trigger saveConfig.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e) {
            if (mMainLoaded) return;
            mMainLoaded = true;
            this.readConfig();

            mnuEnviroment.CheckedChanged += new EventHandler(Menu_CheckedChanged);
            mnuPerformance.CheckedChanged += new EventHandler(Menu_CheckedChanged);
            mnuSQL.CheckedChanged += new EventHandler(Menu_CheckedChanged);
            mnuError.CheckedChanged += new EventHandler(Menu_CheckedChanged);
            mnuDebug.CheckedChanged += new EventHandler(Menu_CheckedChanged);
            mnuMatrixCore.CheckedChanged += new EventHandler(Menu_CheckedChanged);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            // The monitor is stopped after the form is torn down, so no more messages are received
            // once the form is disposed.
            DebugMonitor.Stop();
            if (disposing) {
                mPipeServer.Stop();
                if (mCheckController != null) mCheckController.Stop();
            }
        }
    }

    // QueueItem is built from 030's copy (PeldeVia/src/IXRIRIA/Trace/frmMain.cs).
}
