/*
 * Wraps Excel's COM objects (the application, defined names, ranges, sheets and vertical page
 * breaks) behind this library's interfaces. Each class passes its interop object and interop type
 * to the Wrapper base, then reaches Excel only by member name through GetProperty, SetProperty and
 * InvokeMethod, so the compiler never checks those names. Results that are themselves Excel
 * objects are cast with `as` to the interop type and passed to Wrapper.Wrap, which returns the
 * matching interface. That lets a caller walk from Application to Workbooks, Range or Font without
 * touching interop types. Collections enumerate through a GetEnumerator helper that takes a
 * per-element converter, and Application adapts three Excel events to wrapped handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Teldetix.VSTO.Excel.Native.Interop;

namespace Teldetix.VSTO.Excel.Native
{
    /// <summary>
    /// Application wrapper; it is the only class here that passes AppEvents_Event to the base,
    /// which its three events rely on when they attach handlers.
    /// </summary>
    public class Application : Wrapper, IApplication
    {
        /// <summary>
        /// Creates a fresh Excel instance through ApplicationClass instead of wrapping an existing
        /// one. Unlike the other constructor, it does not assign the inherited _Application member.
        /// </summary>
        public Application(bool releaseOnDispose = false) : base(new Microsoft.Office.Interop.Excel.ApplicationClass(),
            typeof(Microsoft.Office.Interop.Excel.Application), releaseOnDispose, typeof(AppEvents_Event))
        {
        }

        /// <summary>
        /// Wraps an application object supplied by the caller and stores this wrapper in the
        /// inherited _Application member.
        /// </summary>
        public Application(Microsoft.Office.Interop.Excel.Application item, bool releaseOnDispose = false) : base(item,
            typeof(Microsoft.Office.Interop.Excel.Application), releaseOnDispose, typeof(AppEvents_Event))
        {
            _Application = this;
        }

        public IRange ActiveCell
        {
            // The `as` cast turns any result that is not a Range into null before it reaches
            // Wrapper.Wrap.
            get { return Wrapper.Wrap(GetProperty("ActiveCell") as Microsoft.Office.Interop.Excel.Range); }
        }

        public IWorksheet ActiveSheet
        {
            // Goes through SheetHelper, which recognises only worksheets, so an active sheet of
            // another kind arrives at Wrapper.Wrap as null.
            get { return SheetHelper.Wrap(GetProperty("ActiveSheet")); }
        }

        public IWindow ActiveWindow
        {
            get { return Wrapper.Wrap(GetProperty("ActiveWindow") as Microsoft.Office.Interop.Excel.Window); }
        }

        public IWorkbook ActiveWorkbook
        {
            get { return Wrapper.Wrap(GetProperty("ActiveWorkbook") as Microsoft.Office.Interop.Excel.Workbook); }
        }

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            // Returned as the raw Office core object; unlike the other object-valued properties,
            // it is not wrapped.
            get { return GetProperty("CommandBars") as Microsoft.Office.Core.CommandBars; }
        }

        public XlMousePointer Cursor
        {
            // The result is unboxed directly, so it must be a boxed value of the enum's type or
            // its underlying type.
            get { return (XlMousePointer) GetProperty("Cursor"); }
            set { SetProperty("Cursor", value); }
        }

        public bool DisplayAlerts
        {
            // Direct cast: the property must come back as a boolean, since null or another type
            // throws.
            get { return (bool) GetProperty("DisplayAlerts"); }
            set { SetProperty("DisplayAlerts", value); }
        }

        public string Version
        {
            get { return GetProperty("Version") as string; }
        }

        public bool Interactive
        {
            get { return (bool) GetProperty("Interactive"); }
            set { SetProperty("Interactive", value); }
        }

        public IDialogs Dialogs
        {
            get { return Wrapper.Wrap(GetProperty("Dialogs") as Microsoft.Office.Interop.Excel.Dialogs); }
        }

        public IRange Selection
        {
            get { return Wrapper.Wrap(GetProperty("Selection") as Microsoft.Office.Interop.Excel.Range); }
        }

        public IWorkbook ThisWorkbook
        {
            get { return Wrapper.Wrap(GetProperty("ThisWorkbook") as Microsoft.Office.Interop.Excel.Workbook); }
        }

        public IWorkbooks Workbooks
        {
            get { return Wrapper.Wrap(GetProperty("Workbooks") as Microsoft.Office.Interop.Excel.Workbooks); }
        }

        public XlCalculation Calculation
        {
            // Read-only here; this wrapper offers no setter for the calculation mode.
            get { return (XlCalculation) GetProperty("Calculation"); }
        }

        public XlCutCopyMode CutCopyMode
        {
            get { return (XlCutCopyMode) GetProperty("CutCopyMode"); }
        }

        public bool ScreenUpdating
        {
            get { return (bool) GetProperty("ScreenUpdating"); }
            set { SetProperty("ScreenUpdating", value); }
        }

        public int Hwnd
        {
            // The window handle goes through GetInt rather than a direct unbox, so converting the
            // returned value is left to that helper.
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Hwnd")); }
        }

        public IRange Union(IRange arg1, IRange arg2)
        {
            // The IRange wrappers themselves are placed in the argument array, unlike
            // VPageBreaks.Add, which unwraps its range explicitly.
            return Wrapper.Wrap(InvokeMethod("Union", new object[] {arg1, arg2}) as Microsoft.Office.Interop.Excel.Range);
        }

        public void OnKey(string key, string procedure = null)
        {
            // A missing procedure is sent as a null second argument rather than being dropped from
            // the array.
            InvokeMethod("OnKey", new object[] {key, procedure});
        }

        /// <summary>
        /// Adapts each caller handler to the interop delegate type: the delegate wraps the Workbook
        /// argument and calls the caller's handler inside ExecSafe.
        /// </summary>
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen
        {
            add
            {
                // A null handler is passed on as null rather than wrapped in a delegate that would
                // call a null target.
                AddConvertingEventHandler("WorkbookOpen",
                    value == null ? (Microsoft.Office.Interop.Excel.AppEvents_WorkbookOpenEventHandler) null : delegate(Microsoft.Office.Interop.Excel.Workbook workbook)
                    {
                        // Wrapping happens inside the lambda, so a failure while wrapping the
                        // workbook also runs under ExecSafe.
                        ExecSafe(() => value(Wrapper.Wrap(workbook)));
                    });
            }
            // Removal passes the caller's own delegate, not the converting delegate built in add,
            // so matching the two is left to RemoveEventHandler.
            remove { RemoveEventHandler("WorkbookOpen", value); }
        }

        public event AppEvents_NewWorkbookEventHandler NewWorkbook
        {
            add
            {
                // Same adaptation as WorkbookOpen, for workbooks Excel creates.
                AddConvertingEventHandler("NewWorkbook",
                    value == null ? (Microsoft.Office.Interop.Excel.AppEvents_NewWorkbookEventHandler) null : delegate(Microsoft.Office.Interop.Excel.Workbook workbook)
                    {
                        ExecSafe(() => value(Wrapper.Wrap(workbook)));
                    });
            }
            remove { RemoveEventHandler("NewWorkbook", value); }
        }

        public event AppEvents_WindowActivateEventHandler WindowActivate
        {
            add
            {
                // This handler gets two arguments, and both are wrapped before the caller's
                // handler sees them.
                AddConvertingEventHandler("WindowActivate",
                    value == null ? (Microsoft.Office.Interop.Excel.AppEvents_WindowActivateEventHandler) null : delegate(Microsoft.Office.Interop.Excel.Workbook workbook,
                        Microsoft.Office.Interop.Excel.Window window)
                    {
                        ExecSafe(() => value(Wrapper.Wrap(workbook), Wrapper.Wrap(window)));
                    });
            }
            // As with WorkbookOpen, the caller's delegate is what reaches RemoveEventHandler.
            remove { RemoveEventHandler("WindowActivate", value); }
        }

        public bool Ready
        {
            // Direct boolean cast, as with the other flag properties.
            get { return (bool) GetProperty("Ready"); }
        }

        public IRange Intersect(IRange arg1, IRange arg2)
        {
            // When the two ranges do not overlap, Excel returns nothing, and Wrapper.Wrap receives
            // null from the `as` cast.
            return Wrapper.Wrap(InvokeMethod("Intersect", new object[] {arg1, arg2}) as Microsoft.Office.Interop.Excel.Range);
        }

        public object ActiveProtectedViewWindow
        {
            // Left unwrapped and untyped; callers get whatever COM object Excel returns.
            get { return GetProperty("ActiveProtectedViewWindow"); }
        }

        public void Quit()
        {
            InvokeMethod("Quit");
        }

        public string GetSaveAsFilename(string initialFilename = null, string fileFilter = null, int? filterIndex = null,
            string title = null, string buttonText = null)
        {
            // Arguments are positional, with unspecified ones sent as null. A cancelled dialog
            // returns a boolean False, which the `as string` cast turns into null.
            return InvokeMethod("GetSaveAsFilename",
                new object[] {initialFilename, fileFilter, filterIndex, title, buttonText}) as string;
        }

        public bool Visible
        {
            get { return (bool) GetProperty("Visible"); }
            set { SetProperty("Visible", value); }
        }

        public IWindows Windows
        {
            // Wraps the application's window collection.
            get { return Wrapper.Wrap(GetProperty("Windows") as Microsoft.Office.Interop.Excel.Windows); }
        }


        public ILanguageSettings LanguageSettings
        {
            // The language settings come from the Office core library rather than Excel's interop,
            // but are wrapped the same way.
            get { return Wrapper.Wrap(GetProperty("LanguageSettings") as Microsoft.Office.Core.LanguageSettings); }
        }

        public bool EnableMacroAnimations
        {
            // Read and written like the other boolean application flags.
            get { return (bool) GetProperty("EnableMacroAnimations"); }
            set { SetProperty("EnableMacroAnimations", value); }
        }
    }

    /// <summary>
    /// Wrapper for a workbook's or sheet's collection of defined names.
    /// </summary>
    public class Names : Wrapper, INames
    {
        public Names(Microsoft.Office.Interop.Excel.Names item, bool releaseOnDispose = false) : base(item,
            typeof(Microsoft.Office.Interop.Excel.Names), releaseOnDispose
            )
        {
        }

        public void Clear()
        {
            // Counts down because deleting a name shifts the indexes of those after it. Count is
            // read once, so with three names the loop fetches Item(3), Item(2), Item(1), and each
            // index still exists when it is used. With zero names the loop does not run.
            for (var i = Count; i > 0; i--)
            {
                var name = Wrapper.Wrap(InvokeMethod("Item", new object[] {i}) as Microsoft.Office.Interop.Excel.Name);
                // ReSharper disable once PossibleNullReferenceException
                name.Delete();
                // Each wrapper fetched in the loop is released in the same pass, right after its
                // Delete.
                name.Release();
            }
        }

        public int Count
        {
            // Count goes through GetInt like the other collection counts in this file.
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Count")); }
        }

        public IName Add(object name, object refersTo, object visible)
        {
            // Short overload: sends exactly three arguments, with no trailing nulls for the other
            // Add parameters.
            return Wrapper.Wrap(InvokeMethod("Add", new[] {name, refersTo, visible}) as Microsoft.Office.Interop.Excel.Name);
        }

        public IName Add(object name = null, object refersTo = null, object visible = null,
            object macroType = null, object shortcutKey = null, object category = null,
            object nameLocal = null, object refersToLocal = null, object categoryLocal = null,
            object refersToR1C1 = null, object refersToR1C1Local = null)
        {
            // The order of this array is the positional order of Excel's Names.Add parameters.
            // Every parameter the caller leaves out is sent as null.
            var parms = new[]
            {
                name, refersTo, visible, macroType, shortcutKey, category, nameLocal, refersToLocal, categoryLocal,
                refersToR1C1, refersToR1C1Local
            };
            return Wrapper.Wrap(InvokeMethod("Add", parms) as Microsoft.Office.Interop.Excel.Name);
        }

        public IName GetItem(object index = null, object indexLocal = null, object refersTo = null)
        {
            // Excel looks a name up by whichever of index, local name or refersTo is given; the
            // others are sent as null.
            return Wrapper.Wrap(InvokeMethod("Item", new[] {index, indexLocal, refersTo}) as Microsoft.Office.Interop.Excel.Name);
        }

        public IName this[object index]
        {
            // Single-argument Item call, which accepts either a 1-based position or a name.
            get { return Wrapper.Wrap(InvokeMethod("Item", new object[] {index}) as Microsoft.Office.Interop.Excel.Name); }
        }

        public IEnumerator GetEnumerator()
        {
            // Each element is cast to the interop Name and wrapped as it is enumerated.
            return this.GetEnumerator(x => Wrapper.Wrap(x as Microsoft.Office.Interop.Excel.Name));
        }

        IEnumerator<IName> IEnumerable<IName>.GetEnumerator()
        {
            // Generic form with the same converter, so both enumerators yield IName wrappers.
            return this.GetEnumerator(x => Wrapper.Wrap(x as Microsoft.Office.Interop.Excel.Name));
        }
    }

    /// <summary>
    /// Wrapper for an Excel range, from one cell to several areas.
    /// </summary>
    public class Range : Wrapper, IRange
    {
        public Range(Microsoft.Office.Interop.Excel.Range item, bool releaseOnDispose = false) : base(item,
            typeof(Microsoft.Office.Interop.Excel.Range), releaseOnDispose
            )
        {
        }

        public IAreas Areas
        {
            get { return Wrapper.Wrap(GetProperty("Areas") as Microsoft.Office.Interop.Excel.Areas); }
        }

        public IBorders Borders
        {
            get { return Wrapper.Wrap(GetProperty("Borders") as Microsoft.Office.Interop.Excel.Borders); }
        }

        public IRange Cells
        {
            get { return Wrapper.Wrap(GetProperty("Cells") as Microsoft.Office.Interop.Excel.Range); }
        }

        public int Column
        {
            // The column number of the range's first cell, converted through GetInt.
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Column")); }
        }

        public IRange Columns
        {
            get { return Wrapper.Wrap(GetProperty("Columns") as Microsoft.Office.Interop.Excel.Range); }
        }

        public double ColumnWidth
        {
            get { return (double) GetProperty("ColumnWidth"); }
            set { SetProperty("ColumnWidth", value); }
        }

        public string AddressLocal
        {
            get { return GetProperty("AddressLocal") as string; }
        }

        public int Count
        {
            // The number of cells the range holds, converted through GetInt.
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Count")); }
        }

        public IRange EntireColumn
        {
            get { return Wrapper.Wrap(GetProperty("EntireColumn") as Microsoft.Office.Interop.Excel.Range); }
        }

        public IRange EntireRow
        {
            get { return Wrapper.Wrap(GetProperty("EntireRow") as Microsoft.Office.Interop.Excel.Range); }
        }

        public IFont Font
        {
            get { return Wrapper.Wrap(GetProperty("Font") as Microsoft.Office.Interop.Excel.Font); }
        }

        /// <summary>
        /// Typed dynamic because Excel returns a single formula for one cell and an array for
        /// several.
        /// </summary>
        public dynamic Formula
        {
            get { return GetProperty("Formula"); }
            set { SetProperty("Formula", value); }
        }

        public string FormulaR1C1
        {
            // Typed as string, so a non-string result, such as an array from a multi-cell range,
            // comes back as null.
            get { return GetProperty("FormulaR1C1") as string; }
            set { SetProperty("FormulaR1C1", value); }
        }

        public dynamic FormulaR1C1Local
        {
            get { return GetProperty("FormulaR1C1Local"); }
            set { SetProperty("FormulaR1C1Local", value); }
        }

        public bool HasFormula
        {
            // Direct cast: it needs a boolean result from Excel.
            get { return (bool) GetProperty("HasFormula"); }
        }

        public bool Hidden
        {
            get { return (bool) GetProperty("Hidden"); }
            set { SetProperty("Hidden", value); }
        }

        public dynamic HorizontalAlignment
        {
            get { return GetProperty("HorizontalAlignment"); }
            set { SetProperty("HorizontalAlignment", value); }
        }

        public int IndentLevel
        {
            // Read through GetInt, but written as the raw int.
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("IndentLevel")); }
            set { SetProperty("IndentLevel", value); }
        }

        public IInterior Interior
        {
            get { return Wrapper.Wrap(GetProperty("Interior") as Microsoft.Office.Interop.Excel.Interior); }
        }

        public IRange MergeArea
        {
            get { return Wrapper.Wrap(GetProperty("MergeArea") as Microsoft.Office.Interop.Excel.Range); }
        }

        public bool MergeCells
        {
            get { return (bool) GetProperty("MergeCells"); }
            set { SetProperty("MergeCells", value); }
        }

        /// <summary>
        /// The `as string` cast maps any non-string number format result to null.
        /// </summary>
        public string NumberFormat
        {
            get { return GetProperty("NumberFormat") as string; }
            set { SetProperty("NumberFormat", value); }
        }

        public int Row
        {
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Row")); }
        }

        public IRange Rows
        {
            get { return Wrapper.Wrap(GetProperty("Rows") as Microsoft.Office.Interop.Excel.Range); }
        }

        public IStyle Style
        {
            get { return Wrapper.Wrap(GetProperty("Style") as Microsoft.Office.Interop.Excel.Style); }
            // The setter passes the IStyle wrapper itself, while the getter wraps the interop
            // Style.
            set { SetProperty("Style", value); }
        }

        public string Text
        {
            // The cell's displayed text; any non-string result becomes null.
            get { return GetProperty("Text") as string; }
        }

        public dynamic VerticalAlignment
        {
            get { return GetProperty("VerticalAlignment"); }
            set { SetProperty("VerticalAlignment", value); }
        }

        public IWorksheet Worksheet
        {
            get { return Wrapper.Wrap(GetProperty("Worksheet") as Microsoft.Office.Interop.Excel.Worksheet); }
        }

        public bool? WrapText
        {
            // Nullable: any result that is not a boolean, such as a mixed state across cells,
            // becomes null instead of throwing.
            get { return GetProperty("WrapText") as bool?; }
            set { SetProperty("WrapText", value); }
        }

        public IFormatConditions FormatConditions
        {
            get { return Wrapper.Wrap(GetProperty("FormatConditions") as Microsoft.Office.Interop.Excel.FormatConditions); }
        }

        public object Activate()
        {
            return InvokeMethod("Activate");
        }

        public object AutoFit()
        {
            return InvokeMethod("AutoFit");
        }

        public object BorderAround(XlLineStyle LineStyle)
        {
            // Single-argument form, which sends only the line style and lets Excel choose the
            // weight.
            return InvokeMethod("BorderAround", new object[] {LineStyle});
        }

        public object BorderAround(XlLineStyle LineStyle, XlBorderWeight Weight)
        {
            // Two-argument form, which sends line style and weight in that order.
            return InvokeMethod("BorderAround", new object[] {LineStyle, Weight});
        }

        public ICharacters Characters
        {
            get { return Wrapper.Wrap(GetProperty("Characters") as Microsoft.Office.Interop.Excel.Characters); }
        }

        public ICharacters GetCharacters(object Start = null, object Length = null)
        {
            // Characters is read as a parameterized property; when Start or Length is left out, it
            // is sent as null.
            return
                Wrapper.Wrap(GetProperty("Characters", new[] {Start, Length}) as Microsoft.Office.Interop.Excel.Characters);
        }

        public bool Clear()
        {
            // Direct cast, so Clear must return a boolean.
            return (bool) InvokeMethod("Clear");
        }

        public object Copy(object Destination = null)
        {
            // Without a destination, a single null argument is sent.
            return InvokeMethod("Copy", new object[] {Destination});
        }

        public object Cut()
        {
            // No argument array at all, unlike the overload that takes a destination.
            return InvokeMethod("Cut");
        }

        public object Cut(object Destination)
        {
            return InvokeMethod("Cut", new object[] {Destination});
        }

        public object Delete()
        {
            return InvokeMethod("Delete");
        }

        public object Delete(object Shift)
        {
            // Shift is forwarded unchanged as the single argument.
            return InvokeMethod("Delete", new object[] {Shift});
        }

        public object FillRight()
        {
            return InvokeMethod("FillRight");
        }

        /// <summary>
        /// The dynamic Shift is boxed into the argument array as is.
        /// </summary>
        public object Insert(dynamic Shift)
        {
            return InvokeMethod("Insert", new object[] {Shift});
        }

        public void Merge(object Across = null)
        {
            // Without Across, a single null argument is sent.
            InvokeMethod("Merge", new object[] {Across});
        }

        public void UnMerge()
        {
            InvokeMethod("UnMerge");
        }

        public object Select()
        {
            return InvokeMethod("Select");
        }

        public IRange SpecialCells(XlCellType Type, object Value = null)
        {
            // Value is sent as null when not given; the result is wrapped like any other returned
            // range.
            return
                Wrapper.Wrap(InvokeMethod("SpecialCells", new object[] {Type, Value}) as Microsoft.Office.Interop.Excel.Range);
        }

        public object PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll,
            XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone,
            bool SkipBlanks = false, bool Transpose = false)
        {
            // SkipBlanks always goes as a boolean, but Transpose goes as true only when set and as
            // null otherwise. For example, Transpose = false leaves the fourth slot null.
            return InvokeMethod("PasteSpecial", new object[] {Paste, Operation, SkipBlanks, Transpose ? (object) true : null});
        }

        /// <summary>
        /// Reads Item as a property with row and column arguments, counted from the range's
        /// top-left cell, so r[1, 1] is that cell. Either index may be left out and is then sent as
        /// null.
        /// </summary>
        public IRange this[dynamic RowIndex = null, dynamic ColumnIndex = null]
        {
            get
            {
                return
                    Wrapper.Wrap(GetProperty("Item", new object[] {RowIndex, ColumnIndex}) as Microsoft.Office.Interop.Excel.Range);
            }
            // The value is appended after the two indexes as the last argument to SetProperty.
            set { SetProperty("Item", new object[] {RowIndex, ColumnIndex, value}); }
        }

        public dynamic Value
        {
            get { return GetProperty("Value"); }
            // Excel's Value takes an optional data-type argument before the value; Type.Missing
            // fills that slot so the value lands second.
            set { SetProperty("Value", new object[] {Type.Missing, value}); }
        }

        public IEnumerator GetEnumerator()
        {
            // Each element is cast to the interop Range and wrapped.
            return this.GetEnumerator(x => Wrapper.Wrap(x as Microsoft.Office.Interop.Excel.Range));
        }

        IEnumerator<IRange> IEnumerable<IRange>.GetEnumerator()
        {
            // Generic form with the same converter.
            return this.GetEnumerator(x => Wrapper.Wrap(x as Microsoft.Office.Interop.Excel.Range));
        }
    }

    // ReSharper disable once InconsistentNaming
    public interface ISheets : IExcelObject, IEnumerable<ISheet>
    {
        int Count { get; }

        /// <summary>
        /// Returns object, not a typed sheet, because Sheets can hold more than one kind of sheet.
        /// </summary>
        object this[object Index] { get; }

        /// <summary>
        /// Count defaults to 1 and Type to a worksheet.
        /// </summary>
        object Add(object Before = null, object After = null, int Count = 1,
            XlSheetType Type = XlSheetType.xlWorksheet);
    }

    /// <summary>
    /// Shared sheet conversion: only Worksheet objects survive the `as` cast, and every other sheet
    /// object reaches Wrapper.Wrap as null.
    /// </summary>
    internal static class SheetHelper
    {
        public static IWorksheet Wrap(object item)
        {
            return Wrapper.Wrap(item as Microsoft.Office.Interop.Excel.Worksheet);
        }
    }
    /// <summary>
    /// Wrapper for a workbook's sheet collection.
    /// </summary>
    public class Sheets : Wrapper, ISheets
    {
        public Sheets(Microsoft.Office.Interop.Excel.Sheets item, bool releaseOnDispose = false) : base(item,
            typeof(Microsoft.Office.Interop.Excel.Sheets), releaseOnDispose
            )
        {
        }

        public int Count
        {
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Count")); }
        }

        public object this[object Index]
        {
            // Index may be a position or a sheet name; the result goes through SheetHelper.
            get { return SheetHelper.Wrap(GetProperty("Item", new object[] {Index})); }
        }

        public object Add(object Before = null, object After = null, int Count = 1, XlSheetType Type = XlSheetType.xlWorksheet)
        {
            // The array mixes object, int and enum elements, so it is inferred as object[]. Only a
            // worksheet result survives the cast, so adding another sheet type gives Wrap a null.
            return Wrapper.Wrap(
                InvokeMethod("Add", new[] {Before, After, Count, Type}) as Microsoft.Office.Interop.Excel.Worksheet);
        }

        public IEnumerator GetEnumerator()
        {
            // SheetHelper.Wrap serves as the per-element converter.
            return this.GetEnumerator(SheetHelper.Wrap);
        }

        IEnumerator<ISheet> IEnumerable<ISheet>.GetEnumerator()
        {
            // The generic enumerator uses the same converter, so each element is an IWorksheet or
            // null.
            return this.GetEnumerator(SheetHelper.Wrap);
        }
    }

    /// <summary>
    /// Interface for a vertical page break. The DispId attributes give each member a fixed COM
    /// dispatch identifier.
    /// </summary>
    public interface IVPageBreak
    {
        [DispId(68)]
        XlPageBreak Type { get; set; }

        [DispId(71)]
        XlPageBreakExtent Extent { get; }

        [DispId(80)]
        IRange Location { get; set; }

        [DispId(19)]
        void Delete();

        [DispId(569)]
        void DragOff(XlDirection Direction, int RegionIndex);
    }

    /// <summary>
    /// Wrapper for a single vertical page break.
    /// </summary>
    public class VPageBreak : Wrapper, IVPageBreak
    {
        public VPageBreak(Microsoft.Office.Interop.Excel.VPageBreak item, bool releaseOnDispose = false) : base(
            item,
            typeof(Microsoft.Office.Interop.Excel.VPageBreak), releaseOnDispose)
        {
        }

        public XlPageBreak Type
        {
            get { return (XlPageBreak) GetProperty("Type"); }
            // Writes the break type back through SetProperty.
            set { SetProperty("Type", value); }
        }

        public XlPageBreakExtent Extent
        {
            get { return (XlPageBreakExtent) GetProperty("Extent"); }
        }

        public IRange Location
        {
            get { return Wrapper.Wrap(GetProperty("Location") as Microsoft.Office.Interop.Excel.Range); }
            // The setter passes the IRange wrapper itself, while the getter wraps the interop
            // Range.
            set { SetProperty("Location", value); }
        }

        public void Delete()
        {
            InvokeMethod("Delete");
        }

        public void DragOff(XlDirection Direction, int RegionIndex)
        {
            // Direction and region index are sent in that order.
            InvokeMethod("DragOff", new object[] {Direction, RegionIndex});
        }
    }

    // ReSharper disable once InconsistentNaming
    public interface IVPageBreaks : IEnumerable
    {
        int Count { get; }

        /// <summary>
        /// Indexer by position or other key.
        /// </summary>
        IVPageBreak this[object index] { get; }
        /// <summary>
        /// Adds a break before the given range.
        /// </summary>
        IVPageBreak Add(IRange before);
    }

    /// <summary>
    /// Wrapper for a sheet's vertical page break collection.
    /// </summary>
    public class VPageBreaks : Wrapper, IVPageBreaks
    {
        public VPageBreaks(Microsoft.Office.Interop.Excel.VPageBreaks item, bool releaseOnDispose = false) : base(
            item,
            typeof(Microsoft.Office.Interop.Excel.VPageBreaks), releaseOnDispose)
        {
        }

        public int Count
        {
            get { return Teldetix.VSTO.Wrapper.GetInt(GetProperty("Count")); }
        }

        public IVPageBreak this[object index]
        {
            // Item is invoked as a method here, while Sheets reads Item as a property.
            get { return Wrapper.Wrap(InvokeMethod("Item", new object[] {index}) as Microsoft.Office.Interop.Excel.VPageBreak); }
        }

        IVPageBreak IVPageBreaks.this[object index]
        {
            // The explicit interface indexer forwards to the public one, so both take the same
            // path.
            get { return this[index]; }
        }

        public IVPageBreak GetItem(int index)
        {
            // Int-only form of the indexer, with the same call and conversion.
            return Wrapper.Wrap(InvokeMethod("Item", new object[] {index}) as Microsoft.Office.Interop.Excel.VPageBreak);
        }

        public IVPageBreak Add(IRange before)
        {
            // The argument must be this library's concrete Range class, since another IRange
            // implementation fails the cast. Its unwrapped interop range is what Excel receives.
            return
                Wrapper.Wrap(InvokeMethod("Add", new object[] {((Range) before).UnWrap()}) as
                    Microsoft.Office.Interop.Excel.VPageBreak);
        }

        public IEnumerator GetEnumerator()
        {
            // Only a non-generic enumerator is offered; each element is cast to the interop
            // VPageBreak and wrapped.
            return this.GetEnumerator(x => Wrapper.Wrap(x as Microsoft.Office.Interop.Excel.VPageBreak));
        }
    }
}
