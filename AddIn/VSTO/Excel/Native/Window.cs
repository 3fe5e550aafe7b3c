/*
 * Wraps a host Window. RangeSelection passes its property name to GetProperty and returns the
 * result as a wrapped range.
 */
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class Window : Wrapper, IWindow
    {
        public Window(ms.Window item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Window), releaseOnDispose)
        {
        }

        public IRange RangeSelection { get { return Wrap(GetProperty("RangeSelection") as ms.Range); } }
    }
}
