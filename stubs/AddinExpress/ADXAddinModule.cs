// Stand-in for Add-in Express (AddinExpress.MSO): the add-in module Excel loads. Excel (the host) creates the module
// as a COM object and calls IDTExtensibility2; the module then connects the components its designer code declared
// (ribbon, command bars, application events, task panes) and raises its own events. A host example plays Excel:
// OnConnection / OnStartupComplete / OnBeginShutdown / OnDisconnection, ClickRibbonControl / ClickCommandBarControl
// for user clicks, PressKey for the keyboard, ProcessMessages for the posted messages (SendMessage).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Extensibility;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);
    public delegate void ADXTaskPaneAfterCreate_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control);
    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);
    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);

    public enum ADXOfficeHostApp { ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8 }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message) { Message = message; }
        public int Message { get; }
    }

    public class ADXKeyDownEventArgs : EventArgs
    {
        public ADXKeyDownEventArgs(int virtualKey) { VirtualKey = virtualKey; }
        public int VirtualKey { get; }
        public bool Handled { get; set; }
    }

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
        public ADXRibbonBeforeLoadEventArgs(string ribbonId, string xml) { RibbonID = ribbonId; Xml = xml; }
        public string RibbonID { get; }
        public string Xml { get; set; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Office custom task panes (the module's TaskPanes collection); this add-in declares none.</summary>
    public class ADXTaskPane : Component
    {
        public class ADXCustomTaskPaneInstance
        {
            public object Window { get; set; }
            public bool Visible { get; set; }
        }
    }

    [ComVisible(true)]
    public class ADXAddinModule : Component, IDTExtensibility2
    {
        public const string RibbonIdWorkbook = "Microsoft.Excel.Workbook";
        static ADXAddinModule _current;
        readonly Queue<int> _messages = new Queue<int>();

        public ADXAddinModule() { _current = this; }

        public static ADXAddinModule CurrentInstance => _current;
        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool RegisterForAllUsers { get; set; }
        /// <summary>The custom UI XML handed to Excel at the last ribbon load (after OnRibbonBeforeLoad).</summary>
        public string RibbonXml { get; private set; }
        /// <summary>The built-in tab last activated through ActivateRibbonTabMso.</summary>
        public string ActiveRibbonTabMso { get; private set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event ADXKeyDown_EventHandler OnKeyDown;
        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate;
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;

        public virtual IContainer GetContainer() => null;

        public virtual void UninstallControls()
        {
            foreach (var c in Components.OfType<IADXConnectable>()) c.Disconnect();
        }

        IEnumerable<IComponent> Components
        {
            get
            {
                var container = GetContainer();
                return container == null ? Enumerable.Empty<IComponent>() : container.Components.Cast<IComponent>().ToList();
            }
        }

        #region IDTExtensibility2 (what Excel calls)
        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            _current = this;
            HostApplication = Application;
            foreach (var c in Components.OfType<IADXConnectable>()) c.Connect(this);
            AddinInitialize?.Invoke(this, EventArgs.Empty);
            OnRibbonBeforeCreate?.Invoke(this, RibbonIdWorkbook);
            var e = new ADXRibbonBeforeLoadEventArgs(RibbonIdWorkbook, BuildRibbonXml());
            OnRibbonBeforeLoad?.Invoke(this, e);
            RibbonXml = e.Xml;
        }

        public void OnStartupComplete(ref Array custom) => AddinStartupComplete?.Invoke(this, EventArgs.Empty);

        public void OnBeginShutdown(ref Array custom) => AddinBeginShutdown?.Invoke(this, EventArgs.Empty);

        public void OnAddInsUpdate(ref Array custom) { }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            AddinFinalize?.Invoke(this, EventArgs.Empty);
            UninstallControls();
            HostApplication = null;
        }
        #endregion

        #region Host input (what Excel's user does)
        /// <summary>A click on the ribbon control with this Id (or IdMso, for a repurposed command); false when none is found or it is disabled or hidden.</summary>
        public bool ClickRibbonControl(string id, bool pressed = false)
        {
            foreach (var c in Components.OfType<ADXRibbonControl>())
                if ((c.Id == id || (c is ADXRibbonCommand cmd && cmd.IdMso == id)) && c.Enabled && c.Visible)
                    return c.RaiseAction(pressed);
            return false;
        }

        /// <summary>A click on the context-menu or command-bar item whose Caption, Tag or ControlTag is given.</summary>
        public bool ClickCommandBarControl(string captionOrTag)
        {
            foreach (var b in Components.OfType<ADXCommandBarButton>())
                if (b.Visible && (b.Caption == captionOrTag || b.Tag == captionOrTag || b.ControlTag == captionOrTag))
                {
                    b.RaiseClick();
                    return true;
                }
            return false;
        }

        /// <summary>A key pressed in Excel (the keyboard the framework hooks for OnKeyDown).</summary>
        public bool PressKey(int virtualKey)
        {
            var e = new ADXKeyDownEventArgs(virtualKey);
            OnKeyDown?.Invoke(this, e);
            return e.Handled;
        }

        /// <summary>Raises OnSendMessage for each message posted by SendMessage, as the host's message loop would.</summary>
        public int ProcessMessages()
        {
            int n = 0;
            while (true)
            {
                int msg;
                lock (_messages)
                {
                    if (_messages.Count == 0) return n;
                    msg = _messages.Dequeue();
                }
                OnSendMessage?.Invoke(this, new ADXSendMessageEventArgs(msg));
                n++;
            }
        }
        #endregion

        /// <summary>Posts a message to the module: OnSendMessage is raised later, from the host's message loop.</summary>
        public void SendMessage(int message)
        {
            lock (_messages) _messages.Enqueue(message);
            SynchronizationContext.Current?.Post(_ => ProcessMessages(), null);
        }

        public void ActivateRibbonTabMso(string tabId) => ActiveRibbonTabMso = tabId;

        internal void RaiseTaskPaneAfterCreate(ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
            => OnTaskPaneAfterCreate?.Invoke(this, instance, control);

        string BuildRibbonXml()
        {
            var sb = new StringBuilder("<customUI xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\"><commands>");
            foreach (var cmd in Components.OfType<ADXRibbonCommand>()) sb.AppendFormat("<command idMso=\"{0}\"/>", cmd.IdMso);
            sb.Append("</commands><ribbon><tabs>");
            foreach (var tab in Components.OfType<ADXRibbonTab>()) tab.WriteXml(sb);
            return sb.Append("</tabs></ribbon></customUI>").ToString();
        }

        #region Registration (what regasm's ComRegisterFunction calls)
        static string AddinKey(Type t)
        {
            var progId = t.GetCustomAttributes(typeof(ProgIdAttribute), false).OfType<ProgIdAttribute>().FirstOrDefault()?.Value ?? t.FullName;
            return @"Software\Microsoft\Office\Excel\Addins\" + progId;
        }

        /// <summary>Registers the add-in with Excel (LoadBehavior 3: load at start-up).</summary>
        public static void ADXRegister(Type t)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(AddinKey(t)))
            {
                key.SetValue("FriendlyName", t.FullName);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
        }

        public static void ADXUnregister(Type t) => Registry.CurrentUser.DeleteSubKeyTree(AddinKey(t), false);
        #endregion
    }

    /// <summary>A component the module connects to the host when Excel loads it.</summary>
    internal interface IADXConnectable
    {
        void Connect(ADXAddinModule module);
        void Disconnect();
    }
}
