' Stand-in for the Excel host: Marshal.ReleaseComObject on the stand-in's objects.
' The objects of this stand-in are managed objects, not COM wrappers, and Marshal.ReleaseComObject
' throws ArgumentException on them (under Mono only a real RCW passes Marshal.IsComObject). The
' add-in code calls Marshal.ReleaseComObject unqualified in namespaces under IXRIRIA.MATRIX6, where
' this class is found before the System.Runtime.InteropServices.Marshal that the files import: it
' releases nothing for the stand-in's objects (there is no COM reference to drop) and hands every
' other call on unchanged.
Imports RealMarshal = System.Runtime.InteropServices.Marshal

Namespace IXRIRIA.MATRIX6

    Public NotInheritable Class Marshal

        Private Sub New()
        End Sub

        Private Shared Function IsStandIn(o As Object) As Boolean
            Dim a = o?.GetType().Assembly
            Return a Is GetType(Marshal).Assembly OrElse a Is GetType(Microsoft.Office.Core.CommandBars).Assembly
        End Function

        Public Shared Function ReleaseComObject(o As Object) As Integer
            If IsStandIn(o) Then Return 0
            Return RealMarshal.ReleaseComObject(o)
        End Function

        Public Shared Function FinalReleaseComObject(o As Object) As Integer
            If IsStandIn(o) Then Return 0
            Return RealMarshal.FinalReleaseComObject(o)
        End Function

        Public Shared Function SizeOf(t As Type) As Integer
            Return RealMarshal.SizeOf(t)
        End Function

        Public Shared Function SizeOf([structure] As Object) As Integer
            Return RealMarshal.SizeOf([structure])
        End Function

        Public Shared Function AllocCoTaskMem(cb As Integer) As IntPtr
            Return RealMarshal.AllocCoTaskMem(cb)
        End Function

        Public Shared Sub FreeCoTaskMem(ptr As IntPtr)
            RealMarshal.FreeCoTaskMem(ptr)
        End Sub

        Public Shared Function PtrToStructure(ptr As IntPtr, structureType As Type) As Object
            Return RealMarshal.PtrToStructure(ptr, structureType)
        End Function

        Public Shared Sub StructureToPtr([structure] As Object, ptr As IntPtr, fDeleteOld As Boolean)
            RealMarshal.StructureToPtr([structure], ptr, fDeleteOld)
        End Sub

        Public Shared Sub WriteInt32(ptr As IntPtr, val As Integer)
            RealMarshal.WriteInt32(ptr, val)
        End Sub

        Public Shared Function GetLastWin32Error() As Integer
            Return RealMarshal.GetLastWin32Error()
        End Function

        Public Shared Function GetHRForException(e As Exception) As Integer
            Return RealMarshal.GetHRForException(e)
        End Function

    End Class

End Namespace
