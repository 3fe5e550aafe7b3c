/*
 * Declares the .NET event view of Excel's application-level COM event source, so add-in code can
 * subscribe with ordinary += and -= to application, window, workbook and sheet events. Each event
 * is typed by a delegate. Most of these delegates come from the Excel primary interop assembly
 * through the Excel alias. A few unqualified ones resolve to delegate types declared in this
 * namespace hierarchy, so their signatures are set there rather than by the interop assembly.
 */
namespace Teldetix.VSTO.Excel.Native.Interop
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// TypeLibType 16 is TypeLibTypeFlags.FHidden, and ComVisible(false) keeps the interface out of
    /// what is exported to COM. ComEventInterface ties each event here to the AppEvents source
    /// interface named in the attribute.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType((short)16)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ComEventInterface(typeof(AppEvents), null)]
    public interface AppEvents_Event
    {
        event Excel.AppEvents_AfterCalculateEventHandler AfterCalculate;

        /// <summary>
        /// NewWorkbook uses an unqualified delegate, so changing that local delegate's signature
        /// changes what handlers must accept. The same holds for SheetActivate, SheetChange,
        /// SheetDeactivate, WindowActivate and WorkbookOpen below.
        /// </summary>
        event AppEvents_NewWorkbookEventHandler NewWorkbook;

        /// <summary>
        /// The ProtectedViewWindow events concern windows opened in Protected View, and they are
        /// raised separately from the Window events further down.
        /// </summary>
        event Excel.AppEvents_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;

        event Excel.AppEvents_ProtectedViewWindowBeforeCloseEventHandler ProtectedViewWindowBeforeClose;

        event Excel.AppEvents_ProtectedViewWindowBeforeEditEventHandler ProtectedViewWindowBeforeEdit;

        event Excel.AppEvents_ProtectedViewWindowDeactivateEventHandler ProtectedViewWindowDeactivate;

        event Excel.AppEvents_ProtectedViewWindowOpenEventHandler ProtectedViewWindowOpen;

        event Excel.AppEvents_ProtectedViewWindowResizeEventHandler ProtectedViewWindowResize;

        event AppEvents_SheetActivateEventHandler SheetActivate;

        event Excel.AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;

        event Excel.AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;

        event Excel.AppEvents_SheetCalculateEventHandler SheetCalculate;

        event AppEvents_SheetChangeEventHandler SheetChange;

        event AppEvents_SheetDeactivateEventHandler SheetDeactivate;

        event Excel.AppEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;

        /// <summary>
        /// These sheet pivot table events are raised at application level, so a handler receives
        /// changes from pivot tables in any open workbook.
        /// </summary>
        event Excel.AppEvents_SheetPivotTableAfterValueChangeEventHandler SheetPivotTableAfterValueChange;

        event Excel.AppEvents_SheetPivotTableBeforeAllocateChangesEventHandler SheetPivotTableBeforeAllocateChanges;

        event Excel.AppEvents_SheetPivotTableBeforeCommitChangesEventHandler SheetPivotTableBeforeCommitChanges;

        event Excel.AppEvents_SheetPivotTableBeforeDiscardChangesEventHandler SheetPivotTableBeforeDiscardChanges;

        event Excel.AppEvents_SheetPivotTableUpdateEventHandler SheetPivotTableUpdate;

        event Excel.AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        event AppEvents_WindowActivateEventHandler WindowActivate;

        event Excel.AppEvents_WindowDeactivateEventHandler WindowDeactivate;

        event Excel.AppEvents_WindowResizeEventHandler WindowResize;

        /// <summary>
        /// Each Workbook-prefixed event has a counterpart in WorkbookEvents with the same name
        /// minus the prefix. Here they are raised by the application, so one subscription covers
        /// every open workbook.
        /// </summary>
        event Excel.AppEvents_WorkbookActivateEventHandler WorkbookActivate;

        event Excel.AppEvents_WorkbookAddinInstallEventHandler WorkbookAddinInstall;

        event Excel.AppEvents_WorkbookAddinUninstallEventHandler WorkbookAddinUninstall;

        event Excel.AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;

        event Excel.AppEvents_WorkbookAfterXmlExportEventHandler WorkbookAfterXmlExport;

        event Excel.AppEvents_WorkbookAfterXmlImportEventHandler WorkbookAfterXmlImport;

        event Excel.AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

        event Excel.AppEvents_WorkbookBeforePrintEventHandler WorkbookBeforePrint;

        event Excel.AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;

        event Excel.AppEvents_WorkbookBeforeXmlExportEventHandler WorkbookBeforeXmlExport;

        event Excel.AppEvents_WorkbookBeforeXmlImportEventHandler WorkbookBeforeXmlImport;

        event Excel.AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;

        event Excel.AppEvents_WorkbookNewChartEventHandler WorkbookNewChart;

        event Excel.AppEvents_WorkbookNewSheetEventHandler WorkbookNewSheet;

        event AppEvents_WorkbookOpenEventHandler WorkbookOpen;

        event Excel.AppEvents_WorkbookPivotTableCloseConnectionEventHandler WorkbookPivotTableCloseConnection;

        event Excel.AppEvents_WorkbookPivotTableOpenConnectionEventHandler WorkbookPivotTableOpenConnection;

        event Excel.AppEvents_WorkbookRowsetCompleteEventHandler WorkbookRowsetComplete;

        event Excel.AppEvents_WorkbookSyncEventHandler WorkbookSync;
    }
}
