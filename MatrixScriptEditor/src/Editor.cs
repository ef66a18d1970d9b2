/*
 * Wraps a SyntaxEditor in a COM-visible WinForms user control with a toolbar, a search bar row
 * that can be collapsed and an events tab beside the text. Hosts call setLanguage first, which
 * loads a bundled XML language definition into mDocument and attaches it to the editor. After
 * that, setDocument and addClassAPI fetch API XML over the web and store it on the language's
 * IIntelliPrompt API object, which completion, the event list and class view all read. Key,
 * trigger and toolbar handlers either forward to that language object or act on the editor, and
 * save, help, reload and class view requests are raised as events for the host. IObjectSafety
 * reports and checks the scripting and initialization safety flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using System.Drawing;

namespace MatrixScriptEditor
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach the control only through the IEditor
	/// interface and receive events through IEditor_Events, under the fixed Guid and ProgId.
	/// </summary>
	[Guid("1EB89462-5946-491A-B9F2-5821269BC87B")]
	[ProgId("MatrixScriptEditor.Editor")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IEditor_Events))]
	[ComVisible(true)]
	public class Editor : UserControl, IEditor, IObjectSafety
	{
        /// <summary>
        /// These are compared with riid.ToString("B").ToUpper(), so each must stay in braced,
        /// uppercase form or the switch cases in the safety methods will never match.
        /// </summary>
        private const string _IID_IDispatch           = "{00020400-0000-0000-C000-000000000046}";
        private const string _IID_IDispatchEx         = "{A6EF9860-C720-11D0-9337-00A0C90DCAA9}";
        private const string _IID_IPersistStorage     = "{0000010A-0000-0000-C000-000000000046}";
        private const string _IID_IPersistStream      = "{00000109-0000-0000-C000-000000000046}";
        private const string _IID_IPersistPropertyBag = "{37D84F60-42CB-11CE-8135-00AA004BB851}";

        /// <summary>
        /// These are bit flags: both together (value 3) are always reported as supported, and each
        /// interface group enables only one of them.
        /// </summary>
        private const int   INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int   INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;

        /// <summary>
        /// These are standard COM HRESULTs returned by the IObjectSafety methods; the unchecked
        /// casts keep the high-bit failure codes as negative ints.
        /// </summary>
        private const int   S_OK = 0;
        private const int   E_FAIL = unchecked((int)0x80004005);
        private const int   E_NOINTERFACE = unchecked((int)0x80004002);
        private SyntaxEditor mEditor;
        private ToolStrip toolStrip;
        private ToolStripButton mnuOpen;
        private ToolStripButton mnuSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton mnuCut;
        private ToolStripButton mnuCopy;
        private ToolStripButton mnuPaste;
        private ToolStripButton mnuDelete;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton mnuUndo;
        private ToolStripButton mnuRedo;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton mnuIndent;
        private ToolStripButton mnuOutdent;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton mnuLineComment;
        private ToolStripButton mnuLineCommentDel;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton mnuSearch;
        /// <summary>
        /// The constructor builds this document, but the editor only shows it once setLanguage
        /// assigns it; until then the editor's own default document is in use.
        /// </summary>
        private Document mDocument = null;
        private TableLayoutPanel layoutRoot;
        private OpenFileDialog openFileDialog = null;
        private SaveFileDialog saveFileDialog = null;
        private FindReplaceOptions findReplaceOptions = null;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton mnuHelp;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton mnuSave;
        private SplitContainer splitterMain;
        private TabControl tabControl1;
        private TabPage tabPageEvents;
        private EventListView eventListView1;
        private ToolStripButton btnDocumentRefresh;
        private UISearchBar uiSearchBar1;
        /// <summary>
        /// This guards Editor_Load so the search bar is bound and the focus set only on the first
        /// Load event.
        /// </summary>
        private bool mIsLoad = false;
        /// <summary>
        /// This is a tick deadline, set to 0.3 s after a key-down with Ctrl held, that lets
        /// Editor_KeyUp treat a key released shortly after Ctrl as a Ctrl shortcut.
        /// </summary>
        private long mBeforeControlKeyDownTime = 0;
        /// <summary>
        /// This holds the language name as setLanguage received it, lowercased and trimmed.
        /// </summary>
        private string mLanguage = "";
        /// <summary>
        /// This is the prefix that setDocument joins directly to each custom class name; it stays
        /// null until setAPIRoot is called, and while it is null no custom class API is loaded.
        /// </summary>
        private string mAPIRoot = null;
        ///  해당 문서가 어떤 컨트롤인지 구분
        private string mReportCode = "";
        /// <summary>
        /// These are read by both IObjectSafety methods to decide which safety flag can be enabled
        /// for the dispatch and persistence interfaces.
        /// </summary>
        private bool _fSafeForScripting = true;
        private bool _fSafeForInitializing = true;

        #region Constructor,Destructor

        /// <summary>
        /// Any exception during construction is only logged, so a failure partway leaves a control
        /// whose later members may be null.
        /// </summary>
        public Editor()
        {
            try
            {
                //초기화
                mDocument = new Document();
                openFileDialog = new OpenFileDialog();
                saveFileDialog = new SaveFileDialog();
                findReplaceOptions = new FindReplaceOptions();
                mEditor = new SyntaxEditor();
                mEditor.Dock = DockStyle.Fill;
                mEditor.BracketHighlightingVisible = true;
                mEditor.AllowDrag = true;
                mEditor.AllowDrop = true;


                mDocument.Filename = "Sample.js";
                mDocument.LineModificationMarkingEnabled = true;

                mDocument.Outlining.Mode = OutliningMode.Automatic;

                // InitializeComponent must run before the editor is added below, because it is
                // what creates splitterMain; the editor fills Panel1, and Panel2 holds the events
                // tab.
                InitializeComponent();


                mEditor.KeyDown += new KeyEventHandler(Editor_KeyDown);
                mEditor.KeyUp += new KeyEventHandler(Editor_KeyUp);
                
                mEditor.IntelliPromptMemberListClosed += new CancelEventHandler(mEditor_IntelliPromptMemberListClosed);
                mEditor.TriggerActivated += new TriggerEventHandler(mEditor_TriggerActivated);
                mEditor.KeyTyping += new KeyTypingEventHandler(mEditor_KeyTyping);
                mEditor.ViewMouseHover += new EditorViewMouseEventHandler(mEditor_ViewMouseHover);
                mEditor.ViewMouseDown += new EditorViewMouseEventHandler(mEditor_ViewMouseDown);
                this.splitterMain.Panel1.Controls.Add(mEditor);
                
                this.Load += new EventHandler(Editor_Load);

            }
            catch (Exception er)
            {
                LogManager.WriteLog("Initialize error " , er);
            }
        }

        void mEditor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
           
        }

        void mEditor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Raises OnClassView for the selected text. It returns early when nobody listens, when
        /// nothing is selected or when the language gives no help service. ObjectName comes from
        /// the service, and MemberName is the selected word only when service.HasMember accepts it,
        /// otherwise an empty string; for example, selecting "foo" that the service does not know
        /// sends its name with "".
        /// </summary>
        void fnCheckClassView()
        {
            if (OnClassView == null)
                return;
            string word = mEditor.SelectedView.SelectedText;

            try
            {
                if(!string.IsNullOrEmpty(word))
                { 
                    if (mEditor.Document.Language is IIntelliPrompt)
                    {
                        ISupoortPromptMemberListService service = ((IIntelliPrompt)mEditor.Document.Language).FindHelpService(this.mEditor);
                        //service 의 이름으로 찾아 본다. 
                        if (service != null)
                        {
                            ClassViewEventArgs args = new ClassViewEventArgs();
                            args.ObjectName = service.Name;

                            if (service.HasMember(word))
                                args.MemberName = word;
                            else
                                args.MemberName = "";

                            LogManager.WriteLog(string.Format("OnClassView : {0}-> {1}",args.ObjectName, args.MemberName));

                            OnClassView(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mEditor_SelectionChanged",ex);
            }
        }

        /// <summary>
        /// The search bar is bound here rather than in the constructor, and mIsLoad stops a second
        /// Load from running this again.
        /// </summary>
        private void Editor_Load(object sender, EventArgs e)
        {
            try
            {
                if (mIsLoad)
                    return;

                mIsLoad = true;

                this.uiSearchBar1.SyntaxEditor = mEditor;
                uiSearchBar1.Options = findReplaceOptions;

                mEditor.Focus();
            }
            catch (Exception er)
            {
                LogManager.WriteLog("Load error ", er);
            }


        }

        /// <summary>
        /// Two key values released with no modifier ask the language to offer enumeration values,
        /// and F1 triggers the class view check whatever modifiers are held. The Ctrl shortcuts
        /// below run when Ctrl is still down, or when the key is released within 0.3 s of the last
        /// key-down with Ctrl held. For example, if Ctrl+A is pressed at t=0 and Ctrl is released
        /// before A at t=0.2 s, A still selects all.
        /// </summary>
        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                
                
                if (e.Modifiers == Keys.None)
                {
                    if (0xBC == e.KeyValue || 0xBB == e.KeyValue)
                    {
                        try
                        {
                            if (mEditor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)mEditor.Document.Language).FindEnumerationValues(this.mEditor);
                            }
                        }
                        catch (Exception er)
                        {
                            LogManager.WriteLog("mEditor_KeyTyping", er);
                        }
                    }
                }

                if (e.KeyCode == Keys.F1)
                {
                    fnCheckClassView();
                }
                //Ctrl+A
                if (e.Modifiers != Keys.Control && mBeforeControlKeyDownTime <= DateTime.Now.Ticks)
                    return;
                switch (e.KeyCode)
                {
                    case Keys.A:
                        mEditor.SelectedView.Selection.SelectAll();
                        e.Handled = true;
                        break;
                    case Keys.G:
                        GoToLine _GoToLine = new GoToLine();
                        _GoToLine.Editor = mEditor;
                        _GoToLine.ShowDialog();
                        e.Handled = true;
                        break;
                    // F and H go to the same handler as the toolbar search button, which shows or
                    // hides the bar depending on its current SearchType.
                    case Keys.F:
                    case Keys.H:
                        mnuSearch_Click(null, null);
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception er)
            {
                LogManager.WriteLog("Editor_KeyUp error ", er);
            }
        }

        /// <summary>
        /// Every key-down with Ctrl held pushes the deadline used by Editor_KeyUp forward. Ctrl+F
        /// and Ctrl+H open the search bar in Find or Replace mode, Ctrl+S raises Saved, and
        /// Ctrl+Space asks the language for enumeration values. F5 raises OnReloadAPI whatever
        /// modifiers are held.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == Keys.Control || e.KeyCode == Keys.Control)
                {
                    //.. ctrl+a 입력시
                    mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }


                switch (e.KeyCode)
                {
                    case Keys.A:
                        if (e.Modifiers == Keys.Control)
                        {
                            mEditor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    case Keys.G:
                        break;
                    case Keys.F:
                        if (e.Modifiers == Keys.Control)
                        {
                            showSearchBar(enSearchType.Find);
                            e.Handled = true;
                        }
                        break;
                    case Keys.H:
                        if (e.Modifiers == Keys.Control)
                        {
                            showSearchBar(enSearchType.Replace);
                            e.Handled=true;
                        }
                        break;                 
                    case Keys.S:
                        if (e.Modifiers == Keys.Control)
                        {
                            if (Saved != null)
                                Saved();

                            e.Handled = true;
                        }
                        break;
                    case Keys.Decimal :
                        break;

                    case Keys.Space:
                        if (e.Modifiers == Keys.Control)
                        {
                            try
                            {
                                if (mEditor.Document.Language is IIntelliPrompt)
                                {
                                    ((IIntelliPrompt)mEditor.Document.Language).FindEnumerationValues(this.mEditor); 
                                }
                            }
                            catch (Exception er)
                            {
                                LogManager.WriteLog("mEditor_KeyTyping", er);
                            }
                        }
                        break;
                    case Keys.F5: 
                        if(OnReloadAPI != null)
                        {
                           OnReloadAPI(this,new EventArgs());
                        }
                        break;
                }
            }
            catch (Exception er)
            {
                LogManager.WriteLog("Editor_KeyDown error ", er);
            }


        }

        ~Editor()
        {   
        }

        #endregion Constructor,Destructor
        protected override void WndProc(ref Message m)
        {
            base.    WndProc(ref m);
   
        }

        #region property
        /// <summary>
        /// Assigning a new editor here does not move the event handlers, the search bar binding or
        /// the panel placement that the constructor and Editor_Load set up for the old instance.
        /// </summary>
        public SyntaxEditor EditorComponent
        {
            get { return mEditor; }
            set { mEditor = value; }
        }


        #endregion property

        #region 로그
    
        /// <summary>
        /// Maps an integer type from COM callers onto the logging enum. The cast is by number, so
        /// the local enDebugType and the iCANVAS.Common one must keep matching values, and any
        /// unknown number is logged as Debug.
        /// </summary>
        public void WriteLog(int type, string key, string value)
        {

            switch (type)
            {
                case (int)enDebugType.env:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.env, key, value);
                    break;
                case (int)enDebugType.Performance:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Performance, key, value);
                    break;
                case (int)enDebugType.Error:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Error, key, value);
                    break;
                case (int)enDebugType.SQL:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.SQL, key, value);
                    break;
                default:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Debug, key, value);
                    break;
            }
        }


        #endregion 로그

        public void setScript(string script) 
        {
            try
            {   
                mEditor.Document.Text = script;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("setScript error ",ex);
            }
        }

        public string getScript() 
        {
            return mEditor.Document.Text;
        }

        /// <summary>
        /// After appending, the caret moves to the last line, since Lines.Count-1 is the zero-based
        /// index of the final line.
        /// </summary>
        public void addScript(string script)
        {
            mEditor.Document.Text += script;
            mEditor.SelectedView.GoToLine(mEditor.Document.Lines.Count-1);
        }

        public void setReadOnly(bool isReadOnly) 
        {
            mEditor.Document.ReadOnly = isReadOnly;
        }

        /// <summary>
        /// The name is lowercased and trimmed before matching, so " JavaScript " selects the
        /// JScript definition. Any other name loads no definition, but mDocument is still attached
        /// to the editor with the IntelliPrompt settings. A null name throws in ToLower, and the
        /// empty catch then skips everything, leaving the editor as it was.
        /// </summary>
        public void setLanguage(string language)
        {
            try
            { 

                string sdata = "";
                language = language.ToLower().Trim();
                mLanguage = language;
  
                switch (language)
                {
                    case "java":
                        sdata = Resource.ActiproSoftware_Java;
                        break;
                    case "javascript":
                        sdata = Resource.ActiproSoftware_JScript;
                        break;
                    case "sql":
                        sdata = Resource.ActiproSoftware_SQL;
                        break;
                    default:
                        break;
                        
                }
                if (!string.IsNullOrEmpty(sdata))
                {
                    // The definition string is written as UTF-8 into memory and rewound to
                    // position 0 so LoadLanguageFromXml reads it from the start; loading happens
                    // inside the using blocks, while the stream is still open.
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ms, System.Text.Encoding.UTF8))
                        {
                            sw.Write(sdata);
                            sw.Flush();
                            ms.Position = 0;
                            //Load an XML language definition file.
                            mDocument.LoadLanguageFromXml(ms, 0);
                        }
                    }
                }


                // The editor only shows mDocument, with its loaded language, from this point on;
                // toolbar commands act on whatever document the editor holds.
                mEditor.Document = mDocument;
            
                mEditor.IntelliPrompt.DropShadowEnabled = true;
                mEditor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                mEditor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
                mEditor.LineNumberMarginVisible = true;

                mEditor.IntelliPrompt.DropShadowEnabled = true;
                mEditor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                mEditor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

            }
            catch (Exception)
            {
            }
           
        }

        /// <summary>
        /// Re-parses the host's canvas XML into the API object the language already holds, without
        /// downloading anything. An empty string does nothing. A language that is not
        /// IIntelliPrompt, or any parse error, is dropped silently by the empty catch.
        /// </summary>
        public void ReloadDocument(string xml)
        {
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    APIDocument doc = ((IIntelliPrompt)mEditor.Document.Language).API;
                    if (doc != null)
                    {
                        doc.ParseCanvasDocument(xml);
                        ((IIntelliPrompt)mEditor.Document.Language).API = doc;
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Downloads the API XML from url, builds a new APIDocument from it, parses docXml into it
        /// and installs it on the language. The editor text is then replaced with the document's
        /// JScript. If the download fails, the error is logged and data stays empty, so the API,
        /// the text and the event list are left unchanged.
        /// </summary>
        public void setDocument(string url,string docXml) 
        {
            string data = "";
            // <함수> 동적으로 정의하는 부분.
            WebRequest req = null;
            WebResponse rsp = null;
            try
            {
                try
                {
                    req = System.Net.WebRequest.Create(MatrixReportEditor.WebClient.WebURL(url));
                    rsp = req.GetResponse();
                    using (Stream stream = rsp.GetResponseStream())
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                        {
                            data = reader.ReadToEnd();
                            reader.Close();
                        }
                        stream.Close();
                    }
                }
                catch (Exception ex)
                {
                    LogManager.WriteLog("setDocument()::" + url, ex);
                }
                finally
                {
                    req = null;
                    rsp = null;
                }

                // Later steps cast the language to IIntelliPrompt, so setLanguage must have
                // attached a language that implements it; otherwise the outer catch logs the
                // failure.
                if (!string.IsNullOrEmpty(data))
                {
                    // <함수> 문서의 xml 문서의 형태를 Parsing 한다.
                    APIDocument doc = new APIDocument();
                    doc.DeSerializeXML(data);
                    doc.ParseCanvasDocument(docXml);
                    ((IIntelliPrompt)mEditor.Document.Language).API = doc;

                    // Javascript를 일단 preset으로 셋팅한다.
                    mEditor.Document.Text = doc.JScript;

                    //Add class 
                    if (!string.IsNullOrEmpty(mAPIRoot))
                    {
                        // Each custom control with a class name loads its own API file named as
                        // root plus class plus ".xml"; for example, root "api/" and class "Chart"
                        // give "api/Chart.xml", so the root must end with its separator.
                        foreach (ControlElement c in doc.ControlList)
                        {
                            if (c.Type == "CustomControlElement" && !string.IsNullOrEmpty(c.CustomClassName))
                            {
                                addClassAPI(mAPIRoot + c.CustomClassName + ".xml");
                            }
                        }
                    }

                    // Event를 Nav 메뉴에 셋팅한다.
                    fnBindEventListCombo();
                }
            }
            catch (Exception er)
            {
                LogManager.WriteLog("setDocument", er);
            }

        }

        /// <summary>
        /// 이벤트 리스트를 Nav 메뉴에 셋팅한다.
        /// </summary>
        private void fnBindEventListCombo()
        {
            // Removing the handler before adding it keeps a single subscription however often
            // setDocument runs; removal with a new delegate works because delegates compare by
            // target and method.
            eventListView1.OnEventSelected -= new EventHandler<EventNodeClickArgs>(eventListView1_OnEventSelected);
            eventListView1.Document = ((IIntelliPrompt)mEditor.Document.Language).API;
            eventListView1.OnEventSelected += new EventHandler<EventNodeClickArgs>(eventListView1_OnEventSelected);

        }

        /// <summary>
        /// Jumps to the first line whose text contains the event name anywhere, including in
        /// comments or longer identifiers; for example, "onClick" matches a line containing
        /// "onClickEx". If no line matches, it appends a comment block with the description and
        /// parameters and an empty var Name = function(sender, args) stub, then moves to the last
        /// line. Errors are dropped, and focus always returns to the editor.
        /// </summary>
        void eventListView1_OnEventSelected(object sender, EventNodeClickArgs e)
        {
            if (e.Event == null)
                return;

            try
            {
                //이벤트가 등록되어 있으면 이동하고 없으면 method 를 등록한다.
                for (int i = 0; i < mEditor.Document.Lines.Count; i++)
                {
                    if (mEditor.Document.Lines[i].Text.IndexOf(e.Event.Name) >=0 )
                    {
                        mEditor.SelectedView.GoToLine(i);
                        return;
                    }
                }

                //문서가 초기화 될때 Event가 정의 되지 않은 경우에 문서에 이벤트 핸들러가 정의될 수 있도록 한다.
                StringBuilder sb = new StringBuilder(1000);
                sb.Append("\n/*****************************************");
                sb.AppendFormat("\n* {0}", e.Event.Description);
                if (e.Event.Params != null)
                {
                    sb.Append("\n* * arguments :  ");
                    foreach (Param param in e.Event.Params)
                    {
                        sb.AppendFormat("\n*\t\t {0}\t{1} (Readonly:{2}) : {3} ", param.DataType, param.Name, param.ReadOnly, param.Description);
                    }
                }

                sb.Append("\n*****************************************/");
                sb.AppendFormat("\n var {0}  = function(sender, args)", e.Event.Name);
                sb.Append("\n {");
                sb.Append("\n ");
                sb.Append("\n };");
                mEditor.Document.Text =mEditor.Document.Text + sb.ToString();
                mEditor.SelectedView.GoToLine(mEditor.Document.Lines.Count-1);
            }
            catch (Exception )
            {

            }
            finally
            { 
                mEditor.Focus();
            }
        }

        /// <summary>
        /// Loads a class API file through XmlDocument with XmlResolver set to null, so no external
        /// resources are fetched while parsing. It then serializes the file back to a string for
        /// APIDocument. Its classes and enums are appended to the current language API one by one,
        /// with no duplicate check, so loading the same file twice adds its entries twice.
        /// </summary>
        public void addClassAPI(string url)
        {

            string Data = "";
            // <함수> 동적으로 정의하는 부분.
            try
            {
                System.Xml.XmlDocument xmlDom = new XmlDocument();
                xmlDom.XmlResolver = null;
                xmlDom.Load(MatrixReportEditor.WebClient.WebURL(url).AbsoluteUri);

                using (System.IO.MemoryStream stream = new MemoryStream())
                {
                    xmlDom.Save(stream);
                    stream.Position = 0;
                    using (System.IO.StreamReader reader = new StreamReader(stream))
                    {
                        Data = reader.ReadToEnd();
                    }
                }
                xmlDom = null;
                if (!string.IsNullOrEmpty(Data))
                {
                    // <함수> 문서의 xml 문서의 형태를 Parsing 한다.
                    APIDocument doc = new APIDocument();
                    doc.DeSerializeXML(Data);

                    // Class and Enum 정의 추가
                    APIDocument curDoc = ((IIntelliPrompt)mEditor.Document.Language).API;
                    foreach (Class c in doc.Classes)
                    {
                        curDoc.Classes.Add(c);
                    }

                    foreach (Enumeration e in doc.Enums)
                    {
                        curDoc.Enums.Add(e);
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteLog("addClassAPI", ex);
            }

        }

        /// <summary>
        /// This only stores the root; it must be called before setDocument for custom control
        /// classes to be loaded.
        /// </summary>
        public void setAPIRoot(string url) 
        {
            mAPIRoot = url;
        }

        #region MatrixWebForm Method

        public void Show()
        { }

        public void Close()
        { }

        public void SetTitle(string title)
        { }

        public void SetReportCode(string reportCode)
        {
            mReportCode = reportCode;
        }

        public string GetReportCode()
        {
            return mReportCode;
        }

        #endregion MatrixWebForm Method

        public void attachEventListener(string eventname, object callBackfunction)
        {
        }

        /// <summary>
        /// IEditor 인터페이스 Method
        /// </summary>

        public event SaveDelegate Saved;

        #region IObjectSafety Interface
        // IObjectSafety Interface methods
        
        public int GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions)
        {
            int rtnValue = E_FAIL;
            string strGUID = riid.ToString("B");
            // return our interface safety level.
            strGUID = strGUID.ToUpper();  
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;  
            switch (strGUID)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    rtnValue = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForScripting == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER;  
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    rtnValue = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForInitializing == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_DATA;  
                    break;
                default:
                    rtnValue = E_NOINTERFACE;
                    break;
            }
            return rtnValue;
        }

        /// <summary>
        /// Stores nothing; it only checks the request. The masked options must equal exactly the
        /// one flag for that interface group; for example, IDispatch with mask 3 and options 1
        /// gives 1 and S_OK, but options 3 gives 3 and E_FAIL. Unknown IIDs return E_NOINTERFACE.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            int rtnValue = E_FAIL;
            string strGUID = riid.ToString("B");
            //return our interface safety level.
            strGUID = strGUID.ToUpper();  

            switch (strGUID)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_CALLER) && (_fSafeForScripting == true))
                        rtnValue = S_OK;
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_DATA) && (_fSafeForInitializing == true))
                        rtnValue = S_OK;
                    break;
                                                                          default:
                    rtnValue = E_NOINTERFACE;
                    break;
            }
            return rtnValue;
        }

        #endregion IObjectSafety Interface



        /// <summary>
        /// Typing, trigger and member-list-close events are forwarded to the language only when it
        /// implements IIntelliPrompt, so a language without it gets no completion behavior.
        /// </summary>
        private void mEditor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            try
            {
                if (mEditor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)mEditor.Document.Language).KeyTyping(this.mEditor, e);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mEditor_KeyTyping", ex);
            }
        }
        private void mEditor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            try
            {
                if (mEditor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)mEditor.Document.Language).TriggerActivated(this.mEditor, e);
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteLog("mEditor_TriggerActivated", ex);
            }
        }

        /// <summary>
        /// Unlike the two forwarders above, failures here are dropped without logging.
        /// </summary>
        private void mEditor_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
        {
            try
            {
                if (mEditor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)mEditor.Document.Language).IntelliPromptMemberListClosed(this.mEditor, e);
                }
            }
            catch (Exception)
            {
            }
        }


        #region MenuCommand

        /// <summary>
        /// Lays out a single-column table: a toolbar row fixed at 25 px, a search bar row starting
        /// at 0 px (so hidden) that showSearchBar resizes, and a splitter that fills the rest.
        /// Panel1 is left empty for the constructor to fill with the editor, and Panel2 holds the
        /// events tab.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Editor));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.mnuOpen = new System.Windows.Forms.ToolStripButton();
            this.mnuSave = new System.Windows.Forms.ToolStripButton();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCut = new System.Windows.Forms.ToolStripButton();
            this.mnuCopy = new System.Windows.Forms.ToolStripButton();
            this.mnuPaste = new System.Windows.Forms.ToolStripButton();
            this.mnuDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuUndo = new System.Windows.Forms.ToolStripButton();
            this.mnuRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuIndent = new System.Windows.Forms.ToolStripButton();
            this.mnuOutdent = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLineComment = new System.Windows.Forms.ToolStripButton();
            this.mnuLineCommentDel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDocumentRefresh = new System.Windows.Forms.ToolStripButton();
            this.mnuHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutRoot = new System.Windows.Forms.TableLayoutPanel();
            this.uiSearchBar1 = new MatrixScriptEditor.UISearchBar();
            this.splitterMain = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageEvents = new System.Windows.Forms.TabPage();
            this.eventListView1 = new MatrixScriptEditor.EventListView();
            this.toolStrip.SuspendLayout();
            this.layoutRoot.SuspendLayout();
            this.splitterMain.Panel2.SuspendLayout();
            this.splitterMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageEvents.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuSave,
            this.mnuSaveAs,
            this.toolStripSeparator1,
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuDelete,
            this.toolStripSeparator2,
            this.mnuUndo,
            this.mnuRedo,
            this.toolStripSeparator3,
            this.mnuIndent,
            this.mnuOutdent,
            this.toolStripSeparator4,
            this.mnuLineComment,
            this.mnuLineCommentDel,
            this.toolStripSeparator5,
            this.mnuSearch,
            this.toolStripSeparator6,
            this.btnDocumentRefresh,
            this.mnuHelp,
            this.toolStripSeparator7});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(662, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "ToolStrip";
            // 
            // mnuOpen
            // 
            this.mnuOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuOpen.Image = global::MatrixScriptEditor.Resource.folder;
            this.mnuOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(23, 22);
            this.mnuOpen.Text = "Open";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuSave
            // 
            this.mnuSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuSave.Image = global::MatrixScriptEditor.Resource.saveHS;
            this.mnuSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(23, 22);
            this.mnuSave.Text = "Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuSaveAs.Image = global::MatrixScriptEditor.Resource.saveas;
            this.mnuSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.Size = new System.Drawing.Size(23, 22);
            this.mnuSaveAs.Text = "Save to Local";
            this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuCut
            // 
            this.mnuCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuCut.Image = global::MatrixScriptEditor.Resource.cut;
            this.mnuCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuCut.Name = "mnuCut";
            this.mnuCut.Size = new System.Drawing.Size(23, 22);
            this.mnuCut.Text = "Cut";
            this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuCopy.Image = global::MatrixScriptEditor.Resource.copy;
            this.mnuCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(23, 22);
            this.mnuCopy.Text = "Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuPaste
            // 
            this.mnuPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuPaste.Image = global::MatrixScriptEditor.Resource.PasteHS;
            this.mnuPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.Size = new System.Drawing.Size(23, 22);
            this.mnuPaste.Text = "Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuDelete.Image = global::MatrixScriptEditor.Resource.DeleteHS;
            this.mnuDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(23, 22);
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuUndo
            // 
            this.mnuUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuUndo.Image = global::MatrixScriptEditor.Resource.Undo;
            this.mnuUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuUndo.Name = "mnuUndo";
            this.mnuUndo.Size = new System.Drawing.Size(23, 22);
            this.mnuUndo.Text = "Undo";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            // 
            // mnuRedo
            // 
            this.mnuRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuRedo.Image = global::MatrixScriptEditor.Resource.Redo;
            this.mnuRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuRedo.Name = "mnuRedo";
            this.mnuRedo.Size = new System.Drawing.Size(23, 22);
            this.mnuRedo.Text = "Redo";
            this.mnuRedo.Click += new System.EventHandler(this.mnuRedo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuIndent
            // 
            this.mnuIndent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuIndent.Image = global::MatrixScriptEditor.Resource.IndentHS;
            this.mnuIndent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuIndent.Name = "mnuIndent";
            this.mnuIndent.Size = new System.Drawing.Size(23, 22);
            this.mnuIndent.Text = "Indent";
            this.mnuIndent.Click += new System.EventHandler(this.mnuIndent_Click);
            // 
            // mnuOutdent
            // 
            this.mnuOutdent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuOutdent.Image = global::MatrixScriptEditor.Resource.OutdentHS;
            this.mnuOutdent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuOutdent.Name = "mnuOutdent";
            this.mnuOutdent.Size = new System.Drawing.Size(23, 22);
            this.mnuOutdent.Text = "Outdent";
            this.mnuOutdent.Click += new System.EventHandler(this.mnuOutdent_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuLineComment
            // 
            this.mnuLineComment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuLineComment.Image = global::MatrixScriptEditor.Resource.pillars;
            this.mnuLineComment.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuLineComment.Name = "mnuLineComment";
            this.mnuLineComment.Size = new System.Drawing.Size(23, 22);
            this.mnuLineComment.Text = "Comment Lines";
            this.mnuLineComment.Click += new System.EventHandler(this.mnuLineComment_Click);
            // 
            // mnuLineCommentDel
            // 
            this.mnuLineCommentDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuLineCommentDel.Image = global::MatrixScriptEditor.Resource.pillars_del;
            this.mnuLineCommentDel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuLineCommentDel.Name = "mnuLineCommentDel";
            this.mnuLineCommentDel.Size = new System.Drawing.Size(23, 22);
            this.mnuLineCommentDel.Text = "UnComment Lines";
            this.mnuLineCommentDel.Click += new System.EventHandler(this.mnuLineCommentDel_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuSearch
            // 
            this.mnuSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuSearch.Image = global::MatrixScriptEditor.Resource.search;
            this.mnuSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSearch.Name = "mnuSearch";
            this.mnuSearch.Size = new System.Drawing.Size(23, 22);
            this.mnuSearch.Text = "Find/Replace";
            this.mnuSearch.Click += new System.EventHandler(this.mnuSearch_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // btnDocumentRefresh
            // 
            this.btnDocumentRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDocumentRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnDocumentRefresh.Image")));
            this.btnDocumentRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDocumentRefresh.Name = "btnDocumentRefresh";
            this.btnDocumentRefresh.Size = new System.Drawing.Size(23, 22);
            this.btnDocumentRefresh.Text = "Reload";
            this.btnDocumentRefresh.Click += new System.EventHandler(this.btnDocumentRefresh_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuHelp.Image = global::MatrixScriptEditor.Resource.Help;
            this.mnuHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(23, 22);
            this.mnuHelp.Text = "Help";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // layoutRoot
            // 
            this.layoutRoot.ColumnCount = 1;
            this.layoutRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutRoot.Controls.Add(this.toolStrip, 0, 0);
            this.layoutRoot.Controls.Add(this.uiSearchBar1, 0, 1);
            this.layoutRoot.Controls.Add(this.splitterMain, 0, 2);
            this.layoutRoot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutRoot.Location = new System.Drawing.Point(0, 0);
            this.layoutRoot.Name = "layoutRoot";
            this.layoutRoot.RowCount = 3;
            this.layoutRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.layoutRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.layoutRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutRoot.Size = new System.Drawing.Size(662, 334);
            this.layoutRoot.TabIndex = 3;
            // 
            // uiSearchBar1
            // 
            this.uiSearchBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiSearchBar1.Location = new System.Drawing.Point(0, 25);
            this.uiSearchBar1.Margin = new System.Windows.Forms.Padding(0);
            this.uiSearchBar1.Name = "uiSearchBar1";
            this.uiSearchBar1.Options = null;
            this.uiSearchBar1.SearchType = MatrixScriptEditor.enSearchType.None;
            this.uiSearchBar1.Size = new System.Drawing.Size(662, 1);
            this.uiSearchBar1.SyntaxEditor = null;
            this.uiSearchBar1.TabIndex = 3;
            // 
            // splitterMain
            // 
            this.splitterMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterMain.Location = new System.Drawing.Point(3, 28);
            this.splitterMain.Name = "splitterMain";
            // 
            // splitterMain.Panel2
            // 
            this.splitterMain.Panel2.Controls.Add(this.tabControl1);
            this.splitterMain.Size = new System.Drawing.Size(656, 303);
            this.splitterMain.SplitterDistance = 444;
            this.splitterMain.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabControl1.Controls.Add(this.tabPageEvents);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(208, 303);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageEvents
            // 
            this.tabPageEvents.Controls.Add(this.eventListView1);
            this.tabPageEvents.Location = new System.Drawing.Point(4, 4);
            this.tabPageEvents.Name = "tabPageEvents";
            this.tabPageEvents.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEvents.Size = new System.Drawing.Size(182, 295);
            this.tabPageEvents.TabIndex = 1;
            this.tabPageEvents.Text = "Events";
            this.tabPageEvents.UseVisualStyleBackColor = true;
            // 
            // eventListView1
            // 
            this.eventListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventListView1.Location = new System.Drawing.Point(3, 3);
            this.eventListView1.Name = "eventListView1";
            this.eventListView1.Size = new System.Drawing.Size(176, 289);
            this.eventListView1.TabIndex = 0;
            // 
            // Editor
            // 
            this.Controls.Add(this.layoutRoot);
            this.Name = "Editor";
            this.Size = new System.Drawing.Size(662, 334);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.layoutRoot.ResumeLayout(false);
            this.layoutRoot.PerformLayout();
            this.splitterMain.Panel2.ResumeLayout(false);
            this.splitterMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageEvents.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Row 1 of layoutRoot is the search bar row: None collapses it to 0 and Find or Replace
        /// opens it to 50. For any visible mode, the editor and the shared find options are bound
        /// again before Activate, so the bar works even if Editor_Load has not run.
        /// </summary>
        public void showSearchBar(enSearchType t)
        { 
            switch(t)
            { 
                case enSearchType .None :
                    layoutRoot.RowStyles[1].Height = 0;
                    break;
                case enSearchType.Find :
                case enSearchType.Replace :
                    layoutRoot.RowStyles[1].Height = 50;
                    break;
            }

            uiSearchBar1.SearchType = t;


            // set the edit control of the search bar
            if (uiSearchBar1.SearchType != enSearchType.None)
            {
                uiSearchBar1.SyntaxEditor = mEditor;
                uiSearchBar1.Options = findReplaceOptions;
                uiSearchBar1.Activate();
            }
        }


        /// <summary>
        /// Acts as a toggle: a hidden bar opens in Find mode, and an open bar in either mode is
        /// hidden.
        /// </summary>
        public void mnuSearch_Click(object sender, EventArgs e)
        {
            if (uiSearchBar1.SearchType == enSearchType.None)
               showSearchBar(enSearchType.Find);
            else
                showSearchBar(enSearchType.None);
        }

        public void mnuLineCommentDel_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.UncommentLines();
        }

        public void mnuLineComment_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.CommentLines();
        }

        public void mnuOutdent_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.Outdent();
        }

        public void mnuIndent_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.Indent();
        }

        public void mnuRedo_Click(object sender, EventArgs e)
        {
            // Undo and redo act on the editor's current document, which becomes mDocument only
            // after setLanguage.
            mEditor.Document.UndoRedo.Redo();
        }

        public void mnuUndo_Click(object sender, EventArgs e)
        {
            mEditor.Document.UndoRedo.Undo();
        }

        public void mnuDelete_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.Delete();
        }

        public void mnuPaste_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.PasteFromClipboard();
        }

        public void mnuCopy_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.CopyToClipboard();
        }

        public void mnuCut_Click(object sender, EventArgs e)
        {
            mEditor.SelectedView.CutToClipboard();
        }

        /// <summary>
        /// The same filter list is used for open and save; "All" comes first, so it is the default
        /// choice.
        /// </summary>
        public void mnuSaveAs_Click(object sender, EventArgs e)
        {
            saveFileDialog.Filter = "All (*.*)|*.*|SQL (*.sql)|*.sql|Text (*.txt)|*.txt|Javascript (*.js)|*.js|Java Server Page(*.jsp)|*.jsp";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                mEditor.Document.SaveFile(saveFileDialog.FileName, LineTerminator.Unicode);
            }
        }

        public void mnuOpen_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = "All (*.*)|*.*|SQL (*.sql)|*.sql|Text (*.txt)|*.txt|Javascript (*.js)|*.js|Java Server Page(*.jsp)|*.jsp";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The opened path is copied to the save dialog so a later Save to Local proposes
                // the same file.
                saveFileDialog.FileName = openFileDialog.FileName;
                mEditor.Document.LoadFile(openFileDialog.FileName);
            }
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            if (OnHelpClick != null)
            {
                OnHelpClick(this, e);
            }
        }

        /// <summary>
        /// These events carry requests to the host: help from the toolbar, API reload from F5 or
        /// the Reload button, and class view from F1.
        /// </summary>
        public event EventHandler<EventArgs> OnHelpClick;

        public event EventHandler<EventArgs> OnReloadAPI;

        public event EventHandler<ClassViewEventArgs> OnClassView;

        /// <summary>
        /// Save to the host goes through the Saved event, the same one Ctrl+S raises; nothing is
        /// written to disk here.
        /// </summary>
        private void mnuSave_Click(object sender, EventArgs e)
        {
            if (Saved != null)
                Saved();
        }

        #endregion MenuCommand

        /// <summary>
        /// Raises the same reload request as F5, leaving it to the host to fetch and apply the API
        /// again.
        /// </summary>
        private void btnDocumentRefresh_Click(object sender, EventArgs e)
        {
            if (OnReloadAPI != null)
            {
                OnReloadAPI(this, new EventArgs());
            }
        }

    }
}
