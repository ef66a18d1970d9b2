// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum DefaultBoolean { True, False, Default }
    public enum ToolTipType { Default, Standard, SuperTip }

    /// <summary>A rich tool tip; shown as its plain text.</summary>
    public class SuperToolTip
    {
    }

    /// <summary>Look of a control, cell or row: colours, font and text alignment; Changed tells its owner to apply it.</summary>
    public class AppearanceObject
    {
        private Color backColor, foreColor;
        private Font font;
        public AppearanceObject() { Options = new AppearanceOptions(); TextOptions = new TextOptions(this); }
        internal event Action Changed;
        internal void OnChanged() { Changed?.Invoke(); }
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Font Font { get { return font; } set { font = value; Options.UseFont = true; OnChanged(); } }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class TextOptions
    {
        private readonly AppearanceObject owner;
        private HorzAlignment hAlignment;
        internal TextOptions(AppearanceObject owner) { this.owner = owner; }
        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; owner.OnChanged(); } }
    }

    /// <summary>The object under the mouse and the text to show for it.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        internal object Object { get; private set; }
        internal string Text { get; private set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        internal ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position) { SelectedControl = control; ControlMousePosition = position; }
        public Control SelectedControl { get; private set; }
        public Point ControlMousePosition { get; private set; }
        public ToolTipControlInfo Info { get; set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>
    /// Shows tool tips for the controls it serves through a WinForms ToolTip: on each mouse move it asks
    /// GetActiveObjectInfo which object is under the mouse and shows that object's text.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip tip = new ToolTip();
        private readonly HashSet<Control> served = new HashSet<Control>();
        private object activeObject;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }
        public bool Rounded { get; set; }
        public ToolTipType ToolTipType { get; set; }

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            tip.SetToolTip(control, superTip == null ? null : superTip.ToString());
        }

        /// <summary>Serves the control: its mouse moves ask for the active object.</summary>
        internal void Serve(Control control)
        {
            if (control == null || !served.Add(control)) return;
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
        }

        internal void Release(Control control)
        {
            if (control == null || !served.Remove(control)) return;
            control.MouseMove -= Control_MouseMove;
            control.MouseLeave -= Control_MouseLeave;
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            activeObject = null;
            tip.Hide((Control)sender);
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, e.Location);
            GetActiveObjectInfo?.Invoke(this, args);
            object obj = args.Info == null ? null : args.Info.Object;
            if (args.Info == null || string.IsNullOrEmpty(args.Info.Text)) { activeObject = null; tip.Hide(control); return; }
            if (Equals(obj, activeObject)) return;
            activeObject = obj;
            tip.Show(args.Info.Text, control, e.X + 12, e.Y + 18, AutoPopDelay > 0 ? AutoPopDelay : 5000);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Data
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
