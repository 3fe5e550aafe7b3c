/*
 * Wraps one host Worksheet. Each property and method is passed by name to the Wrapper helpers, and
 * returned ranges and workbooks are wrapped. The cell, row and column helpers are built on the
 * Cells, Rows and Columns ranges, so their indexes follow the host's numbering.
 */
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class Worksheet : Wrapper, IWorksheet
    {
        public Worksheet(ms.Worksheet item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Worksheet), releaseOnDispose)
        {
        }

        public IRange Cells { get { return Wrap(GetProperty("Cells") as ms.Range); } }

        public IRange Rows { get { return Wrap(GetProperty("Rows") as ms.Range); } }

        /// <summary>
        /// Returns the base class's _Application instead of asking the host.
        /// </summary>
        public IApplication Application { get { return _Application; } }

        public IWorkbook Parent { get { return Wrap(GetProperty("Parent") as ms.Workbook); } }

        public string Name { get { return GetProperty("Name") as string; } set { SetProperty("Name", value); } }

        public void Activate()
        {
            InvokeMethod("Activate");
        }

        public void Select(object Replace = null)
        {
            InvokeMethod("Select", new[] { Replace });
        }

        public IRange Range(string address)
        {
            return Wrap(GetProperty("Range", new object[] { address }) as ms.Range);
        }

        public IRange Range(int firstRow, int lastRow, int firstColumn, int lastColumn)
        {
            // Range(2, 5, 1, 3) asks for the area from Cell(2, 1) to Cell(5, 3).
            return Wrap(GetProperty("Range", new object[] { Cell(firstRow, firstColumn), Cell(lastRow, lastColumn) }) as ms.Range);
        }

        public IRange Cell(int row, int column)
        {
            return Cells[row, column];
        }

        public IRange Column(int column)
        {
            // Indexes the sheet's Columns range with a single value, so Column(3) is the third
            // column.
            return Wrap(GetProperty("Columns") as ms.Range)[column];
        }

        public IRange Row(int row)
        {
            return Rows[row];
        }
    }
}
