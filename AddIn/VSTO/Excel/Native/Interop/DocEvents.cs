/*
 * Defines the worksheet-level COM event source and its .NET event view. DocEvents lists the
 * dispatch methods Excel calls on a sheet's event sink, and DocEvents_Event exposes one same-named
 * event for each of its 14 methods so handlers attach with += and -=. Range and Hyperlink are
 * unqualified here and resolve to types in this namespace hierarchy, while PivotTable comes from
 * the Excel interop alias.
 */
using System;
using System.Runtime.InteropServices;

namespace Teldetix.VSTO.Excel.Native.Interop
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// The Guid identifies the source interface Excel connects to. TypeLibType 4112 is
    /// FDispatchable plus FHidden, and InterfaceType 2 means IDispatch only, so Excel reaches these
    /// methods through Invoke with a dispatch id rather than through a vtable.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00024411-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeLibType((short)4112)]
    [System.Runtime.InteropServices.InterfaceType((short)2)]
    public interface DocEvents
    {
        /// <summary>
        /// The DispId, not the method name or its position, decides which method an incoming Invoke
        /// lands on. Activate uses 304 both here and in WorkbookEvents because ids only need to be
        /// unique within one interface.
        /// </summary>
        [DispId(304)]
        void Activate();

        /// <summary>
        /// Cancel is passed by reference so that a value the handler writes reaches Excel, which
        /// can then skip its default double-click action.
        /// </summary>
        [DispId(1537)]
        void BeforeDoubleClick(Range Target, ref bool Cancel);

        [DispId(1534)]
        void BeforeRightClick(Range Target, ref bool Cancel);

        [DispId(279)]
        void Calculate();

        [DispId(1545)]
        void Change(Range Target);

        [DispId(1530)]
        void Deactivate();

        [DispId(1470)]
        void FollowHyperlink(Hyperlink Target);

        [DispId(2886)]
        void PivotTableAfterValueChange(
            Excel.PivotTable TargetPivotTable,
            Range TargetRange);

        [DispId(2889)]
        void PivotTableBeforeAllocateChanges(
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd,
            ref bool Cancel);

        [DispId(2892)]
        void PivotTableBeforeCommitChanges(
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd,
            ref bool Cancel);

        /// <summary>
        /// Unlike the allocate and commit variants above, the discard variant takes no Cancel, so
        /// its handlers have nothing to write back.
        /// </summary>
        [DispId(2893)]
        void PivotTableBeforeDiscardChanges(
            Excel.PivotTable TargetPivotTable,
            int ValueChangeStart,
            int ValueChangeEnd);

        [DispId(2894)]
        void PivotTableChangeSync(Excel.PivotTable Target);

        [DispId(2156)]
        void PivotTableUpdate(Excel.PivotTable Target);

        [DispId(1543)]
        void SelectionChange(Range Target);
    }

    /// <summary>
    /// This interface is hidden, not COM-visible, and bound to DocEvents. Activate, Calculate and
    /// Change use unqualified delegates from this namespace hierarchy; the rest use the Excel
    /// interop delegates.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType((short)16)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ComEventInterface(typeof(DocEvents), null)]
    public interface DocEvents_Event
    {
        event DocEvents_ActivateEventHandler Activate;

        event Excel.DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;

        event Excel.DocEvents_BeforeRightClickEventHandler BeforeRightClick;

        event DocEvents_CalculateEventHandler Calculate;

        event DocEvents_ChangeEventHandler Change;

        event Excel.DocEvents_DeactivateEventHandler Deactivate;

        event Excel.DocEvents_FollowHyperlinkEventHandler FollowHyperlink;

        event Excel.DocEvents_PivotTableAfterValueChangeEventHandler PivotTableAfterValueChange;

        event Excel.DocEvents_PivotTableBeforeAllocateChangesEventHandler PivotTableBeforeAllocateChanges;

        event Excel.DocEvents_PivotTableBeforeCommitChangesEventHandler PivotTableBeforeCommitChanges;

        event Excel.DocEvents_PivotTableBeforeDiscardChangesEventHandler PivotTableBeforeDiscardChanges;

        event Excel.DocEvents_PivotTableChangeSyncEventHandler PivotTableChangeSync;

        event Excel.DocEvents_PivotTableUpdateEventHandler PivotTableUpdate;

        event Excel.DocEvents_SelectionChangeEventHandler SelectionChange;
    }
}
