' Stand-in for the Excel host: the Office core types (Microsoft.Office.Core) that the Excel callers use.
' Interfaces are [ComImport] like the Excel ones; the classes below hold their state in memory.
Imports System.Collections.Generic
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Core

    Public Enum MsoShapeType
        msoAutoShape = 1
        msoTextBox = 17
    End Enum

    Public Enum MsoTextOrientation
        msoTextOrientationHorizontal = 1
    End Enum

    Public Enum MsoTriState
        msoFalse = 0
        msoTrue = -1
    End Enum

    Public Enum MsoAppLanguageID
        msoLanguageIDInstall = 1
        msoLanguageIDUI = 2
        msoLanguageIDHelp = 3
        msoLanguageIDExeMode = 4
        msoLanguageIDUIPrevious = 5
    End Enum

    <ComImport, Guid("000C0353-0000-0000-C000-000000000046")>
    Public Interface LanguageSettings
        ReadOnly Property LanguageID(Id As MsoAppLanguageID) As Integer
    End Interface

    ''' <summary>The language of every Office part is the user interface culture of this process.</summary>
    Public Class LanguageSettingsClass
        Implements LanguageSettings
        Public ReadOnly Property LanguageID(Id As MsoAppLanguageID) As Integer Implements LanguageSettings.LanguageID
            Get
                Return Globalization.CultureInfo.CurrentUICulture.LCID
            End Get
        End Property
    End Class

    <ComImport, Guid("000C0302-0000-0000-C000-000000000046")>
    Public Interface CommandBars
        Function GetPressedMso(idMso As String) As Boolean
        Sub ExecuteMso(idMso As String)
    End Interface

    ''' <summary>Toggle commands (idMso) are pressed or not; ExecuteMso toggles them.</summary>
    Public Class CommandBarsClass
        Implements CommandBars
        Private ReadOnly _pressed As New HashSet(Of String)
        Public Function GetPressedMso(idMso As String) As Boolean Implements CommandBars.GetPressedMso
            Return _pressed.Contains(idMso)
        End Function
        Public Sub ExecuteMso(idMso As String) Implements CommandBars.ExecuteMso
            If Not _pressed.Remove(idMso) Then _pressed.Add(idMso)
        End Sub
    End Class

    <ComImport, Guid("000C0339-0000-0000-C000-000000000046")>
    Public Interface COMAddIns
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(ByRef Index As Object) As COMAddIn
        Sub Update()
    End Interface

    <ComImport, Guid("000C033A-0000-0000-C000-000000000046")>
    Public Interface COMAddIn
        ReadOnly Property ProgId As String
        Property Description As String
        Property Connect As Boolean
        Property [Object] As Object
    End Interface

    ''' <summary>Late-bound callers look add-ins up as "item" as well as "Item"; reflection tells the two apart,
    ''' and a VB class cannot hold both, so the lower-case spelling lives in this base class.</summary>
    Public MustInherit Class COMAddInsLookup
        Public Function item(Index As Object) As COMAddIn
            Return Find(Index)
        End Function

        Protected MustOverride Function Find(Index As Object) As COMAddIn
    End Class

    ''' <summary>The add-ins loaded in this host. A host example registers an add-in object under its ProgId,
    ''' as Excel does when it loads the add-in from the registry.</summary>
    Public Class COMAddInsClass
        Inherits COMAddInsLookup
        Implements COMAddIns
        Private ReadOnly _items As New List(Of COMAddIn)
        Public ReadOnly Property Count As Integer Implements COMAddIns.Count
            Get
                Return _items.Count
            End Get
        End Property
        Public Shadows Function Item(ByRef Index As Object) As COMAddIn Implements COMAddIns.Item
            Return Find(Index)
        End Function

        Protected Overrides Function Find(Index As Object) As COMAddIn
            If TypeOf Index Is String Then
                For Each a In _items
                    If String.Equals(a.ProgId, CStr(Index), StringComparison.OrdinalIgnoreCase) Then Return a
                Next
                Throw New COMException("The add-in is not registered: " & CStr(Index))
            End If
            Return _items(CInt(Index) - 1)
        End Function
        Public Sub Update() Implements COMAddIns.Update
        End Sub
        Public Function Add(progId As String, addinObject As Object) As COMAddIn
            Dim a As New COMAddInClass(progId) With {.Object = addinObject, .Connect = addinObject IsNot Nothing}
            _items.Add(a)
            Return a
        End Function
        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _items.GetEnumerator()
        End Function
    End Class

    Public Class COMAddInClass
        Implements COMAddIn
        Public Sub New(progId As String)
            Me.ProgId = progId
        End Sub
        Public ReadOnly Property ProgId As String Implements COMAddIn.ProgId
        Public Property Description As String Implements COMAddIn.Description
        Public Property Connect As Boolean Implements COMAddIn.Connect
        Public Property [Object] As Object Implements COMAddIn.Object
    End Class

End Namespace
