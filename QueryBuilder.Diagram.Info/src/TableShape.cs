/*
 * Draws a database table as a rounded diagram box with a gradient header, a row of icons and two
 * folders of field shapes: key fields first, then the remaining fields. It also keeps each field's
 * link connectors lined up as the box moves, collapses or resizes its folders. The TableInfo
 * constructor builds everything and registers the shape as info.Shape. Folder changes restack the
 * folders and recompute bodyHeight, then call UpdateBody. UpdateBody calls Transform, which
 * derives the real height from bodyHeight and mCollapsed, and then calls UpdateLinks. Check and
 * double-click events from the field shapes are raised again with the table shape as sender.
 * WriteXml persists the box position and its collapse and display-order state.
 */
using System;
using System.Collections.Generic;
using QB.Diagramming.Core;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QueryBuilder.Diagram.Info
{
    public class TableShape : ComplexShapeBase, IEntity, ITableShape, IDisposable
    {
        private string mTooltipText;
        private TableStyle mStyle;
        /// <summary>
        /// Raised at the end of a successful Move, carrying the new rectangle.
        /// </summary>
        public delegate void EventMove(object sender, Rectangle rectangle);
        public event EventMove OnMove;
        public delegate void EventExpand(object sender, Rectangle rectangle);
        public event EventExpand OnExpand;
        /// <summary>
        /// Raised near the start of Transform, before base.Transform runs, so the rectangle it
        /// carries is still the old one.
        /// </summary>
        public delegate void EventTransform(object sender, Rectangle rectangle);
        public event EventTransform OnTransform;
        public event EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChange;
        public event EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClick;
        private SwitchIconMaterialEx mNameDescIcon;      
        private SwitchIconMaterialEx mAllChecked;
        private SwitchIconMaterialEx xicon;
        private ClickableIconMaterial mShapeicon;
        private Pen pen;
        /// <summary>
        /// Sum of each folder's height plus 3 px; Transform adds 60 + 10 to this to get the
        /// expanded box height.
        /// </summary>
        private int bodyHeight;
        private BodyType mBodyType = BodyType.None;
        private bool mCollapsed = false;
        private string mTitle;
        /// <summary>
        /// Set in Paint and read by MouseHover, so hovering before the first paint tests an empty
        /// rectangle.
        /// </summary>
        private Rectangle mRectTitle;
        private string mSubTitle;
        private Rectangle mRectSubtitle;
        private LabelMaterial textMaterial;
        private ClassShapeItemCollection mList = new ClassShapeItemCollection();
        StringFormat sf = StringFormat.GenericDefault;
        StringFormat sfSub = StringFormat.GenericTypographic;
        /// <summary>
        /// List order is stacking order: folders_OnFolderChanged places each folder 10 px below the
        /// bottom of the one before it.
        /// </summary>
        private CollectionBase<FolderMaterial> mFolders = new CollectionBase<FolderMaterial>();        
        /// <summary>
        /// Rebuilt on every Paint call from the current Rectangle.
        /// </summary>
        private GraphicsPath path;
        private GraphicsPath gradientPath;
        private Region darkRegion;
        private Region gradientRegion;
        private Brush gradientBrush;
        private TableInfo mInfo;               
        private FolderMaterial mKeyFields;
        private FolderMaterial mNormalFields;
        private enDisplayOrder mFieldDisplayOrder;

        /// <summary>
        /// These two constructors run only the empty Init, so they build no icons, style or
        /// folders; only the TableInfo constructor runs InitTableShape.
        /// </summary>
        public TableShape(IModel model) : base(model) { Init(); }
        public TableShape() { Init(); }
        /// <summary>
        /// The display order is set before InitTableShape so every field shape created there picks
        /// it up. mInfo is assigned first because CreateShapeIcon and CreateXpansionIcon read
        /// mInfo.TableType, not the info argument.
        /// </summary>
        public TableShape(TableInfo info)
        {
            mFieldDisplayOrder = DiagramOption.FieldDisplayOrder;
            mInfo = info;
            InitTableShape(mInfo);
            mInfo.Shape = this;
            Rectangle rec = info.InfoRectangle;
            // An empty stored rectangle keeps the minimum-size layout InitTableShape produced at
            // 0,0.
            if (!info.InfoRectangle.IsEmpty)
            {
                this.Transform(info.InfoRectangle);
            }
        }

        /// <summary>
        /// Drops references to icons, folders, paths and info, clears the bitmaps of the shape and
        /// expansion icons, and empties Children before the base class disposes.
        /// </summary>
        public void Dispose()
        {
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
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    Children[i] = null;
                }
                Children.Clear();
            }
            base.Dispose();
        }
        public enDisplayOrder FieldDisplayOrder
        {
            get { return mFieldDisplayOrder; }
            // Pushes the new order to each field shape reached through mInfo.Fields; fields whose
            // Shape is null are skipped.
            set
            {
                mFieldDisplayOrder = value; 
                foreach (TableFieldInfo tfi in mInfo.Fields)
                {
                    if (tfi.Shape != null) tfi.Shape.DisplayOrder = mFieldDisplayOrder;
                }
                
            }
        }
        /// <summary>
        /// Builds the title, icons and both folders from info. CreateShapeIcon must run before
        /// CreateXpansionIcon because the check-all icon is placed under the shape icon. Calling it
        /// again reuses existing folders but clears their entries.
        /// </summary>
        public void InitTableShape(TableInfo info)
        {
            // The style is chosen once from the table type and kept for the life of the shape.
            if (mStyle == null) mStyle = new TableStyle(info.TableType);
            // The first folder's header starts 55 px below the top of the box, under the title
            // area.
            int y = Rectangle.Y + 55;
            Name = info.Name;
            mTitle = info.Name;
            mSubTitle = info.Description;
            Resizable = false;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sfSub.Trimming = StringTrimming.EllipsisCharacter;
            CreateShapeIcon();
            CreateXpansionIcon();
            // Gives the box the minimum width at 0,0 so the folder rectangles below can be
            // computed from Rectangle.
            Transform(0, 0, TableStyle.MinimumSize.Width, TableStyle.MinimumSize.Height);
            
            if (mKeyFields != null) mKeyFields.Entries.Clear();
            else mKeyFields = new FolderMaterial("Key Fields");
            mKeyFields.Collapsed = false;
            foreach (TableFieldInfo cInfo in info.KeyFields)
            {
                // Key field shapes are built with the extra true argument and a checkbox, unlike
                // the other field shapes below.
                TableFieldShape colMatrial = new TableFieldShape(cInfo, true);
                colMatrial.CheckBox = true;
                colMatrial.Visible = true;
                colMatrial.DisplayOrder = mFieldDisplayOrder;
                colMatrial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                colMatrial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                AddFieldMatrial(mKeyFields.Entries, colMatrial);
            }
            mKeyFields.OnFolderChanged += new EventHandler<RectangleEventArgs>(folders_OnFolderChanged);
            mKeyFields.Transform(new Rectangle(Rectangle.X + 5, y, Rectangle.Width - 10, 16));
            // The key folder starts hidden; UpdateBody later sets every folder's visibility from
            // the collapse state.
            mKeyFields.Visible = false;
            mKeyFields.ShowLines = false;
            mFolders.Add(mKeyFields);
            Children.Add(mKeyFields);

            // 55 + 16 + 10 places the Fields folder 10 px under a 16 px key folder header, the
            // same spacing folders_OnFolderChanged uses. For example, with Y = 0 the key folder
            // spans 55 to 71 and Fields starts at 81.
            y = Rectangle.Y + 55 + 16 + 10;                      
            if (mNormalFields != null) mNormalFields.Entries.Clear();
            else mNormalFields = new FolderMaterial("Fields");
            mNormalFields.Collapsed = false;
            foreach (TableFieldInfo cInfo in info.Fields)
            {
                // A field whose Code is in info.KeyFields already sits in the key folder, and
                // calculated fields are held back for the next loop.
                if (info.KeyFields.Contains(cInfo.Code)) continue;
                if (cInfo.DataType == enDataType.calc)
                {
                    continue;
                }
                TableFieldShape colMatrial = new TableFieldShape(cInfo);
                colMatrial.Visible = true;
                colMatrial.DisplayOrder = mFieldDisplayOrder;
                colMatrial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                colMatrial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                AddFieldMatrial(mNormalFields.Entries, colMatrial);
            }

            // The second pass appends calculated fields after all plain fields, so they always
            // list last in the Fields folder.
            foreach (TableFieldInfo cInfo in info.Fields)
            {
                if (cInfo.DataType == enDataType.calc)
                {                    
                    TableFieldShape colMatrial = new TableFieldShape(cInfo);
                    colMatrial.Visible = true;
                    colMatrial.DisplayOrder = mFieldDisplayOrder;
                    colMatrial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                    colMatrial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                    AddFieldMatrial(mNormalFields.Entries, colMatrial);
                }
            }
            mNormalFields.OnFolderChanged += new EventHandler<RectangleEventArgs>(folders_OnFolderChanged);
            mNormalFields.Transform(new Rectangle(Rectangle.X + 5, y, Rectangle.Width - 10, 16));
            mNormalFields.Visible = true;
            mNormalFields.ShowLines = false;
            mFolders.Add(mNormalFields);
            Children.Add(mNormalFields);

            // Adds to the current bodyHeight rather than resetting it; two 16 px folders add 38.
            foreach (FolderMaterial folder in mFolders) bodyHeight += folder.Rectangle.Height + 3;
            // FreeText and Text read this label, so it must exist before either is used.
            textMaterial = new LabelMaterial();
        }

        /// <summary>
        /// Forwards the event with this table shape as sender, so listeners need not know about the
        /// individual field shapes.
        /// </summary>
        public void colMaterial_OnFieldDoubleClick(object sender, FieldDoubleClickEventArgs e)
        {
            if (OnFieldDoubleClick != null) OnFieldDoubleClick(this, e);
        }
       
        public void colMaterial_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs fieldInfo)
        {
            if (OnFieldStateChange != null) OnFieldStateChange(this, fieldInfo);
        }
       
        private void Init()
        {
        }

        /// <summary>
        /// Places the expand/collapse icon at the top right and the name/description icon just left
        /// of it, so xicon must exist first. The check-all icon goes 5 px below mShapeicon, which
        /// needs CreateShapeIcon to have run.
        /// </summary>
        private void CreateXpansionIcon() {
            xicon = new SwitchIconMaterialEx(SwitchIconType.UpDown, mInfo.TableType.ToString());
            xicon.Collapsed = false;
            xicon.Transform(new Rectangle(new Point(Rectangle.Right - (TableStyle.MargineCollapse.Width + xicon.Icon.Size.Width), Rectangle.Y + TableStyle.MargineCollapse.Height), xicon.Icon.Size));
            xicon.Gliding = false;
            xicon.OnExpand += new System.EventHandler(xicon_OnExpand);
            xicon.OnCollapse += new System.EventHandler(xicon_OnCollapse);
            Children.Add(xicon);
            
            // This icon switches how field shapes label themselves: its expand state selects names
            // and its collapse state selects descriptions.
            mNameDescIcon = new SwitchIconMaterialEx(SwitchIconType.UpDown, "desc.png", "name.png");
            mNameDescIcon.Transform(new Rectangle(new Point(this.xicon.Rectangle.Left - (TableStyle.MargineNameDesc.Width + mNameDescIcon.Icon.Size.Width), Rectangle.Y + TableStyle.MargineNameDesc.Height), mNameDescIcon.Icon.Size));
            mNameDescIcon.Gliding = false;
            mNameDescIcon.OnExpand += new System.EventHandler(this.NameDesc_OnExpand);
            mNameDescIcon.OnCollapse += new System.EventHandler(this.NameDesc_OnCollapse);
            Children.Add(mNameDescIcon);
         
            // This icon toggles the checked state of every field at once through
            // AllChecked_OnExpand and AllChecked_OnCollapse.
            mAllChecked = new SwitchIconMaterialEx(SwitchIconType.UpDown, "uncheck.png", "check.png");
            mAllChecked.Transform(new Rectangle(new Point(mShapeicon.Rectangle.X, mShapeicon.Rectangle.Bottom + 5), mAllChecked.Icon.Size));
            mAllChecked.Gliding = false;
            mAllChecked.OnExpand += new System.EventHandler(AllChecked_OnExpand);
            mAllChecked.OnCollapse += new System.EventHandler(AllChecked_OnCollapse);
            Children.Add(mAllChecked);       
        }       
        private void CreateShapeIcon()
        {
            mShapeicon = new ClickableIconMaterial();
            // The bitmap name comes from the table type, so each TableType value needs a matching
            // .png resource or construction throws.
            mShapeicon.Icon = ResourceHelper.GetBitmap(mInfo.TableType.ToString()+".png");
            if (mShapeicon.Icon == null) throw new InconsistencyException("The icon resource of the class shape could not be found.");
            mShapeicon.Transform( new Rectangle(new Point(this.Rectangle.X + TableStyle.MargineShapeIcon.Width, Rectangle.Y + TableStyle.MargineShapeIcon.Height), mShapeicon.Icon.Size));
            mShapeicon.Gliding = false;
            Children.Add(mShapeicon);            
        }

        /// <summary>
        /// Restacks the folders after one changes size, recomputes bodyHeight, and repositions the
        /// sender folder's entry connectors. It then relayouts the box. The event args are never
        /// read, so ExpandAll and UpdateEx pass null.
        /// </summary>
        void folders_OnFolderChanged(object sender, RectangleEventArgs e)
        {
            if (mFolders.Count == 0) return;
            bodyHeight = 0;
            if (mFolders.Count > 1)
            {
                // The first folder keeps its position; each later folder is placed 10 px below the
                // previous bottom, inset 5 px on both sides.
                for (int i = 1; i < mFolders.Count; i++)
                {
                    mFolders[i].Transform(new Rectangle(Rectangle.X + 5, mFolders[i - 1].Rectangle.Bottom + 10, Rectangle.Width - 10, 16));
                }
            }
            foreach (FolderMaterial folder in mFolders) bodyHeight += folder.Rectangle.Height + 3;

            FolderMaterial f = (FolderMaterial)sender;
            Point p = Point.Empty;
            // For each entry, connector y comes from the entry's own middle when the folder is
            // collapsed and from the folder header's middle otherwise. x is the box's left or
            // right edge.
            foreach (TableFieldShape shape in f.Entries)
            {
                if (f.Collapsed) p = new Point(this.Rectangle.Left, shape.Rectangle.Top + shape.Rectangle.Height / 2);
                else p = new Point(this.Rectangle.Left, f.Rectangle.Top + f.Rectangle.Height / 2);

                if (shape.LeftConnector != null)
                {
                    p.X = this.Rectangle.Left;
                    shape.LeftConnector.Point = p;
                }
                if (shape.RightConnector != null)
                {
                    p.X = this.Rectangle.Right;
                    shape.RightConnector.Point = p;
                }
            }
            UpdateBody();
            // A zero offset re-transforms the children in place, repaints, updates links and
            // raises OnMove. Move rejects positions not strictly positive, so at X = 0 or Y = 0
            // nothing after that check happens.
            this.Move(new Point(0, 0));
        }

        /// <summary>
        /// Expands the box, then reruns the folder layout for each folder so stacking and
        /// connectors match the expanded body.
        /// </summary>
        public void ExpandAll()
        {
            Expand();
            for (int i = 0; i < Folders.Count; i++)
            {
                folders_OnFolderChanged(Folders[i], null);
            }
        }        
        private void xicon_OnCollapse(object sender, EventArgs e)
        {
            Collapse();
        }
        private void xicon_OnExpand(object sender, EventArgs e)
        {
            Expand();
        }
        private void NameDesc_OnExpand(object sender, EventArgs e) {
            FieldDisplayOrder = enDisplayOrder.dispName;
        }
        private void NameDesc_OnCollapse(object sender, EventArgs e) {
            FieldDisplayOrder = enDisplayOrder.dispDescription;
        }
        /// <summary>
        /// Checks every field shape in both folders, in its info and its display, and raises a
        /// single OnFieldStateChange listing all affected fields. A null or empty folder is
        /// skipped.
        /// </summary>
        private void AllChecked_OnExpand(object sender, EventArgs e) {
            TableFieldInfoStatusChangeEventArgs args = new TableFieldInfoStatusChangeEventArgs();
            args.TableFields = new List<TableFieldInfo>();
            if ((mKeyFields != null) && (mKeyFields.Entries != null) && (mKeyFields.Entries.Count > 0)) {
                foreach (IShapeMaterial shapeMaterial in mKeyFields.Entries) {
                    if (shapeMaterial is TableFieldShape) {
                        ((TableFieldShape)shapeMaterial).Info.Checked = true;
                        ((TableFieldShape)shapeMaterial).setChecked(true);
                        args.TableFields.Add(((TableFieldShape)shapeMaterial).Info);
                    }
                }
            }

            if ((mNormalFields != null) && (mNormalFields.Entries != null) && (mNormalFields.Entries.Count > 0)) {
                foreach (IShapeMaterial shapeMaterial in mNormalFields.Entries) {
                    if (shapeMaterial is TableFieldShape) {
                        ((TableFieldShape)shapeMaterial).Info.Checked = true;
                        ((TableFieldShape)shapeMaterial).setChecked(true);
                        args.TableFields.Add(((TableFieldShape)shapeMaterial).Info);
                    }
                }
            }            
            if (OnFieldStateChange!=null) OnFieldStateChange(this, args);
        }
        /// <summary>
        /// Mirror of AllChecked_OnExpand that unchecks every field and reports them all in one
        /// event.
        /// </summary>
        private void AllChecked_OnCollapse(object sender, EventArgs e) {
            TableFieldInfoStatusChangeEventArgs args = new TableFieldInfoStatusChangeEventArgs();
            args.TableFields = new List<TableFieldInfo>();
            if ((mKeyFields != null) && (mKeyFields.Entries != null) && (mKeyFields.Entries.Count > 0)) {
                foreach (IShapeMaterial shapeMaterial in mKeyFields.Entries) {
                    if (shapeMaterial is TableFieldShape) {
                        ((TableFieldShape)shapeMaterial).Info.Checked = false;
                        ((TableFieldShape)shapeMaterial).setChecked(false);
                        args.TableFields.Add(((TableFieldShape)shapeMaterial).Info);
                    }
                }
            }

            if ((mNormalFields != null) && (mNormalFields.Entries != null) && (mNormalFields.Entries.Count > 0)) {
                foreach (IShapeMaterial shapeMaterial in mNormalFields.Entries) {
                    if (shapeMaterial is TableFieldShape) {
                        ((TableFieldShape)shapeMaterial).Info.Checked = false;
                        ((TableFieldShape)shapeMaterial).setChecked(false);
                        args.TableFields.Add(((TableFieldShape)shapeMaterial).Info);
                    }
                }
            }            
            if (OnFieldStateChange != null) OnFieldStateChange(this, args);
        }

        /// <summary>
        /// A field with KeyPosition above 0 goes to the key folder, any other to Fields. Layout is
        /// not refreshed here; UpdateEx reruns the folder handler for every folder.
        /// </summary>
        public void AddFieldEx(TableFieldInfo item)
        {
            TableFieldShape colMatrial = new TableFieldShape(item);
            colMatrial.CheckBox = true;
            colMatrial.Visible = true;
            colMatrial.DisplayOrder = mFieldDisplayOrder;
            colMatrial.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
            colMatrial.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
            if (item.KeyPosition > 0)
                this.AddFieldMatrial(mKeyFields.Entries, colMatrial);
            else
                this.AddFieldMatrial(mNormalFields.Entries, colMatrial);
        }
        public void RemoveFieldEx(TableFieldInfo item)
        {
            // Unsubscribing with new delegate instances works because delegates compare equal by
            // target and method.
            if (item.Shape != null)
            {
                item.Shape.OnFieldStateChange -= new EventHandler<TableFieldInfoStatusChangeEventArgs>(colMaterial_OnFieldStateChange);
                item.Shape.OnFieldDoubleClick -= new EventHandler<FieldDoubleClickEventArgs>(colMaterial_OnFieldDoubleClick);
                if (item.KeyPosition > 0)
                    this.RemoveFieldMatrial(KeyFields.Entries, item.Shape);
                else
                    this.RemoveFieldMatrial(NormalFields.Entries, item.Shape);
            }
            // Relayout runs even when the field had no shape to remove.
            UpdateBody();
        }
        public void UpdateEx()
        {
            for (int i = 0; i < Folders.Count; i++)
            {
                folders_OnFolderChanged(Folders[i], null);
            }
        }

        public TableInfo Info {
            get { return mInfo; }
        }

        public string TooltipText
        {
            // Built from the info's name and description each time it is read.
            get { 
                if (mInfo != null)
                    return string.Format("{0} {1}",mInfo.Name, mInfo.Description); 
                else return "Undefined";
            }
            set { mTooltipText = value; }
        }

        /// <summary>
        /// Created on first access if missing, so this never returns null; a folder created here is
        /// not added to mFolders or Children.
        /// </summary>
        public FolderMaterial KeyFields
        {
            get {
                if (mKeyFields == null) mKeyFields = new FolderMaterial("Key Fields");
                return mKeyFields; 
            }            
        }

        public FolderMaterial NormalFields
        {
            get
            {
                if (mNormalFields == null) mNormalFields = new FolderMaterial("Fields");
                return mNormalFields;
            }
        }

        public Color HeadColor
        {
            get { return mStyle.HeaderStyle.StartColor; }
        }     
        public override string EntityName
        {
            get { return "Table Shape"; }
        }

        /// <summary>
        /// Clamps the size to TableStyle.MinimumSize and moves the right-hand icons when the width
        /// changes. The height argument is then replaced: 50 when collapsed, else bodyHeight + 70.
        /// For example, bodyHeight 38 gives a height of 108.
        /// </summary>
        public override void Transform(int x, int y, int width, int height)
        {

            if (width < TableStyle.MinimumSize.Width) width = TableStyle.MinimumSize.Width;
            if (height < TableStyle.MinimumSize.Height) height = TableStyle.MinimumSize.Height;

            if (Rectangle.Width != width)
            {
                if (xicon != null)
                    xicon.Transform(new Rectangle(x + width - (TableStyle.MargineCollapse.Width + xicon.Icon.Size.Width), y + TableStyle.MargineCollapse.Height, xicon.Icon.Size.Width, xicon.Icon.Size.Height));
                
                if (mNameDescIcon!=null && xicon!=null) mNameDescIcon.Transform(new Rectangle(new Point(this.xicon.Rectangle.Left - (TableStyle.MargineNameDesc.Width + mNameDescIcon.Icon.Size.Width), Rectangle.Y + TableStyle.MargineNameDesc.Height), mNameDescIcon.Icon.Size));                
            }

            if (OnTransform != null) OnTransform(this, Rectangle);
            // A negative x or y stops here, after OnTransform has fired and the icons may already
            // have moved, leaving the box rectangle unchanged.
            if (x < 0 || y < 0) return;
            if (Collapsed)
            {
                height = 50;
            }
            else
            {
                height = bodyHeight + 60 + 10;
            }
            base.Transform(x, y, width, height);
            UpdateLinks();
        }
        public BodyType BodyType
        {
            get { return mBodyType; }
            set { mBodyType = value; }
        }
        /// <summary>
        /// Repaints the box plus a connector-width margin. With ConnectorWidth 4 and X = 100, Width
        /// = 200, the offset gives X = 96, and the inflate by 8 per side gives X = 88, Width = 216.
        /// The area covered is 88 to 304.
        /// </summary>
        public override void Invalidate()
        {
            Rectangle r = Rectangle;
            r.Offset(-DiagramOption.ConnectorWidth, -DiagramOption.ConnectorWidth);
            r.Inflate(DiagramOption.ConnectorWidth * 2, DiagramOption.ConnectorWidth * 2);
            if (Model != null)
                Model.RaiseOnInvalidateRectangle(r);
        }
        /// <summary>
        /// Sets the flag and relayouts; assigning Collapsed directly only sets the flag without
        /// relayout or repaint.
        /// </summary>
        public void Collapse()
        {
            mCollapsed = true;
            UpdateBody();
            Invalidate();
        }
        /// <summary>
        /// OnExpand fires after relayout, so it carries the expanded rectangle.
        /// </summary>
        public void Expand() {
            mCollapsed = false;            
            UpdateBody();
            Invalidate();
            if (OnExpand != null) OnExpand(this, Rectangle);
        }

        public bool Collapsed
        {
            get { return mCollapsed; }
            set { mCollapsed = value; }
        }

        public ClassShapeItemCollection List
        {
            get { return mList; }
        }

        public string SubTitle
        {
            get { return mSubTitle; }
            set { mSubTitle = value; Invalidate(); }
        }

        public string FreeText
        {
            get { return textMaterial.Text; }
            set { textMaterial.Text = value; }
        }

        /// <summary>
        /// Composed from the info on every read as Name(Owner), with -Alias appended when a custom
        /// alias is set; for example "ORDERS(dbo)-o". The setter stores mTitle, which MouseHover
        /// uses instead.
        /// </summary>
        public string Title
        {
            get
            {
                string title = string.Format("{0}({1})", Info.Name, Info.Owner);
                if (Info.AliasCustom != null && Info.AliasCustom.Length > 0)
                    title = string.Format("{0}({1})-{2}", Info.Name, Info.Owner, Info.AliasCustom);
                return title;
            }
            set { mTitle = value; }
        }

        /// <summary>
        /// Only a FreeText body exposes the label text; in any other body type reads return empty
        /// and writes are ignored.
        /// </summary>
        public override string Text
        {
            get
            {
                if (BodyType == BodyType.FreeText) return textMaterial.Text;
                else return string.Empty;
            }
            set
            {
                if (BodyType == BodyType.FreeText) textMaterial.Text = value;
            }
        }

        /// <summary>
        /// p is an offset, not a target. The new position must have both coordinates strictly
        /// positive, otherwise nothing moves or repaints. For example, at (10, 10) an offset of
        /// (-10, 5) gives x = 0 and is rejected. Children are shifted by the same offset, and
        /// bodyHeight is untouched because base.Transform is not called.
        /// </summary>
        public override void Move(Point p)
        {
            // The old area, grown 20 px each side, is repainted so no trace of the box remains
            // where it was.
            Rectangle Translated = mRectangle;
            Translated.Inflate(20, 20);            
            int x = this.mRectangle.X + p.X;
            int y = this.mRectangle.Y + p.Y;
            if (x > 0 && y > 0)
            {
                this.mRectangle.X = x;
                this.mRectangle.Y = y;
            }
            else
            {
                return;
            }
            base.Invalidate(Translated);
            Invalidate();

            Rectangle rect;
            foreach (IShapeMaterial shapeMaterial in Children)
            {                
                rect = shapeMaterial.Rectangle;
                rect.Offset(p.X, p.Y);
                shapeMaterial.Transform(rect);
            }            
            UpdateLinks();
            if (OnMove != null) OnMove(this, Rectangle);
        }
        public override void MouseHover(MouseEventArgs e)
        {
            base.MouseHover(e);
            Model.SendToFront(this);
            // A 10 × 10 square at the cursor is tested against the title and subtitle rectangles
            // computed in Paint.
            if (!Rectangle.Intersect(mRectTitle, new Rectangle(e.Location, new Size(10, 10))).IsEmpty)
            {
                Selection.RaiseOnStatusTargetChanged(this, mTitle, mSubTitle, new Point(e.X, e.Y));
            }
            else if (!Rectangle.Intersect(mRectSubtitle, new Rectangle(e.Location, new Size(10, 10))).IsEmpty)
            {
                Selection.RaiseOnStatusTargetChanged(this, mTitle, mSubTitle, new Point(e.X, e.Y));
            }
        }
        public void SendToFront()
        {
            Model.SendToFront(this);
        }        
        /// <summary>
        /// Gives each field shape the y its links should attach to. Whole box collapsed: header
        /// middle. Folder collapsed: folder header middle. Otherwise: the field's own middle.
        /// KeyFields and NormalFields never return null, so both loops always run.
        /// </summary>
        public void UpdateLinks()
        {
            Point p = Point.Empty;
            if (KeyFields != null)
            {
                foreach (TableFieldShape shape in KeyFields.Entries)
                {
                    if (mCollapsed)
                        p = new Point(0, this.Rectangle.Top + TableStyle.HeaderHeight / 2);
                    else
                    {
                        if (KeyFields.Collapsed)
                            p = new Point(0, KeyFields.Rectangle.Top + KeyFields.Rectangle.Height / 2);
                        else
                            p = new Point(0, shape.Rectangle.Top + shape.Rectangle.Height / 2);
                    }
                    shape.UpdateLinks(p);
                }
            }
            if (NormalFields != null)
            {
                foreach (TableFieldShape shape in NormalFields.Entries)
                {
                    if (mCollapsed)
                        p = new Point(0, this.Rectangle.Top + TableStyle.HeaderHeight / 2);
                    else
                    {
                        if (NormalFields.Collapsed)
                            p = new Point(0, NormalFields.Rectangle.Top + NormalFields.Rectangle.Height / 2);
                        else
                            p = new Point(0, shape.Rectangle.Top + shape.Rectangle.Height / 2);
                    }
                    shape.UpdateLinks(p);
                }
            }
        }

        protected override void UpdatePaintingMaterial()
        {
            base.UpdatePaintingMaterial();
        }
        /// <summary>
        /// True only when a 5 × 5 square at p fits fully inside the box. For a box spanning X 0 to
        /// 100, p.X = 95 hits, since 95 + 5 ≤ 100, but p.X = 96 misses.
        /// </summary>
        public override bool Hit(Point p)
        {
            Rectangle r = new Rectangle(p, new Size(5, 5));
            return this.Rectangle.Contains(r);
        }

        /// <summary>
        /// Paints in a fixed order: shadow, white body, gradient, outline, texts, child icons and
        /// folders, then connectors, so connectors end up on top.
        /// </summary>
        public override void Paint(Graphics g)
        {
            if (!g.ClipBounds.IntersectsWith(Rectangle))
                return;
            g.SmoothingMode=SmoothingMode.HighQuality;
            
            if (IsSelected || Hovered) pen = mStyle.HighlightPen;
            else pen = mStyle.BorderPen;
                        

            path = new System.Drawing.Drawing2D.GraphicsPath();
            //Draw outline path.
            path.AddArc(this.Rectangle.X, this.Rectangle.Y, 20, 20, -180, 90);
            path.AddLine(this.Rectangle.X + 10, this.Rectangle.Y, this.Rectangle.X + this.Rectangle.Width - 10, this.Rectangle.Y);
            path.AddArc(this.Rectangle.X + this.Rectangle.Width - 20, this.Rectangle.Y, 20, 20, -90, 90);
            path.AddLine(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + 10, this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + this.Rectangle.Height - 10);
            path.AddArc(this.Rectangle.X + this.Rectangle.Width - 20, this.Rectangle.Y + this.Rectangle.Height - 20, 20, 20, 0, 90);
            path.AddLine(this.Rectangle.X + this.Rectangle.Width - 10, this.Rectangle.Y + this.Rectangle.Height, this.Rectangle.X + 10, this.Rectangle.Y + this.Rectangle.Height);
            path.AddArc(this.Rectangle.X, this.Rectangle.Y + this.Rectangle.Height - 20, 20, 20, 90, 90);
            path.AddLine(this.Rectangle.X, this.Rectangle.Y + this.Rectangle.Height - 10, this.Rectangle.X, this.Rectangle.Y + 10);
            if (mStyle.EnableShadow)
            {
                darkRegion = new Region(path);
                darkRegion.Translate(5, 5);
                g.FillRegion(ArtPallet.ShadowBrush, darkRegion);
            }
            g.FillPath(Brushes.White, path);
            if (mCollapsed) //Fill all the body of the shape with gradient.
            {
                using (gradientBrush = new LinearGradientBrush(this.Rectangle.Location, new Point(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + this.Rectangle.Height), mStyle.HeaderStyle.StartColor, this.mStyle.HeaderStyle.EndColor))
                {
                    gradientRegion = new Region(path);
                    g.FillRegion(gradientBrush, gradientRegion);
                }
            }
            else //Fill the header of the shape with gradient.
            {
                // The header gradient path is inset 1 px inside the outline and runs down to 50 px
                // from the top, matching the collapsed height Transform uses.
                gradientPath = new GraphicsPath();
                gradientPath.AddArc(this.Rectangle.X + 1, this.Rectangle.Y + 1, 18, 18, -180, 90);
                gradientPath.AddLine(this.Rectangle.X + 11, this.Rectangle.Y + 1, this.Rectangle.X + this.Rectangle.Width - 11, this.Rectangle.Y + 1);
                gradientPath.AddArc(this.Rectangle.X + this.Rectangle.Width - 19, this.Rectangle.Y + 1, 18, 18, -90, 90);
                gradientPath.AddLine(this.Rectangle.X + this.Rectangle.Width - 1, this.Rectangle.Y + 50, this.Rectangle.X + 1, this.Rectangle.Y + 50);
                using (gradientBrush = new LinearGradientBrush(this.Rectangle.Location, new Point(this.Rectangle.X + this.Rectangle.Width, this.Rectangle.Y + 50), mStyle.HeaderStyle.StartColor, this.mStyle.HeaderStyle.EndColor))
                {
                    gradientRegion = new Region(gradientPath);
                    g.FillRegion(gradientBrush, gradientRegion);
                }
            }
            g.DrawPath(pen, path);
            

            if (mShapeicon != null)
            {
                // The title fills the space from the shape icon to the name/description icon. The
                // subtitle sits below it, 50 px wider and 20 px tall.
                Point p = new Point(this.mShapeicon.Rectangle.Right + TableStyle.MargineTitle.Width, this.Rectangle.Top + TableStyle.MargineTitle.Height);
                mRectTitle = new Rectangle(p, new Size(this.mNameDescIcon.Rectangle.Left - (p.X + TableStyle.MargineTitle.Width), TableStyle.TitleHeight));
                p = new Point(p.X, p.Y + mRectTitle.Height + TableStyle.MargineSubtitle.Height);
                mRectSubtitle = new Rectangle(p, new Size(mRectTitle.Width + 50, 20));
            }

            g.DrawString(Title, ArtPallet.TitleFont, Brushes.Black, mRectTitle, sf);            
            g.DrawString(mSubTitle, ArtPallet.DefaultFont, Brushes.Black, mRectSubtitle, sfSub);
            

            foreach (IPaintable child in Children)
            {
                child.Paint(g);
            }
            for (int i = 0; i < this.Connectors.Count; i++)
                this.Connectors[i].Paint(g);
        }

        /// <summary>
        /// Applies the collapse state: Transform resizes the box, folders are shown or hidden, and
        /// when collapsed every connector's y moves to the box middle. Transform runs first so that
        /// middle uses the new height; for Top 100 and height 50 it is 125.
        /// </summary>
        private void UpdateBody() 
        {          
            if (mCollapsed)
            {                               
                Transform(this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Width, TableStyle.HeaderHeight);
                foreach (FolderMaterial folder in mFolders) folder.Visible = false;
                for (int i = 0; i < this.Connectors.Count; i++)
                {
                    Connectors[i].Point = new Point(Connectors[i].Point.X, this.Rectangle.Top + this.Rectangle.Height / 2);
                }
            }
            else
            {
                foreach (FolderMaterial folder in mFolders) folder.Visible = true;
                Transform(this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Width, bodyHeight + 60 + 10);
            }
            UpdateLinks();
        }
        /// <summary>
        /// Relayouts only when the body is in List mode.
        /// </summary>
        void mList_OnItemAdded(object sender, CollectionEventArgs<ClassShapeItem> e)
        {
            if (mBodyType == BodyType.List) UpdateBody();
        }

        public CollectionBase<FolderMaterial> Folders
        {
            get { return mFolders; }
            internal set { mFolders = value; }
        }
        /// <summary>
        /// The field's checkbox icon joins Children so it moves and paints with the box, while the
        /// field shape itself goes into the folder entries.
        /// </summary>
        public void AddFieldMatrial(CollectionBase<IShapeMaterial> Entries, TableFieldShape colMatrial)
        {
            this.Children.Add(colMatrial.CheckBoxIcon);
            Entries.Add(colMatrial);
        }
        public void RemoveFieldMatrial(CollectionBase<IShapeMaterial> Entries, TableFieldShape colMatrial)
        {
            this.Children.Remove(colMatrial.CheckBoxIcon);
            Entries.Remove(colMatrial);
        }

        public string Serialize()
        {
            return string.Empty;
        }

        #region IEntity Members

        /// <summary>
        /// Writes five elements: the rectangle, the box collapse flag, each folder's collapse flag
        /// and the display order. Both folders must exist, and field check states are not written.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("Rectangle", this.Rectangle.ToString());
            writer.WriteElementString("Collapsed", mCollapsed.ToString());            
            writer.WriteElementString("KeyFolderCollapsed", mKeyFields.Collapsed.ToString());
            writer.WriteElementString("NormalFolderCollapsed", mNormalFields.Collapsed.ToString());
            writer.WriteElementString("DisplayOrder", FieldDisplayOrder.ToString());
        }
        #endregion
    }
}
