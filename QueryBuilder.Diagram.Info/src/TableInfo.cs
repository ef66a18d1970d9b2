/*
 * Holds the drawing styles and the per-column data for a query-builder diagram. TableStyle chooses
 * header gradient and pen colors from a table kind, and its static margins and sizes are shared by
 * every table. TableFieldStyle, ShapePenStyle and TooltipStyle supply fonts, pens and colors.
 * TableFieldInfo carries one column's metadata and query settings (order, grouping, alias, filter,
 * formula) and round-trips them through XML attributes. Setting DataType resets GroupFunction, so
 * the order of assignment matters in Clone and in ReadXml.
 */
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// 테이블 모양
    /// </summary>
    public class TableStyle
    {
        #region 버전6-2 배경/테두리색 코드
        /// <summary>
        /// Backing field for TableType; assign through the property so the header gradient and both
        /// pens follow the kind.
        /// </summary>
        private enTableType mTableType;

        public enTableType TableType
        {
            get
            {
                return mTableType;
            }
            set
            {
                // The setter changes the objects already held in mHeaderStyle, mBorderPen and
                // mHighlightPen rather than replacing them, so all three must exist before the
                // first assignment. A value not listed in the switch keeps whatever colors were
                // there before; on the first set those are the constructor's black pens and new
                // gradient. Since Pen is a reference type, code that holds the BorderPen or
                // HighlightPen object sees the new colors as well.
                mTableType = value;
                switch (value)
                {
                    case enTableType.table:
                        mHeaderStyle.StartColor = Color.FromArgb(247, 249, 254);
                        mHeaderStyle.EndColor = Color.FromArgb(216, 233, 252);
                        mBorderPen.Color = Color.FromArgb(158, 184, 207);
                        mBorderPen.Width = 1;
                        mHighlightPen.Color = Color.FromArgb(35, 121, 217);
                        // Every listed kind uses a border width of 1 and a highlight width of 2,
                        // so the highlight outline is always drawn thicker than the normal border.
                        mHighlightPen.Width = 2;
                        break;
                    case enTableType.view:
                        mHeaderStyle.StartColor = Color.FromArgb(249, 248, 252);
                        mHeaderStyle.EndColor = Color.FromArgb(215, 201, 226);
                        mBorderPen.Color = Color.FromArgb(199, 179, 214);
                        mBorderPen.Width = 1;
                        mHighlightPen.Color = Color.FromArgb(132, 0, 226);
                        mHighlightPen.Width = 2;
                        break;
                    case enTableType.synonym:
                        mHeaderStyle.StartColor = Color.FromArgb(243, 248, 252);
                        mHeaderStyle.EndColor = Color.FromArgb(194, 225, 229);
                        mBorderPen.Color = Color.FromArgb(136, 194, 201);
                        mBorderPen.Width = 1;
                        mHighlightPen.Color = Color.FromArgb(16, 124, 125);
                        mHighlightPen.Width = 2;
                        break;
                    // Materialized and inline views share one palette, and here the border color
                    // equals the header end color, unlike the other kinds.
                    case enTableType.mview: //materialized view
                    case enTableType.inlineview:
                        mHeaderStyle.StartColor = Color.FromArgb(252, 249, 248);
                        mHeaderStyle.EndColor = Color.FromArgb(238, 209, 177);
                        mBorderPen.Color = Color.FromArgb(238, 209, 177);
                        mBorderPen.Width = 1;
                        mHighlightPen.Color = Color.FromArgb(221, 105, 27);
                        mHighlightPen.Width = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// 테이블 헤더 색상
        /// </summary>
        private GradientPaintStyle mHeaderStyle = null;

        /// <summary>
        /// 테이블 헤더 경계선 색상
        /// </summary>
        private Pen mBorderPen = null;

        /// <summary>
        /// 테이블 선택시 색상
        /// </summary>
        private Pen mHighlightPen = null;

        /// <summary>
        /// 테이블 그림자
        /// </summary>
        private bool mEnableShadow = true;

        #endregion 버전6-2 배경/테두리색 코드

        /// <summary>
        /// 테이블 제목(테이블명) 여백
        /// </summary>
        private static Size mMargineSubtitle = new Size(10, 5);

        /// <summary>
        /// This value and the other static margins below belong to the class, so changing one
        /// changes the layout of every table at once.
        /// </summary>
        public static Size MargineSubtitle
        {
            get { return mMargineSubtitle; }
            set { mMargineSubtitle = value; }
        }

        /// <summary>
        /// 테이블 제목줄 Height
        /// </summary>
        private static int mHeaderHeight = 50;

        /// <summary>
        /// There is no setter, so the header height stays 50 for the life of the process.
        /// </summary>
        public static int HeaderHeight
        {
            get { return mHeaderHeight; }
        }


        /// <summary>
        /// 테이블 최소 크기
        /// </summary>
        private static Size mMinSize = new Size(200, mHeaderHeight);

        /// <summary>
        /// mMinSize was built from mHeaderHeight during static initialization. Static initializers
        /// run in textual order, and mHeaderHeight is declared first, so the minimum height is 50;
        /// if the two fields were reordered, the minimum height would be 0.
        /// </summary>
        public static Size MinimumSize
        {
            get { return mMinSize; }
            set { mMinSize = value; }
        }
        /// <summary>
        /// 테이블 제목 tb여백
        /// </summary>
        private static Size mMargineShapeIcon = new Size(10, 10);

        public static Size MargineShapeIcon
        {
            get { return mMargineShapeIcon; }
            set { mMargineShapeIcon = value; }
        }
        /// <summary>
        /// 테이블 제목 펼침아이콘 여백
        /// </summary>
        private static Size mMargineCollapse = new Size(10, 10);

        public static Size MargineCollapse
        {
            get { return mMargineCollapse; }
            set { mMargineCollapse = value; }
        }
        /// <summary>
        /// 테이블제목줄 아이콘, 테이블명, 설명, 펼침 여백
        /// </summary>
        private static Size mMargineNameDesc = new Size(5, 10);

        public static Size MargineNameDesc
        {
            get { return mMargineNameDesc; }
            set { mMargineNameDesc = value; }
        }
        /// <summary>
        /// 테이블 제목(테이블명) 여백
        /// </summary>
        private static Size mMargineTitle = new Size(5, 5);

        public static Size MargineTitle
        {
            get { return mMargineTitle; }
            set { mMargineTitle = value; }
        }
        /// <summary>
        /// 테이블 제목(테이블 설명) 높이.
        /// </summary>
        private static int mTitleHeight = 20;

        /// <summary>
        /// Height of the description line under the table name; static and shared like the margins
        /// above.
        /// </summary>
        public static int TitleHeight
        {
            get { return mTitleHeight; }
            set { mTitleHeight = value; }
        }

        /// <summary>
        /// 그림자
        /// </summary>
        public bool EnableShadow
        {
            get { return mEnableShadow; }
            set { mEnableShadow = value; }
        }

        /// <summary>
        /// 테이블 헤더 Style
        /// </summary>
        public GradientPaintStyle HeaderStyle
        {
            get { return mHeaderStyle; }
            set { mHeaderStyle = value; }
        }

        /// <summary>
        /// 테이블 Pen
        /// </summary>
        public Pen BorderPen
        {
            // Replacing the pen means later TableType assignments recolor the new object. A null
            // here makes the TableType setter throw NullReferenceException.
            get { return mBorderPen; }
            set { mBorderPen = value; }
        }

        /// <summary>
        /// 테이블 하이라이트 Pen
        /// </summary>
        public Pen HighlightPen
        {
            get { return mHighlightPen; }
            set { mHighlightPen = value; }
        }

        /// <summary>
        /// 클래스 객체 Constructor
        /// </summary>
        public TableStyle(enTableType tableType)
        {
            // The three drawing objects are created first because the TableType setter at the end
            // writes into them; assigning TableType earlier would throw NullReferenceException.
            mHeaderStyle = new GradientPaintStyle();
            mBorderPen = new Pen(Color.Black);
            mHighlightPen = new Pen(Color.Black);
            mEnableShadow = true;

            TableType = tableType;
        }
    }
    /// <summary>
    /// 테이블 column 모양
    /// </summary>
    public class TableFieldStyle
    {
        /// <summary>
        /// 필드 Font
        /// </summary>
        private static Font mDefaultFont = new Font("맑은고딕", (float)8.0, FontStyle.Regular);

        /// <summary>
        /// Static and shared: replacing this font changes the default column font for every table
        /// that reads it.
        /// </summary>
        public static Font DefaultFont
        {
            get { return mDefaultFont; }
            set { mDefaultFont = value; }
        }

        /// <summary>
        /// 필드 Font Color
        /// </summary>
        private static Brush mDefaultFontColor = Brushes.Black;

        /// <summary>
        /// Starts as the shared Brushes.Black instance; assigning a new brush affects all columns
        /// drawn with the default brush.
        /// </summary>
        public static Brush DefaultFontBrush
        {
            get { return mDefaultFontColor; }
            set { mDefaultFontColor = value; }
        }

        /// <summary>
        /// 관계가 정의된 필드 Font
        /// </summary>
        private static Font mLinkedFieldFont = new Font("맑은고딕", (float)8.0, FontStyle.Regular);

        /// <summary>
        /// Font for columns that have a relationship defined; it is kept separate from DefaultFont
        /// so the two can be changed independently.
        /// </summary>
        public static Font LinkedFieldFont
        {
            get { return mLinkedFieldFont; }
            set { mLinkedFieldFont = value; }
        }

        /// <summary>
        /// 관계가 정의된 필드 Font Color
        /// </summary>
        private static Brush mLinkedFieldFontBrush = Brushes.BlueViolet;

        /// <summary>
        /// Linked columns default to BlueViolet, so they stand out from the black default text.
        /// </summary>
        public static Brush LinkedFieldFontBrush
        {
            get { return mLinkedFieldFontBrush; }
            set { mLinkedFieldFontBrush = value; }
        }
    }
    /// <summary>
    /// 화살표 펜 스타일
    /// </summary>
    public class ShapePenStyle
    {

        /// <summary>
        /// 기본 펜
        /// </summary>
        private Pen mDefaultPen = null;

        public Pen DefaultPen
        {
            get { return mDefaultPen; }
            set { mDefaultPen = value; }
        }

        /// <summary>
        /// 하이라이트 펜
        /// </summary>
        private Pen mHighlightPen = null;

        public Pen HighlightPen
        {
            get { return mHighlightPen; }
            set { mHighlightPen = value; }
        }

        /// <summary>
        /// 클래스 객체 Constructor
        /// </summary>
        public ShapePenStyle()
        {
            // Each instance owns its own pens: a 1-pixel gray pen for normal drawing and a 2-pixel
            // magenta pen for highlighting, so changing one instance's pen leaves other instances
            // unchanged.
            mDefaultPen = new Pen(Color.FromArgb(181, 181, 181));
            mDefaultPen.Width = (float)1.0;

            mHighlightPen = new Pen(Color.FromArgb(193, 0, 114));
            mHighlightPen.Width = (float)2.0;
        }
    }
    /// <summary>
    /// 툴팁 모양
    /// </summary>
    public static class TooltipStyle
    {
        /// <summary>
        /// Y 좌표 간격) 
        /// </summary>
        public static float WInTooltip = 10;

        /// <summary>
        /// Vertical counterpart of WInTooltip. Both are public static fields with no property, so
        /// any code can change them for all tooltips.
        /// </summary>
        public static float HInTooltip = 10;

        /// <summary>
        /// 필드 Font
        /// </summary>
        public static Font DefaultFont = new Font("맑은고딕", (float)8.0, FontStyle.Regular);

        /// <summary>
        /// Gradient back ground color
        /// </summary>
        public static Color GradientTop = Color.White;

        public static Color GradientBottom = Color.LightSteelBlue;

        /// <summary>
        /// The background blends from GradientTop to GradientBottom; ForwardDiagonal runs the blend
        /// from the upper-left corner to the lower-right corner.
        /// </summary>
        public static System.Drawing.Drawing2D.LinearGradientMode GradientMode =
            System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;

        /// <summary>
        /// 툴팁 테두리 펜
        /// </summary>
        public static Pen BorderPen = new Pen(Color.Blue, 1);
    }

    /// <summary>
    /// 테이블 컬럼 데이터 정보(Table 정보 Dictionary 항목)
    /// </summary>
    public class TableFieldInfo : InfoBase
    {
        /// <summary>
        /// Maps a database type name to one of three categories by substring search. Contains is
        /// ordinal and case-sensitive, so names must arrive in upper case: "NUMBER(10,2)" gives
        /// number, "TIMESTAMP" gives date through "TIME", "VARCHAR2" falls through to nchar, and
        /// "int" also gives nchar. Numeric names are tested before date names. A null typeName
        /// throws NullReferenceException.
        /// </summary>
        public static enDataType getDataType(string typeName)
        {
            if (typeName.Contains("INT")  || 
                typeName.Contains("FLOAT") || 
                typeName.Contains("NUMBER") || 
                typeName.Contains("DOUBLE") || 
                typeName.Contains("DECIMAL") || 
                typeName.Contains("INTEGER") || 
                typeName.Contains("NUMERIC"))
                return enDataType.number;
            else if (typeName.Contains("DATE") || typeName.Contains("TIME"))
                return enDataType.date;
            else
                return enDataType.nchar;
        }
        /// <summary>
        /// 필드 선택 여부 *********(6-3 수정 코드)*************
        /// </summary>
        public bool ActiveSelect { get; set; }

        /// <summary>
        /// 컬럼 순서.
        /// </summary>
        long mPosition = 0;

        /// <summary>
        /// Column order within the table; it is written to XML and read back through
        /// Convert.ToInt32.
        /// </summary>
        public long Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        long mKeyPosition = 0;

        public long KeyPosition
        {
            get { return mKeyPosition; }
            set { mKeyPosition = value; }
        }

        /// <summary>
        /// Exposes mChecked, declared further down; Initialize resets it to false in every
        /// constructor.
        /// </summary>
        public bool Checked
        {
            get { return mChecked; }
            set { mChecked = value; }
        }


        /// <summary>
        /// Starts as an empty string, and ReadXml stores "" when the attribute is missing, so
        /// reading never leaves the formula null.
        /// </summary>
        string formula = "";

        public string Formula
        {
            get { return formula; }
            set { formula = value; }
        }

        /// <summary>
        /// Null until it is assigned or read; WriteXml writes "" in place of null.
        /// </summary>
        public string FormulaEx { get; set; }

        enDataType mDataType = enDataType.nchar;

        /// <summary>
        /// The setter always overwrites GroupFunction: number becomes Sum, and every other type
        /// becomes Count. A group function chosen before DataType is set is therefore lost, so set
        /// DataType first.
        /// </summary>
        public enDataType DataType
        {
            get { return mDataType; }
            set
            {
                mDataType = value;

                //디폴트 그룹 함수, 숫자 필드는 합계, 나머지는 Count
                if (mDataType == enDataType.number)
                    GroupFunction = enGroupFunc.Sum;
                else
                    GroupFunction = enGroupFunc.Count;
            }
        }

        string mDataTypeDesc = "";

        public string DataTypeDesc
        {
            get { return mDataTypeDesc; }
            set { mDataTypeDesc = value; }
        }

        long mLength = 0;

        public long Length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        long mScale = 0;

        public long Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        long mPrecision = 0;

        public long Precision
        {
            get { return mPrecision; }
            set { mPrecision = value; }
        }

        /// <summary>
        /// Defaults to true, but ReadXml turns it false whenever the attribute is not exactly
        /// "True", including when it is missing.
        /// </summary>
        bool mNullable = true;

        public bool Nullable
        {
            get { return mNullable; }
            set { mNullable = value; }
        }

        bool mChecked = false;

        /// <summary>
        /// 정렬방법
        /// </summary>
        enOrderBy mOrderBy = enOrderBy.ASC;

        public enOrderBy OrderBy
        {
            get { return mOrderBy; }
            set { mOrderBy = value; }
        }

        /// <summary>
        /// 쿼리에서 사용하는 별칭
        /// </summary>
        public string AliasCustom { get; set; }
        /// <summary>
        /// Initialize sets 9999. ReadXml replaces it with the stored value, or with 0 when the
        /// attribute is missing or not numeric.
        /// </summary>
        public int SelectOutOrder { get; set; }

        /// <summary>
        /// 그룹함수
        /// </summary>
        enGroupFunc mGroupFunction = enGroupFunc.None;

        public enGroupFunc GroupFunction
        {
            get { return mGroupFunction; }
            set { mGroupFunction = value; }
        }
        public string Filter { get; set; }

        /// <summary>
        /// Builds a new column with the InfoBase values and the query settings copied. The copy
        /// starts detached: Parent and Shape are null, Links is the fresh empty collection from
        /// Initialize, and FormulaEx and ActiveSelect keep their defaults.
        /// </summary>
        public TableFieldInfo Clone()
        {
            var ret = new TableFieldInfo();

            ret.Code = Code;
            ret.Name = Name;
            ret.Description = Description;
            ret.Type = Type;
            ret.PhysicalCode = PhysicalCode;
            ret.ParentCode = ParentCode;
            ret.AuthNo = AuthNo;

            ret.Formula = formula;
            ret.Position = Position;
            ret.Checked = Checked;
            ret.KeyPosition = KeyPosition;
            ret.OrderBy = OrderBy;
            ret.GroupFunction = GroupFunction;
            ret.Length = Length;
            ret.Nullable = Nullable;
            ret.Precision = Precision;
            ret.Scale = Scale;
            ret.DataType = DataType;
            // This second assignment is needed: the DataType line above resets GroupFunction to
            // Sum or Count, and this line restores the value copied from the source.
            ret.GroupFunction = GroupFunction;

            ret.DataTypeDesc = DataTypeDesc;
            ret.AliasCustom = AliasCustom;
            ret.Filter = Filter;
            ret.SelectOutOrder = SelectOutOrder;

            return ret;
        }

        TableInfo mParent = null;

        public TableInfo Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Every constructor creates this collection through Initialize; it is exposed read-only,
        /// so callers add to it and clear it but cannot replace it.
        /// </summary>
        InfoCollectionBase<LinkInfo> mLinks = null;

        public InfoCollectionBase<LinkInfo> Links
        {
            get { return mLinks; }
        }

        TableFieldShape mShape = null;

        public TableFieldShape Shape
        {
            get { return mShape; }
            set { mShape = value; }
        }

        /// <summary>
        /// 클래스 객체 Constructor
        /// </summary>
        public TableFieldInfo()
        {
            Initialize();
        }

        /// <summary>
        /// 클래스 객채 Constructor
        /// </summary>
        public TableFieldInfo(string fieldName)
        {
            // A single name is used as both the code and the display name.
            mCode = fieldName;
            mName = fieldName;
            Initialize();
        }

        /// <summary>
        /// 클래스 객체 Constructor
        /// </summary>
        public TableFieldInfo(string fieldCode, string fieldName)
        {
            mCode = fieldCode;
            mName = fieldName;
            Initialize();
        }

        /// <summary>
        /// 클래스 객체 소멸자
        /// </summary>
        ~TableFieldInfo()
        {
            mParent = null;
            if (mLinks != null)
            {
                mLinks.Clear();
            }
            mLinks = null;

            mShape = null;
            mDataTypeDesc = null;
            mDataTypeDesc = null;
            formula = null;
        }

        /// <summary>
        /// 클래스 멤버변수 초기화 
        /// </summary>
        public void Clear()
        {
            // Empties only the link collection; all other column settings stay as they are.
            if (mLinks != null)
            {
                mLinks.Clear();
            }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        void Initialize()
        {
            // Every constructor runs this after setting code and name, so Links is never null on a
            // newly built column.
            mChecked = false;
            SelectOutOrder = 9999;
            mLinks = new InfoCollectionBase<LinkInfo>();
        }

        /// <summary>
        /// XML 데이터생성
        /// </summary>
        /// <returns></returns>
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// 개체의 정보표시
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Shows just the Name when there is no description, otherwise "Name(Description)",
            // e.g. "EMP_NO(Employee number)". ReadXml's error message also uses this text.
            if (string.IsNullOrEmpty(mDescription))
            {
                return Name;
            }
            else
            {
                return string.Format("{0}({1})", Name, Description);
            }
        }

        /// <summary>
        /// 리더에서 데이터를 읽어 TableFieldInfo 객체 초기화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        public override void ReadXml(XmlReader reader)
        {
            // The whole read is inside one try block. On any exception it writes a message with
            // Debug.Write, which only produces output in DEBUG builds, keeps the fields already
            // read, and skips the final reader.Read(), so the reader is not advanced.
            try
            {
                base.ReadXml(reader);

                // GetAttribute returns null for a missing attribute, and Convert.ToInt32 turns
                // null into 0, so an absent Position, KeyPosition, Length, Scale or Precision
                // reads as 0. Non-numeric text throws to the outer catch.
                Position = Convert.ToInt32(reader.GetAttribute("Position"));
                KeyPosition = Convert.ToInt32(reader.GetAttribute("KeyPosition"));
                // Assigns the field, not the property, so GroupFunction is not reset here; it is
                // decided explicitly below. A missing or unknown DataType name makes Enum.Parse
                // throw and ends the read.
                mDataType = (enDataType)Enum.Parse(typeof(enDataType), reader.GetAttribute("DataType"));
                DataTypeDesc = reader.GetAttribute("DataTypeDesc");
                Length = Convert.ToInt32(reader.GetAttribute("Length"));
                Scale = Convert.ToInt32(reader.GetAttribute("Scale"));
                Precision = Convert.ToInt32(reader.GetAttribute("Precision"));
                // An exact match with "True" mirrors what bool.ToString writes in WriteXml; any
                // other text gives false.
                Nullable = reader.GetAttribute("Nullable") == "True" ? true : false;
                AliasCustom = reader.GetAttribute("AliasCustom");
                Filter = reader.GetAttribute("Filter");
                Checked = reader.GetAttribute("Checked") == "True" ? true :false;
                // A separate try block, so a bad SelectOutOrder sets 0 and the rest of the
                // attributes are still read.
                try
                {
                    SelectOutOrder = Convert.ToInt32(reader.GetAttribute("SelectOutOrder"));
                }
                catch (Exception)
                {
                    SelectOutOrder = 0;
                }


                // A missing or empty OrderBy reads as ASC. Enum.Parse is case-sensitive, so a name
                // that does not match throws to the outer catch.
                if (reader.GetAttribute("OrderBy") != null && reader.GetAttribute("OrderBy").Length > 0)
                    mOrderBy = (enOrderBy)Enum.Parse(typeof(enOrderBy), reader.GetAttribute("OrderBy"));
                else
                    mOrderBy = enOrderBy.ASC;
                // Without a stored GroupFunction, the same default as the DataType setter applies:
                // Sum for number and Count otherwise.
                if (reader.GetAttribute("GroupFunction") != null && reader.GetAttribute("GroupFunction").Length > 0)
                    mGroupFunction = (enGroupFunc)Enum.Parse(typeof(enGroupFunc), reader.GetAttribute("GroupFunction"));
                else
                {
                    if (mDataType == enDataType.number)
                        mGroupFunction = enGroupFunc.Sum;
                    else
                        mGroupFunction = enGroupFunc.Count;
                }
                // A missing or empty Formula or FormulaEx becomes "", so both properties are
                // non-null after a successful read.
                if (reader.GetAttribute("Formula") != null && reader.GetAttribute("Formula").Length > 0)
                    Formula = Convert.ToString(reader.GetAttribute("Formula"));
                else
                    Formula = "";
                if (reader.GetAttribute("FormulaEx") != null && reader.GetAttribute("FormulaEx").Length > 0)
                    FormulaEx = Convert.ToString(reader.GetAttribute("FormulaEx"));
                else
                    FormulaEx = "";
                // Runs only after every attribute has been read, moving the reader to the next
                // node for the caller.
                reader.Read();
            }
            catch (Exception ex)
            {
                Debug.Write(String.Format("ReadXML Error {0} {1}\n", ToString(), ex.Message));
            }
        }

        /// <summary>
        /// TableFieldInfo 객체의 데이터를 Xml에 쓴다
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public override void WriteXml( XmlWriter writer)
        {
            // The base class writes its attributes first and these follow on the same element. Any
            // exception is caught and discarded, so a failed write can leave a partial attribute
            // list with no report.
            try
            {
                base.WriteXml(writer);
                writer.WriteAttributeString("Position", Position.ToString());
                writer.WriteAttributeString("KeyPosition", KeyPosition.ToString());
                writer.WriteAttributeString("DataType", mDataType.ToString());
                writer.WriteAttributeString("DataTypeDesc", DataTypeDesc);
                writer.WriteAttributeString("Length", Length.ToString());
                writer.WriteAttributeString("Scale", Scale.ToString());
                writer.WriteAttributeString("Precision", Precision.ToString());
                // bool.ToString writes "True" or "False", which matches the "True" comparison in
                // ReadXml.
                writer.WriteAttributeString("Nullable", Nullable.ToString());
                // A null alias or filter is written as "", so after a round trip it comes back as
                // "" rather than null.
                writer.WriteAttributeString("AliasCustom", AliasCustom==null ? "" : AliasCustom);
                writer.WriteAttributeString("Filter", Filter == null ? "" : Filter);
                writer.WriteAttributeString("SelectOutOrder", SelectOutOrder.ToString());
                writer.WriteAttributeString("Checked", mChecked.ToString());
                // Enum ToString writes the member name, which Enum.Parse in ReadXml turns back
                // into the same value.
                writer.WriteAttributeString("OrderBy",  mOrderBy.ToString());
                writer.WriteAttributeString("GroupFunction", mGroupFunction.ToString());
                writer.WriteAttributeString("Formula", formula.ToString());
                // A null FormulaEx is written as "", so the attribute is always present in the
                // output.
                if (FormulaEx != null)
                    writer.WriteAttributeString("FormulaEx", FormulaEx);
                else
                    writer.WriteAttributeString("FormulaEx", "");
            }
            catch (Exception)
            {
            }
        }
    }
}
