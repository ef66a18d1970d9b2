' Stand-in for the Excel host: the interfaces of Microsoft.Office.Interop.Excel that the callers use.
' They are [ComImport] so that C# callers may use the parameterised properties both as X[a, b] and
' as get_X(a, b); results that are a Variant in Excel are marked <Dynamic>, as embedded interop types are.
' The classes of this assembly (ApplicationClass, WorkbookClass, ...) implement them in memory.
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices
Imports Microsoft.Office.Core

Namespace Microsoft.Office.Interop.Excel

    Public Delegate Sub AppEvents_NewWorkbookEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_SheetSelectionChangeEventHandler(Sh As Object, Target As Range)
    Public Delegate Sub AppEvents_SheetBeforeDoubleClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetBeforeRightClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetActivateEventHandler(Sh As Object)
    Public Delegate Sub AppEvents_SheetDeactivateEventHandler(Sh As Object)
    Public Delegate Sub AppEvents_SheetCalculateEventHandler(Sh As Object)
    Public Delegate Sub AppEvents_WorkbookOpenEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookActivateEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookDeactivateEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookBeforeCloseEventHandler(Wb As Workbook, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookBeforeSaveEventHandler(Wb As Workbook, SaveAsUI As Boolean, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookNewSheetEventHandler(Wb As Workbook, Sh As Object)
    Public Delegate Sub AppEvents_WindowActivateEventHandler(Wb As Workbook, Wn As Window)
    Public Delegate Sub AppEvents_WindowResizeEventHandler(Wb As Workbook, Wn As Window)
    Public Delegate Sub AppEvents_AfterCalculateEventHandler()

    ''' <summary>The application events (the ADX stand-in forwards them to the add-in).</summary>
    <ComImport, Guid("00024413-0000-0000-C000-000000000046")>
    Public Interface AppEvents_Event
        Event NewWorkbook As AppEvents_NewWorkbookEventHandler
        Event SheetSelectionChange As AppEvents_SheetSelectionChangeEventHandler
        Event SheetBeforeDoubleClick As AppEvents_SheetBeforeDoubleClickEventHandler
        Event SheetBeforeRightClick As AppEvents_SheetBeforeRightClickEventHandler
        Event SheetActivate As AppEvents_SheetActivateEventHandler
        Event SheetDeactivate As AppEvents_SheetDeactivateEventHandler
        Event SheetCalculate As AppEvents_SheetCalculateEventHandler
        Event WorkbookOpen As AppEvents_WorkbookOpenEventHandler
        Event WorkbookActivate As AppEvents_WorkbookActivateEventHandler
        Event WorkbookDeactivate As AppEvents_WorkbookDeactivateEventHandler
        Event WorkbookBeforeClose As AppEvents_WorkbookBeforeCloseEventHandler
        Event WorkbookBeforeSave As AppEvents_WorkbookBeforeSaveEventHandler
        Event WorkbookNewSheet As AppEvents_WorkbookNewSheetEventHandler
        Event WindowActivate As AppEvents_WindowActivateEventHandler
        Event WindowResize As AppEvents_WindowResizeEventHandler
        Event AfterCalculate As AppEvents_AfterCalculateEventHandler
    End Interface

    <ComImport, Guid("000208D5-0000-0000-C000-000000000046")>
    Public Interface _Application
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property ActiveCell As Range
        <Dynamic> ReadOnly Property ActiveSheet As <Dynamic> Object
        ReadOnly Property ActiveWindow As Window
        ReadOnly Property ActiveWorkbook As Workbook
        ReadOnly Property Cells As Range
        ReadOnly Property Names As Names
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range
        <Dynamic> ReadOnly Property Selection As <Dynamic> Object
        ReadOnly Property Sheets As Sheets
        ReadOnly Property Worksheets As Sheets
        ReadOnly Property Workbooks As Workbooks
        ReadOnly Property Windows As Windows
        ReadOnly Property Dialogs As Dialogs
        ReadOnly Property CommandBars As CommandBars
        ReadOnly Property COMAddIns As COMAddIns
        ReadOnly Property LanguageSettings As LanguageSettings
        ReadOnly Property Version As String
        ReadOnly Property Hwnd As Integer
        ReadOnly Property Name As String
        ReadOnly Property CalculationState As XlCalculationState
        ReadOnly Property Ready As Boolean
        Property Caption As String
        Property Calculation As XlCalculation
        Property Cursor As XlMousePointer
        Property DisplayAlerts As Boolean
        Property DisplayFormulaBar As Boolean
        Property DisplayStatusBar As Boolean
        Property EnableEvents As Boolean
        Property IgnoreRemoteRequests As Boolean
        Property Interactive As Boolean
        Property ScreenUpdating As Boolean
        Property ShowWindowsInTaskbar As Boolean
        <Dynamic> Property StatusBar As <Dynamic> Object
        Property Visible As Boolean
        Property WindowState As XlWindowState
        Property Left As Double
        Property Top As Double
        Property Width As Double
        Property Height As Double
        Sub Calculate()
        Sub Quit()
        Function ExecuteExcel4Macro(Str As String) As <Dynamic> Object
        Function InputBox(Prompt As String, Optional Title As Object = Nothing, Optional [Default] As Object = Nothing, Optional Left As Object = Nothing, Optional Top As Object = Nothing, Optional HelpFile As Object = Nothing, Optional HelpContextID As Object = Nothing, Optional Type As Object = Nothing) As <Dynamic> Object
        Function GetSaveAsFilename(Optional InitialFilename As Object = Nothing, Optional FileFilter As Object = Nothing, Optional FilterIndex As Object = Nothing, Optional Title As Object = Nothing, Optional ButtonText As Object = Nothing) As <Dynamic> Object
        Function Union(Arg1 As Range, Arg2 As Range, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing) As Range
        Function Intersect(Arg1 As Range, Arg2 As Range, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing) As Range
        Function Run(Optional Macro As Object = Nothing, Optional Arg1 As Object = Nothing, Optional Arg2 As Object = Nothing, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing, Optional Arg9 As Object = Nothing, Optional Arg10 As Object = Nothing,
                                      Optional Arg11 As Object = Nothing, Optional Arg12 As Object = Nothing, Optional Arg13 As Object = Nothing, Optional Arg14 As Object = Nothing, Optional Arg15 As Object = Nothing, Optional Arg16 As Object = Nothing, Optional Arg17 As Object = Nothing, Optional Arg18 As Object = Nothing, Optional Arg19 As Object = Nothing, Optional Arg20 As Object = Nothing,
                                      Optional Arg21 As Object = Nothing, Optional Arg22 As Object = Nothing, Optional Arg23 As Object = Nothing, Optional Arg24 As Object = Nothing, Optional Arg25 As Object = Nothing, Optional Arg26 As Object = Nothing, Optional Arg27 As Object = Nothing, Optional Arg28 As Object = Nothing, Optional Arg29 As Object = Nothing, Optional Arg30 As Object = Nothing) As <Dynamic> Object
    End Interface

    <ComImport, Guid("00024500-0000-0000-C000-000000000046"), CoClass(GetType(ApplicationClass))>
    Public Interface Application
        Inherits _Application, AppEvents_Event
    End Interface

    <ComImport, Guid("000208DB-0000-0000-C000-000000000046")>
    Public Interface Workbooks
        Inherits IEnumerable
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property Count As Integer
        Default ReadOnly Property _Default(Index As Object) As Workbook
        Function Add(Optional Template As Object = Nothing) As Workbook
        Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing, Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing, Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing, Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing, Optional Local As Object = Nothing, Optional CorruptLoad As Object = Nothing) As Workbook
        Sub Close()
    End Interface

    <ComImport, Guid("000208DA-0000-0000-C000-000000000046")>
    Public Interface _Workbook
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property Name As String
        ReadOnly Property FullName As String
        ReadOnly Property Path As String
        <Dynamic> ReadOnly Property ActiveSheet As <Dynamic> Object
        ReadOnly Property Sheets As Sheets
        ReadOnly Property Worksheets As Sheets
        ReadOnly Property Names As Names
        ReadOnly Property Windows As Windows
        ReadOnly Property IsAddin As Boolean
        ReadOnly Property [ReadOnly] As Boolean
        ReadOnly Property FileFormat As XlFileFormat
        Property Saved As Boolean
        Property Password As String
        Sub Activate()
        Sub Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing)
        Sub Save()
        Sub SaveAs(Optional Filename As Object = Nothing, Optional FileFormat As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional ReadOnlyRecommended As Object = Nothing, Optional CreateBackup As Object = Nothing, Optional AccessMode As XlSaveAsAccessMode = XlSaveAsAccessMode.xlNoChange, Optional ConflictResolution As Object = Nothing, Optional AddToMru As Object = Nothing, Optional TextCodepage As Object = Nothing, Optional TextVisualLayout As Object = Nothing, Optional Local As Object = Nothing)
        Sub SaveCopyAs(Optional Filename As Object = Nothing)
        Sub RunAutoMacros(Which As XlRunAutoMacro)
        Function PivotCaches() As PivotCaches
        Function LinkSources(Optional Type As Object = Nothing) As <Dynamic> Object
        Sub BreakLink(Name As String, Type As XlLinkType)
        Property ShowPivotTableFieldList As Boolean
        <Dynamic> ReadOnly Property CustomDocumentProperties As <Dynamic> Object
    End Interface

    <ComImport, Guid("00020819-0000-0000-C000-000000000046"), CoClass(GetType(WorkbookClass))>
    Public Interface Workbook
        Inherits _Workbook
    End Interface

    <ComImport, Guid("000208D7-0000-0000-C000-000000000046")>
    Public Interface Sheets
        Inherits IEnumerable
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property Count As Integer
        <Dynamic> Default ReadOnly Property _Default(Index As Object) As <Dynamic> Object
        <Dynamic> ReadOnly Property Item(Index As Object) As <Dynamic> Object
        Function Add(Optional Before As Object = Nothing, Optional After As Object = Nothing, Optional Count As Object = Nothing, Optional Type As Object = Nothing) As <Dynamic> Object
    End Interface

    <ComImport, Guid("000208D8-0000-0000-C000-000000000046")>
    Public Interface _Worksheet
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        Property Name As String
        ReadOnly Property Index As Integer
        Property Visible As XlSheetVisibility
        ReadOnly Property Type As XlSheetType
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property UsedRange As Range
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range
        ReadOnly Property Names As Names
        ReadOnly Property Shapes As Shapes
        ReadOnly Property ListObjects As ListObjects
        ReadOnly Property PageSetup As PageSetup
        ReadOnly Property AutoFilter As AutoFilter
        Property AutoFilterMode As Boolean
        Property DisplayPageBreaks As Boolean
        Sub Activate()
        Sub [Select](Optional Replace As Object = Nothing)
        Sub Delete()
        Sub Copy(Optional Before As Object = Nothing, Optional After As Object = Nothing)
        Sub Paste(Optional Destination As Object = Nothing, Optional Link As Object = Nothing)
        Sub Calculate()
        Function PivotTables(Optional Index As Object = Nothing) As <Dynamic> Object
        ReadOnly Property ProtectContents As Boolean
        Sub Protect(Optional Password As Object = Nothing, Optional DrawingObjects As Object = Nothing, Optional Contents As Object = Nothing, Optional Scenarios As Object = Nothing, Optional UserInterfaceOnly As Object = Nothing)
        Sub Unprotect(Optional Password As Object = Nothing)
        Sub PrintOut(Optional From As Object = Nothing, Optional [To] As Object = Nothing, Optional Copies As Object = Nothing, Optional Preview As Object = Nothing)
        Sub PrintPreview(Optional EnableChanges As Object = Nothing)
    End Interface

    <ComImport, Guid("000208D9-0000-0000-C000-000000000046"), CoClass(GetType(WorksheetClass))>
    Public Interface Worksheet
        Inherits _Worksheet
    End Interface

    <ComImport, Guid("00020846-0000-0000-C000-000000000046")>
    Public Interface Range
        Inherits IEnumerable
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property Worksheet As Worksheet
        <Dynamic> Default Property _Default(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As <Dynamic> Object
        <Dynamic> Property Item(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As <Dynamic> Object
        ReadOnly Property Offset(Optional RowOffset As Object = Nothing, Optional ColumnOffset As Object = Nothing) As Range
        ReadOnly Property Resize(Optional RowSize As Object = Nothing, Optional ColumnSize As Object = Nothing) As Range
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range
        ReadOnly Property [End](Direction As XlDirection) As Range
        ReadOnly Property Address(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing, Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1, Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String
        ReadOnly Property AddressLocal(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing, Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1, Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String
        <Dynamic> Property Value(Optional RangeValueDataType As Object = Nothing) As <Dynamic> Object
        <Dynamic> Property Value2 As <Dynamic> Object
        <Dynamic> Property Formula As <Dynamic> Object
        <Dynamic> Property FormulaR1C1 As <Dynamic> Object
        <Dynamic> Property NumberFormat As <Dynamic> Object
        <Dynamic> Property NumberFormatLocal As <Dynamic> Object
        <Dynamic> ReadOnly Property Text As <Dynamic> Object
        <Dynamic> ReadOnly Property HasFormula As <Dynamic> Object
        <Dynamic> Property Hidden As <Dynamic> Object
        <Dynamic> Property RowHeight As <Dynamic> Object
        <Dynamic> Property ColumnWidth As <Dynamic> Object
        <Dynamic> Property Name As <Dynamic> Object
        ReadOnly Property Row As Integer
        ReadOnly Property Column As Integer
        ReadOnly Property Count As Integer
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property EntireRow As Range
        ReadOnly Property EntireColumn As Range
        ReadOnly Property CurrentRegion As Range
        ReadOnly Property Areas As Areas
        ReadOnly Property Font As Font
        ReadOnly Property Interior As Interior
        ReadOnly Property Borders As Borders
        ReadOnly Property Comment As Comment
        ReadOnly Property PivotTable As PivotTable
        ReadOnly Property PivotField As PivotField
        ReadOnly Property PivotCell As PivotCell
        Function Activate() As <Dynamic> Object
        Function [Select]() As <Dynamic> Object
        Function Clear() As <Dynamic> Object
        Function ClearContents() As <Dynamic> Object
        Function Delete(Optional Shift As Object = Nothing) As <Dynamic> Object
        Function Insert(Optional Shift As Object = Nothing, Optional CopyOrigin As Object = Nothing) As <Dynamic> Object
        Function Copy(Optional Destination As Object = Nothing) As <Dynamic> Object
        Function PasteSpecial(Optional Paste As XlPasteType = XlPasteType.xlPasteAll, Optional Operation As XlPasteSpecialOperation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, Optional SkipBlanks As Object = Nothing, Optional Transpose As Object = Nothing) As <Dynamic> Object
        Function CopyPicture(Optional Appearance As XlPictureAppearance = XlPictureAppearance.xlScreen, Optional Format As XlCopyPictureFormat = XlCopyPictureFormat.xlBitmap) As <Dynamic> Object
        Function AutoFit() As <Dynamic> Object
        Function Calculate() As <Dynamic> Object
        Function CopyFromRecordset(Data As Object, Optional MaxRows As Object = Nothing, Optional MaxColumns As Object = Nothing) As Integer
        Function Find(What As Object, Optional After As Object = Nothing, Optional LookIn As Object = Nothing, Optional LookAt As Object = Nothing, Optional SearchOrder As Object = Nothing, Optional SearchDirection As XlSearchDirection = XlSearchDirection.xlNext, Optional MatchCase As Object = Nothing, Optional MatchByte As Object = Nothing, Optional SearchFormat As Object = Nothing) As Range
    End Interface

    <ComImport, Guid("00020860-0000-0000-C000-000000000046")>
    Public Interface Areas
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property _Default(Index As Integer) As Range
    End Interface

    <ComImport, Guid("000208B8-0000-0000-C000-000000000046")>
    Public Interface Names
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Optional Index As Object = Nothing, Optional IndexLocal As Object = Nothing, Optional RefersTo As Object = Nothing) As Name
        Function Add(Optional Name As Object = Nothing, Optional RefersTo As Object = Nothing, Optional Visible As Object = Nothing, Optional MacroType As Object = Nothing, Optional ShortcutKey As Object = Nothing, Optional Category As Object = Nothing, Optional NameLocal As Object = Nothing, Optional RefersToLocal As Object = Nothing, Optional CategoryLocal As Object = Nothing, Optional RefersToR1C1 As Object = Nothing, Optional RefersToR1C1Local As Object = Nothing) As Name
    End Interface

    <ComImport, Guid("000208B9-0000-0000-C000-000000000046")>
    Public Interface Name
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        Property Name As String
        Property NameLocal As String
        <Dynamic> Property RefersTo As <Dynamic> Object
        ReadOnly Property RefersToRange As Range
        Property Value As String
        Property Visible As Boolean
        Sub Delete()
    End Interface

    <ComImport, Guid("00020892-0000-0000-C000-000000000046")>
    Public Interface Windows
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property _Default(Index As Object) As Window
    End Interface

    <ComImport, Guid("00020893-0000-0000-C000-000000000046")>
    Public Interface Window
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        ReadOnly Property ActiveCell As Range
        <Dynamic> ReadOnly Property ActiveSheet As <Dynamic> Object
        ReadOnly Property Index As Integer
        ReadOnly Property Panes As Panes
        Property Caption As Object
        Property DisplayFormulas As Boolean
        Property DisplayGridlines As Boolean
        Property DisplayHeadings As Boolean
        Property DisplayHorizontalScrollBar As Boolean
        Property DisplayOutline As Boolean
        Property DisplayRightToLeft As Boolean
        Property DisplayVerticalScrollBar As Boolean
        Property DisplayWorkbookTabs As Boolean
        Property DisplayZeros As Boolean
        Property FreezePanes As Boolean
        Property ScrollRow As Integer
        Property ScrollColumn As Integer
        Property SplitRow As Integer
        Property SplitColumn As Integer
        Property TabRatio As Double
        <Dynamic> Property Zoom As <Dynamic> Object
        Property WindowState As XlWindowState
        Property Left As Double
        Property Top As Double
        Property Width As Double
        Property Height As Double
        Property Visible As Boolean
        Function Activate() As <Dynamic> Object
        Function NewWindow() As Window
        Function Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing) As Boolean
    End Interface

    <ComImport, Guid("00020894-0000-0000-C000-000000000046")>
    Public Interface Panes
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property _Default(Index As Integer) As Pane
    End Interface

    <ComImport, Guid("00020895-0000-0000-C000-000000000046")>
    Public Interface Pane
        Property ScrollRow As Integer
        Property ScrollColumn As Integer
        ReadOnly Property VisibleRange As Range
    End Interface

    <ComImport, Guid("00020847-0000-0000-C000-000000000046")>
    Public Interface Chart
        Property Name As String
    End Interface

    <ComImport, Guid("0002084D-0000-0000-C000-000000000046")>
    Public Interface Font
        <Dynamic> Property Bold As <Dynamic> Object
        <Dynamic> Property Italic As <Dynamic> Object
        <Dynamic> Property Size As <Dynamic> Object
        <Dynamic> Property Name As <Dynamic> Object
        <Dynamic> Property Color As <Dynamic> Object
        <Dynamic> Property ColorIndex As <Dynamic> Object
        <Dynamic> Property OutlineFont As <Dynamic> Object
        <Dynamic> Property Shadow As <Dynamic> Object
        <Dynamic> Property Strikethrough As <Dynamic> Object
        <Dynamic> Property Subscript As <Dynamic> Object
        <Dynamic> Property Superscript As <Dynamic> Object
        <Dynamic> Property Underline As <Dynamic> Object
    End Interface

    <ComImport, Guid("00020870-0000-0000-C000-000000000046")>
    Public Interface Interior
        <Dynamic> Property Color As <Dynamic> Object
        <Dynamic> Property ColorIndex As <Dynamic> Object
        <Dynamic> Property Pattern As <Dynamic> Object
    End Interface

    <ComImport, Guid("00020855-0000-0000-C000-000000000046")>
    Public Interface Borders
        Inherits IEnumerable
        <Dynamic> Property ColorIndex As <Dynamic> Object
        <Dynamic> Property LineStyle As <Dynamic> Object
        <Dynamic> Property Weight As <Dynamic> Object
        Default ReadOnly Property _Default(Index As XlBordersIndex) As Border
    End Interface

    <ComImport, Guid("00020854-0000-0000-C000-000000000046")>
    Public Interface Border
        <Dynamic> Property Color As <Dynamic> Object
        <Dynamic> Property ColorIndex As <Dynamic> Object
        <Dynamic> Property LineStyle As <Dynamic> Object
        <Dynamic> Property Weight As <Dynamic> Object
    End Interface

    <ComImport, Guid("00024427-0000-0000-C000-000000000046")>
    Public Interface Comment
        Property Visible As Boolean
        Function Text(Optional NewText As Object = Nothing, Optional Start As Object = Nothing, Optional Overwrite As Object = Nothing) As String
    End Interface

    <ComImport, Guid("0002087A-0000-0000-C000-000000000046")>
    Public Interface Dialog
        Function Show(Optional Arg1 As Object = Nothing, Optional Arg2 As Object = Nothing, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing, Optional Arg9 As Object = Nothing, Optional Arg10 As Object = Nothing,
                      Optional Arg11 As Object = Nothing, Optional Arg12 As Object = Nothing, Optional Arg13 As Object = Nothing, Optional Arg14 As Object = Nothing, Optional Arg15 As Object = Nothing, Optional Arg16 As Object = Nothing, Optional Arg17 As Object = Nothing, Optional Arg18 As Object = Nothing, Optional Arg19 As Object = Nothing, Optional Arg20 As Object = Nothing,
                      Optional Arg21 As Object = Nothing, Optional Arg22 As Object = Nothing, Optional Arg23 As Object = Nothing, Optional Arg24 As Object = Nothing, Optional Arg25 As Object = Nothing, Optional Arg26 As Object = Nothing, Optional Arg27 As Object = Nothing, Optional Arg28 As Object = Nothing, Optional Arg29 As Object = Nothing, Optional Arg30 As Object = Nothing) As Boolean
    End Interface

    <ComImport, Guid("00020879-0000-0000-C000-000000000046")>
    Public Interface Dialogs
        Default ReadOnly Property _Default(Index As XlBuiltInDialog) As Dialog
    End Interface

    <ComImport, Guid("000208A9-0000-0000-C000-000000000046")>
    Public Interface PageSetup
        Property PrintArea As String
        Property LeftHeader As String
        Property LeftFooter As String
        ReadOnly Property Pages As Object
    End Interface

    <ComImport, Guid("0002443B-0000-0000-C000-000000000046")>
    Public Interface Shapes
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As Shape
        Function AddTextbox(Orientation As MsoTextOrientation, Left As Single, Top As Single, Width As Single, Height As Single) As Shape
    End Interface

    <ComImport, Guid("00024439-0000-0000-C000-000000000046")>
    Public Interface Shape
        Property Name As String
        ReadOnly Property Type As MsoShapeType
        Property Left As Single
        Property Top As Single
        Property Width As Single
        Property Height As Single
        Property OnAction As String
        ReadOnly Property TextFrame As TextFrame
        Sub Delete()
    End Interface

    <ComImport, Guid("0002443D-0000-0000-C000-000000000046")>
    Public Interface TextFrame
        Property AutoSize As Boolean
        Function Characters(Optional Start As Object = Nothing, Optional Length As Object = Nothing) As Characters
    End Interface

    <ComImport, Guid("00020878-0000-0000-C000-000000000046")>
    Public Interface Characters
        Property Text As String
        ReadOnly Property Font As Font
    End Interface

    <ComImport, Guid("00024470-0000-0000-C000-000000000046")>
    Public Interface ListObjects
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property _Default(Index As Object) As ListObject
    End Interface

    <ComImport, Guid("00024471-0000-0000-C000-000000000046")>
    Public Interface ListObject
        ReadOnly Property Name As String
        ReadOnly Property Range As Range
        ReadOnly Property DataBodyRange As Range
    End Interface

    <ComImport, Guid("00024432-0000-0000-C000-000000000046")>
    Public Interface AutoFilter
        ReadOnly Property Range As Range
    End Interface

    <ComImport, Guid("0002441C-0000-0000-C000-000000000046")>
    Public Interface PivotCaches
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotCache
        Function Add(SourceType As XlPivotTableSourceType, Optional SourceData As Object = Nothing) As PivotCache
        Function Create(SourceType As XlPivotTableSourceType, Optional SourceData As Object = Nothing, Optional Version As Object = Nothing) As PivotCache
    End Interface

    <ComImport, Guid("0002441D-0000-0000-C000-000000000046")>
    Public Interface PivotCache
        <Dynamic> Property Recordset As <Dynamic> Object
        <Dynamic> Property SourceData As <Dynamic> Object
        ReadOnly Property SourceType As XlPivotTableSourceType
        Property MissingItemsLimit As XlPivotTableMissingItems
        Function Refresh() As <Dynamic> Object
        Function CreatePivotTable(TableDestination As Object, Optional TableName As Object = Nothing, Optional ReadData As Object = Nothing, Optional DefaultVersion As Object = Nothing) As PivotTable
    End Interface

    <ComImport, Guid("00020873-0000-0000-C000-000000000046")>
    Public Interface PivotTables
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotTable
        Function Add(PivotCache As PivotCache, TableDestination As Object, Optional TableName As Object = Nothing, Optional ReadData As Object = Nothing, Optional DefaultVersion As Object = Nothing) As PivotTable
    End Interface

    <ComImport, Guid("00020872-0000-0000-C000-000000000046")>
    Public Interface PivotTable
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        Property Name As String
        Property SmallGrid As Boolean
        Property InGridDropZones As Boolean
        ReadOnly Property TableRange1 As Range
        ReadOnly Property TableRange2 As Range
        ReadOnly Property DataBodyRange As Range
        ReadOnly Property RowRange As Range
        ReadOnly Property ColumnRange As Range
        ReadOnly Property DataPivotField As PivotField
        <Dynamic> ReadOnly Property DataFields(Optional Index As Object = Nothing) As <Dynamic> Object
        <Dynamic> ReadOnly Property RowFields(Optional Index As Object = Nothing) As <Dynamic> Object
        <Dynamic> ReadOnly Property ColumnFields(Optional Index As Object = Nothing) As <Dynamic> Object
        <Dynamic> ReadOnly Property PageFields(Optional Index As Object = Nothing) As <Dynamic> Object
        Function PivotFields(Optional Index As Object = Nothing) As <Dynamic> Object
        Function PivotCache() As PivotCache
        Function CalculatedFields() As CalculatedFields
        Function AddFields(Optional RowFields As Object = Nothing, Optional ColumnFields As Object = Nothing, Optional PageFields As Object = Nothing, Optional AddToTable As Object = Nothing) As <Dynamic> Object
        Sub RowAxisLayout(RowLayout As XlLayoutRowType)
        Function RefreshTable() As <Dynamic> Object
    End Interface

    <ComImport, Guid("00020874-0000-0000-C000-000000000046")>
    Public Interface PivotFields
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotField
    End Interface

    <ComImport, Guid("00024420-0000-0000-C000-000000000046")>
    Public Interface CalculatedFields
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotField
        Function Add(Name As String, Formula As String, Optional UseStandardFormula As Object = Nothing) As PivotField
    End Interface

    <ComImport, Guid("00020874-0001-0000-C000-000000000046")>
    Public Interface PivotField
        <Dynamic> ReadOnly Property Parent As <Dynamic> Object
        Property Name As String
        Property Caption As String
        <Dynamic> ReadOnly Property SourceName As <Dynamic> Object
        Property Orientation As XlPivotFieldOrientation
        Property [Function] As XlConsolidationFunction
        <Dynamic> Property Position As <Dynamic> Object
        <Dynamic> Property NumberFormat As <Dynamic> Object
        ReadOnly Property IsCalculated As Boolean
        Property StandardFormula As String
        <Dynamic> Property CurrentPage As <Dynamic> Object
        Function PivotItems(Optional Index As Object = Nothing) As <Dynamic> Object
    End Interface

    <ComImport, Guid("00020876-0000-0000-C000-000000000046")>
    Public Interface PivotItems
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotItem
    End Interface

    <ComImport, Guid("00020876-0001-0000-C000-000000000046")>
    Public Interface PivotItem
        ReadOnly Property Parent As PivotField
        Property Name As String
        Property Caption As String
        ReadOnly Property Value As String
        Property Visible As Boolean
    End Interface

    <ComImport, Guid("00024458-0000-0000-C000-000000000046")>
    Public Interface PivotCell
        ReadOnly Property PivotCellType As XlPivotCellType
        ReadOnly Property PivotTable As PivotTable
        ReadOnly Property PivotField As PivotField
        ReadOnly Property PivotItem As PivotItem
        ReadOnly Property RowItems As PivotItemList
        ReadOnly Property ColumnItems As PivotItemList
    End Interface

    <ComImport, Guid("00024479-0000-0000-C000-000000000046")>
    Public Interface PivotItemList
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As PivotItem
    End Interface

End Namespace
