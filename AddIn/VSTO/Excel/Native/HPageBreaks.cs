/*
 * Wraps a collection of horizontal page breaks, giving a count, lookup by index, Add before a
 * range, and enumeration that wraps each native break as IHPageBreak.
 */
using System.Collections;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class HPageBreaks : Wrapper, IHPageBreaks
    {
        public HPageBreaks(ms.HPageBreaks item, bool releaseOnDispose = false)
            : base(item, typeof(ms.HPageBreaks), releaseOnDispose)
        {
        }
        #region IHPageBreaks
        /// <summary>
        /// Count goes through GetInt, not the plain (int) cast that FormatConditions.Count uses.
        /// </summary>
        public int Count { get { return GetInt(GetProperty("Count", null, null)); } }

        public IHPageBreak this[object index] { get { return Wrap(InvokeMethod("Item", new object[] { index }, null) as ms.HPageBreak); } }

        /// <summary>
        /// Makes the same Item call as the indexer, but takes an int index.
        /// </summary>
        public IHPageBreak GetItem(int index)
        {
            return Wrap(InvokeMethod("Item", new object[] { index }, null) as ms.HPageBreak);
        }
        public IHPageBreak Add(IRange before)
        {
            // Like ModifyAppliesToRange, this needs the library's own Range class; any other
            // IRange fails the cast.
            return Wrap(InvokeMethod("Add", new object[] { ((Range)before).UnWrap() }, null) as ms.HPageBreak);
        }
        #endregion
        public IEnumerator GetEnumerator()
        {
            return this.GetEnumerator<IHPageBreak>(x => Wrap(x as ms.HPageBreak));
        }

        /// <summary>
        /// This explicit interface indexer only forwards to the public one, so both paths make the
        /// same Item call.
        /// </summary>
        IHPageBreak IHPageBreaks.this[object index] {
            get
            {
                {
                    return this[index];
                }
            }
        }

    }
}
