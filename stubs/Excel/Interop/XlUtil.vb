' Stand-in for the Excel host: helpers of the in-memory model (missing arguments, A1 addresses, late-bound reads).
Imports System.Collections.Generic
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Friend Module XlUtil

        Friend Const MaxRows As Integer = 1048576
        Friend Const MaxColumns As Integer = 16384

        ''' <summary>An optional argument left out arrives as Nothing or as Type.Missing.</summary>
        Friend Function IsMissing(o As Object) As Boolean
            Return o Is Nothing OrElse TypeOf o Is System.Reflection.Missing
        End Function

        Friend Function ArgOr(Of T)(o As Object, fallback As T) As T
            If IsMissing(o) Then Return fallback
            Return CType(o, T)
        End Function

        Friend Function ColumnLetters(col As Integer) As String
            Dim s = ""
            While col > 0
                Dim m = (col - 1) Mod 26
                s = ChrW(65 + m) & s
                col = (col - m - 1) \ 26
            End While
            Return s
        End Function

        Friend Function ColumnNumber(letters As String) As Integer
            Dim n = 0
            For Each ch In letters.ToUpperInvariant()
                n = n * 26 + (AscW(ch) - 64)
            Next
            Return n
        End Function

        ''' <summary>Parses one A1 area ("A1", "$A$1:$B$3", "A:C", "2:5"); False when it is no address.</summary>
        Friend Function TryParseArea(text As String, ByRef r1 As Integer, ByRef c1 As Integer, ByRef r2 As Integer, ByRef c2 As Integer) As Boolean
            Dim parts = text.Replace("$", "").Trim().Split(":"c)
            If parts.Length > 2 OrElse parts(0).Length = 0 Then Return False
            Dim ra, ca, rb, cb As Integer
            If Not TryParseRef(parts(0), ra, ca) Then Return False
            If parts.Length = 2 Then
                If Not TryParseRef(parts(1), rb, cb) Then Return False
            Else
                rb = ra : cb = ca
                If ra = 0 OrElse ca = 0 Then Return False
            End If
            ' A whole column ("A:B") has no row, a whole row ("2:3") has no column.
            If ra = 0 Then ra = 1 : rb = MaxRows
            If ca = 0 Then ca = 1 : cb = MaxColumns
            r1 = Math.Min(ra, rb) : r2 = Math.Max(ra, rb) : c1 = Math.Min(ca, cb) : c2 = Math.Max(ca, cb)
            Return True
        End Function

        Private Function TryParseRef(s As String, ByRef row As Integer, ByRef col As Integer) As Boolean
            Dim i = 0
            While i < s.Length AndAlso Char.IsLetter(s(i))
                i += 1
            End While
            Dim letters = s.Substring(0, i), digits = s.Substring(i)
            If letters.Length > 3 OrElse (letters.Length = 0 AndAlso digits.Length = 0) Then Return False
            For Each ch In digits
                If Not Char.IsDigit(ch) Then Return False
            Next
            col = If(letters.Length = 0, 0, ColumnNumber(letters))
            row = If(digits.Length = 0, 0, Integer.Parse(digits))
            Return col <= MaxColumns AndAlso row <= MaxRows
        End Function

        Friend Function AreaAddress(r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer, rowAbs As Boolean, colAbs As Boolean, style As XlReferenceStyle) As String
            Dim rd = If(rowAbs, "$", ""), cd = If(colAbs, "$", "")
            If style = XlReferenceStyle.xlR1C1 Then
                Dim a = "R" & r1 & "C" & c1
                Return If(r1 = r2 AndAlso c1 = c2, a, a & ":R" & r2 & "C" & c2)
            End If
            If r1 = 1 AndAlso r2 = MaxRows Then Return cd & ColumnLetters(c1) & ":" & cd & ColumnLetters(c2)
            If c1 = 1 AndAlso c2 = MaxColumns Then Return rd & r1 & ":" & rd & r2
            Dim first = cd & ColumnLetters(c1) & rd & r1
            If r1 = r2 AndAlso c1 = c2 Then Return first
            Return first & ":" & cd & ColumnLetters(c2) & rd & r2
        End Function

        ''' <summary>Splits "Sheet1!A1" or "'My Sheet'!A1" into sheet name and address.</summary>
        Friend Function SplitSheet(text As String, ByRef sheetName As String) As String
            Dim i = text.LastIndexOf("!"c)
            If i < 0 Then
                sheetName = Nothing
                Return text
            End If
            sheetName = text.Substring(0, i).Trim("'"c)
            If sheetName.Contains("]") Then sheetName = sheetName.Substring(sheetName.IndexOf("]"c) + 1)
            Return text.Substring(i + 1)
        End Function

        Friend Function NoSuchItem(what As Object) As COMException
            Return New COMException("Subscript out of range: " & Convert.ToString(what), &H8002000B)
        End Function

        ''' <summary>Reads every record of an ADO recordset, late-bound (Fields.Count, Fields(i).Name/Value, EOF, MoveNext).</summary>
        Friend Function ReadRecordset(rs As Object, maxRows As Integer, ByRef names As String()) As List(Of Object())
            Dim n As Integer = rs.Fields.Count
            names = New String(n - 1) {}
            For i = 0 To n - 1
                names(i) = CStr(rs.Fields(i).Name)
            Next
            Dim rows As New List(Of Object())
            While Not CBool(rs.EOF) AndAlso rows.Count < maxRows
                Dim row = New Object(n - 1) {}
                For i = 0 To n - 1
                    Dim v = rs.Fields(i).Value
                    row(i) = If(TypeOf v Is DBNull, Nothing, v)
                Next
                rows.Add(row)
                rs.MoveNext()
            End While
            Return rows
        End Function

    End Module

End Namespace
