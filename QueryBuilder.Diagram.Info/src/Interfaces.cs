/*
 * Declares the shared types of the diagram layer: a text-and-icon item with its event arguments,
 * small interfaces for shapes and the control, and enums for data types, joins, sorting, load
 * state and metadata kinds. Many enums give several names to one value, so code using different
 * spellings gets the same number. Compared by value the aliases are equal, but turning a value
 * back into text with Enum.ToString may give any of its names.
 */
using System;
using QueryBuilder.Diagram;
using QB.Diagramming.Core;
using System.Drawing;

namespace QueryBuilder.Diagram.Info
{
	#region class: ClassShapeItemCollection
    [Obsolete]
	public class ClassShapeItemCollection : CollectionBase<ClassShapeItem>
	{
	}
	#endregion

	#region class: ClassShapeItem
	/// <summary>
	/// A list entry made of a caption and an optional icon. Either part stays null when the
	/// matching constructor argument is not given.
	/// </summary>
	public class ClassShapeItem
	{
		private string mText;
		private Bitmap mIcon;

		public string Text
		{
			get {return mText;}
			set {mText = value;}
		}

		public Bitmap Icon
		{
			get {return mIcon;}
			set {mIcon = value;}
		}

		public ClassShapeItem()
		{
		}

		public ClassShapeItem(string text)
		{
			mText = text;
		}

		/// <summary>
		/// Chains to the text constructor first, so the text is assigned before the icon.
		/// </summary>
		public ClassShapeItem(string text, Bitmap icon) : this(text)
		{
			mIcon = icon;
		}
    }
    #endregion

    #region class: ClassShapeEventArgs
    public class ClassShapeEventArgs : EventArgs
    {
        /// <summary>
        /// Settable after construction, so a handler can replace the item the event carries.
        /// </summary>
        private ClassShapeItem item = null;

        public ClassShapeItem Item
        {
            get { return item; }
            set { item = value; }
        }

        public ClassShapeEventArgs(ClassShapeItem item)
        {
            this.item = item;
        }
    }
    #endregion

    #region enum: BodyType
    public enum BodyType
    {
        List,
        FreeText,
        None,
        /// <summary>
        /// Normal is an alias with value 0, so Normal == List holds.
        /// </summary>
        Normal = List,
    }
    #endregion


    #region interface: IDiagramControl
    public interface IDiagramControl
    {
        void NotifyOnJoinPropertyChanged();
    }
    #endregion

    #region interface: IEntity
    public interface IEntity
    {
        string TooltipText { get; set; }
    }
    #endregion
    
    #region interface: ITableFieldShape
    /// <summary>
    /// Gives a field shape's two link connectors, its field info and its owning table shape.
    /// </summary>
    public interface ITableFieldShape
    {
        LinkConnector LeftConnector { get;}
        LinkConnector RightConnector { get;}
        TableFieldInfo Info { get; }
        TableShape ParentShape { get; }
    }
    #endregion

    #region interface: ITableShape
    public interface ITableShape
    {
        TableInfo Info { get; }
    }
    #endregion

    #region enum: SwitchIconType
    public enum SwitchIconType
    {
        UpDown,
        PlusMinus,
        CheckBox,
    }
    #endregion

    #region enum: enCommandType
    public enum enCommandType
    {
        Add,
        Remove,
        /// <summary>
        /// Both names alias Remove (value 1), so Enum.Parse("DELETE") and Enum.Parse("Delete") both
        /// give Remove.
        /// </summary>
        Delete = Remove,
        DELETE = Remove,
    }
    #endregion

	#region enum: enConnectorPosition
	public enum enConnectorPosition
	{
		left, right
	}
	#endregion
    #region enum: enDataType
    public enum enDataType
    {
        nchar,
        nvarchar,
        number,
        date,
        calc,
        Table,
        Double,
        Enum,
        /// <summary>
        /// Value 8, the last distinct member; every name after it reuses one of the nine values
        /// above.
        /// </summary>
        bools,
        Number = number,
        Numeric = number,
        Numerical = number,
        Measure = number,
        MeasureCalc = calc,
        Dimension = nchar,
        Period = date,
        DateTime = date,
        DateTiem = date,
        String = nchar,
        Date = date,
        Calculation = calc,
        Formula = calc,
        // The spellings 018 (IxriRia.Meta.UserControl) uses.
        Measuter = number, SysFormula = calc, xsdDate = date,
    }
    #endregion

