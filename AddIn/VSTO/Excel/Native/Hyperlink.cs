/*
 * Wraps a single hyperlink. Its address parts, tip and display text are read and written as
 * strings, and its range comes back wrapped. Delete, AddToFavorites, CreateNewDocument and Follow
 * pass their arguments to Excel in a fixed order.
 */
using System;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class Hyperlink : Wrapper, IHyperlink
    {
        public Hyperlink(ms.Hyperlink item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Hyperlink), releaseOnDispose)
        {
        }

        public IRange Range { get { return Wrap(GetProperty("Range",null,null) as ms.Range); } }

        /// <summary>
        /// Every string getter in this class uses as, so a missing or non-string value reads as
        /// null rather than throwing.
        /// </summary>
        public string Address { get { return GetProperty("Address", null, null) as string; } set { SetProperty("Address", value); } }

        public string EmailSubject { get { return GetProperty("EmailSubject", null, null) as string; } set { SetProperty("EmailSubject", value); } }

        public string Name { get { return GetProperty("Name", null, null) as string; } }

        public string ScreenTip { get { return GetProperty("ScreenTip", null, null) as string; } set { SetProperty("ScreenTip", value); } }

        public string SubAddress { get { return GetProperty("SubAddress", null, null) as string; } set { SetProperty("SubAddress", value); } }

        public string TextToDisplay { get { return GetProperty("TextToDisplay", null, null) as string; } set { SetProperty("TextToDisplay", value); } }

        /// <summary>
        /// Unlike the string properties, this cast throws when Excel returns null or a value that
        /// is not an int.
        /// </summary>
        public int Type { get { return (int)GetProperty("Type",null,null); } }

        public void Delete()
        {
            InvokeMethod("Delete", null, null);
        }

        public void AddToFavorites()
        {
            InvokeMethod("AddToFavorites", null, null);
        }

        public void CreateNewDocument(string Filename, bool EditNow, bool Overwrite)
        {
            // Filename, EditNow and Overwrite are passed by position, so reordering the array
            // would hand Excel the wrong values.
            object[] args = new object[] { Filename, EditNow, Overwrite };
            InvokeMethod("CreateNewDocument", args, null);
        }

        public void Follow(bool NewWindow = false, object AddHistory = null, object ExtraInfo = null, object Method = null, string HeaderInfo = null)
        {
            // Arguments left at their defaults travel as null in their own slots, which keeps all
            // five positions aligned. NewWindow defaults to false rather than null.
            object[] args = new object[] { NewWindow, AddHistory, ExtraInfo, Method, HeaderInfo };
            InvokeMethod("Follow", args, null);
        }
    }
}
