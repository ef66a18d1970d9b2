' Stand-in for the Excel host: the enumerations of Microsoft.Office.Interop.Excel that the callers use,
' with the numeric values of the Excel type library.
Namespace Microsoft.Office.Interop.Excel

    Public Enum XlBordersIndex
        xlEdgeLeft = 7
        xlEdgeTop = 8
        xlEdgeBottom = 9
        xlEdgeRight = 10
    End Enum

    Public Enum XlBorderWeight
        xlHairline = 1
        xlThin = 2
        xlMedium = -4138
        xlThick = 4
    End Enum

    Public Enum XlBuiltInDialog
        xlDialogSortSpecial = 192
    End Enum

    Public Enum XlCalculation
        xlCalculationAutomatic = -4105
        xlCalculationManual = -4135
    End Enum

    Public Enum XlCalculationState
        xlDone = 0
        xlCalculating = 1
    End Enum

    Public Enum XlColorIndex
        xlColorIndexAutomatic = -4105
    End Enum

    Public Enum XlConsolidationFunction
        xlAverage = -4106
        xlCount = -4112
        xlMax = -4136
        xlMin = -4139
        xlSum = -4157
        xlUnknown = 1000
    End Enum

    Public Enum XlCopyPictureFormat
        xlBitmap = 2
    End Enum

    Public Enum XlDirection
        xlDown = -4121
        xlToLeft = -4159
        xlToRight = -4161
        xlUp = -4162
    End Enum

    Public Enum XlFileFormat
        xlWorkbookNormal = -4143
        xlExcel12 = 50
        xlOpenXMLWorkbook = 51
        xlOpenXMLWorkbookMacroEnabled = 52
    End Enum

    Public Enum XlInsertShiftDirection
        xlShiftDown = -4121
        xlShiftToRight = -4161
    End Enum

    Public Enum XlLayoutRowType
        xlTabularRow = 1
    End Enum

    Public Enum XlLineStyle
        xlContinuous = 1
        xlDash = -4115
        xlDot = -4118
        xlLineStyleNone = -4142
    End Enum

    Public Enum XlLinkType
        xlLinkTypeExcelLinks = 1
    End Enum

    Public Enum XlMousePointer
        xlDefault = -4143
        xlWait = 2
    End Enum

    Public Enum XlPasteSpecialOperation
        xlPasteSpecialOperationNone = -4142
    End Enum

    Public Enum XlPasteType
        xlPasteAll = -4104
        xlPasteColumnWidths = 8
        xlPasteComments = -4144
        xlPasteFormats = -4122
        xlPasteFormulas = -4123
        xlPasteValidation = 6
        xlPasteValues = -4163
    End Enum

    Public Enum XlPattern
        xlPatternNone = -4142
    End Enum

    Public Enum XlPictureAppearance
        xlScreen = 1
    End Enum

    Public Enum XlPivotCellType
        xlPivotCellValue = 0
        xlPivotCellPivotItem = 1
        xlPivotCellGrandTotal = 3
        xlPivotCellDataField = 4
        xlPivotCellPivotField = 5
        xlPivotCellPageFieldItem = 6
        xlPivotCellBlankCell = 9
    End Enum

    Public Enum XlPivotFieldOrientation
        xlHidden = 0
        xlRowField = 1
        xlColumnField = 2
        xlPageField = 3
        xlDataField = 4
    End Enum

    Public Enum XlPivotTableMissingItems
        xlMissingItemsNone = 0
    End Enum

    Public Enum XlPivotTableSourceType
        xlDatabase = 1
        xlExternal = 2
    End Enum

    Public Enum XlPivotTableVersionList
        xlPivotTableVersion14 = 4
    End Enum

    Public Enum XlReferenceStyle
        xlA1 = 1
        xlR1C1 = -4150
    End Enum

    Public Enum XlRunAutoMacro
        xlAutoOpen = 1
        xlAutoClose = 2
    End Enum

    Public Enum XlSaveAsAccessMode
        xlNoChange = 1
    End Enum

    Public Enum XlSearchDirection
        xlNext = 1
        xlPrevious = 2
    End Enum

    Public Enum XlSheetType
        xlWorksheet = -4167
    End Enum

    Public Enum XlSheetVisibility
        xlSheetHidden = 0
        xlSheetVisible = -1
    End Enum

    Public Enum XlUnderlineStyle
        xlUnderlineStyleNone = -4142
    End Enum

    Public Enum XlWindowState
        xlMaximized = -4137
        xlMinimized = -4140
        xlNormal = -4143
    End Enum

End Namespace
