/*
 * Wraps Excel COM interop objects so that callers never bind to them at compile time: each wrapper
 * stores the raw COM object and its interop type, and every property read, property write and
 * method call goes through Type.InvokeMember. A failing call that throws COMException is retried
 * once after 100 ms, and any failure that remains is turned into a VSTOException subclass by
 * VSTOException.Define. The Native classes derive from Wrapper and turn loosely typed COM results
 * into typed values, with GetInt for counts and the Color struct for packed colors. Event
 * subscriptions go through ComAwareEventInfo, and _eventsMap pairs each original handler with the
 * delegate that was registered for it. The COM object is released only when the wrapper was built
 * with releaseOnDispose or when Release is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using Diagnostics = System.Diagnostics;
using Drawing = System.Drawing;
using Globalization = System.Globalization;
using Office = Microsoft.Office.Core;
using ExcelInterop = Microsoft.Office.Interop.Excel;
using VSTO_ = Teldetix.VSTO;

namespace Teldetix
{
    /// <summary>
    /// Base exception for every failed late-bound call; Define picks the concrete subclass from the
    /// caught exception.
    /// </summary>
    public class VSTOException : Exception
    {
        public VSTOException()
        {

        }

        public VSTOException(string message, Exception innerException) : base(message, innerException)
        {

        }

        /// <summary>
        /// Appends the message of the exception two levels down, or of the direct inner one if
        /// there is none, so a reflection wrapper's generic text does not hide the COM error text.
        /// </summary>
        public override string Message
        {
            get
            {
                if (InnerException == null)
                    return base.Message;
                return base.Message + " " + (InnerException.InnerException ?? InnerException).Message;
            }
        }

        /// <summary>
        /// Reinterprets the signed HResult as unsigned, so failure codes, which are negative as
        /// int, read as values of 0x80000000 and above and can be compared with hex constants.
        /// </summary>
        public uint Code
        {
            get
            {
                return (uint)HResult;
            }
        }

        /// <summary>
        /// The innerException argument must not be null, because its InnerException is read before
        /// any check. It is tested against three cases in order: a COMException two levels down, a
        /// TargetInvocationException, and anything else.
        /// </summary>
        public static VSTOException Define(string message, Exception innerException)
        {
            if (innerException.InnerException is COMException)
            {
                COMException ex = (COMException)innerException.InnerException;
                uint hResult = (uint)ex.HResult;
                switch (hResult)
                {
                    // This one HRESULT is treated as the wrapped COM object being gone, and the
                    // caller gets the dedicated VSTOObjectDisposedException instead of the generic
                    // type.
                    case 0x800A01A8:
                        return new VSTO_.VSTOObjectDisposedException(message, innerException);
                    default:
                        // Copies the COM HResult onto the new exception, so Code reports the Excel
                        // error rather than the default HResult of Exception.
                        return new VSTOException(message, innerException) { HResult = ex.HResult };
                }
            }
            else if(innerException is TargetInvocationException)
            {
                // A TargetInvocationException whose inner exception is not a COMException ends up
                // here.
                return new VSTO_.VSTOInvalidOperationException(message, innerException);
            }
            return new VSTOException(message, innerException);
        }
    }
}

namespace Teldetix.VSTO
{
    public class VSTOObjectDisposedException : VSTOException
    {
        public VSTOObjectDisposedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// Holds a color as the number Excel uses, with red in the low byte, green in the middle byte
    /// and blue in the third byte, converting to and from System.Drawing.Color.
    /// </summary>
    public struct Color
    {
        /// <summary>
        /// Kept as a double because Excel returns color properties as doubles, and the setters
        /// write it back unchanged.
        /// </summary>
        public double Value;

        /// <summary>
        /// Only a boxed double is accepted; any other boxed type, including a boxed int, or null
        /// makes the `as double?` conversion yield null, which gives 0.
        /// </summary>
        internal Color(object value)
        {
            Value = (value as double?).GetValueOrDefault();
        }

        /// <summary>
        /// For example (R=1, G=2, B=3) gives 3*65536 + 2*256 + 1 = 197121; checked makes an int
        /// overflow throw OverflowException instead of wrapping around.
        /// </summary>
        public Color(int R, int G, int B)
        {
            Value = checked(B * 0x10000 + G * 0x100 + R);
        }

        public static bool operator !=(Color left, Color right)
        {
            return left.Value != right.Value;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.Value == right.Value;
        }

        /// <summary>
        /// The Drawing.Color operand goes through the implicit conversion first, so only RGB is
        /// compared and alpha is ignored.
        /// </summary>
        public static bool operator !=(Color left, Drawing.Color right)
        {
            return left.Value != ((Color)right).Value;
        }

        public static bool operator ==(Color left, Drawing.Color right)
        {
            return left.Value == ((Color)right).Value;
        }

        public static bool operator !=(Drawing.Color left, Color right)
        {
            return ((Color)left).Value != right.Value;
        }

        public static bool operator ==(Drawing.Color left, Color right)
        {
            return ((Color)left).Value == right.Value;
        }

        /// <summary>
        /// Only another boxed Color can be equal here; a boxed Drawing.Color is not, even though ==
        /// accepts one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Color && Value == ((Color)obj).Value;
        }

        /// <summary>
        /// Truncates the double, so equal Values always hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Value;
        }

        public static implicit operator Color(int value)
        {
            return new Color() { Value = value };
        }

        /// <summary>
        /// Uses the same packing as the R, G, B constructor, dropping the alpha channel.
        /// </summary>
        public static implicit operator Color(Drawing.Color value)
        {
            return new Color() { Value = checked(value.B * 0x10000 + value.G * 0x100 + value.R) };
        }

        public static implicit operator Drawing.Color(Color value)
        {
            int packed = (int)value.Value;
            // A packed value of 0 returns the named Black color rather than one built with
            // FromArgb, so named-color comparisons still match.
            if (packed == 0)
                return Drawing.Color.Black;
            // The high byte holds blue and the low byte red, so 197121 maps back to (R=1, G=2,
            // B=3).
            int blue = (packed & 0xff0000) >> 16;
            int green = (packed & 0xff00) >> 8;
            int red = packed & 0xff;
            // Alpha is always set to fully opaque because the packed value has no alpha byte.
            return Drawing.Color.FromArgb(255, red, green, blue);
        }
    }

    public class VSTOInvalidOperationException : VSTOException
    {
        public VSTOInvalidOperationException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public partial class Wrapper
    {
        /// <summary>
        /// The raw COM object that every InvokeMember call runs on and that Dispose may release.
        /// </summary>
        protected readonly object _item;
        /// <summary>
        /// The interop type used for reflection binding; its Name also appears in the error
        /// messages.
        /// </summary>
        private readonly Type _itemType;
        /// <summary>
        /// The source interface that ComAwareEventInfo uses to find events; it is null for wrappers
        /// without events.
        /// </summary>
        private readonly Type _eventType;

        private bool _releaseOnDispose;

        /// <summary>
        /// Created only when an event type is given, so the three-argument AddEventHandler and
        /// RemoveEventHandler need a non-null eventType.
        /// </summary>
        protected EventsMap _eventsMap;

        public Wrapper(object item, Type itemType, bool releaseOnDispose = false, Type eventType = null)
        {
            _item = item;
            _itemType = itemType;
            _eventType = eventType;
            if (eventType != null)
                _eventsMap = new EventsMap();
            _releaseOnDispose = releaseOnDispose;
        }

        public object UnWrap()
        {
            return _item;
        }

        /// <summary>
        /// Reads "Creator" as a probe: any exception, including one that is still there after the
        /// 100 ms retry, is taken to mean the object can no longer be used, so this check can be
        /// slow.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                try
                {
                    GetProperty("Creator");
                    return false;
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Shared call pattern: the first COMException gets one retry after a 100 ms pause. Any
        /// other exception, or a second failure, goes to Define with a message naming the member
        /// and the interop type.
        /// </summary>
        protected object InvokeMethod(string name, object[] @params = null, Globalization.CultureInfo culture = null)
        {
            // Changes the caller's array in place: null entries become Missing.Value, so COM
            // treats them as omitted optional arguments, and wrappers become their raw COM
            // objects.
            UnWrapParams(@params);
            try
            {
                return _itemType.InvokeMember(name, BindingFlags.InvokeMethod, null, _item, @params, culture);
            }
            catch (COMException)
            {
                // A short pause before the single retry; if the retry also throws COMException,
                // that exception is passed to Define.
                System.Threading.Thread.Sleep(100);
                try
                {
                    return _itemType.InvokeMember(name, BindingFlags.InvokeMethod, null, _item, @params, culture);
                }
                catch (Exception ex)
                {
                    throw VSTOException.Define(string.Format("Cannot invoke method {0} of {1}!", name, _itemType.Name), ex);
                }
            }
            catch (Exception ex)
            {
                throw VSTOException.Define(string.Format("Cannot invoke method {0} of {1}!", name, _itemType.Name), ex);
            }
        }

        /// <summary>
        /// A boxed double is truncated, so 2.9 gives 2; any other value is unboxed as int, so a
        /// boxed long or a null throws instead of converting.
        /// </summary>
        protected static int GetInt(object value)
        {
            return value is double ? (int)(double)value : (int)value;
        }

        protected object GetProperty(string name, object[] @params = null, Globalization.CultureInfo culture = null)
        {
            UnWrapParams(@params);
            try
            {
                return _itemType.InvokeMember(name, BindingFlags.GetProperty, null, _item, @params, culture);
            }
            catch (COMException)
            {
                System.Threading.Thread.Sleep(100);
                try
                {
                    return _itemType.InvokeMember(name, BindingFlags.GetProperty, null, _item, @params, culture);
                }
                catch (Exception ex)
                {
                    throw VSTOException.Define(string.Format("Cannot get property {0} of {1}!", name, _itemType.Name), ex);
                }
            }
            catch (Exception ex)
            {
                throw VSTOException.Define(string.Format("Cannot get property {0} of {1}!", name, _itemType.Name), ex);
            }
        }

        /// <summary>
        /// Unlike SetProperty, a null value is sent as null rather than replaced with
        /// Missing.Value, so the property is cleared explicitly.
        /// </summary>
        protected void SetPropertyNullable(string name, object value, Globalization.CultureInfo culture = null)
        {
            Wrapper wrapper = value as Wrapper;
            if (wrapper != null)
                value = wrapper.UnWrap();
            object[] @params = new object[] { value };
            try
            {
                _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
            }
            catch (COMException)
            {
                System.Threading.Thread.Sleep(100);
                try
                {
                    _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
                }
                catch (Exception ex)
                {
                    throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
                }
            }
            catch (Exception ex)
            {
                throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
            }
        }

        protected void SetProperty(string name, object value, Globalization.CultureInfo culture = null)
        {
            Wrapper wrapper = value as Wrapper;
            if (wrapper != null)
                value = wrapper.UnWrap();
            // Null becomes Missing.Value, so COM sees the argument as omitted rather than as an
            // explicit empty value.
            object[] @params = new object[] { value ?? Missing.Value };
            try
            {
                _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
            }
            catch (COMException)
            {
                System.Threading.Thread.Sleep(100);
                try
                {
                    _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
                }
                catch (Exception ex)
                {
                    throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
                }
            }
            catch (Exception ex)
            {
                throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
            }
        }

        /// <summary>
        /// Passing null for the array sends a single Missing.Value; otherwise the array is
        /// unwrapped in place, so null elements also become Missing.Value.
        /// </summary>
        protected void SetProperty(string name, object[] @params, Globalization.CultureInfo culture = null)
        {
            if (@params == null)
            {
                @params = new object[] { Missing.Value };
            }
            else
            {
                UnWrapParams(@params);
            }
            try
            {
                _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
            }
            catch (COMException)
            {
                System.Threading.Thread.Sleep(100);
                try
                {
                    _itemType.InvokeMember(name, BindingFlags.SetProperty, null, _item, @params, culture);
                }
                catch (Exception ex)
                {
                    throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
                }
            }
            catch (Exception ex)
            {
                throw VSTOException.Define(string.Format("Cannot set property {0} of {1}!", name, _itemType.Name), ex);
            }
        }
        /// <summary>
        /// Registers the delegate directly, without recording it in _eventsMap.
        /// </summary>
        protected void AddEventHandler(string name, Delegate value)
        {
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(_eventType, name);
            eventInfo.AddEventHandler(_item, value);
        }
        /// <summary>
        /// Registers whatever _eventsMap.Add returns for the pair, so RemoveEventHandler can later
        /// unhook it given only the original value.
        /// </summary>
        protected void AddEventHandler(string name, Delegate value, Delegate wrapped)
        {
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(_eventType, name);
            eventInfo.AddEventHandler(_item, _eventsMap.Add(value, wrapped));
        }
        /// <summary>
        /// Looks up the delegate that was registered for value by asking _eventsMap.Remove, and
        /// removes that delegate from the COM event.
        /// </summary>
        protected void RemoveEventHandler(string name, Delegate value)
        {
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(_eventType, name);
            eventInfo.RemoveEventHandler(_item, _eventsMap.Remove(value));
        }

        /// <summary>
        /// Asks the COM object for its enumerator through InvokeMethod, and hands it to
        /// WrappedEnumerator together with the converter given here; a result that is not an
        /// IEnumerator is passed on as null.
        /// </summary>
        protected WrappedEnumerator<T> GetEnumerator<T>(Func<object, T> wrapper)
        {
            return new WrappedEnumerator<T>(InvokeMethod("GetEnumerator") as IEnumerator, wrapper);
        }

        /// <summary>
        /// Works in place and returns the same array, so callers may use either the argument or the
        /// result; a null array returns null.
        /// </summary>
        public static object[] UnWrapParams(object[] @params)
        {
            if (@params == null)
                return null;
            for (int i = 0; i < @params.Length; i++)
            {
                object param = @params[i];
                // Null becomes Missing.Value, so positional COM calls can leave optional arguments
                // out.
                if (param == null)
                    @params[i] = Missing.Value;
                else if (param is Wrapper)
                    @params[i] = ((Wrapper)param).UnWrap();
            }
            return @params;
        }

        /// <summary>
        /// Runs the action and only traces any exception it throws, so the caller goes on as if it
        /// had succeeded.
        /// </summary>
        protected void ExecSafe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Forces a release even for a wrapper built with releaseOnDispose false. The COM object
        /// must not be used by other wrappers that share it afterwards.
        /// </summary>
        public void Release()
        {
            _releaseOnDispose = true;
            Dispose();
        }
        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeated calls harmless: the object is released at most once.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);
                disposed = true;
            }
        }

        /// <summary>
        /// Releases only when called with disposing true, releasing is enabled and an item exists;
        /// otherwise the COM object is left for its other owners.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _releaseOnDispose)
                if (_item != null)
                {
                    // Decrements the runtime callable wrapper's reference count; other wrappers
                    // around the same COM object share that count.
                    Marshal.ReleaseComObject(_item);
                    disposed = true;
                }

        }

        /// <summary>
        /// Equality means that both wrappers hold the same COM object by reference, so two wrappers
        /// built separately around one COM object compare equal.
        /// </summary>
        public static bool operator ==(Wrapper a, Wrapper b)
        {
            if (ReferenceEquals(a, b))
                return true;
            else if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a._item == b._item;
        }

        public static bool operator !=(Wrapper a, Wrapper b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            Wrapper wrapper = obj as Wrapper;
            return wrapper != null && _item == wrapper._item;
        }

        /// <summary>
        /// Hashes the wrapped object so it agrees with Equals; the wrapper must hold a non-null
        /// item.
        /// </summary>
        public override int GetHashCode()
        {
            return _item.GetHashCode();
        }

        /// <summary>
        /// Converts a multicast delegate into another delegate type with a compatible signature,
        /// keeping every target, method and invocation order.
        /// </summary>
        public static TResult CastDelegate<TResult>(MulticastDelegate source)
        {
            Delegate combined = null;
            Delegate[] invocations = source.GetInvocationList();
            foreach (Delegate del in invocations)
            {
                // Throws ArgumentException if a method does not fit the signature of TResult;
                // Combine with a null first argument just returns the second, so the first loop
                // pass seeds the chain.
                Delegate rebound = Delegate.CreateDelegate(typeof(TResult), del.Target, del.Method);
                combined = Delegate.Combine(combined, rebound);
            }
            return (TResult)(object)combined;
        }
    }
}

namespace Teldetix.VSTO.Excel.Native
{
    public class Areas : Wrapper, IAreas
    {
        public Areas(ExcelInterop.Areas item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Areas), releaseOnDispose)
        {

        }

        public int Count
        {
            get
            {
                // COM can return the count as a double, which GetInt truncates to int.
                return GetInt(GetProperty("Count"));
            }
        }

        public IRange this[object Index]
        {
            get
            {
                // Index goes to COM unchanged, so it can be a number or a name; a result that is
                // not a Range reaches Wrap as null.
                return Wrapper.Wrap(GetProperty("Item", new object[] { Index }) as ExcelInterop.Range);
            }
        }

        /// <summary>
        /// The generic and non-generic enumerators use the same converter, so both yield IRange
        /// wrappers.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return GetEnumerator<IRange>(x => Wrapper.Wrap(x as ExcelInterop.Range));
        }

        IEnumerator<IRange> IEnumerable<IRange>.GetEnumerator()
        {
            return GetEnumerator<IRange>(x => Wrapper.Wrap(x as ExcelInterop.Range));
        }
    }

    public class Border : Wrapper, IBorder
    {
        public Border(ExcelInterop.Border item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Border), releaseOnDispose)
        {

        }

        public Color Color
        {
            get
            {
                // A color that is not a double, such as null, becomes a Color with Value 0.
                return new Color(GetProperty("Color"));
            }
            set
            {
                SetProperty("Color", value.Value);
            }
        }

        public object ColorIndex
        {
            get
            {
                return GetProperty("ColorIndex");
            }
            set
            {
                // The dynamic cast picks the SetProperty overload at run time, so an object[]
                // value goes to the array overload and any other value goes to the single-value
                // overload.
                SetProperty("ColorIndex", (dynamic)value);
            }
        }

        public XlLineStyle LineStyle
        {
            get
            {
                return (XlLineStyle)GetProperty("LineStyle");
            }
            set
            {
                SetProperty("LineStyle", value);
            }
        }

        public XlBorderWeight Weight
        {
            get
            {
                return (XlBorderWeight)GetProperty("Weight");
            }
            set
            {
                SetProperty("Weight", value);
            }
        }

        /// <summary>
        /// A tint runs from -1 (darkest) to 1 (lightest), so it keeps its fraction.
        /// </summary>
        public double TintAndShade
        {
            get
            {
                return Convert.ToDouble(GetProperty("TintAndShade"));
            }
            set
            {
                SetProperty("TintAndShade", value);
            }
        }
    }

    public class Borders : Wrapper, IBorders
    {
        public Borders(ExcelInterop.Borders item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Borders), releaseOnDispose)
        {

        }

        public XlLineStyle LineStyle
        {
            get
            {
                return (XlLineStyle)GetProperty("LineStyle");
            }
            set
            {
                SetProperty("LineStyle", value);
            }
        }

        public object Value
        {
            get
            {
                return GetProperty("Value");
            }
            set
            {
                // Dynamic binding only delays overload resolution here; null still goes to COM as
                // null, which clears the value.
                SetPropertyNullable("Value", (dynamic)value);
            }
        }

        /// <summary>
        /// The interop result is cast with as, so a non-Border result reaches Wrap as null.
        /// </summary>
        public IBorder this[XlBordersIndex Index]
        {
            get
            {
                return Wrapper.Wrap(GetProperty("Item", new object[] { Index }) as ExcelInterop.Border);
            }
        }

        public IEnumerator<IBorder> GetEnumerator()
        {
            return GetEnumerator<IBorder>(x => Wrapper.Wrap(x as ExcelInterop.Border));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator<IBorder>(x => Wrapper.Wrap(x as ExcelInterop.Border));
        }
    }

    public class Characters : Wrapper, ICharacters
    {
        public Characters(ExcelInterop.Characters item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Characters), releaseOnDispose)
        {

        }

        public int Count
        {
            get
            {
                return GetInt(GetProperty("Count"));
            }
        }

        public IFont Font
        {
            get
            {
                return Wrapper.Wrap(GetProperty("Font") as ExcelInterop.Font);
            }
        }

        public string Text
        {
            get
            {
                // A non-string result, such as null, gives null rather than an exception.
                return GetProperty("Text") as string;
            }
            set
            {
                SetProperty("Text", value);
            }
        }
    }

    public class Dialog : Wrapper, IDialog
    {
        public Dialog(ExcelInterop.Dialog item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Dialog), releaseOnDispose)
        {

        }

        /// <summary>
        /// Every argument defaults to null so callers give only the leading ones.
        /// </summary>
        public bool Show(object Arg1 = null, object Arg2 = null, object Arg3 = null, object Arg4 = null, object Arg5 = null, object Arg6 = null, object Arg7 = null, object Arg8 = null, object Arg9 = null, object Arg10 = null, object Arg11 = null, object Arg12 = null, object Arg13 = null, object Arg14 = null, object Arg15 = null, object Arg16 = null, object Arg17 = null, object Arg18 = null, object Arg19 = null, object Arg20 = null, object Arg21 = null, object Arg22 = null, object Arg23 = null, object Arg24 = null, object Arg25 = null, object Arg26 = null, object Arg27 = null, object Arg28 = null, object Arg29 = null, object Arg30 = null)
        {
            // All thirty slots are always sent; the nulls become Missing.Value inside
            // InvokeMethod, so COM treats them as omitted.
            object[] Params = new object[] { Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15, Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 };
            // The unboxing cast requires COM to return a bool; any other result throws
            // InvalidCastException.
            return (bool)InvokeMethod("Show", Params);
        }
    }

    public class Dialogs : Wrapper, IDialogs
    {
        public Dialogs(ExcelInterop.Dialogs item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Dialogs), releaseOnDispose)
        {

        }

        public int Count
        {
            get
            {
                return GetInt(GetProperty("Count"));
            }
        }

        public IDialog this[object Index]
        {
            get
            {
                // Index is forwarded unchanged, and the result is cast to Dialog before Wrap.
                return Wrapper.Wrap(GetProperty("Item", new object[] { Index }) as ExcelInterop.Dialog);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return GetEnumerator<IDialog>(x => Wrapper.Wrap(x as ExcelInterop.Dialog));
        }

        IEnumerator<IDialog> IEnumerable<IDialog>.GetEnumerator()
        {
            return GetEnumerator<IDialog>(x => Wrapper.Wrap(x as ExcelInterop.Dialog));
        }
    }

    public class Font : Wrapper, IFont
    {
        public Font(ExcelInterop.Font item, bool releaseOnDispose = false) : base(item, typeof(ExcelInterop.Font), releaseOnDispose)
        {

        }

        public bool Bold
        {
            get
            {
                // The unboxing cast requires a bool result from COM; a value of any other type
                // throws InvalidCastException.
                return (bool)GetProperty("Bold");
            }
            set
            {
                SetProperty("Bold", value);
            }
        }

        public Color Color
        {
            get
            {
                return new Color(GetProperty("Color"));
            }
            set
            {
                SetProperty("Color", value.Value);
            }
        }

        public object ColorIndex
        {
            get
            {
                return GetProperty("ColorIndex");
            }
            set
            {
                SetProperty("ColorIndex", (dynamic)value);
            }
        }

        public bool Italic
        {
            get
            {
                return (bool)GetProperty("Italic");
            }
            set
            {
                SetProperty("Italic", value);
            }
        }

        /// <summary>
        /// The application returns an underline style number; any style but none
        /// (xlUnderlineStyleNone, -4142) counts as underlined.
        /// </summary>
        public bool Underline
        {
            get
            {
                return GetInt(GetProperty("Underline")) != -4142;
            }
            set
            {
                SetProperty("Underline", value);
            }
        }

        public string Name
        {
            get
            {
                return GetProperty("Name") as string;
            }
            set
            {
                SetProperty("Name", value);
            }
        }

        public bool OutlineFont
        {
            get
            {
                return (bool)GetProperty("OutlineFont");
            }
            set
            {
                SetProperty("OutlineFont", value);
            }
        }

        public bool Shadow
        {
            get
            {
                return (bool)GetProperty("Shadow");
            }
            set
            {
                SetProperty("Shadow", value);
            }
        }

        public double Size
        {
            get
            {
                // Read as a double, because point sizes can be fractional, such as 10.5.
                return (double)GetProperty("Size");
            }
            set
            {
                SetProperty("Size", value);
            }
        }

        public bool Strikethrough
        {
            get
            {
                return (bool)GetProperty("Strikethrough");
            }
            set
            {
                SetProperty("Strikethrough", value);
            }
        }

        public bool Subscript
        {
            get
            {
                return (bool)GetProperty("Subscript");
            }
            set
            {
                SetProperty("Subscript", value);
            }
        }

        public bool Superscript
        {
            get
            {
                return (bool)GetProperty("Superscript");
            }
            set
            {
                SetProperty("Superscript", value);
            }
        }
    }
}
