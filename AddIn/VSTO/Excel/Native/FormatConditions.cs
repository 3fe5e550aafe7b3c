/*
 * Wraps Excel's collection of conditional formats. Callers can fetch items by index through the
 * Item call, count them, create them with Add and enumerate them, and each native condition is
 * wrapped as an IFormatCondition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class FormatConditions : Wrapper, IFormatConditions
    {
        public FormatConditions(ms.FormatConditions item, bool releaseOnDispose = false)
            : base(item, typeof(ms.FormatConditions), releaseOnDispose)
        {
        }

        public IFormatCondition this[object Index] { get { return Wrap(InvokeMethod("Item", new object[] { Index }, null) as ms.FormatCondition); } }

        public int Count { get { return (int)GetProperty("Count", null, null); } }

        /// <summary>
        /// A call with exactly three arguments, such as Add(type, op, formula), binds to this
        /// overload, because C# prefers the candidate that fills no defaulted parameters. Calls
        /// with one, two, or more than three arguments go to the overload below.
        /// </summary>
        public IFormatCondition Add(XlFormatConditionType Type, object Operator, object Formula1)
        {
            return Wrap(InvokeMethod("Add", new object[] { Type, Operator, Formula1 }, null) as ms.FormatCondition);
        }
        public IFormatCondition Add(XlFormatConditionType Type, object Operator = null, object Formula1 = null, object Formula2 = null, object String = null, object TextOperator = null, object DateOperator = null, object ScopeType = null)
        {
            // The array is passed positionally, so its order must match Excel's Add parameters.
            // Slots the caller leaves unset travel as null.
            object[] args = new object[] { Type, Operator, Formula1, Formula2, String, TextOperator, DateOperator, ScopeType };
            return Wrap(InvokeMethod("Add", args, null) as ms.FormatCondition);
        }

        public IEnumerator<IFormatCondition> GetEnumerator()
        {
            return this.GetEnumerator<IFormatCondition>(x => Wrap(x as ms.FormatCondition));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator<IFormatCondition>(x => Wrap(x as ms.FormatCondition));
        }
    }
}
