/*
 * Wraps a cell interior. It exposes the fill colour through the Color type, the colour index as a
 * dynamic value, and the fill pattern.
 */
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class Interior : Wrapper, IInterior
    {
        public Interior(ms.Interior item, bool releaseOnDispose = false)
            :base(item,typeof(ms.Interior),releaseOnDispose)
        {
        }

        public Color Color
        {
            get
            {
                // The getter builds a Color from the raw property value, and the setter writes
                // back value.Value, so both reads and writes go through the Color type.
                return new Color(GetProperty("Color",null,null));
            }
            set
            {
                SetProperty("Color", value.Value);
            }
        }

        //strange behaviour, http://msdn.microsoft.com/en-us/library/microsoft.office.interop.excel.interior.colorindex.aspx
        //this is done to prevent a enumeration from being consumed, which again causes IDispatch to complain
        public dynamic ColorIndex
        {
            get
            {
                // Because the property is dynamic, the value passes through uncast in both
                // directions and no enum conversion happens here.
                return (dynamic) GetProperty("ColorIndex", null, null);
            }
            set
            {
                SetProperty("ColorIndex", value);
            }
        }

        public XlPattern Pattern { get { return (XlPattern)GetProperty("Pattern", null, null); } set { SetProperty("Pattern", value); } }

    }
}
