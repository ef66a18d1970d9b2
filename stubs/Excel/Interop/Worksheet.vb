' Stand-in for the Excel host: a worksheet keeps its cells (value, formula, format, comment) in memory,
' with its names, shapes, pivot tables and page setup.
Imports System.Collections.Generic
Imports System.Runtime.InteropServices
Imports Microsoft.Office.Core

Namespace Microsoft.Office.Interop.Excel

    ''' <summary>One cell's content; Format holds the formatting by name ("Font.Bold", "Interior.Color", ...).</summary>
    Friend Class Cell
        Friend Value As Object
        Friend Formula As String
        Friend Comment As String
        Friend Format As Dictionary(Of String, Object)

        Friend Function Clone() As Cell
            Dim c = DirectCast(MemberwiseClone(), Cell)
            If Format IsNot Nothing Then c.Format = New Dictionary(Of String, Object)(Format)
            Return c
        End Function
    End Class

    Public Class WorksheetClass
        Implements Worksheet

        Private ReadOnly _wb As WorkbookClass
        Private _name As String
        Friend ReadOnly CellMap As New Dictionary(Of Long, Cell)
        Friend ReadOnly RowHeights As New Dictionary(Of Integer, Double)
        Friend ReadOnly ColumnWidths As New Dictionary(Of Integer, Double)
        Friend ReadOnly HiddenRows As New HashSet(Of Integer)
        Friend ReadOnly HiddenColumns As New HashSet(Of Integer)
        Friend ReadOnly PivotTableList As New PivotTablesClass()
        Private ReadOnly _names As NamesClass
        Private ReadOnly _shapes As ShapesClass
        Private ReadOnly _pageSetup As New PageSetupClass()
        Private ReadOnly _listObjects As New ListObjectsClass()
        Friend ActiveRow As Integer = 1
        Friend ActiveColumn As Integer = 1

        Friend Sub New(wb As WorkbookClass, name As String)
            _wb = wb
            _name = name
            _names = New NamesClass(wb, Me)
            _shapes = New ShapesClass(Me)
        End Sub

        Friend ReadOnly Property Book As WorkbookClass
            Get
                Return _wb
            End Get
        End Property

        Friend Shared Function Key(row As Integer, col As Integer) As Long
            Return CLng(row) * (MaxColumns + 1) + col
        End Function

        Friend Function GetCell(row As Integer, col As Integer, create As Boolean) As Cell
            Dim c As Cell = Nothing
            If Not CellMap.TryGetValue(Key(row, col), c) AndAlso create Then
                c = New Cell()
                CellMap(Key(row, col)) = c
            End If
            Return c
        End Function

        ''' <summary>Row and column of every cell that holds something, in no order.</summary>
        Friend Iterator Function UsedCells() As IEnumerable(Of KeyValuePair(Of Integer, Integer))
            For Each k In New List(Of Long)(CellMap.Keys)
                Yield New KeyValuePair(Of Integer, Integer)(CInt(k \ (MaxColumns + 1)), CInt(k Mod (MaxColumns + 1)))
            Next
        End Function

        Friend Function HasValue(row As Integer, col As Integer) As Boolean
            Dim c = GetCell(row, col, False)
            Return c IsNot Nothing AndAlso (c.Formula IsNot Nothing OrElse (c.Value IsNot Nothing AndAlso Not "".Equals(c.Value)))
        End Function

        Friend Function Area(r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer) As RangeClass
            Return New RangeClass(Me, Math.Max(1, r1), Math.Max(1, c1), Math.Min(MaxRows, r2), Math.Min(MaxColumns, c2))
        End Function

        ''' <summary>An address ("A1", "$A$1:$B$2", "A1,C3", "Sheet1!A1") or a name of this sheet or its workbook.</summary>
        Friend Function RangeAt(address As String) As RangeClass
            Dim sheetName As String = Nothing
            Dim text = SplitSheet(address, sheetName)
            If sheetName IsNot Nothing AndAlso Not String.Equals(sheetName, _name, StringComparison.OrdinalIgnoreCase) Then
                Dim other = _wb.FindSheet(sheetName)
                If other Is Nothing Then Throw NoSuchItem(address)
                Return other.RangeAt(text)
            End If
            Dim areas As New List(Of RangeClass)
            For Each part In text.Split(","c)
                Dim r1, c1, r2, c2 As Integer
                If TryParseArea(part, r1, c1, r2, c2) Then
                    areas.Add(Area(r1, c1, r2, c2))
                Else
                    Dim n = If(_names.Find(part.Trim()), DirectCast(_wb.Names, NamesClass).Find(part.Trim()))
                    If n Is Nothing Then Throw New COMException("Method 'Range' of object '_Worksheet' failed: " & address)
                    areas.AddRange(DirectCast(n.RefersToRange, RangeClass).AreaList)
                End If
            Next
            Return RangeClass.Join(areas)
        End Function

        Friend Function ActiveCell() As RangeClass
            Return Area(ActiveRow, ActiveColumn, ActiveRow, ActiveColumn)
        End Function

        ''' <summary>Copies this sheet with its cells and names into a workbook, at a position (-1: at the end).</summary>
        Friend Function CopyTo(target As WorkbookClass, position As Integer, name As String) As WorksheetClass
            Dim ws = target.AddSheet(name, position)
            For Each kv In CellMap
                ws.CellMap(kv.Key) = kv.Value.Clone()
            Next
            For Each kv In RowHeights
                ws.RowHeights(kv.Key) = kv.Value
            Next
            For Each kv In ColumnWidths
                ws.ColumnWidths(kv.Key) = kv.Value
            Next
            ws.HiddenRows.UnionWith(HiddenRows)
            ws.HiddenColumns.UnionWith(HiddenColumns)
            ws.Visible = Visible
            Return ws
        End Function

        Public ReadOnly Property Application As Application Implements _Worksheet.Application
            Get
                Return _wb.Application
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements _Worksheet.Parent
            Get
                Return _wb
            End Get
        End Property

        Public Property Name As String Implements _Worksheet.Name
            Get
                Return _name
            End Get
            Set(value As String)
                Dim other = _wb.FindSheet(value)
                If other IsNot Nothing AndAlso other IsNot Me Then Throw New COMException("That name is already taken. Try a different one.")
                _name = value
            End Set
        End Property

        Public ReadOnly Property Index As Integer Implements _Worksheet.Index
            Get
                Return _wb.SheetList.IndexOf(Me) + 1
            End Get
        End Property

        Public Property Visible As XlSheetVisibility = XlSheetVisibility.xlSheetVisible Implements _Worksheet.Visible

        Public ReadOnly Property Type As XlSheetType Implements _Worksheet.Type
            Get
                Return XlSheetType.xlWorksheet
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements _Worksheet.Cells
            Get
                Return Area(1, 1, MaxRows, MaxColumns)
            End Get
        End Property

        Public ReadOnly Property Rows As Range Implements _Worksheet.Rows
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property Columns As Range Implements _Worksheet.Columns
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns, RangeKind.Columns)
            End Get
        End Property

        ''' <summary>The smallest block from A1's side that holds every used cell (A1 on an empty sheet).</summary>
        Public ReadOnly Property UsedRange As Range Implements _Worksheet.UsedRange
            Get
                If CellMap.Count = 0 Then Return Area(1, 1, 1, 1)
                Dim r1 = MaxRows, c1 = MaxColumns, r2 = 1, c2 = 1
                For Each rc In UsedCells()
                    r1 = Math.Min(r1, rc.Key) : r2 = Math.Max(r2, rc.Key)
                    c1 = Math.Min(c1, rc.Value) : c2 = Math.Max(c2, rc.Value)
                Next
                Return Area(r1, c1, r2, c2)
            End Get
        End Property

        Friend ReadOnly Property GetRange(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range Implements _Worksheet.Range
            Get
                Dim first = If(TypeOf Cell1 Is RangeClass, DirectCast(Cell1, RangeClass), RangeAt(CStr(Cell1)))
                If IsMissing(Cell2) Then Return first
                Dim second = If(TypeOf Cell2 Is RangeClass, DirectCast(Cell2, RangeClass), RangeAt(CStr(Cell2)))
                Return Area(Math.Min(first.Row1, second.Row1), Math.Min(first.Col1, second.Col1), Math.Max(first.Row2, second.Row2), Math.Max(first.Col2, second.Col2))
            End Get
        End Property

        Public ReadOnly Property Names As Names Implements _Worksheet.Names
            Get
                Return _names
            End Get
        End Property

        Public ReadOnly Property Shapes As Shapes Implements _Worksheet.Shapes
            Get
                Return _shapes
            End Get
        End Property

        Public ReadOnly Property ListObjects As ListObjects Implements _Worksheet.ListObjects
            Get
                Return _listObjects
            End Get
        End Property

        Public ReadOnly Property PageSetup As PageSetup Implements _Worksheet.PageSetup
            Get
                Return _pageSetup
            End Get
        End Property

        Private _autoFilter As AutoFilterClass

        ''' <summary>The filter set by Range.AutoFilter, or Nothing.</summary>
        Public ReadOnly Property AutoFilter As AutoFilter Implements _Worksheet.AutoFilter
            Get
                Return If(AutoFilterMode, _autoFilter, Nothing)
            End Get
        End Property

        Friend Sub SetAutoFilter(target As RangeClass)
            _autoFilter = If(target Is Nothing, Nothing, New AutoFilterClass(target))
            AutoFilterMode = target IsNot Nothing
        End Sub

        ''' <summary>The manual page breaks; this host lays out no pages, so there are no automatic ones.</summary>
        Public ReadOnly Property HPageBreaks As New PageBreaksClass()
        Public ReadOnly Property VPageBreaks As New PageBreaksClass()

        Public Property AutoFilterMode As Boolean Implements _Worksheet.AutoFilterMode
        Public Property DisplayPageBreaks As Boolean Implements _Worksheet.DisplayPageBreaks

        Public Sub Activate() Implements _Worksheet.Activate
            _wb.Activate()
            Dim old = _wb.ActiveSheetObject
            If old Is Me Then Return
            _wb.ActiveSheetObject = Me
            _wb.App.OnSheetActivate(old, Me)
        End Sub

        Public Sub [Select](Optional Replace As Object = Nothing) Implements _Worksheet.Select
            Activate()
        End Sub

        Public Sub Delete() Implements _Worksheet.Delete
            If _wb.SheetList.Count = 1 Then Throw New COMException("A workbook must contain at least one visible worksheet.")
            Dim i = _wb.SheetList.IndexOf(Me)
            _wb.SheetList.Remove(Me)
            If _wb.ActiveSheetObject Is Me Then _wb.SheetList(Math.Min(i, _wb.SheetList.Count - 1)).Activate()
        End Sub

        ''' <summary>Copies the sheet before or after a sheet of this or another workbook; with neither, into a new workbook.</summary>
        Public Sub Copy(Optional Before As Object = Nothing, Optional After As Object = Nothing) Implements _Worksheet.Copy
            Dim anchor = DirectCast(If(IsMissing(Before), After, Before), WorksheetClass)
            If anchor Is Nothing Then
                Dim wb = DirectCast(_wb.App.Workbooks, WorkbooksClass).Add()
                Dim blank = DirectCast(wb, WorkbookClass).SheetList(0)
                CopyTo(DirectCast(wb, WorkbookClass), 0, _name).Activate()
                DirectCast(wb, WorkbookClass).SheetList.Remove(blank)
                Return
            End If
            Dim target = anchor.Book
            Dim copyName = _name, n = 2
            While target.FindSheet(copyName) IsNot Nothing
                copyName = _name & " (" & n & ")"
                n += 1
            End While
            Dim position = target.SheetList.IndexOf(anchor) + If(IsMissing(Before), 1, 0)
            CopyTo(target, position, copyName).Activate()
        End Sub

        ''' <summary>Pastes what Copy put on the clipboard at the destination (else at the active cell).</summary>
        Public Sub Paste(Optional Destination As Object = Nothing, Optional Link As Object = Nothing) Implements _Worksheet.Paste
            Dim target = If(IsMissing(Destination), ActiveCell(), DirectCast(Destination, RangeClass))
            Dim source = _wb.App.Clipboard
            If source Is Nothing Then Throw New COMException("Paste method of Worksheet class failed")
            source.CopyCellsTo(target, XlPasteType.xlPasteAll)
        End Sub

        Public Sub Calculate() Implements _Worksheet.Calculate
            _wb.App.OnSheetCalculate(Me)
        End Sub

        Private _protectPassword As String

        ''' <summary>The sheet's protection: Unprotect with another password than Protect's fails as in Excel.</summary>
        Public ReadOnly Property ProtectContents As Boolean Implements _Worksheet.ProtectContents

        Public Sub Protect(Optional Password As Object = Nothing, Optional DrawingObjects As Object = Nothing, Optional Contents As Object = Nothing, Optional Scenarios As Object = Nothing, Optional UserInterfaceOnly As Object = Nothing) Implements _Worksheet.Protect
            _protectPassword = If(IsMissing(Password), "", CStr(Password))
            _ProtectContents = True
        End Sub

        Public Sub Unprotect(Optional Password As Object = Nothing) Implements _Worksheet.Unprotect
            If Not _ProtectContents Then Return
            If _protectPassword <> If(IsMissing(Password), "", CStr(Password)) Then Throw New COMException("The password you supplied is not correct.")
            _ProtectContents = False
        End Sub

        ''' <summary>Printing goes to the host's printer; the stand-in has none.</summary>
        Public Sub PrintOut(Optional From As Object = Nothing, Optional [To] As Object = Nothing, Optional Copies As Object = Nothing, Optional Preview As Object = Nothing) Implements _Worksheet.PrintOut
        End Sub

        Public Sub PrintPreview(Optional EnableChanges As Object = Nothing) Implements _Worksheet.PrintPreview
        End Sub

        Public Function PivotTables(Optional Index As Object = Nothing) As Object Implements _Worksheet.PivotTables
            If IsMissing(Index) Then Return PivotTableList
            Return PivotTableList.Item(Index)
        End Function
    End Class

    ''' <summary>Page breaks (HPageBreaks / VPageBreaks), read late-bound: Count and [i].Location.</summary>
    Public Class PageBreaksClass
        Implements IEnumerable

        Friend ReadOnly Items As New List(Of PageBreakClass)

        Public ReadOnly Property Count As Integer
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Integer) As PageBreakClass
            Get
                Return Items(Index - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    Public Class PageBreakClass
        Public Property Location As Range
    End Class

    Public Class ShapesClass
        Implements Shapes

        Private ReadOnly _sheet As WorksheetClass
        Friend ReadOnly Items As New List(Of ShapeClass)

        Friend Sub New(sheet As WorksheetClass)
            _sheet = sheet
        End Sub

        Public ReadOnly Property Count As Integer Implements Shapes.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As Shape Implements Shapes.Item
            If TypeOf Index Is String Then
                For Each s In Items
                    If s.Name = CStr(Index) Then Return s
                Next
                Throw NoSuchItem(Index)
            End If
            Return Items(CInt(Index) - 1)
        End Function

        Public Function AddTextbox(Orientation As MsoTextOrientation, Left As Single, Top As Single, Width As Single, Height As Single) As Shape Implements Shapes.AddTextbox
            Dim s = New ShapeClass(Me, MsoShapeType.msoTextBox) With {.Name = "TextBox " & (Items.Count + 1), .Left = Left, .Top = Top, .Width = Width, .Height = Height}
            Items.Add(s)
            Return s
        End Function

        ''' <summary>For late-bound callers that pass the orientation as a number.</summary>
        Public Function AddTextbox(Orientation As Integer, Left As Single, Top As Single, Width As Single, Height As Single) As Shape
            Return AddTextbox(CType(Orientation, MsoTextOrientation), Left, Top, Width, Height)
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of ShapeClass)(Items).GetEnumerator()
        End Function
    End Class

    Public Class ShapeClass
        Implements Shape

        Private ReadOnly _owner As ShapesClass
        Private ReadOnly _type As MsoShapeType
        Private ReadOnly _textFrame As New TextFrameClass()

        Public Sub New(owner As ShapesClass, type As MsoShapeType)
            _owner = owner
            _type = type
        End Sub

        Public Property Name As String Implements Shape.Name

        Public ReadOnly Property Type As MsoShapeType Implements Shape.Type
            Get
                Return _type
            End Get
        End Property

        Public Property Left As Single Implements Shape.Left
        Public Property Top As Single Implements Shape.Top
        Public Property Width As Single Implements Shape.Width
        Public Property Height As Single Implements Shape.Height
        Public Property OnAction As String = "" Implements Shape.OnAction

        Public ReadOnly Property TextFrame As TextFrame Implements Shape.TextFrame
            Get
                Return _textFrame
            End Get
        End Property

        Public Sub Delete() Implements Shape.Delete
            _owner.Items.Remove(Me)
        End Sub
    End Class

    Public Class TextFrameClass
        Implements TextFrame

        Friend Text As String = ""
        Friend ReadOnly Font As New FormatHolder("Font.")

        Public Property AutoSize As Boolean Implements TextFrame.AutoSize

        Public Function Characters(Optional Start As Object = Nothing, Optional Length As Object = Nothing) As Characters Implements TextFrame.Characters
            Return New CharactersClass(Me)
        End Function
    End Class

    ''' <summary>The text of a shape; the font applies to the whole text.</summary>
    Public Class CharactersClass
        Implements Characters

        Private ReadOnly _frame As TextFrameClass

        Friend Sub New(frame As TextFrameClass)
            _frame = frame
        End Sub

        Public Property Text As String Implements Characters.Text
            Get
                Return _frame.Text
            End Get
            Set(value As String)
                _frame.Text = value
            End Set
        End Property

        Public ReadOnly Property Font As Font Implements Characters.Font
            Get
                Return New FontClass(_frame.Font)
            End Get
        End Property
    End Class

    Public Class ListObjectsClass
        Implements ListObjects

        Friend ReadOnly Items As New List(Of ListObject)

        Public ReadOnly Property Count As Integer Implements ListObjects.Count
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Object) As ListObject Implements ListObjects._Default
            Get
                If TypeOf Index Is String Then
                    For Each l In Items
                        If l.Name = CStr(Index) Then Return l
                    Next
                    Throw NoSuchItem(Index)
                End If
                Return Items(CInt(Index) - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    Public Class AutoFilterClass
        Implements AutoFilter

        Private ReadOnly _range As RangeClass

        Friend Sub New(range As RangeClass)
            _range = range
        End Sub

        Public ReadOnly Property Range As Range Implements AutoFilter.Range
            Get
                Return _range
            End Get
        End Property
    End Class

    Public Class PageSetupClass
        Implements PageSetup

        Public Property PrintArea As String = "" Implements PageSetup.PrintArea
        Public Property LeftHeader As String = "" Implements PageSetup.LeftHeader
        Public Property LeftFooter As String = "" Implements PageSetup.LeftFooter

        ''' <summary>This host does not lay out pages for printing: there is no page to count.</summary>
        Public ReadOnly Property Pages As Object Implements PageSetup.Pages
            Get
                Throw New COMException("No printer is installed.")
            End Get
        End Property
    End Class

    ''' <summary>The built-in dialogs; no user answers them here, so Show returns False as a cancelled dialog does.</summary>
    Public Class DialogsClass
        Implements Dialogs

        Default Public ReadOnly Property _Default(Index As XlBuiltInDialog) As Dialog Implements Dialogs._Default
            Get
                Return New DialogClass()
            End Get
        End Property
    End Class

    Public Class DialogClass
        Implements Dialog

        Public Function Show(Optional Arg1 As Object = Nothing, Optional Arg2 As Object = Nothing, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing, Optional Arg9 As Object = Nothing, Optional Arg10 As Object = Nothing,
                             Optional Arg11 As Object = Nothing, Optional Arg12 As Object = Nothing, Optional Arg13 As Object = Nothing, Optional Arg14 As Object = Nothing, Optional Arg15 As Object = Nothing, Optional Arg16 As Object = Nothing, Optional Arg17 As Object = Nothing, Optional Arg18 As Object = Nothing, Optional Arg19 As Object = Nothing, Optional Arg20 As Object = Nothing,
                             Optional Arg21 As Object = Nothing, Optional Arg22 As Object = Nothing, Optional Arg23 As Object = Nothing, Optional Arg24 As Object = Nothing, Optional Arg25 As Object = Nothing, Optional Arg26 As Object = Nothing, Optional Arg27 As Object = Nothing, Optional Arg28 As Object = Nothing, Optional Arg29 As Object = Nothing, Optional Arg30 As Object = Nothing) As Boolean Implements Dialog.Show
            Return False
        End Function
    End Class

End Namespace
