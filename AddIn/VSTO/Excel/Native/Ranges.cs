/*
 * Wraps a collection of ranges with a count, indexed lookup, and enumeration that yields each
 * member as a wrapped IRange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class Ranges : Wrapper, IRanges
    {
        public Ranges(ms.Ranges item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Ranges), releaseOnDispose)
        {
        }

        /// <summary>
        /// This class reads Item through GetProperty with the index as its argument, while the
        /// other collections call Item through InvokeMethod.
        /// </summary>
        public IRange this[Object Index] { get { return Wrap(GetProperty("Item", new Object[] { Index },null) as ms.Range); } }

        public int Count { get { return GetInt(GetProperty("Count", null, null)); } }

        public IEnumerator GetEnumerator()
        {
            // The non-generic and generic enumerators share one conversion, so both yield wrapped
            // ranges.
            return this.GetEnumerator<IRange>(x => Wrap(x as ms.Range));
        }

        IEnumerator<IRange> IEnumerable<IRange>.GetEnumerator()
        {
            return this.GetEnumerator<IRange>(x => Wrap(x as ms.Range));
        }

    }
}
