// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    /// <summary>
    /// Places its bars on the form: on EndInit the dock controls are docked top, bottom, left and right (the
    /// order the designer adds them in) and each bar, a tool strip, goes into the dock control of its side
    /// with a tool strip item for each of its links.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager() { Bars = new List<Bar>(); DockControls = new List<BarDockControl>(); Items = new List<BarItem>(); RepositoryItems = new List<RepositoryItem>(); }
        public BarManager(IContainer container) : this() { container.Add(this); }

        public List<Bar> Bars { get; private set; }
        public List<BarDockControl> DockControls { get; private set; }
        public List<BarItem> Items { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }
        public Control Form { get; set; }
        public ImageList Images { get; set; }
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool UseAltKeyForMenu { get; set; }
        public bool UseF10KeyForMenu { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            DockStyle[] sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
            for (int i = 0; i < DockControls.Count && i < sides.Length; i++) DockControls[i].Dock = sides[i];
            foreach (Bar bar in Bars)
            {
                bar.Build(Images);
                BarDockControl dock = DockControls.Find(d => d.Dock == ToDock(bar.DockStyle));
                if (dock == null) continue;
                bool vertical = dock.Dock == DockStyle.Left || dock.Dock == DockStyle.Right;
                bar.Dock = vertical ? DockStyle.Left : DockStyle.Top;
                if (vertical) bar.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                dock.Controls.Add(bar);
            }
            foreach (BarDockControl dock in DockControls)
            {
                dock.Visible = dock.Controls.Count > 0;
                if (dock.Dock == DockStyle.Left || dock.Dock == DockStyle.Right) dock.Width = dock.Controls.Cast<Control>().Sum(c => c.PreferredSize.Width);
                else dock.Height = dock.Controls.Cast<Control>().Sum(c => c.PreferredSize.Height);
            }
        }

        private static DockStyle ToDock(BarDockStyle style)
        {
            switch (style)
            {
                case BarDockStyle.Top: return DockStyle.Top;
                case BarDockStyle.Bottom: return DockStyle.Bottom;
                case BarDockStyle.Left: return DockStyle.Left;
                case BarDockStyle.Right: return DockStyle.Right;
                default: return DockStyle.None;
            }
        }
    }

    /// <summary>A side of the form that holds bars; it takes no room while it holds none.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { Size = Size.Empty; }
    }

    /// <summary>A tool bar: a tool strip that shows a linked item for each LinkPersistInfo.</summary>
    public class Bar : ToolStrip
    {
        public Bar() { LinksPersistInfo = new List<LinkPersistInfo>(); OptionsBar = new BarOptions(); GripStyle = ToolStripGripStyle.Hidden; }
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; private set; }
        public BarOptions OptionsBar { get; private set; }

        internal void Build(ImageList images)
        {
            ImageList = images;
            Items.Clear();
            foreach (LinkPersistInfo info in LinksPersistInfo) Items.Add(info.Item.CreateLink());
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool RotateWhenVertical { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        internal BarItem Item { get; private set; }
    }

    /// <summary>An item of the bars; what is set on it shows on each of its links (tool strip items).</summary>
    public abstract class BarItem : Component
    {
        protected readonly List<ToolStripItem> links = new List<ToolStripItem>();
        private string caption, hint;
        private bool enabled = true;
        private int imageIndex = -1;
        private BarItemVisibility visibility;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Caption { get { return caption; } set { caption = value; Update(); } }
        public string Hint { get { return hint; } set { hint = value; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Update(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Update(); } }

        public event ItemClickEventHandler ItemClick;

        internal ToolStripItem CreateLink()
        {
            ToolStripItem link = NewLink();
            link.Click += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs());
            links.Add(link);
            Update();
            return link;
        }

        protected abstract ToolStripItem NewLink();

        protected virtual void Update()
        {
            foreach (ToolStripItem link in links)
            {
                link.Text = caption;
                link.ToolTipText = hint;
                link.Enabled = enabled;
                link.ImageIndex = imageIndex;
                link.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        protected override ToolStripItem NewLink() { return new ToolStripButton(); }
    }

    public class BarStaticItem : BarItem
    {
        private StringAlignment textAlignment;
        public StringAlignment TextAlignment { get { return textAlignment; } set { textAlignment = value; Update(); } }
        protected override ToolStripItem NewLink() { return new ToolStripLabel(); }
        protected override void Update()
        {
            base.Update();
            ContentAlignment align = textAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
                : textAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            foreach (ToolStripItem link in links) link.TextAlign = align;
        }
    }

    /// <summary>An editor on a bar: a text box.</summary>
    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
        protected override ToolStripItem NewLink() { return new ToolStripTextBox(); }
    }

    public class ItemClickEventArgs : EventArgs
    {
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
