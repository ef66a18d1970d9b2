' Stand-in for the Excel host: the application object. Excel is a host program and is not rebuilt;
' this class keeps its workbooks, selection and settings in memory and raises the application events
' when the model changes (open, activate, select, save, close, calculate). A host example creates it
' with New Application() where Excel would be started through COM, and hands it to the add-in.
Imports System.Collections.Generic
Imports System.Runtime.InteropServices
Imports Microsoft.Office.Core

Namespace Microsoft.Office.Interop.Excel

    Public Class ApplicationClass
        Inherits HandleNames
        Implements Application

        Private ReadOnly _workbooks As WorkbooksClass
        Private _activeWorkbook As WorkbookClass
        Private _selection As RangeClass
        Private _activeCell As RangeClass
        Private _calculation As XlCalculation = XlCalculation.xlCalculationAutomatic
        ''' <summary>What Copy put on the clipboard (PasteSpecial and Worksheet.Paste read it).</summary>
        Friend Clipboard As RangeClass
        ''' <summary>The macros this host can run by name (Excel would find them in the loaded VBA projects).</summary>
        Public ReadOnly Macros As New Dictionary(Of String, Func(Of Object(), Object))(StringComparer.OrdinalIgnoreCase)
        ''' <summary>The state of the ribbon toolbar set through ExecuteExcel4Macro("SHOW.TOOLBAR(""Ribbon"",...)").</summary>
        Public Property RibbonVisible As Boolean = True

        Public Sub New()
            _workbooks = New WorkbooksClass(Me)
        End Sub

        Public ReadOnly Property Application As Application Implements _Application.Application
            Get
                Return Me
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements _Application.Parent
            Get
                Return Me
            End Get
        End Property

        Public ReadOnly Property ActiveCell As Range Implements _Application.ActiveCell
            Get
                Dim ws = TryCast(ActiveSheet, WorksheetClass)
                If ws Is Nothing Then Return Nothing
                If _activeCell Is Nothing OrElse _activeCell.Sheet IsNot ws Then Return ws.ActiveCell
                Return _activeCell
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements _Application.ActiveSheet
            Get
                Return If(_activeWorkbook Is Nothing, Nothing, _activeWorkbook.ActiveSheet)
            End Get
        End Property

        Public ReadOnly Property ActiveWindow As Window Implements _Application.ActiveWindow
            Get
                Return If(_activeWorkbook Is Nothing, Nothing, _activeWorkbook.Windows(1))
            End Get
        End Property

        Public ReadOnly Property ActiveWorkbook As Workbook Implements _Application.ActiveWorkbook
            Get
                Return _activeWorkbook
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements _Application.Cells
            Get
                Return DirectCast(ActiveSheet, Worksheet).Cells
            End Get
        End Property

        Public ReadOnly Property Names As Names Implements _Application.Names
            Get
                Return _activeWorkbook.Names
            End Get
        End Property

        ''' <summary>For late-bound callers that pass one address (typed callers use Application.Range[...]).</summary>
        Public ReadOnly Property Range(Cell1 As Object) As Range
            Get
                Return GetRange(Cell1)
            End Get
        End Property

        Friend ReadOnly Property GetRange(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range Implements _Application.Range
            Get
                Dim text = TryCast(Cell1, String)
                If text IsNot Nothing AndAlso IsMissing(Cell2) Then
                    ' "Sheet1!A1" and names of any open workbook resolve from the application.
                    Dim sheetName As String = Nothing
                    Dim address = SplitSheet(text, sheetName)
                    If sheetName IsNot Nothing Then
                        For Each wb As WorkbookClass In _workbooks
                            Dim ws = wb.FindSheet(sheetName)
                            If ws IsNot Nothing Then Return ws.RangeAt(address)
                        Next
                        Throw NoSuchItem(text)
                    End If
                End If
                Return DirectCast(ActiveSheet, Worksheet).Range(Cell1, Cell2)
            End Get
        End Property

        Public ReadOnly Property Selection As Object Implements _Application.Selection
            Get
                Dim ws = TryCast(ActiveSheet, WorksheetClass)
                If ws Is Nothing Then Return Nothing
                If _selection Is Nothing OrElse _selection.Sheet IsNot ws Then Return ws.ActiveCell
                Return _selection
            End Get
        End Property

        Public ReadOnly Property Sheets As Sheets Implements _Application.Sheets
            Get
                Return _activeWorkbook.Sheets
            End Get
        End Property

        ''' <summary>For late-bound callers that ask for one sheet, as IDispatch allows (Sheets("name")).</summary>
        Public ReadOnly Property Sheets(Index As Object) As Object
            Get
                Return _activeWorkbook.Sheets(Index)
            End Get
        End Property

        Public ReadOnly Property Worksheets As Sheets Implements _Application.Worksheets
            Get
                Return _activeWorkbook.Worksheets
            End Get
        End Property

        Public ReadOnly Property Workbooks As Workbooks Implements _Application.Workbooks
            Get
                Return _workbooks
            End Get
        End Property

        Public ReadOnly Property Windows As Windows Implements _Application.Windows
            Get
                Dim all As New WindowsClass()
                For Each wb As WorkbookClass In _workbooks
                    For Each w As Window In wb.Windows
                        all.Items.Add(w)
                    Next
                Next
                Return all
            End Get
        End Property

        Public ReadOnly Property Dialogs As Dialogs Implements _Application.Dialogs
            Get
                Return New DialogsClass()
            End Get
        End Property

        Public ReadOnly Property CommandBars As CommandBars = New CommandBarsClass() Implements _Application.CommandBars
        Public ReadOnly Property COMAddIns As COMAddIns = New COMAddInsClass() Implements _Application.COMAddIns
        Public ReadOnly Property LanguageSettings As LanguageSettings = New LanguageSettingsClass() Implements _Application.LanguageSettings
        Public Property Version As String = "16.0" Implements _Application.Version
        ''' <summary>There is no Excel window under this stand-in; a host example may set the handle of its own.</summary>
        Public Shadows Property Hwnd As Integer Implements _Application.Hwnd
            Get
                Return HandleValue
            End Get
            Set(value As Integer)
                HandleValue = value
            End Set
        End Property
        Public ReadOnly Property Name As String = "Microsoft Excel" Implements _Application.Name

        Public ReadOnly Property CalculationState As XlCalculationState Implements _Application.CalculationState
            Get
                Return XlCalculationState.xlDone
            End Get
        End Property

        Public ReadOnly Property Ready As Boolean Implements _Application.Ready
            Get
                Return True
            End Get
        End Property

        Public Property Caption As String = "Excel" Implements _Application.Caption

        Public Property Calculation As XlCalculation Implements _Application.Calculation
            Get
                Return _calculation
            End Get
            Set(value As XlCalculation)
                _calculation = value
            End Set
        End Property

        Public Property Cursor As XlMousePointer = XlMousePointer.xlDefault Implements _Application.Cursor
        Public Property DisplayAlerts As Boolean = True Implements _Application.DisplayAlerts
        Public Property DisplayFormulaBar As Boolean = True Implements _Application.DisplayFormulaBar
        Public Property DisplayStatusBar As Boolean = True Implements _Application.DisplayStatusBar
        Public Property EnableEvents As Boolean = True Implements _Application.EnableEvents
        Public Property IgnoreRemoteRequests As Boolean Implements _Application.IgnoreRemoteRequests
        Public Property Interactive As Boolean = True Implements _Application.Interactive
        Public Property ScreenUpdating As Boolean = True Implements _Application.ScreenUpdating
        Public Property ShowWindowsInTaskbar As Boolean = True Implements _Application.ShowWindowsInTaskbar
        Public Property StatusBar As Object = False Implements _Application.StatusBar
        Public Property Visible As Boolean Implements _Application.Visible
        Public Property WindowState As XlWindowState = XlWindowState.xlNormal Implements _Application.WindowState
        Public Property Left As Double Implements _Application.Left
        Public Property Top As Double Implements _Application.Top
        Public Property Width As Double = 1024 Implements _Application.Width
        Public Property Height As Double = 768 Implements _Application.Height

        Public Sub Calculate() Implements _Application.Calculate
            For Each wb As WorkbookClass In _workbooks
                For Each ws As WorksheetClass In wb.Sheets
                    OnSheetCalculate(ws)
                Next
            Next
            If EnableEvents Then RaiseEvent AfterCalculate()
        End Sub

        Public Sub Quit() Implements _Application.Quit
            For Each wb In New List(Of WorkbookClass)(_workbooks.Items)
                wb.Close(False)
            Next
        End Sub

        ''' <summary>Only SHOW.TOOLBAR("Ribbon", True|False) is understood; other XLM macros raise an error as an unknown macro would.</summary>
        Public Function ExecuteExcel4Macro(Str As String) As Object Implements _Application.ExecuteExcel4Macro
            Dim s = Str.Replace(" ", "").ToUpperInvariant()
            If s.StartsWith("SHOW.TOOLBAR(""RIBBON"",") Then
                RibbonVisible = s.Contains("TRUE")
                Return True
            End If
            Throw New COMException("The macro cannot be run: " & Str)
        End Function

        ''' <summary>There is no user at this host's dialogs: they answer as a cancelled dialog does.</summary>
        Public Function InputBox(Prompt As String, Optional Title As Object = Nothing, Optional [Default] As Object = Nothing, Optional Left As Object = Nothing, Optional Top As Object = Nothing, Optional HelpFile As Object = Nothing, Optional HelpContextID As Object = Nothing, Optional Type As Object = Nothing) As Object Implements _Application.InputBox
            Return False
        End Function

        Public Function GetSaveAsFilename(Optional InitialFilename As Object = Nothing, Optional FileFilter As Object = Nothing, Optional FilterIndex As Object = Nothing, Optional Title As Object = Nothing, Optional ButtonText As Object = Nothing) As Object Implements _Application.GetSaveAsFilename
            Return False
        End Function

        Public Function Union(Arg1 As Range, Arg2 As Range, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing) As Range Implements _Application.Union
            Dim areas As New List(Of RangeClass)
            For Each a In New Object() {Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8}
                If IsMissing(a) Then Continue For
                areas.AddRange(DirectCast(a, RangeClass).AreaList)
            Next
            Return RangeClass.Join(areas)
        End Function

        Public Function Intersect(Arg1 As Range, Arg2 As Range, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing) As Range Implements _Application.Intersect
            Dim result = DirectCast(Arg1, RangeClass).IntersectWith(DirectCast(Arg2, RangeClass))
            For Each a In New Object() {Arg3, Arg4}
                If result Is Nothing OrElse IsMissing(a) Then Continue For
                result = result.IntersectWith(DirectCast(a, RangeClass))
            Next
            Return result
        End Function

        ''' <summary>Runs a macro registered in Macros ("Book.xlam!Name" or "Name"); an unknown macro raises an error as in Excel.</summary>
        Public Function Run(Optional Macro As Object = Nothing, Optional Arg1 As Object = Nothing, Optional Arg2 As Object = Nothing, Optional Arg3 As Object = Nothing, Optional Arg4 As Object = Nothing, Optional Arg5 As Object = Nothing, Optional Arg6 As Object = Nothing, Optional Arg7 As Object = Nothing, Optional Arg8 As Object = Nothing, Optional Arg9 As Object = Nothing, Optional Arg10 As Object = Nothing,
                            Optional Arg11 As Object = Nothing, Optional Arg12 As Object = Nothing, Optional Arg13 As Object = Nothing, Optional Arg14 As Object = Nothing, Optional Arg15 As Object = Nothing, Optional Arg16 As Object = Nothing, Optional Arg17 As Object = Nothing, Optional Arg18 As Object = Nothing, Optional Arg19 As Object = Nothing, Optional Arg20 As Object = Nothing,
                            Optional Arg21 As Object = Nothing, Optional Arg22 As Object = Nothing, Optional Arg23 As Object = Nothing, Optional Arg24 As Object = Nothing, Optional Arg25 As Object = Nothing, Optional Arg26 As Object = Nothing, Optional Arg27 As Object = Nothing, Optional Arg28 As Object = Nothing, Optional Arg29 As Object = Nothing, Optional Arg30 As Object = Nothing) As Object Implements _Application.Run
            Dim name = CStr(Macro)
            Dim body As Func(Of Object(), Object) = Nothing
            If Not Macros.TryGetValue(name, body) AndAlso Not Macros.TryGetValue(name.Substring(name.IndexOf("!"c) + 1), body) Then
                Throw New COMException("Cannot run the macro '" & name & "'. The macro may not be available in this workbook.")
            End If
            Dim args As New List(Of Object)
            For Each a In New Object() {Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15, Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30}
                If IsMissing(a) Then Exit For
                args.Add(a)
            Next
            Return body(args.ToArray())
        End Function

#Region "model"

        Friend Sub Activate(wb As WorkbookClass)
            If wb Is _activeWorkbook Then Return
            Dim old = _activeWorkbook
            _activeWorkbook = wb
            If Not EnableEvents Then Return
            If old IsNot Nothing Then RaiseEvent WorkbookDeactivate(old)
            If wb IsNot Nothing Then
                RaiseEvent WorkbookActivate(wb)
                RaiseEvent WindowActivate(wb, wb.Windows(1))
            End If
        End Sub

        Friend Sub Closed(wb As WorkbookClass)
            _workbooks.Items.Remove(wb)
            If _activeWorkbook Is wb Then
                _activeWorkbook = Nothing
                If _workbooks.Items.Count > 0 Then Activate(_workbooks.Items(_workbooks.Items.Count - 1))
            End If
        End Sub

        Friend Sub SelectRange(target As RangeClass, activeCell As RangeClass)
            _selection = target
            _activeCell = activeCell
            If EnableEvents Then RaiseEvent SheetSelectionChange(target.Sheet, target)
        End Sub

        ''' <summary>A workbook was added or opened: it is the active workbook while the open event runs, then it is activated.</summary>
        Friend Sub Opened(wb As WorkbookClass, isNew As Boolean)
            Dim old = _activeWorkbook
            _activeWorkbook = wb
            If Not EnableEvents Then Return
            If isNew Then RaiseEvent NewWorkbook(wb) Else RaiseEvent WorkbookOpen(wb)
            If old IsNot Nothing Then RaiseEvent WorkbookDeactivate(old)
            RaiseEvent WorkbookActivate(wb)
            RaiseEvent WindowActivate(wb, wb.Windows(1))
        End Sub

        Friend Function OnWorkbookBeforeClose(wb As WorkbookClass) As Boolean
            Dim cancel = False
            If EnableEvents Then RaiseEvent WorkbookBeforeClose(wb, cancel)
            Return cancel
        End Function

        Friend Function OnWorkbookBeforeSave(wb As WorkbookClass, saveAsUI As Boolean) As Boolean
            Dim cancel = False
            If EnableEvents Then RaiseEvent WorkbookBeforeSave(wb, saveAsUI, cancel)
            Return cancel
        End Function

        Friend Sub OnWorkbookNewSheet(wb As WorkbookClass, ws As WorksheetClass)
            If EnableEvents Then RaiseEvent WorkbookNewSheet(wb, ws)
        End Sub

        Friend Sub OnSheetActivate(old As Object, ws As Object)
            If Not EnableEvents Then Return
            If old IsNot Nothing Then RaiseEvent SheetDeactivate(old)
            RaiseEvent SheetActivate(ws)
        End Sub

        Friend Sub OnSheetCalculate(ws As WorksheetClass)
            If EnableEvents Then RaiseEvent SheetCalculate(ws)
        End Sub

        ''' <summary>A double click on a cell, as the user would make it; returns whether a handler cancelled it.</summary>
        Public Function RaiseSheetBeforeDoubleClick(target As Range) As Boolean
            Dim cancel = False
            If EnableEvents Then RaiseEvent SheetBeforeDoubleClick(target.Worksheet, target, cancel)
            Return cancel
        End Function

        ''' <summary>A right click on a cell, as the user would make it; returns whether a handler cancelled it.</summary>
        Public Function RaiseSheetBeforeRightClick(target As Range) As Boolean
            Dim cancel = False
            If EnableEvents Then RaiseEvent SheetBeforeRightClick(target.Worksheet, target, cancel)
            Return cancel
        End Function

        ''' <summary>The user resized a workbook window.</summary>
        Public Sub RaiseWindowResize(wb As Workbook, wn As Window)
            If EnableEvents Then RaiseEvent WindowResize(wb, wn)
        End Sub

#End Region

        Public Event NewWorkbook As AppEvents_NewWorkbookEventHandler Implements AppEvents_Event.NewWorkbook
        Public Event SheetSelectionChange As AppEvents_SheetSelectionChangeEventHandler Implements AppEvents_Event.SheetSelectionChange
        Public Event SheetBeforeDoubleClick As AppEvents_SheetBeforeDoubleClickEventHandler Implements AppEvents_Event.SheetBeforeDoubleClick
        Public Event SheetBeforeRightClick As AppEvents_SheetBeforeRightClickEventHandler Implements AppEvents_Event.SheetBeforeRightClick
        Public Event SheetActivate As AppEvents_SheetActivateEventHandler Implements AppEvents_Event.SheetActivate
        Public Event SheetDeactivate As AppEvents_SheetDeactivateEventHandler Implements AppEvents_Event.SheetDeactivate
        Public Event SheetCalculate As AppEvents_SheetCalculateEventHandler Implements AppEvents_Event.SheetCalculate
        Public Event WorkbookOpen As AppEvents_WorkbookOpenEventHandler Implements AppEvents_Event.WorkbookOpen
        Public Event WorkbookActivate As AppEvents_WorkbookActivateEventHandler Implements AppEvents_Event.WorkbookActivate
        Public Event WorkbookDeactivate As AppEvents_WorkbookDeactivateEventHandler Implements AppEvents_Event.WorkbookDeactivate
        Public Event WorkbookBeforeClose As AppEvents_WorkbookBeforeCloseEventHandler Implements AppEvents_Event.WorkbookBeforeClose
        Public Event WorkbookBeforeSave As AppEvents_WorkbookBeforeSaveEventHandler Implements AppEvents_Event.WorkbookBeforeSave
        Public Event WorkbookNewSheet As AppEvents_WorkbookNewSheetEventHandler Implements AppEvents_Event.WorkbookNewSheet
        Public Event WindowActivate As AppEvents_WindowActivateEventHandler Implements AppEvents_Event.WindowActivate
        Public Event WindowResize As AppEvents_WindowResizeEventHandler Implements AppEvents_Event.WindowResize
        Public Event AfterCalculate As AppEvents_AfterCalculateEventHandler Implements AppEvents_Event.AfterCalculate

    End Class

End Namespace
