' Stand-in for the Excel host: the window handle under each spelling that late-bound callers use.
' They read it through reflection as Hwnd, hwnd, hWnd and HWnd; Excel's IDispatch ignores case,
' reflection does not, and a VB class cannot hold names that differ in case only, so each class of
' this chain adds one spelling. There is no Excel window under this stand-in: the handle is 0 unless
' a host example sets Application.Hwnd to a window of its own.
Namespace Microsoft.Office.Interop.Excel

    Public MustInherit Class HandleNames1
        Friend HandleValue As Integer

        Protected Overridable Function Handle() As Integer
            Return HandleValue
        End Function

        Public ReadOnly Property Hwnd As Integer
            Get
                Return Handle()
            End Get
        End Property
    End Class

    Public MustInherit Class HandleNames2
        Inherits HandleNames1
        Public Shadows ReadOnly Property hwnd As Integer
            Get
                Return Handle()
            End Get
        End Property
    End Class

    Public MustInherit Class HandleNames3
        Inherits HandleNames2
        Public Shadows ReadOnly Property hWnd As Integer
            Get
                Return Handle()
            End Get
        End Property
    End Class

    Public MustInherit Class HandleNames
        Inherits HandleNames3
        Public Shadows ReadOnly Property HWnd As Integer
            Get
                Return Handle()
            End Get
        End Property
    End Class

End Namespace
