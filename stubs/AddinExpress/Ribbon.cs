// Stand-in for Add-in Express (AddinExpress.MSO): the ribbon and command-bar controls a module declares in its
// designer code. They keep their settings, write the ribbon's custom UI XML and raise their click events when the
// host clicks them (ADXAddinModule.ClickRibbonControl / ClickCommandBarControl).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonCommand_EventHandler(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);

    [Flags]
    public enum ADXRibbons { msrNone = 0, msrExcelWorkbook = 1 }

    public enum ADXRibbonXControlSize { RibbonXControlSizeRegular = 0, RibbonXControlSizeLarge = 1 }

    public enum ADXRibbonCommandTarget { Button = 0, ToggleButton = 1, CheckBox = 2 }

    public enum ADXRibbonControlPropertyType { Enabled = 0, Visible = 1, Pressed = 2, Caption = 3 }

    /// <summary>The control Office passes to a ribbon callback.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType type, object value) { PropertyType = type; Value = value; }
        public ADXRibbonControlPropertyType PropertyType { get; }
        public object Value { get; set; }
    }

    public class ADXRibbonControls : List<ADXRibbonControl> { }

    public abstract class ADXRibbonControl : Component, IRibbonControl
    {
        protected ADXRibbonControl(IContainer container) { container?.Add(this); }

        public string Id { get; set; }
        public string Tag { get; set; }
        public object Context => null;
        public string Caption { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public string ImageMso { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ADXRibbonControls Controls { get; } = new ADXRibbonControls();

        protected abstract string XmlTag { get; }

        internal virtual bool RaiseAction(bool pressed) => false;

        internal void WriteXml(StringBuilder sb)
        {
            sb.AppendFormat("<{0} id=\"{1}\"", XmlTag, SecurityElement.Escape(Id));
            if (Caption != null) sb.AppendFormat(" label=\"{0}\"", SecurityElement.Escape(Caption));
            if (!Visible) sb.Append(" visible=\"false\"");
            if (!Enabled) sb.Append(" enabled=\"false\"");
            if (Size == ADXRibbonXControlSize.RibbonXControlSizeLarge) sb.Append(" size=\"large\"");
            if (Controls.Count == 0) { sb.Append("/>"); return; }
            sb.Append('>');
            foreach (var c in Controls) c.WriteXml(sb);
            sb.AppendFormat("</{0}>", XmlTag);
        }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string InsertBeforeId { get; set; }
        protected override string XmlTag => "tab";
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        protected override string XmlTag => "group";
    }

    public class ADXRibbonBox : ADXRibbonControl
    {
        public ADXRibbonBox(IContainer container) : base(container) { }
        protected override string XmlTag => "box";
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
        protected override string XmlTag => "menu";
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public bool Pressed { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;
        protected override string XmlTag => "button";

        internal override bool RaiseAction(bool pressed)
        {
            Pressed = pressed;
            OnClick?.Invoke(this, this, pressed);
            return true;
        }
    }

    public class ADXRibbonSplitButton : ADXRibbonButton
    {
        public ADXRibbonSplitButton(IContainer container) : base(container) { }
        protected override string XmlTag => "splitButton";
    }

    /// <summary>Repurposes a built-in command (IdMso): OnAction runs instead of, or before, Office's own action.</summary>
    public class ADXRibbonCommand : ADXRibbonControl
    {
        public ADXRibbonCommand(IContainer container) : base(container) { }
        public string IdMso { get; set; }
        public ADXRibbonCommandTarget ActionTarget { get; set; }
        public event ADXRibbonCommand_EventHandler OnAction;
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;
        protected override string XmlTag => "command";

        internal override bool RaiseAction(bool pressed)
        {
            var e = new ADXCancelEventArgs();
            OnAction?.Invoke(this, this, pressed, e);
            return true;
        }
    }

    #region Command bars (context menus)
    public class ADXCommandBarControls : List<ADXCommandBarControl> { }

    public abstract class ADXCommandBarControl : Component
    {
        protected ADXCommandBarControl(IContainer container) { container?.Add(this); }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string ControlTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public object Before { get; set; }
        public int BeforeID { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public event ADXClick_EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this);
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { }
        public ADXCommandBarControls Controls { get; } = new ADXCommandBarControls();
    }

    /// <summary>Items added to one of Excel's built-in context menus (CommandBarName: "Cell", "Ply", ...).</summary>
    public class ADXContextMenu : Component
    {
        public ADXContextMenu(IContainer container) { container?.Add(this); }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public ADXCommandBarControls Controls { get; } = new ADXCommandBarControls();
        public ADXOfficeHostApp SupportedApp { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
    }
    #endregion
}
