' Stand-in for the Excel host: workbook files. Saved workbooks are written as XML Spreadsheet 2003
' (SpreadsheetML, a format Excel itself reads), whatever file format was asked for: sheets with their
' cell values and formulas. Files in any other format (xlsx, xlsb, ...) open as an empty workbook.
Imports System.Collections.Generic
Imports System.Globalization
Imports System.IO
Imports System.Xml.Linq

Namespace Microsoft.Office.Interop.Excel

    Friend Module XlFile

        Private ReadOnly Ss As XNamespace = "urn:schemas-microsoft-com:office:spreadsheet"

        ''' <summary>A path as this process stores it: full, with Windows separators turned into this system's.</summary>
        Friend Function FullPath(path As String) As String
            Return System.IO.Path.GetFullPath(path.Replace("\"c, System.IO.Path.DirectorySeparatorChar))
        End Function

        Friend Sub Write(wb As WorkbookClass, path As String)
            Dim root = New XElement(Ss + "Workbook", New XAttribute(XNamespace.Xmlns + "ss", Ss.NamespaceName))
            For Each ws In wb.SheetList
                Dim table = New XElement(Ss + "Table")
                Dim rows = New SortedDictionary(Of Integer, SortedDictionary(Of Integer, Cell))
                For Each kv In ws.CellMap
                    Dim r = CInt(kv.Key \ (MaxColumns + 1)), c = CInt(kv.Key Mod (MaxColumns + 1))
                    If kv.Value.Value Is Nothing AndAlso kv.Value.Formula Is Nothing Then Continue For
                    If Not rows.ContainsKey(r) Then rows(r) = New SortedDictionary(Of Integer, Cell)
                    rows(r)(c) = kv.Value
                Next
                For Each row In rows
                    Dim rowElement = New XElement(Ss + "Row", New XAttribute(Ss + "Index", row.Key))
                    For Each cell In row.Value
                        Dim cellElement = New XElement(Ss + "Cell", New XAttribute(Ss + "Index", cell.Key))
                        If cell.Value.Formula IsNot Nothing Then cellElement.Add(New XAttribute(Ss + "Formula", cell.Value.Formula))
                        If cell.Value.Value IsNot Nothing Then cellElement.Add(DataElement(cell.Value.Value))
                        rowElement.Add(cellElement)
                    Next
                    table.Add(rowElement)
                Next
                root.Add(New XElement(Ss + "Worksheet", New XAttribute(Ss + "Name", ws.Name), table))
            Next
            Dim doc = New XDocument(New XDeclaration("1.0", "utf-8", Nothing), New XProcessingInstruction("mso-application", "progid=""Excel.Sheet"""), root)
            doc.Save(path)
        End Sub

        Private Function DataElement(v As Object) As XElement
            Dim type = "String", text = Convert.ToString(v, CultureInfo.InvariantCulture)
            If TypeOf v Is Boolean Then
                type = "Boolean" : text = If(CBool(v), "1", "0")
            ElseIf TypeOf v Is Date Then
                type = "DateTime" : text = DirectCast(v, Date).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)
            ElseIf TypeOf v Is Double OrElse TypeOf v Is Single OrElse TypeOf v Is Decimal OrElse TypeOf v Is Integer OrElse TypeOf v Is Long OrElse TypeOf v Is Short Then
                type = "Number"
            End If
            Return New XElement(Ss + "Data", New XAttribute(Ss + "Type", type), text)
        End Function

        ''' <summary>Reads the sheets of a SpreadsheetML file into the workbook; False when the file is in another format.</summary>
        Friend Function TryRead(path As String, wb As WorkbookClass) As Boolean
            Dim doc As XDocument
            Try
                doc = XDocument.Load(path)
            Catch ex As Exception
                Return False
            End Try
            If doc.Root Is Nothing OrElse doc.Root.Name <> Ss + "Workbook" Then Return False
            For Each sheet In doc.Root.Elements(Ss + "Worksheet")
                Dim ws = wb.AddSheet(CStr(sheet.Attribute(Ss + "Name")))
                Dim r = 0
                For Each row In sheet.Elements(Ss + "Table").Elements(Ss + "Row")
                    r = If(row.Attribute(Ss + "Index") Is Nothing, r + 1, CInt(row.Attribute(Ss + "Index")))
                    Dim c = 0
                    For Each cell In row.Elements(Ss + "Cell")
                        c = If(cell.Attribute(Ss + "Index") Is Nothing, c + 1, CInt(cell.Attribute(Ss + "Index")))
                        Dim target = ws.GetCell(r, c, True)
                        target.Formula = CStr(cell.Attribute(Ss + "Formula"))
                        Dim data = cell.Element(Ss + "Data")
                        If data IsNot Nothing Then target.Value = ReadData(CStr(data.Attribute(Ss + "Type")), data.Value)
                    Next
                Next
            Next
            If wb.SheetList.Count = 0 Then wb.AddSheet(Nothing)
            wb.ActiveSheetObject = wb.SheetList(0)
            Return True
        End Function

        Private Function ReadData(type As String, text As String) As Object
            Select Case type
                Case "Number" : Return Double.Parse(text, CultureInfo.InvariantCulture)
                Case "Boolean" : Return text = "1"
                Case "DateTime" : Return Date.Parse(text, CultureInfo.InvariantCulture)
                Case Else : Return text
            End Select
        End Function

    End Module

End Namespace