    #region enum: enDisplayOrder
    public enum enDisplayOrder
    {
        dispName,
        dispDescription,
        /// <summary>
        /// Both names equal dispName (0), so they select the same display order.
        /// </summary>
        byOriginOrder = dispName, AsPhysicalColumns = dispName,
    }
    #endregion

    #region enum: enExecuteState
	public enum enExecuteState
	{
		NoLoad,
		Loading,
		Loaded,
		Refresh,
        Refreshing,
        /// <summary>
        /// Definition aliases Loaded (2), Road aliases Refresh (3) and ReRead aliases Refreshing
        /// (4). A check such as state == enExecuteState.Loaded is also true for Definition.
        /// </summary>
        Definition = Loaded,
        Road = Refresh,
        ReRead = Refreshing,
        // The spellings 003 (IxriRia.Diagram.DataLoader) uses.
        Initial = NoLoad, Executing = Loading, Complete = Loaded, NeedRefresh = Refresh,
	}
	#endregion

    #region enum: enGroupFunc
    public enum enGroupFunc
    {
        None,
        Sum,
        Avg,
        Count,
        Max,
        Min,
        Average = Avg,
        Summary = Sum,
    }
    #endregion


	#region enum: enJoinType
	public enum enJoinType
	{
		inner , leftOuter , rightOuter,
		Inner = inner, InnerJoin = inner,
		Left = leftOuter, LeftOuter = leftOuter,
		/// <summary>
		/// Only three distinct values exist (0 to 2); every other name maps back to one of them.
		/// </summary>
		Right = rightOuter, RightOuter = rightOuter,
	}
	#endregion

	#region enum: enLinkConnectorPosition
	public enum enLinkConnectorPosition
	{
		/// <summary>
		/// Marks a link end as From (0) or To (1), separate from the left/right side that
		/// enConnectorPosition gives.
		/// </summary>
		From, To
	}
	#endregion

    #region enum: enMetaType
    public enum enMetaType
    {
        None,
        Table,
        View,
        Synonym,
        Sequence,
        MaterializedView,
        ExtendTable,
        ExtendColumn,
        Schema,
        Folder,
        Column,

        MetaSchemaTableFolder,
        MetaSchemaViewFolder,
        MetaSchemaSynomFolder,
        CopyTable,

        /// <summary>
        /// The explicit 33 leaves 15 to 32 unused; the members that follow count up from it, so
        /// Query is 34 and PrivateSynonym is 42.
        /// </summary>
        PublicSynonym = 33,
        Query,
        VirtualTable,
        File,
        Reports,
        Field,
        View_Ex,
        Table_Ex,
        SubView,
        PrivateSynonym,
        Synonym_Public = PublicSynonym,
        // The spellings 003 (IxriRia.Diagram.DataLoader) uses; the kinds not listed above get values of their own.
        INFO_TYPE_TABLE = Table, INFO_TYPE_VIEW = View, INFO_TYPE_SYNONYM = Synonym, INFO_TYPE_SYNONYM_PUBLIC = PublicSynonym,
        INFO_TYPE_MATERIALIZEDVIEW = MaterializedView, INFO_TYPE_SCHEMA = Schema, INFO_TYPE_FOLDER = Folder,
        /// <summary>
        /// INFO_TYPE_TABLE_REMOTE aliases Query, so it is 34 rather than a value of its own.
        /// </summary>
        INFO_TYPE_COLUMN = Column, INFO_TYPE_COPY = CopyTable, INFO_TYPE_TABLE_REMOTE = Query,
        /// <summary>
        /// The members after 50 count up, so INFO_TYPE_USER is 55, just below mtDatabase at 56;
        /// renumbering either block risks a collision.
        /// </summary>
        INFO_TYPE_DOMAIN_LINK = 50, INFO_TYPE_EVENT, INFO_TYPE_FUN, INFO_TYPE_GROUP, INFO_TYPE_PROC, INFO_TYPE_USER,
        // The spellings 014 (IxriRia.Meta.Biz) uses.
        mtTable = Table, mtSynonym = Synonym, mtStVirtual = VirtualTable, mtTableSchema = Schema, mtDatabase = 56,
        // The spellings 018 (IxriRia.Meta.UserControl) uses: tN is the repository's TYPE_NO N (8 schema, 9 folder,
        // 11-13 the schema's table/view/synonym groups); the kinds not listed above get values of their own.
        t0 = None, t1 = Table, t2 = View, t3 = Synonym, t4 = Sequence, t5 = MaterializedView, t6 = ExtendTable, t7 = ExtendColumn,
        t8 = Schema, t9 = Folder, t10 = Column, t11 = MetaSchemaTableFolder, t12 = MetaSchemaViewFolder, t13 = MetaSchemaSynomFolder,
        t33 = PublicSynonym, UNKNOWN = None, ExternalTable = ExtendTable, SYSTEM_FOLDER = Folder,
        /// <summary>
        /// These names count up from 60 as new values. Names are case-sensitive, so VIEW, ENTITY
        /// and SYNONOM here are distinct from View (2), Entity and the Synonym aliases; for example
        /// VIEW != View.
        /// </summary>
        ATTR = 60, AggregateHierarchyEntity, AggregationEntity, CALCULATIONFIELD, CATEGORY, DATAFORMAT, DataArea, ENTITY, ENTITY_PART, Entity, LINKTABLE, MEASURECALC, MiningColumn, MiningEntity, Project, ProjectEntity, R3PROGRAM, ROWAUTHGROUP, RUBRIC_TREE_NODE_BUSINESS_RELATION, RUBRIC_TREE_NODE_BUSINESS_VIEW, RUBRIC_TREE_NODE_CHART_LINE, RUBRIC_TREE_NODE_CUBE, RUBRIC_TREE_NODE_TABLE, RUBRIC_TREE_NODE_TABLE_COLUMN, RUBRIC_TREE_NODE_TABLE_LINK, RUBRIC_TREE_NODE_TABLE_NEW, RUBRIC_TREE_NODE_TABLE_NEW_COLUMN, RUBRIC_TREE_NODE_TABLE_SCHEMA, RUBRIC_TREE_NODE_TABLE_VIEW, SUMMARYFIELD, SYNONOM, SYSTEM_FOLDER_BUSINESS_RELATION, SYSTEM_FOLDER_CUBE, SYSTEM_FOLDER_SCHEMA, SYSTEM_FOLDER_TABLE_NEW, SchemaColumn, SchemaMeta, SchemaTable, SchemaView, StageColumn, StageEntity, Synonyms, TREE, VIEW, VIEWPART, WarehouseColumn, WarehouseEntity,
    }

