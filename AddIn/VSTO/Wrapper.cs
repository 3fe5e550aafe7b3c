/*
 * Maps host interop objects to the add-in's own interfaces. Each Wrap overload takes one interop
 * type and returns the matching Native wrapper, and the argument's declared type picks the
 * overload. Because every call builds a new wrapper, wrapping the same interop object twice gives
 * two distinct wrapper instances. AddConvertingEventHandler adapts a handler to another event's
 * delegate type through the generic CastDelegate method. EventsMap remembers which delegate was
 * subscribed for each caller's handler, and WrappedEnumerator wraps collection items one by one
 * during enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO.Excel.Native;
using Office = Microsoft.Office.Core;
using ExcelInterop = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO
{
    public partial class Wrapper
    {
        /// <summary>
        /// The host application that the add-in was started with.
        /// </summary>
        public static IApplication _Application { get; protected set; }

        /// <summary>
        /// Subscribes a handler written with the interop assembly's delegate type to an event whose
        /// handler type is declared elsewhere with the same signature.
        /// </summary>
        protected void AddConvertingEventHandler(string name, Delegate value)
        {
            // A null handler is ignored without error, and AddEventHandler is never called for it.
            if (value == null)
                return;
            // The name must match an event on _eventType; GetEvent returns null otherwise, and
            // reading EventHandlerType then throws NullReferenceException.
            Type handlerType = _eventType.GetEvent(name).EventHandlerType;
            // GetMethod with only a name finds public methods only and throws
            // AmbiguousMatchException for overloads, so CastDelegate must stay public and single.
            // It is invoked with a null target, so it must be static, and MakeGenericMethod closes
            // its one type parameter over the event's handler type.
            Delegate converted = (Delegate)typeof(Wrapper).GetMethod("CastDelegate")
                .MakeGenericMethod(handlerType).Invoke(null, new object[] { value });
            // Both delegates are handed on because the delegate attached to the event is not the
            // one the caller holds.
            AddEventHandler(name, value, converted);
        }

        /// <summary>
        /// Every overload keeps the same rule: null gives null, anything else a fresh wrapper. A
        /// possibly missing host object can therefore be passed straight through and the result
        /// tested for null.
        /// </summary>
        public static IApplication Wrap(ExcelInterop.Application item)
        {
            return item == null ? null : new Excel.Native.Application(item);
        }

        public static IAreas Wrap(ExcelInterop.Areas item)
        {
            return item == null ? null : new Excel.Native.Areas(item);
        }

        public static IBorder Wrap(ExcelInterop.Border item)
        {
            return item == null ? null : new Excel.Native.Border(item);
        }

        public static IBorders Wrap(ExcelInterop.Borders item)
        {
            return item == null ? null : new Excel.Native.Borders(item);
        }

        public static ICharacters Wrap(ExcelInterop.Characters item)
        {
            return item == null ? null : new Excel.Native.Characters(item);
        }

        public static IDialog Wrap(ExcelInterop.Dialog item)
        {
            return item == null ? null : new Excel.Native.Dialog(item);
        }

        public static IDialogs Wrap(ExcelInterop.Dialogs item)
        {
            return item == null ? null : new Excel.Native.Dialogs(item);
        }

        public static IFont Wrap(ExcelInterop.Font item)
        {
            return item == null ? null : new Excel.Native.Font(item);
        }

        public static IFormatCondition Wrap(ExcelInterop.FormatCondition item)
        {
            return item == null ? null : new Excel.Native.FormatCondition(item);
        }

        public static IFormatConditions Wrap(ExcelInterop.FormatConditions item)
        {
            return item == null ? null : new Excel.Native.FormatConditions(item);
        }

        public static IHPageBreak Wrap(ExcelInterop.HPageBreak item)
        {
            return item == null ? null : new Excel.Native.HPageBreak(item);
        }

        public static IHPageBreaks Wrap(ExcelInterop.HPageBreaks item)
        {
            return item == null ? null : new Excel.Native.HPageBreaks(item);
        }

        public static IHyperlink Wrap(ExcelInterop.Hyperlink item)
        {
            return item == null ? null : new Excel.Native.Hyperlink(item);
        }

        public static IHyperlinks Wrap(ExcelInterop.Hyperlinks item)
        {
            return item == null ? null : new Excel.Native.Hyperlinks(item);
        }

        public static IInterior Wrap(ExcelInterop.Interior item)
        {
            return item == null ? null : new Excel.Native.Interior(item);
        }

        public static IName Wrap(ExcelInterop.Name item)
        {
            return item == null ? null : new Excel.Native.Name(item);
        }

        public static INames Wrap(ExcelInterop.Names item)
        {
            return item == null ? null : new Excel.Native.Names(item);
        }

        public static IPageSetup Wrap(ExcelInterop.PageSetup item)
        {
            return item == null ? null : new Excel.Native.PageSetup(item);
        }

        public static IRange Wrap(ExcelInterop.Range item)
        {
            return item == null ? null : new Excel.Native.Range(item);
        }

        public static IRanges Wrap(ExcelInterop.Ranges item)
        {
            return item == null ? null : new Excel.Native.Ranges(item);
        }

        public static ISheets Wrap(ExcelInterop.Sheets item)
        {
            return item == null ? null : new Excel.Native.Sheets(item);
        }

        public static IStyle Wrap(ExcelInterop.Style item)
        {
            return item == null ? null : new Excel.Native.Style(item);
        }

        public static IVPageBreak Wrap(ExcelInterop.VPageBreak item)
        {
            return item == null ? null : new Excel.Native.VPageBreak(item);
        }

        public static IVPageBreaks Wrap(ExcelInterop.VPageBreaks item)
        {
            return item == null ? null : new Excel.Native.VPageBreaks(item);
        }

        public static IWindow Wrap(ExcelInterop.Window item)
        {
            return item == null ? null : new Excel.Native.Window(item);
        }

        public static IWindows Wrap(ExcelInterop.Windows item)
        {
            return item == null ? null : new Excel.Native.Windows(item);
        }

        public static IWorkbook Wrap(ExcelInterop.Workbook item)
        {
            return item == null ? null : new Excel.Native.Workbook(item);
        }

        public static IWorkbooks Wrap(ExcelInterop.Workbooks item)
        {
            return item == null ? null : new Excel.Native.Workbooks(item);
        }

        public static IWorksheet Wrap(ExcelInterop.Worksheet item)
        {
            return item == null ? null : new Excel.Native.Worksheet(item);
        }

        /// <summary>
        /// This is the one overload taking an Office core type rather than an Excel one, yet its
        /// wrapper is still built from the Excel.Native namespace.
        /// </summary>
        public static ILanguageSettings Wrap(Office.LanguageSettings item)
        {
            return item == null ? null : new Excel.Native.LanguageSettings(item);
        }
    }

    /// <summary>
    /// Pairs a caller's handler with the handler that was subscribed for it, so that it can be
    /// unsubscribed later.
    /// </summary>
    public class EventsMap
    {
        /// <summary>
        /// Keyed by the caller's handler; Delegate equality compares target and method, so a new
        /// delegate made from the same method and object finds the same entry.
        /// </summary>
        private readonly Dictionary<Delegate, Delegate> _map = new Dictionary<Delegate, Delegate>();

        public Delegate Add(Delegate value, Delegate wrapped)
        {
            // The indexer overwrites, so adding the same handler twice keeps only the latest
            // wrapped delegate, and a null value throws ArgumentNullException. Returning wrapped
            // lets the caller subscribe it in the same expression.
            _map[value] = wrapped;
            return wrapped;
        }

        public Delegate Remove(Delegate value)
        {
            Delegate wrapped;
            // A null or unknown handler gives null, so a second Remove of the same handler also
            // returns null.
            if (value == null || !_map.TryGetValue(value, out wrapped))
                return null;
            // Dropping the entry stops the map from holding both delegates, and the objects they
            // reference, after unsubscription.
            _map.Remove(value);
            return wrapped;
        }
    }

    /// <summary>
    /// Enumerates a host collection and wraps each item as it is reached.
    /// </summary>
    public class WrappedEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator _enumerator;
        private readonly Func<object, T> _wrapper;

        /// <summary>
        /// Neither argument is checked; a null one fails on first use.
        /// </summary>
        public WrappedEnumerator(IEnumerator enumerator, Func<object, T> wrapper)
        {
            _enumerator = enumerator;
            _wrapper = wrapper;
        }

        /// <summary>
        /// The wrapper runs on every read, so reading Current twice for one item calls it twice
        /// and, if it builds wrappers as Wrap does, gives two different objects.
        /// </summary>
        public T Current { get { return _wrapper(_enumerator.Current); } }

        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        /// <summary>
        /// Only an inner enumerator that implements IDisposable is disposed; others are left alone.
        /// </summary>
        public void Dispose()
        {
            (_enumerator as IDisposable)?.Dispose();
        }
    }
}
