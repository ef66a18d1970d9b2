' Stand-in for the Excel host: a range is a block of cells of one worksheet (or several blocks, after
' Union); values, formulas and formats written through it are stored in the sheet and read back.
Imports System.Collections.Generic
Imports System.Globalization
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    ''' <summary>What a range counts and walks over: its cells, its rows (Range.Rows) or its columns (Range.Columns).</summary>
    Friend Enum RangeKind
        Cells
        Rows
        Columns
    End Enum

    Public Class RangeClass
        Implements Range

        Friend ReadOnly Sheet As WorksheetClass
        Friend ReadOnly Row1, Col1, Row2, Col2 As Integer
        Private ReadOnly _kind As RangeKind
        Private _areas As List(Of RangeClass)

        Friend Sub New(sheet As WorksheetClass, r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer, Optional kind As RangeKind = RangeKind.Cells)
            Me.Sheet = sheet
            Row1 = r1 : Col1 = c1 : Row2 = r2 : Col2 = c2
            _kind = kind
        End Sub

        Friend ReadOnly Property AreaList As List(Of RangeClass)
            Get
                Return If(_areas, New List(Of RangeClass) From {Me})
            End Get
        End Property

        Friend Shared Function Join(areas As List(Of RangeClass)) As RangeClass
            If areas.Count = 0 Then Return Nothing
            If areas.Count = 1 Then Return areas(0)
            Dim first = areas(0)
            Return New RangeClass(first.Sheet, first.Row1, first.Col1, first.Row2, first.Col2) With {._areas = areas}
        End Function

        Friend Function IntersectWith(other As RangeClass) As RangeClass
            Dim result As New List(Of RangeClass)
            For Each a In AreaList
                For Each b In other.AreaList
                    If a.Sheet IsNot b.Sheet Then Continue For
                    Dim r1 = Math.Max(a.Row1, b.Row1), c1 = Math.Max(a.Col1, b.Col1), r2 = Math.Min(a.Row2, b.Row2), c2 = Math.Min(a.Col2, b.Col2)
                    If r1 <= r2 AndAlso c1 <= c2 Then result.Add(Sheet.Area(r1, c1, r2, c2))
                Next
            Next
            Return Join(result)
        End Function

        Private ReadOnly Property RowCount As Integer
            Get
                Return Row2 - Row1 + 1
            End Get
        End Property

        Private ReadOnly Property ColumnCount As Integer
            Get
                Return Col2 - Col1 + 1
            End Get
        End Property

        Private ReadOnly Property App As ApplicationClass
            Get
                Return Sheet.Book.App
            End Get
        End Property

        Friend Function Contains(row As Integer, col As Integer) As Boolean
            For Each a In AreaList
                If row >= a.Row1 AndAlso row <= a.Row2 AndAlso col >= a.Col1 AndAlso col <= a.Col2 Then Return True
            Next
            Return False
        End Function

        ''' <summary>The cells of the first area that lie within the used part of the sheet (formats of cells beyond it are not kept).</summary>
        Friend Iterator Function UsedPart() As IEnumerable(Of KeyValuePair(Of Integer, Integer))
            Dim used = DirectCast(Sheet.UsedRange, RangeClass)
            Dim r2 = Math.Min(Row2, Math.Max(used.Row2, Row1)), c2 = Math.Min(Col2, Math.Max(used.Col2, Col1))
            For r = Row1 To r2
                For c = Col1 To c2
                    Yield New KeyValuePair(Of Integer, Integer)(r, c)
                Next
            Next
        End Function

        Public ReadOnly Property Application As Application Implements Range.Application
            Get
                Return App
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Range.Parent
            Get
                Return Sheet
            End Get
        End Property

        Public ReadOnly Property Worksheet As Worksheet Implements Range.Worksheet
            Get
                Return Sheet
            End Get
        End Property

        Default Public Property _Default(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As Object Implements Range._Default
            Get
                Return GetItem(RowIndex, ColumnIndex)
            End Get
            Set(value As Object)
                GetItem(RowIndex, ColumnIndex) = value
            End Set
        End Property

        ''' <summary>Cells(row, column) counts from the top left cell and may reach outside the range; one index walks the
        ''' cells row by row (or the rows / columns of Range.Rows / Range.Columns).</summary>
        Friend Property GetItem(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As Object Implements Range.Item
            Get
                If Not IsMissing(ColumnIndex) Then
                    Dim c = If(TypeOf ColumnIndex Is String, ColumnNumber(CStr(ColumnIndex)), CInt(ColumnIndex))
                    Return Sheet.Area(Row1 + CInt(RowIndex) - 1, Col1 + c - 1, Row1 + CInt(RowIndex) - 1, Col1 + c - 1)
                End If
                Dim i = CInt(RowIndex) - 1
                Select Case _kind
                    Case RangeKind.Rows
                        Return New RangeClass(Sheet, Row1 + i, Col1, Row1 + i, Col2, RangeKind.Rows)
                    Case RangeKind.Columns
                        Return New RangeClass(Sheet, Row1, Col1 + i, Row2, Col1 + i, RangeKind.Columns)
                End Select
                Dim r = Row1 + i \ ColumnCount, col = Col1 + i Mod ColumnCount
                Return Sheet.Area(r, col, r, col)
            End Get
            Set(value As Object)
                DirectCast(GetItem(RowIndex, ColumnIndex), RangeClass).Value2 = value
            End Set
        End Property

        Friend ReadOnly Property GetOffset(Optional RowOffset As Object = Nothing, Optional ColumnOffset As Object = Nothing) As Range Implements Range.Offset
            Get
                Dim dr = ArgOr(Of Integer)(RowOffset, 0), dc = ArgOr(Of Integer)(ColumnOffset, 0)
                If Row1 + dr < 1 OrElse Col1 + dc < 1 OrElse Row2 + dr > MaxRows OrElse Col2 + dc > MaxColumns Then Throw New COMException("Application-defined or object-defined error")
                Return New RangeClass(Sheet, Row1 + dr, Col1 + dc, Row2 + dr, Col2 + dc, _kind)
            End Get
        End Property

        Friend ReadOnly Property GetResize(Optional RowSize As Object = Nothing, Optional ColumnSize As Object = Nothing) As Range Implements Range.Resize
            Get
                Dim rows = ArgOr(Of Integer)(RowSize, RowCount), cols = ArgOr(Of Integer)(ColumnSize, ColumnCount)
                If rows < 1 OrElse cols < 1 Then Throw New COMException("Application-defined or object-defined error")
                Return Sheet.Area(Row1, Col1, Row1 + rows - 1, Col1 + cols - 1)
            End Get
        End Property

        ''' <summary>An address relative to this range's top left cell.</summary>
        Friend ReadOnly Property GetRange(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range Implements Range.Range
            Get
                Dim a = DirectCast(Sheet.GetRange(Cell1, Cell2), RangeClass)
                Return Sheet.Area(a.Row1 + Row1 - 1, a.Col1 + Col1 - 1, a.Row2 + Row1 - 1, a.Col2 + Col1 - 1)
            End Get
        End Property

        ''' <summary>Ctrl+arrow from the top left cell: to the end of the filled block, or to the next filled cell, or to the sheet's edge.</summary>
        Friend ReadOnly Property GetEnd(Direction As XlDirection) As Range Implements Range.End
            Get
                Dim dr = 0, dc = 0
                Select Case Direction
                    Case XlDirection.xlDown : dr = 1
                    Case XlDirection.xlUp : dr = -1
                    Case XlDirection.xlToRight : dc = 1
                    Case Else : dc = -1
                End Select
                Dim used = DirectCast(Sheet.UsedRange, RangeClass)
                Dim r = Row1, c = Col1
                Dim inside = Function(rr As Integer, cc As Integer) rr >= 1 AndAlso cc >= 1 AndAlso rr <= MaxRows AndAlso cc <= MaxColumns
                If Sheet.HasValue(r, c) AndAlso inside(r + dr, c + dc) AndAlso Sheet.HasValue(r + dr, c + dc) Then
                    While inside(r + dr, c + dc) AndAlso Sheet.HasValue(r + dr, c + dc)
                        r += dr : c += dc
                    End While
                Else
                    Do
                        r += dr : c += dc
                        If Not inside(r, c) OrElse (dr > 0 AndAlso r > used.Row2) OrElse (dc > 0 AndAlso c > used.Col2) Then
                            ' No filled cell further on: the edge of the sheet.
                            r = If(dr > 0, MaxRows, If(dr < 0, 1, Row1))
                            c = If(dc > 0, MaxColumns, If(dc < 0, 1, Col1))
                            Exit Do
                        End If
                    Loop Until Sheet.HasValue(r, c)
                End If
                Return Sheet.Area(r, c, r, c)
            End Get
        End Property

        Friend ReadOnly Property GetAddress(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing, Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1, Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String Implements Range.Address
            Get
                Dim parts As New List(Of String)
                For Each a In AreaList
                    parts.Add(AreaAddress(a.Row1, a.Col1, a.Row2, a.Col2, ArgOr(Of Boolean)(RowAbsolute, True), ArgOr(Of Boolean)(ColumnAbsolute, True), ReferenceStyle))
                Next
                Dim text = String.Join(",", parts)
                If Not ArgOr(Of Boolean)(External, False) Then Return text
                Return "'[" & Sheet.Book.Name & "]" & Sheet.Name & "'!" & text
            End Get
        End Property

        Friend ReadOnly Property GetAddressLocal(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing, Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1, Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String Implements Range.AddressLocal
            Get
                Return GetAddress(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo)
            End Get
        End Property

        ''' <summary>One cell gives its value; several give a 1-based two-dimensional array, as in Excel.</summary>
        Friend Property GetValue(Optional RangeValueDataType As Object = Nothing) As Object Implements Range.Value
            Get
                If Row1 = Row2 AndAlso Col1 = Col2 Then
                    Dim c = Sheet.GetCell(Row1, Col1, False)
                    Return If(c Is Nothing, Nothing, c.Value)
                End If
                Dim values = Array.CreateInstance(GetType(Object), New Integer() {RowCount, ColumnCount}, New Integer() {1, 1})
                For Each kv In Sheet.UsedCells()
                    If kv.Key >= Row1 AndAlso kv.Key <= Row2 AndAlso kv.Value >= Col1 AndAlso kv.Value <= Col2 Then
                        values.SetValue(Sheet.GetCell(kv.Key, kv.Value, False).Value, kv.Key - Row1 + 1, kv.Value - Col1 + 1)
                    End If
                Next
                Return values
            End Get
            Set(value As Object)
                Dim arr = TryCast(value, Array)
                If arr IsNot Nothing AndAlso arr.Rank = 2 Then
                    Dim lr = arr.GetLowerBound(0), lc = arr.GetLowerBound(1)
                    For r = 0 To Math.Min(RowCount, arr.GetLength(0)) - 1
                        For c = 0 To Math.Min(ColumnCount, arr.GetLength(1)) - 1
                            SetCell(Row1 + r, Col1 + c, arr.GetValue(lr + r, lc + c))
                        Next
                    Next
                ElseIf arr IsNot Nothing AndAlso arr.Rank = 1 Then
                    For c = 0 To Math.Min(ColumnCount, arr.Length) - 1
                        SetCell(Row1, Col1 + c, arr.GetValue(arr.GetLowerBound(0) + c))
                    Next
                Else
                    For Each a In AreaList
                        For r = a.Row1 To a.Row2
                            For c = a.Col1 To a.Col2
                                SetCell(r, c, value)
                            Next
                        Next
                    Next
                End If
                Sheet.Book.Saved = False
            End Set
        End Property

        ''' <summary>A text starting with "=" is kept as the cell's formula (this host does not compute formulas).</summary>
        Private Sub SetCell(r As Integer, c As Integer, v As Object)
            If v Is Nothing OrElse TypeOf v Is DBNull OrElse "".Equals(v) Then
                Dim cell = Sheet.GetCell(r, c, False)
                If cell Is Nothing Then Return
                cell.Value = Nothing
                cell.Formula = Nothing
                If cell.Format Is Nothing AndAlso cell.Comment Is Nothing Then Sheet.CellMap.Remove(WorksheetClass.Key(r, c))
                Return
            End If
            Dim target = Sheet.GetCell(r, c, True)
            Dim text = TryCast(v, String)
            If text IsNot Nothing AndAlso text.StartsWith("=") AndAlso text.Length > 1 Then
                target.Formula = text
            Else
                target.Formula = Nothing
                target.Value = v
            End If
        End Sub

        ''' <summary>The absolute A1 address, for late-bound callers (typed callers use Range.Address[...]).</summary>
        Public ReadOnly Property Address As String
            Get
                Return GetAddress()
            End Get
        End Property

        ''' <summary>The value, for late-bound callers (typed callers use Range.Value[...]).</summary>
        Public Property Value As Object
            Get
                Return GetValue()
            End Get
            Set(value As Object)
                GetValue() = value
            End Set
        End Property

        ''' <summary>As Value, with dates as their serial numbers.</summary>
        Public Property Value2 As Object Implements Range.Value2
            Get
                Dim v = GetValue()
                If TypeOf v Is Date Then Return DirectCast(v, Date).ToOADate()
                Dim arr = TryCast(v, Array)
                If arr IsNot Nothing Then
                    For r = 1 To arr.GetLength(0)
                        For c = 1 To arr.GetLength(1)
                            Dim x = arr.GetValue(r, c)
                            If TypeOf x Is Date Then arr.SetValue(DirectCast(x, Date).ToOADate(), r, c)
                        Next
                    Next
                End If
                Return v
            End Get
            Set(value As Object)
                GetValue() = value
            End Set
        End Property

        Public Property Formula As Object Implements Range.Formula
            Get
                Dim c = Sheet.GetCell(Row1, Col1, False)
                If c Is Nothing Then Return ""
                Return If(c.Formula, Convert.ToString(c.Value, CultureInfo.InvariantCulture))
            End Get
            Set(value As Object)
                GetValue() = value
            End Set
        End Property

        Public Property FormulaR1C1 As Object Implements Range.FormulaR1C1
            Get
                Return Formula
            End Get
            Set(value As Object)
                Formula = value
            End Set
        End Property

        Public Property NumberFormat As Object Implements Range.NumberFormat
            Get
                Return New FormatHolder(Me).Read("NumberFormat", "General")
            End Get
            Set(value As Object)
                Call New FormatHolder(Me).Write("NumberFormat", value)
            End Set
        End Property

        Public Property NumberFormatLocal As Object Implements Range.NumberFormatLocal
            Get
                Return NumberFormat
            End Get
            Set(value As Object)
                NumberFormat = value
            End Set
        End Property

        Public ReadOnly Property Text As Object Implements Range.Text
            Get
                Dim c = Sheet.GetCell(Row1, Col1, False)
                If c Is Nothing Then Return ""
                If c.Formula IsNot Nothing AndAlso c.Value Is Nothing Then Return c.Formula
                Return Convert.ToString(c.Value, CultureInfo.CurrentCulture)
            End Get
        End Property

        ''' <summary>True when every cell has a formula, False when none has, Nothing when some have.</summary>
        Public ReadOnly Property HasFormula As Object Implements Range.HasFormula
            Get
                Dim some = False, all = True
                For r = Row1 To Math.Min(Row2, Row1 + 9999)
                    For c = Col1 To Math.Min(Col2, Col1 + 999)
                        Dim cell = Sheet.GetCell(r, c, False)
                        If cell IsNot Nothing AndAlso cell.Formula IsNot Nothing Then some = True Else all = False
                    Next
                Next
                If some AndAlso Not all Then Return Nothing
                Return some
            End Get
        End Property

        Private ReadOnly Property IsWholeColumns As Boolean
            Get
                Return Row1 = 1 AndAlso Row2 = MaxRows AndAlso (_kind <> RangeKind.Rows)
            End Get
        End Property

        Public Property Hidden As Object Implements Range.Hidden
            Get
                If IsWholeColumns Then Return Sheet.HiddenColumns.Contains(Col1)
                Return Sheet.HiddenRows.Contains(Row1)
            End Get
            Set(value As Object)
                Dim hide = CBool(value)
                Dim setOf = If(IsWholeColumns, Sheet.HiddenColumns, Sheet.HiddenRows)
                Dim first = If(IsWholeColumns, Col1, Row1), last = If(IsWholeColumns, Col2, Row2)
                For i = first To last
                    If hide Then setOf.Add(i) Else setOf.Remove(i)
                Next
            End Set
        End Property

        Public Property RowHeight As Object Implements Range.RowHeight
            Get
                Dim h As Double = 15
                Sheet.RowHeights.TryGetValue(Row1, h)
                Return h
            End Get
            Set(value As Object)
                For r = Row1 To Math.Min(Row2, Row1 + 9999)
                    Sheet.RowHeights(r) = CDbl(value)
                Next
            End Set
        End Property

        Public Property ColumnWidth As Object Implements Range.ColumnWidth
            Get
                Dim w = 8.43
                Sheet.ColumnWidths.TryGetValue(Col1, w)
                Return w
            End Get
            Set(value As Object)
                For c = Col1 To Col2
                    Sheet.ColumnWidths(c) = CDbl(value)
                Next
            End Set
        End Property

        ''' <summary>The defined name that refers to exactly this range.</summary>
        Public Property Name As Object Implements Range.Name
            Get
                Dim target = "=" & GetAddress(True, True, XlReferenceStyle.xlA1, True)
                For Each names In New NamesClass() {DirectCast(Sheet.Names, NamesClass), DirectCast(Sheet.Book.Names, NamesClass)}
                    For Each n As NameClass In names
                        If String.Equals(CStr(n.RefersTo).Replace("'", ""), target.Replace("'", ""), StringComparison.OrdinalIgnoreCase) OrElse
                           String.Equals(CStr(n.RefersTo).Replace("'", ""), ("=" & Sheet.Name & "!" & GetAddress()).Replace("'", ""), StringComparison.OrdinalIgnoreCase) Then Return n
                    Next
                Next
                Throw New COMException("The range has no name.")
            End Get
            Set(value As Object)
                Sheet.Book.Names.Add(CStr(value), "=" & Sheet.Name & "!" & GetAddress())
            End Set
        End Property

        Public ReadOnly Property Row As Integer Implements Range.Row
            Get
                Return Row1
            End Get
        End Property

        Public ReadOnly Property Column As Integer Implements Range.Column
            Get
                Return Col1
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Range.Count
            Get
                Select Case _kind
                    Case RangeKind.Rows : Return RowCount
                    Case RangeKind.Columns : Return ColumnCount
                End Select
                Dim n As Long = 0
                For Each a In AreaList
                    n += CLng(a.RowCount) * a.ColumnCount
                Next
                Return CInt(Math.Min(n, Integer.MaxValue))
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements Range.Cells
            Get
                Return New RangeClass(Sheet, Row1, Col1, Row2, Col2) With {._areas = _areas}
            End Get
        End Property

        Public ReadOnly Property Rows As Range Implements Range.Rows
            Get
                Return New RangeClass(Sheet, Row1, Col1, Row2, Col2, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property Columns As Range Implements Range.Columns
            Get
                Return New RangeClass(Sheet, Row1, Col1, Row2, Col2, RangeKind.Columns)
            End Get
        End Property

        Public ReadOnly Property EntireRow As Range Implements Range.EntireRow
            Get
                Return New RangeClass(Sheet, Row1, 1, Row2, MaxColumns, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property EntireColumn As Range Implements Range.EntireColumn
            Get
                Return New RangeClass(Sheet, 1, Col1, MaxRows, Col2, RangeKind.Columns)
            End Get
        End Property

        ''' <summary>The block around the range that is bounded by empty rows and columns.</summary>
        Public ReadOnly Property CurrentRegion As Range Implements Range.CurrentRegion
            Get
                Dim r1 = Row1, c1 = Col1, r2 = Row2, c2 = Col2
                Dim grown = True
                While grown
                    grown = False
                    If r1 > 1 AndAlso AnyValue(r1 - 1, Math.Max(1, c1 - 1), r1 - 1, Math.Min(MaxColumns, c2 + 1)) Then r1 -= 1 : grown = True
                    If r2 < MaxRows AndAlso AnyValue(r2 + 1, Math.Max(1, c1 - 1), r2 + 1, Math.Min(MaxColumns, c2 + 1)) Then r2 += 1 : grown = True
                    If c1 > 1 AndAlso AnyValue(Math.Max(1, r1 - 1), c1 - 1, Math.Min(MaxRows, r2 + 1), c1 - 1) Then c1 -= 1 : grown = True
                    If c2 < MaxColumns AndAlso AnyValue(Math.Max(1, r1 - 1), c2 + 1, Math.Min(MaxRows, r2 + 1), c2 + 1) Then c2 += 1 : grown = True
                End While
                Return Sheet.Area(r1, c1, r2, c2)
            End Get
        End Property

        Private Function AnyValue(r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer) As Boolean
            For r = r1 To r2
                For c = c1 To c2
                    If Sheet.HasValue(r, c) Then Return True
                Next
            Next
            Return False
        End Function

        Public ReadOnly Property Areas As Areas Implements Range.Areas
            Get
                Return New AreasClass(AreaList)
            End Get
        End Property

        Public ReadOnly Property Font As Font Implements Range.Font
            Get
                Return New FontClass(New FormatHolder(Me, "Font."))
            End Get
        End Property

        Public ReadOnly Property Interior As Interior Implements Range.Interior
            Get
                Return New InteriorClass(New FormatHolder(Me, "Interior."))
            End Get
        End Property

        Public ReadOnly Property Borders As Borders Implements Range.Borders
            Get
                Return New BordersClass(Me)
            End Get
        End Property

        Public ReadOnly Property Comment As Comment Implements Range.Comment
            Get
                Dim c = Sheet.GetCell(Row1, Col1, False)
                If c Is Nothing OrElse c.Comment Is Nothing Then Return Nothing
                Return New CommentClass(c)
            End Get
        End Property

        ''' <summary>Adds a comment to the top left cell (Excel's AddComment).</summary>
        Public Function AddComment(Optional Text As Object = Nothing) As Comment
            Dim c = Sheet.GetCell(Row1, Col1, True)
            c.Comment = If(IsMissing(Text), "", CStr(Text))
            Return New CommentClass(c)
        End Function

        Public ReadOnly Property PivotTable As PivotTable Implements Range.PivotTable
            Get
                For Each pt As PivotTableClass In Sheet.PivotTableList
                    If DirectCast(pt.TableRange2, RangeClass).Contains(Row1, Col1) Then Return pt
                Next
                Throw New COMException("Unable to get the PivotTable property of the Range class")
            End Get
        End Property

        Public ReadOnly Property PivotField As PivotField Implements Range.PivotField
            Get
                Return DirectCast(PivotTable, PivotTableClass).FieldAt(Row1, Col1)
            End Get
        End Property

        Public ReadOnly Property PivotCell As PivotCell Implements Range.PivotCell
            Get
                Return DirectCast(PivotTable, PivotTableClass).CellAt(Row1, Col1)
            End Get
        End Property

        Public Function Activate() As Object Implements Range.Activate
            Sheet.Activate()
            Sheet.ActiveRow = Row1 : Sheet.ActiveColumn = Col1
            App.SelectRange(Me, Sheet.ActiveCell())
            Return True
        End Function

        Public Function [Select]() As Object Implements Range.Select
            Return Activate()
        End Function

        Public Function Clear() As Object Implements Range.Clear
            For Each a In AreaList
                For Each rc In a.Sheet.UsedCells()
                    If a.Contains(rc.Key, rc.Value) Then a.Sheet.CellMap.Remove(WorksheetClass.Key(rc.Key, rc.Value))
                Next
            Next
            Return True
        End Function

        Public Function ClearContents() As Object Implements Range.ClearContents
            For Each a In AreaList
                For Each rc In a.Sheet.UsedCells()
                    If a.Contains(rc.Key, rc.Value) Then a.SetCell(rc.Key, rc.Value, Nothing)
                Next
            Next
            Return True
        End Function

        ''' <summary>Removes the cells and moves the cells below up (or those to the right to the left).</summary>
        Public Function Delete(Optional Shift As Object = Nothing) As Object Implements Range.Delete
            Dim left = If(IsMissing(Shift), IsWholeColumns OrElse (_kind <> RangeKind.Rows AndAlso Col1 <> 1 AndAlso RowCount > ColumnCount AndAlso Not (Col1 = 1 AndAlso Col2 = MaxColumns)), CInt(Shift) = XlDirection.xlToLeft)
            If Col1 = 1 AndAlso Col2 = MaxColumns Then left = False
            Clear()
            If left Then MoveCells(Function(r, c) r >= Row1 AndAlso r <= Row2 AndAlso c > Col2, 0, -ColumnCount) Else MoveCells(Function(r, c) c >= Col1 AndAlso c <= Col2 AndAlso r > Row2, -RowCount, 0)
            Return True
        End Function

        ''' <summary>Inserts empty cells here and moves the cells below down (or those to the right to the right).</summary>
        Public Function Insert(Optional Shift As Object = Nothing, Optional CopyOrigin As Object = Nothing) As Object Implements Range.Insert
            Dim right = If(IsMissing(Shift), IsWholeColumns, CInt(Shift) = XlInsertShiftDirection.xlShiftToRight)
            If right Then MoveCells(Function(r, c) r >= Row1 AndAlso r <= Row2 AndAlso c >= Col1, 0, ColumnCount) Else MoveCells(Function(r, c) c >= Col1 AndAlso c <= Col2 AndAlso r >= Row1, RowCount, 0)
            Return True
        End Function

        Private Sub MoveCells(moves As Func(Of Integer, Integer, Boolean), dr As Integer, dc As Integer)
            Dim moved As New List(Of KeyValuePair(Of Long, Cell))
            For Each rc In Sheet.UsedCells()
                If Not moves(rc.Key, rc.Value) Then Continue For
                Dim k = WorksheetClass.Key(rc.Key, rc.Value)
                Dim nr = rc.Key + dr, nc = rc.Value + dc
                If nr <= MaxRows AndAlso nc <= MaxColumns Then moved.Add(New KeyValuePair(Of Long, Cell)(WorksheetClass.Key(nr, nc), Sheet.CellMap(k)))
                Sheet.CellMap.Remove(k)
            Next
            For Each kv In moved
                Sheet.CellMap(kv.Key) = kv.Value
            Next
        End Sub

        ''' <summary>Copies to the destination, or onto the clipboard for PasteSpecial and Worksheet.Paste.</summary>
        Public Function Copy(Optional Destination As Object = Nothing) As Object Implements Range.Copy
            If IsMissing(Destination) Then
                App.Clipboard = Me
            Else
                CopyCellsTo(DirectCast(Destination, RangeClass), XlPasteType.xlPasteAll)
            End If
            Return True
        End Function

        Public Function PasteSpecial(Optional Paste As XlPasteType = XlPasteType.xlPasteAll, Optional Operation As XlPasteSpecialOperation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, Optional SkipBlanks As Object = Nothing, Optional Transpose As Object = Nothing) As Object Implements Range.PasteSpecial
            If App.Clipboard Is Nothing Then Throw New COMException("PasteSpecial method of Range class failed")
            App.Clipboard.CopyCellsTo(Me, Paste)
            Return True
        End Function

        Friend Sub CopyCellsTo(target As RangeClass, what As XlPasteType)
            Dim copies As New List(Of KeyValuePair(Of Long, Cell))
            For Each rc In Sheet.UsedCells()
                If Not Contains(rc.Key, rc.Value) Then Continue For
                copies.Add(New KeyValuePair(Of Long, Cell)(WorksheetClass.Key(rc.Key - Row1 + target.Row1, rc.Value - Col1 + target.Col1), Sheet.GetCell(rc.Key, rc.Value, False).Clone()))
            Next
            If what = XlPasteType.xlPasteColumnWidths Then
                For c = Col1 To Math.Min(Col2, Col1 + 999)
                    Dim w As Double
                    If Sheet.ColumnWidths.TryGetValue(c, w) Then target.Sheet.ColumnWidths(c - Col1 + target.Col1) = w
                Next
                Return
            End If
            For Each kv In copies
                Dim dest As Cell = Nothing
                If Not target.Sheet.CellMap.TryGetValue(kv.Key, dest) Then
                    dest = New Cell()
                    target.Sheet.CellMap(kv.Key) = dest
                End If
                Select Case what
                    Case XlPasteType.xlPasteValues
                        dest.Value = kv.Value.Value
                    Case XlPasteType.xlPasteFormulas
                        dest.Value = kv.Value.Value : dest.Formula = kv.Value.Formula
                    Case XlPasteType.xlPasteFormats
                        dest.Format = kv.Value.Format
                    Case XlPasteType.xlPasteComments
                        dest.Comment = kv.Value.Comment
                    Case XlPasteType.xlPasteValidation
                        ' Cells of this host carry no validation rules.
                    Case Else
                        target.Sheet.CellMap(kv.Key) = kv.Value
                End Select
            Next
        End Sub

        ''' <summary>This host draws no pictures: the range itself goes onto the clipboard.</summary>
        Public Function CopyPicture(Optional Appearance As XlPictureAppearance = XlPictureAppearance.xlScreen, Optional Format As XlCopyPictureFormat = XlCopyPictureFormat.xlBitmap) As Object Implements Range.CopyPicture
            App.Clipboard = Me
            Return True
        End Function

        ''' <summary>Columns take the width of their longest text; rows the default height.</summary>
        Public Function AutoFit() As Object Implements Range.AutoFit
            If _kind = RangeKind.Rows Then
                For r = Row1 To Math.Min(Row2, Row1 + 9999)
                    Sheet.RowHeights.Remove(r)
                Next
                Return True
            End If
            Dim widths As New Dictionary(Of Integer, Double)
            For Each rc In Sheet.UsedCells()
                If rc.Value < Col1 OrElse rc.Value > Col2 OrElse (_kind <> RangeKind.Columns AndAlso (rc.Key < Row1 OrElse rc.Key > Row2)) Then Continue For
                Dim len = CStr(Sheet.Area(rc.Key, rc.Value, rc.Key, rc.Value).Text).Length + 1
                Dim w As Double = 0
                widths.TryGetValue(rc.Value, w)
                widths(rc.Value) = Math.Max(w, len)
            Next
            For Each kv In widths
                Sheet.ColumnWidths(kv.Key) = kv.Value
            Next
            Return True
        End Function

        Public Function Calculate() As Object Implements Range.Calculate
            Sheet.Calculate()
            Return True
        End Function

        ''' <summary>Writes the records of an ADO recordset from the top left cell on; returns how many were written.</summary>
        Public Function CopyFromRecordset(Data As Object, Optional MaxRows As Object = Nothing, Optional MaxColumns As Object = Nothing) As Integer Implements Range.CopyFromRecordset
            Dim names As String() = Nothing
            Dim rows = ReadRecordset(Data, ArgOr(Of Integer)(MaxRows, Integer.MaxValue), names)
            Dim cols = Math.Min(names.Length, ArgOr(Of Integer)(MaxColumns, names.Length))
            For r = 0 To rows.Count - 1
                For c = 0 To cols - 1
                    SetCell(Row1 + r, Col1 + c, rows(r)(c))
                Next
            Next
            Return rows.Count
        End Function

        Public Function Find(What As Object, Optional After As Object = Nothing, Optional LookIn As Object = Nothing, Optional LookAt As Object = Nothing, Optional SearchOrder As Object = Nothing, Optional SearchDirection As XlSearchDirection = XlSearchDirection.xlNext, Optional MatchCase As Object = Nothing, Optional MatchByte As Object = Nothing, Optional SearchFormat As Object = Nothing) As Range Implements Range.Find
            Dim whole = ArgOr(Of Integer)(LookAt, 2) = 1
            Dim comparison = If(ArgOr(Of Boolean)(MatchCase, False), StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase)
            Dim wanted = Convert.ToString(What, CultureInfo.InvariantCulture)
            Dim hits As New List(Of KeyValuePair(Of Integer, Integer))
            For Each rc In Sheet.UsedCells()
                If Not Contains(rc.Key, rc.Value) Then Continue For
                Dim cell = Sheet.GetCell(rc.Key, rc.Value, False)
                Dim text = If(cell.Formula, Convert.ToString(cell.Value, CultureInfo.InvariantCulture))
                If If(whole, String.Equals(text, wanted, comparison), text.IndexOf(wanted, comparison) >= 0) Then hits.Add(rc)
            Next
            If hits.Count = 0 Then Return Nothing
            hits.Sort(Function(a, b) If(a.Key <> b.Key, a.Key.CompareTo(b.Key), a.Value.CompareTo(b.Value)))
            If SearchDirection = XlSearchDirection.xlPrevious Then hits.Reverse()
            Dim start = TryCast(After, RangeClass)
            Dim pick = hits(0)
            If start IsNot Nothing Then
                For Each h In hits
                    Dim later = If(h.Key <> start.Row1, h.Key > start.Row1, h.Value > start.Col1)
                    If SearchDirection = XlSearchDirection.xlPrevious Then later = Not later AndAlso Not (h.Key = start.Row1 AndAlso h.Value = start.Col1)
                    If later Then pick = h : Exit For
                Next
            End If
            Return Sheet.Area(pick.Key, pick.Value, pick.Key, pick.Value)
        End Function

        ''' <summary>Turns the sheet's filter on for this range's region, or off when it is on (Excel's AutoFilter without criteria).
        ''' Late-bound callers pass no argument or one, hence the overloads.</summary>
        Public Function AutoFilter() As Object
            Return AutoFilter(Nothing, Nothing)
        End Function

        Public Function AutoFilter(Field As Object) As Object
            Return AutoFilter(Field, Nothing)
        End Function

        Public Function AutoFilter(Field As Object, Criteria1 As Object) As Object
            If Sheet.AutoFilterMode AndAlso Not IsNumeric(Field) Then
                Sheet.SetAutoFilter(Nothing)
            Else
                Sheet.SetAutoFilter(If(Row1 = Row2 AndAlso Col1 = Col2, DirectCast(CurrentRegion, RangeClass), Me))
            End If
            Return True
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Dim items As New List(Of RangeClass)
            For Each a In AreaList
                Select Case _kind
                    Case RangeKind.Rows
                        For r = a.Row1 To a.Row2
                            items.Add(New RangeClass(Sheet, r, a.Col1, r, a.Col2, RangeKind.Rows))
                        Next
                    Case RangeKind.Columns
                        For c = a.Col1 To a.Col2
                            items.Add(New RangeClass(Sheet, a.Row1, c, a.Row2, c, RangeKind.Columns))
                        Next
                    Case Else
                        For r = a.Row1 To a.Row2
                            For c = a.Col1 To a.Col2
                                items.Add(Sheet.Area(r, c, r, c))
                            Next
                        Next
                End Select
            Next
            Return items.GetEnumerator()
        End Function
    End Class

    Public Class AreasClass
        Implements Areas

        Private ReadOnly _items As List(Of RangeClass)

        Friend Sub New(items As List(Of RangeClass))
            _items = items
        End Sub

        Public ReadOnly Property Count As Integer Implements Areas.Count
            Get
                Return _items.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Integer) As Range Implements Areas._Default
            Get
                Return _items(Index - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _items.GetEnumerator()
        End Function
    End Class

    ''' <summary>Formatting by name: of the cells of a range (read from the top left cell, written to every used cell),
    ''' or of a shape's text when no range is given.</summary>
    Public Class FormatHolder
        Private ReadOnly _range As RangeClass
        Private ReadOnly _prefix As String
        Private ReadOnly _own As New Dictionary(Of String, Object)

        Friend Sub New(range As RangeClass, Optional prefix As String = "")
            _range = range
            _prefix = prefix
        End Sub

        Friend Sub New(prefix As String)
            _prefix = prefix
        End Sub

        Friend Function Read(name As String, fallback As Object) As Object
            Dim v As Object = Nothing
            If _range Is Nothing Then Return If(_own.TryGetValue(_prefix & name, v), v, fallback)
            Dim c = _range.Sheet.GetCell(_range.Row1, _range.Col1, False)
            If c IsNot Nothing AndAlso c.Format IsNot Nothing AndAlso c.Format.TryGetValue(_prefix & name, v) Then Return v
            Return fallback
        End Function

        Friend Sub Write(name As String, value As Object)
            If _range Is Nothing Then
                _own(_prefix & name) = value
                Return
            End If
            For Each a In _range.AreaList
                For Each rc In a.UsedPart()
                    Dim c = a.Sheet.GetCell(rc.Key, rc.Value, True)
                    If c.Format Is Nothing Then c.Format = New Dictionary(Of String, Object)
                    c.Format(_prefix & name) = value
                Next
            Next
        End Sub
    End Class

    Public Class FontClass
        Implements Font

        Private ReadOnly _f As FormatHolder

        Friend Sub New(holder As FormatHolder)
            _f = holder
        End Sub

        Public Property Bold As Object Implements Font.Bold
            Get
                Return _f.Read("Bold", False)
            End Get
            Set(value As Object)
                _f.Write("Bold", value)
            End Set
        End Property

        Public Property Italic As Object Implements Font.Italic
            Get
                Return _f.Read("Italic", False)
            End Get
            Set(value As Object)
                _f.Write("Italic", value)
            End Set
        End Property

        Public Property Size As Object Implements Font.Size
            Get
                Return _f.Read("Size", 11.0)
            End Get
            Set(value As Object)
                _f.Write("Size", value)
            End Set
        End Property

        Public Property Name As Object Implements Font.Name
            Get
                Return _f.Read("Name", "Calibri")
            End Get
            Set(value As Object)
                _f.Write("Name", value)
            End Set
        End Property

        Public Property Color As Object Implements Font.Color
            Get
                Return _f.Read("Color", 0.0)
            End Get
            Set(value As Object)
                _f.Write("Color", value)
            End Set
        End Property

        Public Property ColorIndex As Object Implements Font.ColorIndex
            Get
                Return _f.Read("ColorIndex", CInt(XlColorIndex.xlColorIndexAutomatic))
            End Get
            Set(value As Object)
                _f.Write("ColorIndex", value)
            End Set
        End Property

        Public Property OutlineFont As Object Implements Font.OutlineFont
            Get
                Return _f.Read("OutlineFont", False)
            End Get
            Set(value As Object)
                _f.Write("OutlineFont", value)
            End Set
        End Property

        Public Property Shadow As Object Implements Font.Shadow
            Get
                Return _f.Read("Shadow", False)
            End Get
            Set(value As Object)
                _f.Write("Shadow", value)
            End Set
        End Property

        Public Property Strikethrough As Object Implements Font.Strikethrough
            Get
                Return _f.Read("Strikethrough", False)
            End Get
            Set(value As Object)
                _f.Write("Strikethrough", value)
            End Set
        End Property

        Public Property Subscript As Object Implements Font.Subscript
            Get
                Return _f.Read("Subscript", False)
            End Get
            Set(value As Object)
                _f.Write("Subscript", value)
            End Set
        End Property

        Public Property Superscript As Object Implements Font.Superscript
            Get
                Return _f.Read("Superscript", False)
            End Get
            Set(value As Object)
                _f.Write("Superscript", value)
            End Set
        End Property

        Public Property Underline As Object Implements Font.Underline
            Get
                Return _f.Read("Underline", CInt(XlUnderlineStyle.xlUnderlineStyleNone))
            End Get
            Set(value As Object)
                _f.Write("Underline", value)
            End Set
        End Property
    End Class

    Public Class InteriorClass
        Implements Interior

        Private ReadOnly _f As FormatHolder

        Friend Sub New(holder As FormatHolder)
            _f = holder
        End Sub

        Public Property Color As Object Implements Interior.Color
            Get
                Return _f.Read("Color", 16777215.0)
            End Get
            Set(value As Object)
                _f.Write("Color", value)
            End Set
        End Property

        Public Property ColorIndex As Object Implements Interior.ColorIndex
            Get
                Return _f.Read("ColorIndex", CInt(XlPattern.xlPatternNone))
            End Get
            Set(value As Object)
                _f.Write("ColorIndex", value)
            End Set
        End Property

        Public Property Pattern As Object Implements Interior.Pattern
            Get
                Return _f.Read("Pattern", CInt(XlPattern.xlPatternNone))
            End Get
            Set(value As Object)
                _f.Write("Pattern", value)
            End Set
        End Property
    End Class

    ''' <summary>The four edges of a range; setting a property on Borders sets it on every edge.</summary>
    Public Class BordersClass
        Implements Borders

        Private Shared ReadOnly Edges As XlBordersIndex() = {XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom, XlBordersIndex.xlEdgeRight}
        Private ReadOnly _range As RangeClass

        Friend Sub New(range As RangeClass)
            _range = range
        End Sub

        Private Function Common(name As String) As Object
            Dim first As Object = Nothing
            For i = 0 To Edges.Length - 1
                Dim v = CallByName(_Default(Edges(i)), name, CallType.Get)
                If i = 0 Then first = v Else If Not Equals(first, v) Then Return Nothing
            Next
            Return first
        End Function

        Private Sub SetAll(name As String, value As Object)
            For Each e In Edges
                CallByName(_Default(e), name, CallType.Let, value)
            Next
        End Sub

        Public Property ColorIndex As Object Implements Borders.ColorIndex
            Get
                Return Common("ColorIndex")
            End Get
            Set(value As Object)
                SetAll("ColorIndex", value)
            End Set
        End Property

        Public Property LineStyle As Object Implements Borders.LineStyle
            Get
                Return Common("LineStyle")
            End Get
            Set(value As Object)
                SetAll("LineStyle", value)
            End Set
        End Property

        Public Property Weight As Object Implements Borders.Weight
            Get
                Return Common("Weight")
            End Get
            Set(value As Object)
                SetAll("Weight", value)
            End Set
        End Property

        Default Public ReadOnly Property _Default(Index As XlBordersIndex) As Border Implements Borders._Default
            Get
                Return New BorderClass(New FormatHolder(_range, "Border" & CInt(Index) & "."))
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Dim list As New List(Of Border)
            For Each e In Edges
                list.Add(_Default(e))
            Next
            Return list.GetEnumerator()
        End Function
    End Class

    Public Class BorderClass
        Implements Border

        Private ReadOnly _f As FormatHolder

        Friend Sub New(holder As FormatHolder)
            _f = holder
        End Sub

        Public Property ColorIndex As Object Implements Border.ColorIndex
            Get
                Return _f.Read("ColorIndex", CInt(XlColorIndex.xlColorIndexAutomatic))
            End Get
            Set(value As Object)
                _f.Write("ColorIndex", value)
            End Set
        End Property

        ''' <summary>The line colour (BGR number; black by default).</summary>
        Public Property Color As Object Implements Border.Color
            Get
                Return _f.Read("BorderColor", 0)
            End Get
            Set(value As Object)
                _f.Write("BorderColor", value)
            End Set
        End Property

        Public Property LineStyle As Object Implements Border.LineStyle
            Get
                Return _f.Read("LineStyle", CInt(XlLineStyle.xlLineStyleNone))
            End Get
            Set(value As Object)
                _f.Write("LineStyle", value)
            End Set
        End Property

        Public Property Weight As Object Implements Border.Weight
            Get
                Return _f.Read("Weight", CInt(XlBorderWeight.xlThin))
            End Get
            Set(value As Object)
                _f.Write("Weight", value)
            End Set
        End Property
    End Class

    Public Class CommentClass
        Implements Comment

        Private ReadOnly _cell As Cell

        Friend Sub New(cell As Cell)
            _cell = cell
        End Sub

        Public Property Visible As Boolean Implements Comment.Visible

        Public Function Text(Optional NewText As Object = Nothing, Optional Start As Object = Nothing, Optional Overwrite As Object = Nothing) As String Implements Comment.Text
            If Not IsMissing(NewText) Then _cell.Comment = CStr(NewText)
            Return _cell.Comment
        End Function
    End Class

End Namespace
