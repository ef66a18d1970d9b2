/*
 * Hosts the editor's main window. LoadDocument loads the client and server API documents from the
 * URLs the host passes in, then hands them and the shared document model to the report tree, tab
 * view, API viewers and schema view. Menu and toolbar commands are then routed to the editor in
 * the selected tab; each tab is expected to hold an EditorBase as its first control and a NodeTag
 * in its Tag, and that tag's NodeType decides how the text is written back into the model.
 * ReadDocumentFromTab and SaveDocument copy every open tab into the model, raise OnScriptCheck per
 * script, then raise OnSaveScript or OnDocumentSaved so the host can persist the result.
 * IsModified is a form-level flag set by tree and model edits and cleared only by those two save
 * paths; closing the form or a tab checks it together with each editor's own flag before asking
 * getSaveChangeDialog.
 */
using ActiproSoftware.SyntaxEditor;
using MatrixReportEditor.Common;
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace MatrixReportEditor {
	public partial class MDIMain : Form {
		#region [Method_全域變數,Global Variable]

		/// <summary>
		/// Client-side API description whose DocumentModel is the report model that the tree, tabs
		/// and save paths all read and write; null until fnLoadAPI runs with both URLs set.
		/// </summary>
		APIDocument ClientAPI;
		/// <summary>
		/// Server-side API description; it is shown only in FAPIViewServer and is also passed to
		/// the tree and tab view.
		/// </summary>
		APIDocumentServer ServerAPI;
		/// <summary>
		/// Inputs recorded by LoadDocument; fnLoadAPI reads these fields rather than parameters,
		/// and UpdateDocument reuses the client URL.
		/// </summary>
		String mSERVER_API_URL;
		String mCLIENT_API_URL;
		String mDOCUMENT_XML;
		#region Property
		/// <summary>
		/// Data service address pushed into the model, tab view and schema view during fnLoadAPI,
		/// so it must be set before LoadDocument for those controls to receive it.
		/// </summary>
		private String mServiceURL;

		public String ServiceURL {
			get { return mServiceURL; }
			set { mServiceURL = value; }	
		}
		#endregion
		/// <summary>
		/// Forwards to the tab view, which owns the editors; the form adds no logic of its own
		/// here.
		/// </summary>
		public void addControlEvent(String eventName, String originalName) {
			this.FTabView.addControlEvent(eventName, originalName);
		}

		/// <summary>
		/// 加載Lib的API DOCUMENT
		/// </summary>
		/// <param name="apiclient"></param>
		/// <param name="apiServer"></param>
		/// <param name="documentXML"></param>
		public void LoadDocument(String apiclient, String apiServer, String documentXML) {
			// The fields must be stored before fnLoadAPI runs, because that method reads only the
			// fields.
			mCLIENT_API_URL = apiclient;
			mSERVER_API_URL = apiServer;
			mDOCUMENT_XML = documentXML;
			fnLoadAPI();
			if (!String.IsNullOrEmpty(mSERVER_API_URL)) {
				// The log list's service address keeps everything before "/Common/ClientBin" and
				// appends the servlet path, e.g. "srv/app/Common/ClientBin/api.xml" becomes
				// "srv/app/servlet/DataSet.maf". An index of 0 or -1 leaves the log view's address
				// unchanged.
				int index = mSERVER_API_URL.IndexOf("/Common/ClientBin");
				if (index > 0) {
					logFileListView1.ServiceURL = mSERVER_API_URL.Substring(0, index) + "/servlet/DataSet.maf";
				}
			}
		}
		/// <summary>
		/// Serializes the whole client document model, so text still sitting in open editors is
		/// included only after ReadDocumentFromTab or SaveDocument has copied it into the model.
		/// </summary>
		public String getSaveXML() {
			return ClientAPI.DocumentModel.Serialization();
		}

		/// <summary>
		/// 更新編輯器的資訊
		/// </summary>
		/// <param name="xml"></param>
		public void UpdateDocument(String xml) {
			// Parses the XML into a throwaway document and takes only its ControlList, leaving the
			// scripts, data sources and everything else in the current model untouched.
			APIDocument tempDoc = new APIDocument();
			tempDoc.LoadDocument(mCLIENT_API_URL, xml);
			ClientAPI.DocumentModel.ControlList = tempDoc.DocumentModel.ControlList;
			tempDoc = null;
		}
		#endregion
		#region [Event]
		#region Property
		/// <summary>
		/// Read only by MDIMain_FormClosing; nothing in this form resets it.
		/// </summary>
		private Boolean mCloseReasonIsScriptCall;
		public Boolean CloseReasonIsScriptCall {
			get { return mCloseReasonIsScriptCall; }
			set { mCloseReasonIsScriptCall = value; }
		}
		/// <summary>
		/// Form-level dirty flag for model changes made outside the editors (new, delete, rename,
		/// copy, file open, or a tab closed with Yes); each editor's own text changes are tracked
		/// separately in EditorBase.IsModified.
		/// </summary>
		private Boolean mIsModified;
		/// <summary>
		/// 是否有變更過
		/// </summary>
		public Boolean IsModified {
			get { return mIsModified; }
			set { mIsModified = value; }
		}
		#endregion
		#region [OnSaveScript]
		/// <summary>
		/// Raised by ReadDocumentFromTab after every tab has been copied into the model; the
		/// argument carries whether the save was triggered by an attached control event.
		/// </summary>
		public event EventHandler<SaveReportEventArgs> OnSaveScript {
			add {
				this.mOnSaveScript = (EventHandler<SaveReportEventArgs>)Delegate.Combine(this.mOnSaveScript, value);
			}
			remove {
				this.mOnSaveScript = (EventHandler<SaveReportEventArgs>)Delegate.Remove(this.mOnSaveScript, value);
			}
		}

		/// <summary>
		/// The explicit add/remove accessors keep the delegates in private fields so the form can
		/// test them for null and invoke them directly.
		/// </summary>
		private EventHandler<SaveReportEventArgs> mOnSaveScript;
		#endregion
		#region [OnDocumentSaved]
		/// <summary>
		/// Raised by SaveDocument in place of OnSaveScript, always with a false argument, so the
		/// host can tell the two save routes apart.
		/// </summary>
		public event EventHandler<SaveReportEventArgs> OnDocumentSaved {
			add {
				this.mOnDocumentSaved = (EventHandler<SaveReportEventArgs>)Delegate.Combine(this.mOnDocumentSaved, value);
			}
			remove {
				this.mOnDocumentSaved = (EventHandler<SaveReportEventArgs>)Delegate.Remove(this.mOnDocumentSaved, value);
			}
		}

		private EventHandler<SaveReportEventArgs> mOnDocumentSaved;
		#endregion
		#region [OnHelpClick]
		public event EventHandler<EventArgs> OnHelpClick {
			add {
				this.mOnHelpClick = (EventHandler<EventArgs>)Delegate.Combine(this.mOnHelpClick, value);
			}
			remove {
				this.mOnHelpClick = (EventHandler<EventArgs>)Delegate.Remove(this.mOnHelpClick, value);
			}
		}

		private EventHandler<EventArgs> mOnHelpClick;
		#endregion
		#region [OnReloadAPI]
		/// <summary>
		/// Raised only from the tab view's OnReloadDocument handler that the constructor wires up.
		/// </summary>
		public event EventHandler<EventArgs> OnReloadAPI {
			add {
				this.mOnReloadAPI = (EventHandler<EventArgs>)Delegate.Combine(this.mOnReloadAPI, value);
			}
			remove {
				this.mOnReloadAPI = (EventHandler<EventArgs>)Delegate.Remove(this.mOnReloadAPI, value);
			}
		}

		private EventHandler<EventArgs> mOnReloadAPI;
		#endregion
		#region [OnScriptCheck]
		/// <summary>
		/// Raised once per client or server script tab during a save, with the script text and
		/// element key, before that text is stored in the model. An exception thrown by a handler
		/// aborts the save loop and makes the save method return false.
		/// </summary>
		public event EventHandler<ScriptCheckEventArgs> OnScriptCheck {
			add {
				this.mOnScriptCheck = (EventHandler<ScriptCheckEventArgs>)Delegate.Combine(this.mOnScriptCheck, value);
			}
			remove {
				this.mOnScriptCheck = (EventHandler<ScriptCheckEventArgs>)Delegate.Remove(this.mOnScriptCheck, value);
			}
		}

		private EventHandler<ScriptCheckEventArgs> mOnScriptCheck;
		#endregion
		/// <summary>
		/// Inserts text describing the API node selected in the visible viewer at the current
		/// editor's selection; any error is ignored.
		/// </summary>
		private void appendToolStripMenuItem_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = getEditor();
				if (editor != null) {
					APIViewer api = null;
					// Only one viewer is visible at a time, as set by
					// FTabView_SelectedIndexChanged, so visibility identifies which API tree the
					// menu belongs to.
					if (this.FAPIViewClient.Visible) {
						api = this.FAPIViewClient;
					}
					else {
						api = this.FAPIViewServer;
					}
					if (api != null) {
						TreeNode node = api.getSelectedNode();
						if (node != null && node.Tag != null) {
							String text = "";
							// Classes and properties insert just their name.
							if (node.Tag is Class) {
								text = ((Class)node.Tag).Name;
							}
							else if (node.Tag is Propertie) {
								text = ((Propertie)node.Tag).Name;
							}
							else if (node.Tag is Method) {
								// Methods become a call listing their parameter names; a method
								// foo with params a and b inserts "foo(a, b)", and one with no
								// params inserts "foo()".
								Method method = node.Tag as Method;
								String pars = "";
								if (method.Params != null) {
									for (int index = 0; index < method.Params.Count; index++) {
										if (index > 0) pars += ", ";
										pars += method.Params[index].Name;
									}
								}
								text = String.Format("{0}({1})", method.Name, pars);
							}
							else if (node.Tag is Event) {
								// Events become a block comment that lists each parameter as
								// "[type] name" on its own line, followed by a handler call
								// "Name(sender, args);".
								Event apiEvent = node.Tag as Event;
								String pars = "/*\n";
								if (apiEvent.Params != null) {
									for (int index = 0; index < apiEvent.Params.Count; index++) {
										if (index > 0) pars += "\n";
										pars += String.Format("[{0}] {1}", apiEvent.Params[index].DataType, apiEvent.Params[index].Name);
									}
								}
								pars += "\n */";
								text = String.Format("{0}\n{1}(sender, args);", pars, apiEvent.Name);
							}
							// The built text replaces the current selection through
							// setSelectedText.
							editor.setSelectedText(text);
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Each template item creates a new server script seeded with the text of an embedded
		/// resource; unlike the blank-script commands, these do not set IsModified.
		/// </summary>
		private void saveDataToolStripMenuItem_Click(object sender, EventArgs e) {
			String script = Properties.Resources.serverscriptsample;
			this.ClientAPI.DocumentModel.CreateServerScript(script);
		}

		private void usePrepareToolStripMenuItem_Click(object sender, EventArgs e) {
			String script = Properties.Resources.PreparedStatement;
			this.ClientAPI.DocumentModel.CreateServerScript(script);
		}

		private void procudureToolStripMenuItem_Click(object sender, EventArgs e) {
			String script = Properties.Resources.procedurecall;
			this.ClientAPI.DocumentModel.CreateServerScript(script);
		}
		#endregion
		#region [Method]
		/// <summary>
		/// Builds both API documents and wires them into every panel. The tab view's DataLoader is
		/// taken from the schema view last, after InitDataLoader and ReadConnection have run on it.
		/// </summary>
		private void fnLoadAPI() {
			// With either URL missing the method only logs and returns, leaving ClientAPI null;
			// handlers that touch ClientAPI.DocumentModel then raise NullReferenceException, which
			// some of them catch and ignore.
			if (String.IsNullOrEmpty(mCLIENT_API_URL)) {
				LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Error, "fnLoadAPI", "CLIENT_API_URL Is Empty");
				return;
			}
			if (String.IsNullOrEmpty(mSERVER_API_URL)) {
				LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Error, "fnLoadAPI", "SERVER_API_URL Is Empty");
				return;
			}
			ClientAPI = new APIDocument();
			//XML
			LogManager.WriteLog("CLIENT API LOAD STRAT", mCLIENT_API_URL);
			// The client document loads the host-supplied XML, while the server document is given
			// an empty string.
			ClientAPI.LoadDocument(mCLIENT_API_URL, mDOCUMENT_XML);
			LogManager.WriteLog("CLIENT API LOAD END", mCLIENT_API_URL);
			ServerAPI = new APIDocumentServer();
			//XML
			LogManager.WriteLog("SERVER API LOAD STRAT", mSERVER_API_URL);
			ServerAPI.LoadDocument(mSERVER_API_URL, "");
			LogManager.WriteLog("SERVER API LOAD END", mSERVER_API_URL);
			// ServiceURL is read at this point, so a value set after LoadDocument never reaches
			// the model, tab view or schema view.
			ClientAPI.DocumentModel.ServiceURL = ServiceURL;
			this.FTabView.EventListView = FEventListView;
			LogManager.WriteLog("SET API DOCUMENT STRAT", "ReportTree");
			this.FReportTree.SetAPIDocument(ClientAPI, ServerAPI, ClientAPI.DocumentModel);
			LogManager.WriteLog("SET API DOCUMENT STRAT", "TabView");
			this.FTabView.SetAPIDocument(ClientAPI, ServerAPI, ClientAPI.DocumentModel);
			this.FAPIViewClient.Dock = DockStyle.Fill;
			this.FAPIViewServer.Dock = DockStyle.Fill;
			LogManager.WriteLog("SET API DOCUMENT STRAT", "APIView");
			this.FAPIViewClient.SetAPIDocument(ClientAPI);
			LogManager.WriteLog("SET API DOCUMENT STRAT", "APIViewServer");
			this.FAPIViewServer.SetAPIDocument(ServerAPI);
			this.FTabView.ServiceURL = ServiceURL;
			LogManager.WriteLog("INIT DATA LOADER", ServiceURL);
			this.FSchemaView.InitDataLoader(ClientAPI.DocumentModel, ServiceURL);
			LogManager.WriteLog("SCHEMA VIEW READ CONNECTION", ServiceURL);
			this.FSchemaView.ReadConnection(ClientAPI.DocumentModel.Connections);
			this.FTabView.DataLoader = FSchemaView.DataLoader;
		}
		#endregion

		#region [事件]
		/// <summary>
		/// Like most menu and toolbar handlers below, this acts on the editor in the selected tab,
		/// does nothing when there is none, and shows any exception in an error box.
		/// </summary>
		private void mnuFormatToJScript_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.ConvertToJScript();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuFormatToSQL_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.ConvertToSQL();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// IsModified is set whenever LoadFile returns without throwing, whether or not a file was
		/// actually read.
		/// </summary>
		private void mnuOpen_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) {
					editor.LoadFile();
					this.IsModified = true;
				}
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Delegates to the toolbar handler so that both routes save through ReadDocumentFromTab.
		/// </summary>
		private void mnuSave_Click(object sender, EventArgs e) {
			this.tsSave_Click(null, null);
		}

		private void mnuSaveAs_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.SaveAsFile();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Close raises FormClosing, where the save prompt can still cancel it.
		/// </summary>
		private void mnuExit_Click(object sender, EventArgs e) {
			try {
				this.Close();
			}
			catch (Exception) {
			}
		}


		private void mnuCut_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Cut();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuCopy_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Copy();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuPaste_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Paste();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuDelete_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Delete();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuUndo_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Undo();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuRedo_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Redo();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void mnuHelp_Click(object sender, EventArgs e) {
		}
		/// <summary>
		/// The menu, the toolbar and the tab view's find request all open the same search window
		/// through fnShowSearch.
		/// </summary>
		private void mnuSearch_Click(object sender, EventArgs e) {
			this.fnShowSearch();
		}

		/// <summary>
		/// Only a close by the user can prompt. A close the host starts with
		/// CloseReasonIsScriptCall set skips the prompt. The prompt is also only reached when at
		/// least one tab is open or the form-level flag is set.
		/// </summary>
		private void MDIMain_FormClosing(object sender, FormClosingEventArgs e) {
			try {
				if (e.CloseReason == CloseReason.UserClosing) {
					if (!this.CloseReasonIsScriptCall) {
						if (this.FTabView.TabPages.Count > 0 || this.IsModified) {
							Boolean modified = false;
							// Only tabs whose first control is an EditorBase and whose Tag is a
							// NodeTag are inspected; the loop stops at the first modified editor.
							foreach (TabPage p in this.FTabView.TabPages) {
								EditorBase editor = p.Controls[0] as EditorBase;
								if (editor != null) {
									NodeTag tag = p.Tag as NodeTag;
									if (editor != null && tag != null) {
										if (editor.IsModified) {
											modified = true;
											break;
										}
									}
								}
							}

							if (modified || this.IsModified) {
								// getSaveChangeDialog can answer Yes without showing anything,
								// depending on the auto-save setting.
								switch (this.getSaveChangeDialog()) {
								case DialogResult.Yes:
									if (!this.ReadDocumentFromTab()) {
										e.Cancel = true;
									}
									break;
								case DialogResult.No:
									break;
								case DialogResult.Cancel:
									// Cancel keeps the form open. Yes saves through
									// ReadDocumentFromTab and lets the close continue only when that succeeds.
									e.Cancel = true;
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// The creation handlers change only the model and set the form flag; none of them opens a
		/// tab here.
		/// </summary>
		private void mnuNewDataSource_Click(object sender, EventArgs e) {
			this.ClientAPI.DocumentModel.CreateDataSource();
			this.IsModified = true;
		}

		private void mnuNewServerScript_Click(object sender, EventArgs e) {
			this.ClientAPI.DocumentModel.CreateServerScript(String.Empty);
			this.IsModified = true;
		}
		private void tsNewServerScript_Click(object sender, EventArgs e) {
			this.ClientAPI.DocumentModel.CreateServerScript(String.Empty);
			this.IsModified = true;
		}

		private void tsNewDataSource_Click(object sender, EventArgs e) {
			this.ClientAPI.DocumentModel.CreateDataSource();
			this.IsModified = true;
		}

		/// <summary>
		/// Starts in-place label editing; FReportTree_AfterLabelEdit then applies the new name.
		/// </summary>
		private void mnuRename_Click(object sender, EventArgs e) {
			try {
				TreeNode node = this.FReportTree.SelectedNode;
				if (node == null) return;
				node.BeginEdit();
			}
			catch { }
		}

		private void tsOpen_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) {
					editor.LoadFile();
					this.IsModified = true;
				}
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Selects the first tab whose element key matches, moves to the line when lineNo is not
		/// negative, and shows the message there; if no tab matches, nothing is shown.
		/// </summary>
		public void UpdateScriptError(String key, int lineNo, String msg) {
			if (!String.IsNullOrEmpty(key)) {
				foreach (TabPage p in this.FTabView.TabPages) {
					NodeTag tag = p.Tag as NodeTag;
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						// Each editor tab is assumed to carry a NodeTag; one without a tag throws
						// here, and this method does not catch it.
						if (tag.Data.Key.Equals(key)) {
							this.FTabView.SelectedTab = p;
							if (lineNo >= 0) {
								editor.Editor.SelectedView.GoToLine(lineNo);
							}
							MessageBoxEx.Show(this, msg);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies every editor tab into the model by node type, clears each editor's flag and the
		/// form flag, then raises OnSaveScript. If any step throws it returns false; tabs handled
		/// before the failure are already written and cleared, and OnSaveScript is not raised.
		/// </summary>
		public Boolean ReadDocumentFromTab(Boolean ignore = false,Boolean eventAttached=false) {
			try {
				foreach (TabPage p in this.FTabView.TabPages) {
					NodeTag tag = p.Tag as NodeTag;
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						// The client script is one text stored on the model as JScript, so with
						// several client tabs open the last one processed wins.
						if (tag.NodeType == enNodeType.ClientScript) {
							editor.ReadElement();
							if (this.mOnScriptCheck != null) {
								this.mOnScriptCheck(this, new ScriptCheckEventArgs(editor.DocumentText, tag.Data.Key));
							}
							ClientAPI.DocumentModel.JScript = editor.DocumentText;
						}
						else if (tag.NodeType == enNodeType.ServerScript) {
							editor.ReadElement();
							if (this.mOnScriptCheck != null) {
								this.mOnScriptCheck(this, new ScriptCheckEventArgs(editor.DocumentText, tag.Data.Key));
							}
							ServerScriptElement script = tag.Data as ServerScriptElement;
							script.ScriptText = editor.DocumentText;
							// A server script whose caption starts with "@" gets its key set to
							// the caption without that character, e.g. caption "@loadData" gives
							// key "loadData".
							if (script.Caption.StartsWith("@")) {
								script.Key = script.Caption.Substring(1);
							}
						}
						else if (tag.NodeType == enNodeType.SQL) {
							// SQL editors write themselves back through ReadElement, and their
							// text is not passed to OnScriptCheck.
							editor.ReadElement();
						}
						editor.IsModified = false;
					}
				}
				if (this.mOnSaveScript != null) {
					this.mOnSaveScript(this, new SaveReportEventArgs(eventAttached));
				}
				this.IsModified = false;
				return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Performs the same write-back as ReadDocumentFromTab but finishes with OnDocumentSaved,
		/// so changes to node handling must be made in both loops.
		/// </summary>
		public Boolean SaveDocument() {
			try {
				foreach (TabPage p in this.FTabView.TabPages) {
					NodeTag tag = p.Tag as NodeTag;
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						if (tag.NodeType == enNodeType.ClientScript) {
							editor.ReadElement();
							if (this.mOnScriptCheck != null) {
								this.mOnScriptCheck(this, new ScriptCheckEventArgs(editor.DocumentText, tag.Data.Key));
							}
							ClientAPI.DocumentModel.JScript = editor.DocumentText;
						}
						else if (tag.NodeType == enNodeType.ServerScript) {
							editor.ReadElement();
							if (this.mOnScriptCheck != null) {
								this.mOnScriptCheck(this, new ScriptCheckEventArgs(editor.DocumentText, tag.Data.Key));
							}
							ServerScriptElement script = tag.Data as ServerScriptElement;
							script.ScriptText = editor.DocumentText;
							if (script.Caption.StartsWith("@")) {
								script.Key = script.Caption.Substring(1);
							}
						}
						else if (tag.NodeType == enNodeType.SQL) {
							editor.ReadElement();
						}
						editor.IsModified = false;
					}
				}
				if (this.mOnDocumentSaved != null) {
					this.mOnDocumentSaved(this, new SaveReportEventArgs(false));
				}
				this.IsModified = false;
				return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Saves through ReadDocumentFromTab with default arguments, so OnSaveScript reports no
		/// attached event.
		/// </summary>
		private void tsSave_Click(object sender, EventArgs e) {
			try {
				if (!this.ReadDocumentFromTab()) {
					return;
				}
			}
			catch {
			}
		}

		private void tsSaveAs_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.SaveAsFile();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsCut_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Cut();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsCopy_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Copy();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsPaste_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Paste();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsDelete_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Delete();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsUndo_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Undo();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsRedo_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Redo();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsIndent_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Indent();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsUnDent_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.Outdent();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsComment_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) {
					editor.CommentLines();
				}
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tsUnComment_Click(object sender, EventArgs e) {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) editor.UncommentLines();
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void tsSearch_Click(object sender, EventArgs e) {
			this.fnShowSearch();
		}
		public SyntaxEditor getActiveSyntaxEditor() {
			EditorBase editor = this.getEditor();
			if (editor != null) {
				return editor.Editor;
			}
			return null;
		}

		/// <summary>
		/// Only one find window is kept; opening search again closes the previous window first.
		/// </summary>
		private FindAndReplace mFormFindAndReplace = null;
		/// <summary>
		/// The window is created only while an editor tab is selected, and it is shown owned by
		/// this form.
		/// </summary>
		private void fnShowSearch() {
			try {
				EditorBase editor = this.getEditor();
				if (editor != null) {
					if (mFormFindAndReplace != null) {
						try {
							mFormFindAndReplace.Close();
						}
						catch { }
						mFormFindAndReplace = null;
					}
					mFormFindAndReplace = new FindAndReplace(this, null);
					mFormFindAndReplace.Show(this);
				}
			}
			catch (Exception ex) {
				MessageBoxEx.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}



		/// <summary>
		/// Every tab is expected to host its editor as Controls[0]; a tab with no controls makes
		/// this indexer throw.
		/// </summary>
		private EditorBase getEditor() {
			if (this.FTabView.SelectedTab == null) return null;
			return this.FTabView.SelectedTab.Controls[0] as EditorBase;
		}

		/// <summary>
		/// Script and SQL nodes are opened in the tab view, while control nodes insert their Value
		/// into the current editor instead of opening anything.
		/// </summary>
		private void FReportTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
			NodeTag tag = e.Node.Tag as NodeTag;
			if (tag != null) {
				switch (tag.NodeType) {
				case enNodeType.ClientScript:
					this.FTabView.LoadView(tag);
					break;
				case enNodeType.ServerScript:
					this.FTabView.LoadView(tag);
					break;
				case enNodeType.SQL:
					this.FTabView.LoadView(tag);
					break;
				case enNodeType.Control:
					EditorBase editor =  this.getEditor();
					if (editor != null) {
						editor.setSelectedText(tag.Data.Value);
					}
					break;
				case enNodeType.ServerScriptFolder:
					break;
				}
			}
		}

		private void FTabView_OnShowFindAndReplaceWindow(object sender, EventArgs e) {
			this.fnShowSearch();
		}

		/// <summary>
		/// Hides the completion prompt of every open editor, not only the one being left.
		/// </summary>
		private void HideIntelliPrompt() {
			foreach (TabPage p in this.FTabView.TabPages) {
				EditorBase editor = p.Controls[0] as EditorBase;
				if (editor != null) {
					editor.HideIntelliPrompt();
				}
			}
		}
		/// <summary>
		/// Reconfigures the side panels for the new tab's node type. Client scripts show the client
		/// API and the event list; server scripts show the server API with the side bar disabled;
		/// SQL shows the client API with the schema view loaded for the editor's connection.
		/// </summary>
		private void FTabView_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				this.HideIntelliPrompt();
				if (this.FTabView.SelectedTab == null) {
					return;
				}
				EditorBase editor = getEditor();
				if (editor != null) this.FStatusMessage.Text = editor.getStatusMessage();
				NodeTag tag = this.FTabView.SelectedTab.Tag as NodeTag;
				// The tag is used without a null check, so a tab without a NodeTag ends in the
				// catch with the panels unchanged.
				if (tag.NodeType == enNodeType.ClientScript) {
					this.FAPIViewClient.Visible = true;
					this.FAPIViewServer.Visible = false;
					this.FSIDE_BAR.Enabled = true;
					// The side bar holds either the event list or the schema view, so it is
					// cleared before the right one is added back.
					this.FSIDE_BAR.Controls.Clear();
					this.FSIDE_BAR.Controls.Add(FEventListView);
					this.FEventListView.Dock = DockStyle.Fill;
				}
				else if (tag.NodeType == enNodeType.ServerScript) {
					this.FSIDE_BAR.Enabled = false;
					this.FAPIViewClient.Visible = false;
					this.FAPIViewServer.Visible = true;

				}
				else if (tag.NodeType == enNodeType.SQL) {
					this.FAPIViewClient.Visible = true;
					this.FAPIViewServer.Visible = false;
					this.FSIDE_BAR.Enabled = true;
					this.FSIDE_BAR.Controls.Clear();
					this.FSIDE_BAR.Controls.Add(FSchemaView);
					this.FSchemaView.Dock = DockStyle.Fill;

					this.FSchemaView.LoadSchema(editor.getConnectionCode());
				}
				else {

				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Auto-save mode Yes answers Yes without a dialog, and No always asks. System asks unless
		/// the host's global property DisableSaveChangeDialog is exactly "Y"; any other mode also
		/// falls through to the dialog.
		/// </summary>
		private DialogResult getSaveChangeDialog() {

			switch (ConfigReader.AutoSave) {
				case enAutoSaveMode.Yes:
				return DialogResult.Yes;
				case enAutoSaveMode.No:
				break;
				case enAutoSaveMode.System:
				//----增加可以設定不要出現改變時訊息
				if (ReportEditorHost.GlobalProperties != null && ReportEditorHost.GlobalProperties.ContainsKey("DisableSaveChangeDialog")) {
					KeyValueItem value = ReportEditorHost.GlobalProperties["DisableSaveChangeDialog"];
					if (value != null && "Y".Equals(value.Value)) {
						return DialogResult.Yes;
					}
				}
				break;
			}
			// Yes/No/Cancel box; callers treat Cancel as abandoning the action.
			return MessageBoxEx.Show(this, "Do you want to save the changes?", "confirm",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
		}

		/// <summary>
		/// Yes copies the editor text into the model and sets the form-level flag before removing
		/// the tab, but raises no save event. The host receives it on the next save, which closing
		/// the form then offers.
		/// </summary>
		private void mnuTabClose_Click(object sender, EventArgs e) {
			try {
				// The tab is removed only after the answer, and Cancel keeps it open with its
				// edits. The "@" caption-to-key rule of the full save is not applied on this path.
				NodeTag tag = this.FTabView.SelectedTab.Tag as NodeTag;
				EditorBase editor = this.getEditor();
				if (editor != null && tag != null) {
					if (editor.IsModified) {
						switch (getSaveChangeDialog()) {
							case DialogResult.Yes:
							if (tag.NodeType == enNodeType.ClientScript) {
								this.ClientAPI.DocumentModel.JScript = editor.DocumentText;
							}
							else if (tag.NodeType == enNodeType.ServerScript) {
								ServerScriptElement script = tag.Data as ServerScriptElement;
								script.ScriptText = editor.DocumentText;
							}
							else if (tag.NodeType == enNodeType.SQL) {
								editor.ReadElement();
							}
							this.IsModified = true;
							this.FTabView.TabPages.Remove(this.FTabView.SelectedTab);
							break;
							case DialogResult.No:
							this.FTabView.TabPages.Remove(this.FTabView.SelectedTab);
							break;
							case DialogResult.Cancel:
							break;
						}
					}
					else {
						this.FTabView.TabPages.Remove(this.FTabView.SelectedTab);
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// The tree's own label change is always cancelled and Text is set to whatever
		/// UpdateServerScriptName or UpdateDataSourceName returns. An empty label, or a node of any
		/// other type, keeps its old text.
		/// </summary>
		private void FReportTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
			try {
				if (String.IsNullOrEmpty(e.Label)) {
					e.CancelEdit = true;
					return;
				}
				NodeTag tag = e.Node.Tag as NodeTag;
				if (tag != null) {
					e.CancelEdit = true;
					if (tag.NodeType == enNodeType.ServerScript) {
						e.Node.Text = this.ClientAPI.DocumentModel.UpdateServerScriptName(tag.Data.Key, e.Label);
						this.IsModified = true;
					}
					else if (tag.NodeType == enNodeType.SQL) {
						e.Node.Text = this.ClientAPI.DocumentModel.UpdateDataSourceName(tag.Data.Key, e.Label);
						this.IsModified = true;
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// After confirmation, a server script or data source is removed from the model by key;
		/// folders and other nodes are ignored.
		/// </summary>
		private void mnuDeleteBusiness_Click(object sender, EventArgs e) {
			try {
				TreeNode node = this.FReportTree.SelectedNode;
				if (node == null) return;
				NodeTag tag = node.Tag as NodeTag;
				if (tag != null) {
					if (MessageBoxEx.Show("Do you want to delete the selected item(s)?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						if (tag.NodeType == enNodeType.ServerScript) {
							this.ClientAPI.DocumentModel.DeleteServerScript(tag.Data.Key);
							this.IsModified = true;
						}
						else if (tag.NodeType == enNodeType.SQL) {
							this.ClientAPI.DocumentModel.DeleteDataSource(tag.Data.Key);
							this.IsModified = true;
						}
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Selecting an item or its folder creates a new item of that kind: a server script for
		/// script nodes, a data source for SQL nodes.
		/// </summary>
		private void mnuNewBusiness_Click(object sender, EventArgs e) {
			try {
				TreeNode node = this.FReportTree.SelectedNode;
				if (node == null) return;
				NodeTag tag = node.Tag as NodeTag;
				if (tag != null) {
					switch (tag.NodeType) {
						case enNodeType.ServerScript:
						case enNodeType.ServerScriptFolder:
						this.ClientAPI.DocumentModel.CreateServerScript(String.Empty);
						this.IsModified = true;
						break;
						case enNodeType.SQL:
						case enNodeType.SQLFolder:
						this.ClientAPI.DocumentModel.CreateDataSource();
						this.IsModified = true;
						break;
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Only data sources can be copied, and the context menu hides this item for other types.
		/// </summary>
		private void mnuCopyDataSource_Click(object sender, EventArgs e) {
			try {
				TreeNode node = this.FReportTree.SelectedNode;
				if (node == null) return;
				NodeTag tag = node.Tag as NodeTag;
				if (tag != null) {
					if (tag.NodeType == enNodeType.SQL) {
						this.ClientAPI.DocumentModel.CopyDataSource(tag.Data.Key);
						this.IsModified = true;
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Shapes the tree context menu to the selected node. No selection, or a NodeTag of another
		/// type, cancels the menu, and New is always left visible. A node without a NodeTag opens
		/// the menu with whatever visibility was set last time.
		/// </summary>
		private void mnuTree_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				TreeNode node = this.FReportTree.SelectedNode;
				if (node == null) {
					e.Cancel = true;
					return;
				}
				NodeTag tag = node.Tag as NodeTag;
				if (tag != null) {
					switch (tag.NodeType) {
						case enNodeType.SQL:
						this.templateToolStripMenuItem.Visible = false;
						this.mnuDeleteBusiness.Visible = true;
						this.mnuCopyDataSource.Visible = true;
						this.mnuRename.Visible = true;
						break;
						case enNodeType.ServerScript:
						this.templateToolStripMenuItem.Visible = true;
						this.mnuDeleteBusiness.Visible = true;
						this.mnuCopyDataSource.Visible = false;
						this.mnuRename.Visible = true;
						break;
						case enNodeType.ServerScriptFolder:
						this.templateToolStripMenuItem.Visible = true;
						this.mnuDeleteBusiness.Visible = false;
						this.mnuCopyDataSource.Visible = false;
						this.mnuRename.Visible = false;
						break;
						case enNodeType.SQLFolder:
						this.templateToolStripMenuItem.Visible = false;
						this.mnuDeleteBusiness.Visible = false;
						this.mnuCopyDataSource.Visible = false;
						this.mnuRename.Visible = false;
						break;
						default:
						e.Cancel = true;
						return;
					}
				}
			}
			catch {
			}
		}

		#endregion

		#region [Event]
		#region [FTabView]
		/// <summary>
		/// Re-enables the schema tree and reloads it for the current editor's connection.
		/// </summary>
		private void FTabView_OnConnectionChanged(object sender, EventArgs e) {
			EditorBase editor = getEditor();
			if (editor != null) {
				this.FSchemaView.Enabled = true;
				this.FSchemaView.LoadSchema(editor.getConnectionCode());
			}
		}

		private void FTabView_OnEditorStatusChange(object sender, OnEditorStatusChangeArgs e) {
			this.FStatusMessage.Text = e.Status;
		}

		/// <summary>
		/// The tab view's own save request goes through the same path as the Save button.
		/// </summary>
		private void FTabView_OnSaveReport(object sender, SaveReportEventArgs e) {
			try {
				this.ReadDocumentFromTab(false,false);
			}
			catch {
			}
		}

		#endregion
		#region [FAPIView]
		private void FAPIView_OnAPINodeDoubleClicked(object sender, TreeNodeMouseClickEventArgs e) {
		}
		#endregion
		#endregion

		#region MDIMain 方法
		/// <summary>
		/// Handlers not wired in the designer are attached here; then the host's HideMenu property
		/// is applied and the assembly version is shown in the status bar.
		/// </summary>
		public MDIMain() {
			InitializeComponent();

			this.FReportTree.NodeMouseDoubleClick += FReportTree_NodeMouseDoubleClick;
			this.FTabView.SelectedIndexChanged += FTabView_SelectedIndexChanged;
			this.FTabView.OnShowFindAndReplaceWindow += FTabView_OnShowFindAndReplaceWindow;
			this.FTabView.OnSaveReport += new EventHandler<SaveReportEventArgs>(FTabView_OnSaveReport);
			this.FTabView.OnConnectionChanged += new EventHandler<EventArgs>(FTabView_OnConnectionChanged);
			this.FTabView.OnEditorStatusChange += new EventHandler<OnEditorStatusChangeArgs>(FTabView_OnEditorStatusChange);
			this.FTabView.OnEventAttached += new EventHandler<EventArgs>(FTabView_OnEventAttached);
			this.FAPIViewServer.OnAPINodeDoubleClicked += FAPIView_OnAPINodeDoubleClicked;
			this.FAPIViewClient.OnAPINodeDoubleClicked += FAPIView_OnAPINodeDoubleClicked;

			this.FSchemaView.SchemaNodeDoubleClick += FSchemaView_SchemaNodeDoubleClick;
			this.FormClosing += MDIMain_FormClosing;
			// Forwards the tab view's reload request to OnReloadAPI, and exceptions thrown by the
			// host's handler are ignored.
			this.FTabView.OnReloadDocument += (sender, e) => {
				try {
					if (this.mOnReloadAPI != null) {
						this.mOnReloadAPI(this, new EventArgs());
					}
				}
				catch { 			
				}
			};

			logFileListView1.OnLogTextReadCompleted += new EventHandler<LogTextViewEventArgs>(logFileListView1_OnLogTextReadCompleted);
			logFileListView1.OnLogFileDeleted += new EventHandler<LogTextViewEventArgs>(logFileListView1_OnLogFileDeleted);
			// When GlobalProperties is null, no menu item is hidden.
			if (ReportEditorHost.GlobalProperties != null) {
				//-----ADD 2016/4/26 按鈕隱藏-----//
				if (ReportEditorHost.GlobalProperties.ContainsKey("HideMenu")) {
					KeyValueItem value = ReportEditorHost.GlobalProperties["HideMenu"];
					if (value != null && !String.IsNullOrEmpty(value.Value)) {
						// HideMenu is a comma list such as "New,Save"; each known name hides both
						// the menu item and its toolbar button. Empty entries and unknown names
						// are ignored, and matching is case-sensitive.
						String[] menuItem = value.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
						foreach (String n in menuItem) {
							switch (n) {
							case "New":
								this.mnuNew.Visible = this.tsNew.Visible = false;
								break;
							case "Open":
								this.mnuOpen.Visible = this.tsOpen.Visible = false;
								break;
							case "Save":
								this.mnuSave.Visible = this.tsSave.Visible = false;
								break;
							case "SaveAs":
								this.mnuSaveAs.Visible = this.tsSaveAs.Visible = false;
								break;
							}
						}
					}
				}
			}
			this.statusVersion.Text = String.Format("Version:{0}", typeof(MDIMain).Assembly.GetName().Version);
		}

		/// <summary>
		/// Attaching a control event saves immediately with eventAttached true, so the host learns
		/// of it through OnSaveScript.
		/// </summary>
		void FTabView_OnEventAttached(object sender, EventArgs e) {
			this.ReadDocumentFromTab(false,true);
		}

		/// <summary>
		/// Log views also live in the document model: deleting a log file removes its view, and
		/// reading one creates a view holding its text.
		/// </summary>
		void logFileListView1_OnLogFileDeleted(object sender, LogTextViewEventArgs e) {
			this.ClientAPI.DocumentModel.RemoveLogView(e.Name);
		}

		void logFileListView1_OnLogTextReadCompleted(object sender, LogTextViewEventArgs e) {
			this.ClientAPI.DocumentModel.LogViewCreate(e.Name, e.Caption, e.LogContent);
		}


		#region [FSchemaView]
		/// <summary>
		/// For server scripts, a new script is created and the SQL is inserted into whichever tab
		/// is selected afterwards. Otherwise, the SQL goes into the current tab only when it is a
		/// QueryView.
		/// </summary>
		private void FSchemaView_SchemaNodeDoubleClick(object sender, TableScriptClickEventArgs e) {
			if (e.IsServerScript) {
				this.ClientAPI.DocumentModel.CreateServerScript(String.Empty);
				EditorBase editor = getEditor();
				if (editor != null) {
					editor.setSelectedText(e.SQLText);
				}
			}
			else {
				EditorBase editor = getEditor();
				if (editor != null) {
					if (editor is QueryView) {
						editor.setSelectedText(e.SQLText);
					}
				}
			}
		}
		#endregion
		~MDIMain() {
			this.ServerAPI = null;
			this.ClientAPI = null;
		}

		/// <summary>
		/// Index 2 is tpServerLogViewer, the third page added to tabResources, so the log list
		/// refreshes each time that page is shown.
		/// </summary>
		private void tabResources_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.tabResources.SelectedIndex == 2) {
				logFileListView1.UpdateLogs();
			}
		}

		/// <summary>
		/// Prompts once if any editor is modified. Yes copies the modified tabs into the model
		/// without raising save events or changing IsModified, No discards the edits, and Cancel
		/// stops. Then every editor tab except client script tabs is closed.
		/// </summary>
		private void closeAllDocumentsToolStripMenuItem_Click(object sender, EventArgs e) {
			if (this.FTabView.TabPages.Count > 0) {
				Boolean modified = false;
				foreach (TabPage p in this.FTabView.TabPages) {
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						NodeTag tag = p.Tag as NodeTag;
						if (editor != null && tag != null) {
							if (editor.IsModified) {
								modified = true;
								break;
							}
						}
					}
				}
				if (modified) {
					DialogResult result = this.getSaveChangeDialog();
					if (result == DialogResult.Yes) {
						foreach (TabPage p in this.FTabView.TabPages) {
							EditorBase editor = p.Controls[0] as EditorBase;
							if (editor != null) {
								NodeTag tag = p.Tag as NodeTag;
								if (editor != null && tag != null) {
									if (editor.IsModified) {
										if (tag.NodeType == enNodeType.ClientScript) {
											this.ClientAPI.DocumentModel.JScript = editor.DocumentText;
										}
										else if (tag.NodeType == enNodeType.ServerScript) {
											ServerScriptElement script = tag.Data as ServerScriptElement;
											script.ScriptText = editor.DocumentText;
										}
										else if (tag.NodeType == enNodeType.SQL) {
											editor.ReadElement();
										}
									}
								}
							}
						}
					}
					else if (result == DialogResult.Cancel) {
						return;
					}
				}
				// The loop walks backwards so that RemoveAt does not shift the indexes still to
				// visit; client script tabs stay open.
				for (int i = this.FTabView.TabPages.Count - 1; i >= 0; i--) {
					TabPage p = this.FTabView.TabPages[i];
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						NodeTag tag = p.Tag as NodeTag;
						if (editor != null && tag != null) {
							if (tag.NodeType != enNodeType.ClientScript) {
								this.FTabView.TabPages.RemoveAt(i);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// After the options dialog closes, every open editor takes the configured default font,
		/// whatever the dialog returned.
		/// </summary>
		private void mnuOption_Click(object sender, EventArgs e) {
			try {
				FrmOption frmOption = new FrmOption();
				frmOption.ShowDialog();
				for (int i = this.FTabView.TabPages.Count - 1; i >= 0; i--) {
					TabPage p = this.FTabView.TabPages[i];
					EditorBase editor = p.Controls[0] as EditorBase;
					if (editor != null) {
						editor.EditorFont = ConfigReader.DefaultFont;
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Writes the embedded workbook to disk if it is not already there, then opens it with the
		/// shell. Three locations are tried in turn: a Bin folder under the 32-bit Program Files
		/// path, a Download folder under the user's documents, and finally a path the user picks.
		/// </summary>
		private void mnuExcelToJsonHelper_Click(object sender, EventArgs e) {
			String path;
			try {
                //ProgramFilesx86
                //先判斷路徑是否存在
                path = System.IO.Path.Combine(ConfigReader.ProgramFilesx86(), "IXRIRIA");
                                path = System.IO.Path.Combine(path , "Bin");
                                path = System.IO.Path.Combine(path, "Excel_Export_Helper.xlsm");
                // An existing file is opened as it is and is not overwritten with the embedded
                // copy.
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.Excel_Export_Helper);
                var prc = new System.Diagnostics.ProcessStartInfo(path);
                prc.Verb = "open";
                prc.UseShellExecute = true;
                System.Diagnostics.Process.Start(prc);
            }
			catch (Exception) {
				// Any failure above, such as lacking write access, falls back to the documents
				// folder; the folders are created first so that WriteAllBytes can succeed there.
				try {
					path = Environment.GetFolderPath(Environment.SpecialFolder.Personal); 
					path = System.IO.Path.Combine(path, "i-CANVAS");
					if (!System.IO.Directory.Exists(path))
						System.IO.Directory.CreateDirectory(path);
					path = System.IO.Path.Combine(path,"Download");
					if(!System.IO.Directory.Exists(path))
						System.IO.Directory.CreateDirectory(path);
					path = System.IO.Path.Combine(path, "Excel_Export_Helper.xlsm");
					if (!System.IO.File.Exists(path))
						System.IO.File.WriteAllBytes(path, Properties.Resources.Excel_Export_Helper);
					var prc = new System.Diagnostics.ProcessStartInfo(path);
					prc.Verb = "open";
					prc.UseShellExecute = true;
					System.Diagnostics.Process.Start(prc);
					// Returning here keeps the save dialog from also appearing after a successful
					// open.
					return;
				}catch(Exception) { 
				}
				try {
					// As the last resort the user chooses the location; the chosen file is always
					// overwritten, and cancelling the dialog does nothing.
					System.Windows.Forms.SaveFileDialog dlg = new SaveFileDialog();
					path = "";
					dlg.Filter = "Excel fils (*.xlsm)|*.xlsm";
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						path = dlg.FileName;
						System.IO.File.WriteAllBytes(dlg.FileName, Properties.Resources.Excel_Export_Helper);
						var prc = new System.Diagnostics.ProcessStartInfo(path);
						prc.Verb = "open";
						prc.UseShellExecute = true;
						System.Diagnostics.Process.Start(prc);
					}
				}
				catch (Exception) {  
				}
			} 
		}
		/// <summary>
		/// Filters the report tree with the box's full current text on every key release.
		/// </summary>
		private void tbxReportTreeKeyWord_KeyUp(object sender, KeyEventArgs e) {
			FReportTree.KeyworkFilter(tbxReportTreeKeyWord.Text);
		}



		#endregion
	}
}
