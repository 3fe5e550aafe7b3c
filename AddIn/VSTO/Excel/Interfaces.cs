/*
 * Defines the wrapper contracts through which the add-in reaches the spreadsheet host's object
 * model: the application, workbooks, windows, sheets, ranges and their formatting, names,
 * hyperlinks, page setup and page breaks. Every contract extends IExcelObject, so each wrapper can
 * hand back the raw host object and has Release and Dispose of its own. Collection contracts offer
 * Count, an indexer and enumeration typed as wrapper interfaces. Objects returned by members are
 * wrappers too, except CommandBars, which is the Office core type. Optional parameters default to
 * null, and members typed dynamic or object are not checked by the compiler.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Teldetix.VSTO.Excel
{
    /// <summary>
    /// What every wrapper has, whatever object of the host it wraps.
    /// </summary>
    public interface IExcelObject
    {
        /// <summary>
        /// Returns the wrapped host object as object, so callers must cast it to the interop type
        /// they expect.
        /// </summary>
        object UnWrap();
        bool IsDisposed { get; }
        /// <summary>
        /// Release and Dispose are separate members; the Native wrappers take a releaseOnDispose
        /// flag in their constructors.
        /// </summary>
        void Release();
        void Dispose();
    }

    public interface ISheet : IExcelObject
    {
        void Activate();
    }

    public interface IWorksheet : ISheet
    {
        /// <summary>
        /// Cells and Rows return whole-sheet ranges, and Native.Worksheet builds Cell and Row by
        /// indexing into them.
        /// </summary>
        IRange Cells { get; }
        IRange Rows { get; }
        IApplication Application { get; }
        IWorkbook Parent { get; }
        string Name { get; set; }
        void Select(object Replace = null);
        IRange Range(string address);
        /// <summary>
        /// Takes the rows first and then the columns, not two corners. Native.Worksheet builds the
        /// range from the cells (firstRow, firstColumn) and (lastRow, lastColumn).
        /// </summary>
        IRange Range(int firstRow, int lastRow, int firstColumn, int lastColumn);
        IRange Cell(int row, int column);
        IRange Column(int column);
        IRange Row(int row);
    }

    public interface IWorkbook : IExcelObject
    {
        string Name { get; }
        void Close();
        void Activate();
    }

    public interface IWorkbooks : IExcelObject, IEnumerable<IWorkbook>
    {
        int Count { get; }
        /// <summary>
        /// Template defaults to null, so Add() needs no argument.
        /// </summary>
        IWorkbook Add(object Template = null);
    }

    public interface IWindow : IExcelObject
    {
        IRange RangeSelection { get; }
    }

    public interface IWindows : IExcelObject, IEnumerable<IWindow>
    {
        int Count { get; }
    }

    public interface IAreas : IExcelObject, IEnumerable<IRange>
    {
        int Count { get; }
        IRange this[object Index] { get; }
    }

    public interface IBorder : IExcelObject
    {
        Color Color { get; set; }
        object ColorIndex { get; set; }
        XlLineStyle LineStyle { get; set; }
        XlBorderWeight Weight { get; set; }
        double TintAndShade { get; set; }
    }

    public interface IBorders : IExcelObject, IEnumerable<IBorder>
    {
        XlLineStyle LineStyle { get; set; }
        object Value { get; set; }
        /// <summary>
        /// The indexer picks one border by XlBordersIndex, such as xlEdgeTop.
        /// </summary>
        IBorder this[XlBordersIndex Index] { get; }
    }

    public interface ICharacters : IExcelObject
    {
        int Count { get; }
        IFont Font { get; }
        string Text { get; set; }
    }

    public interface IDialog : IExcelObject
    {
        /// <summary>
        /// Thirty optional arguments, all null by default, so a call passes only those it needs.
        /// </summary>
        bool Show(object Arg1 = null, object Arg2 = null, object Arg3 = null, object Arg4 = null, object Arg5 = null, object Arg6 = null, object Arg7 = null, object Arg8 = null, object Arg9 = null, object Arg10 = null, object Arg11 = null, object Arg12 = null, object Arg13 = null, object Arg14 = null, object Arg15 = null, object Arg16 = null, object Arg17 = null, object Arg18 = null, object Arg19 = null, object Arg20 = null, object Arg21 = null, object Arg22 = null, object Arg23 = null, object Arg24 = null, object Arg25 = null, object Arg26 = null, object Arg27 = null, object Arg28 = null, object Arg29 = null, object Arg30 = null);
    }

    public interface IDialogs : IExcelObject, IEnumerable<IDialog>
    {
        int Count { get; }
        IDialog this[object Index] { get; }
    }

    public interface IFont : IExcelObject
    {
        bool Bold { get; set; }
        Color Color { get; set; }
        object ColorIndex { get; set; }
        bool Italic { get; set; }
        bool Underline { get; set; }
        string Name { get; set; }
        bool OutlineFont { get; set; }
        bool Shadow { get; set; }
        double Size { get; set; }
        bool Strikethrough { get; set; }
        bool Subscript { get; set; }
        bool Superscript { get; set; }
    }

    public interface IApplication : IExcelObject
    {
        IRange ActiveCell { get; }
        IWorksheet ActiveSheet { get; }
        IWindow ActiveWindow { get; }
        IWorkbook ActiveWorkbook { get; }
        /// <summary>
        /// Not wrapped: this member returns the Office core CommandBars type directly.
        /// </summary>
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        XlMousePointer Cursor { get; set; }
        bool DisplayAlerts { get; set; }
        string Version { get; }
        bool Interactive { get; set; }
        IDialogs Dialogs { get; }
        IRange Selection { get; }
        IWorkbook ThisWorkbook { get; }
        IWorkbooks Workbooks { get; }
        /// <summary>
        /// Calculation and CutCopyMode are read-only in this contract.
        /// </summary>
        XlCalculation Calculation { get; }
        XlCutCopyMode CutCopyMode { get; }
        bool ScreenUpdating { get; set; }
        /// <summary>
        /// The main window handle as an int. It can be turned into an IntPtr for
        /// WinApi.SetForegroundWindow.
        /// </summary>
        int Hwnd { get; }
        /// <summary>
        /// Union and Intersect take and return wrappers, like the rest of the contract.
        /// </summary>
        IRange Union(IRange arg1, IRange arg2);
        void OnKey(string key, string procedure = null);
        event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        event AppEvents_NewWorkbookEventHandler NewWorkbook;
        event AppEvents_WindowActivateEventHandler WindowActivate;
        bool Ready { get; }
        IRange Intersect(IRange arg1, IRange arg2);
        object ActiveProtectedViewWindow { get; }
        void Quit();
        /// <summary>
        /// Every argument may be left out; filterIndex is int? so it can stay null like the others.
        /// </summary>
        string GetSaveAsFilename(string initialFilename = null, string fileFilter = null, int? filterIndex = null, string title = null, string buttonText = null);
        bool Visible { get; set; }
        IWindows Windows { get; }
        /// <summary>
        /// ILanguageSettings exposes GetLanguageID over the Office core MsoAppLanguageID.
        /// </summary>
        ILanguageSettings LanguageSettings { get; }
        bool EnableMacroAnimations { get; set; }
    }

    public interface INames : IExcelObject, IEnumerable<IName>
    {
        void Clear();
        int Count { get; }
        /// <summary>
        /// With exactly three arguments C# picks this overload over the long one, since it needs no
        /// defaults filled in.
        /// </summary>
        IName Add(object name, object refersTo, object visible);
        IName Add(object name = null, object refersTo = null, object visible = null, object macroType = null, object shortcutKey = null, object category = null, object nameLocal = null, object refersToLocal = null, object categoryLocal = null, object refersToR1C1 = null, object refersToR1C1Local = null);
        IName GetItem(object index = null, object indexLocal = null, object refersTo = null);
        /// <summary>
        /// The indexer takes a single index, while GetItem also accepts a local name or a
        /// reference.
        /// </summary>
        IName this[object index] { get; }
    }

    public interface IRange : IExcelObject, IEnumerable<IRange>
    {
        IAreas Areas { get; }
        IBorders Borders { get; }
        IRange Cells { get; }
        int Column { get; }
        IRange Columns { get; }
        double ColumnWidth { get; set; }
        string AddressLocal { get; }
        int Count { get; }
        IRange EntireColumn { get; }
        IRange EntireRow { get; }
        IFont Font { get; }
        /// <summary>
        /// Formula, FormulaR1C1Local, the alignments and Value are dynamic, so mistakes in what is
        /// read or assigned only show at run time.
        /// </summary>
        dynamic Formula { get; set; }
        string FormulaR1C1 { get; set; }
        dynamic FormulaR1C1Local { get; set; }
        bool HasFormula { get; }
        bool Hidden { get; set; }
        dynamic HorizontalAlignment { get; set; }
        int IndentLevel { get; set; }
        IInterior Interior { get; }
        IRange MergeArea { get; }
        bool MergeCells { get; set; }
        string NumberFormat { get; set; }
        int Row { get; }
        IRange Rows { get; }
        IStyle Style { get; set; }
        string Text { get; }
        dynamic VerticalAlignment { get; set; }
        IWorksheet Worksheet { get; }
        /// <summary>
        /// WrapText is the only nullable flag in this contract.
        /// </summary>
        bool? WrapText { get; set; }
        IFormatConditions FormatConditions { get; }
        object Activate();
        object AutoFit();
        /// <summary>
        /// BorderAround has an overload without a weight for callers that set only the line style.
        /// </summary>
        object BorderAround(XlLineStyle LineStyle);
        object BorderAround(XlLineStyle LineStyle, XlBorderWeight Weight);
        ICharacters Characters { get; }
        ICharacters GetCharacters(object Start = null, object Length = null);
        bool Clear();
        object Copy(object Destination = null);
        object Cut();
        object Cut(object Destination);
        object Delete();
        object Delete(object Shift);
        object FillRight();
        object Insert(dynamic Shift);
        void Merge(object Across = null);
        void UnMerge();
        object Select();
        IRange SpecialCells(XlCellType Type, object Value = null);
        /// <summary>
        /// Every argument has a default: paste all, no operation, no skipping of blanks and no
        /// transposing.
        /// </summary>
        object PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, bool SkipBlanks = false, bool Transpose = false);
        /// <summary>
        /// Both indexes are optional and dynamic. Native.Worksheet uses Cells[row, column] for a
        /// cell, and Rows[row] or a Columns range with one index for a whole row or column.
        /// </summary>
        IRange this[dynamic RowIndex = null, dynamic ColumnIndex = null] { get; set; }
        dynamic Value { get; set; }
    }

    public interface IFormatCondition : IExcelObject
    {
        IInterior Interior { get; }
        IFont Font { get; }
        string Text { get; set; }
        void Delete();
        /// <summary>
        /// Type and Operator come back as plain int, though Modify and Add take
        /// XlFormatConditionType.
        /// </summary>
        int Type { get; }
        int Operator { get; }
        string Formula1 { get; }
        string Formula2 { get; }
        IRange AppliesTo { get; }
        void ModifyAppliesToRange(IRange Range);
        void Modify(XlFormatConditionType Type, object Operator = null, string Formula1 = null, string Formula2 = null);
    }

    public interface IFormatConditions : IExcelObject, IEnumerable<IFormatCondition>
    {
        IFormatCondition this[object Index] { get; }
        int Count { get; }
        IFormatCondition Add(XlFormatConditionType Type, object Operator, object Formula1);
        /// <summary>
        /// As with INames, a call with exactly three arguments binds to the short Add.
        /// </summary>
        IFormatCondition Add(XlFormatConditionType Type, object Operator = null, object Formula1 = null, object Formula2 = null, object String = null, object TextOperator = null, object DateOperator = null, object ScopeType = null);
    }

    public interface IHPageBreak : IExcelObject
    {
        XlPageBreak Type { get; set; }
        XlPageBreakExtent Extent { get; }
        IRange Location { get; set; }
        void Delete();
        void DragOff(XlDirection direction, int regionIndex);
    }

    /// <summary>
    /// Only the non-generic IEnumerable, so foreach yields object and each item must be cast to
    /// IHPageBreak.
    /// </summary>
    public interface IHPageBreaks : IExcelObject, IEnumerable
    {
        int Count { get; }
        IHPageBreak this[object index] { get; }
        /// <summary>
        /// GetItem takes an int, while the indexer takes object.
        /// </summary>
        IHPageBreak GetItem(int index);
        IHPageBreak Add(IRange before);
    }

    public interface IHyperlink : IExcelObject
    {
        IRange Range { get; }
        string Address { get; set; }
        string EmailSubject { get; set; }
        string Name { get; }
        string ScreenTip { get; set; }
        string SubAddress { get; set; }
        string TextToDisplay { get; set; }
        int Type { get; }
        void Delete();
        void AddToFavorites();
        void CreateNewDocument(string Filename, bool EditNow, bool Overwrite);
        /// <summary>
        /// Only NewWindow has a non-null default, false.
        /// </summary>
        void Follow(bool NewWindow = false, object AddHistory = null, object ExtraInfo = null, object Method = null, string HeaderInfo = null);
    }

    public interface IHyperlinks : IExcelObject, IEnumerable<IHyperlink>
    {
        void Clear();
        void Delete();
        int Count { get; }
        /// <summary>
        /// Anchor and Address are required; the rest may be left out.
        /// </summary>
        IHyperlink Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null);
        IHyperlink GetItem(object index);
        IHyperlink this[object index] { get; }
    }

    public interface IInterior : IExcelObject
    {
        Color Color { get; set; }
        /// <summary>
        /// ColorIndex is dynamic here, while IBorder and IFont declare it as object.
        /// </summary>
        dynamic ColorIndex { get; set; }
        XlPattern Pattern { get; set; }
    }

    public interface ILanguageSettings : IExcelObject
    {
        XlPattern Pattern { get; set; }
        int GetLanguageID(MsoAppLanguageID id);
    }

    public interface IName : IExcelObject
    {
        string Name { get; set; }
        /// <summary>
        /// RefersTo is dynamic, while RefersToRange returns a wrapped range.
        /// </summary>
        dynamic RefersTo { get; set; }
        bool Visible { get; set; }
        IRange RefersToRange { get; }
        void Delete();
    }

    public interface IPageSetup : IExcelObject
    {
        string CenterFooter { get; set; }
        string CenterHeader { get; set; }
        string LeftFooter { get; set; }
        string LeftHeader { get; set; }
        XlOrder Order { get; set; }
        XlPageOrientation Orientation { get; set; }
        string PrintTitleColumns { get; set; }
        string PrintTitleRows { get; set; }
        bool PrintGridlines { get; set; }
        string RightFooter { get; set; }
        string RightHeader { get; set; }
        dynamic Zoom { get; set; }
    }

    public interface IRanges : IExcelObject, IEnumerable<IRange>
    {
        /// <summary>
        /// Read-only collection: an indexer and Count, with no Add.
        /// </summary>
        IRange this[object Index] { get; }
        int Count { get; }
    }

    public interface IStyle : IExcelObject
    {
        IFont Font { get; }
    }
}
