/*
 * TableFieldShape draws one table field row inside a TableShape. It keeps the field's
 * TableFieldInfo and the shape pointing at each other, and turns checkbox toggles and left clicks
 * into OnFieldStateChange and OnFieldDoubleClick events. A double click is detected through a
 * static focused field and a static deadline 0.3 seconds after the last click, and both are shared
 * by every field shape. Left and right LinkConnectors are created on demand and re-attached by
 * UpdateLinks, choosing sides by where the two tables sit horizontally. TableInfo holds a table's
 * settings, fields and key fields, and rebuilds its TableShape when read from XML. When written,
 * it stores the shape's geometry and expands calculated-field formulas into FormulaEx.
 */
#region using
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using QB.Diagramming.Core;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
#endregion

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// 테이블 상세항목 클래스
    /// </summary>
    public class TableFieldShape : CheckIconLabelMaterial, ITableFieldShape, IEntity, IXmlSerializable, IDisposable
    {

        #region 전역변수(Private & Friend...)

        // 도움말
        private string mTooltipText;

        // 상세항목 정보를 가지고 있는 클래스
        private TableFieldInfo mInfo;

        // 왼쪽 링크가 붙는 위치 연결점
        private LinkConnector mLeftConnector;

        // 오른쪽 링크가 붙는 위치 연결점
        private LinkConnector mRightConnector;

        /// <summary>
        /// 필드 Select 표시 그림
        /// </summary>
        protected Bitmap mActiveSelectIcon;
        #endregion

        #region 이벤트 선언

        /// <summary>
        /// 필드 체크상태 변경 이벤트
        /// </summary>
        public event EventHandler<TableFieldInfoStatusChangeEventArgs> OnFieldStateChange;

        /// <summary>
        /// 필드 선택 변경 이벤트 핸들러
        /// </summary>
        public event EventHandler<FieldDoubleClickEventArgs> OnFieldDoubleClick;   

        #endregion

        #region 속성들

        /// <summary>
        /// TableShape 타입의 부모 shape 속성
        /// </summary>
        public TableShape ParentShape
        {
            get
            {
                // A direct cast, so an owning shape of any other type throws InvalidCastException,
                // and a null Shape gives null.
                return (TableShape)this.Shape;
            }
        }

        /// <summary>
        /// 도움말
        /// </summary>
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
        /// 선택되었는지 속성
        /// </summary>
        public bool Checked
        {
            get
            {
                // The field counts as checked when the checkbox icon is not collapsed, so Checked
                // and Collapsed are always opposites.
                return !mCheckBoxIcon.Collapsed;
            }
            set
            {
                mCheckBoxIcon.Collapsed = !value;
            }
        }

        /// <summary>
        /// Applies the same inversion as Checked, but through the icon's setCollapsed method
        /// instead of its Collapsed property.
        /// </summary>
        public void setChecked(bool value)
        {
            mCheckBoxIcon.setCollapsed(!value);
        }

        /// <summary>
        /// 필드명, 필드설명 중 표기될 값
        /// </summary>
        private enDisplayOrder mDisplayOrder = enDisplayOrder.dispName;

        /// <summary>
        /// Read at every Paint. dispDescription shows the field's Description, and every other
        /// value shows its Name.
        /// </summary>
        public enDisplayOrder DisplayOrder
        {
            get { return mDisplayOrder; }
            set { mDisplayOrder = value; }
        }
        /// <summary>
        /// 상세항목 정보 클래스 속성
        /// </summary>
        public TableFieldInfo Info
        {
            get
            {
                return mInfo;
            }
        }

        /// <summary>
        /// 가시 속성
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

                // The connectors exist only after CreateConnector has run, hence the null checks.
                // Once they exist, they are shown or hidden together with the row.
                if (mLeftConnector != null)
                    mLeftConnector.Visible = value;

                if (mRightConnector != null)
                    mRightConnector.Visible = value;
            }
        }

        /// <summary>
        /// 표시될 상세항목 명
        /// </summary>
        public override string Text
        {
            get
            {
                return mText;
            }
            set
            {
                mText = mInfo.Name;
            }
        }

        /// <summary>
        /// 왼쪽 링크 연결점 속성
        /// </summary>
        public LinkConnector LeftConnector
        {
            get
            {
                return mLeftConnector;
            }
        }

        /// <summary>
        /// 오른쪽 링크 연결점 속성
        /// </summary>
        public LinkConnector RightConnector
        {
            get
            {
                return mRightConnector;
            }
        }
        #endregion

        #region override 메소드
        /// <summary>
        /// 상세항목을 그리는 메소드
        /// </summary>
        /// <param name="g">Graphic 객체</param>
        public override void Paint(Graphics g)
        {
            // Rows outside the clip area return before anything else, so their text is not
            // refreshed either.
            if (!g.ClipBounds.IntersectsWith((RectangleF)this.Rectangle))
                return;

            // mText is rebuilt from the info on each paint, so a DisplayOrder change shows on the
            // next repaint without touching Text.
            if (this.mDisplayOrder == enDisplayOrder.dispDescription)
                this.mText = mInfo.Description;
            else
                this.mText = mInfo.Name;

            if (!Visible)
                return;

            // The container keeps the clip change below local. EndContainer restores the caller's
            // Graphics state.
            GraphicsContainer container = g.BeginContainer();

            // Clipping to the parent table's rectangle stops rows that overflow a shrunken table
            // from drawing outside it. Further down, a field with at least one link is drawn in
            // the linked-field font and brush, and any other field in the default ones.
            g.SetClip(this.Shape.Rectangle);

            // 아이콘이 있는 경우 아이콘 그리기
            if (mIcon != null)
            {
                // The icon sits right of the checkbox icon with a 2-pixel gap. For example, a row
                // Left of 10 and a checkbox width of 16 put the icon at x = 28, level with the
                // row's top.
                Rectangle rectIcon = new Rectangle(this.Rectangle.Left + this.mCheckBoxIcon.Icon.Width + 2, this.Rectangle.Top, this.mIcon.Size.Width, this.mIcon.Height);
                g.DrawImage(mIcon, rectIcon);
            }

            // 라벨텍스트(name)

            if (0 < this.Info.Links.Count)
                g.DrawString(mText, TableFieldStyle.LinkedFieldFont, TableFieldStyle.LinkedFieldFontBrush, TextRectangle, this.stringFormat);
            else
                g.DrawString(mText, TableFieldStyle.DefaultFont, TableFieldStyle.DefaultFontBrush, TextRectangle, this.stringFormat);

            // ActiveSelect is set through GlobalFocusedTableField. The dashed red frame is moved
            // 25 px left and 2 px up and grown by 10 px and 2 px. For example, a row at (40,100)
            // sized 150x18 gets a frame at (15,98) sized 160x20.
            if (this.Info != null && this.Info.ActiveSelect)
            {
                Pen borderPen = new Pen(Color.Red);
                borderPen.Width = 2;
                borderPen.DashCap = System.Drawing.Drawing2D.DashCap.Flat;
                borderPen.DashPattern = new float[] { 1f, 1f };                
                Rectangle rect = new Rectangle(new Point(this.Rectangle.Left - 25, this.Rectangle.Top - 2), new Size(this.Rectangle.Width + 10, this.Rectangle.Height + 2));
                g.DrawRectangle(borderPen, rect);
            }

            g.EndContainer(container);
        }

        /// <summary>
        /// 영역 좌표 변경 메소드
        /// </summary>
        /// <param name="rectangle">변경할 영역</param>
        public override void Transform(Rectangle rectangle)
        {
            base.Transform(rectangle);
        }
        #endregion

        /// <summary>
        /// 링크 연결점 생성 메소드
        /// </summary>
        /// <param name="linkinfo">링크 정보 클래스 객체</param>
        /// <returns>링크 연결점 생성 성공여부</returns>
        public bool CreateConnector(LinkInfo linkinfo)
        {
            // Without a parent shape there is no edge to place the connectors on, so the call
            // reports false.
            if (this.Shape == null)
                return false;

            // 새로운 연결점이 요구되는 경우
            if (null == mLeftConnector)
                mLeftConnector = new LinkConnector(
                    new Point(this.Shape.Rectangle.Left, this.Rectangle.Top),
                    this.Shape.Model);

            // 새로운 연결점이 요구되는 경우
            if (null == mRightConnector)
                mRightConnector = new LinkConnector(
                    new Point(this.Shape.Rectangle.Right, this.Rectangle.Top),
                    this.Shape.Model);

            // Both connectors' Info is overwritten on each call, so after several calls they hold
            // the LinkInfo passed last.
            mLeftConnector.Shape  = this;
            mLeftConnector.Info   = linkinfo;

            mRightConnector.Info  = linkinfo;
            mRightConnector.Shape = this;

            // The connectors are added to the parent's Connectors on every successful call,
            // whether they were just created or reused.
            this.ParentShape.Connectors.Add(mLeftConnector);
            this.ParentShape.Connectors.Add(mRightConnector);

            return true;
        }

        /// <summary>
        /// 해당 상세항목 링크가 붙는 위치를 변경하는 메소드
        /// </summary>
        /// <param name="ptParent">상세항목 좌표</param>
        public void UpdateLinks(Point ptParent)
        {
            // For each link, the choice of sides depends on the two tables' left edges. If this
            // table starts further left and its horizontal middle lies left of the target's left
            // edge, this table's right connector is joined to the target's left one. If this table
            // starts further left but the target begins at or before that middle, right is joined
            // to right. Otherwise, left is joined to right. Any exception inside the try is caught
            // and ignored, so it never reaches the caller.
            try
            {
                TableFieldInfo ftTarget = null;
 
                foreach (LinkInfo item in this.Info.Links)
                {
                    // ftTarget is the field that GetTarget returns for this field. The connectors
                    // of its shape are the other ends of the connection.
                    ftTarget = item.GetTarget(mInfo);
                    
                    // Example: this table has Left 100 and Width 200, so its middle is at 200. A
                    // target at Left 350 gives right-to-left, a target at 150 gives
                    // right-to-right, and a target at 80 gives left-to-right.
                    if (this.Shape.Rectangle.Left < ftTarget.Shape.Rectangle.Left)
                    {
                        if (this.Shape.Rectangle.Left + this.Shape.Rectangle.Width / 2 < ftTarget.Shape.Rectangle.Left)
                        {
                            item.Connection.ReattachConnectors(this.RightConnector, ftTarget.Shape.LeftConnector);
                        }
                        else
                        {
                            item.Connection.ReattachConnectors(this.RightConnector, ftTarget.Shape.RightConnector);
                        }
                    }
                    else
                    {
                        item.Connection.ReattachConnectors(this.LeftConnector, ftTarget.Shape.RightConnector);
                    }
                }

                // After re-attaching, both connectors move to the parent's edges at the Y given by
                // the caller, so the caller passes the row's current vertical position.
                if (this.RightConnector != null)
                    this.RightConnector.Point = new Point(this.Shape.Rectangle.Right, ptParent.Y);

                if (this.LeftConnector != null)
                    this.LeftConnector.Point = new Point(this.Shape.Rectangle.Left, ptParent.Y);
            }
            catch
            {

            }
        }

        #region ISerializable 멤버

        public string Serialize()
        {
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// 전역필드
        /// </summary>
        private static TableFieldInfo mGlobalFocusedTableField;

        /// <summary>
        /// Static, so at most one field across every TableFieldShape carries the focus at a time.
        /// </summary>
        public static TableFieldInfo GlobalFocusedTableField
        {
            get
            {
                return mGlobalFocusedTableField;
            }
            set 
            {
                // The previous field is cleared of ActiveSelect. Its table shape is invalidated
                // first, but only when it was active and both the field and its table have shapes,
                // so that its red frame gets repainted away.
                if (mGlobalFocusedTableField != null)
                {
                    if (mGlobalFocusedTableField.ActiveSelect)
                    {
                        if (mGlobalFocusedTableField.Shape != null)
                        {
                            TableInfo tbInfo = mGlobalFocusedTableField.Parent;

                            if (tbInfo != null)
                            {
                                if (tbInfo.Shape != null)
                                {                                  
                                    tbInfo.Shape.Invalidate();
                                }
                            }
                        }
                    }

                    mGlobalFocusedTableField.ActiveSelect = false;                    
                }

                // The new field becomes the one whose row Paint frames in red.
                mGlobalFocusedTableField = value;
                mGlobalFocusedTableField.ActiveSelect = true;            
            }
        }
        

        /// <summary>
        /// A tick count 0.3 seconds after the last left click on a row's text area, which is
        /// 3,000,000 ticks. Like the focused field, it is shared by every field shape.
        /// </summary>
        private static long GlobalFocusedTableClickTime { get; set; }     

        public override bool MouseDown(System.Windows.Forms.MouseEventArgs e)
        {

            // Left clicks right of the checkbox's right edge belong to the row. Clicks at or left
            // of that edge go to the checkbox icon and then on to base.MouseDown.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // 체크박스 영역을 클릭한 경우는 체크박스에서 처리한다
                if (e.Location.X > this.CheckBoxIcon.Rectangle.X + this.CheckBoxIcon.Rectangle .Width)
                {
                    // A drag notice goes to the model on every left click in the row area, before
                    // the double-click check.
                    this.Shape.Model.RaiseOnItemDrag(this, e);

                    if (this.Info != null)
                    {
                        if (GlobalFocusedTableField != null)
                        {
                            // A double click needs this field to be already focused and the click
                            // to come before the stored deadline. Example: a first click at T sets
                            // the deadline to T+3,000,000. A second click at T+2,000,000 raises
                            // OnFieldDoubleClick, while one at T+4,000,000 only restarts the
                            // window.
                            if (GlobalFocusedTableField == this.Info)
                            {
                                if (GlobalFocusedTableClickTime > DateTime.Now.Ticks)
                                {                                  
                                    if (OnFieldDoubleClick != null)
                                    {
                                        OnFieldDoubleClick(this, new FieldDoubleClickEventArgs(this.Info));
                                    }
                                }
                            }
                        }

                        // Focus and deadline are reset after the check, so every click opens a new
                        // window. A third quick click therefore raises the event again.
                        GlobalFocusedTableField = this.Info;
                        GlobalFocusedTableClickTime = DateTime.Now.AddSeconds(0.3).Ticks;
                    }

                   
                    // Returning true here means base.MouseDown does not see clicks on the row
                    // area.
                    return true;
                }
                else
                {
                    this.CheckBoxIcon.MouseDown(e);
                }
            }
            return base.MouseDown(e);
        }

        public override void MouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            // Hovering sends the field's PhysicalCode and Description, with the pointer position,
            // to the static status-target event. Info must be set.
            QB.Diagramming.Core.Selection.RaiseOnStatusTargetChanged(this, this.Info.PhysicalCode, this.Info.Description, new Point(e.X, e.Y));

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

        #region 객체에 대한 생성

        /// <summary>
        /// Links the info and the shape both ways, and chooses the key icon when KeyPosition is
        /// above 0. The tooltip is set to the field name. The checkbox starts collapsed when the
        /// info is unchecked. Handlers are attached only after that first Collapsed assignment, so
        /// that assignment cannot run them.
        /// </summary>
        public TableFieldShape(TableFieldInfo colinfo)
        {
            mInfo = colinfo;
            mInfo.Shape = this;

            if (0 < colinfo.KeyPosition)
                mIcon = ResourceHelper.GetBitmap("keyfield.png");
            else
                mIcon = ResourceHelper.GetBitmap("field.png");

            this.Text = mInfo.Name;
            base.TooltipText = this.Text;
            
            mCheckBoxIcon.Collapsed = !colinfo.Checked;
            mCheckBoxIcon.OnCollapse += new EventHandler(mCheckBoxIcon_OnCollapse);
            mCheckBoxIcon.OnExpand += new EventHandler(mCheckBoxIcon_OnExpand);
        }

        /// <summary>
        /// Same as the other constructor, except that the icon comes from bKeyfield instead of
        /// KeyPosition, and base.TooltipText is not set.
        /// </summary>
        public TableFieldShape(TableFieldInfo colinfo, bool bKeyfield)
        {
            mInfo = colinfo;
            mInfo.Shape = this;

            if (bKeyfield)
                mIcon = ResourceHelper.GetBitmap("keyfield.png");
            else
                mIcon = ResourceHelper.GetBitmap("field.png");

            this.Text = mInfo.Name;

            mCheckBoxIcon.Collapsed = !colinfo.Checked;
            mCheckBoxIcon.OnCollapse += new EventHandler(mCheckBoxIcon_OnCollapse);
            mCheckBoxIcon.OnExpand += new EventHandler(mCheckBoxIcon_OnExpand);
        }

        /// <summary>
        /// 노드에 사용되는 모든 리소스를 시스템에 반환
        /// </summary>
        public void Dispose()
        {
            // Breaks the info-to-shape link first, so the TableFieldInfo no longer refers to this
            // shape. The field and parent references are then dropped, so ParentShape, Info and
            // Paint cannot be used afterwards.
            if (mInfo != null)
                mInfo.Shape = null;

          
            if (mIcon != null)
            {
                mIcon = null;
            }

            mInfo = null;
            mLeftConnector = null;
            mRightConnector = null;

            // The checkbox icon is released only when it still holds an Icon. Otherwise
            // mCheckBoxIcon keeps its reference.
            if (mCheckBoxIcon != null && mCheckBoxIcon.Icon != null)
            {
                mCheckBoxIcon.Icon = null;
                mCheckBoxIcon = null;
            }
            this.Shape = null;
        }

        /// <summary>
        /// Expanding the checkbox means checked. The info is updated before OnFieldStateChange is
        /// raised, and the event is raised only when there is a subscriber.
        /// </summary>
        private void mCheckBoxIcon_OnExpand(object sender, EventArgs e)
        {
            mInfo.Checked = true;
            if (OnFieldStateChange != null)
            {
                TableFieldInfoStatusChangeEventArgs ea = new TableFieldInfoStatusChangeEventArgs();
                ea.TableFields = new List<TableFieldInfo>();
                ea.TableFields.Add(this.mInfo);
                OnFieldStateChange(this, ea);
            }
        }

        /// <summary>
        /// Collapsing means unchecked. It follows the same order as the expand handler: the info is
        /// updated, then the one-field event is raised.
        /// </summary>
        private void mCheckBoxIcon_OnCollapse(object sender, EventArgs e)
        {
            mInfo.Checked = false;
            if (OnFieldStateChange != null)
            {
                TableFieldInfoStatusChangeEventArgs ea = new TableFieldInfoStatusChangeEventArgs();
                ea.TableFields = new List<TableFieldInfo>();
                ea.TableFields.Add(this.mInfo);
                OnFieldStateChange(this, ea);
            }
        }

        #endregion

        #region IXmlSerializable 멤버
        /// <summary>
        /// XML Serialize 메소드
        /// </summary>
        /// <param name="writer">직렬화할 XmlWriter</param>
        public override void WriteXml(XmlWriter writer)
        {
        }

        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void ReadXml(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

    }

    /// <summary>
    /// 테이블 클래스
    /// </summary>
    [Serializable()]
    public class TableInfo : InfoBase
    {
   

        #region 전역변수(Private & Friend...)
        /// <summary>
        /// 테이블 소유주 명
        /// </summary>
        private string mOwner;
        
        /// <summary>
        /// Reset to 0 by Clear, which the constructor calls. Nothing else in this class reads it.
        /// </summary>
        public int RefreshedSchemaType;

        /// <summary>
        /// 테이블 Alias명
        /// </summary>
        private string mAlias;

        /// <summary>
        /// Where에 적용되는 Criteria
        /// </summary>
        private string mCriteria;

        /// <summary>
        /// 테이블 Shape 클래스
        /// </summary>
        private TableShape mShape;

        /// <summary>
        /// 테이블이 속한 폴더 클래스
        /// </summary>
        private SchemaInfo mParent;

        /// <summary>
        /// 원본이 되는 테이블 컬럼 상태
        /// </summary>
        private enExecuteState mTableFieldState = enExecuteState.NoLoad;

        /// <summary>
        /// 테이블 연결할 링크 정보 클래스 컬렉션
        /// </summary>
        private InfoCollectionBase<LinkInfo> mLinks;

        /// <summary>
        /// 테이블 상세항목 정보 클래스 컬렉션
        /// </summary>
        private InfoCollectionBase<TableFieldInfo> mFields;

        /// <summary>
        /// 테이블 주요항목 정보 클래스 컬렉션
        /// </summary>
        private InfoCollectionBase<TableFieldInfo> mKeyFields;
        #endregion

        #region 속성들
        /// <summary>
        /// Starts as NoLoad. This class never changes it.
        /// </summary>
        public enExecuteState TableFieldState
        {
            get { return mTableFieldState; }
            set { mTableFieldState = value; }
        }
        /// <summary>
        /// 테이블 소유주 명
        /// </summary>
        public string Owner
        {
            get
            {
                return mOwner;
            }
            set
            {
                mOwner = value;
            }
        }

        /// <summary>
        /// Read from the DrivingWeight attribute. It becomes 0 when that attribute is missing,
        /// empty or not a number.
        /// </summary>
        int mDrivingWeight;
        public int DrivingWeight
        {
            get
            {
                return mDrivingWeight;
            }
            set
            {
                mDrivingWeight = value;
            }
        }
        /// <summary>
        /// 테이블 Shape 클래스 속성
        /// </summary>
        public TableShape Shape
        {
            get
            {
                return mShape;
            }
            set
            {
                mShape = value;
            }
        }
        
        /// <summary>
        /// 테이블이 속한 폴더 클래스 속성
        /// </summary>
        public SchemaInfo Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        /// <summary>
        /// 테이블 Where에 적용되는 Criteria 속성
        /// </summary>
        public string Criteria
        {
            get
            {
                return mCriteria;
            }
            set
            {
                mCriteria = value;
            }
        }

        /// <summary>
        /// 테이블 Alias명
        /// </summary>
        public string Alias
        {
            get
            {
                return mAlias;
            }
            set
            {
                mAlias = value;
            }
        }

        private string mAliasCustom;
        /// <summary>
        /// When not empty, ToString appends it to the name in parentheses.
        /// </summary>
        public string AliasCustom
        {
            get
            {
                return mAliasCustom;
            }
            set
            {
                mAliasCustom = value;
            }
        }

        /// <summary>
        /// 드래그 드랍을 이용해서 컬럼을 다 바인딩 시킨 상태인지 확인
        /// </summary>
        public bool DragDropFieldBinded { get; set; }

        bool _IsCopy = false;
        public bool IsCopy
        {
            get
            {
                return _IsCopy;
            }
            set
            {
                _IsCopy = value;
            }
        }

        /// <summary>
        /// 테이블 연결할 링크 정보 클래스 컬렉션 속성
        /// </summary>
        public  InfoCollectionBase<LinkInfo> Links
        {
            get
            {
                return mLinks;
            }
        }

        /// <summary>
        /// 테이블 상세항목 정보 클래스 컬렉션 속성
        /// </summary>
        public InfoCollectionBase<TableFieldInfo> Fields
        {
            get
            {
                return mFields;
            }
            set
            {
               
                this.mFields = value;

                // Every assigned field is re-parented to this table. Fields with KeyPosition above
                // 0 are added to mKeyFields unless the Contains check on their Code finds them.
                // mKeyFields is not emptied here, which is why Clone gives the copy a new key list
                // before assigning.
                foreach (TableFieldInfo item in this.mFields)
                {
                    item.Parent = this;

                    // 기본키인 경우 KeyInfos 에 추가
                    if (0 < item.KeyPosition)
                    {
                        if (!mKeyFields.Contains(item.Code))
                            mKeyFields.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 테이블 주요항목 정보 클래스 컬렉션 속성
        /// </summary>
        public InfoCollectionBase<TableFieldInfo> KeyFields
        {
            get
            {
                return mKeyFields;
            }
        }

        /// <summary>
        /// 테이블/ 시노님 / 뷰 타입.
        /// </summary>
        private enTableType mTableType;

        /// <summary>
        /// 제공되는 타입을 제공하는 프로퍼티(테이블/ 시노님 / 뷰)
        /// </summary>
        public enTableType TableType
        {
            get { return mTableType; }
            set { mTableType = value; }
        }

        public string SourceTableCode { get; set; }

        private InfoCollectionBase<TableInfo> mCopyTables;
        public InfoCollectionBase<TableInfo> CopyTables
        {
            get
            {
                return mCopyTables;
            }
            set
            {
                mCopyTables = value;
            }
        }

        public Rectangle InfoRectangle { get; set; }


        #endregion

        /// <summary>
        /// 상세항목 정보 추가 메소드
        /// </summary>
        /// <param name="item">추가할 상세항목 클래스 객체</param>
        public void AddField(TableFieldInfo item)
        {
            // Only sets Parent and adds to Fields. It does not touch KeyFields or the shape,
            // unlike the Fields setter and AddFieldEx.
            item.Parent = this;
            mFields.Add(item);
        }
       
        /// <summary>
        /// 상세항목 정보 추가 확장 메소드
        /// </summary>
        /// <param name="item">추가할 상세항목 클래스 객체</param>
        public void AddFieldEx(TableFieldInfo item)
        {
            // Also adds the field's row to the table shape, so Shape must be set.
            item.Parent = this;
            mFields.Add(item);
            this.Shape.AddFieldEx(item);
        }

        /// <summary>
        /// 상세항목 정보 삭제 확장 메소드
        /// </summary>
        /// <param name="item">삭제할 상세항목 클래스 객체</param>
        public void RemoveFieldEx(TableFieldInfo item)
        {
            // Removes the field from both collections first, then removes its row from the shape,
            // which must be set.
            this.RemoveFields(item);
            this.Shape.RemoveFieldEx(item);
        }

        /// <summary>
        /// 상세항목 정보 갱신 확장 메소드
        /// </summary>
        public void UpdateEx()
        {
           
           this.Shape.UpdateEx();
        }
       
        /// <summary>
        /// 상세항목 정보 삭제 메소드
        /// </summary>
        /// <param name="item">삭제할 상세항목 클래스 객체</param>
        public void RemoveFields(TableFieldInfo item)
        {
            // Removes from KeyFields as well, so a deleted key field does not stay in the key
            // list.
            mFields.Remove(item);
            mKeyFields.Remove(item);
        }

        /// <summary>
        /// 테이블 정보 초기화 메소드
        /// </summary>
        public void Clear()
        {
            // Empties the collections but keeps the collection objects, so references that callers
            // hold to Links or Fields stay valid. Exceptions are caught and ignored.
            try
            {
                if (mLinks != null)
                    mLinks.Clear();

                if (mFields != null)
                    mFields.Clear();

                if (mKeyFields != null)
                    mKeyFields.Clear();

                RefreshedSchemaType = 0;
            }
            catch
            {

            }
        }


        /// <summary>
        /// 테이블 정보 복제 메소드
        /// </summary>
        /// <returns>테이블 정보 객체</returns>
        public TableInfo Clone()
        {
            // MemberwiseClone shares the link, copy table and shape references with the source;
            // Fields and KeyFields get new collections.
            TableInfo tableinfo = (TableInfo)this.MemberwiseClone();
            tableinfo.Code = this.Code;
            tableinfo.Name = this.Name;
            tableinfo.Description = this.Description;
            tableinfo.Type = this.Type;
            tableinfo.PhysicalCode = this.PhysicalCode;
            tableinfo.ParentCode = this.ParentCode;
            tableinfo.AuthNo = this.AuthNo;
            tableinfo.Owner = this.Owner;
            tableinfo.DrivingWeight = this.DrivingWeight;
            tableinfo.Criteria = this.Criteria;
            tableinfo.Alias = this.Alias;
            tableinfo.AliasCustom = this.AliasCustom;
            tableinfo.IsCopy = this.IsCopy;
            tableinfo.TableType = this.TableType;
            tableinfo.SourceTableCode = this.SourceTableCode;

            // Assigning through Fields re-parents the cloned fields and registers their key fields
            // in the clone's own key list.
            InfoCollectionBase<TableFieldInfo> clonedFields = new InfoCollectionBase<TableFieldInfo>();

            // Each field is cloned on its own, so the copy does not share TableFieldInfo objects
            // with the source.
            foreach (TableFieldInfo fieldinfo in this.Fields)
            {
                clonedFields.Add(fieldinfo.Clone());
            }

            // This must come before the Fields assignment. MemberwiseClone left the copy's
            // mKeyFields pointing at the source's list, and the Fields setter adds key fields to
            // whatever list is there.
            tableinfo.mKeyFields = new InfoCollectionBase<TableFieldInfo>();
            tableinfo.Fields = clonedFields;
           
            return tableinfo;
        }

        /// <summary>
        /// All four collections are created before Clear runs, so Clear finds none of them null.
        /// Shape and Parent start null.
        /// </summary>
        public TableInfo()
        {
            mLinks = new InfoCollectionBase<LinkInfo>();
            mFields = new InfoCollectionBase<TableFieldInfo>();
            mKeyFields = new InfoCollectionBase<TableFieldInfo>();
            mCopyTables = new InfoCollectionBase<TableInfo>();
            this.Clear();
        }

        ~TableInfo()
        {            
            this.mShape = null;
            this.mParent = null;

            this.mLinks = null;

            this.mFields = null;

            this.mKeyFields = null;

            this.mCopyTables = null;
        }

        #region IXmlSerializable 멤버

        /// <summary>
        /// Gives "Name(AliasCustom)" when AliasCustom is not empty, and the plain Name otherwise.
        /// Example: Name EMP with AliasCustom E1 gives "EMP(E1)".
        /// </summary>
        public override string ToString()
        {
            string retext = this.Name;

            if (this.AliasCustom != null && this.AliasCustom.Length > 0)
                retext = string.Format("{0}({1})", this.Name, this.AliasCustom);

            return retext;
        }

        /// <summary>
        /// XML Deserialize 메소드
        /// </summary>
        /// <param name="reader">역직렬화할 XmlReader</param>
        public override void ReadXml(XmlReader reader)
        {
            // Every attribute is read before ReadStartElement, because attributes can only be read
            // while the reader sits on the start element. The steps run in order: attributes, then
            // the field collection, then the end element, and only then the shape.
            base.ReadXml(reader);

            this.mOwner = reader.GetAttribute("Owner");
            this.mCriteria = reader.GetAttribute("Criteria");

            try
            {
                // An attribute that is missing, empty or does not parse as an integer all give a
                // weight of 0.
                if (string.IsNullOrEmpty(reader.GetAttribute("DrivingWeight")))
                {
                    this.mDrivingWeight = 0;
                }
                else
                {
                    this.mDrivingWeight = System.Convert.ToInt32(reader.GetAttribute("DrivingWeight"));
                }
            }
            catch
            {
                this.mDrivingWeight = 0;
            }

            // A missing or unrecognised MetaType is treated as a table.
            switch (reader.GetAttribute("MetaType"))
            {
                case "Table":
                    this.TableType = enTableType.table;
                    break;

                case "View":
                    this.TableType = enTableType.view;
                    break;

                case "Synonym":
                    this.TableType = enTableType.synonym;
                    break;

                case "MaterializedView":
                    this.TableType = enTableType.mview;
                    break;

                default:
                    this.TableType = enTableType.table;
                    break;
            }

            Point ptTable = new Point();
            Size szTable = new Size();

            // Convert.ToInt32 gives 0 for a missing attribute, so absent geometry becomes 0. Text
            // that is not a number throws out of ReadXml.
            ptTable.X = Convert.ToInt32(reader.GetAttribute("Left"));
            ptTable.Y = Convert.ToInt32(reader.GetAttribute("Top"));
            szTable.Width = Convert.ToInt32(reader.GetAttribute("Width"));
            szTable.Height = Convert.ToInt32(reader.GetAttribute("Height"));

            // A width other than 200 stores the saved size at origin (0,0). For example, 320x240
            // gives (0,0,320,240). A width of exactly 200 leaves InfoRectangle unchanged.
            if (szTable.Width != 200)
            {
                InfoRectangle = new Rectangle(
                    new Point(0, 0),
                    new Size(szTable.Width, szTable.Height));
            }

            // Only the exact text "True" counts, which is what bool.ToString writes in WriteXml. A
            // missing attribute reads as false.
            bool IsCollapsed = reader.GetAttribute("Collapsed") == "True" ? true : false;
            bool IsKeyFolderCollapsed = reader.GetAttribute("KeyFolderCollapsed") == "True" ? true : false;
            bool IsNormalFolderCollapsed = reader.GetAttribute("NormalFolderCollapsed") == "True" ? true : false;

            // Enum.Parse throws when the DisplayOrder attribute is missing or names no
            // enDisplayOrder member, so WriteXml always writes it.
            enDisplayOrder DisplayOrder = (enDisplayOrder)Enum.Parse(typeof(enDisplayOrder), reader.GetAttribute("DisplayOrder"));

              // AliasCustom and IsCopy are overwritten only when their attribute is present.
              // Otherwise the current values stay.
              if (reader.GetAttribute("AliasCustom") != null)
                this.mAliasCustom = reader.GetAttribute("AliasCustom");

            if (reader.GetAttribute("IsCopy") != null)
                _IsCopy = Convert.ToBoolean(reader.GetAttribute("IsCopy"));

            reader.ReadStartElement();                
          
            // Fields 정보를 읽는 부분을 shape를 만들기 전에 한다
            this.Fields = GenericSerializer.Deserialize<InfoCollectionBase<TableFieldInfo>>(reader);

            reader.ReadEndElement();

            // The shape is built from this table after the fields are loaded. It is then placed at
            // the stored Left, Top, Width and Height, with the display order that was read.
            TableShape item = new TableShape(this);

            item.Transform(new Rectangle(ptTable, szTable));
            item.FieldDisplayOrder = DisplayOrder;
            item.Resizable = true;
            item.BodyType = BodyType.List;

            foreach (TableFieldInfo fieldinfo in this.Fields)
                fieldinfo.Parent = this;

            // 테이블 속성값 적용부분
            if (IsCollapsed)
                item.Collapse();
            else
                item.Expand();

            // The key-field folder may be absent, so it is checked. The normal-field folder is
            // used without a check.
            if (item.KeyFields != null)
                item.KeyFields.Collapsed = IsKeyFolderCollapsed;

            item.NormalFields.Collapsed = IsNormalFolderCollapsed;
        }

        /// <summary>
        /// XML Serialize 메소드
        /// </summary>
        /// <param name="writer">직렬화할 XmlWriter</param>
        public override void WriteXml(XmlWriter writer)
        {
            // Geometry, collapse state and display order all come from Shape, so a table without a
            // shape cannot be written. Null folders omit their attribute, and ReadXml then reads
            // that folder as not collapsed.
            base.WriteXml(writer);

            writer.WriteAttributeString("Owner", this.mOwner);
            writer.WriteAttributeString("Criteria", this.mCriteria);

            writer.WriteAttributeString("Left", this.Shape.Rectangle.Left.ToString());
            writer.WriteAttributeString("Top", this.Shape.Rectangle.Top.ToString());
            writer.WriteAttributeString("Width", this.Shape.Rectangle.Width.ToString());
            writer.WriteAttributeString("Height", this.Shape.Rectangle.Height.ToString());
            writer.WriteAttributeString("Collapsed", this.Shape.Collapsed.ToString());

            if(this.Shape.KeyFields != null)
                writer.WriteAttributeString("KeyFolderCollapsed", this.Shape.KeyFields.Collapsed.ToString());

            if (this.Shape.NormalFields != null)
                writer.WriteAttributeString("NormalFolderCollapsed", this.Shape.NormalFields.Collapsed.ToString());

            writer.WriteAttributeString("DisplayOrder", this.Shape.FieldDisplayOrder.ToString());

            writer.WriteAttributeString("AliasCustom", this.mAliasCustom);

            writer.WriteAttributeString("IsCopy", _IsCopy.ToString());            

            writer.WriteAttributeString("DrivingWeight", this.DrivingWeight.ToString());

            // FormulaEx is recomputed just before the fields are serialized, so the written fields
            // carry the expanded formulas.
            updateFormulaEx();

            GenericSerializer.Serialize<InfoCollectionBase<TableFieldInfo>>(this.Fields, writer);
        }
        /// <summary>
        /// 계산 필드의 수식에 들어 있는 [컬럼코드]를 해당 컬럼의 수식으로 치환해 FormulaEx에 넣어 준다.
        /// </summary>
        private void updateFormulaEx()
        {
            // Every field's FormulaEx is first cleared to "". Only calculated fields are then
            // expanded, longest Code first. For each one, the other calculated fields' [Code]
            // references are replaced by their raw Formula in parentheses, repeating until nothing
            // changes. Example: A = "[B]*2", B = "[C]+1", C = "x". The first round gives
            // "([C]+1)*2" and then "((x)+1)*2", and the second round changes nothing, so A's
            // FormulaEx becomes "((x)+1)*2".
            try
            {
                List<TableFieldInfo> lst = new List<TableFieldInfo>();

                foreach (TableFieldInfo info in this.Fields)
                {
                    info.FormulaEx = "";
                    if (info.DataType == enDataType.calc)
                    {
                        lst.Add(info);
                    }
                }

                lst.Sort(new LengthComparer());

                foreach (TableFieldInfo info in lst)
                {
                    string Formula = info.Formula;
                    int pass = 0;
                    while (true)
                    {
                        string str = Formula;
                        // A field's own code is skipped; formulas referring to each other stop
                        // expanding once the pass count exceeds the number of calculated fields.
                        int i = 0, n = lst.Count; ;
                        for (; i < n; i++)
                        {
                            TableFieldInfo ch = lst[i];
                            if (info.Code == ch.Code)
                            {

                            }
                            else
                                Formula = Formula.Replace("[" + ch.Code + "]", "(" + ch.Formula + ")");
                        }
                        // Stops once a round changes nothing or the round count passes the number
                        // of calculated fields, giving at most Count+1 rounds per field.
                        if (str == Formula || ++pass > lst.Count) break;
                    }
                    // An empty result leaves FormulaEx as the "" set above.
                    if (!string.IsNullOrEmpty(Formula))
                    {
                        info.FormulaEx = Formula;
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Sorts by descending Code length, so "ORDER_NO" (8 characters) comes before "QTY" (3).
        /// Codes of equal length compare equal, and any exception, such as a null Code, also gives
        /// 0.
        /// </summary>
        private class LengthComparer : IComparer<TableFieldInfo>
        {
            public int Compare(TableFieldInfo x, TableFieldInfo y)
            {
                try
                {
                    int nCompare = x.Code.Length.CompareTo(y.Code.Length);

                    if (nCompare > 0)
                        return -1;

                    if (nCompare < 0)
                        return 1;

                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
        }
        #endregion
    }
}
