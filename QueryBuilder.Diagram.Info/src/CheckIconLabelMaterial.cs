using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// A row made of a check box, an icon and a label, left to right. The check box is a separate
    /// material that the owning shape keeps among its children.
    /// </summary>
    public class CheckIconLabelMaterial : LabelMaterial
    {
        protected Bitmap mIcon;
        protected SwitchIconMaterialEx mCheckBoxIcon = new SwitchIconMaterialEx(SwitchIconType.CheckBox, "uncheck.png", "check.png");
        protected StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center };
        private bool mCheckBox = true;

        public CheckIconLabelMaterial()
        {
            mCheckBoxIcon.Gliding = false;
        }

        public virtual string TooltipText { get; set; }

        public bool CheckBox
        {
            get { return mCheckBox; }
            set
            {
                mCheckBox = value;
                if (mCheckBoxIcon != null) mCheckBoxIcon.Visible = value && Visible;
            }
        }

        public SwitchIconMaterialEx CheckBoxIcon
        {
            get { return mCheckBoxIcon; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (mCheckBoxIcon != null) mCheckBoxIcon.Visible = value && mCheckBox;
            }
        }

        /// <summary>The part of the row right of the check box and the icon.</summary>
        public Rectangle TextRectangle
        {
            get
            {
                int left = Rectangle.Left + CheckBoxWidth + 2 + (mIcon != null ? mIcon.Width + 2 : 0);
                return new Rectangle(left, Rectangle.Top, Math.Max(0, Rectangle.Right - left), Rectangle.Height);
            }
        }

        private int CheckBoxWidth
        {
            get { return mCheckBoxIcon != null && mCheckBoxIcon.Icon != null ? mCheckBoxIcon.Icon.Width : 16; }
        }

        public override void Transform(Rectangle rectangle)
        {
            base.Transform(rectangle);
            if (mCheckBoxIcon != null)
            {
                Size size = mCheckBoxIcon.Icon != null ? mCheckBoxIcon.Icon.Size : new Size(16, 16);
                mCheckBoxIcon.Transform(new Rectangle(rectangle.Location, size));
            }
        }

        public override void Paint(Graphics g)
        {
            if (!Visible) return;
            if (mIcon != null) g.DrawImage(mIcon, new Rectangle(Rectangle.Left + CheckBoxWidth + 2, Rectangle.Top, mIcon.Width, mIcon.Height));
            g.DrawString(mText, ArtPallet.DefaultFont, Brushes.Black, TextRectangle, stringFormat);
        }

        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Text", mText);
        }
    }
}
