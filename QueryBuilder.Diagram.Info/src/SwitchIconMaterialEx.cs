using System;
using System.Drawing;
using System.Windows.Forms;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// A clickable icon with two states. A click toggles Collapsed; a change through Collapsed raises
    /// OnCollapse or OnExpand, setCollapsed changes the state without them.
    /// </summary>
    public class SwitchIconMaterialEx : ClickableIconMaterial
    {
        private readonly Bitmap mCollapsedIcon;
        private readonly Bitmap mExpandedIcon;
        private bool mCollapsed;

        public event EventHandler OnCollapse;
        public event EventHandler OnExpand;

        /// <summary>The icons of the type: down/up arrows, plus/minus or an empty/checked box.</summary>
        public SwitchIconMaterialEx(SwitchIconType type, string name)
            : this(type, CollapsedIconName(type), ExpandedIconName(type))
        {
            Name = name;
        }

        public SwitchIconMaterialEx(SwitchIconType type, string collapsedIcon, string expandedIcon)
        {
            SwitchType = type;
            mCollapsedIcon = ResourceHelper.GetBitmap(collapsedIcon);
            mExpandedIcon = ResourceHelper.GetBitmap(expandedIcon);
            Icon = mExpandedIcon;
        }

        public string Name { get; private set; }

        public SwitchIconType SwitchType { get; private set; }

        public bool Collapsed
        {
            get { return mCollapsed; }
            set
            {
                if (mCollapsed == value) return;
                setCollapsed(value);
                if (value)
                {
                    if (OnCollapse != null) OnCollapse(this, EventArgs.Empty);
                }
                else if (OnExpand != null) OnExpand(this, EventArgs.Empty);
            }
        }

        public void setCollapsed(bool value)
        {
            mCollapsed = value;
            Icon = value ? mCollapsedIcon : mExpandedIcon;
            Invalidate();
        }

        public override bool MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !Rectangle.Contains(e.Location)) return false;
            Collapsed = !Collapsed;
            return true;
        }

        private static string CollapsedIconName(SwitchIconType type)
        {
            switch (type)
            {
                case SwitchIconType.PlusMinus: return "plus.png";
                case SwitchIconType.CheckBox: return "uncheck.png";
                default: return "down.png";
            }
        }

        private static string ExpandedIconName(SwitchIconType type)
        {
            switch (type)
            {
                case SwitchIconType.PlusMinus: return "minus.png";
                case SwitchIconType.CheckBox: return "check.png";
                default: return "up.png";
            }
        }
    }
}
