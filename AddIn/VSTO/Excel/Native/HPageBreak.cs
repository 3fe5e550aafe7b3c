/*
 * Wraps one horizontal page break. Its type and location can be read and set, its extent can be
 * read, and the break can be removed with Delete or moved with DragOff.
 */
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class HPageBreak : Wrapper, IHPageBreak
    {
        public HPageBreak(ms.HPageBreak item, bool releaseOnDispose = false)
            : base(item, typeof(ms.HPageBreak), releaseOnDispose)
        {
        }

        /// <summary>
        /// Type and Extent both unbox the returned value straight to the enum, so a null result
        /// throws.
        /// </summary>
        public XlPageBreak Type { get { return (XlPageBreak)GetProperty("Type", null, null); } set { SetProperty("Type", value); } }

        public XlPageBreakExtent Extent { get { return (XlPageBreakExtent)GetProperty("Extent", null, null); } }

        /// <summary>
        /// The setter hands Excel the native range: SetProperty unwraps the IRange wrapper, as Add
        /// in HPageBreaks does by hand.
        /// </summary>
        public IRange Location { get { return Wrap(GetProperty("Location", null, null) as ms.Range); } set { SetProperty("Location", value); } }

        public void Delete()
        {
            InvokeMethod("Delete", null, null);
        }

        public void DragOff(XlDirection direction, int regionIndex)
        {
            // Direction and region index are passed to Excel by position, in that order.
            InvokeMethod("DragOff", new object[] { direction, regionIndex }, null);
        }

    }
}
