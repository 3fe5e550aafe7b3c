/*
 * Wraps a page setup: header and footer texts, print titles, gridlines, page order, orientation
 * and zoom. Each value is read and written by name on the native object.
 */
using Teldetix.VSTO.Excel;
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class PageSetup : Wrapper, IPageSetup
    {

        public PageSetup(ms.PageSetup item, bool releaseOnDispose = false)
            : base(item, typeof(ms.PageSetup), releaseOnDispose)
        {
        }

        /// <summary>
        /// The six header and footer properties are strings. Each getter yields null if Excel
        /// returns anything that is not a string.
        /// </summary>
        public string CenterFooter { get { return GetProperty("CenterFooter", null, null) as string; } set { SetProperty("CenterFooter", value); } }

        public string CenterHeader { get { return GetProperty("CenterHeader", null, null) as string; } set { SetProperty("CenterHeader", value); } }

        public string LeftFooter { get { return GetProperty("LeftFooter", null, null) as string; } set { SetProperty("LeftFooter", value); } }

        public string LeftHeader { get { return GetProperty("LeftHeader", null, null) as string; } set { SetProperty("LeftHeader", value); } }

        /// <summary>
        /// Order and Orientation unbox straight to their enums, so they throw if the value comes
        /// back null.
        /// </summary>
        public XlOrder Order { get { return (XlOrder)GetProperty("Order", null, null); } set { SetProperty("Order", value); } }

        public XlPageOrientation Orientation { get { return (XlPageOrientation)GetProperty("Orientation", null, null); } set { SetProperty("Orientation", value); } }

        /// <summary>
        /// Print title rows and columns are kept as strings, like the header and footer texts.
        /// </summary>
        public string PrintTitleColumns { get { return GetProperty("PrintTitleColumns", null, null) as string; } set { SetProperty("PrintTitleColumns", value); } }

        public string PrintTitleRows { get { return GetProperty("PrintTitleRows", null, null) as string; } set { SetProperty("PrintTitleRows", value); } }

        /// <summary>
        /// The cast to bool throws if the value comes back null or is not a boolean.
        /// </summary>
        public bool PrintGridlines { get { return (bool)GetProperty("PrintGridlines", null, null); } set { SetProperty("PrintGridlines", value); } }

        public string RightFooter { get { return GetProperty("RightFooter", null, null) as string; } set { SetProperty("RightFooter", value); } }

        public string RightHeader { get { return GetProperty("RightHeader", null, null) as string; } set { SetProperty("RightHeader", value); } }

        //though defined as variant, howver the VB wants one to set it an int, which explains the weirdness on using COM automation
        public dynamic Zoom { get { return GetProperty("Zoom", null, null); } set { SetProperty("Zoom", value); } }
    }
}
