/*
 * Wraps a collection of hyperlinks with a count, lookup, Add, Delete, enumeration and a Clear
 * helper that deletes the links one at a time. Every native hyperlink handed out is first wrapped
 * as IHyperlink.
 */
using System.Collections;
using System.Collections.Generic;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    /// <summary>
    /// Excel.Hyperlinks unfortunately does not implement IEnumerable
    /// </summary>
    public class Hyperlinks : Wrapper, IHyperlinks
    {
       
        public Hyperlinks(ms.Hyperlinks item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Hyperlinks), releaseOnDispose)
        {
        }

        /// <summary>
        /// convenience method to delete hyperlinks present on i.e. removal of fragments into different document
        /// </summary>
        public void Clear()
        {
            //enumerate last to first thus ensuring no 'holes'
            for (int i = Count; i > 0; i--)
            {
                // Count is read once when the loop starts, and indices are one-based. With three
                // links, the loop fetches 3, then 2, then 1, and the lower indices still point at
                // the same links after each deletion.
                var link = Wrap(InvokeMethod("Item", new object[] { i }, null) as ms.Hyperlink);
                link.Delete();
                // Each pass releases its temporary wrapper right after deleting the link.
                link.Release();
            }
        }

        public void Delete()
        {
            InvokeMethod("Delete", null, null);
        }

        public int Count { get { return GetInt(GetProperty("Count", null, null)); } }

        public IHyperlink Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            // Anchor and Address come first, and the optional values follow in fixed slots, as
            // null when the caller omits them.
            object[] args = new object[] { Anchor, Address, SubAddress, ScreenTip, TextToDisplay };
            return Wrap(InvokeMethod("Add", args, null) as ms.Hyperlink);
        }

        public IHyperlink GetItem(object index)
        {
            // Forwards to the indexer, so both paths make the same Item call.
            return this[index];
        }
        public IHyperlink this[object index] { get { return Wrap(InvokeMethod("Item",new object[]{ index },null) as ms.Hyperlink); } }

        public IEnumerator GetEnumerator()
        {
            
            // The non-generic and generic enumerators use the same conversion, so both yield
            // wrapped IHyperlink items.
            return this.GetEnumerator<IHyperlink>(x => Wrap(x as ms.Hyperlink));
        }

        IEnumerator<IHyperlink> IEnumerable<IHyperlink>.GetEnumerator()
        {
            return this.GetEnumerator<IHyperlink>(x => Wrap(x as ms.Hyperlink));
        }
    }
}
