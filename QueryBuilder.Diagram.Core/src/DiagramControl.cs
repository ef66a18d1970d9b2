/*
 * Shows database tables and the field-to-field join links between them on a scrollable, zoomable
 * canvas whose content is held in a DiagramDocument. The constructor creates the Controller, the
 * View and an empty document, and AttachToDocument is the single path that binds a document to
 * them, whether the document is new, read from a file or read from an XML string. Tables arrive
 * through AddTable or a drop, and links through AddLink or a field drop. Every change goes into
 * the model as a TableCommand or LinkCommand that is put on the undo stack and then run with Redo.
 * The control listens to the static Selection object and turns selection changes into its own
 * property-target and selection events. The scroll area is kept in the document's ScrollWidth and
 * ScrollHeight and scaled by Magnification, which is held as a percentage.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;

using QB.Diagramming.Core;
using View = QB.Diagramming.Core.View;
using QueryBuilder.Diagram.Info;
using IXRIRIA.ZENRELIO.Core;


namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// The class derives from DiagramControlBase and implements IDiagramControl. Most outgoing
    /// notices are events with explicit add and remove accessors over private delegate fields, so
    /// code inside the class raises them by calling the private field after a null check, not by
    /// calling the event.
    /// </summary>
    [DesignerAttribute(typeof(DiagramControlDesigner))]
	[ToolboxBitmap(typeof(DiagramControl), "DiagramControl.bmp")]
	[ToolboxItem(true)]	
	[DefaultEvent("OnMouseDown")]
	[DefaultProperty("Name")] 
	[Description("IxriRia Diagram Control for .Net")]
	public sealed class DiagramControl : DiagramControlBase , QueryBuilder .Diagram .Info .IDiagramControl
    {
        #region Event 정의
        /// <summary>
        /// Backing delegate for OnDiagramTableChange. Within this class only
        /// NofityOnDiagramTableChange calls it, so outside callers raise the event through that
        /// method.
        /// </summary>
        private EventHandler<DiagramTableChangeEventArgs> OnDiagramTableChangeHandler;
        /// <summary>
        /// Delegate.Combine with a null field returns the new handler itself, and Delegate.Remove
        /// of the last handler returns null. That is why every raiser in this class tests the field
        /// for null before calling it.
        /// </summary>
        public event EventHandler<DiagramTableChangeEventArgs> OnDiagramTableChange
        {
            add
            {
                this.OnDiagramTableChangeHandler =
                    (EventHandler<DiagramTableChangeEventArgs>)
                    System.Delegate.Combine(this.OnDiagramTableChangeHandler, value);
            }
            remove
            {
                this.OnDiagramTableChangeHandler =
                    (EventHandler<DiagramTableChangeEventArgs>)
                    System.Delegate.Remove(this.OnDiagramTableChangeHandler, value);
            }
        }
        /// <summary>
        /// Packs the two table descriptions and the DataTable into one DiagramTableChangeEventArgs,
        /// with this control as sender. With no subscriber it does nothing.
        /// </summary>
        public void NofityOnDiagramTableChange(TableInfo from, TableInfo to, DataTable table)
        {
            if (OnDiagramTableChangeHandler != null)
            {
                this.OnDiagramTableChangeHandler(this, new DiagramTableChangeEventArgs(from, to, table));
            }
        }


        /// <summary>
        /// Backing delegate for OnFieldStateChange. tblShape_OnFieldStateChange fills it, relaying
        /// a table shape's field check changes with this control as sender.
        /// </summary>
        private EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChangeHandler = null;
        public event EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChange
        {
            add
            {
                this.OnFieldStateChangeHandler =
                    (EventHandler<TableFieldInfoStatusChangeEventArgs>)
                    System.Delegate.Combine(this.OnFieldStateChangeHandler, value);
            }
            remove
            {
                this.OnFieldStateChangeHandler =
                    (EventHandler<TableFieldInfoStatusChangeEventArgs>)
                    System.Delegate.Remove(this.OnFieldStateChangeHandler, value);
            }
        }
        /// <summary>
        /// Backing delegate for OnFieldDoubleClick. tblShape_OnFieldDoubleClick relays a table
        /// shape's field double-click to it unchanged except for the sender.
        /// </summary>
        private EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClickHandler = null;
        public event EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClick
        {
            add
            {
                this.OnFieldDoubleClickHandler =
                    (EventHandler<FieldDoubleClickEventArgs>)
                    System.Delegate.Combine(this.OnFieldDoubleClickHandler, value);
            }
            remove
            {
                this.OnFieldDoubleClickHandler =
                    (EventHandler<FieldDoubleClickEventArgs>)
                    System.Delegate.Remove(this.OnFieldDoubleClickHandler, value);
            }
        }
        /// <summary>
        /// Tells a property panel what to show. The code sends a LinkInfoPropertie for one link, a
        /// TableInfoReadOnly for one table, an array of LinkInfoPropertie for several links between
        /// the same two tables, or null to clear the panel.
        /// </summary>
        public event EventPropertieObjectChange OnPropertieObjectChange;
        public delegate void EventPropertieObjectChange(object sender, object selectedObject);

        public event EventMagnificationChange OnMagnificationChange;
        public delegate void EventMagnificationChange();

        /// <summary>
        /// Raised after a table context-menu dialog closes with OK. The argument names the dialog:
        /// TableFilter, JoinSetting or CalculateField.
        /// </summary>
        private EventHandler<OnDialogEventChangeArgs> OnDialogEventChangeHandler;
        public event EventHandler<OnDialogEventChangeArgs> OnDialogEventChange
        {
            add
            {
                this.OnDialogEventChangeHandler =
                (EventHandler<OnDialogEventChangeArgs>)
                System.Delegate.Combine(this.OnDialogEventChangeHandler, value);
            }
            remove
            {
                this.OnDialogEventChangeHandler =
                    (EventHandler<OnDialogEventChangeArgs>)
                    System.Delegate.Remove(this.OnDialogEventChangeHandler, value);
            }
        }

        public event EventJoinProperty OnJoinProperty;
        public delegate void EventJoinProperty(object sender, object selectedObject);

        /// <summary>
        /// Raises OnJoinProperty with no selected object, unlike Properties_Click, which passes the
        /// remembered link. An exception thrown by a subscriber is swallowed here, so the caller
        /// never sees it.
        /// </summary>
        public void NotifyOnJoinPropertyChanged()
        {
            try
            {
                if (OnJoinProperty != null) OnJoinProperty(this, null);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Raised near the end of a successful AddLink, after the main link and any auto-links are
        /// in the model and their join types have been set.
        /// </summary>
        public event EventAddLink OnAddLInk;
        public delegate void EventAddLink();
        #endregion Event 정의

        /// <summary>
        /// The getter casts the base document, so a document of any other type stored in the base
        /// makes the getter throw. The setter stores the value in the base without attaching it;
        /// AttachToDocument does the attaching.
        /// </summary>
        public new DiagramDocument Document
        {
            get { return (DiagramDocument)base.Document; }
            set { base.Document = value; }
        }
        /// <summary>
        /// Null until the first SetTooltipText call, because only CreateTooltip creates it.
        /// </summary>
        public Tooltip Tooltip
        {
            get
            {
                return mTooltip;
            }
        }
        #region IDiagramControl 맴버
        /// <summary>
        /// The connection's loader (003). A table added while it is set gets its fields from it first, and
        /// the loader's OnGetTableFieldInfoEnd puts the table on the diagram.
        /// </summary>
        public IxriRia.Diagram.DataLoader.DataLoader DataLoader
        {
            get
            {
                return this.dataLoader;
            }
            set
            {
                // The loader can be set only once. Later assignments are ignored until Close sets
                // it back to null.
                if (dataLoader == null)
                {
                    dataLoader = value;
                    if (dataLoader != null)
                    {
                        // The reply handler compares the control named in the request's parameter
                        // with this control. A loader shared by several controls therefore only
                        // feeds back the requests this control made.
                        dataLoader.OnGetTableFieldInfoEnd += dataLoader_OnGetTableFieldInfoEnd;
                    }
                }
            }
        }

        /// <summary>
        /// The constructor sets MSSQL. The property stores and returns the value with no other
        /// effect in this class.
        /// </summary>
        public enDBType DBType
        {
            get
            {
                return this.dbType;
            }
            set
            {
                this.dbType = value;
            }
        }

        /// <summary>
        /// The constructor sets 3.0. tableShapeContextMenuMake compares this value with 3.1 when it
        /// builds the menu, and it builds the menu only once, so a change made after the first
        /// build leaves the items as they are.
        /// </summary>
        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// ShowTableProperty also writes this value when exactly one table is selected.
        /// </summary>
        public bool VisibleWhereTab
        {
            get
            {
                return this.visibleWhereTab;
            }
            set
            {
                this.visibleWhereTab = value;
            }
        }
        public bool VisibleCalc
        {
            get
            {
                return this.visibleCalc;
            }
            set
            {
                this.visibleCalc = value;
                // The menu is only built when it is null, so a change to VisibleCalc after the
                // first build does not change the menu.
                this.tableShapeContextMenuMake();
            }
        }
        /// <summary>
        /// Reads and writes the static ResourceHelper.LanguageCode, so the language is shared by
        /// every control in the process and not by this instance alone.
        /// </summary>
        public int LanguageID
        {
            get
            {
                return QueryBuilder.Diagram.Core.ResourceHelper.LanguageCode;
            }
            set
            {
                QueryBuilder.Diagram.Core.ResourceHelper.LanguageCode = value;
            }
        }
        /// <summary>
        /// Used for menu captions and message text. defaultValue is handed to ResourceHelper as the
        /// text to fall back on.
        /// </summary>
        public string getResourceString(string name, string defaultValue)
        {
            return ResourceHelper.getString(name, defaultValue);
        }
        #endregion

        #region Construction and Initialization
        /// <summary>
        /// Everything except the paint styles is skipped at design time. DesignMode is still false
        /// inside a constructor, though, so this block always runs.
        /// </summary>
        public DiagramControl() : base()
        {
            this.dataLoader = null;
            this.visibleCalc = false;
            this.dbType = enDBType.MSSQL;
            // AllPaintingInWmPaint, DoubleBuffer and UserPaint together make the control paint
            // itself into an off-screen buffer during WM_PAINT, which avoids flicker. ResizeRedraw
            // repaints the whole surface after a resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            if (!DesignMode)
            {
                this.version = "3.0";

                // Controller and View must exist before AttachToDocument runs, because it assigns
                // the document's model to both of them.
                base.Controller = new Controller(this);
                base.View = new View(this);
                Document = new DiagramDocument();
                base.Controller.View = base.View; // necessary for synchronization

                this.mTooltipShape = new TooltipShape();
                // The mTooltipShape assignment comes before this call, and the Document set just
                // above is the one being attached here.
                this.AttachToDocument(this.Document);

                // Plain ContextMenu shown by Controller_OnShowContextMenu at the point the
                // controller reports. BuildMenu only empties it.
                this.menu = new ContextMenu();

                base.View.OnCursorChange += new EventHandler<CursorEventArgs>(mView_OnCursorChange);
                base.View.OnBackColorChange += new EventHandler<ColorEventArgs>(View_OnBackColorChange);

                base.Controller.OnShowContextMenu += new EventHandler<EntityMenuEventArgs>(Controller_OnShowContextMenu);
                // Without AllowDrop, Windows Forms does not deliver drops, and OnDragDrop would
                // never run.
                this.AllowDrop = true;

                // ArtPallet is static, so each new control resets these fonts for every diagram in
                // the process. The table context menu takes its font from DefaultFont.
                ArtPallet.DefaultFont = new Font("맑은고딕", 8);
                ArtPallet.TitleFont = new Font("맑은고딕", 11, FontStyle.Bold);
                base.Controller.View.ShowPage = true;
                base.Controller.View.ShowRulers = true;

                // These handlers are attached to static Selection events and are detached in
                // Dispose.
                QB.Diagramming.Core.Selection.OnNewSelection += new EventHandler(Selection_OnNewSelection);
                QB.Diagramming.Core.Selection.OnStatusTargetChanged +=new EventHandler<SelectionStatusChangeEventArgs>(Selection_OnStatusTargetChanged);
            }
        }

        private void Selection_OnStatusTargetChanged(object sender, SelectionStatusChangeEventArgs e)
        {
            try
            {
                // Points at or below 0 on either axis show no tooltip.
                if (e.EventPoint.X > 0 && e.EventPoint.Y > 0)
                {
                    // One Windows Forms ToolTip is created on first need and reused for every
                    // hover tip. It is separate from the Tooltip used by SetTooltipText.
                    if (this.mToolTipObject == null) 
                    {
                        mToolTipObject = new ToolTip();
                    }

                    // The same target that was last shown, or an item that is already selected,
                    // does not get the tooltip shown again.
                    if (this.mToolTipTarget != null && this.mToolTipTarget == sender) 
                    {
                        return;
                    }

                    if (QB.Diagramming.Core.Selection.SelectedItems != null)
                    {
                        foreach (IDiagramEntity entity in QB.Diagramming.Core.Selection.SelectedItems)
                        {
                            if (entity == this.mToolTipTarget) 
                            {
                                return;
                            }
                        }
                    }

                    // Remembering the sender is what lets the check above skip a second show for
                    // the same target while the tip is already up.
                    this.mToolTipTarget = sender;
                    this.mToolTipObject.ToolTipTitle = e.Text;
                    // The event point is in world units and is scaled by magnification and shifted
                    // by the scroll origin into control pixels. The tooltip then appears 30 pixels
                    // to the right and 30 pixels up, for 2 seconds.
                    Point eventPoint = new Point(
                          (int)(((float)this.Magnification.Width / 100f) * e.EventPoint.X) - this.Origin.X
                        , (int)(((float)this.Magnification.Height) * e.EventPoint.Y / 100f) - this.Origin.Y);
                    // Worked example: magnification 150, event point (200, 100), origin (50, 0). X
                    // is 1.5 × 200 − 50 = 250 and Y is 150 × 100 / 100 − 0 = 150. After the offset
                    // the tip appears at (280, 120).
                    eventPoint = new Point(eventPoint.X + 30, eventPoint.Y - 30);
                    this.mToolTipObject.Show(e.Description, this, eventPoint, 2000);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Backing delegate for OnSelectionChanged. Selection_OnNewSelection raises it whenever the
        /// first selected item is a table shape, however many items are selected.
        /// </summary>
        private EventHandler<DiagramTableSelectionChangeEventArgs> OnSelectionChangedEventHandler = null;
        public event EventHandler<DiagramTableSelectionChangeEventArgs> OnSelectionChanged    
        {
            add
            {
                this.OnSelectionChangedEventHandler =
                    (EventHandler<DiagramTableSelectionChangeEventArgs>)
                    System.Delegate.Combine(this.OnSelectionChangedEventHandler, value);
            }
            remove
            {
                this.OnSelectionChangedEventHandler =
                    (EventHandler<DiagramTableSelectionChangeEventArgs>)
                    System.Delegate.Remove(this.OnSelectionChangedEventHandler, value);
            }
        }
        
        private void Selection_OnNewSelection(object sender, EventArgs e)
        {
            try
            {
                // An empty selection raises nothing here, so the property target keeps its last
                // value. OnMouseClick is the code that clears it with null. The table report below
                // and the property report after it are independent, so one table selection raises
                // both events.
                if (QB.Diagramming.Core.Selection.SelectedItems != null && QB.Diagramming.Core.Selection.SelectedItems.Count > 0)
                {
                    #region TableShape OnSelectionChange
                    if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape != null)
                    {
                        TableShape ts = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;
                        if (ts != null)
                        {
                            if (this.OnSelectionChangedEventHandler != null)
                                this.OnSelectionChangedEventHandler(this, new DiagramTableSelectionChangeEventArgs(ts));
                        }
                    }
                    #endregion TableShape OnSelectionChange

                    #region LinkConnection OnSelectionChange
                    if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
                    {
                        IDiagramEntity entity = QB.Diagramming.Core.Selection.SelectedItems[0];
                        if (entity as LinkConnection != null)
                        {
                            LinkConnection lc = entity as LinkConnection;
                            if (lc.Info != null)
                            {
                                // The link is kept for Properties_Click, which sends it through
                                // OnJoinProperty when the user asks for join properties.
                                this.selectedLinkInfo = lc.Info;
                                if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, new LinkInfoPropertie(this , this.selectedLinkInfo));
                            }
                            else
                            {
                                this.selectedLinkInfo = null;
                                if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, null);
                            }
                        }
                        else if (entity as TableShape != null)
                        {
                            TableShape ts = entity as TableShape;
                            if (this.OnPropertieObjectChange != null)
                            {
                                TableInfoReadOnly rotInfo = new TableInfoReadOnly(this , ts.Info);
                                this.OnPropertieObjectChange(this, rotInfo);
                            }
                        }
                        else
                        {
                            if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, null);
                        }
                    }
                    else if (QB.Diagramming.Core.Selection.SelectedItems.Count > 1)
                    {
                        // The list collects one property wrapper per selected link, in selection
                        // order. It is sent as an array so the panel can edit all of them at once.
                        List<LinkInfoPropertie> selectedLinkInfos = new List<LinkInfoPropertie>();

                        IDiagramEntity firstEntity = null;
                        foreach (IDiagramEntity entity in QB.Diagramming.Core.Selection.SelectedItems) 
                        {
                            // A multi-selection is reported only when every item is a link and all
                            // of them join the same from-table and to-table. Any other mix reports
                            // nothing and leaves the property target unchanged.
                            if ((entity as LinkConnection) == null) return;
                            // The first link fixes the from-table and to-table that every later
                            // link is compared against. For example, links A→B, A→B and A→C stop
                            // at the third link, and nothing is reported.
                            if (firstEntity == null)
                            {
                                selectedLinkInfos.Add(new LinkInfoPropertie(this, (entity as LinkConnection).Info));
                                firstEntity = entity;
                            }
                            else
                            {
                                if (!firstEntity.GetType().Equals(entity.GetType())) { 
                                    return;
                                }

                                if (entity is LinkConnection)
                                {
                                    if ((entity as LinkConnection).Info.FromTableCode != (firstEntity as LinkConnection).Info.FromTableCode ||
                                            (entity as LinkConnection).Info.ToTableCode != (firstEntity as LinkConnection).Info.ToTableCode) 
                                    {
                                        return;
                                    }
                                    
                                    selectedLinkInfos.Add(new LinkInfoPropertie(this, (entity as LinkConnection).Info));
                                }
                            }
                        }
                        
                        // The multi-selection reaches this point only when every selected item
                        // passed both checks. The count test keeps an empty array from being sent.
                        if (selectedLinkInfos.Count > 0) {
                            if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, selectedLinkInfos.ToArray());
                        }
                    }
                    #endregion LinkConnection OnSelectionChange
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The Selection events are static. A handler left attached would keep a reference to this
        /// control after disposal and keep calling into it. Removal works with new delegate
        /// instances because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                QB.Diagramming.Core.Selection.OnNewSelection -= new EventHandler(Selection_OnNewSelection);
                QB.Diagramming.Core.Selection.OnStatusTargetChanged -= new EventHandler<SelectionStatusChangeEventArgs>(Selection_OnStatusTargetChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The finalizer disposes the controller. Dispose(bool) detaches the static Selection
        /// handlers and then calls the base class.
        /// </summary>
        ~DiagramControl()
        {
            this.menu = null;
            this.mTooltip = null;
            this.mTooltipShape = null;
            this.jointContextMenu = null;
            this.tableShapeContextMenu = null;
            this.selectedLinkInfo = null;
            this.mDocument = null;
            this.dataLoader = null;
            base.View = null;
            // The controller is disposed here and not in Dispose(bool). The fields above are set
            // to null before that.
            if (base.Controller != null) ((Controller)base.Controller).Dispose();
        }
        #endregion

        #region 테이블 Contextmons 메뉴 클릭
        /// <summary>
        /// Opens the filter dialog for the one selected table. With any other selection nothing
        /// happens, and any exception, including one thrown by the dialog, is swallowed.
        /// </summary>
        private void TableWhere_Click(object sender, EventArgs e)
        {
            try
            {
                if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
                {
                    if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape != null)
                    {
                        frmFilter frm = new frmFilter();
                        frm.Table = (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape).Info;
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (this.OnDialogEventChangeHandler != null)
                            {
                                this.OnDialogEventChangeHandler(this, new OnDialogEventChangeArgs("TableFilter"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Sends the link last remembered by a selection change or mouse click. It can be null when
        /// the last selected link had no info.
        /// </summary>
        private void Properties_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.OnJoinProperty != null) this.OnJoinProperty(this, this.selectedLinkInfo);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Like TableWhere_Click, but the join dialog also gets this control, so it can reach the
        /// rest of the diagram.
        /// </summary>
        private void Contraint_Click(object sender, EventArgs e)
        {
            try
            {
                if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
                {
                    if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape != null)
                    {
                        frmJoinSetting frm = new frmJoinSetting();
                        frm.Table = (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape).Info;
                        frm.Diagram = this;
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (this.OnDialogEventChangeHandler != null)
                            {
                                this.OnDialogEventChangeHandler(this, new OnDialogEventChangeArgs("JoinSetting"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {}
        }
        #endregion

        #region 테이블 추가
        public void AddTable(TableInfo tabinfo, Point pt)
        {
            // pt is in view (client) coordinates, for example a drop point. Any exception in the
            // add path, including a null tabinfo, is caught below and shown to no one.
            try
            {
                // If the table is already on the diagram, adding it again makes a renamed copy
                // instead of a second shape with the same code.
                if (this.Document.Tables.Contains(tabinfo.Code))
                {
                    Point rPoint = Point.Round(base.View.ViewToWorld(pt));
                    tableCopy(this.Document.Tables[tabinfo.Code], rPoint);
                }
                else
                {
                    // The parameter carries this control and the view point. The loader hands it
                    // back as the reply's tag, so dataLoader_OnGetTableFieldInfoEnd knows which
                    // control asked and where the table goes. Without a loader, the table is
                    // placed at once with the fields it already has.
                    DataLoaderParamInfo pInfo = new DataLoaderParamInfo(this, pt);
                    if (this.dataLoader != null)
                        this.dataLoader.GetTableFieldInfo(tabinfo, pInfo);
                    else
                        this.addTableShape(tabinfo, pInfo);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// pt is in world coordinates. The copy gets a fresh code and a fresh set of field objects,
        /// but name, owner, physical code and type stay the same, so both tables describe the same
        /// database object.
        /// </summary>
        private void tableCopy(TableInfo orginTableInfo, Point pt)
        {
            #region Define TableInfo
            // Query-type metadata cannot be copied.
            if (orginTableInfo.Type == enMetaType.Query)
            {
                MessageBox.Show(this.getResourceString("NoneTableCopy", "Cannot copy the table to be copied."), "MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The new TableInfo is filled field by field here instead of being cloned, so only the
            // properties set below carry over to the copy.
            TableInfo newTableInfo = new TableInfo();

            #region Define Code
            string sNewCode;
            int i = 0;

            // The copy code is the first free Code_N with N counting up from 0. For example, if
            // ORDERS_0 and ORDERS_1 exist, the new code is ORDERS_2.
            sNewCode = string.Format("{0}_{1}", orginTableInfo.Code, i);
            while (this.Document.Tables.Contains(sNewCode))
            {
                i++;
                sNewCode = string.Format("{0}_{1}", orginTableInfo.Code, i);
            }

            newTableInfo.Code = sNewCode;
            #endregion Define Code
            newTableInfo.Name = orginTableInfo.Name;
            newTableInfo.Owner = orginTableInfo.Owner;
            newTableInfo.Parent = orginTableInfo.Parent;

            // Criteria is copied, but addTableShape's new-shape branch resets Criteria to an empty
            // string and Alias to null, so the copy starts without a filter.
            newTableInfo.Criteria = orginTableInfo.Criteria;
            newTableInfo.TableType = orginTableInfo.TableType;
            // Definition sends addTableShape down the new-shape branch rather than the ReRead
            // rebuild.
            newTableInfo.TableFieldState = enExecuteState.Definition;

            newTableInfo.Description = orginTableInfo.Description;
            newTableInfo.PhysicalCode = orginTableInfo.PhysicalCode;
            // A copy of a copy points ParentCode at the first source table, so every copy refers
            // back to one real table. SourceTableCode still names the table that was copied
            // directly.
            if (orginTableInfo.IsCopy)
                newTableInfo.ParentCode = orginTableInfo.ParentCode; // 이미 복사된 table을 다시 복사한 경우
            else
                newTableInfo.ParentCode = orginTableInfo.Code;
            newTableInfo.Type = orginTableInfo.Type;
            newTableInfo.IsCopy = true;
            newTableInfo.SourceTableCode = orginTableInfo.Code;
            // The source keeps a list of its copies in CopyTables, and each copy is also marked
            // IsCopy with its SourceTableCode.
            orginTableInfo.CopyTables.Add(newTableInfo);

            #region Copy Fields
            foreach (TableFieldInfo field in orginTableInfo.Fields)
            {
                // Child-table fields are not copied, so a copied table has only plain columns.
                if (field.DataType == enDataType.Table) continue; // Childtable 제외

                TableFieldInfo newField = new TableFieldInfo();
                // Field codes are built from the new table code and the field name. For example,
                // field ID of copy ORDERS_0 gets the code ORDERS_0.ID, so it does not collide with
                // ORDERS.ID.
                newField.Code = string.Format("{0}.{1}", newTableInfo.Code, field.Name);
                newField.Parent = newTableInfo;
                newField.ParentCode = newTableInfo.Code;
                newField.Name = field.Name;
                newField.Type = field.Type;
                newField.Scale = field.Scale;
                newField.Length = field.Length;
                newField.Formula = field.Formula;
                newField.OrderBy = field.OrderBy;
                newField.DataType = field.DataType;
                newField.Nullable = field.Nullable;
                newField.Position = field.Position;
                newField.Precision = field.Precision;
                newField.Description = field.Description;
                newField.KeyPosition = field.KeyPosition;
                newField.PhysicalCode = field.PhysicalCode;
                newField.DataTypeDesc = field.DataTypeDesc;
                newField.GroupFunction = field.GroupFunction;

                // KeyPosition greater than 0 marks a primary-key field. The copy rebuilds its own
                // KeyFields from that value.
                if (newField.KeyPosition > 0) newTableInfo.KeyFields.Add(newField);
                newTableInfo.Fields.Add(newField);
            }
            #endregion
            #endregion

            // pt is in world coordinates, but addTableShape expects view coordinates, so it is
            // converted here and converted back there.
            DataLoaderParamInfo pInfo = new DataLoaderParamInfo(this, Point.Round( this.View.WorldToView(pt)));
            this.addTableShape(newTableInfo, pInfo);
        }

        /// <summary>
        /// Copies the single selected table. Any other selection count, or a selected item that is
        /// not a table, does nothing.
        /// </summary>
        private void TableCopy_Click(object sender, EventArgs e)
        {
            if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
            {
                if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape == null) return;
                TableShape ts = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;

                // 테이블 shape 우측 공간에 생성
                Point copyPoint = new Point(ts.Rectangle.X + ts.Rectangle.Width + 25, ts.Rectangle.Y);
                // The copy is placed 25 units right of the source's right edge at the same top.
                // For example, a source at X 100 with width 200 gives X 325.
                tableCopy(((TableShape)QB.Diagramming.Core.Selection.SelectedItems[0]).Info, copyPoint);
            }
        }
        #endregion

        #region FieldRefresh 
        /// <summary>
        /// Clears the selection first, then asks the loader to reread the fields of the table with
        /// this code. A loader must be set when the table is found, because it is called here
        /// without a check. The point (0, 0) is enough since the ReRead rebuild does not use the
        /// position.
        /// </summary>
        public void FieldRefresh(string key)
        {
            QB.Diagramming.Core.Selection.Clear();
            if (this.Document.Tables != null)
            {
                if (this.Document.Tables.Contains(key))
                {
                    TableInfo tblInfo = this.Document.Tables[key];
                    if (tblInfo != null)
                    {
                        DataLoaderParamInfo pInfo = new DataLoaderParamInfo(this, new Point(0, 0));
                        // Road makes the loader read the fields again; its reply comes back as ReRead.
                        tblInfo.TableFieldState = enExecuteState.Road;
                        this.dataLoader.GetTableFieldInfo(tblInfo, pInfo);
                    }
                }
            }
        }
        private void FieldRefresh_Click(object sender, EventArgs e)
        {
            if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
            {
                if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape == null) return;
                TableShape ts = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;                

                Dictionary<string, TableFieldInfo> checkedFieldInfos = new Dictionary<string, TableFieldInfo>();

                // Without a loader nothing happens. The shape's world position is turned into view
                // coordinates because that is what a parameter handed to addTableShape holds.
                if (this.dataLoader != null)
                {
                    Point sPoint = Point.Round(this.View.WorldToView(new PointF(ts.X, ts.Y)));
                    DataLoaderParamInfo pInfo = new DataLoaderParamInfo(this, sPoint);                    
                    TableInfo tableInfo = ts.Info;                    
                    tableInfo.TableFieldState = enExecuteState.Road;
                    this.dataLoader.GetTableFieldInfo(tableInfo, pInfo);
                }
            }
        }
        #endregion

        #region 필드 갱신
        /// <summary>
        /// The loader's reply to this control's request: a first load adds the table's shape, a refresh
        /// (ReRead) rebuilds the rows of the shape already there.
        /// </summary>
        private void dataLoader_OnGetTableFieldInfoEnd(object sender, IxriRia.Diagram.DataLoader.SchemaArgs e)
        {
            // Replies whose tag is not a DataLoaderParamInfo, or that name another control, are
            // ignored. paramTag carries the TableInfo the request was made for.
            DataLoaderParamInfo pInfo = e.tag as DataLoaderParamInfo;
            if (pInfo != null && pInfo.DiagramControl == this)
                this.addTableShape(e.paramTag as TableInfo, pInfo);
        }

        private void addTableShape(TableInfo tabinfo, DataLoaderParamInfo paramInfo)
        {
            TableShape tblShape = null;
            // ReRead rebuilds the field rows of an existing shape in place rather than adding a
            // new shape. Any other state creates a fresh shape and resets alias, criteria and
            // field check marks.
            if (tabinfo.TableFieldState.Equals(enExecuteState.ReRead))
            {
                // The shape is found through TableInfo.Shape. A table whose shape is gone cannot
                // be rebuilt, and the method returns before the scroll area is touched.
                tblShape = tabinfo.Shape;
                if (tblShape == null)
                {
                    return;
                }

                // This collects the codes of checked fields before the rows are removed. Fields
                // that still exist after the reload get their check mark back. The codes left over
                // are the checked fields that no longer exist.
                ArrayList removedFields = new ArrayList();
                if (tblShape.KeyFields != null && tblShape.KeyFields.Entries != null)
                {
                    // The loop goes backwards because RemoveFieldMatrial changes Entries while it
                    // runs.
                    for (int i = tblShape.KeyFields.Entries.Count - 1; i >= 0; i--)
                    {
                        // Only checked rows add their field code. Every row, checked or not, is
                        // removed so the section can be refilled from the reloaded fields.
                        TableFieldShape shape = (tblShape.KeyFields.Entries[i] as TableFieldShape);
                        if (shape.Checked) removedFields.Add(shape.Info.Code);
                        tblShape.RemoveFieldMatrial(tblShape.KeyFields.Entries, shape);
                    }
                }

                if (tblShape.NormalFields != null && tblShape.NormalFields.Entries != null)
                {
                    for (int i = tblShape.NormalFields.Entries.Count - 1; i >= 0; i--)
                    {
                        TableFieldShape shape = (tblShape.NormalFields.Entries[i] as TableFieldShape);
                        if (shape.Checked) removedFields.Add(shape.Info.Code);
                        tblShape.RemoveFieldMatrial(tblShape.NormalFields.Entries, (tblShape.NormalFields.Entries[i] as TableFieldShape));
                    }
                }

                #region Define Primary Key Fields
                if (tabinfo.KeyFields != null && tabinfo.KeyFields.Count > 0)
                {
                    foreach (TableFieldInfo field in tabinfo.KeyFields)
                    {
                        if (removedFields.Contains(field.Code))
                        {
                            field.Checked = true;
                            removedFields.Remove(field.Code);
                        }
                        // Only key rows get CheckBox set to true explicitly here. Every row takes
                        // the shape's current FieldDisplayOrder, so the rebuilt rows follow the
                        // order the user chose.
                        TableFieldShape tshape = new TableFieldShape(field);

                        tshape.CheckBox = true;
                        tshape.Visible = true;
                        tshape.DisplayOrder = tblShape.FieldDisplayOrder;
                        // Rows report to the table shape's own handlers, and the table shape
                        // raises the events this control relays. So check and double-click events
                        // from the new rows reach subscribers as they did before the reload.
                        tshape.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(tblShape.colMaterial_OnFieldStateChange);
                        tshape.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(tblShape.colMaterial_OnFieldDoubleClick);
                        tblShape.AddFieldMatrial(tblShape.KeyFields.Entries, tshape);
                    }
                }
                foreach (TableFieldInfo field in tabinfo.Fields)
                {
                    // Key fields were already added to the key section, so they are skipped here
                    // to avoid duplicate rows.
                    if (tabinfo.KeyFields.Contains(field.Code)) continue;
                    if (field.DataType == enDataType.Table) continue; // Childtable 제외

                    if (removedFields.Contains(field.Code))
                    {
                        field.Checked = true;
                        removedFields.Remove(field.Code);
                    }

                    TableFieldShape tshape = new TableFieldShape(field);

                    tshape.Visible = true;
                    tshape.DisplayOrder = tblShape.FieldDisplayOrder;
                    tshape.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(tblShape.colMaterial_OnFieldStateChange);
                    tshape.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(tblShape.colMaterial_OnFieldDoubleClick);

                    // A shape without a normal-field section still gets its key rows, but its
                    // plain fields get no rows.
                    if (tblShape.NormalFields != null) tblShape.AddFieldMatrial(tblShape.NormalFields.Entries, tshape);

                }
                #endregion Define Primary Key Fields

                #region Define Child Table Fields
                // Child-table fields are added in a second pass, so they always appear after all
                // ordinary fields.
                foreach (TableFieldInfo field in tabinfo.Fields)
                {
                    if (field.DataType != enDataType.Table)
                        continue;

                    if (removedFields.Contains(field.Code))
                    {
                        field.Checked = true;
                        removedFields.Remove(field.Code);
                    }

                    TableFieldShape tshape = new TableFieldShape(field);
                    tshape.Visible = true;
                    tshape.DisplayOrder = tblShape.FieldDisplayOrder;
                    tshape.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(tblShape.colMaterial_OnFieldStateChange);
                    tshape.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(tblShape.colMaterial_OnFieldDoubleClick);

                    tblShape.AddFieldMatrial(tblShape.NormalFields.Entries, tshape);
                }
                #endregion Define Child Table Fields

                TableFieldInfoStatusChangeEventArgs tFields = new TableFieldInfoStatusChangeEventArgs();
                tFields.TableFields = new List<TableFieldInfo>();

                // Each code still in removedFields was checked before the reload but is gone now.
                // A dummy field with Checked false is raised for it so its mapping is cleaned up.
                foreach (string code in removedFields)
                {
                    TableFieldInfo tfield = new TableFieldInfo(code, code);
                    tfield.Checked = false;
                    tFields.TableFields.Add(tfield);
                }

                // The shape's own state-change handler is called directly with the leftover codes,
                // so fields that vanished go through the same path as a row being unchecked.
                tblShape.colMaterial_OnFieldStateChange(tblShape, tFields); // 테이블 필드 매칭후 맵핑 정보 정리

                // The state goes back to Definition so the next arrival of this table is not taken
                // for another reread.
                tabinfo.TableFieldState = enExecuteState.Definition;

                #region LinkInfo의 링크정보 갱신
                // Links that touch this table are rebuilt against the reloaded field objects. A
                // link whose field is gone gets no new link and is dropped from the rebuild.
                Dictionary<string, LinkInfo> copiedLinkList = new Dictionary<string, LinkInfo>();
                // The loop runs in reverse so entries can be removed while iterating. A failure on
                // one link is swallowed so the other links are still processed.
                for (int i = Document.Links.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        LinkInfo lk = this.Document.Links[i];
                        if (lk.FromTableCode == tabinfo.Code ||
                            lk.ToTableCode == tabinfo.Code)
                        {
                            // The old link leaves first: its rebuilt copy has the same code, and
                            // the link lists keep one link per code.
                            TableCommand tcmd = new TableCommand(base.Controller, enCommandType.Remove, new object[] { lk.Connection }, Point.Empty);
                            // The removal goes on the undo stack before Redo runs it, so an undo
                            // can bring the old link back.
                            base.Controller.UndoManager.AddUndoCommand(tcmd);
                            tcmd.Redo();
                            LinkInfo newLink = null;
                            if (lk.FromTableCode == tabinfo.Code)
                            {
                                // The rebuilt link takes the reloaded field object on this table's
                                // side and keeps the other table's field object. A field code
                                // missing from the reloaded fields leaves newLink null.
                                if (tabinfo.Fields.Contains(lk.FromFieldCode)) newLink = new LinkInfo(tabinfo.Fields[lk.FromFieldCode], lk.To);
                            }
                            else if (lk.ToTableCode == tabinfo.Code)
                            {
                                if (tabinfo.Fields.Contains(lk.ToFieldCode)) newLink = new LinkInfo(lk.From, tabinfo.Fields[lk.ToFieldCode]);
                            }

                            if (newLink != null)
                            {
                                newLink.Connection = new LinkConnection(newLink);
                                newLink.JoinType = lk.JoinType;
                                newLink.Operator = lk.Operator;
                                // A second rebuilt link with a code already in the dictionary
                                // makes Add throw. The catch below then leaves that link removed
                                // and not added again.
                                copiedLinkList.Add(newLink.Code, newLink);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // We do nothing to ignore this exception.
                    }
                }
                #endregion

                foreach (LinkInfo copiedLink in copiedLinkList.Values)
                {
                    // The new links go in only after the loop has removed every old link of this
                    // table, so no rebuilt link sits next to its old one in the model.
                    LinkCommand lcmd = new LinkCommand(base.Controller, enCommandType.Add, copiedLink.Connection);
                    base.Controller.UndoManager.AddUndoCommand(lcmd);
                    lcmd.Redo();
                }
            }
            else
            {
                // A table that is added fresh starts with no alias, no criteria and no custom
                // alias, whatever the TableInfo held before.
                tabinfo.Alias = null;
                tabinfo.Criteria = "";
                tabinfo.AliasCustom = null;
                tblShape = new TableShape(tabinfo);
                // Move, expand and transform all report the shape's new rectangle, which
                // setAutoScrollMinSize uses to grow the scroll area.
                tblShape.OnMove += new TableShape.EventMove(tblShape_OnMove);
                tblShape.OnExpand += new TableShape.EventExpand(tblShape_OnExpand);
                tblShape.OnTransform += new TableShape.EventTransform(tblShape_OnTransform);
                tblShape.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(tblShape_OnFieldStateChange);
                tblShape.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(tblShape_OnFieldDoubleClick);
                tblShape.FieldDisplayOrder = enDisplayOrder.byOriginOrder;

                // paramInfo.PT is in view (screen) coordinates and is turned into world
                // coordinates here. Callers that hold a world point must convert it with
                // WorldToView first, as tableCopy does.
                Point pt = Point.Round(View.ViewToWorld(paramInfo.PT));

                // Clearing links and check marks on every field means a TableInfo added again
                // starts with no joins and no selected columns.
                foreach (TableFieldInfo field in tabinfo.Fields)
                {
                    field.Links.Clear();
                    field.Checked = false;
                }

                // The add command carries the world point, is put on the undo stack, and is then
                // run with Redo, so undo removes the shape again.
                TableCommand tcmd = new TableCommand(Controller, enCommandType.Add, new object[] { tblShape }, pt);
                Controller.UndoManager.AddUndoCommand(tcmd);
                tcmd.Redo();

                // The shape is expanded only after the add command has placed it in the model.
                tblShape.Expand();
                if (tblShape.KeyFields != null) tblShape.KeyFields.Expand();
                if (tblShape.NormalFields != null) tblShape.NormalFields.Expand();
            }

            // The scroll area grows to include the shape. It never shrinks here.
            setAutoScrollMinSize(tblShape.Rectangle);
        }
        #endregion

        #region 계산칼럼
        /// <summary>
        /// Opens the calculated-field dialog for the one selected table and reports CalculateField
        /// after OK. For a view, the Opening handler hides the menu item that leads here.
        /// </summary>
        private void CalcField_Click(object sender, EventArgs e)
        {
            try
            {
                if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
                {
                    if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape != null)
                    {
                        frmCalculateField frm = new frmCalculateField();
                        frm.Table = (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape).Info;
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (this.OnDialogEventChangeHandler != null)
                            {
                                this.OnDialogEventChangeHandler(this, new OnDialogEventChangeArgs("CalculateField"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 테이블 속성보기
        /// <summary>
        /// This always returns false. Its only effect is to store visibleWhereTab when exactly one
        /// table is selected.
        /// </summary>
        public bool ShowTableProperty(bool visibleWhereTab)
        {
            bool isShow = false;
            if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
            {
                if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape == null) return false;

                TableShape tshape = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;
                this.visibleWhereTab = visibleWhereTab;
            }
            else
                isShow = false;

            return isShow;
        }
        #endregion

        #region Table Name 변경
        private void ChangeTable_Click(object sender, EventArgs e)
        {            
            if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
            {
                if (QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape == null) return;
                TableShape ts = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;
            }
        }
        #endregion

        #region Repository 닫기
        public void Close()
        {
            if (this.dataLoader != null)
            {
                // Unhooking and clearing the loader is what lets the DataLoader setter accept a
                // loader again.
                this.dataLoader.OnGetTableFieldInfoEnd -= dataLoader_OnGetTableFieldInfoEnd;
                this.dataLoader = null;
            }

            if (this.Document != null)
            {
                // The document, the shared selection and the view's model are all cleared before
                // the repaint, so nothing of the old diagram is drawn.
                this.Document.Clear();
            }
            QB.Diagramming.Core.Selection.Clear();
            base.View.ShowTracker();
            this.View.Model.Clear();
            base.Invalidate();
            // A full collection is forced after clearing the document so the large diagram graphs
            // are reclaimed at once.
            long b = System.GC.GetTotalMemory(true);
            System.GC.Collect();
        }
        #endregion

        #region Tooltip 생성
        /// <summary>
        /// Called lazily by both SetTooltipText overloads. It sets up the balloon-style Tooltip,
        /// which is separate from the Windows Forms ToolTip used for hover tips in
        /// Selection_OnStatusTargetChanged.
        /// </summary>
        private void CreateTooltip()
        {
            mTooltip = new Tooltip();
            mTooltip.BallonStyle = true;
            mTooltip.BorderColor = Color.FromKnownColor(KnownColor.ButtonShadow);
            mTooltip.CenterTip = false;
            mTooltip.Clickable = false;
            mTooltip.CloseButton = false;
            mTooltip.ForeColor = Color.Black;
            mTooltip.MaximumWidth = 320;
            mTooltip.MultiLine = true;
            mTooltip.Opacity = 0.8f;
            mTooltip.RightToLeft = false;
            mTooltip.TitleColor = Color.Black;
            mTooltip.AutoPopDelay = 5000;
            mTooltip.UseAnimation = true;
            mTooltip.UseFading = true;
            mTooltip.FadeOut = FadeStyle.Default;
            mTooltip.FadeDelay = 2000;
            mTooltip.UseVisualStyle = false;
            mTooltip.Size = new Size(0, 0);
        }
        #endregion

        #region Drag & Drop
        /// <summary>
        /// Dragging a field row starts a drag whose data is the field's TableFieldInfo, with the
        /// Link effect. OnDragDrop reads that data back by type. DoDragDrop does not return until
        /// the drop or cancel.
        /// </summary>
        private void Model_OnItemDrag(object sender, ShapeMaterialMouseEventArgs e)
        {
            try
            {
                TableFieldShape tfs = e.ShapeMaterial as TableFieldShape;
                if (tfs != null)
                {
                    this.DoDragDrop(tfs.Info, DragDropEffects.Link);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A table dragged from a schema tree is added at the drop point, as a double-click adds it
        /// (AddTable). A field dragged from a table (Model_OnItemDrag) and dropped on a field of
        /// another table is linked to it (AddLink).
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            try
            {
                base.OnDragDrop(e);
                // DragEventArgs holds screen coordinates, so the point is turned into client
                // coordinates first. AddTable then works with view points, and the field lookup
                // works with world points.
                Point pt = this.PointToClient(new Point(e.X, e.Y));

                TableInfo tabinfo = e.Data.GetData(typeof(TableInfo)) as TableInfo;
                if (tabinfo != null) this.AddTable(tabinfo, pt);

                TableFieldInfo fromInfo = e.Data.GetData(typeof(TableFieldInfo)) as TableFieldInfo;
                TableFieldInfo toInfo = this.getTableFieldAt(Point.Round(base.View.ViewToWorld(pt)));
                // Both ends must be fields and must belong to different tables, so dropping a
                // field on its own table makes no link.
                if (fromInfo != null && toInfo != null && toInfo.Parent != fromInfo.Parent) this.AddLink(fromInfo, toInfo);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>The field whose row is drawn at the world point, or null.</summary>
        private TableFieldInfo getTableFieldAt(Point pt)
        {
            // The table's rectangle is tested first as a quick filter before its field rows. The
            // first visible row containing the point wins, and hidden rows are passed over.
            foreach (TableInfo table in this.Document.Tables)
            {
                if (table.Shape == null || !table.Shape.Rectangle.Contains(pt)) continue;
                foreach (TableFieldInfo field in table.Fields)
                {
                    if (field.Shape != null && field.Shape.Visible && field.Shape.Rectangle.Contains(pt)) return field;
                }
            }
            return null;
        }
        #endregion Drag & Drop

        #region Mouse Action
        /// <summary>
        /// Any exception thrown by the base mouse-down handling is swallowed, so a failed hit test
        /// does not reach the message loop.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                base.OnMouseDown(e);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            try
            {
                // Only the first selected item decides the property target, the same way one
                // selected item does in Selection_OnNewSelection. A click with nothing selected
                // clears the target.
                if (QB.Diagramming.Core.Selection.SelectedItems.Count > 0)
                {
                    foreach (IDiagramEntity entity in QB.Diagramming.Core.Selection.SelectedItems)
                    {
                        if (entity as LinkConnection != null)
                        {
                            LinkConnection lc = entity as LinkConnection;
                            if (lc.Info != null)
                            {
                                this.selectedLinkInfo = lc.Info;
                                if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, new LinkInfoPropertie(this, this.selectedLinkInfo));
                            }
                            else
                            {
                                this.selectedLinkInfo = null;
                                if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, this.selectedLinkInfo);
                            }
                        }
                        else if (entity as TableShape != null)
                        {
                            TableShape ts = entity as TableShape;

                            #region Right Click
                            // A right click on a table builds the menu if needed and shows it at
                            // the click point, which is in client coordinates.
                            if (e.Button == MouseButtons.Right)
                            {
                                this.tableShapeContextMenuMake();
                                this.tableShapeContextMenu.Show(this, e.Location.X, e.Location.Y);
                            }
                            #endregion

                            #region Mouse Click
                            else
                            {
                                if (this.OnPropertieObjectChange != null)
                                {
                                    TableInfoReadOnly rotInfo = new TableInfoReadOnly(this, ts.Info);
                                    this.OnPropertieObjectChange(this, rotInfo);
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, null);
                        }
                        // Only the first selected entity is handled, because of the break.
                        break;
                    }
                }
                else
                {
                    if (this.OnPropertieObjectChange != null) this.OnPropertieObjectChange(this, null);
                }

                // The base handler runs after the property target is updated, so MouseClick
                // subscribers see the new target.
                base.OnMouseClick(e);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Diagram contextmenu 생성
        private void joinContextMenuMake()
        {
            if (this.jointContextMenu == null)
            {
               
            }
        }

        private void tableShapeContextMenuMake()
        {
            if (this.tableShapeContextMenu == null)
            {
                tableShapeContextMenu = new ContextMenuStrip();
                ToolStripItem changeTable = null;
                tableShapeContextMenu.Font = ArtPallet.DefaultFont;
                // Items are only created for version 3.1. In other versions the menu stays empty
                // and the Items[2] access in Opening throws.
                if (this.version == "3.1")
                {
                    this.tableShapeContextMenu.Items.Add(this.getResourceString("TableWhere","Table Where"));
                    // The first handler is attached through index 0. Each later one goes through
                    // Count − 1, which is the item just added. In the 3.1 menu, index 2 is
                    // therefore the calculated-field item.
                    this.tableShapeContextMenu.Items[0].Click += new EventHandler(this.TableWhere_Click);
                    this.tableShapeContextMenu.Items.Add(this.getResourceString("Contraint", "Join"));
                    this.tableShapeContextMenu.Items[this.tableShapeContextMenu.Items.Count - 1].Click += new EventHandler(this.Contraint_Click);
                    this.tableShapeContextMenu.Items.Add(this.getResourceString("CalcField", "Calc. Field"));
                    this.tableShapeContextMenu.Items[this.tableShapeContextMenu.Items.Count - 1].Click += new EventHandler(this.CalcField_Click);
                    this.tableShapeContextMenu.Items.Add(this.getResourceString("TableCopy", "Copy table"));
                    this.tableShapeContextMenu.Items[this.tableShapeContextMenu.Items.Count - 1].Click += new EventHandler(this.TableCopy_Click);
                }

                ToolStripItem tmp = changeTable;
                // The menu is built once and reused. Opening hides the item at index 2 (Calc.
                // Field in 3.1) for views and cancels the menu unless exactly one item is
                // selected.
                this.tableShapeContextMenu.Opening += delegate(object sender, CancelEventArgs args)
                {
                    TableShape tshape = null;

                    if (QB.Diagramming.Core.Selection.SelectedItems.Count == 1)
                    {
                        tshape = QB.Diagramming.Core.Selection.SelectedItems[0] as TableShape;
                        if (tshape != null)
                        {
                            if (tshape.Info.Type == enMetaType.View)
                            {
                                this.tableShapeContextMenu.Items[2].Visible = false;
                                if (tmp != null)
                                {
                                    tmp.Visible = false;
                                }
                            }
                            else
                            {
                                this.tableShapeContextMenu.Items[2].Visible = true;
                                if (tmp != null)
                                {
                                    tmp.Visible = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        args.Cancel = true;                       
                    }
                };
            }
        }
        #endregion

        #region Context Menu Event
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            try
            {
                Point origin = this.Origin;
                int value = 0;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // Magnification is kept as a percentage, for example 100 for 1.0. Zoom changes
                    // in steps of 0.1, stops growing at 2.0, and stops shrinking before it would
                    // reach 0.
                    double magnification = this.Magnification.Width/100f;
                    
                    // Scroll size and origin are turned back to 100% before the zoom step and
                    // scaled again after it. This keeps the visible spot in place. For example, an
                    // origin of 300 at 1.5 becomes 200 at 1.0 and then 220 at 1.1.
                    Size asmSize = new Size((int)(this.AutoScrollMinSize.Width / magnification ), (int)(this.AutoScrollMinSize.Height / magnification));
                    Point origin2 = new Point((int)(this.Origin.X / magnification), (int)(this.Origin.Y / magnification));
                    if(e.Delta < 0)
                    {
                        // The rounded test stops a step that would reach 0. For example, 0.2 steps
                        // down to 0.1, and then 0.1 − 0.1 rounds to 0.0, so 0.1 (10%) is the
                        // smallest zoom.
                        if (Math.Round(magnification - 0.1, 1) <= 0) return;
                        magnification -= 0.1;
                    }
                    else
                    {
                        // A step up is allowed whenever the current value is below 2, so stepping
                        // from 1.0 reaches 2.0 and stops there.
                        if (magnification >= 2) return;
                        magnification += 0.1;
                    }
                    
                    this.Magnification = new SizeF((float)(magnification*100), (float)(magnification*100));
                    this.AutoScrollMinSize = new Size(
                         (int)(asmSize.Width * magnification)
                        ,(int)(asmSize.Height * magnification)
                    );
                    this.Origin = new Point(
                         (int)(origin2.X * magnification)
                        ,(int)(origin2.Y * magnification)
                    );

                    
                }
                else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // Shift plus wheel scrolls sideways 20 pixels per notch. Without a modifier it
                    // scrolls up or down. Origin is clamped at 0 but not at the far end.
                    value = origin.X - (Math.Sign(e.Delta) * 20);
                    // A positive delta, wheel away from the user, moves the origin toward 0. For
                    // example, origin X 10 with a positive delta gives −10, which is clamped to 0.
                    if (value > 0)
                        this.Origin = new Point(value, origin.Y);
                    else
                        this.Origin = new Point(0, this.Origin.Y);
                }
                else
                {
                    value = this.Origin.Y - (Math.Sign(e.Delta) * 20);
                    if (value > 0)
                        this.Origin = new Point(this.Origin.X, value);
                    else
                        this.Origin = new Point(this.Origin.X, 0);
                }
                // The scrollbars are kept in step with the changed Origin.
                this.AutoScrollPosition = this.Origin;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The new scrollbar value becomes the origin on that axis as it is, in scaled pixels,
        /// matching what OnMouseWheel writes to the scrollbars.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            try
            {
                if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    this.Origin = new Point(se.NewValue, this.Origin.Y);
                }
                else
                {
                    this.Origin = new Point(this.Origin.X, se.NewValue);
                }
            }
            catch (Exception ex)
            {                
            }
        }

        private void Controller_OnShowContextMenu(object sender, EntityMenuEventArgs e)
        {
            try
            {
                // The controller supplies the mouse event. Its location is in client coordinates,
                // which is what ContextMenu.Show expects for this control.
                menu.Show(this, e.MouseEventArgs.Location);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The tip is bound to the control's whole window handle, and the border is set to dark
        /// blue on every call. titleText is not passed on to the tooltip in this overload.
        /// </summary>
        public void SetTooltipText(string titleText, string tipText)
        {
            try
            {
                if (mTooltip == null)
                {
                    this.CreateTooltip();
                }

                mTooltip.BorderColor = Color.DarkBlue;
                mTooltip.SetToolTip(this.Handle, tipText);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The tip is limited to the given rectangle and gets a title with the large error icon.
        /// The border color stays as CreateTooltip or an earlier call left it.
        /// </summary>
        public void SetTooltipText(string titleText, string tipText, Rectangle rectangle)
        {
            try
            {
                if (mTooltip == null)
                {
                    CreateTooltip();
                }

                mTooltip.SetToolTipByRect(this.Handle, tipText, rectangle);
                mTooltip.SetTipTitle(titleText, OsIcon.ErrorLarge);
            }
            catch
            { }
        }

        public void RemoveTooltip()
        {
            try
            {
                // With no tooltip created yet there is nothing to remove, so the call does
                // nothing.
                if (mTooltip != null) mTooltip.RemoveTip(this.Handle);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Table Link Add Control
        public LinkInfo AddLink(TableFieldInfo fromInfo, TableFieldInfo toInfo)
        {
           // Uses an inner join and the static DisableAutoLink, so turning auto-links off affects
           // every control in the process.
           return AddLink(fromInfo, toInfo, enJoinType.InnerJoin, DiagramControl.DisableAutoLink);
        }

        static bool disableAutoLink = false;
        public static bool DisableAutoLink
        {
            get { return DiagramControl.disableAutoLink; }
            set { DiagramControl.disableAutoLink = value; }
        }

        public LinkInfo AddLink(TableFieldInfo fromInfo, TableFieldInfo toInfo, enJoinType join, bool dasableAutoLink)
        {
            return AddLink(fromInfo, toInfo, join, dasableAutoLink, true);
        }

        public LinkInfo AddLink(TableFieldInfo fromInfo, TableFieldInfo toInfo, enJoinType join, bool dasableAutoLink, bool useBeforeLinkJoinType)
        {
            try
            {
                // joinType starts as the caller's join and is replaced by the existing link's join
                // type when a link between the two tables is found below.
                enJoinType joinType = join;
                TableFieldInfo swapTemp = null;
                bool linkExist = false; 

                #region 기존에 From Table과 To table 사이에 링크가 존재하는지 여부 체크
                // A direct link that already exists to toInfo from any field of the source table,
                // in either role, makes the whole call return null. So a field pair is never
                // linked twice.
                foreach (LinkInfo beforeLink in fromInfo.Parent.Links)
                {
                    if (beforeLink.To.Code == toInfo.Code ||  beforeLink.From.Code == toInfo.Code) return null;                    

                    // A link that already runs in the same direction between the two tables hands
                    // over its join type and sets linkExist. That turns off the key-name
                    // auto-links below, since the tables are already joined.
                    if (beforeLink.FromTableCode == fromInfo.Parent.Code &&
                        beforeLink.ToTableCode == toInfo.Parent.Code)
                    {                        
                        linkExist = true;        
                        joinType = beforeLink.JoinType;
                        break;
                    }
                    else if (dasableAutoLink == false)
                    {
                        // A link that already runs the other way between the two tables swaps from
                        // and to. The new link then keeps the existing direction and takes that
                        // link's join type, unless useBeforeLinkJoinType is false.
                        if (beforeLink.FromTableCode == toInfo.Parent.Code &&
                        beforeLink.ToTableCode == fromInfo.Parent.Code)
                        {
                            // 기존에 방향이 다른 링크가 있을 경우 swap
                            linkExist = true;
                            swapTemp = fromInfo;
                            fromInfo = toInfo;
                            toInfo = swapTemp;
                            joinType = beforeLink.JoinType;
                            break;
                        }
                    }
                }
                #endregion

                // With useBeforeLinkJoinType false the caller's join wins. The swap of from and to
                // made above still stays in place.
                if (useBeforeLinkJoinType == false)
                {
                    joinType = join;
                }

                List<LinkInfo> addLinks = new List<LinkInfo>();

                #region 테이블 Key Fields 자동 링크

                // Auto-links are looked for only when no link between the two tables exists yet
                // and auto-linking is not turned off. For example, if both tables have a key field
                // ID and the user drags NAME to NAME, the ID pair is queued too.
                if (dasableAutoLink == false && linkExist == false)
                {
                    if (fromInfo.Parent.KeyFields.Count > 0 || toInfo.Parent.KeyFields.Count > 0)
                    {
                        foreach (TableFieldInfo fromInfoField in fromInfo.Parent.KeyFields)
                        {
                            foreach (TableFieldInfo toInfoField in toInfo.Parent.KeyFields)
                            {
                                // Names are compared with ==, which is exact and case-sensitive,
                                // so ID and Id do not pair.
                                if (fromInfoField.Name == toInfoField.Name)
                                {

                                    linkExist = false; 
                                    foreach (LinkInfo link2 in fromInfo.Parent.Links)
                                    {
                                        if (link2.ToFieldCode == toInfoField.Code &&
                                            link2.FromFieldCode == fromInfoField.Code)
                                        { 
                                            linkExist = true; break; 
                                        }
                                    }

                                    if (linkExist == false)
                                    {
                                        // This skips an auto-link that would start from the field
                                        // the user dragged. The explicit link added below already
                                        // covers that field.
                                        if (fromInfoField.Code != fromInfo.Code)
                                        {
                                            addLinks.Add(new LinkInfo(fromInfoField, toInfoField));
                                        }
                                    }
                                    // The break stops at the first name match, so each from-key
                                    // field gets at most one auto-link from each scan.
                                    break;
                                }                               
                            }

                            // Even when a key-to-key match was added above, this scan also matches
                            // the from-key against all to-table fields, key fields included. The
                            // same pair can then be queued twice, because the existing-link check
                            // only looks at links already committed.
                            foreach (TableFieldInfo toInfoField in toInfo.Parent.Fields)
                            {
                                // This scan, unlike the first, also reaches the to-table's non-key
                                // fields, so a from-key can pair with a plain column of the same
                                // name.
                                if (fromInfoField.Name == toInfoField.Name)
                                {
                                    linkExist = false;
                                    foreach (LinkInfo link2 in fromInfo.Parent.Links)
                                    {
                                        if (link2.ToFieldCode == toInfoField.Code &&
                                            link2.FromFieldCode == fromInfoField.Code)
                                        { 
                                            linkExist = true; break; 
                                        }
                                    }

                                    if (linkExist == false)
                                    {
                                        if (fromInfoField.Code != fromInfo.Code)
                                        {
                                            addLinks.Add(new LinkInfo(fromInfoField, toInfoField));
                                        }
                                    }
                                    break;
                                }                              
                            }
                        }

                        // This checks existing links through the to-table's Links, while the first
                        // two scans use the from-table's. The three scans do not always see the
                        // same link set.
                        foreach (TableFieldInfo toInfoField in toInfo.Parent.KeyFields)
                        {
                            // This scan turns the roles around: each to-table key is matched
                            // against every from-table field, so a from-table column that is not a
                            // key can still be paired with a key on the other side.
                            foreach (TableFieldInfo fromInfoField in fromInfo.Parent.Fields)
                            {
                                if (fromInfoField.Name == toInfoField.Name)
                                {
                                    linkExist = false;
                                    foreach (LinkInfo link2 in toInfo.Parent.Links)
                                    {
                                        if (link2.ToFieldCode == toInfoField.Code &&
                                            link2.FromFieldCode == fromInfoField.Code)
                                        { 
                                            linkExist = true; break; 
                                        }
                                    }

                                    if (linkExist == false)
                                    {
                                        if (fromInfoField.Code != fromInfo.Code)
                                        {
                                            addLinks.Add(new LinkInfo(fromInfoField, toInfoField));
                                        }
                                    }
                                    break;
                                }
                            }                            
                        }
                    }
                }
                #endregion

                // This is checked after the auto-links are built, so a missing shape drops the
                // queued auto-links as well.
                if(fromInfo.Shape == null || toInfo.Shape == null)
                {
                    return null;
                }
                // The main link is created only after both fields are known to have shapes on the
                // canvas.
                LinkInfo link = new LinkInfo(fromInfo, toInfo);

                LinkConnection connection = new LinkConnection(link);
                LinkCommand cmd = new LinkCommand(base.Controller, enCommandType.Add, connection);
                base.Controller.UndoManager.AddUndoCommand(cmd);
                // The main link is recorded for undo and added before any auto-link, so it is the
                // earliest of this call's entries on the undo stack.
                cmd.Redo();

                if (addLinks.Count > 0)
                {
                    List<string> addedPairs = new List<string>();
                    foreach (LinkInfo addLink in addLinks)
                    {
                        // The From|To code pair removes pairs queued by more than one scan. For
                        // example, key ID found by both the key scan and the all-fields scan is
                        // added once.
                        string pair = addLink.From.Code + "|" + addLink.To.Code;
                        if (addedPairs.Contains(pair)) continue;
                        addedPairs.Add(pair);
                        LinkInfo autoLink = addLink;
                        connection = new LinkConnection(autoLink);
                        cmd = new LinkCommand(Controller, enCommandType.Add, connection);
                        base.Controller.UndoManager.AddUndoCommand(cmd);
                        cmd.Redo();
                    }
                }

                // 테이블간 조인 연결 체크 시 OperatorType Update
                foreach (LinkInfo lk in fromInfo.Parent.Links)
                {
                    if (lk.FromTableCode == fromInfo.Parent.Code &&
                        lk.ToTableCode == toInfo.Parent.Code)
                    {
                        lk.JoinType = joinType;
                    }
                }

                if (this.OnAddLInk != null) this.OnAddLInk();

                // Only the main link is returned. Auto-links are reached through the tables' link
                // lists, and any exception makes the call return null.
                return link;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region LinkRemove
        public void RemoveLink(TableInfo tbl, LinkInfo lnk)
        {
            // The link is removed through an undoable command, and the table shape then redraws
            // its link ends.
            TableCommand tcmd = new TableCommand(base.Controller, enCommandType.Remove, new object[] { lnk.Connection }, Point.Empty);
            base.Controller.UndoManager.AddUndoCommand(tcmd);
            tcmd.Redo();

            // tbl must have a shape. The removal runs through an undoable command like the other
            // removals in this class.
            tbl.Shape.UpdateLinks();
        }
        #endregion LinkRemove
        #region 시스템에서 CheckBox 아이콘 상태 변경하여 테이블조회 - FromDataLink에서만 호출됨
        public void SetFieldUnCheck(string fieldCode)
        {
            try
            {
                // The field is looked up across the whole document by its full code. An unknown
                // code does nothing.
                TableFieldInfo info = this.Document.getTableFieldByCode(fieldCode);
                if (info != null)
                {
                    // The shape and the field info are both unchecked, so the display and the
                    // model agree.
                    if (info.Shape.Checked)
                    {
                        info.Shape.Checked = false; // CheckIconLabelMaterial의 GlobalFocuse를 변경하여 화면의 보여짐 체크박스 False
                        info.Checked = false; // TableinfoField의 Checked를 False 
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 테이블 삭제
        public void RemoveTable(TableInfo tabinfo)
        {
            try
            {
                // Every table whose code matches is removed. Each removal goes on the undo stack
                // separately.
                foreach (TableInfo tb in ((DiagramDocument)this.mDocument).Tables)
                {
                    // Tables are matched by code, and each removal gets its own undo entry. The
                    // document is read through mDocument cast to DiagramDocument.
                    if (tb.Code == tabinfo.Code)
                    {
                        TableCommand tcmd = new TableCommand(base.Controller, enCommandType.Remove, new object[] { tb.Shape }, Point.Empty);
                        base.Controller.UndoManager.AddUndoCommand(tcmd);
                        tcmd.Redo();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            
        }
        #endregion

        #region Required Event Methods

        private void tblShape_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs fieldInfo)
        {
             // The shape's event is passed on with this control as sender, so subscribers do not
             // need to know about table shapes.
             if (this.OnFieldStateChangeHandler != null) this.OnFieldStateChangeHandler(this, fieldInfo);            
        }

        private void tblShape_OnFieldDoubleClick(object sender, FieldDoubleClickEventArgs e)
        {
             if (this.OnFieldDoubleClickHandler != null) this.OnFieldDoubleClickHandler(this, e);
        }

        /// <summary>
        /// 현재 Scroll 위치에 따른 Diagram의 시작점을 반환합니다.
        /// </summary>
        public Point GetStartingPoint()
        {
            // 25 plus 16 is added to the scroll position before scaling, so the start point falls
            // inside the visible area past the header. At 100% with no scroll this gives (41, 41)
            // in view units.
            int ow = 25; // 헤더 및 사용자 Ownerdrawn함수 출력이 포함된 크기가 다이어그램 화면의 사용자에게 보여지는 첫 시작위치에서 부터 25만큼 보정되어 표시되고 있습니다.
            float wE = (ow + 16 + this.AutoScrollPosition.X) * this.Magnification.Width / 100;
            float hE = (ow + 16 + this.AutoScrollPosition.Y) * this.Magnification.Height / 100;
            Point efPoint  = Point.Round(base.View.ViewToWorld(new PointF(wE ,hE)));
            return efPoint;
        }

        /// <summary>
        /// Moving a shape may push its right or bottom edge past the current scroll area.
        /// </summary>
        private void tblShape_OnMove(object sender, Rectangle rectangle)
        {
            setAutoScrollMinSize(rectangle);
        }      

        private void tblShape_OnExpand(object sender, Rectangle rectangle)
        {
             setAutoScrollMinSize(rectangle);
        }

        private void tblShape_OnTransform(object sender, Rectangle rectangle)
        {
             setAutoScrollMinSize(rectangle);
        }

        private void setAutoScrollMinSize(Rectangle rectangle)
        {
            // The scroll area covers the farthest right and bottom shape edges seen so far plus a
            // 25-unit margin, scaled by magnification. For example, an edge at 975 at 200% gives
            // 2000.
            int ow = 25;
            if (this.mDocument as DiagramDocument != null)
            {
                // Width and height are checked separately, so a shape that grows both ways sets
                // AutoScrollMinSize twice. ScrollWidth and ScrollHeight are kept in world units
                // and scaled only when the size is set.
                if (rectangle.Right > getDiagramDocument(mDocument).ScrollWidth)
                {
                    this.getDiagramDocument(mDocument).ScrollWidth = rectangle.Right;
                    int widgetW = getDiagramDocument(mDocument).ScrollWidth + ow;
                    int widgetH = getDiagramDocument(mDocument).ScrollHeight + ow;

                    SizeF dSize = new SizeF(this.Magnification.Width * widgetW / 100, this.Magnification.Height * widgetH / 100);

                    this.AutoScrollMinSize = Size.Round(dSize);
                }
                if (rectangle.Bottom > getDiagramDocument(mDocument).ScrollHeight)
                {
                    this.getDiagramDocument(mDocument).ScrollHeight = rectangle.Bottom;
                    int widgetW = getDiagramDocument(mDocument).ScrollWidth + ow;
                    int widgetH = getDiagramDocument(mDocument).ScrollHeight + ow;
                    SizeF dSize = new SizeF(this.Magnification.Width * widgetW / 100, this.Magnification.Height * widgetH / 100);

                    this.AutoScrollMinSize = Size.Round(dSize);
                }
            }
        }

        /// <summary>
        /// Returns mDocument as a DiagramDocument, or null when the document is another type.
        /// </summary>
        private DiagramDocument getDiagramDocument(Document document)
        {
            return this.mDocument as DiagramDocument;
        }
        private void mView_OnCursorChange(object sender, CursorEventArgs e)
        {
            this.Cursor = e.Cursor;
        }

        private void View_OnBackColorChange(object sender, ColorEventArgs e)
        {
            // The new color is stored in the current page's ambience, so it belongs to the
            // document and not only to the control.
            if (this.Document != null) this.Document.Model.CurrentPage.Ambience.BackgroundColor = e.Color;
            base.Invalidate();
        }

        #endregion Required Event Methods

        #region Menu Events

        private void BuildMenu()
        {
            this.menu.MenuItems.Clear();
        }

        private void OnDelete(object sender, EventArgs e)
        {
        }

        private void OnProperties(object sender, EventArgs e)
        {
            // The canvas properties request carries this control as the only selected object.
            base.RaiseOnShowCanvasProperties(new SelectionEventArgs(new object[] { this }));
        }

        private void OnRecShape(object sender, EventArgs e)
        {
        }

        private void OnNewConnection(object sender, EventArgs e)
        {
        }

        #endregion Menu Events

        #region public SaveAs

        /// <summary>
        /// Unlike Open, this method lets every exception reach the caller. RaiseOnDiagramSaved runs
        /// only when Serialize returns normally.
        /// </summary>
        public override void SaveAs(string path)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                throw new DirectoryNotFoundException("Create the directory before saving the diagram to it.");

            // The existing file is deleted before writing. A failed Serialize leaves no file at
            // the path.
            base.RaiseOnSavingDiagram(path);

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // Serialize the Document
            Document.Serialize(path);

            base.RaiseOnDiagramSaved(path);
        }

        #endregion

        #region Load
        /// <summary>
        /// The directory check sits outside the try, so a DirectoryNotFoundException reaches the
        /// caller. A missing file makes OpenDocument return null, AttachToDocument then throws, the
        /// catch writes it to debug output, and the old document stays attached with no opened
        /// notice.
        /// </summary>
        public override void Open(string path)
        {
            if(!Directory.Exists(Path.GetDirectoryName(path)))
                throw new DirectoryNotFoundException("Create the directory before saving the diagram to it.");
            try
            {
                // Updating blocks NotifyOnDiagramEntryChanged while the document loads. Exceptions
                // are only written to debug output, so callers see no error.
                Updating = true;
                base.RaiseOnOpeningDiagram(path);
                DiagramDocument tempDocument = this.OpenDocument(path);
                this.AttachToDocument(tempDocument);
                base.RaiseOnDiagramOpened(path);
            }
            catch (Exception ex)
            {
                Debug.Write(ex.ToString());
            }
            finally
            {
                Updating = false;
            }
        }
        #endregion

        #region NewDocument
        /// <summary>
        /// 새문서
        /// </summary>
        public override void NewDocument()
        {
            // The undo history is cleared after attaching, so undo cannot reach commands recorded
            // against the previous document's shapes.
            base.RaiseOnNewDiagram();

            this.AttachToDocument(new DiagramDocument());

            base.Controller.UndoManager.ClearUndoRedo();
        }
        #endregion

        #region AttachToDocument

        /// <summary>
        /// Attaches the control to the given document and prepares the 
        /// control for painting the shapes on its surface.
        /// </summary>
        /// <param name="document">The document to attach the control to.</param>
        private void AttachToDocument(DiagramDocument document)
        {
            if (document == null)
                throw new ArgumentNullException();

            // Clean-up if we have an existing document
            if (Document != null) 
                Document.Clear();

            // The field is set directly. Document reads it back through the base class, and the
            // code below works with both names.
            mDocument = document;
            // The scroll area starts from zero and grows again as AddShape calls
            // setAutoScrollMinSize for each table shape.
            base.AutoScrollMinSize = new Size(0, 0);

            // Attach to the new document
            base.View.Model = Document.Model;
            base.Controller.Model = Document.Model;
            // Selection is static, so the control that attached a document last owns the shared
            // selection's controller.
            QB.Diagramming.Core.Selection.Controller = base.Controller;

            document.Model.CurrentPage.Ambience.BackgroundColor = this.BackColor;
            document.Model.SetCurrentPage(0);                       

            // Prepare the shapes of the new document
            foreach (TableInfo table in document.Tables) 
            {
                // Loaded tables keep the shapes they were saved with. Each is added to the model
                // without an undo entry and gets this control's move, field-state and double-click
                // handlers.
                this.AddShape(table.Shape);
                table.Shape.OnMove += new TableShape.EventMove(this.tblShape_OnMove);
                table.Shape.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(tblShape_OnFieldStateChange);
                table.Shape.OnFieldDoubleClick += new EventHandler<FieldDoubleClickEventArgs>(tblShape_OnFieldDoubleClick);
            }

            TableInfo fromTblInfo = null, toTblInfo = null;
            foreach (LinkInfo link in document.Links) 
            {
                // Links whose tables are missing from the loaded document are skipped. These links
                // go straight into the model without undo entries, so loading cannot be undone.
                fromTblInfo = document.Tables[link.FromTableCode];
                toTblInfo = document.Tables[link.ToTableCode];
                if (fromTblInfo != null && toTblInfo != null)
                {
                    // InitLink binds the loaded link to the field objects of the loaded tables,
                    // found by the field codes the link saved.
                    link.InitLink(fromTblInfo.Fields[link.FromFieldCode], toTblInfo.Fields[link.ToFieldCode]);
                    LinkConnection connection = new LinkConnection(link);
                    LinkCommand cmd = new LinkCommand(base.Controller, enCommandType.Add, connection);
                    cmd.Redo();
                }
            }
            
            QB.Diagramming.Core.Selection.Clear();
            base.Invalidate();

            // The drag handler is attached to the new document's model, so field dragging works
            // for each document that is attached.
            document.Model.OnItemDrag += new EventHandler<ShapeMaterialMouseEventArgs>(Model_OnItemDrag);
        }

        /// <summary>
        /// Actually opens the requested document.
        /// </summary>
        /// <param name="path">The path of the document to open.</param>
        /// <returns>A new document.</returns>
        private DiagramDocument OpenDocument(string path)
        {
            // Returns null when no file exists at the path. Deserialization errors propagate to
            // Open, which catches them.
            DiagramDocument document = null;

            // Open the deserialized document
            if (File.Exists(path))
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // CloseInput lets the reader close the file stream when the using block disposes
                // it.
                xmlSettings.CloseInput = true;
                // CheckCharacters is false, so characters that are invalid in XML are read without
                // throwing.
                xmlSettings.CheckCharacters = false;
                using (XmlReader reader = XmlReader.Create(path, xmlSettings))
                {
                    XmlSerializer xmlSerializer
                        = new XmlSerializer(typeof(DiagramDocument));
                    document = (DiagramDocument)xmlSerializer.Deserialize(reader);
                }
            }
            return document;
        }
        #endregion

        #region OpenDocumentByXML
        public void OpenDocumentByXML(string XML)
        {
            try
            {
                // The opening and opened notices pass an empty path because the document comes
                // from a string. Any failure goes only to debug output and leaves the old document
                // attached.
                RaiseOnOpeningDiagram("");
                // Zoom and scroll are reset before loading from XML, since the new document's
                // scroll size starts from zero.
                this.Magnification = new SizeF(100f, 100f);
                this.Origin = new Point(0, 0);
                DiagramDocument tempDocument = this.GetDocumentByXml(XML);
                this.AttachToDocument(tempDocument);
                RaiseOnDiagramOpened("");
                tempDocument = null;
            }
            catch (Exception ex)
            {
                Debug.Write(ex.ToString());
            }
        }

        private DiagramDocument GetDocumentByXml(string XML)
        {
            DiagramDocument document = null;
            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.CloseInput = true;
            xmlSettings.CheckCharacters = false;

            UTF8Encoding encoding = new UTF8Encoding();

            // The string is encoded as UTF-8 bytes and read through a MemoryStream, so the
            // XmlReader sees the same bytes a UTF-8 file would give.
            byte[] buffer = encoding.GetBytes(XML);
            Stream xmlReader = new MemoryStream(buffer);
            using (XmlReader reader = XmlReader.Create(xmlReader, xmlSettings))
            {
                XmlSerializer xmlSerializer
                    = new XmlSerializer(typeof(DiagramDocument));
                document = (DiagramDocument)xmlSerializer.Deserialize(reader);
            }
            xmlReader.Close();
            xmlReader = null;
            buffer = null;
            return document;
        }

        #endregion
      
        #region IController  Member

        /// <summary>
        /// Adds a shape to the diagram. 
        /// </summary>
        /// <param name="shape">The shape to add.</param>
        public IShape AddShape(IShape shape)
        {
            // The shape goes straight into the model with no undo entry, and the scroll area grows
            // to cover it.
            base.Controller.Model.AddShape(shape);
            setAutoScrollMinSize(shape.Rectangle);

            return shape;
        }

        /// <summary>
        /// Adds the given connection to the diagram.
        /// </summary>
        /// <param name="connection">The connection to add.</param>
        /// <returns>Returns the newly added connection.</returns>
        public IConnection AddConnection(IConnection connection)
        {
            base.Controller.Model.AddConnection(connection);
            return connection;
        }

        public IConnection AddConnection(IConnector from, IConnector to)
        {
            // The connection starts at empty points and is added to the model first. Its ends are
            // then attached to the two connectors, which fixes where it is drawn.
            Connection connection = new Connection(Point.Empty, Point.Empty);
            this.AddConnection(connection);

            from.AttachConnector(connection.From);
            to.AttachConnector(connection.To);

            return connection;
        }

        /// <summary>
        /// Changes the paint style of the selected entities.
        /// </summary>
        /// <param name="paintStyle">The paint style to change the selected items to.</param>
        public void ChangeStyle(IPaintStyle paintStyle)
        {
            base.Controller.ChangeStyle(paintStyle);
        }

        /// <summary>
        /// Changes the fill style of the selected entities.
        /// </summary>
        /// <param name="penStyle">The pen style to change the selected items to.</param>
        public void ChangeStyle(IPenStyle penStyle)
        {
            base.Controller.ChangeStyle(penStyle);
        }

        /// <summary>
        /// Re-layouts the selected entities, or, if no entities are selected,
        /// the entire diagram model.
        /// </summary>
        /// <param name="type">The type of layout to give the entities.</param>
        /// <exception cref="InconsistencyException">Occurs when the diagram or selected entities contains no shapes.</exception>
        public void Layout(LayoutType type)
        {
            // Layout fails on an empty page. Tree layouts use the first selected item as root, or
            // else the first shape.
            if (base.Controller.Model.CurrentPage.Shapes.Count == 0)
                throw new InconsistencyException("There are no shapes on the canvas; there's nothing to lay out.");
            // Each layout type is run as a named activity of the base control. A type not listed
            // does nothing.
            switch (type)
            {
                case LayoutType.ForceDirected:
                    base.RunActivity("ForceDirected Layout");
                    break;
                case LayoutType.FruchtermanReingold:
                    base.RunActivity("FruchtermanReingold Layout");
                    break;
                case LayoutType.RadialTree:
                    this.SetLayoutRoot();
                    base.RunActivity("Radial TreeLayout");
                    break;
                case LayoutType.BalloonTree:
                    this.SetLayoutRoot();
                    base.RunActivity("Balloon TreeLayout");
                    break;
                case LayoutType.StandardTree:
                    this.SetLayoutRoot();
                    base.RunActivity("Standard TreeLayout");
                    break;
            }
        }

        private void SetLayoutRoot()
        {
            // A root set by an earlier tree layout is kept, so later tree layouts reuse it. Only a
            // missing root is filled in from the selection or from the page's first shape.
            if (base.Controller.Model.LayoutRoot == null)
            {
                if (base.SelectedItems.Count > 0) 
                    base.Controller.Model.LayoutRoot = base.SelectedItems[0] as IShape;
                else
                    base.Controller.Model.LayoutRoot = base.Controller.Model.CurrentPage.Shapes[0];
            }
        }

        /// <summary>
        /// Unwraps the given bundle.  This operation will remove the bundle
        /// shape from the canvas and cause its children to be visible again.
        /// </summary>
        /// <param name="bundle">The bundle to unwrap.</param>
        public void Unwrap(IBundle bundle)
        {
            if (bundle != null)
            {
                // The bundle area is invalidated with a 30-unit margin so the children's edges are
                // redrawn.
                Anchors.Clear();
                // The bundle's entities go back into the model, and the box that bounds them is
                // then widened by 30 on each side and redrawn.
                base.Controller.Model.Unwrap(bundle.Entities);
                Rectangle r = Utils.BoundingRectangle(bundle.Entities);
                r.Inflate(30, 30);
                base.Controller.View.Invalidate(r);
            }
        }
        #endregion
        #region 키워드검색

        public List<SearchResultInfo> getKeywordSearchList(string kw)
        {
            List<SearchResultInfo> list = new List<SearchResultInfo >();
            // Null or empty input returns an empty list. The keyword is lowered and trimmed, so "
            // Ord " searches for ord.
            if (string.IsNullOrEmpty(kw)) return list;
            // The search is a case-insensitive substring match over code, name and description. A
            // table match skips searching that table's fields.
            string searchKW = kw.ToLower().Trim();

            foreach (TableInfo table in Document.Tables)
            {
                // The lowering is culture-sensitive. For example, a table ORDERS matches ord by
                // code, gives one table result, and none of its fields are searched.
                if (table.Code != null && table.Code.ToLower().IndexOf(searchKW) >= 0 ||
                    table.Name != null && table.Name.ToLower().IndexOf(searchKW) >= 0 ||
                    table.Description != null && table.Description.ToLower().IndexOf(searchKW) >= 0)
                {
                    list.Add(new SearchResultInfo(enSearchResultType.Table, table, ""));
                }
                else
                {
                    foreach (TableFieldInfo field in table.Fields)
                    {
                        if (field.Code != null && field.Code.ToLower().IndexOf(searchKW) >= 0 ||
                            field.Name != null && field.Name.ToLower().IndexOf(searchKW) >= 0 ||
                            field.Description != null && field.Description.ToLower().IndexOf(searchKW) >= 0)
                        {
                            // A field result carries its table's name, so the result list can show
                            // where the field lives.
                            list.Add(new SearchResultInfo(enSearchResultType.Field, field, table.Name));
                        }
                    }
                }
            }
            return list;
        }

        public void SelectTableField(enSearchResultType type, string code)
        {
            try
            {
                // The first matching table or field wins, and the loop ends after it has been
                // shown. A table result matches on exact code.
                foreach (TableInfo table in Document.Tables)
                {
                    bool find = false;
                    TableFieldInfo foundField = null;
                    // Table results match on exact Code. Field results also set the global focused
                    // field, which highlights it.
                    if (type == enSearchResultType.Table)
                    {
                        if (table.Code == code)
                        {
                            find = true;
                        }
                    }
                    else
                    {
                        foreach (TableFieldInfo field in table.Fields)
                        {
                            if (field.Code.Equals(code))
                            {
                                // GlobalFocusedTableField is static, so only one field in the
                                // whole process is highlighted at a time.
                                TableFieldShape.GlobalFocusedTableField = field;
                                foundField = field;
                                find = true;
                                break;
                            }
                        }
                    }

                    if (find)
                    {
                        // The shape is brought to front and fully expanded before the field's top
                        // is read, so the row is visible and placed where it will be drawn.
                        table.Shape.SendToFront();
                        table.Shape.ExpandAll();
                        base.View.PaintTracker(table.Shape.Rectangle, true);

                        // To center the hilighted shape, calculate the appropriate origin point.
                        int newOriginX = table.Shape.Rectangle.Left * (int)base.View.Magnification.Width / 100;
                        // Worked example at magnification 100: table left 800, field top 900,
                        // client 600 by 400. This gives origin (800 − 300, 900 − 200) = (500,
                        // 700), and it is then clamped to the scroll range. The magnification is
                        // cut to an int before multiplying.
                        int newOriginY = (foundField != null ? foundField.Shape.Rectangle.Top : table.Shape.Rectangle.Top) * (int)base.View.Magnification.Height / 100;

                        newOriginX -= base.ClientRectangle.Width / 2 * (int)base.View.Magnification.Width / 100;
                        newOriginY -= base.ClientRectangle.Height / 2 * (int)base.View.Magnification.Height / 100;

                        int horizontalValue = Math.Min(Math.Max(newOriginX, base.HorizontalScroll.Minimum), base.HorizontalScroll.Maximum);
                        int verticalValue = Math.Min(Math.Max(newOriginY, base.VerticalScroll.Minimum), base.VerticalScroll.Maximum);

                        this.View.Origin = new Point(horizontalValue, verticalValue);
                        // The values are clamped to the scrollbar range first because a ScrollBar
                        // throws when Value is set outside Minimum to Maximum.
                        base.HorizontalScroll.Value = horizontalValue;
                        base.VerticalScroll.Value = verticalValue;
                        base.AutoScrollPosition = base.View.Origin;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void SelectTableField(string fieldCode)
        {
            // When no field matches fieldCode, the formula text is tried as a second field code.
            this.SelectTableField(fieldCode, string.Empty);
        }

        public void SelectTableField(string fieldCode , string formula)
        {
            try
            {
                // The formula text is searched only when no field with fieldCode exists. Both
                // searches stop at the first match.
                bool find = false;
                foreach (TableInfo table in Document.Tables)
                {   
                    foreach (TableFieldInfo field in table.Fields)
                    {
                        if (field.Code.Equals(fieldCode))
                        {
                            TableFieldShape.GlobalFocusedTableField = field;
                            table.Shape.SendToFront();
                            table.Shape.ExpandAll();
                            base.View.PaintTracker(table.Shape.Rectangle, true);

                            // To center the hilighted shape, calculate the appropriate origin point.
                            int newOriginX = table.Shape.Rectangle.Left * (int)base.View.Magnification.Width / 100;
                            int newOriginY = field.Shape.Rectangle.Top * (int)base.View.Magnification.Height / 100;

                            newOriginX -= base.ClientRectangle.Width / 2 * (int)base.View.Magnification.Width / 100;
                            newOriginY -= base.ClientRectangle.Height / 2 * (int)base.View.Magnification.Height / 100;

                            int horizontalValue = Math.Min(Math.Max(newOriginX, base.HorizontalScroll.Minimum), base.HorizontalScroll.Maximum);
                            int verticalValue = Math.Min(Math.Max(newOriginY, base.VerticalScroll.Minimum), base.VerticalScroll.Maximum);

                            this.View.Origin = new Point(horizontalValue, verticalValue);
                            base.HorizontalScroll.Value = horizontalValue;
                            base.VerticalScroll.Value = verticalValue;
                            base.AutoScrollPosition = base.View.Origin;
                            find = true;
                            break;
                        }
                    }

                    if (find)
                    {
                        break;
                    }
                }

                if (find == false && string.IsNullOrEmpty(formula) == false)
                {
                    foreach (TableInfo table in Document.Tables)
                    {
                        foreach (TableFieldInfo field in table.Fields)
                        {
                            if (field.Code.Equals(formula))
                            {
                                // Once the fallback has found the field, it is focused, shown and
                                // centered the same way as a direct match.
                                TableFieldShape.GlobalFocusedTableField = field;
                                table.Shape.SendToFront();
                                table.Shape.ExpandAll();
                                base.View.PaintTracker(table.Shape.Rectangle, true);

                                // To center the hilighted shape, calculate the appropriate origin point.
                                int newOriginX = table.Shape.Rectangle.Left * (int)base.View.Magnification.Width / 100;
                                int newOriginY = field.Shape.Rectangle.Top * (int)base.View.Magnification.Height / 100;

                                newOriginX -= base.ClientRectangle.Width / 2 * (int)base.View.Magnification.Width / 100;
                                newOriginY -= base.ClientRectangle.Height / 2 * (int)base.View.Magnification.Height / 100;

                                int horizontalValue = Math.Min(Math.Max(newOriginX, base.HorizontalScroll.Minimum), base.HorizontalScroll.Maximum);
                                int verticalValue = Math.Min(Math.Max(newOriginY, base.VerticalScroll.Minimum), base.VerticalScroll.Maximum);

                                this.View.Origin = new Point(horizontalValue, verticalValue);
                                base.HorizontalScroll.Value = horizontalValue;
                                base.VerticalScroll.Value = verticalValue;
                                base.AutoScrollPosition = base.View.Origin;
                                find = true;
                                break;
                            }
                        }

                        if (find)
                        {
                            break;
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region OnDiagramEntryChanged
        /// <summary>
        /// Diagram안의 Shape변경 Event
        /// </summary>
        private EventHandler<DiagramEntryChangeEventArgs> OnDiagramEntryChangedHandler = null;
        public event EventHandler<DiagramEntryChangeEventArgs> OnDiagramEntryChanged    
        {
            add
            {
                this.OnDiagramEntryChangedHandler =
                    (EventHandler<DiagramEntryChangeEventArgs>)
                    System.Delegate.Combine(this.OnDiagramEntryChangedHandler, value);
            }
            remove
            {
                this.OnDiagramEntryChangedHandler =
                    (EventHandler<DiagramEntryChangeEventArgs>)
                    System.Delegate.Remove(this.OnDiagramEntryChangedHandler, value);
            }
        }

        /// <summary>
        /// Public, so shape and command code can report added or removed entries. removed tells
        /// subscribers which of the two happened.
        /// </summary>
        public void NotifyOnDiagramEntryChanged(object[] entries, bool removed)
        {
            // No entry-change notices are raised while Updating is set, for example during Open.
            if (Updating) return;
            if (this.OnDiagramEntryChangedHandler != null)
            {
                this.OnDiagramEntryChangedHandler(this, new DiagramEntryChangeEventArgs(entries, removed));
            }
        }
        #endregion
        #region Variables

        private const int WM_VSCROLL = 277;
        private const int WM_HSCROLL = 276;

        /// <summary>
        /// Fields for the tooltips, menus, loader and remembered link. The menus and tooltips are
        /// created lazily or in the constructor and set to null by the finalizer.
        /// </summary>
        private ContextMenu menu;
        private Tooltip mTooltip;
        private TooltipShape mTooltipShape;
        private IxriRia.Diagram.DataLoader.DataLoader dataLoader;
        private bool visibleCalc;
        private bool visibleWhereTab;
        private ContextMenuStrip jointContextMenu;
        /// <summary>
        /// Built once by tableShapeContextMenuMake and reused for every right click on a table.
        /// </summary>
        private ContextMenuStrip tableShapeContextMenu;
        private LinkInfo selectedLinkInfo;
        private enDBType dbType;
        private string version;
        private ToolTip mToolTipObject;
        /// <summary>
        /// The object whose hover tip was shown last. It is compared with the next sender so the
        /// same tip is not shown twice in a row.
        /// </summary>
        private object mToolTipTarget;
        #endregion Variables

        #region Properties
        /// <summary>
        /// Open sets it around loading, and NotifyOnDiagramEntryChanged raises nothing while it is
        /// true. It is public, so callers can also silence entry notices during a batch of changes.
        /// </summary>
        public bool Updating { get; set; }
        #endregion Properties
    }
}
