/*
 * Wraps the host's Workbooks collection: Count, Add and enumeration, with every workbook handed
 * back as an IWorkbook wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class Workbooks : Wrapper, IWorkbooks
    {
        public Workbooks(ms.Workbooks item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Workbooks), releaseOnDispose)
        {
        }

        public int Count { get { return GetInt(GetProperty("Count")); } }

        public IWorkbook Add(object Template = null)
        {
            // Template is always sent as a one-element array, even when it is null.
            return Wrap(InvokeMethod("Add", new[] { Template }) as ms.Workbook);
        }

        /// <summary>
        /// Both enumerators share one conversion, so the generic and non-generic forms yield the
        /// same wrappers.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return GetEnumerator<IWorkbook>(x => Wrap(x as ms.Workbook));
        }

        IEnumerator<IWorkbook> IEnumerable<IWorkbook>.GetEnumerator()
        {
            return GetEnumerator<IWorkbook>(x => Wrap(x as ms.Workbook));
        }
    }
}
