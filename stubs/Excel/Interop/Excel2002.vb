' Stand-in for the Excel host: the Excel 2002 interop names that the trace tool's environment check (042)
' imports as Excel2002.Interop.Excel. The same in-memory objects serve them: each class below adds the
' older interface to the class of Microsoft.Office.Interop.Excel.
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices
Imports X = Microsoft.Office.Interop.Excel

Namespace Excel2002.Interop.Excel

    Public Enum XlFileFormat
        xlWorkbookNormal = -4143
    End Enum

    Public Enum XlSaveAsAccessMode
        xlNoChange = 1
    End Enum

    <ComImport, Guid("000208D5-0000-0000-C000-000000000046")>
    Public Interface _Application
        ReadOnly Property Workbooks As Workbooks
        ReadOnly Property Version As String
        ReadOnly Property Hinstance As Integer
        Property Visible As Boolean
        Sub Quit()
    End Interface

    <ComImport, Guid("00024500-0000-0000-C000-000000000046"), CoClass(GetType(X.ApplicationClass))>
    Public Interface Application
        Inherits _Application
    End Interface

    <ComImport, Guid("000208DB-0000-0000-C000-000000000046")>
    Public Interface Workbooks
        Function Add(Optional Template As Object = Nothing) As Workbook
        Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing, Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing, Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing, Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing) As Workbook
    End Interface

    <ComImport, Guid("000208DA-0000-0000-C000-000000000046")>
    Public Interface Workbook
        <Dynamic> ReadOnly Property ActiveSheet As <Dynamic> Object
        ReadOnly Property Worksheets As Sheets
        Sub SaveAs(Optional Filename As Object = Nothing, Optional FileFormat As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional ReadOnlyRecommended As Object = Nothing, Optional CreateBackup As Object = Nothing, Optional AccessMode As XlSaveAsAccessMode = XlSaveAsAccessMode.xlNoChange, Optional ConflictResolution As Object = Nothing, Optional AddToMru As Object = Nothing, Optional TextCodepage As Object = Nothing, Optional TextVisualLayout As Object = Nothing, Optional Local As Object = Nothing)
    End Interface

    <ComImport, Guid("000208D7-0000-0000-C000-000000000046")>
    Public Interface Sheets
        Inherits IEnumerable
    End Interface

    <ComImport, Guid("000208D8-0000-0000-C000-000000000046")>
    Public Interface Worksheet
        ReadOnly Property Cells As Range
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range
    End Interface

    <ComImport, Guid("00020846-0000-0000-C000-000000000046")>
    Public Interface Range
        <Dynamic> Default Property _Default(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As <Dynamic> Object
        <Dynamic> Property Value(Optional RangeValueDataType As Object = Nothing) As <Dynamic> Object
    End Interface

End Namespace

Namespace Microsoft.Office.Interop.Excel

    Partial Public Class ApplicationClass
        Implements Global.Excel2002.Interop.Excel.Application

        Private ReadOnly Property Workbooks2002 As Global.Excel2002.Interop.Excel.Workbooks Implements Global.Excel2002.Interop.Excel._Application.Workbooks
            Get
                Return DirectCast(Workbooks, WorkbooksClass)
            End Get
        End Property

        Private ReadOnly Property Version2002 As String Implements Global.Excel2002.Interop.Excel._Application.Version
            Get
                Return Version
            End Get
        End Property

        ''' <summary>There is no Excel module loaded in this process.</summary>
        Public ReadOnly Property Hinstance As Integer Implements Global.Excel2002.Interop.Excel._Application.Hinstance

        Private Property Visible2002 As Boolean Implements Global.Excel2002.Interop.Excel._Application.Visible
            Get
                Return Visible
            End Get
            Set(value As Boolean)
                Visible = value
            End Set
        End Property

        Private Sub Quit2002() Implements Global.Excel2002.Interop.Excel._Application.Quit
            Quit()
        End Sub
    End Class

    Partial Public Class WorkbooksClass
        Implements Global.Excel2002.Interop.Excel.Workbooks

        Private Function Add2002(Optional Template As Object = Nothing) As Global.Excel2002.Interop.Excel.Workbook Implements Global.Excel2002.Interop.Excel.Workbooks.Add
            Return DirectCast(Add(Template), WorkbookClass)
        End Function

        Private Function Open2002(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing, Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing, Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing, Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing) As Global.Excel2002.Interop.Excel.Workbook Implements Global.Excel2002.Interop.Excel.Workbooks.Open
            Return DirectCast(Open(Filename, UpdateLinks, [ReadOnly], Format, Password, WriteResPassword, IgnoreReadOnlyRecommended, Origin, Delimiter, Editable, Notify, Converter, AddToMru), WorkbookClass)
        End Function
    End Class

    Partial Public Class WorkbookClass
        Implements Global.Excel2002.Interop.Excel.Workbook

        Private ReadOnly Property ActiveSheet2002 As Object Implements Global.Excel2002.Interop.Excel.Workbook.ActiveSheet
            Get
                Return ActiveSheet
            End Get
        End Property

        Private ReadOnly Property Worksheets2002 As Global.Excel2002.Interop.Excel.Sheets Implements Global.Excel2002.Interop.Excel.Workbook.Worksheets
            Get
                Return New SheetsClass(Me)
            End Get
        End Property

        Private Sub SaveAs2002(Optional Filename As Object = Nothing, Optional FileFormat As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing, Optional ReadOnlyRecommended As Object = Nothing, Optional CreateBackup As Object = Nothing, Optional AccessMode As Global.Excel2002.Interop.Excel.XlSaveAsAccessMode = Global.Excel2002.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Optional ConflictResolution As Object = Nothing, Optional AddToMru As Object = Nothing, Optional TextCodepage As Object = Nothing, Optional TextVisualLayout As Object = Nothing, Optional Local As Object = Nothing) Implements Global.Excel2002.Interop.Excel.Workbook.SaveAs
            SaveAs(Filename, If(IsMissing(FileFormat), FileFormat, CObj(CInt(FileFormat))), Password, WriteResPassword, ReadOnlyRecommended, CreateBackup, CType(AccessMode, XlSaveAsAccessMode))
        End Sub
    End Class

    Partial Public Class SheetsClass
        Implements Global.Excel2002.Interop.Excel.Sheets
    End Class

    Partial Public Class WorksheetClass
        Implements Global.Excel2002.Interop.Excel.Worksheet

        Private ReadOnly Property Cells2002 As Global.Excel2002.Interop.Excel.Range Implements Global.Excel2002.Interop.Excel.Worksheet.Cells
            Get
                Return DirectCast(Cells, RangeClass)
            End Get
        End Property

        Private ReadOnly Property Range2002(Cell1 As Object, Optional Cell2 As Object = Nothing) As Global.Excel2002.Interop.Excel.Range Implements Global.Excel2002.Interop.Excel.Worksheet.Range
            Get
                Return DirectCast(GetRange(Cell1, Cell2), RangeClass)
            End Get
        End Property
    End Class

    Partial Public Class RangeClass
        Implements Global.Excel2002.Interop.Excel.Range

        Private Property Default2002(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As Object Implements Global.Excel2002.Interop.Excel.Range._Default
            Get
                Return GetItem(RowIndex, ColumnIndex)
            End Get
            Set(value As Object)
                GetItem(RowIndex, ColumnIndex) = value
            End Set
        End Property

        Private Property Value2002(Optional RangeValueDataType As Object = Nothing) As Object Implements Global.Excel2002.Interop.Excel.Range.Value
            Get
                Return GetValue(RangeValueDataType)
            End Get
            Set(value As Object)
                GetValue(RangeValueDataType) = value
            End Set
        End Property
    End Class

End Namespace
