/*
 * Mirrors the host enumerations used by the wrapper interfaces. Each member carries the host's own
 * value, so it can be cast to an integer and passed on unchanged. Only the members the add-in uses
 * are declared, which is why the values are sparse, some are negative and unrelated enums share a
 * value. The three delegates give the application events signatures in terms of the wrapper
 * interfaces, so handlers receive IWorkbook and IWindow instead of interop objects.
 */
namespace Teldetix.VSTO.Excel
{
    // The values are the spreadsheet program's own constants, passed to it as they are.

    public enum XlLineStyle
    {
        /// <summary>
        /// Every value is written out. A new member needs the host's value, because automatic
        /// numbering would send the wrong constant.
        /// </summary>
        xlContinuous = 1, xlDash = -4115, xlDashDot = 4, xlDashDotDot = 5, xlDot = -4118, xlDouble = -4119,
        xlSlantDashDot = 13, xlLineStyleNone = -4142
    }

    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }

    public enum XlBordersIndex
    {
        xlDiagonalDown = 5, xlDiagonalUp = 6, xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10,
        xlInsideVertical = 11, xlInsideHorizontal = 12
    }

    public enum XlMousePointer { xlDefault = -4143, xlNorthwestArrow = 1, xlWait = 2, xlIBeam = 3 }

    /// <summary>
    /// These are the same numbers as the automatic and manual members of XlPageBreak, and only the
    /// enum type tells them apart.
    /// </summary>
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }

    public enum XlCutCopyMode { xlCopy = 1, xlCut = 2 }

    public enum XlCellType
    {
        xlCellTypeBlanks = 4, xlCellTypeConstants = 2, xlCellTypeFormulas = -4123, xlCellTypeLastCell = 11,
        xlCellTypeComments = -4144, xlCellTypeVisible = 12
    }

    public enum XlPasteType
    {
        /// <summary>
        /// xlPasteFormulas shares its value with xlCellTypeFormulas. The types differ, so the two
        /// cannot be mixed without a cast.
        /// </summary>
        xlPasteAll = -4104, xlPasteFormulas = -4123, xlPasteValues = -4163, xlPasteFormats = -4122,
        xlPasteComments = -4144, xlPasteValidation = 6, xlPasteAllExceptBorders = 7, xlPasteColumnWidths = 8
    }

    public enum XlPasteSpecialOperation
    {
        xlPasteSpecialOperationNone = -4142, xlPasteSpecialOperationAdd = 2, xlPasteSpecialOperationSubtract = 3,
        xlPasteSpecialOperationMultiply = 4, xlPasteSpecialOperationDivide = 5
    }

    public enum XlSheetType { xlWorksheet = -4167, xlChart = -4109, xlDialogSheet = -4116 }

    public enum XlPageBreak { xlPageBreakAutomatic = -4105, xlPageBreakManual = -4135, xlPageBreakNone = -4142 }

    public enum XlPageBreakExtent { xlPageBreakFull = 1, xlPageBreakPartial = 2 }

    public enum XlDirection { xlDown = -4121, xlToLeft = -4159, xlToRight = -4161, xlUp = -4162 }

    public enum XlFormatConditionType
    {
        xlCellValue = 1, xlExpression = 2, xlColorScale = 3, xlDatabar = 4, xlTop10 = 5, xlIconSets = 6,
        xlUniqueValues = 8, xlTextString = 9, xlBlanksCondition = 10, xlTimePeriod = 11,
        xlAboveAverageCondition = 12, xlNoBlanksCondition = 13, xlErrorsCondition = 16, xlNoErrorsCondition = 17
    }

    public enum XlPattern
    {
        xlPatternAutomatic = -4105, xlPatternChecker = 9, xlPatternCrissCross = 16, xlPatternDown = -4121,
        xlPatternGray16 = 17, xlPatternGray25 = -4124, xlPatternGray50 = -4125, xlPatternGray75 = -4126,
        xlPatternGray8 = 18, xlPatternGrid = 15, xlPatternHorizontal = -4128, xlPatternLightDown = 13,
        xlPatternLightHorizontal = 11, xlPatternLightUp = 14, xlPatternLightVertical = 12, xlPatternNone = -4142,
        xlPatternSemiGray75 = 10, xlPatternSolid = 1, xlPatternUp = -4162, xlPatternVertical = -4166
    }

    public enum XlOrder { xlDownThenOver = 1, xlOverThenDown = 2 }

    public enum XlPageOrientation { xlPortrait = 1, xlLandscape = 2 }

    public enum XlBuiltInDialog { xlDialogSort = 39 }

    /// <summary>
    /// Handlers receive the workbook already wrapped as IWorkbook.
    /// </summary>
    public delegate void AppEvents_WorkbookOpenEventHandler(IWorkbook Wb);

    public delegate void AppEvents_NewWorkbookEventHandler(IWorkbook Wb);

    /// <summary>
    /// Carries both the workbook and the window that became active.
    /// </summary>
    public delegate void AppEvents_WindowActivateEventHandler(IWorkbook Wb, IWindow Wn);
}
