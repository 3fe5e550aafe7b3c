/*
 * Defines the workbook-level COM event source and its .NET event view. WorkbookEvents lists the
 * dispatch methods Excel invokes on a workbook's event sink, covering the workbook itself, its
 * sheets and windows, XML map import and export, pivot table connections and sync.
 * WorkbookEvents_Event exposes one same-named event for each of its 36 methods, so handlers attach
 * with += and -=. The Sheet-prefixed members repeat the DocEvents worksheet events with a leading
 * sheet argument, so one workbook subscription sees events from every sheet in it.
 */
using System;
using System.Runtime.InteropServices;

namespace Teldetix.VSTO.Excel.Native.Interop
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// The Guid names the source interface Excel connects to. TypeLibType 4112 is FDispatchable
    /// plus FHidden, and InterfaceType 2 makes the interface IDispatch only, so each call arrives
    /// through Invoke carrying the DispId given below it.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00024412-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeLibType((short)4112)]
    [System.Runtime.InteropServices.InterfaceType((short)2)]
    public interface WorkbookEvents
    {
        /// <summary>
        /// Activate reuses 304 and Deactivate reuses 1530 from DocEvents, since ids only need to be
        /// unique within this interface. Changing any id here would stop it matching the id Excel
        /// sends for that event.
        /// </summary>
        [DispId(304)]
        void Activate();

        [DispId(1552)]
        void AddinInstall();

        [DispId(1553)]
        void AddinUninstall();

        /// <summary>
        /// Success is a by-value bool, unlike the ref Cancel parameters, so AfterSave only reports
        /// the outcome of a save that has already happened.
        /// </summary>
        [DispId(2900)]
        void AfterSave(bool Success);

        [DispId(2288)]
        void AfterXmlExport(Excel.XmlMap Map, string Url, Excel.XlXmlExportResult Result);

        [DispId(2285)]
        void AfterXmlImport(
            Excel.XmlMap Map,
            bool IsRefresh,
            Excel.XlXmlImportResult Result);

        /// <summary>
        /// BeforeClose, BeforePrint and BeforeSave take Cancel by reference. A handler that sets it
        /// to true writes the value back through the dispatch call, and Excel then skips the close,
        /// print or save.
        /// </summary>
        [DispId(1546)]
        void BeforeClose(ref bool Cancel);

        [DispId(1549)]
        void BeforePrint(ref bool Cancel);

        /// <summary>
        /// SaveAsUI comes before Cancel and is passed by value, so Cancel is the only argument a
        /// handler can change.
        /// </summary>
        [DispId(1547)]
        void BeforeSave(bool SaveAsUI, ref bool Cancel);

        [DispId(2287)]
        void BeforeXmlExport(Excel.XmlMap Map, string Url, ref bool Cancel);

        /// <summary>
        /// IsRefresh tells a refresh of an existing XML map import apart from a new import, and
        /// Cancel by reference lets the handler stop the import before it runs.
        /// </summary>
        [DispId(2283)]
        void BeforeXmlImport(
            Excel.XmlMap Map,
            string Url,
            bool IsRefresh,
            ref bool Cancel);

        [DispId(1530)]
        void Deactivate();

        [DispId(2901)]
        void NewChart(Excel.Chart Ch);

        /// <summary>
        /// NewSheet receives the sheet as object because it may be a worksheet or a chart sheet;
        /// handlers cast it to the type they expect.
        /// </summary>
        [DispId(1550)]
        void NewSheet(object Sh);

        [DispId(1923)]
        void Open();

        [DispId(2158)]
        void PivotTableCloseConnection(Excel.PivotTable Target);

        [DispId(2159)]
        void PivotTableOpenConnection(Excel.PivotTable Target);

        [DispId(2610)]
        void RowsetComplete(string Description, string Sheet, bool Success);

        /// <summary>
        /// The Sheet-prefixed methods take the sheet as object first, followed by the same
        /// arguments as the DocEvents method of the matching name. Here Range and Hyperlink come
        /// from the Excel interop alias instead of the unqualified types used there.
        /// </summary>
        [DispId(1561)]
        void SheetActivate(object Sh);

        [DispId(1559)]
        void SheetBeforeDoubleClick(object Sh, Excel.Range Target, ref bool Cancel);

        [DispId(1560)]
        void SheetBeforeRightClick(object Sh, Excel.Range Target, ref bool Cancel);

        [DispId(1563)]
        void SheetCalculate(object Sh);

        [DispId(1564)]
        void SheetChange(object Sh, Excel.Range Target);

        [DispId(1562)]
        void SheetDeactivate(object Sh);

        [DispId(1854)]
        void SheetFollowHyperlink(object Sh, Excel.Hyperlink Target);

        [DispId(2895)]
        void SheetPivotTableAfterValueChange(
            object Sh,
            Excel.PivotTable TargetPivotTable,
            Excel.Range TargetRange);

        /// <summary>
        /// As in DocEvents, the allocate and commit variants take Cancel by reference, while the
        /// discard variant below has no Cancel.
        /// </summary>
        [DispId(2896)]
        void SheetPivotTableBeforeAllocateChanges(
            object Sh,
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd,
            ref bool Cancel);

        [DispId(2897)]
        void SheetPivotTableBeforeCommitChanges(
            object Sh,
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd,
            ref bool Cancel);

        [DispId(2898)]
        void SheetPivotTableBeforeDiscardChanges(
            object Sh,
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd);

        [DispId(2899)]
        void SheetPivotTableChangeSync(object Sh, Excel.PivotTable Target);

        [DispId(2157)]
        void SheetPivotTableUpdate(object Sh, Excel.PivotTable Target);

        [DispId(1558)]
        void SheetSelectionChange(object Sh, Excel.Range Target);

        /// <summary>
        /// Sync receives an MsoSyncEventType from the shared Office core library rather than an
        /// Excel type.
        /// </summary>
        [DispId(2266)]
        void Sync(Microsoft.Office.Core.MsoSyncEventType SyncEventType);

        [DispId(1556)]
        void WindowActivate(Excel.Window Wn);

        [DispId(1557)]
        void WindowDeactivate(Excel.Window Wn);

        [DispId(1554)]
        void WindowResize(Excel.Window Wn);
    }

    /// <summary>
    /// This interface is hidden, not COM-visible, and bound to WorkbookEvents by ComEventInterface.
    /// Activate, BeforeClose, BeforeSave, Deactivate and SheetActivate use unqualified delegates
    /// from this namespace hierarchy; the rest use the Excel interop delegates.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType((short)16)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ComEventInterface(typeof(WorkbookEvents), null)]
    public interface WorkbookEvents_Event
    {
        event WorkbookEvents_ActivateEventHandler Activate;

        event Excel.WorkbookEvents_AddinInstallEventHandler AddinInstall;

        event Excel.WorkbookEvents_AddinUninstallEventHandler AddinUninstall;

        event Excel.WorkbookEvents_AfterSaveEventHandler AfterSave;

        event Excel.WorkbookEvents_AfterXmlExportEventHandler AfterXmlExport;

        event Excel.WorkbookEvents_AfterXmlImportEventHandler AfterXmlImport;

        /// <summary>
        /// BeforeClose and BeforeSave use local delegates, so their handler signatures, including
        /// how Cancel is handed back, are set by those delegate declarations rather than by the
        /// interop assembly.
        /// </summary>
        event WorkbookEvents_BeforeCloseEventHandler BeforeClose;

        event Excel.WorkbookEvents_BeforePrintEventHandler BeforePrint;

        event WorkbookEvents_BeforeSaveEventHandler BeforeSave;

        event Excel.WorkbookEvents_BeforeXmlExportEventHandler BeforeXmlExport;

        event Excel.WorkbookEvents_BeforeXmlImportEventHandler BeforeXmlImport;

        event WorkbookEvents_DeactivateEventHandler Deactivate;

        event Excel.WorkbookEvents_NewChartEventHandler NewChart;

        event Excel.WorkbookEvents_NewSheetEventHandler NewSheet;

        event Excel.WorkbookEvents_OpenEventHandler Open;

        event Excel.WorkbookEvents_PivotTableCloseConnectionEventHandler PivotTableCloseConnection;

        event Excel.WorkbookEvents_PivotTableOpenConnectionEventHandler PivotTableOpenConnection;

        event Excel.WorkbookEvents_RowsetCompleteEventHandler RowsetComplete;

        event WorkbookEvents_SheetActivateEventHandler SheetActivate;

        event Excel.WorkbookEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;

        event Excel.WorkbookEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;

        event Excel.WorkbookEvents_SheetCalculateEventHandler SheetCalculate;

        event Excel.WorkbookEvents_SheetChangeEventHandler SheetChange;

        event Excel.WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;

        event Excel.WorkbookEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;

        event Excel.WorkbookEvents_SheetPivotTableAfterValueChangeEventHandler SheetPivotTableAfterValueChange;

        event Excel.WorkbookEvents_SheetPivotTableBeforeAllocateChangesEventHandler SheetPivotTableBeforeAllocateChanges;

        event Excel.WorkbookEvents_SheetPivotTableBeforeCommitChangesEventHandler SheetPivotTableBeforeCommitChanges;

        event Excel.WorkbookEvents_SheetPivotTableBeforeDiscardChangesEventHandler SheetPivotTableBeforeDiscardChanges;

        event Excel.WorkbookEvents_SheetPivotTableChangeSyncEventHandler SheetPivotTableChangeSync;

        event Excel.WorkbookEvents_SheetPivotTableUpdateEventHandler SheetPivotTableUpdate;

        event Excel.WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        event Excel.WorkbookEvents_SyncEventHandler Sync;

        event Excel.WorkbookEvents_WindowActivateEventHandler WindowActivate;

        event Excel.WorkbookEvents_WindowDeactivateEventHandler WindowDeactivate;

        event Excel.WorkbookEvents_WindowResizeEventHandler WindowResize;
    }
}