    #endregion

	#region enum: enOrderBy
	public enum enOrderBy
	{
		ASC , DESC , NoSort,
		/// <summary>
		/// None aliases NoSort (2), so an unset sort and "no sort" compare equal.
		/// </summary>
		Asc = ASC, Desc = DESC, None = NoSort,
	}
	#endregion

    #region enum: enSchemaType
    public enum enSchemaType
    {
        /// <summary>
        /// Each member is a distinct power of two, so they can be combined with bitwise OR. For
        /// example, tableFieldInfo | constraintInfo is 3. The enum has no Flags attribute, so
        /// ToString prints such a combination as its number.
        /// </summary>
        constraintInfo = 1,
        tableFieldInfo = 2,
        tableInfo = 4,
        schemaInfo = 8,
        dataInfo = 16,
        searchInfo = 32,
        tableFieldInfoRefresh = 64,
        constraintInfoRefresh = 128,
        // The spellings 003 (IxriRia.Diagram.DataLoader) uses.
        SCHEMATYPE_CONSTRAINTFIELD = constraintInfo, SCHEMATYPE_TABLEFIELD = tableFieldInfo, SCHEMATYPE_TABLE = tableInfo,
        SCHEMATYPE_SCHEMA = schemaInfo, SCHEMATYPE_DATA = dataInfo, SCHEMATYPE_SEARCHTABLE = searchInfo,
        SCHEMATYPE_TABLEFIELD_REFRESH = tableFieldInfoRefresh, SCHEMATYPE_CONSTRAINTFIELD_REFRESH = constraintInfoRefresh,
    }
    #endregion

	#region enum: enTableType
	public enum enTableType
	{
		table, view, synonym, mview , inlineview, all,
		/// <summary>
		/// These count on from all (5), giving FUNCTION 6 up to Query 11.
		/// </summary>
		FUNCTION, MDV, System, Dataview, Unknow, Query,
		Table = table, TABLE = table, Standard = table,
		View = view, VIEW = view,
		Synonym = synonym, SYNONYM = synonym,
		/// <summary>
		/// Schema aliases all (5), not a schema-specific value; Subquery aliases inlineview (4).
		/// </summary>
		MATERIALIZED_VIEW = mview, Subquery = inlineview, Schema = all,
	}
	#endregion
}
