/*
 * Defines the iMETA enums: data and aggregation types, item protection, task and merge kinds, meta
 * item types and categories, filter operators and types, prompt, control and view kinds, and two
 * layouts of control information columns. Most members take implicit values from their position,
 * so inserting one shifts every later value. Members after an alias are numbered explicitly,
 * because an unnumbered member would get the alias value plus one and repeat an earlier member.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    /// <summary>
    /// This enum has the same name as the enDataType enums in Model and Model.CRUD but different
    /// members; its values run 0 to 3.
    /// </summary>
    public enum enDataType
    {
        typeNchar   = 0,
        typeDecimal = 1,
        typeNumber  = 2,
        typeDate    = 3,
    }

    public enum enGroupFunc
    {
        None            = 0,
        Sum             = 1,
        Avg             = 2,
        Count           = 3,
        Max             = 4,
        Min             = 5,
        DistinctCount   = 6,
        FirstPeriod     = 7,
        LastPeriod      = 8,
        DistinctCountAfter = 9
    }

    public enum enItemProtectLevel
    {
        protectNone             = 0,
        protectRemoveWarn       = 1,
        protectRemove           = 2,
        protectRemove_Operator  = 3
    }

    public enum enTaskType
    {
        taskNone                = 0,
        taskMakeSQL             = 1,
        taskExecute             = 2,
        taskExport              = 3,
        taskUpdateInfo          = 4,
        taskOpenReport          = 5,
        taskSaveReport          = 6,
        taskLov                 = 7
    }

    public enum enMergeType
    {
        /// <summary>
        /// Values are implicit, from enNone 0 through enUnionAll 5.
        /// </summary>
        enNone, enInnerJoin, enOuterJoin, enFullOuter, enUnion, enUnionAll,
    }

    public enum enMetaItemType
    {
        /// <summary>
        /// By position, Folder is 0 and DATA_ITEM is 11; for example, function is 8, which
        /// FUNCTIONEXP aliases.
        /// </summary>
        Folder = 0, Field, CalcField, filterOperator, calculatedTable, invalidate, mergedField, sqlHintField, function, Omitted,variable, DATA_ITEM
        // Spellings the Excel add-in (011) uses.
        , Variable = variable,
        /// <summary>
        /// Attribute needs its explicit 12, because unnumbered after Variable (10) it would get 11
        /// and repeat DATA_ITEM.
        /// </summary>
        Attribute = 12,
        EXPRESSION = 13,
        FilterButton = 14,
        Numeric = 15,
        FUNCTIONEXP = function,
        Filter = filterOperator,
        Formula = CalcField,
        Group = Folder,
        PARAMETER = variable,
    }

    public enum enMetaItemCategory
    {
        /// <summary>
        /// Dimension 0 through Variable 6 follow by position, and DateRange shares Period's value
        /// 2.
        /// </summary>
        Dimension = 0, Measure, Period, Attribute, HierarchyGroup, Member, Variable,
        DateRange = Period,
    }

    /// <summary>
    /// Operators 0 to 19 are explicit; the later names either add 20 to 23 or alias opBetween and
    /// opIsNull.
    /// </summary>
    public enum enOperator
    {
        opEqual         = 0,
        opLessthen      = 1,
        opGreaterthen   = 2,
        opLessEqual     = 3,
        opGreaterEqual  = 4,
        opNot           = 5,
        opLike          = 6,
        opNotLike       = 7,
        opIn            = 8,
        opNotIn         = 9,
        opIsNull        = 10,
        opIsNotNull     = 11,
        opBetween       = 12,
        opAnd           = 13,
        opOr            = 14,
        opNotBetween    = 15,
        opStartWith     = 16,
        opEndWith       = 17,
        opContains      = 18,
        opNotContains   = 19
        // Spellings the Excel add-in (011) uses.
        , Between = opBetween, Null = opIsNull,
        /// <summary>
        /// The explicit 20 is needed, because unnumbered after Null (10) this would get 11 and
        /// repeat opIsNotNull.
        /// </summary>
        BetWeenWithout = 20,
        BlankOrAll = 21,
        BlankOrEqual = 22,
        MX_ITEM = 23,
        iBetween = opBetween,
    }       

    public enum enFilterType
    {
        fltConst = 0,
        /// <summary>
        /// fltList to fltVariable take 1 to 6 by position, and NoneFilter continues at 7.
        /// </summary>
        fltList, fltPrompt, fltPicklist, fltDataset,fltDatasetPrompt, fltVariable,
        NoneFilter = 7,
        LayerFilter = 8,
        Dictionary = 9,
    }

    public enum enSortDriection
    {
        sortAscending = 0, sortDescending
    }

    /// <summary>
    /// rollupBoth (3) is the bitwise OR of rollupBefore and rollupAfter; Attribute and Measure
    /// follow at 4 and 5.
    /// </summary>
    public enum enRollupType
    {
        rollupNone      = 0,
        rollupBefore    = 1,
        rollupAfter     = 2,
        rollupBoth      = 3,
        Attribute = 4,
        Measure = 5,
    }

    /// <summary>
    /// Input is 0 and ListOfValue through DataSet take 1 to 6 by position, so None begins the
    /// explicit range at 7.
    /// </summary>
    public enum enPromptType
    {
        Input = 0,
        ListOfValue,
        ListValue,
        Calendar,
        PickList,
        FixedValue,
        DataSet,
        None = 7,
        Single = 8,
        Multiple = 9,
        Select = 10,
        Display = 11,
        Dictionary = 12,
        ValueListCheckBoxSet = 13,
    }

    /// <summary>
    /// vldNullable is 0, so it is the default; NotNull aliases vldNotNull (1).
    /// </summary>
    public enum enPromptValidate
    {
        vldNullable = 0,
        vldNotNull,
        vldOptional,
        // Spellings the Excel add-in (011) uses.
        NotNull = vldNotNull,
    }

    public enum enControlSelectType
    {
        /// <summary>
        /// By position, None is 0 and Mask is 15; Period aliases YMD_FromTo (6).
        /// </summary>
        None = 0, SingleRow, MultiRow, Single, Multi, YMD, YMD_FromTo, YM, YM_FromTo, Y, Y_FromTo, W, W_FromTo, Text, Number, Mask,
        Button = 16,
        Button2 = 17,
        ButtonModal = 18,
        ButtonPicker = 19,
        FileOpenDir = 20,
        FileOpenRef = 21,
        ListBox = 22,
        PhysicalFileOpenRef = 23,
        SingleFileOpenDir = 24,
        TextBoxList = 25,
        TextBoxPlain_2 = 26,
        Period = YMD_FromTo,
    }

    /// <summary>
    /// By position, Label is 1 and RefreshButton is 20, so ButtonActiveX continues at 21. Picture,
    /// DateRange, StartButton and RadioGroup alias Image (3), CalendarFromTo (12), RefreshButton
    /// (20) and RadioButton (10).
    /// </summary>
    public enum enControlType
    {
        None = 0, 
        Label, Button, Image, TextBox, NumberBox, MaskTextBox,
        ComboBox, ComboBoxEx, CheckBox, RadioButton, Calendar, CalendarFromTo, CalendarYM, CalendarYM2, NewLine, MultiCombo,
        UserSelector , InputBox, PickList, RefreshButton
        // Spellings the Excel add-in (011) uses.
        , Combo = ComboBox, MultiComboBox = MultiCombo,
        ButtonActiveX = 21,
        ImageSelect = 22,
        List = 23,
        ListBox = 24,
        Period = 25,
        RibbonToggle = 26,
        SearchField = 27,
        Toggle = 28,
        Unknown = 29,
        Picture = Image,
        DateRange = CalendarFromTo,
        StartButton = RefreshButton,
        RadioGroup = RadioButton,
    }

    public enum enControlRefreshType
    {
        None = 0, Click, SheetActivate, Initialize
    }

    /// <summary>
    /// SheetName 0 to Style 21 follow by position, then explicit values 22 to 30; SIZE is 31, one
    /// past the highest other value.
    /// </summary>
    public enum enControlInfoColumn
    {
        SheetName = 0, Type, Name, Caption, Width, InitCell, LinkedCell, AfterRefresh, DataSource, RefreshType, RefControls, Items, ListFillRange
        , ActiveSync, UseMeta, Format, SelectType, MaxLength, Macro, SheetChange, TabIndex, Style
        // Spellings the Excel add-in (011) uses.
        , ControlName = Name, ControlType = Type,
        Auto = 22,
        CheckNotNull = 23,
        ConditionName = 24,
        DBLink = 25,
        DefValueRange = 26,
        DefValueString = 27,
        DefaultValue = 28,
        Description = 29,
        MultiSelect = 30,
        SIZE = 31,
        FormatString = Format,
        /// <summary>
        /// VER1 is 1, the same value as Type and ControlType.
        /// </summary>
        VER1 = 1,
    }

    /// <summary>
    /// The same names carry different numbers here than in enControlInfoColumn; for example, Name
    /// is 3 here but 2 there, so a number from one enum does not mean the same name in the other.
    /// SIZE is 38, one past XlStyle.
    /// </summary>
    public enum enControlInfoColumnV2
    {
        SheetName = 0, Type, SelectType, Name, Caption, Left, Top, Width, Height, RefreshType, DataSet, InitCell, LinkedCell, Format, TreeOption
        ,AfterRefresh, RefControls, Macro, ActiveSync, AuthCode, UseMeta, SheetChange, MaxLength, TabIndex, Style, CellStyle, BackStyle, PivotField
        // Spellings the Excel add-in (011) uses.
        , ControlName = Name, ControlType = Type, ControlSelectType = SelectType, DataSource = DataSet,
        AlignDateTime = 28,
        CellStyleValues = 29,
        ControlValue = 30,
        DefValuePivot = 31,
        DefaultType = 32,
        DefaultValue = 33,
        Location = 34,
        TableCellStyle = 35,
        UseFormat = 36,
        XlStyle = 37,
        SIZE = 38,
        RefContorls = RefControls,
        Title = Caption,
    }

    public enum enSelectType
    {
        typeList = 0, typeOlap, typeSQLEdit, typeSingleView,
        /// <summary>
        /// Single aliases typeSingleView (3).
        /// </summary>
        Single = typeSingleView,
    }

    public enum enSelectItemViewType
    {
        /// <summary>
        /// Values are implicit, from viewPage 0 through viewVariable 9.
        /// </summary>
        viewPage = 0, viewColumn, viewRow, viewData, viewFilter, viewHidden, viewSingle, viewSelect, viewSelectAll, viewVariable
    }

    /// <summary>
    /// SingleView aliases viewMeta (0), and MultiView and Multi alias viewMerge (1).
    /// </summary>
    public enum enMetaViewType
    {
        viewMeta = 0, viewMerge,
        MultiLayout = 2,
        SingleView = viewMeta,
        MultiView = viewMerge,
        Multi = viewMerge,
    }
}
