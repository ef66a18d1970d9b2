' Stand-in for the Excel host: workbooks, their sheets, names and windows, kept in memory.
' A saved workbook is written to its file (XlFile) and kept whole by this process under its path, so
' opening the path again in this process gives back formats and names too.
Imports System.Collections.Generic
Imports System.IO
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Public Class WorkbooksClass
        Implements Workbooks

        Private ReadOnly _app As ApplicationClass
        Private _counter As Integer
        Friend ReadOnly Items As New List(Of WorkbookClass)
        ''' <summary>The workbooks saved in this process, by full path.</summary>
        Friend Shared ReadOnly Saved As New Dictionary(Of String, WorkbookClass)(StringComparer.OrdinalIgnoreCase)

        Friend Sub New(app As ApplicationClass)
            _app = app
        End Sub

        Public ReadOnly Property Application As Application Implements Workbooks.Application
            Get
                Return _app
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Workbooks.Parent
            Get
                Return _app
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Workbooks.Count
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Object) As Workbook Implements Workbooks._Default
            Get
                If TypeOf Index Is String Then
                    For Each wb In Items
                        If String.Equals(wb.Name, CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return wb
                    Next
                    Throw NoSuchItem(Index)
                End If
                Dim i = CInt(Index)
                If i < 1 OrElse i > Items.Count Then Throw NoSuchItem(Index)
                Return Items(i - 1)
            End Get
        End Property

        Public Function Add(Optional Template As Object = Nothing) As Workbook Implements Workbooks.Add
            _counter += 1
            Dim wb As WorkbookClass
            If Not IsMissing(Template) AndAlso TypeOf Template Is String Then
                wb = LoadFrom(CStr(Template))
                wb.SetName(Path.GetFileNameWithoutExtension(CStr(Template)) & _counter, "")
            Else
                wb = New WorkbookClass(_app, "Book" & _counter, "")
                wb.AddSheet(Nothing)
            End If
            Items.Add(wb)
            _app.Opened(wb, True)
            Return wb
        End Function

        Public Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing, Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing, Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing, Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing, Optional Local As Object = Nothing, Optional CorruptLoad As Object = Nothing) As Workbook Implements Workbooks.Open
            Dim full = FullPath(Filename)
            For Each open In Items
                If String.Equals(open.FullName, full, StringComparison.OrdinalIgnoreCase) Then
                    _app.Activate(open)
                    Return open
                End If
            Next
            If Not File.Exists(full) AndAlso Not Saved.ContainsKey(full) Then
                Throw New COMException("Sorry, we couldn't find " & Filename & ".")
            End If
            Dim wb = LoadFrom(full)
            wb.SetName(System.IO.Path.GetFileName(full), System.IO.Path.GetDirectoryName(full))
            wb.IsReadOnly = ArgOr(Of Boolean)([ReadOnly], False)
            Items.Add(wb)
            _app.Opened(wb, False)
            Return wb
        End Function

        ''' <summary>A copy of the workbook saved under the path in this process, else the file's sheets, else an empty workbook.</summary>
        Private Function LoadFrom(full As String) As WorkbookClass
            Dim saved As WorkbookClass = Nothing
            Dim wb = New WorkbookClass(_app, "", "")
            If WorkbooksClass.Saved.TryGetValue(FullPath(full), saved) Then
                saved.CopyContentTo(wb)
            ElseIf Not (File.Exists(full) AndAlso TryRead(full, wb)) Then
                wb.AddSheet(Nothing)
            End If
            Return wb
        End Function

        Public Sub Close() Implements Workbooks.Close
            For Each wb In New List(Of WorkbookClass)(Items)
                wb.Close()
            Next
        End Sub

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of WorkbookClass)(Items).GetEnumerator()
        End Function
    End Class

    Public Class WorkbookClass
        Implements Workbook

        Private ReadOnly _app As ApplicationClass
        Private _name As String
        Private _path As String
        Friend ReadOnly SheetList As New List(Of WorksheetClass)
        Friend ActiveSheetObject As WorksheetClass
        Private ReadOnly _names As NamesClass
        Private ReadOnly _windows As New WindowsClass()
        Private ReadOnly _pivotCaches As New PivotCachesClass()
        Friend IsReadOnly As Boolean

        Friend Sub New(app As ApplicationClass, name As String, path As String)
            _app = app
            _name = name
            _path = path
            _names = New NamesClass(Me, Nothing)
            _windows.Items.Add(New WindowClass(Me))
        End Sub

        Friend Sub SetName(name As String, path As String)
            _name = name
            _path = path
            Windows(1).Caption = name
        End Sub

        Friend ReadOnly Property App As ApplicationClass
            Get
                Return _app
            End Get
        End Property

        Friend Function AddSheet(name As String, Optional position As Integer = -1) As WorksheetClass
            If name Is Nothing Then
                Dim n = SheetList.Count + 1
                While FindSheet("Sheet" & n) IsNot Nothing
                    n += 1
                End While
                name = "Sheet" & n
            End If
            Dim ws = New WorksheetClass(Me, name)
            If position < 0 OrElse position > SheetList.Count Then SheetList.Add(ws) Else SheetList.Insert(position, ws)
            If ActiveSheetObject Is Nothing Then ActiveSheetObject = ws
            Return ws
        End Function

        Friend Function FindSheet(name As String) As WorksheetClass
            For Each ws In SheetList
                If String.Equals(ws.Name, name, StringComparison.OrdinalIgnoreCase) Then Return ws
            Next
            Return Nothing
        End Function

        Friend Sub CopyContentTo(target As WorkbookClass)
            For Each ws In SheetList
                ws.CopyTo(target, -1, ws.Name)
            Next
            For Each n As NameClass In _names
                target._names.Add(n.Name, n.RefersTo, n.Visible)
            Next
            target.ActiveSheetObject = target.SheetList(Math.Max(0, SheetList.IndexOf(ActiveSheetObject)))
            For Each p In _properties.Items
                target._properties.Add(p.Name, False, Nothing, p.Value)
            Next
        End Sub

        Private ReadOnly _properties As New DocumentPropertiesClass()

        ''' <summary>The workbook's custom document properties, read late-bound: Count, [name or index], Add(Name, LinkToContent, Type, Value).</summary>
        Public ReadOnly Property CustomDocumentProperties As Object Implements _Workbook.CustomDocumentProperties
            Get
                Return _properties
            End Get
        End Property

        Public ReadOnly Property Application As Application Implements _Workbook.Application
            Get
                Return _app
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements _Workbook.Parent
            Get
                Return _app
            End Get
        End Property

        Public ReadOnly Property Name As String Implements _Workbook.Name
            Get
                Return _name
            End Get
        End Property

        Public ReadOnly Property FullName As String Implements _Workbook.FullName
            Get
                Return If(_path = "", _name, System.IO.Path.Combine(_path, _name))
            End Get
        End Property

        Public ReadOnly Property Path As String Implements _Workbook.Path
            Get
                Return _path
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements _Workbook.ActiveSheet
            Get
                Return ActiveSheetObject
            End Get
        End Property

        Public ReadOnly Property Sheets As Sheets Implements _Workbook.Sheets
            Get
                Return New SheetsClass(Me)
            End Get
        End Property

        Public ReadOnly Property Worksheets As Sheets Implements _Workbook.Worksheets
            Get
                Return New SheetsClass(Me)
            End Get
        End Property

        Public ReadOnly Property Names As Names Implements _Workbook.Names
            Get
                Return _names
            End Get
        End Property

        Public ReadOnly Property Windows As Windows Implements _Workbook.Windows
            Get
                Return _windows
            End Get
        End Property

        Public ReadOnly Property IsAddin As Boolean Implements _Workbook.IsAddin
            Get
                Return _name.EndsWith(".xlam", StringComparison.OrdinalIgnoreCase)
            End Get
        End Property

        Public ReadOnly Property [ReadOnly] As Boolean Implements _Workbook.ReadOnly
            Get
                Return IsReadOnly
            End Get
        End Property

        Public Property FileFormat As XlFileFormat = XlFileFormat.xlOpenXMLWorkbook Implements _Workbook.FileFormat
        Public Property Saved As Boolean = True Implements _Workbook.Saved
        Public Property Password As String = "" Implements _Workbook.Password

        Public Sub Activate() Implements _Workbook.Activate
            _app.Activate(Me)
        End Sub

        Public Sub Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing) Implements _Workbook.Close
            If Not _app.Workbooks.Cast(Of Object).Contains(Me) Then Return
            If _app.OnWorkbookBeforeClose(Me) Then Return
            If ArgOr(Of Boolean)(SaveChanges, False) Then
                If IsMissing(Filename) Then Save() Else SaveAs(Filename)
            End If
            _app.Closed(Me)
        End Sub

        Public Sub Save() Implements _Workbook.Save
            If _app.OnWorkbookBeforeSave(Me, False) Then Return
            Store(FullName)
            Saved = True
        End Sub

        Public Sub SaveAs(Optional Filename As Object = Nothing, Optional FileFormat As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional ReadOnlyRecommended As Object = Nothing, Optional CreateBackup As Object = Nothing, Optional AccessMode As XlSaveAsAccessMode = XlSaveAsAccessMode.xlNoChange, Optional ConflictResolution As Object = Nothing, Optional AddToMru As Object = Nothing, Optional TextCodepage As Object = Nothing, Optional TextVisualLayout As Object = Nothing, Optional Local As Object = Nothing) Implements _Workbook.SaveAs
            If _app.OnWorkbookBeforeSave(Me, True) Then Return
            Dim full = FullPath(If(IsMissing(Filename), FullName, CStr(Filename)))
            If Not IsMissing(FileFormat) Then Me.FileFormat = CType(FileFormat, XlFileFormat)
            If Not IsMissing(Password) Then Me.Password = CStr(Password)
            SetName(System.IO.Path.GetFileName(full), System.IO.Path.GetDirectoryName(full))
            Store(full)
            Saved = True
        End Sub

        Public Sub SaveCopyAs(Optional Filename As Object = Nothing) Implements _Workbook.SaveCopyAs
            Store(FullPath(CStr(Filename)))
        End Sub

        Private Sub Store(full As String)
            Dim copy = New WorkbookClass(_app, System.IO.Path.GetFileName(full), System.IO.Path.GetDirectoryName(full))
            CopyContentTo(copy)
            WorkbooksClass.Saved(FullPath(full)) = copy
            Write(Me, full)
        End Sub

        ''' <summary>There is no VBA project in this host: Auto_Open and Auto_Close macros do not exist.</summary>
        Public Sub RunAutoMacros(Which As XlRunAutoMacro) Implements _Workbook.RunAutoMacros
        End Sub

        Public Function PivotCaches() As PivotCaches Implements _Workbook.PivotCaches
            Return _pivotCaches
        End Function

        ''' <summary>Workbooks of this host hold no links to other workbooks.</summary>
        Public Function LinkSources(Optional Type As Object = Nothing) As Object Implements _Workbook.LinkSources
            Return Nothing
        End Function

        Public Sub BreakLink(Name As String, Type As XlLinkType) Implements _Workbook.BreakLink
        End Sub

        ''' <summary>Whether the pivot table field list is shown for the workbook.</summary>
        Public Property ShowPivotTableFieldList As Boolean Implements _Workbook.ShowPivotTableFieldList
    End Class

    ''' <summary>The sheets of a workbook (Sheets and Worksheets; this host has worksheets only).</summary>
    Public Class SheetsClass
        Implements Sheets

        Private ReadOnly _wb As WorkbookClass

        Friend Sub New(wb As WorkbookClass)
            _wb = wb
        End Sub

        Public ReadOnly Property Application As Application Implements Sheets.Application
            Get
                Return _wb.Application
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Sheets.Parent
            Get
                Return _wb
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Sheets.Count
            Get
                Return _wb.SheetList.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Object) As Object Implements Sheets._Default
            Get
                Return GetItem(Index)
            End Get
        End Property

        Friend ReadOnly Property GetItem(Index As Object) As Object Implements Sheets.Item
            Get
                If TypeOf Index Is String Then
                    Dim ws = _wb.FindSheet(CStr(Index))
                    If ws Is Nothing Then Throw NoSuchItem(Index)
                    Return ws
                End If
                Dim i = CInt(Index)
                If i < 1 OrElse i > _wb.SheetList.Count Then Throw NoSuchItem(Index)
                Return _wb.SheetList(i - 1)
            End Get
        End Property

        Public Function Add(Optional Before As Object = Nothing, Optional After As Object = Nothing, Optional Count As Object = Nothing, Optional Type As Object = Nothing) As Object Implements Sheets.Add
            Dim position = _wb.SheetList.IndexOf(_wb.ActiveSheetObject)
            If Not IsMissing(Before) Then position = _wb.SheetList.IndexOf(DirectCast(Before, WorksheetClass))
            If Not IsMissing(After) Then position = _wb.SheetList.IndexOf(DirectCast(After, WorksheetClass)) + 1
            Dim ws As WorksheetClass = Nothing
            For i = 1 To ArgOr(Of Integer)(Count, 1)
                ws = _wb.AddSheet(Nothing, position)
                _wb.App.OnWorkbookNewSheet(_wb, ws)
            Next
            ws.Activate()
            Return ws
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of WorksheetClass)(_wb.SheetList).GetEnumerator()
        End Function
    End Class

    ''' <summary>The names of a workbook, or of one sheet when the sheet is given.</summary>
    Public Class NamesClass
        Implements Names

        Private ReadOnly _wb As WorkbookClass
        Private ReadOnly _sheet As WorksheetClass
        Friend ReadOnly Items As New List(Of NameClass)

        Friend Sub New(wb As WorkbookClass, sheet As WorksheetClass)
            _wb = wb
            _sheet = sheet
        End Sub

        Public ReadOnly Property Count As Integer Implements Names.Count
            Get
                Return Items.Count
            End Get
        End Property

        ''' <summary>For late-bound callers that pass the name only (typed callers use Names.Item).</summary>
        Public Function Item(Index As Object) As Name
            Return GetItem(Index)
        End Function

        Friend Function GetItem(Optional Index As Object = Nothing, Optional IndexLocal As Object = Nothing, Optional RefersTo As Object = Nothing) As Name Implements Names.Item
            Dim key = If(IsMissing(Index), IndexLocal, Index)
            If TypeOf key Is String Then
                Dim found = Find(CStr(key))
                If found Is Nothing Then Throw NoSuchItem(key)
                Return found
            End If
            If Not IsMissing(RefersTo) Then
                For Each n In Items
                    If String.Equals(CStr(n.RefersTo), CStr(RefersTo), StringComparison.OrdinalIgnoreCase) Then Return n
                Next
                Throw NoSuchItem(RefersTo)
            End If
            Dim i = CInt(key)
            If i < 1 OrElse i > Items.Count Then Throw NoSuchItem(key)
            Return Items(i - 1)
        End Function

        Friend Function Find(name As String) As NameClass
            For Each n In Items
                If String.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase) OrElse String.Equals(n.Name.Substring(n.Name.IndexOf("!"c) + 1), name, StringComparison.OrdinalIgnoreCase) Then Return n
            Next
            Return Nothing
        End Function

        Public Function Add(Optional Name As Object = Nothing, Optional RefersTo As Object = Nothing, Optional Visible As Object = Nothing, Optional MacroType As Object = Nothing, Optional ShortcutKey As Object = Nothing, Optional Category As Object = Nothing, Optional NameLocal As Object = Nothing, Optional RefersToLocal As Object = Nothing, Optional CategoryLocal As Object = Nothing, Optional RefersToR1C1 As Object = Nothing, Optional RefersToR1C1Local As Object = Nothing) As Name Implements Names.Add
            Dim text = CStr(If(IsMissing(Name), NameLocal, Name))
            Dim target = If(IsMissing(RefersTo), RefersToLocal, RefersTo)
            If TypeOf target Is RangeClass Then target = "=" & DirectCast(target, RangeClass).GetAddress(True, True, XlReferenceStyle.xlA1, True)
            Dim n = Find(text)
            If n Is Nothing Then
                n = New NameClass(_wb, Me, If(_sheet Is Nothing, text, _sheet.Name & "!" & text))
                Items.Add(n)
            End If
            n.RefersTo = target
            n.Visible = ArgOr(Of Boolean)(Visible, True)
            Return n
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of NameClass)(Items).GetEnumerator()
        End Function
    End Class

    Public Class NameClass
        Implements Name

        Private ReadOnly _wb As WorkbookClass
        Private ReadOnly _owner As NamesClass

        Friend Sub New(wb As WorkbookClass, owner As NamesClass, name As String)
            _wb = wb
            _owner = owner
            Me.Name = name
        End Sub

        Public ReadOnly Property Parent As Object Implements Name.Parent
            Get
                Return _wb
            End Get
        End Property

        Public Property Name As String Implements Name.Name

        Public Property NameLocal As String Implements Name.NameLocal
            Get
                Return Name
            End Get
            Set(value As String)
                Name = value
            End Set
        End Property

        ''' <summary>A formula such as "=Sheet1!$A$1:$B$2" (a constant when it is no reference).</summary>
        Public Property RefersTo As Object Implements Name.RefersTo

        Public ReadOnly Property RefersToRange As Range Implements Name.RefersToRange
            Get
                Dim text = CStr(RefersTo).TrimStart("="c)
                Dim sheetName As String = Nothing
                Dim address = SplitSheet(text, sheetName)
                Dim ws = If(sheetName Is Nothing, _wb.ActiveSheetObject, _wb.FindSheet(sheetName))
                Dim r1, c1, r2, c2 As Integer
                If ws Is Nothing OrElse Not TryParseArea(address.Split(","c)(0), r1, c1, r2, c2) Then Throw New COMException("The name does not refer to a range: " & Name)
                Return ws.RangeAt(address)
            End Get
        End Property

        Public Property Value As String Implements Name.Value
            Get
                Return CStr(RefersTo)
            End Get
            Set(value As String)
                RefersTo = value
            End Set
        End Property

        Public Property Visible As Boolean = True Implements Name.Visible

        Public Sub Delete() Implements Name.Delete
            _owner.Items.Remove(Me)
        End Sub
    End Class

    Public Class WindowsClass
        Implements Windows

        Friend ReadOnly Items As New List(Of Window)

        Public ReadOnly Property Count As Integer Implements Windows.Count
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Object) As Window Implements Windows._Default
            Get
                If TypeOf Index Is String Then
                    For Each w In Items
                        If String.Equals(CStr(w.Caption), CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return w
                    Next
                    Throw NoSuchItem(Index)
                End If
                Return Items(CInt(Index) - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return New List(Of Window)(Items).GetEnumerator()
        End Function
    End Class

    ''' <summary>A workbook window and its view settings.</summary>
    Public Class WindowClass
        Inherits HandleNames
        Implements Window

        Private ReadOnly _wb As WorkbookClass
        Private ReadOnly _panes As New PanesClass()

        Friend Sub New(wb As WorkbookClass)
            _wb = wb
            _panes.Items.Add(New PaneClass(Me))
        End Sub

        Public ReadOnly Property Application As Application Implements Window.Application
            Get
                Return _wb.Application
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Window.Parent
            Get
                Return _wb
            End Get
        End Property

        Public ReadOnly Property ActiveCell As Range Implements Window.ActiveCell
            Get
                Return _wb.ActiveSheetObject.ActiveCell
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements Window.ActiveSheet
            Get
                Return _wb.ActiveSheetObject
            End Get
        End Property

        ''' <summary>The workbook windows live in the application's window.</summary>
        Protected Overrides Function Handle() As Integer
            Return _wb.App.Hwnd
        End Function

        Public ReadOnly Property Index As Integer Implements Window.Index
            Get
                Return DirectCast(_wb.Windows, WindowsClass).Items.IndexOf(Me) + 1
            End Get
        End Property

        Public ReadOnly Property Panes As Panes Implements Window.Panes
            Get
                Return _panes
            End Get
        End Property

        Public Property Caption As Object Implements Window.Caption
        ''' <summary>The view settings Excel keeps per sheet in each window (the window shows those of its active sheet).</summary>
        Private Class SheetView
            Public DisplayFormulas As Boolean, DisplayGridlines As Boolean = True, DisplayHeadings As Boolean = True
            Public DisplayOutline As Boolean = True, DisplayRightToLeft As Boolean, DisplayZeros As Boolean = True
            Public FreezePanes As Boolean, ScrollRow As Integer = 1, ScrollColumn As Integer = 1, SplitRow As Integer, SplitColumn As Integer
            Public Zoom As Object = 100

            Public Function Copy() As SheetView
                Return DirectCast(MemberwiseClone(), SheetView)
            End Function
        End Class

        Private _views As New Dictionary(Of Object, SheetView)
        Private ReadOnly _noSheet As New Object()

        Private ReadOnly Property View As SheetView
            Get
                Dim key As Object = If(CObj(_wb.ActiveSheetObject), _noSheet)
                Dim v As SheetView = Nothing
                If Not _views.TryGetValue(key, v) Then
                    v = New SheetView()
                    _views(key) = v
                End If
                Return v
            End Get
        End Property

        Public Property DisplayFormulas As Boolean Implements Window.DisplayFormulas
            Get
                Return View.DisplayFormulas
            End Get
            Set(value As Boolean)
                View.DisplayFormulas = value
            End Set
        End Property
        Public Property DisplayGridlines As Boolean Implements Window.DisplayGridlines
            Get
                Return View.DisplayGridlines
            End Get
            Set(value As Boolean)
                View.DisplayGridlines = value
            End Set
        End Property
        Public Property DisplayHeadings As Boolean Implements Window.DisplayHeadings
            Get
                Return View.DisplayHeadings
            End Get
            Set(value As Boolean)
                View.DisplayHeadings = value
            End Set
        End Property
        Public Property DisplayOutline As Boolean Implements Window.DisplayOutline
            Get
                Return View.DisplayOutline
            End Get
            Set(value As Boolean)
                View.DisplayOutline = value
            End Set
        End Property
        Public Property DisplayRightToLeft As Boolean Implements Window.DisplayRightToLeft
            Get
                Return View.DisplayRightToLeft
            End Get
            Set(value As Boolean)
                View.DisplayRightToLeft = value
            End Set
        End Property
        Public Property DisplayZeros As Boolean Implements Window.DisplayZeros
            Get
                Return View.DisplayZeros
            End Get
            Set(value As Boolean)
                View.DisplayZeros = value
            End Set
        End Property
        Public Property FreezePanes As Boolean Implements Window.FreezePanes
            Get
                Return View.FreezePanes
            End Get
            Set(value As Boolean)
                View.FreezePanes = value
            End Set
        End Property
        Public Property ScrollRow As Integer Implements Window.ScrollRow
            Get
                Return View.ScrollRow
            End Get
            Set(value As Integer)
                View.ScrollRow = value
            End Set
        End Property
        Public Property ScrollColumn As Integer Implements Window.ScrollColumn
            Get
                Return View.ScrollColumn
            End Get
            Set(value As Integer)
                View.ScrollColumn = value
            End Set
        End Property
        Public Property SplitRow As Integer Implements Window.SplitRow
            Get
                Return View.SplitRow
            End Get
            Set(value As Integer)
                View.SplitRow = value
            End Set
        End Property
        Public Property SplitColumn As Integer Implements Window.SplitColumn
            Get
                Return View.SplitColumn
            End Get
            Set(value As Integer)
                View.SplitColumn = value
            End Set
        End Property
        Public Property Zoom As Object Implements Window.Zoom
            Get
                Return View.Zoom
            End Get
            Set(value As Object)
                View.Zoom = value
            End Set
        End Property
        Public Property DisplayHorizontalScrollBar As Boolean = True Implements Window.DisplayHorizontalScrollBar
        Public Property DisplayVerticalScrollBar As Boolean = True Implements Window.DisplayVerticalScrollBar
        Public Property DisplayWorkbookTabs As Boolean = True Implements Window.DisplayWorkbookTabs
        Public Property TabRatio As Double = 0.6 Implements Window.TabRatio
        Public Property WindowState As XlWindowState = XlWindowState.xlMaximized Implements Window.WindowState
        Public Property Left As Double Implements Window.Left
        Public Property Top As Double Implements Window.Top
        Public Property Width As Double = 800 Implements Window.Width
        Public Property Height As Double = 600 Implements Window.Height
        Public Property Visible As Boolean = True Implements Window.Visible

        ''' <summary>As in Excel, the active window is the first of its workbook's Windows.</summary>
        Public Function Activate() As Object Implements Window.Activate
            Dim list = DirectCast(_wb.Windows, WindowsClass).Items
            list.Remove(Me)
            list.Insert(0, Me)
            _wb.Activate()
            Return True
        End Function

        Public Function NewWindow() As Window Implements Window.NewWindow
            ' The new window shows the active sheet as this one does; the other sheets start with Excel's defaults.
            Dim w = DirectCast(MemberwiseClone(), WindowClass)
            w._views = New Dictionary(Of Object, SheetView)
            If _wb.ActiveSheetObject IsNot Nothing Then w._views(_wb.ActiveSheetObject) = View.Copy()
            Dim list = DirectCast(_wb.Windows, WindowsClass).Items
            list.Add(w)
            w.Caption = _wb.Name & ":" & list.Count
            w.Activate()
            Return w
        End Function

        ''' <summary>Closing the last window of a workbook closes the workbook.</summary>
        Public Function Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing) As Boolean Implements Window.Close
            Dim list = DirectCast(_wb.Windows, WindowsClass).Items
            If list.Count > 1 Then
                list.Remove(Me)
            Else
                _wb.Close(SaveChanges, Filename)
            End If
            Return True
        End Function
    End Class

    Public Class PanesClass
        Implements Panes

        Friend ReadOnly Items As New List(Of Pane)

        Public ReadOnly Property Count As Integer Implements Panes.Count
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property _Default(Index As Integer) As Pane Implements Panes._Default
            Get
                Return Items(Index - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    ''' <summary>The pane of a window; it scrolls with the window.</summary>
    Public Class PaneClass
        Implements Pane

        Private ReadOnly _window As WindowClass

        Friend Sub New(window As WindowClass)
            _window = window
        End Sub

        Public Property ScrollRow As Integer Implements Pane.ScrollRow
            Get
                Return _window.ScrollRow
            End Get
            Set(value As Integer)
                _window.ScrollRow = value
            End Set
        End Property

        Public Property ScrollColumn As Integer Implements Pane.ScrollColumn
            Get
                Return _window.ScrollColumn
            End Get
            Set(value As Integer)
                _window.ScrollColumn = value
            End Set
        End Property

        ''' <summary>The cells the window's size shows at the default row height (15pt) and column width (48pt).</summary>
        Public ReadOnly Property VisibleRange As Range Implements Pane.VisibleRange
            Get
                Dim ws = DirectCast(_window.ActiveSheet, WorksheetClass)
                Return ws.Area(ScrollRow, ScrollColumn, ScrollRow + Math.Max(1, CInt(_window.Height / 15)) - 1, ScrollColumn + Math.Max(1, CInt(_window.Width / 48)) - 1)
            End Get
        End Property
    End Class

    ''' <summary>Custom document properties of a workbook (kept with the workbook in this process; not written to its file).</summary>
    Public Class DocumentPropertiesClass
        Implements IEnumerable

        Friend ReadOnly Items As New List(Of DocumentPropertyClass)

        Public ReadOnly Property Count As Integer
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Object) As DocumentPropertyClass
            Get
                If TypeOf Index Is String Then
                    For Each p In Items
                        If String.Equals(p.Name, CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return p
                    Next
                    Throw New ArgumentException("Invalid procedure call or argument")
                End If
                Return Items(CInt(Index) - 1)
            End Get
        End Property

        Public Function Add(Name As String, LinkToContent As Boolean, Optional Type As Object = Nothing, Optional Value As Object = Nothing, Optional LinkSource As Object = Nothing) As DocumentPropertyClass
            For Each p In Items
                If String.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase) Then Throw New ArgumentException("Invalid procedure call or argument")
            Next
            Dim prop As New DocumentPropertyClass(Me) With {.Name = Name, .Value = Value}
            Items.Add(prop)
            Return prop
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    Public Class DocumentPropertyClass
        Private ReadOnly _owner As DocumentPropertiesClass

        Friend Sub New(owner As DocumentPropertiesClass)
            _owner = owner
        End Sub

        Public Property Name As String
        Public Property Value As Object

        Public Sub Delete()
            _owner.Items.Remove(Me)
        End Sub
    End Class

End Namespace

