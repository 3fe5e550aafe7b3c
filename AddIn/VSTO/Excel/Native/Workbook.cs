/*
 * Wraps one host Workbook. Name is read by property name, and Close and Activate invoke the host
 * methods of those names with no arguments.
 */
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class Workbook : Wrapper, IWorkbook
    {
        public Workbook(ms.Workbook item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Workbook), releaseOnDispose)
        {
        }

        public string Name { get { return GetProperty("Name") as string; } }

        public void Close()
        {
            InvokeMethod("Close");
        }

        public void Activate()
        {
            InvokeMethod("Activate");
        }
    }
}
