/*
 * Wraps one Excel conditional format behind IFormatCondition. Each member forwards to the COM
 * object by member name through the Wrapper base. Any COM object that comes back, such as the
 * interior, font or applies-to range, is wrapped again before it is returned.
 */
using System;
using ms = Microsoft.Office.Interop.Excel;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;

namespace Teldetix.VSTO.Excel.Native
{
    public class FormatCondition : Wrapper, IFormatCondition
    {
        public FormatCondition(ms.FormatCondition item, bool releaseOnDispose = false)
            :base(item,typeof(ms.FormatCondition), releaseOnDispose)
        {
        }

        public IInterior Interior { get { return Wrap(GetProperty("Interior", null, null) as ms.Interior); } }

        public IFont Font { get { return Wrap(GetProperty("Font", null, null) as ms.Font); } }

        public string Text
        {
            get { return GetProperty("Text", null, null) as string; }
            set { SetProperty("Text", value); }
        }

        public void Delete()
        {
            InvokeMethod("Delete", null, null);
        }

        /// <summary>
        /// The unboxing cast throws if Excel returns null or anything but a boxed int. The string
        /// properties below use as, so they yield null instead.
        /// </summary>
        public int Type { get { return (int)GetProperty("Type", null, null); } }

        public int Operator { get { return (int)GetProperty("Operator", null, null); } }

        public string Formula1 { get { return GetProperty("Formula1", null, null) as string; } }

        public string Formula2 { get { return GetProperty("Formula2", null, null) as string; } }

        public IRange AppliesTo { get { return Wrap(GetProperty("AppliesTo", null, null) as ms.Range); } }

        public void ModifyAppliesToRange(IRange Range)
        {
            // The argument must be this library's Range class, because the cast throws
            // InvalidCastException for any other IRange. A null argument passes the cast and then
            // fails at UnWrap.
            InvokeMethod("ModifyAppliesToRange", new object[] { ((Range)Range).UnWrap() }, null);
        }
        public void Modify(XlFormatConditionType Type, object Operator = null, string Formula1 = null, string Formula2 = null)
        {
           InvokeMethod("Modify",new object[]{ Type, Operator, Formula1, Formula2 },null);
        }
    }
}
