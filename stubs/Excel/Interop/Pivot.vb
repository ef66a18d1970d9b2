' Stand-in for the Excel host: pivot caches hold the records of their source (an ADO recordset or a
' range), pivot tables hold their fields and lay them out on the sheet in tabular form: one column per
' row field, one per data field, one row per combination of row items, and a grand total. Column
' fields are kept with their orientation but are not laid out; calculated fields hold their formula
' (this host computes no formulas).
Imports System.Collections.Generic
Imports System.Globalization
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Public Class PivotCachesClass
        Implements PivotCaches

        Friend ReadOnly Items As New List(Of PivotCacheClass)

        Public ReadOnly Property Count As Integer Implements PivotCaches.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As PivotCache Implements PivotCaches.Item
            Return Items(CInt(Index) - 1)
        End Function

        Public Function Add(SourceType As XlPivotTableSourceType, Optional SourceData As Object = Nothing) As PivotCache Implements PivotCaches.Add
            Dim c = New PivotCacheClass(SourceType) With {.SourceData = SourceData}
            Items.Add(c)
            Return c
        End Function

        Public Function Create(SourceType As XlPivotTableSourceType, Optional SourceData As Object = Nothing, Optional Version As Object = Nothing) As PivotCache Implements PivotCaches.Create
            Return Add(SourceType, SourceData)
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    Public Class PivotCacheClass
        Implements PivotCache

        Private ReadOnly _sourceType As XlPivotTableSourceType
        Friend Names As String() = New String() {}
        Friend Records As New List(Of Object())
        Friend ReadOnly Tables As New List(Of PivotTableClass)

        Friend Sub New(sourceType As XlPivotTableSourceType)
            _sourceType = sourceType
        End Sub

        ''' <summary>The ADO recordset of an external source; Refresh reads it.</summary>
        Public Property Recordset As Object Implements PivotCache.Recordset
        ''' <summary>A range (or its address) holding a header row and records.</summary>
        Public Property SourceData As Object Implements PivotCache.SourceData

        Public ReadOnly Property SourceType As XlPivotTableSourceType Implements PivotCache.SourceType
            Get
                Return _sourceType
            End Get
        End Property

        Public Property MissingItemsLimit As XlPivotTableMissingItems = CType(-1, XlPivotTableMissingItems) Implements PivotCache.MissingItemsLimit

        Public Function Refresh() As Object Implements PivotCache.Refresh
            If Recordset IsNot Nothing Then
                Try
                    Recordset.MoveFirst()
                Catch ex As Exception
                    ' A forward-only recordset that was not read yet starts at its first record.
                End Try
                Records = ReadRecordset(Recordset, Integer.MaxValue, Names)
            ElseIf SourceData IsNot Nothing Then
                Dim source = TryCast(SourceData, RangeClass)
                If source Is Nothing Then Throw New COMException("The PivotTable source range is not valid: " & CStr(SourceData))
                Names = New String(source.Col2 - source.Col1) {}
                For c = 0 To Names.Length - 1
                    Names(c) = CStr(source.Sheet.Area(source.Row1, source.Col1 + c, source.Row1, source.Col1 + c).Text)
                Next
                Records = New List(Of Object())
                For r = source.Row1 + 1 To Math.Min(source.Row2, DirectCast(source.Sheet.UsedRange, RangeClass).Row2)
                    Dim row = New Object(Names.Length - 1) {}
                    For c = 0 To Names.Length - 1
                        row(c) = source.Sheet.Area(r, source.Col1 + c, r, source.Col1 + c).Value
                    Next
                    Records.Add(row)
                Next
            End If
            For Each t In Tables
                t.RefreshTable()
            Next
            Return True
        End Function

        Public Function CreatePivotTable(TableDestination As Object, Optional TableName As Object = Nothing, Optional ReadData As Object = Nothing, Optional DefaultVersion As Object = Nothing) As PivotTable Implements PivotCache.CreatePivotTable
            Dim dest = If(TypeOf TableDestination Is RangeClass, DirectCast(TableDestination, RangeClass), Nothing)
            If dest Is Nothing Then Throw New COMException("The PivotTable destination is not valid.")
            If Records.Count = 0 AndAlso Names.Length = 0 Then Refresh()
            Dim list = dest.Sheet.PivotTableList
            Dim t = New PivotTableClass(Me, dest.Sheet.Area(dest.Row1, dest.Col1, dest.Row1, dest.Col1), ArgOr(Of String)(TableName, "PivotTable" & (list.Items.Count + 1)))
            list.Items.Add(t)
            Tables.Add(t)
            t.RefreshTable()
            Return t
        End Function
    End Class

    Public Class PivotTablesClass
        Implements PivotTables

        Friend ReadOnly Items As New List(Of PivotTableClass)

        Public ReadOnly Property Count As Integer Implements PivotTables.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As PivotTable Implements PivotTables.Item
            If TypeOf Index Is String Then
                For Each t In Items
                    If String.Equals(t.Name, CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return t
                Next
                Throw NoSuchItem(Index)
            End If
            Dim i = CInt(Index)
            If i < 1 OrElse i > Items.Count Then Throw NoSuchItem(Index)
            Return Items(i - 1)
        End Function

        Public Function Add(PivotCache As PivotCache, TableDestination As Object, Optional TableName As Object = Nothing, Optional ReadData As Object = Nothing, Optional DefaultVersion As Object = Nothing) As PivotTable Implements PivotTables.Add
            Return PivotCache.CreatePivotTable(TableDestination, TableName, ReadData, DefaultVersion)
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of PivotTableClass)(Items).GetEnumerator()
        End Function
    End Class

    Public Class PivotTableClass
        Implements PivotTable

        Private ReadOnly _cache As PivotCacheClass
        Private ReadOnly _dest As RangeClass
        Private ReadOnly _fields As New List(Of PivotFieldClass)
        Private ReadOnly _dataFields As New List(Of PivotFieldClass)
        Private ReadOnly _calculated As CalculatedFieldsClass
        Private ReadOnly _dataPivotField As PivotFieldClass
        ' The laid out block: page rows on top, then the header row, the item rows and the grand total.
        Private _top, _headerRow, _lastRow, _lastColumn As Integer
        Private _rowKeys As New List(Of Object())

        Friend Sub New(cache As PivotCacheClass, dest As RangeClass, name As String)
            _cache = cache
            _dest = dest
            Me.Name = name
            _calculated = New CalculatedFieldsClass(Me)
            _dataPivotField = New PivotFieldClass(Me, "Data", -1)
            SyncFields()
        End Sub

        Friend ReadOnly Property Cache As PivotCacheClass
            Get
                Return _cache
            End Get
        End Property

        ''' <summary>One field per column of the cache (new columns after a refresh get a hidden field).</summary>
        Private Sub SyncFields()
            For i = 0 To _cache.Names.Length - 1
                If FindField(_cache.Names(i)) Is Nothing Then _fields.Add(New PivotFieldClass(Me, _cache.Names(i), i))
            Next
        End Sub

        Friend Function FindField(name As String) As PivotFieldClass
            For Each f In _fields
                If String.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) OrElse String.Equals(f.SourceField, name, StringComparison.OrdinalIgnoreCase) Then Return f
            Next
            Return Nothing
        End Function

        Friend Function Fields(orientation As XlPivotFieldOrientation) As List(Of PivotFieldClass)
            If orientation = XlPivotFieldOrientation.xlDataField Then Return _dataFields
            Dim list = _fields.FindAll(Function(f) f.OrientationValue = orientation)
            list.Sort(Function(a, b) a.PositionValue.CompareTo(b.PositionValue))
            Return list
        End Function

        ''' <summary>Moves a field to an orientation (a data field is a new field that sums the source field).</summary>
        Friend Sub Orient(field As PivotFieldClass, orientation As XlPivotFieldOrientation)
            If field.IsDataField Then
                If orientation = XlPivotFieldOrientation.xlHidden Then _dataFields.Remove(field)
            ElseIf orientation = XlPivotFieldOrientation.xlDataField Then
                Dim data = New PivotFieldClass(Me, "Sum of " & field.Name, field.ColumnIndex) With {.IsDataField = True, .SourceField = field.Name}
                _dataFields.Add(data)
            Else
                field.OrientationValue = orientation
                field.PositionValue = Fields(orientation).Count + If(Fields(orientation).Contains(field), 0, 1)
            End If
            RefreshTable()
        End Sub

        Public ReadOnly Property Parent As Object Implements PivotTable.Parent
            Get
                Return _dest.Sheet
            End Get
        End Property

        Public Property Name As String Implements PivotTable.Name
        Public Property SmallGrid As Boolean = True Implements PivotTable.SmallGrid
        Public Property InGridDropZones As Boolean Implements PivotTable.InGridDropZones

        Public ReadOnly Property TableRange1 As Range Implements PivotTable.TableRange1
            Get
                Return _dest.Sheet.Area(_headerRow, _dest.Col1, _lastRow, _lastColumn)
            End Get
        End Property

        Public ReadOnly Property TableRange2 As Range Implements PivotTable.TableRange2
            Get
                Return _dest.Sheet.Area(_top, _dest.Col1, _lastRow, _lastColumn)
            End Get
        End Property

        Public ReadOnly Property DataBodyRange As Range Implements PivotTable.DataBodyRange
            Get
                If _dataFields.Count = 0 Then Return Nothing
                Dim first = _dest.Col1 + Math.Max(1, Fields(XlPivotFieldOrientation.xlRowField).Count)
                Return _dest.Sheet.Area(_headerRow + 1, first, _lastRow, _lastColumn)
            End Get
        End Property

        Public ReadOnly Property RowRange As Range Implements PivotTable.RowRange
            Get
                Dim n = Fields(XlPivotFieldOrientation.xlRowField).Count
                If n = 0 Then Return Nothing
                Return _dest.Sheet.Area(_headerRow, _dest.Col1, _lastRow, _dest.Col1 + n - 1)
            End Get
        End Property

        Public ReadOnly Property ColumnRange As Range Implements PivotTable.ColumnRange
            Get
                If _dataFields.Count = 0 Then Return Nothing
                Dim first = _dest.Col1 + Math.Max(1, Fields(XlPivotFieldOrientation.xlRowField).Count)
                Return _dest.Sheet.Area(_headerRow, first, _headerRow, _lastColumn)
            End Get
        End Property

        Public ReadOnly Property DataPivotField As PivotField Implements PivotTable.DataPivotField
            Get
                Return _dataPivotField
            End Get
        End Property

        Private Function FieldsOrItem(orientation As XlPivotFieldOrientation, index As Object) As Object
            Dim list = New PivotFieldsClass(Fields(orientation))
            If IsMissing(index) Then Return list
            Return list.Item(index)
        End Function

        Friend ReadOnly Property GetDataFields(Optional Index As Object = Nothing) As Object Implements PivotTable.DataFields
            Get
                Return FieldsOrItem(XlPivotFieldOrientation.xlDataField, Index)
            End Get
        End Property

        Friend ReadOnly Property GetRowFields(Optional Index As Object = Nothing) As Object Implements PivotTable.RowFields
            Get
                Return FieldsOrItem(XlPivotFieldOrientation.xlRowField, Index)
            End Get
        End Property

        Friend ReadOnly Property GetColumnFields(Optional Index As Object = Nothing) As Object Implements PivotTable.ColumnFields
            Get
                Return FieldsOrItem(XlPivotFieldOrientation.xlColumnField, Index)
            End Get
        End Property

        Friend ReadOnly Property GetPageFields(Optional Index As Object = Nothing) As Object Implements PivotTable.PageFields
            Get
                Return FieldsOrItem(XlPivotFieldOrientation.xlPageField, Index)
            End Get
        End Property

        Public Function PivotFields(Optional Index As Object = Nothing) As Object Implements PivotTable.PivotFields
            Dim all = New List(Of PivotFieldClass)(_fields)
            all.AddRange(_calculated.Items)
            Dim list = New PivotFieldsClass(all)
            If IsMissing(Index) Then Return list
            Return list.Item(Index)
        End Function

        Public Function PivotCache() As PivotCache Implements PivotTable.PivotCache
            Return _cache
        End Function

        Public Function CalculatedFields() As CalculatedFields Implements PivotTable.CalculatedFields
            Return _calculated
        End Function

        ''' <summary>Sets the row, column and page fields (each a name or an array of names); without AddToTable the old ones are hidden first.</summary>
        Public Function AddFields(Optional RowFields As Object = Nothing, Optional ColumnFields As Object = Nothing, Optional PageFields As Object = Nothing, Optional AddToTable As Object = Nothing) As Object Implements PivotTable.AddFields
            If Not ArgOr(Of Boolean)(AddToTable, False) Then
                For Each f In _fields
                    If f.OrientationValue <> XlPivotFieldOrientation.xlHidden Then f.OrientationValue = XlPivotFieldOrientation.xlHidden
                Next
            End If
            For Each pair In New Object()() {New Object() {RowFields, XlPivotFieldOrientation.xlRowField}, New Object() {ColumnFields, XlPivotFieldOrientation.xlColumnField}, New Object() {PageFields, XlPivotFieldOrientation.xlPageField}}
                If IsMissing(pair(0)) Then Continue For
                Dim names = If(TypeOf pair(0) Is Array, DirectCast(pair(0), IEnumerable), New Object() {pair(0)})
                For Each n In names
                    Dim f = FindField(CStr(n))
                    If f Is Nothing Then Throw New COMException("AddFields method of PivotTable class failed: " & CStr(n))
                    f.OrientationValue = CType(pair(1), XlPivotFieldOrientation)
                    f.PositionValue = Fields(f.OrientationValue).Count
                Next
            Next
            RefreshTable()
            Return True
        End Function

        Public Property RowLayout As XlLayoutRowType = XlLayoutRowType.xlTabularRow

        Public Sub RowAxisLayout(RowLayout As XlLayoutRowType) Implements PivotTable.RowAxisLayout
            Me.RowLayout = RowLayout
        End Sub

        ''' <summary>Lays the table out again from the cache's records.</summary>
        Public Function RefreshTable() As Object Implements PivotTable.RefreshTable
            SyncFields()
            Dim ws = _dest.Sheet
            If _lastRow > 0 Then ws.Area(_top, _dest.Col1, _lastRow, _lastColumn).Clear()
            Dim pages = Fields(XlPivotFieldOrientation.xlPageField), rows = Fields(XlPivotFieldOrientation.xlRowField)
            _top = _dest.Row1
            Dim r = _top
            For Each p In pages
                ws.Area(r, _dest.Col1, r, _dest.Col1).Value2 = p.Caption
                ws.Area(r, _dest.Col1 + 1, r, _dest.Col1 + 1).Value2 = p.CurrentPage
                r += 1
            Next
            If pages.Count > 0 Then r += 1
            _headerRow = r
            Dim c = _dest.Col1
            For Each f In rows
                ws.Area(r, c, r, c).Value2 = f.Caption
                c += 1
            Next
            If rows.Count = 0 Then c += 1
            For Each d In _dataFields
                ws.Area(r, c, r, c).Value2 = d.Caption
                c += 1
            Next
            _lastColumn = Math.Max(_dest.Col1, c - 1)
            ' Group the visible records by their row items.
            Dim groups As New SortedDictionary(Of String, List(Of Object()))(StringComparer.Ordinal)
            Dim keys As New Dictionary(Of String, Object())
            For Each rec In _cache.Records
                If Not Visible(rec, pages) OrElse Not Visible(rec, rows) Then Continue For
                Dim key = New Object(rows.Count - 1) {}
                For i = 0 To rows.Count - 1
                    key(i) = rec(rows(i).ColumnIndex)
                Next
                Dim text = String.Join(ChrW(0), Array.ConvertAll(key, Function(o) Convert.ToString(o, CultureInfo.InvariantCulture)))
                If Not groups.ContainsKey(text) Then groups(text) = New List(Of Object()) : keys(text) = key
                groups(text).Add(rec)
            Next
            _rowKeys = New List(Of Object())
            Dim all As New List(Of Object())
            For Each g In groups
                r += 1
                _rowKeys.Add(keys(g.Key))
                WriteRow(ws, r, keys(g.Key), g.Value)
                all.AddRange(g.Value)
            Next
            r += 1
            ws.Area(r, _dest.Col1, r, _dest.Col1).Value2 = "Grand Total"
            WriteRow(ws, r, Nothing, all)
            _lastRow = r
            Return True
        End Function

        Private Function Visible(rec As Object(), fields As List(Of PivotFieldClass)) As Boolean
            For Each f In fields
                If Not f.ShowsValue(rec(f.ColumnIndex)) Then Return False
            Next
            Return True
        End Function

        Private Sub WriteRow(ws As WorksheetClass, r As Integer, key As Object(), records As List(Of Object()))
            Dim c = _dest.Col1
            Dim n = Math.Max(1, Fields(XlPivotFieldOrientation.xlRowField).Count)
            If key IsNot Nothing Then
                For i = 0 To key.Length - 1
                    ws.Area(r, c + i, r, c + i).Value2 = key(i)
                Next
            End If
            c += n
            For Each d In _dataFields
                ws.Area(r, c, r, c).Value2 = d.Aggregate(records)
                c += 1
            Next
        End Sub

        ''' <summary>The field whose header, item or page cell this is.</summary>
        Friend Function FieldAt(row As Integer, col As Integer) As PivotField
            Dim rows = Fields(XlPivotFieldOrientation.xlRowField), pages = Fields(XlPivotFieldOrientation.xlPageField)
            If row < _headerRow AndAlso row - _top < pages.Count Then Return pages(row - _top)
            Dim i = col - _dest.Col1
            If i < rows.Count Then Return rows(i)
            i -= Math.Max(1, rows.Count)
            If i >= 0 AndAlso i < _dataFields.Count Then Return _dataFields(i)
            Throw New COMException("Unable to get the PivotField property of the Range class")
        End Function

        Friend Function CellAt(row As Integer, col As Integer) As PivotCell
            Dim rows = Fields(XlPivotFieldOrientation.xlRowField)
            Dim first = _dest.Col1 + Math.Max(1, rows.Count)
            Dim type As XlPivotCellType
            Dim items As New List(Of PivotItemClass)
            Dim field As PivotFieldClass = Nothing
            If row < _headerRow Then
                type = If(col = _dest.Col1, XlPivotCellType.xlPivotCellPivotField, XlPivotCellType.xlPivotCellPageFieldItem)
                field = DirectCast(FieldAt(row, col), PivotFieldClass)
            ElseIf row = _headerRow Then
                type = If(col >= first, XlPivotCellType.xlPivotCellDataField, XlPivotCellType.xlPivotCellPivotField)
                If col < first AndAlso rows.Count = 0 Then type = XlPivotCellType.xlPivotCellBlankCell Else field = DirectCast(FieldAt(row, col), PivotFieldClass)
            ElseIf row = _lastRow Then
                type = XlPivotCellType.xlPivotCellGrandTotal
            Else
                Dim key = _rowKeys(row - _headerRow - 1)
                For i = 0 To rows.Count - 1
                    items.Add(New PivotItemClass(rows(i), Convert.ToString(key(i), CultureInfo.InvariantCulture)))
                Next
                If col >= first Then
                    type = XlPivotCellType.xlPivotCellValue
                    field = _dataFields(col - first)
                Else
                    type = XlPivotCellType.xlPivotCellPivotItem
                    field = rows(col - _dest.Col1)
                End If
            End If
            Return New PivotCellClass(Me, type, field, items)
        End Function
    End Class

    Public Class PivotFieldsClass
        Implements PivotFields

        Private ReadOnly _items As List(Of PivotFieldClass)

        Friend Sub New(items As List(Of PivotFieldClass))
            _items = items
        End Sub

        Public ReadOnly Property Count As Integer Implements PivotFields.Count
            Get
                Return _items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As PivotField Implements PivotFields.Item
            If TypeOf Index Is String Then
                For Each f In _items
                    If String.Equals(f.Name, CStr(Index), StringComparison.OrdinalIgnoreCase) OrElse String.Equals(f.Caption, CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return f
                Next
                Throw New COMException("Unable to get the PivotFields property of the PivotTable class: " & CStr(Index))
            End If
            Dim i = CInt(Index)
            If i < 1 OrElse i > _items.Count Then Throw NoSuchItem(Index)
            Return _items(i - 1)
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of PivotFieldClass)(_items).GetEnumerator()
        End Function
    End Class

    Public Class CalculatedFieldsClass
        Implements CalculatedFields

        Private ReadOnly _table As PivotTableClass
        Friend ReadOnly Items As New List(Of PivotFieldClass)

        Friend Sub New(table As PivotTableClass)
            _table = table
        End Sub

        Public ReadOnly Property Count As Integer Implements CalculatedFields.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As PivotField Implements CalculatedFields.Item
            Return New PivotFieldsClass(Items).Item(Index)
        End Function

        Public Function Add(Name As String, Formula As String, Optional UseStandardFormula As Object = Nothing) As PivotField Implements CalculatedFields.Add
            Dim f = New PivotFieldClass(_table, Name, -1) With {.IsCalculatedField = True, .StandardFormula = Formula}
            Items.Add(f)
            Return f
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of PivotFieldClass)(Items).GetEnumerator()
        End Function
    End Class

    Public Class PivotFieldClass
        Implements PivotField

        Private ReadOnly _table As PivotTableClass
        Friend ReadOnly ColumnIndex As Integer
        Friend OrientationValue As XlPivotFieldOrientation = XlPivotFieldOrientation.xlHidden
        Friend PositionValue As Integer
        Friend IsDataField As Boolean
        Friend IsCalculatedField As Boolean
        Friend SourceField As String
        Private _caption As String
        Private ReadOnly _hidden As New HashSet(Of String)

        Friend Sub New(table As PivotTableClass, name As String, columnIndex As Integer)
            _table = table
            Me.Name = name
            Me.ColumnIndex = columnIndex
            SourceField = name
        End Sub

        Public ReadOnly Property Parent As Object Implements PivotField.Parent
            Get
                Return _table
            End Get
        End Property

        Public Property Name As String Implements PivotField.Name

        Public Property Caption As String Implements PivotField.Caption
            Get
                Return If(_caption, Name)
            End Get
            Set(value As String)
                _caption = value
                If IsDataField Then Name = value
            End Set
        End Property

        Public ReadOnly Property SourceName As Object Implements PivotField.SourceName
            Get
                Return SourceField
            End Get
        End Property

        Public Property Orientation As XlPivotFieldOrientation Implements PivotField.Orientation
            Get
                Return If(IsDataField, XlPivotFieldOrientation.xlDataField, OrientationValue)
            End Get
            Set(value As XlPivotFieldOrientation)
                _table.Orient(Me, value)
            End Set
        End Property

        Public Property [Function] As XlConsolidationFunction = XlConsolidationFunction.xlSum Implements PivotField.Function

        Public Property Position As Object Implements PivotField.Position
            Get
                Dim list = _table.Fields(Orientation)
                Return list.IndexOf(Me) + 1
            End Get
            Set(value As Object)
                Dim list = _table.Fields(Orientation)
                list.Remove(Me)
                list.Insert(Math.Min(list.Count, CInt(value) - 1), Me)
                For i = 0 To list.Count - 1
                    list(i).PositionValue = i + 1
                Next
                _table.RefreshTable()
            End Set
        End Property

        Public Property NumberFormat As Object = "General" Implements PivotField.NumberFormat

        Public ReadOnly Property IsCalculated As Boolean Implements PivotField.IsCalculated
            Get
                Return IsCalculatedField
            End Get
        End Property

        Public Property StandardFormula As String = "" Implements PivotField.StandardFormula

        ''' <summary>The page item shown ("(All)" shows every record).</summary>
        Public Property CurrentPage As Object = "(All)" Implements PivotField.CurrentPage

        Friend Function ShowsValue(v As Object) As Boolean
            Dim text = Convert.ToString(v, CultureInfo.InvariantCulture)
            If _hidden.Contains(text) Then Return False
            Return OrientationValue <> XlPivotFieldOrientation.xlPageField OrElse "(All)".Equals(CurrentPage) OrElse text = Convert.ToString(CurrentPage, CultureInfo.InvariantCulture)
        End Function

        Friend Sub SetVisible(item As String, visible As Boolean)
            If visible Then _hidden.Remove(item) Else _hidden.Add(item)
            _table.RefreshTable()
        End Sub

        Friend Function IsVisible(item As String) As Boolean
            Return Not _hidden.Contains(item)
        End Function

        ''' <summary>The distinct values of the field's column, sorted.</summary>
        Public Function PivotItems(Optional Index As Object = Nothing) As Object Implements PivotField.PivotItems
            Dim values As New SortedSet(Of String)(StringComparer.Ordinal)
            If ColumnIndex >= 0 Then
                For Each rec In _table.Cache.Records
                    values.Add(Convert.ToString(rec(ColumnIndex), CultureInfo.InvariantCulture))
                Next
            End If
            Dim items As New List(Of PivotItemClass)
            For Each v In values
                items.Add(New PivotItemClass(Me, v))
            Next
            Dim list = New PivotItemsClass(items)
            If IsMissing(Index) Then Return list
            Return list.Item(Index)
        End Function

        Friend Function Aggregate(records As List(Of Object())) As Object
            Dim numbers As New List(Of Double)
            Dim count = 0
            For Each rec In records
                Dim v = rec(ColumnIndex)
                If v Is Nothing Then Continue For
                count += 1
                Dim d As Double
                If Double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, d) Then numbers.Add(d)
            Next
            Select Case [Function]
                Case XlConsolidationFunction.xlCount : Return count
                Case XlConsolidationFunction.xlAverage : Return If(numbers.Count = 0, Nothing, CObj(numbers.Average()))
                Case XlConsolidationFunction.xlMax : Return If(numbers.Count = 0, Nothing, CObj(numbers.Max()))
                Case XlConsolidationFunction.xlMin : Return If(numbers.Count = 0, Nothing, CObj(numbers.Min()))
                Case Else : Return numbers.Sum()
            End Select
        End Function
    End Class

    ''' <summary>Items of a field (PivotItems) or of a pivot cell (PivotItemList).</summary>
    Public Class PivotItemsClass
        Implements PivotItems, PivotItemList

        Private ReadOnly _items As List(Of PivotItemClass)

        Friend Sub New(items As List(Of PivotItemClass))
            _items = items
        End Sub

        Public ReadOnly Property Count As Integer Implements PivotItems.Count, PivotItemList.Count
            Get
                Return _items.Count
            End Get
        End Property

        Public Function Item(Index As Object) As PivotItem Implements PivotItems.Item, PivotItemList.Item
            If TypeOf Index Is String Then
                For Each i In _items
                    If i.Name = CStr(Index) Then Return i
                Next
                Throw NoSuchItem(Index)
            End If
            Return _items(CInt(Index) - 1)
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _items.GetEnumerator()
        End Function
    End Class

    Public Class PivotItemClass
        Implements PivotItem

        Private ReadOnly _field As PivotFieldClass
        Private _caption As String

        Friend Sub New(field As PivotFieldClass, value As String)
            _field = field
            Name = value
        End Sub

        Public ReadOnly Property Parent As PivotField Implements PivotItem.Parent
            Get
                Return _field
            End Get
        End Property

        Public Property Name As String Implements PivotItem.Name

        Public Property Caption As String Implements PivotItem.Caption
            Get
                Return If(_caption, Name)
            End Get
            Set(value As String)
                _caption = value
            End Set
        End Property

        Public ReadOnly Property Value As String Implements PivotItem.Value
            Get
                Return Name
            End Get
        End Property

        Public Property Visible As Boolean Implements PivotItem.Visible
            Get
                Return _field.IsVisible(Name)
            End Get
            Set(value As Boolean)
                _field.SetVisible(Name, value)
            End Set
        End Property
    End Class

    Public Class PivotCellClass
        Implements PivotCell

        Private ReadOnly _table As PivotTableClass
        Private ReadOnly _type As XlPivotCellType
        Private ReadOnly _field As PivotFieldClass
        Private ReadOnly _rowItems As List(Of PivotItemClass)

        Friend Sub New(table As PivotTableClass, type As XlPivotCellType, field As PivotFieldClass, rowItems As List(Of PivotItemClass))
            _table = table
            _type = type
            _field = field
            _rowItems = rowItems
        End Sub

        Public ReadOnly Property PivotCellType As XlPivotCellType Implements PivotCell.PivotCellType
            Get
                Return _type
            End Get
        End Property

        Public ReadOnly Property PivotTable As PivotTable Implements PivotCell.PivotTable
            Get
                Return _table
            End Get
        End Property

        Public ReadOnly Property PivotField As PivotField Implements PivotCell.PivotField
            Get
                If _field Is Nothing Then Throw New COMException("Unable to get the PivotField property of the PivotCell class")
                Return _field
            End Get
        End Property

        Public ReadOnly Property PivotItem As PivotItem Implements PivotCell.PivotItem
            Get
                For Each i In _rowItems
                    If i.Parent Is _field Then Return i
                Next
                Throw New COMException("Unable to get the PivotItem property of the PivotCell class")
            End Get
        End Property

        Public ReadOnly Property RowItems As PivotItemList Implements PivotCell.RowItems
            Get
                Return New PivotItemsClass(_rowItems)
            End Get
        End Property

        ''' <summary>Column fields are not laid out by this host: a cell has no column items.</summary>
        Public ReadOnly Property ColumnItems As PivotItemList Implements PivotCell.ColumnItems
            Get
                Return New PivotItemsClass(New List(Of PivotItemClass))
            End Get
        End Property
    End Class

End Namespace
