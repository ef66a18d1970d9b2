/*
 * Draws one field row inside a table diagram shape and turns mouse input on it into query-builder
 * events. The row shows a check box, a key or plain field icon, and the field's name or
 * description. Ticking the box writes TableFieldInfo.Checked and raises OnFieldStateChange. A
 * static focus slot shared by every row tracks the selected field, which Paint marks with a red
 * dotted frame, and two left clicks on the same field within 0.3 seconds raise OnFieldDoubleClick.
 * CreateConnector creates left and right connectors on demand, and UpdateLinks reattaches each
 * link to the sides that face the linked field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;

namespace QueryBuilder.Diagram.Info
{
    public class TableFieldShape : CheckIconLabelMaterial, ITableFieldShape
	{	
        /// <summary>
        /// Chooses whether Paint shows the field's Description (dispDescription) or its Name (any
        /// other value).
        /// </summary>
        private enDisplayOrder mDisplayOrder = enDisplayOrder.dispName;
        /// <summary>
        /// Raised from the check box handlers, after Info.Checked has been updated, with a one-item
        /// list holding this field.
        /// </summary>
        public event EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChange;
        /// <summary>
        /// Raised by MouseDown when the same field is clicked again before the double-click
        /// deadline.
        /// </summary>
        public event EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClick;

        /// <summary>
        /// Two-way link: the constructors set Info.Shape back to this shape, and the finalizer
        /// clears it.
        /// </summary>
        private TableFieldInfo mInfo;
        /// <summary>
        /// Created lazily by CreateConnector at the table's left and right edges; null until a link
        /// is attached.
        /// </summary>
        private LinkConnector mLeftConnector;
        private LinkConnector mRightConnector;
        protected Bitmap mActiveSelectIcon;

        /// <summary>
        /// Shape is cast to TableShape, so this getter only works while the row sits inside a
        /// TableShape.
        /// </summary>
        public TableShape ParentShape
        {
            get { return (TableShape)this.Shape; }
        }
        string mTooltipText = null;
        public override string TooltipText
        {
            get
            {
                return mTooltipText;
            }
            set
            {
                mTooltipText = value;
            }
        }
        /// <summary>
        /// Checked is the inverse of the check box icon's Collapsed flag: collapsed means unticked.
        /// </summary>
        public bool Checked
        {
            get
            {
                return !mCheckBoxIcon.Collapsed;
            }
            set
            {
                mCheckBoxIcon.Collapsed = !value;
            }
        }
        public void setChecked(bool value)
        {
            mCheckBoxIcon.setCollapsed(!value);
        }
        public enDisplayOrder DisplayOrder
        {
            get { return mDisplayOrder; }
            set { mDisplayOrder = value; }
        }
        
		public TableFieldInfo Info
		{
			get{ return mInfo; }
		}

		/// <summary>
		/// Hiding or showing the row also hides or shows its connectors, so link lines disappear
		/// together with the field.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
				if (mLeftConnector != null)
					mLeftConnector.Visible = value;
				if (mRightConnector != null)
					mRightConnector.Visible = value;
			}
		}

		public override string Text 
		{
			get { return mText; }
			set 
			{
                mText = mInfo.Name;
			}
		}

		public LinkConnector LeftConnector
		{
			get { return mLeftConnector; }
		}

		public LinkConnector RightConnector
		{
			get { return mRightConnector; }
		}
        public override void Paint(Graphics g)
        {
            // device doesn't accept large size of drawing rectangle such as 3,300
            // because of device limitation
            RectangleF rcF = g.ClipBounds;
            // Rows outside the area being repainted are skipped before any other work is done.
            bool bFlag = rcF.IntersectsWith(this.Rectangle) == false;
            if (bFlag == true)
                return;

            // The label is refreshed on every paint, even for hidden rows, so a change to
            // DisplayOrder or to the field's name or description shows up without rebuilding the
            // shape.
            if (mDisplayOrder == enDisplayOrder.dispDescription)
                mText = mInfo.Description;
            else
                mText = mInfo.Name;

            if (Visible == false)
                return;

            // The container saves the graphics state, so the clip narrowed to the table rectangle
            // below is undone by EndContainer and does not affect later drawing.
            GraphicsContainer cont = g.BeginContainer();

            g.SetClip(this.Shape.Rectangle);
            if (mIcon != null)
            {
                // The field icon sits just right of the check box icon with a 2-pixel gap, at the
                // row's top.
                Rectangle Keyrc = new Rectangle(this.Rectangle.Left + mCheckBoxIcon.Icon.Width + 2, this.Rectangle.Top, mIcon.Size.Width, mIcon.Height);
                g.DrawImage(mIcon, Keyrc);
            }
                    
            // Fields that take part in at least one link are drawn with the linked-field font and
            // brush.
            if(0 < this.Info.Links.Count)
                g.DrawString(mText, TableFieldStyle.LinkedFieldFont, TableFieldStyle.LinkedFieldFontBrush, TextRectangle, stringFormat);
            else
                g.DrawString(mText, TableFieldStyle.DefaultFont, TableFieldStyle.DefaultFontBrush, TextRectangle, stringFormat);

            // 3.1.0.0.19.46
            // 사용자가 필드를 선택할 시 색상 선택 바탕 처리
            if (this.Info != null && this.Info.ActiveSelect == true)
            {
                Pen pen = new Pen(Color.Red);
                pen.Width = 2;
                pen.DashCap = DashCap.Flat;
                pen.DashPattern = new float[] { 1.0f, 1.0f };
                // The frame starts 25 pixels left of the row to take in the check box and icon.
                // For example, a row at Left 40, Top 100, sized 150x18, gives a frame at (15, 98)
                // sized 160x20.
                Rectangle drawRect = new Rectangle(new Point(this.Rectangle.Left - 25, this.Rectangle.Top - 2), new Size(this.Rectangle.Width + 10, this.Rectangle.Height + 2));
                g.DrawRectangle(pen, drawRect);
            }
            g.EndContainer(cont);
        }
        public override void Transform(Rectangle rectangle)
        {
            base.Transform(rectangle);
        }
        /// <summary>
        /// The key icon is chosen when the field has a positive KeyPosition. The tooltip starts out
        /// as the field name. The check box mirrors Info.Checked before the handlers are attached,
        /// so setting the initial state raises no event.
        /// </summary>
        public TableFieldShape(TableFieldInfo colinfo)
        {
            mInfo = colinfo;
            mInfo.Shape = this;
            if (0 < colinfo.KeyPosition)
                mIcon = ResourceHelper.GetBitmap("keyfield.png");
            else
                mIcon = ResourceHelper.GetBitmap("field.png");
            Text = mInfo.Name;
            
            this.TooltipText = Text;
            mCheckBoxIcon.Collapsed = !colinfo.Checked;
            mCheckBoxIcon.OnCollapse += new EventHandler(mCheckBoxIcon_OnCollapse);
            mCheckBoxIcon.OnExpand += new EventHandler(mCheckBoxIcon_OnExpand);
        }
		
        /// <summary>
        /// Same as the other constructor, except that the caller decides the key icon through
        /// bKeyfield and no tooltip is set.
        /// </summary>
        public TableFieldShape(TableFieldInfo colinfo, bool bKeyfield)
        {
            mInfo = colinfo;
            mInfo.Shape = this;

			// icons
            if (bKeyfield)
                mIcon = ResourceHelper.GetBitmap("keyfield.png");
            else
                mIcon = ResourceHelper.GetBitmap("field.png");
            Text = mInfo.Name;
            
            mCheckBoxIcon.Collapsed = !colinfo.Checked;
            mCheckBoxIcon.OnCollapse += new EventHandler(mCheckBoxIcon_OnCollapse);
            mCheckBoxIcon.OnExpand += new EventHandler(mCheckBoxIcon_OnExpand);
        }

        /// <summary>
        /// Breaks the references between this shape, its field info, its icons and its connectors.
        /// </summary>
        ~TableFieldShape()
        {
            if (mInfo != null)
                mInfo.Shape = null;

            if (mIcon != null)
            {
                mIcon = null;
            }
            mInfo = null;
            mLeftConnector = null;
            mRightConnector = null;
            if (mCheckBoxIcon != null && mCheckBoxIcon.Icon != null)
            {
                mCheckBoxIcon.Icon = null;
                mCheckBoxIcon = null;
            }
            this.Shape = null;
        }

        /// <summary>
        /// Ticking the box sets Info.Checked to true, then notifies any subscriber with a list
        /// holding only this field.
        /// </summary>
        void mCheckBoxIcon_OnExpand(object sender, EventArgs e)
        {
            mInfo.Checked = true;
            if (OnFieldStateChange != null)
            {
                TableFieldInfoStatusChangeEventArgs arg = new TableFieldInfoStatusChangeEventArgs();
                arg.TableFields = new List<TableFieldInfo>();
                arg.TableFields.Add(mInfo);
                OnFieldStateChange(this, arg);
            }
        }
        /// <summary>
        /// Mirrors the expand handler: unticking sets Info.Checked to false before notifying
        /// subscribers.
        /// </summary>
        void mCheckBoxIcon_OnCollapse(object sender, EventArgs e)
        {
            mInfo.Checked = false;
            if (OnFieldStateChange != null)
            {
                TableFieldInfoStatusChangeEventArgs arg = new TableFieldInfoStatusChangeEventArgs();
                arg.TableFields = new List<TableFieldInfo>();
                arg.TableFields.Add(mInfo);
                OnFieldStateChange(this, arg);
            }
        }
        public override XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void ReadXml(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void WriteXml(XmlWriter writer)
        {
        }	
		/// <summary>
		/// Makes sure the row has both connectors, placed on the table's left and right edges at
		/// the row's top. It binds them to the given link and to this row, then registers them with
		/// the table's connector list. Returns false when the row is not yet inside a table.
		/// </summary>
		public bool CreateConnector(LinkInfo linkinfo)
		{
            if (this.Shape == null)
                return false;

            if(mLeftConnector == null)
                mLeftConnector = new LinkConnector(new Point(this.Shape.Rectangle.Left, Rectangle.Top), this.Shape.Model);
            if(mRightConnector == null)
                mRightConnector = new LinkConnector(new Point(this.Shape.Rectangle.Right, Rectangle.Top), this.Shape.Model);

			mLeftConnector.Shape = this;
			mLeftConnector.Info = linkinfo;
            mRightConnector.Info = linkinfo;
			mRightConnector.Shape = this;
            ParentShape.Connectors.Add(mLeftConnector);
            ParentShape.Connectors.Add(mRightConnector);

			return true;
		}
				
		/// <summary>
		/// Re-hooks each link to the pair of sides that face each other, then moves the row's
		/// connectors to the table's edges at ptParent.Y.
		/// </summary>
		public void UpdateLinks(Point ptParent)
		{
            try
            {
                TableFieldInfo target = null;
                foreach (LinkInfo item in this.Info.Links)
                {
                    target = item.GetTarget(mInfo);
                    // Sides are picked by comparing this row's table rectangle with the target
                    // field's shape rectangle. With the table at Left 100 and Width 200, the
                    // midpoint is 200. A target at Left 250 gives right-to-left, a target at Left
                    // 150 gives right-to-right, and a target at Left 80 gives left-to-right.
                    if (this.Shape.Rectangle.Left < target.Shape.Rectangle.Left)
                    {
                        if (this.Shape.Rectangle.Left + this.Shape.Rectangle.Width / 2 < target.Shape.Rectangle.Left)
                        {
                            item.Connection.ReattachConnectors(this.RightConnector, target.Shape.LeftConnector);
                        }
                        else
                        {
                            item.Connection.ReattachConnectors(this.RightConnector, target.Shape.RightConnector);
                        }
                    }
                    else
                    {
                        item.Connection.ReattachConnectors(this.LeftConnector, target.Shape.RightConnector);
                    }
                }
				// attache each link
                if (RightConnector != null)
                    RightConnector.Point = new Point(this.Shape.Rectangle.Right, ptParent.Y);
                if (LeftConnector != null)
                    LeftConnector.Point = new Point(this.Shape.Rectangle.Left, ptParent.Y);
            }catch{}
		}

		public string Serialize()
		{
            return string.Empty;
        }

        // 3.1.0.0.19.37
        // 타이핑필드 확인용
        private static TableFieldInfo mGlobalFocusedTableField = null;
        /// <summary>
        /// Static, so one field is focused across every table shape. Setting it clears ActiveSelect
        /// on the previous field and marks the new one active. If the previous field was
        /// highlighted, its table is invalidated first so the red frame gets erased.
        /// </summary>
        public static TableFieldInfo GlobalFocusedTableField
        {
            get { return mGlobalFocusedTableField; }

            set
            {
                if (mGlobalFocusedTableField != null)
                {
                    if (mGlobalFocusedTableField.ActiveSelect == true)
                    {
                        //Before Field To , None
                        if (mGlobalFocusedTableField.Shape != null)
                        {
                            var table = mGlobalFocusedTableField.Parent;
                            if (table != null && table.Shape != null)
                            {
                                table.Shape.Invalidate();
                            }
                        }
                    }
                    mGlobalFocusedTableField.ActiveSelect = false;
                }
                mGlobalFocusedTableField = value;
                mGlobalFocusedTableField.ActiveSelect = true;
            }
        }

        /// <summary>
        /// Deadline in DateTime ticks for a second click to count as a double click; MouseDown sets
        /// it to 0.3 seconds after each click.
        /// </summary>
        private static long mGlobalFocusedTableClickTime = 0;
        private static long GlobalFocusedTableClickTime
        {
            get { return mGlobalFocusedTableClickTime; }
            set { mGlobalFocusedTableClickTime = value; }
        }


        /// <summary>
        /// Left clicks at or left of the check box's right edge go to the check box. Other left
        /// clicks start an item drag, update focus and return true as handled. Any other button
        /// falls through to the base class.
        /// </summary>
        public override bool MouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.Location.X <= CheckBoxIcon.Rectangle.X + CheckBoxIcon.Rectangle.Width)
                {
                    CheckBoxIcon.MouseDown(e);
                }
                else
                { //3.1.0.0.07.26
                    Shape.Model.RaiseOnItemDrag(this, e);
                    if (this.Info != null)
                    {
                        //3.1.0.0.19.37 더블클릭
                        if (TableFieldShape.GlobalFocusedTableField != null)
                        {
                            if (TableFieldShape.GlobalFocusedTableField == this.Info)
                            {
                                // A click at time T stores T+0.3 s as the deadline. A second click
                                // on the same field at T+0.2 s is still before the deadline and
                                // fires OnFieldDoubleClick; one at T+0.4 s does not.
                                if (TableFieldShape.GlobalFocusedTableClickTime > DateTime.Now.Ticks)
                                {
                                    if (OnFieldDoubleClick != null)
                                    {
                                        OnFieldDoubleClick(this, new FieldDoubleClickEventArgs(this.Info));
                                    }
                                }
                            }
                        }
                        // Focus and deadline are refreshed on every click. So a third quick click
                        // at T+0.4 s, against the new deadline of T+0.5 s, fires another double
                        // click.
                        TableFieldShape.GlobalFocusedTableField = this.Info;
                        TableFieldShape.GlobalFocusedTableClickTime = DateTime.Now.AddSeconds(0.3).Ticks;
                    }
                    return true;
                }
            }
            return base.MouseDown(e);
        }

        public override void MouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            // Hovering a field publishes its physical code, its description and the pointer
            // position to the diagram's status-target listeners.
            VELVEREL.Diagramming.Core.Selection.RaiseOnStatusTargetChanged(this, this.Info.PhysicalCode, this.Info.Description, new Point(e.X, e.Y));
            base.MouseEnter(e);
        }

        public override void MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.MouseMove(e);
        }

        public override void MouseLeave(System.Windows.Forms.MouseEventArgs e)
        {
            base.MouseLeave(e);
        }
    }

}
