/*
 * Wraps a cell style and exposes only its font, which it returns as a wrapped IFont.
 */
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class Style : Wrapper, IStyle
    {
        public Style(ms.Style item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Style), releaseOnDispose)
        {
        }

        public IFont Font { get { return Wrap(GetProperty("Font", null, null) as ms.Font); } }

    }
}
