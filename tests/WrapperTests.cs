/*
 * Drives a live Excel instance through the Teldetix.VSTO wrappers and checks how they read and
 * write cells, track selection and active workbooks, and map failing calls to their own exception
 * types. Each test starts its own Excel application through NewApplication. The last test checks
 * the Color struct on its own: it packs red, green and blue into one integer and converts to and
 * from System.Drawing.Color.
 */
using System;
using System.Runtime.InteropServices;
using Teldetix;
using Teldetix.VSTO;
using Teldetix.VSTO.Excel;
using Xunit;
using Drawing = System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class WrapperTests
    {
        private static IApplication NewApplication()
        {
            // Each call starts a new Excel process and wraps it, so the tests share no workbook
            // state.
            return new Teldetix.VSTO.Excel.Native.Application(new Excel.ApplicationClass());
        }

        [Fact]
        public void DrivesWorkbooksSheetsAndCellsThroughTheWrappers()
        {
            IApplication app = NewApplication();
            IWorkbook book = app.Workbooks.Add();
            IWorksheet sheet = app.ActiveSheet;

            sheet.Cell(1, 1).Value = "Name";
            // A two-dimensional array fills the 2x2 block row by row: A2=1, B2=2, A3=3, B3=4.
            sheet.Range("A2:B3").Value = new object[,] { { 1.0, 2.0 }, { 3.0, 4.0 } };

            Assert.Equal("Name", sheet.Range("A1").Value);
            object[,] values = sheet.Range(2, 3, 1, 2).Value;
            // The returned array is 1-based as in Excel, so [2, 2] is the bottom-right value 4.0.
            Assert.Equal(4.0, values[2, 2]);
            // Indexes inside a row or column range are relative: Row(3)[1, 1] is A3 and
            // Column(2)[2, 1] is B2.
            Assert.Equal(3.0, sheet.Row(3)[1, 1].Value);
            Assert.Equal(2.0, sheet.Column(2)[2, 1].Value);

            sheet.Range("B2:B3").Select();
            Assert.Equal(2, app.Selection.Column);
            // Count is the number of cells selected, here B2 and B3.
            Assert.Equal(2, app.Selection.Count);
            Assert.Equal(2, app.ActiveWindow.RangeSelection.Row);

            app.Workbooks.Add();
            // Adding a workbook makes the new one active.
            Assert.NotEqual(book.Name, app.ActiveWorkbook.Name);
            ((ISheet)sheet).Activate();
            // Activating a sheet also brings its workbook back to the front.
            Assert.Equal(book.Name, app.ActiveWorkbook.Name);
            Assert.Equal(book.Name, sheet.Parent.Name);
        }

        [Fact]
        public void FailingCallsComeBackAsTheWrapperExceptions()
        {
            IApplication app = NewApplication();
            IWorkbook book = app.Workbooks.Add();
            IWorksheet sheet = app.ActiveSheet;

            // A COM error keeps its code.
            VSTOException bad = Assert.Throws<VSTOException>(() => sheet.Range("not an address"));
            // The HRESULT is kept as an unsigned code.
            Assert.Equal(0x800A03ECu, bad.Code);

            // A failure inside the call that is not a COM error.
            Assert.Throws<VSTOInvalidOperationException>(() => sheet.Cells["row", null]);

            // The object-required code means the object is gone.
            IRange cell = sheet.Cell(1, 1);
            book.Close();
            // The cell wrapper outlives its closed workbook, and reading it must raise the
            // disposed exception.
            Assert.Throws<VSTOObjectDisposedException>(() => cell.Value);

            // A member that does not exist, and a bare COM error, are not classified.
            Exception plain = VSTOException.Define("m", new COMException("x", unchecked((int)0x800A01A8)));
            // Define returns the base VSTOException for a code it does not classify.
            Assert.Equal(typeof(VSTOException), plain.GetType());
            Assert.Equal(typeof(VSTOException), Assert.ThrowsAny<VSTOException>(() => app.Calculation).GetType());
        }

        [Fact]
        public void ColorPacksRedInTheLowByteAndConvertsBothWays()
        {
            var color = new Color(1, 2, 3);
            // Red sits in the low byte: 1 + 2×256 + 3×65536 = 197121.
            Assert.Equal(197121, color.Value);
            Drawing.Color drawing = color;
            Assert.Equal(Drawing.Color.FromArgb(255, 1, 2, 3), drawing);
            Assert.True(color == Drawing.Color.FromArgb(1, 2, 3));
            // Alpha is ignored in comparison, so alpha 128 still equals the packed colour.
            Assert.True(Drawing.Color.FromArgb(128, 1, 2, 3) == color);

            Assert.Equal(Drawing.Color.Black, (Drawing.Color)new Color(0));
            // A string that does not parse as a number gives 0.
            Assert.Equal(0, new Color("not a double").Value);
            // A component too large to pack is expected to throw OverflowException.
            Assert.Throws<OverflowException>(() => new Color(0, 0, int.MaxValue));
        }
    }
}
