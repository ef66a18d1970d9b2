// Stand-in for Add-in Express (AddinExpress.XL): Excel task panes. The manager holds the panes a module declares;
// an item creates its pane (a WinForms Form of the class named by TaskPaneClassName, looked up in the module's
// assembly) when asked and shows it as a plain window (Excel would dock it beside the workbook window).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.XL
{
    public delegate void ADXBeforeTaskPaneInstanceCreateEventHandler(object sender, ADXBeforeTaskPaneInstanceCreateEventArgs e);
    public delegate void ADXInitializeEventHandler(object sender, ADXInitializeEventArgs e);
    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneHideEventHandler(object sender, ADXAfterTaskPaneHideEventArgs e);
    public delegate void ADXEnterEventHandler(object sender, ADXEnterEventArgs e);
    public delegate void ADXLeaveEventHandler(object sender, ADXLeaveEventArgs e);
    public delegate void ADXKeyFilterEventHandler(object sender, ADXKeyFilterEventArgs e);

    public enum ADXExcelTaskPanePosition { Right = 0, Bottom = 1, Left = 2, Top = 3, xtpPositionRight = 0, xtpPositionBottom = 1, xtpPositionLeft = 2, xtpPositionTop = 3 }

    public enum ADXExcelSplitter { None = 0, Standard = 1, xtpSplitterNone = 0, xtpSplitterRight = 1 }

    public enum ADXRegionBorderStyle { None = 0, Single = 1, xtpNone = 0, xtpRightBorder = 1 }

    public class ADXBeforeTaskPaneInstanceCreateEventArgs : EventArgs
    {
        public ADXBeforeTaskPaneInstanceCreateEventArgs(ADXExcelTaskPanesCollectionItem item) { Item = item; }
        public ADXExcelTaskPanesCollectionItem Item { get; }
        public bool Cancel { get; set; }
    }

    public class ADXInitializeEventArgs : EventArgs { }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public class ADXBeforeTaskPaneShowEventArgs : EventArgs { }
    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }
    public class ADXAfterTaskPaneHideEventArgs : EventArgs { }
    public class ADXEnterEventArgs : EventArgs { }
    public class ADXLeaveEventArgs : EventArgs { }

    public class ADXKeyFilterEventArgs : EventArgs
    {
        public Keys KeyData { get; set; }
    }

    public class ADXExcelTaskPanesCollection : List<ADXExcelTaskPanesCollectionItem>
    {
        readonly ADXExcelTaskPanesManager _manager;
        internal ADXExcelTaskPanesCollection(ADXExcelTaskPanesManager manager) { _manager = manager; }

        public new ADXExcelTaskPanesCollectionItem Add(ADXExcelTaskPanesCollectionItem item)
        {
            item.Manager = _manager;
            base.Add(item);
            return item;
        }
    }

    public class ADXExcelTaskPanesManager : Component, IADXConnectable
    {
        public ADXExcelTaskPanesManager(IContainer container)
        {
            container?.Add(this);
            Items = new ADXExcelTaskPanesCollection(this);
        }

        public ADXExcelTaskPanesCollection Items { get; }
        public ADXAddinModule Owner { get; private set; }

        public event ADXBeforeTaskPaneInstanceCreateEventHandler ADXBeforeTaskPaneInstanceCreate;
        public event ADXInitializeEventHandler ADXInitialize;
        public event ADXErrorEventHandler ADXError;

        public void SetOwner(ADXAddinModule owner) { Owner = owner; }

        void IADXConnectable.Connect(ADXAddinModule module)
        {
            Owner = module;
            ADXInitialize?.Invoke(this, new ADXInitializeEventArgs());
        }

        void IADXConnectable.Disconnect()
        {
            foreach (var item in Items) item.DisposeInstance();
        }

        internal bool BeforeCreate(ADXExcelTaskPanesCollectionItem item)
        {
            var e = new ADXBeforeTaskPaneInstanceCreateEventArgs(item);
            ADXBeforeTaskPaneInstanceCreate?.Invoke(item, e);
            return !e.Cancel;
        }

        /// <summary>An exception a pane raised: ADXError may handle it, else it goes on to the caller.</summary>
        internal void OnError(Exception ex)
        {
            var e = new ADXErrorEventArgs(ex);
            ADXError?.Invoke(this, e);
            if (!e.Handled) throw ex;
        }
    }

    public class ADXExcelTaskPanesCollectionItem : Component
    {
        public ADXExcelTaskPanesCollectionItem(IContainer container) { container?.Add(this); }

        internal ADXExcelTaskPanesManager Manager { get; set; }
        public string TaskPaneClassName { get; set; }
        public ADXExcelTaskPanePosition Position { get; set; }
        public ADXExcelSplitter Splitter { get; set; } = ADXExcelSplitter.Standard;
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public bool AlwaysShowHeader { get; set; }
        public bool CloseButton { get; set; }
        public bool IsHiddenStateAllowed { get; set; } = true;
        public bool IsMinimizedStateAllowed { get; set; } = true;
        public ADXExcelTaskPane TaskPaneInstance { get; private set; }

        /// <summary>Creates the pane of TaskPaneClassName unless ADXBeforeTaskPaneInstanceCreate cancels; null then.</summary>
        public ADXExcelTaskPane CreateTaskPaneInstance()
        {
            if (TaskPaneInstance != null && !TaskPaneInstance.IsDisposed) return TaskPaneInstance;
            if (Manager != null && !Manager.BeforeCreate(this)) return null;
            var owner = Manager?.Owner;
            var type = owner?.GetType().Assembly.GetType(TaskPaneClassName) ?? Type.GetType(TaskPaneClassName, true);
            try
            {
                var pane = (ADXExcelTaskPane)Activator.CreateInstance(type);
                pane.AddinModule = owner;
                pane.Item = this;
                TaskPaneInstance = pane;
            }
            catch (Exception ex)
            {
                Manager?.OnError(ex is System.Reflection.TargetInvocationException t ? t.InnerException : ex);
            }
            return TaskPaneInstance;
        }

        public void ShowTaskPane() => CreateTaskPaneInstance()?.Show();

        public void HideTaskPane() => TaskPaneInstance?.Hide();

        internal void DisposeInstance()
        {
            TaskPaneInstance?.Dispose();
            TaskPaneInstance = null;
        }
    }

    /// <summary>An Excel task pane: a Form that Excel docks into its window region.</summary>
    public class ADXExcelTaskPane : Form
    {
        public ADXAddinModule AddinModule { get; internal set; }
        internal ADXExcelTaskPanesCollectionItem Item { get; set; }
        public object ExcelAppObj => AddinModule?.HostApplication;

        public event ADXBeforeTaskPaneShowEventHandler ADXBeforeTaskPaneShow;
        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;
        public event ADXAfterTaskPaneHideEventHandler ADXAfterTaskPaneHide;
        public event ADXEnterEventHandler ADXEnter;
        public event ADXLeaveEventHandler ADXLeave;
        public event ADXKeyFilterEventHandler ADXKeyFilter;

        public new void Show()
        {
            ADXBeforeTaskPaneShow?.Invoke(this, new ADXBeforeTaskPaneShowEventArgs());
            base.Show();
            ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
        }

        public new void Hide()
        {
            base.Hide();
            ADXAfterTaskPaneHide?.Invoke(this, new ADXAfterTaskPaneHideEventArgs());
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ADXEnter?.Invoke(this, new ADXEnterEventArgs());
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            ADXLeave?.Invoke(this, new ADXLeaveEventArgs());
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var e = new ADXKeyFilterEventArgs { KeyData = keyData };
            ADXKeyFilter?.Invoke(this, e);
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
