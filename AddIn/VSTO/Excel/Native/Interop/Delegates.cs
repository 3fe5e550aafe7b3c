/*
 * Delegate types that mirror the signatures of Excel's application, worksheet and workbook events,
 * plus the dispatch source interface that Excel calls by DispId when application events fire. Each
 * handler must match its delegate's parameters exactly, including ref parameters.
 */
using System.Runtime.InteropServices;

namespace Teldetix.VSTO.Excel.Native.Interop
{
    using Excel = Microsoft.Office.Interop.Excel;

    // Handler types with the signatures of the dispatch methods they are bound to.

    public delegate void AppEvents_NewWorkbookEventHandler(Excel.Workbook Wb);

    /// <summary>
    /// Sh is typed object because the activated sheet may be a worksheet or a chart sheet.
    /// </summary>
    public delegate void AppEvents_SheetActivateEventHandler(object Sh);

    public delegate void AppEvents_SheetChangeEventHandler(object Sh, Excel.Range Target);

    public delegate void AppEvents_SheetDeactivateEventHandler(object Sh);

    public delegate void AppEvents_WindowActivateEventHandler(Excel.Workbook Wb, Excel.Window Wn);

    public delegate void AppEvents_WorkbookOpenEventHandler(Excel.Workbook Wb);

    public delegate void DocEvents_ActivateEventHandler();

    public delegate void DocEvents_CalculateEventHandler();

    public delegate void DocEvents_ChangeEventHandler(Excel.Range Target);

    public delegate void WorkbookEvents_ActivateEventHandler();

    /// <summary>
    /// Setting Cancel to true inside the handler stops the workbook from closing.
    /// </summary>
    public delegate void WorkbookEvents_BeforeCloseEventHandler(ref bool Cancel);

    /// <summary>
    /// SaveAsUI is true when Excel will show the Save As dialog, and setting Cancel to true stops
    /// the save.
    /// </summary>
    public delegate void WorkbookEvents_BeforeSaveEventHandler(bool SaveAsUI, ref bool Cancel);

    public delegate void WorkbookEvents_DeactivateEventHandler();

    public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);

    /// <summary>
    /// Dispatch source interface for application events, the connection point that
    /// AppEvents_Event binds to; each method carries the DispId the host fires it by.
    /// </summary>
    [Guid("00024413-0000-0000-C000-000000000046")]
    [TypeLibType((short)4112)]
    [InterfaceType((short)2)]
    public interface AppEvents
    {
        /// <summary>
        /// Excel invokes these members by DispId, not by name, so renaming a method is harmless but
        /// changing its DispId breaks the binding.
        /// </summary>
        [DispId(1556)]
        void WindowActivate(Excel.Workbook Wb, Excel.Window Wn);

        [DispId(1561)]
        void SheetActivate(object Sh);

        [DispId(1562)]
        void SheetDeactivate(object Sh);

        [DispId(1564)]
        void SheetChange(object Sh, Excel.Range Target);

        [DispId(1565)]
        void NewWorkbook(Excel.Workbook Wb);

        [DispId(1567)]
        void WorkbookOpen(Excel.Workbook Wb);
    }
}
