/*
 * Draws one database table as a rounded box in a query diagram, with a header (table-type icon,
 * title, subtitle and three switch icons) and a body of two folders holding one field shape per
 * column. The TableInfo constructor sets mInfo before InitTableShape, because the icon builders
 * read mInfo.TableType; InitTableShape also creates the shape icon before the switch icons,
 * because the check-all icon is placed under it. Field shapes raise check-state and double-click
 * events, and this shape re-raises them with itself as sender. When a folder changes,
 * folders_OnFolderChanged restacks the folders and recomputes bodyHeight. UpdateBody and Transform
 * then size the shape from bodyHeight, and UpdateLinks moves each field's connectors to match.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Schema;
using System.Drawing.Text;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using VELVEREL.Diagramming.Core;
using System.Collections.Generic;
using System.Xml;

namespace QueryBuilder.Diagram.Info
{
    public partial class TableShape : VELVEREL.Diagramming.Core.ComplexShapeBase, IEntity, ITableShape
    {
        #region Fields

        //EventHandlers
        public delegate void EventMove(object sender, Rectangle rectangle);
        /// <summary>
        /// Raised at the end of Move with the shape's new rectangle.
        /// </summary>
        public event EventMove OnMove;
        public delegate void EventExpand(object sender, Rectangle rectangle);
        /// <summary>
        /// Raised by Expand after the body has been laid out again.
        /// </summary>
        public event EventExpand OnExpand;
        public delegate void EventTransform(object sender, Rectangle rectangle);
        /// <summary>
        /// Raised inside Transform before base.Transform runs, so handlers receive the rectangle as
        /// it was before the new bounds are applied.
        /// </summary>
        public event EventTransform OnTransform;
        
        /// <summary>
        /// Backing delegate for OnFieldStateChange; read directly when the event is raised.
        /// </summary>
        event EventHandler<TableFieldInfoStatusChangeEventArgs> onFieldStateChange;

        /// <summary>
        /// Custom accessors update the backing delegate without a lock, using a compare-and-swap
        /// retry loop.
        /// </summary>
        public event EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChange
        {
            add
            {
                // Snapshot of the current invocation list; the loop retries until no other thread
                // has replaced it in between.
                EventHandler<TableFieldInfoStatusChangeEventArgs> fieldStateHandler = onFieldStateChange;
                EventHandler<TableFieldInfoStatusChangeEventArgs> targetFieldStateHandler;

                do
                {
                    targetFieldStateHandler = fieldStateHandler;
                    EventHandler<TableFieldInfoStatusChangeEventArgs> newFieldStateHandler = (EventHandler<TableFieldInfoStatusChangeEventArgs>)Delegate.Combine(targetFieldStateHandler, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the snapshot, and returns whatever it found; a different value means a
                    // concurrent change, so the loop retries from that value.
                    fieldStateHandler = Interlocked.CompareExchange(ref onFieldStateChange, newFieldStateHandler, targetFieldStateHandler);
                }
                while (fieldStateHandler != targetFieldStateHandler);
            }
            // Same retry loop, using Delegate.Remove; removing a handler that is not subscribed
            // leaves the list unchanged, and removing the last one leaves null.
            remove
            {
                EventHandler<TableFieldInfoStatusChangeEventArgs> fieldStateHandler = onFieldStateChange;
                EventHandler<TableFieldInfoStatusChangeEventArgs> targetFieldStateHandler;

                do
                {
                    targetFieldStateHandler = fieldStateHandler;
                    EventHandler<TableFieldInfoStatusChangeEventArgs> newFieldStateHandler = (EventHandler<TableFieldInfoStatusChangeEventArgs>)Delegate.Remove(targetFieldStateHandler, value);
                    fieldStateHandler = Interlocked.CompareExchange(ref onFieldStateChange, newFieldStateHandler, targetFieldStateHandler);
                }
                while (fieldStateHandler != targetFieldStateHandler);
            }
        }

        /// <summary>
        /// Backing delegate for OnFieldDoubleClick, raised from colMaterial_OnFieldDoubleClick.
        /// </summary>
        event EventHandler<FieldDoubleClickEventArgs> onFieldDoubleClick;

        /// <summary>
        /// Uses the same lock-free compare-and-swap loops as OnFieldStateChange.
        /// </summary>
        public event EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClick
        {
            add
            {
                EventHandler<FieldDoubleClickEventArgs> fieldDoubleClickStateHandler = onFieldDoubleClick;
                EventHandler<FieldDoubleClickEventArgs> targetFieldDoubleClickStateHandler;

                do
                {
                    targetFieldDoubleClickStateHandler = fieldDoubleClickStateHandler;
                    EventHandler<FieldDoubleClickEventArgs> newFieldDoubleClickStateHandler = (EventHandler<FieldDoubleClickEventArgs>)Delegate.Combine(targetFieldDoubleClickStateHandler, value);
                    fieldDoubleClickStateHandler = Interlocked.CompareExchange(ref onFieldDoubleClick, newFieldDoubleClickStateHandler, targetFieldDoubleClickStateHandler);
                }
                while (fieldDoubleClickStateHandler != targetFieldDoubleClickStateHandler);
            }
            remove
            {
                EventHandler<FieldDoubleClickEventArgs> fieldDoubleClickStateHandler = onFieldDoubleClick;
                EventHandler<FieldDoubleClickEventArgs> targetFieldDoubleClickStateHandler;

                do
                {
                    targetFieldDoubleClickStateHandler = fieldDoubleClickStateHandler;
                    EventHandler<FieldDoubleClickEventArgs> newFieldDoubleClickStateHandler = (EventHandler<FieldDoubleClickEventArgs>)Delegate.Remove(targetFieldDoubleClickStateHandler, value);
                    fieldDoubleClickStateHandler = Interlocked.CompareExchange(ref onFieldDoubleClick, newFieldDoubleClickStateHandler, targetFieldDoubleClickStateHandler);
                }
                while (fieldDoubleClickStateHandler != targetFieldDoubleClickStateHandler); 
            }
        }

        /// <summary>
        /// Read only by Text and mList_OnItemAdded; FreeText makes Text reach textMaterial.
        /// </summary>
        private BodyType mBodyType = BodyType.None;
        /// <summary>
        /// True when only the header is shown; Paint, UpdateBody and Transform all branch on it.
        /// </summary>
        private bool mCollapsed = false;
        private ClassShapeItemCollection mList = new ClassShapeItemCollection();

        private string mTooltipText;

        /// <summary>
        /// Created once in InitTableShape from the table type; supplies the border and highlight
        /// pens, the header gradient colours and the shadow flag.
        /// </summary>
        private TableStyle mStyle;

        /// <summary>
        /// Switch icon to the left of the collapse icon; its two states set FieldDisplayOrder to
        /// name or to description.
        /// </summary>
        private SwitchIconMaterialEx mNameDescIcon;

        /// <summary>
        /// Switch icon under the shape icon; its two states check or uncheck every field in both
        /// folders.
        /// </summary>
        private SwitchIconMaterialEx mAllChecked;

        /// <summary>
        /// Collapse/expand switch at the top-right corner; its events call Collapse and Expand.
        /// </summary>
        private SwitchIconMaterialEx xicon;

        /// <summary>
        /// Table-type icon at the top-left; its rectangle anchors both the title area and
        /// mAllChecked.
        /// </summary>
        private ClickableIconMaterial mShapeicon;

        /// <summary>
        /// Chosen again on each Paint: the highlight pen when the shape is selected or hovered,
        /// otherwise the border pen.
        /// </summary>
        private Pen pen;
        /// <summary>
        /// Sum over all folders of (folder height + 3); the expanded shape height is bodyHeight +
        /// 70.
        /// </summary>
        private int bodyHeight;

        private string mTitle;
        /// <summary>
        /// Set in Paint and used by MouseHover to detect the pointer over the title.
        /// </summary>
        private Rectangle mRectTitle;

        private string mSubTitle;
        /// <summary>
        /// Set in Paint, 50 px wider than the title area, and also hit-tested in MouseHover.
        /// </summary>
        private Rectangle mRectSubtitle;

        private LabelMaterial textMaterial;

        private StringFormat sf = StringFormat.GenericDefault;
        private StringFormat sfSub = StringFormat.GenericTypographic;

        /// <summary>
        /// Outline path, rebuilt on every Paint.
        /// </summary>
        private GraphicsPath path;
        /// <summary>
        /// Header-only path, rebuilt on every Paint while the shape is expanded.
        /// </summary>
        private GraphicsPath gradientPath;
        private Region darkRegion;
        private Region gradientRegion;
        private Brush gradientBrush;

        /// <summary>
        /// Table metadata shown by the shape; the TableInfo constructor links it back to this shape
        /// through info.Shape.
        /// </summary>
        private TableInfo mInfo;
     
        private FolderMaterial mKeyFields;
        private FolderMaterial mNormalFields;

        /// <summary>
        /// Order matters: folders_OnFolderChanged keeps the first folder in place and stacks each
        /// later one under the one before it, so the key fields come first.
        /// </summary>
        private CollectionBase<FolderMaterial>  mFolders = new CollectionBase<FolderMaterial>();


        /// <summary>
        /// Display order pushed to every field shape; it starts from
        /// DiagramOption.FieldDisplayOrder.
        /// </summary>
        private enDisplayOrder mFieldDisplayOrder;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of TableShape.
        /// </summary>
        /// <param name="model">The model.</param>
        public TableShape(IModel model) : base(model)
        {
            Init();
        }

        /// <summary>
        /// Creates a new instance of TableShape.
        /// </summary>
        public TableShape()
        {

            Init();
        }

        /// <summary>
        /// Builds the shape from table metadata and restores the stored bounds if any were saved.
        /// </summary>
        public TableShape(TableInfo info)
        {
            mFieldDisplayOrder = DiagramOption.FieldDisplayOrder;
            // Must be assigned before InitTableShape, because CreateShapeIcon and
            // CreateXpansionIcon read mInfo.TableType rather than the parameter.
            mInfo = info;

            InitTableShape(mInfo);

            // Back-link from the metadata to its shape.
            mInfo.Shape = this;

            Rectangle size = info.InfoRectangle;

            // An empty stored rectangle keeps the minimum-size placement set by InitTableShape.
            if (!info.InfoRectangle.IsEmpty)
            {
                base.Transform(info.InfoRectangle);
            }
        }
        #endregion
        #region Destructors
        /// <summary>
        /// Liberates all memory used by this object that needs manual clean-up.
        /// </summary>
        ~TableShape()
        {
            // Drops the references held by the shape, clears the two icon bitmaps, then empties
            // Children.
            mNameDescIcon = null;
            mAllChecked = null;
            pen = null;

            mList = null;

            textMaterial = null;
            mFolders = null;

            path = null;
            gradientPath = null;
            gradientBrush = null;
            mInfo = null;
            mKeyFields = null;
            mNormalFields = null;

            if (mShapeicon != null)
            {
                mShapeicon.Icon = null;
                mShapeicon = null;
            }

            if (xicon != null)
            {
                xicon.Icon = null;
                xicon = null;
            }
         
            if (Children != null)
            {
                // Nulls each child slot from the end, then clears the collection.
                for (int i = Children.Count-1; i >= 0; i--)
                {
                    Children[i] = null;
                }
                Children.Clear();
            }
        }
        #endregion
        #region Init

        /// <summary>
        /// Initializes the shape.
        /// </summary>
        public void InitTableShape(TableInfo info)
        {
            // The style is created only once, so running this again keeps the first style.
            if (mStyle == null)
                mStyle = new TableStyle(info.TableType);

            // Folder rows start 55 px below the top of the shape, under the header.
            int top = this.Rectangle.Y + 55;

            base.Name = info.Name;
            mTitle = info.Name;
            mSubTitle = info.Description;

            // Size is driven by content through Transform and UpdateBody, not by user resizing.
            base.Resizable = false;

            // Titles and subtitles too long for their rectangles end in an ellipsis.
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sfSub.Trimming = StringTrimming.EllipsisCharacter;

            // Must run before CreateXpansionIcon, which places mAllChecked relative to mShapeicon.
            CreateShapeIcon();

            CreateXpansionIcon();

            ((ShapeBase)this).Transform(0, 0, TableStyle.MinimumSize.Width, TableStyle.MinimumSize.Height);

            // An existing folder is reused, with its entries cleared.
            if (mKeyFields != null)
                mKeyFields.Entries.Clear();
            else
                mKeyFields = new FolderMaterial("Key Fields");

            mKeyFields.Collapsed = false;

            // Every key field gets a field shape built with the second argument true and CheckBox
            // enabled; its events are forwarded by this shape.
            foreach (TableFieldInfo f in info.KeyFields)
            {
                TableFieldShape dColMaterial = new TableFieldShape(f, true);
                dColMaterial.CheckBox = true;

                dColMaterial.Visible = true;
                dColMaterial.DisplayOrder = mFieldDisplayOrder;
                dColMaterial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                dColMaterial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                // Adds the field's checkbox icon to Children and the field shape to the folder
                // entries.
                AddFieldMatrial(mKeyFields.Entries, dColMaterial);

            }

            // Any change in a folder triggers a relayout of the whole shape.
            mKeyFields.OnFolderChanged += new EventHandler<RectangleEventArgs>(folders_OnFolderChanged);
            ((ShapeMaterialBase)mKeyFields).Transform(new Rectangle(this.Rectangle.X + 5, top, this.Rectangle.Width - 10, 16));
            ((ShapeMaterialBase)mKeyFields).Visible = false;

            mKeyFields.ShowLines = false;

            // The key folder is added first, so it sits at the top of the stacking order.
            mFolders.Add(mKeyFields);
            Children.Add(mKeyFields);

            // 16 px key-folder row plus a 10 px gap; for example, with the shape at Y = 100 the
            // key folder sits at 155 and this folder at 181.
            top = (this.Rectangle.Y + 55 + 16 + 10);

            if (mNormalFields != null)
                mNormalFields.Entries.Clear();
            else
                mNormalFields = new FolderMaterial("Fields");

            mNormalFields.Collapsed = false;

            // First pass: ordinary fields only. Fields whose Code is in KeyFields already sit in
            // the key folder, and calculated fields are held back for the second pass.
            foreach (TableFieldInfo f in info.Fields)
            {
                if (info.KeyFields.Contains(f.Code))
                {
                }
                else
                {
                    if (f.DataType == enDataType.calc)
                        continue;

                    TableFieldShape dColMaterial = new TableFieldShape(f);

                    dColMaterial.Visible = true;
                    dColMaterial.DisplayOrder = mFieldDisplayOrder;
                    dColMaterial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                    dColMaterial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                    AddFieldMatrial(mNormalFields.Entries, dColMaterial);
                }
            }

            // Second pass appends calculated fields, so they always follow the ordinary fields.
            foreach (TableFieldInfo f in info.Fields)
            {
                if (f.DataType == enDataType.calc)
                {
                    TableFieldShape dColMaterial = new TableFieldShape(f);

                    dColMaterial.Visible = true;
                    dColMaterial.DisplayOrder = mFieldDisplayOrder;
                    dColMaterial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                    dColMaterial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                    AddFieldMatrial(mNormalFields.Entries, dColMaterial);
                }
            }

            mNormalFields.OnFolderChanged += new EventHandler<RectangleEventArgs>(folders_OnFolderChanged);
            ((ShapeMaterialBase)mNormalFields).Transform(new Rectangle(this.Rectangle.X + 5, top, this.Rectangle.Width - 10,
                16));
            ((ShapeMaterialBase)mNormalFields).Visible = true;

            mNormalFields.ShowLines = false;

            mFolders.Add(mNormalFields);
            Children.Add(mNormalFields);

            // Example: two folders 16 px high give bodyHeight 19 + 19 = 38, so the expanded height
            // is 108.
            foreach (FolderMaterial fm in mFolders)
            {
                bodyHeight += fm.Rectangle.Height + 3;
            }

            // Holds the text used by FreeText and by Text when BodyType is FreeText.
            textMaterial = new LabelMaterial();
        }

        #endregion


        /// <summary>
        /// Re-raises a field double-click with this table shape as sender; the original sender is
        /// dropped.
        /// </summary>
        public void colMaterial_OnFieldDoubleClick(object sender, FieldDoubleClickEventArgs e)
        {
            if (onFieldDoubleClick != null)
                onFieldDoubleClick(this, e);
        }
        /// <summary>
        /// Re-raises a field check-state change with this table shape as sender.
        /// </summary>
        public void colMaterial_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs fieldInfo)
        {
            if (onFieldStateChange != null)
                onFieldStateChange(this, fieldInfo);
        }
        private void Init()
        {
        }

        /// <summary>
        /// Creates the three header switch icons, positions them by TableStyle margins, and wires
        /// their expand and collapse events.
        /// </summary>
        private void CreateXpansionIcon()
        {
            // The icon is chosen by the table type name; it starts in the expanded state.
            xicon = new SwitchIconMaterialEx(SwitchIconType.UpDown, mInfo.TableType.ToString());
            xicon.Collapsed = false;
            ((ShapeMaterialBase)xicon).Transform(new Rectangle(new Point(this.Rectangle.Right - (TableStyle.MargineCollapse.Width + xicon.Icon.Size.Width), this.Rectangle.Y + TableStyle.MargineCollapse.Height), xicon.Icon.Size));
            ((ShapeMaterialBase)xicon).Gliding = false;
            xicon.OnExpand += new EventHandler(xicon_OnExpand);
            xicon.OnCollapse += new EventHandler(xicon_OnCollapse);

            Children.Add(xicon);

            // Placed to the left of xicon: its left edge is xicon's left minus
            // (MargineNameDesc.Width + icon width).
            mNameDescIcon = new SwitchIconMaterialEx(SwitchIconType.UpDown, "desc.png", "name.png");
            ((ShapeMaterialBase)mNameDescIcon).Transform(new Rectangle(new Point(((ShapeMaterialBase)xicon).Rectangle.Left - (TableStyle.MargineNameDesc.Width + mNameDescIcon.Icon.Size.Width), this.Rectangle.Y + TableStyle.MargineNameDesc.Height), mNameDescIcon.Icon.Size));
            ((ShapeMaterialBase)mNameDescIcon).Gliding = false;
            mNameDescIcon.OnExpand += new EventHandler(NameDesc_OnExpand);
            mNameDescIcon.OnCollapse += new EventHandler(NameDesc_OnCollapse);

            Children.Add(mNameDescIcon);

            // Placed 5 px below the shape icon, aligned with its left edge.
            mAllChecked = new SwitchIconMaterialEx(SwitchIconType.UpDown, "uncheck.png", "check.png");
            ((ShapeMaterialBase)mAllChecked).Transform(new Rectangle(new Point(((ShapeMaterialBase)mShapeicon).Rectangle.X, ((ShapeMaterialBase)mShapeicon).Rectangle.Bottom + 5), mAllChecked.Icon.Size));
            ((ShapeMaterialBase)mAllChecked).Gliding = false;
            mAllChecked.OnExpand += new EventHandler(AllChecked_OnExpand);
            mAllChecked.OnCollapse += new EventHandler(AllChecked_OnCollapse);

            Children.Add(mAllChecked);
        }

        /// <summary>
        /// Loads the bitmap named after the table type plus ".png" and places it at the top-left
        /// margin; a missing resource throws InconsistencyException and aborts construction.
        /// </summary>
        private void CreateShapeIcon()
        {
            mShapeicon = new ClickableIconMaterial();
            mShapeicon.Icon = ResourceHelper.GetBitmap(mInfo.TableType.ToString() + ".png");
            if (mShapeicon.Icon == null)
                throw new InconsistencyException("The icon resource of the class shape could not be found.");
            ((ShapeMaterialBase)mShapeicon).Transform(new Rectangle(new Point(this.Rectangle.X + TableStyle.MargineShapeIcon.Width, this.Rectangle.Y + TableStyle.MargineShapeIcon.Height), mShapeicon.Icon.Size));
            ((ShapeMaterialBase)mShapeicon).Gliding = false;
            Children.Add(mShapeicon);
        }        
        
        /// <summary>
        /// Main relayout routine, used both as the folders' change handler and directly by
        /// ExpandAll and UpdateEx. sender must be a FolderMaterial, because it is cast below.
        /// </summary>
        private void folders_OnFolderChanged(object sender, RectangleEventArgs e)
        {
            // With no folders there is nothing to stack or measure.
            if (mFolders.Count == 0) return;

            bodyHeight = 0;
            if (mFolders.Count > 1)
            {
                // The first folder keeps its position; each later folder is moved 10 px below the
                // bottom of the previous one, keeping the shape's 5 px side insets and a 16 px
                // height.
                for (int i = 1; i < mFolders.Count; i++)
                {
                    ((ShapeMaterialBase)mFolders[i]).Transform(new Rectangle(this.Rectangle.X + 5, ((ShapeMaterialBase)mFolders[i - 1]).Rectangle.Bottom + 10, this.Rectangle.Width - 10, 16));
                }
            }

            foreach (FolderMaterial fm in mFolders)
            {
                bodyHeight += fm.Rectangle.Height + 3;
            }

            // Only the folder that raised the change has its field connectors moved here.
            FolderMaterial fmf = (FolderMaterial)sender;

            Point p = Point.Empty;

            // Left connectors get the shape's left edge and right connectors its right edge; both
            // share the Y chosen from the folder's Collapsed state.
            foreach (TableFieldShape dColumnMaterial in fmf.Entries)
            {
                if (fmf.Collapsed)
                    p = new Point(this.Rectangle.Left, dColumnMaterial.Rectangle.Top + dColumnMaterial.Rectangle.Height / 2);
                else
                    p = new Point(this.Rectangle.Left, fmf.Rectangle.Top + fmf.Rectangle.Height / 2);

                if (dColumnMaterial.LeftConnector != null)
                {
                    p.X = this.Rectangle.Left;
                    dColumnMaterial.LeftConnector.Point = p;
                }

                if (dColumnMaterial.RightConnector != null)
                {
                    p.X = this.Rectangle.Right;
                    dColumnMaterial.RightConnector.Point = p;
                }
            }


            // Applies the new bodyHeight to the shape's size; the zero Move that follows repaints
            // and refreshes links without shifting the shape.
            UpdateBody();

            ((DiagramEntityBase)this).Move(new Point(0, 0));
        }

        /// <summary>
        /// Expands the shape, then runs the folder relayout once for each folder.
        /// </summary>
        public void ExpandAll()
        {
            this.Expand();

            for (int i = 0; i < this.Folders.Count; i++)
            {
                this.folders_OnFolderChanged(this.Folders[i], null);
            }
        }


        void xicon_OnCollapse(object sender, EventArgs e)
        {
            this.Collapse();
        }

        void xicon_OnExpand(object sender, EventArgs e)
        {
            this.Expand();
        }
        /// <summary>
        /// One state of the name/description switch shows field names; the other, below, shows
        /// descriptions.
        /// </summary>
        void NameDesc_OnExpand(object sender, System.EventArgs e)
        {
            FieldDisplayOrder = enDisplayOrder.dispName;
        }

        void NameDesc_OnCollapse(object sender, System.EventArgs e)
        {
            FieldDisplayOrder = enDisplayOrder.dispDescription;
        }

        /// <summary>
        /// Checks every field in both folders, both on its metadata and on its checkbox, then
        /// raises a single OnFieldStateChange with all affected fields. Entries that are not
        /// TableFieldShape are skipped.
        /// </summary>
        void AllChecked_OnExpand(object sender, System.EventArgs e)
        {
            TableFieldInfoStatusChangeEventArgs fieldInfo = new TableFieldInfoStatusChangeEventArgs();
            fieldInfo.TableFields = new List<TableFieldInfo>();

            if ((mKeyFields != null) && (mKeyFields.Entries != null) && (mKeyFields.Entries.Count > 0))
            {
                foreach (IShapeMaterial fsm in mKeyFields.Entries)
                {
                    if (fsm is TableFieldShape)
                    {
                        ((TableFieldShape)fsm).Info.Checked = true;
                        ((TableFieldShape)fsm).setChecked(true);

                        fieldInfo.TableFields.Add(((TableFieldShape)fsm).Info);
                    }
                }
            }
            if ((mNormalFields != null) && (mNormalFields.Entries != null) && (mNormalFields.Entries.Count > 0))
            {
                foreach (IShapeMaterial fsm in mNormalFields.Entries)
                {
                    if (fsm is TableFieldShape)
                    {
                        ((TableFieldShape)fsm).Info.Checked = true;
                        ((TableFieldShape)fsm).setChecked(true);
                        
                        fieldInfo.TableFields.Add(((TableFieldShape)fsm).Info);
                    }
                }
            }

            if (onFieldStateChange != null)
                onFieldStateChange(this, fieldInfo);
        }

        /// <summary>
        /// Mirror of AllChecked_OnExpand: unchecks every field and reports them all in one event.
        /// </summary>
        void AllChecked_OnCollapse(object sender, System.EventArgs e)
        {
            TableFieldInfoStatusChangeEventArgs fieldInfo = new TableFieldInfoStatusChangeEventArgs();
            fieldInfo.TableFields = new List<TableFieldInfo>();

            if ((mKeyFields != null) && (mKeyFields.Entries != null) && (mKeyFields.Entries.Count > 0))
            {
                foreach (IShapeMaterial fsm in mKeyFields.Entries)
                {
                    if (fsm is TableFieldShape)
                    {
                        ((TableFieldShape)fsm).Info.Checked = false;
                        ((TableFieldShape)fsm).setChecked(false);
                        
                        fieldInfo.TableFields.Add(((TableFieldShape)fsm).Info);
                    }
                }
            }
            if ((mNormalFields != null) && (mNormalFields.Entries != null) && (mNormalFields.Entries.Count > 0))
            {
                foreach (IShapeMaterial fsm in mNormalFields.Entries)
                {
                    if (fsm is TableFieldShape)
                    {
                        ((TableFieldShape)fsm).Info.Checked = false;
                        ((TableFieldShape)fsm).setChecked(false);

                        fieldInfo.TableFields.Add(((TableFieldShape)fsm).Info);
                    }
                }
            }
            if (onFieldStateChange != null)
                onFieldStateChange(this, fieldInfo);
        }
        #region TableField

        /// <summary>
        /// Adds one field at run time: KeyPosition &gt; 0 puts it in the key folder, otherwise in
        /// the normal folder. No relayout happens here; UpdateEx or a folder change recalculates
        /// the layout.
        /// </summary>
        public void AddFieldEx(TableFieldInfo item)
        {
            TableFieldShape dColMaterial = new TableFieldShape(item);

            dColMaterial.CheckBox = true;

            dColMaterial.Visible = true;
            dColMaterial.DisplayOrder = mFieldDisplayOrder;
            dColMaterial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
            dColMaterial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
            if (item.KeyPosition > 0)
                AddFieldMatrial(mKeyFields.Entries, dColMaterial);
            else
                AddFieldMatrial(mNormalFields.Entries, dColMaterial);

        }

        /// <summary>
        /// Unsubscribes the field's events and removes it from the folder chosen by KeyPosition,
        /// which must still match the folder it was added to. Fields without a Shape only cause a
        /// body update.
        /// </summary>
        public void RemoveFieldEx(TableFieldInfo item)
        {
            if (item.Shape != null)
            {
                // A new delegate with the same target and method compares equal, so this removes
                // the earlier subscription.
                item.Shape.OnFieldStateChange -= new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                item.Shape.OnFieldDoubleClick -= new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                if (item.KeyPosition > 0)
                    RemoveFieldMatrial(KeyFields.Entries, item.Shape);
                else
                    RemoveFieldMatrial(NormalFields.Entries, item.Shape);
            }
            UpdateBody();
        }

        public enDisplayOrder FieldDisplayOrder
        {
            get { return mFieldDisplayOrder; }
            // Pushes the new order to every field in mInfo.Fields that currently has a Shape.
            set
            {
                mFieldDisplayOrder = value;

                foreach (TableFieldInfo fi in mInfo.Fields)
                {
                    if (fi.Shape != null)
                        fi.Shape.DisplayOrder = mFieldDisplayOrder;
                }
            }
        }

        #endregion

        public TableInfo Info { get { return mInfo; } }

        /// <summary>
        /// Forces a relayout by running the folder change handler for each folder.
        /// </summary>
        public void UpdateEx()
        {
            for (int i = 0; i < this.Folders.Count; i++)
            {
                folders_OnFolderChanged(this.Folders[i], null);
            }
        }

        /// <summary>
        /// The height passed in is overridden: it becomes 50 when collapsed, otherwise bodyHeight +
        /// 70 (bodyHeight 38 gives 108). Width is clamped to TableStyle.MinimumSize.
        /// </summary>
        public override void Transform(int x, int y, int width, int height)
        {
            if (width < TableStyle.MinimumSize.Width)
                width = TableStyle.MinimumSize.Width;
            if (height < TableStyle.MinimumSize.Height)
                height = TableStyle.MinimumSize.Height;

            // Only a width change moves the right-aligned header icons.
            if (this.Rectangle.Width != width)
            {
                if (xicon != null)
                {
                    xicon.Transform(
                        new Rectangle(
                            x + width - (TableStyle.MargineCollapse.Width + xicon.Icon.Size.Width),
                            y + TableStyle.MargineCollapse.Height,
                            xicon.Icon.Size.Width,
                            xicon.Icon.Size.Height));
                }
                if ((mNameDescIcon != null) && (xicon != null))
                {
                    mNameDescIcon.Transform(new Rectangle(new Point(((ShapeMaterialBase)xicon).Rectangle.Left - (TableStyle.MargineNameDesc.Width + mNameDescIcon.Icon.Size.Width), this.Rectangle.Y + TableStyle.MargineNameDesc.Height),
                        mNameDescIcon.Icon.Size));
                }

            }

            if (OnTransform != null)
                OnTransform(this, this.Rectangle);

            // Negative coordinates are not applied, although OnTransform has already fired.
            if (x < 0 || y < 0) return;

            if (Collapsed)
                height = 50;
            else
                height = bodyHeight + 60 + 10;

            base.Transform(x, y, width, height);

            // Connector positions follow the new bounds.
            UpdateLinks();
        }

        /// <summary>
        /// Requests a repaint slightly larger than the shape, to cover connectors. Offset(-w, -w)
        /// followed by Inflate(2w, 2w) extends 3w left and up and w right and down; with w = 5, a
        /// box at (100,100,200,150) becomes (85,85,220,170).
        /// </summary>
        public override void Invalidate()
        {
            Rectangle mBaseRectangle = this.Rectangle;
            mBaseRectangle.Offset(-DiagramOption.ConnectorWidth, -DiagramOption.ConnectorWidth);
            mBaseRectangle.Inflate(DiagramOption.ConnectorWidth * 2, DiagramOption.ConnectorWidth * 2);

            if (((DiagramEntityBase)this).Model != null)
                ((DiagramEntityBase)this).Model.RaiseOnInvalidateRectangle(mBaseRectangle);
        }


        /// <summary>
        /// p is a delta, not a target. Moves the shape and every child by p, repaints old and new
        /// areas, refreshes links, then raises OnMove. Move(0,0) only repaints and refreshes links.
        /// </summary>
        public override void Move(Point p)
        {
            Rectangle oldRectangle = mRectangle;
            // The old area is grown by 20 px on each side so that its shadow and connectors are
            // repainted too.
            oldRectangle.Inflate(20, 20);

            int X = mRectangle.X + p.X;
            int Y = mRectangle.Y + p.Y;

            // A move that would put the shape at or past the top or left edge is ignored entirely.
            if (X <= 0 || Y <= 0)
                return;

            mRectangle.X = X;
            mRectangle.Y = Y;

            base.Invalidate(oldRectangle);
            Invalidate();

            Rectangle fr;

            foreach (IShapeMaterial f in Children)
            {
                 fr = f.Rectangle;
                 fr.Offset(p.X, p.Y);
                 f.Transform(fr);
            }

            UpdateLinks();

            if (OnMove != null)
                OnMove(this, this.Rectangle);
        }
        #region MouseEvents

        /// <summary>
        /// Brings the shape to the front, then checks a 10×10 box at the pointer against the title
        /// area and then the subtitle area, as laid out by the last Paint. Either match raises the
        /// same status change carrying the title and subtitle.
        /// </summary>
        public override void MouseHover(MouseEventArgs e)
        {
            base.MouseHover(e);

            ((DiagramEntityBase)this).Model.SendToFront(this);

            Rectangle r = Rectangle.Intersect(mRectTitle, new Rectangle(e.Location, new Size(10, 10)));
            if (!r.IsEmpty)
            {
                Selection.RaiseOnStatusTargetChanged(this, mTitle, mSubTitle, new Point(e.X, e.Y));
                return;
            }
            r = Rectangle.Intersect(mRectSubtitle, new Rectangle(e.Location, new Size(10, 10)));
            if (!r.IsEmpty)
            {
                Selection.RaiseOnStatusTargetChanged(this, mTitle, mSubTitle, new Point(e.X, e.Y));
                return;
            }
        }

        #endregion

        /// <summary>
        /// Brings this shape to the top of the model's drawing order.
        /// </summary>
        public void SendToFront()
        {
            ((DiagramEntityBase)this).Model.SendToFront(this);
        }

        /// <summary>
        /// Sets each field's link anchor Y: the header middle when the whole shape is collapsed,
        /// the folder header middle when that folder is collapsed, otherwise the field's own
        /// middle.
        /// </summary>
        public void UpdateLinks()
        {

            Point p = Point.Empty;

            if (KeyFields != null)
            {
                foreach (TableFieldShape c in KeyFields.Entries)
                {
                    if (Collapsed)
                        p = new Point(0, this.Rectangle.Top + TableStyle.HeaderHeight / 2);
                    else
                         if (KeyFields.Collapsed)
                            p = new Point(0, KeyFields.Rectangle.Top + KeyFields.Rectangle.Height / 2);
                        else
                            p = new Point(0, c.Rectangle.Top + c.Rectangle.Height / 2);

                    c.UpdateLinks(p);
                }
            }

            if (NormalFields != null)
            {
                foreach (TableFieldShape c in NormalFields.Entries)
                {
                    if (Collapsed)
                        p = new Point(0, this.Rectangle.Top + TableStyle.HeaderHeight / 2);
                    else
                        if (NormalFields.Collapsed)
                            p = new Point(0, NormalFields.Rectangle.Top + NormalFields.Rectangle.Height / 2);
                        else
                            p = new Point(0, c.Rectangle.Top + c.Rectangle.Height / 2);

                    c.UpdateLinks(p);
                }
            }
        }

        protected override void UpdatePaintingMaterial()
        {
            base.UpdatePaintingMaterial();
        }

        /// <summary>
        /// The 5×5 box starting at p must lie entirely inside the shape; for a shape at X = 100,
        /// width 200, only p.X from 100 to 295 hits.
        /// </summary>
        public override bool Hit(Point p)
        {
            Rectangle r = new Rectangle(p, new Size(5, 5));

            return this.Rectangle.Contains(r);
        }

        /// <summary>
        /// Skips shapes outside the clip. Draws a rounded outline with 10 px corner radius (20×20
        /// arcs), an optional shadow offset by 5 px, a white fill, then a gradient over the header
        /// only, or over the whole box when collapsed. The text, children and connectors are drawn
        /// last, on top.
        /// </summary>
        public override void Paint(Graphics g)
        {
            if (!g.ClipBounds.IntersectsWith(this.Rectangle))
                return;

            g.SmoothingMode = SmoothingMode.HighQuality;

            if (IsSelected || Hovered)
                pen = mStyle.HighlightPen;
            else
                pen = mStyle.BorderPen;

            path = new GraphicsPath();
            path.AddArc(this.Rectangle.X, this.Rectangle.Y, 20, 20, -180, 90);
            path.AddLine(this.Rectangle.X + 10, this.Rectangle.Y, this.Rectangle.X + this.Rectangle.Width - 10, this.Rectangle.Y);
            path.AddArc(this.Rectangle.X + this.Rectangle.Width - 20, this.Rectangle.Y, 20, 20, -90, 90);
            path.AddLine(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + 10, this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + this.Rectangle.Height - 10);
            path.AddArc(this.Rectangle.X + this.Rectangle.Width - 20, this.Rectangle.Y + this.Rectangle.Height - 20, 20, 20, 0, 90);
            path.AddLine(this.Rectangle.X + this.Rectangle.Width - 10, this.Rectangle.Y + this.Rectangle.Height, this.Rectangle.X + 10, this.Rectangle.Y + this.Rectangle.Height);
            path.AddArc(this.Rectangle.X, this.Rectangle.Y + this.Rectangle.Height - 20, 20, 20, 90, 90);
            path.AddLine(this.Rectangle.X, this.Rectangle.Y + this.Rectangle.Height - 10, this.Rectangle.X, this.Rectangle.Y + 10);

            // The shadow is the outline region moved 5 px right and down, filled before the white
            // body so the body covers most of it.
            if (mStyle.EnableShadow)
            {
                darkRegion = new Region(path);
                darkRegion.Translate(5, 5);

                g.FillRegion(ArtPallet.ShadowBrush, darkRegion);
            }
            g.FillPath(Brushes.White, path);

            if (mCollapsed)
                using (gradientBrush = new LinearGradientBrush(this.Rectangle.Location, new Point(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + this.Rectangle.Height), mStyle.HeaderStyle.StartColor, mStyle.HeaderStyle.EndColor))
                {
                    gradientRegion = new Region(path);
                    g.FillRegion(gradientBrush, gradientRegion);
                }
            else
            {
                gradientPath = new GraphicsPath();
                gradientPath.AddArc(this.Rectangle.X + 1, this.Rectangle.Y + 1, 18, 18, -180, 90);
                gradientPath.AddLine(this.Rectangle.X + 11, this.Rectangle.Y + 1, this.Rectangle.X + this.Rectangle.Width - 11, this.Rectangle.Y + 1);
                gradientPath.AddArc(this.Rectangle.X + this.Rectangle.Width - 19, this.Rectangle.Y + 1, 18, 18, -90, 90);
                gradientPath.AddLine(this.Rectangle.X + this.Rectangle.Width - 1, this.Rectangle.Y + 50, this.Rectangle.X + 1, this.Rectangle.Y + 50);

                using (gradientBrush = new LinearGradientBrush(this.Rectangle.Location, new Point(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + 50), mStyle.HeaderStyle.StartColor, mStyle.HeaderStyle.EndColor))
                {
                    gradientRegion = new Region(gradientPath);
                    g.FillRegion(gradientBrush, gradientRegion);
                }
            }
            g.DrawPath(pen, path);

            // Text areas are recalculated on every paint: the title starts after the shape icon
            // plus margin and ends before the name/description icon, and the subtitle sits below
            // it.
            if (mShapeicon != null)
            {
                Point p = new Point(mShapeicon.Rectangle.Right + TableStyle.MargineTitle.Width, this.Rectangle.Top + TableStyle.MargineTitle.Height);
                mRectTitle = new Rectangle(p, new Size(mNameDescIcon.Rectangle.Left - p.X - TableStyle.MargineTitle.Width, TableStyle.TitleHeight));
                p = new Point(p.X, p.Y + mRectTitle.Height + TableStyle.MargineSubtitle.Height);
                mRectSubtitle = new Rectangle(p, new Size(mRectTitle.Width + 50, 20));
            }

            // Draws the computed Title property, not mTitle.
            g.DrawString(Title, ArtPallet.TitleFont, Brushes.Black, mRectTitle, sf);
            g.DrawString(mSubTitle, ArtPallet.DefaultFont, Brushes.Black, mRectSubtitle, sfSub);

            foreach (IShapeMaterial f in Children)
            {
                f.Paint(g);
            }

            for (int i = 0; i < Connectors.Count; i++)
                ((IPaintable)Connectors[i]).Paint(g);
        }

        /// <summary>
        /// Applies the collapsed state. Collapsed: header height, folders hidden, connectors moved
        /// to the shape's mid-height. Expanded: folders shown and height bodyHeight + 70.
        /// UpdateLinks runs in both cases.
        /// </summary>
        private void UpdateBody()
        {
            if (mCollapsed)
            {
                ((ShapeBase)this).Transform(this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Width, TableStyle.HeaderHeight);

                foreach (IShapeMaterial m in mFolders)
                {
                    m.Visible = false;
                }

                for (int i = 0; i < Connectors.Count; i++)
                {
                    Connectors[i].Point = new Point(Connectors[i].Point.X, this.Rectangle.Top + this.Rectangle.Height / 2);
                }
            }
            else
            {
                foreach (IShapeMaterial m in mFolders)
                {
                    m.Visible = true;
                }

                ((ShapeBase)this).Transform(this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Width, bodyHeight + 60 + 10);
            }
            UpdateLinks();
        }



        /// <summary>
        /// Setting this only stores the flag; Collapse and Expand also relayout and repaint.
        /// </summary>
        public bool  Collapsed
        {
            get { return mCollapsed; }
            set  {mCollapsed = value;}
        }

        /// <summary>
        /// Relayouts only when the body type is List.
        /// </summary>
        private void mList_OnItemAdded(object sender, CollectionEventArgs<ClassShapeItem> e)
        {
            if (mBodyType == BodyType.List)
                UpdateBody();
        }

        public ClassShapeItemCollection List
        {
            get { return mList; }
        }

        #region ITableShape members

        /// <summary>
        /// The checkbox icon goes into Children so that it is painted and moved with the shape; the
        /// field shape itself lives in the folder.
        /// </summary>
        public void AddFieldMatrial(CollectionBase<IShapeMaterial> Entries, TableFieldShape colMatrial)
        {
            Children.Add(colMatrial.CheckBoxIcon);
            Entries.Add(colMatrial);
        }

        /// <summary>
        /// Reverse of AddFieldMatrial; both the checkbox icon and the entry are removed.
        /// </summary>
        public void RemoveFieldMatrial(CollectionBase<IShapeMaterial> Entries, TableFieldShape colMatrial)
        {
            Children.Remove(colMatrial.CheckBoxIcon);
            Entries.Remove(colMatrial);
        }

        #endregion

        public string SubTitle
        {
            get { return mSubTitle; }
            set
            {
                // Repaints so the new subtitle appears.
                mSubTitle = value;
                Invalidate();
            }
        }

        public string FreeText
        {
            get { return textMaterial.Text; }
            set { textMaterial.Text = value; }
        }

        /// <summary>
        /// Yields "Name(Owner)", or "Name(Owner)-Alias" when AliasCustom is non-empty; for example,
        /// ORDERS, dbo and o give "ORDERS(dbo)-o". The setter stores mTitle, which the getter does
        /// not read.
        /// </summary>
        public string Title
        {
            get
            {
                String s = String.Format("{0}({1})", Info.Name, Info.Owner);
                if (Info.AliasCustom != null && Info.AliasCustom.Length > 0)
                    s = String.Format("{0}({1})-{2}", Info.Name, Info.Owner, Info.AliasCustom);
                return s;
            }
            set
            {
                mTitle = value;
            }
        }

        /// <summary>
        /// Reads and writes textMaterial only when BodyType is FreeText; otherwise it returns empty
        /// and ignores assignments.
        /// </summary>
        public override string Text
        {
            get
            {
                if (BodyType == BodyType.FreeText)
                    return textMaterial.Text;
                else
                    return string.Empty;
            }
            set
            {
                if (BodyType == BodyType.FreeText)
                    textMaterial.Text = value;
            }
        }


        public BodyType BodyType { get { return mBodyType; } set { mBodyType = value; } }
        /// <summary>
        /// Collapses, relayouts and repaints; unlike Expand, no event is raised.
        /// </summary>
        public void Collapse()
        {
            mCollapsed = true;
            UpdateBody();
            Invalidate();
        }
        /// <summary>
        /// Expands, relayouts, repaints and then raises OnExpand with the new rectangle.
        /// </summary>
        public void Expand()
        {
            mCollapsed = false;

            UpdateBody();
            Invalidate();

            if (OnExpand != null)
                OnExpand(this, Rectangle);
        }


        #region Serialization

        public string Serialize()
        {            
            return string.Empty;   
        }
        #endregion


        #region IXmlSerializable Members

        /// <summary>
        /// Writes the bounds, the collapsed flags of the shape and both folders, and the display
        /// order. Both folders must exist, since they are dereferenced.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {


            writer.WriteElementString("Rectangle", Rectangle.ToString());
            writer.WriteElementString("Collapsed", mCollapsed.ToString());
            writer.WriteElementString("KeyFolderCollapsed", mKeyFields.Collapsed.ToString());
            writer.WriteElementString("NormalFolderCollapsed", mNormalFields.Collapsed.ToString());
            writer.WriteElementString("DisplayOrder", FieldDisplayOrder.ToString());
        }

        #endregion


        public Color HeadColor { get { return mStyle.HeaderStyle.StartColor; } }

        /// <summary>
        /// Creates an empty folder on first access if none exists; a folder created this way is not
        /// added to Folders or Children.
        /// </summary>
        public FolderMaterial KeyFields { get { if (mKeyFields == null) mKeyFields = new FolderMaterial("Key Fields"); return mKeyFields; } }

        public FolderMaterial NormalFields { get { if (mNormalFields == null) mNormalFields = new FolderMaterial("Fields"); ; return mNormalFields; } }

        public CollectionBase<FolderMaterial> Folders { get { return mFolders; } internal set { mFolders = value; } }

        public override string EntityName { get { return "Table Shape"; } }


        /// <summary>
        /// The getter returns "Name Description" from mInfo, or "Undefined" without metadata; the
        /// setter stores a value the getter does not use.
        /// </summary>
        public string TooltipText
        {
            get
            {
                return (mInfo == null) ? "Undefined" :
                    String.Format("{0} {1}", mInfo.Name, mInfo.Description);
            }
            set { mTooltipText = value; }
        }
    }
}
