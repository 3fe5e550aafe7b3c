/*
 * Helpers over the worksheet wrappers for common Excel tasks. They find the last row with data in
 * chosen columns, read the selection on a given sheet, and build and select multi-cell ranges from
 * row and column pairs. They also create a workbook from embedded bytes. Large cell lists are
 * split into batches whose address strings are joined by the culture's list separator and retried
 * with the other separator if Excel rejects them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Teldetix.Errors;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JetBrains.Annotations;
using Teldetix.Utils;
using System.Linq;
using Teldetix.VSTO.Excel;

namespace Teldetix.Utils
{
    public static class ExcelUtil
    {
        private const int ColorIndexBlack = 1;

        public static int ComputeLastUsedRow(IWorksheet sheet, int[] columnsToLookIn, int maxAllowableRow)
        {
            var rangeOfRealContent = sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
            var rowCount = Math.Min(maxAllowableRow, rangeOfRealContent.Row);
            var dataCells = new List<ExcelDataBlock>();
            foreach (int columnIndex in columnsToLookIn)
                dataCells.Add(new ExcelDataBlock(sheet, 1, rowCount, columnIndex, columnIndex, ExcelDataBlock.Type.Value));
            // Scans upward and returns the first row with non-blank text in any listed column. If
            // the last cell is in row 500 and maxAllowableRow is 200, rows 1 to 200 are read, and
            // a value at row 150 with nothing below returns 150. Row 1 is not checked; it is the
            // fallback.
            for (int row = rowCount; row > 1; row--)
            {
                foreach (var dataRange in dataCells)
                {
                    if (!string.IsNullOrWhiteSpace(dataRange.GetItemRowFirstColumn(row)))
                        return row;
                }
            }
            return 1;
        }

        public static IRange GetApplicationSelection(IWorksheet worksheet)
        {
            try
            {
                IRange range = Teldetix.ExcelAddIn.ExcelApp.ActiveWindow.RangeSelection;
                // The selection belongs to the active window, so a selection on another sheet is
                // not the one wanted.
                if (range.Worksheet == worksheet)
                    return range;
                // Screen updating is turned on around activating the requested sheet and then
                // restored to its earlier value.
                var screenUpdatingOriginalValue = Teldetix.Utils.Util.ScreenUpdating;
                Teldetix.Utils.Util.ScreenUpdating = true;
                ((ISheet) worksheet).Activate();
                range = Teldetix.ExcelAddIn.ExcelApp.ActiveWindow.RangeSelection;
                Teldetix.Utils.Util.ScreenUpdating  =screenUpdatingOriginalValue;
                return range;
            }
            catch (Exception ex)
            {
                // Any failure logs a message for the user and is rethrown wrapped in
                // UnexpectedEndException.
                ErrorLogManager.AddError("Invalid selection. Are you sure that your Excel document has some cells selected? (rather than objects or charts, for example)");
                throw new UnexpectedEndException(ex);
            }
        }

        public static RowCol GreatestRowColAmongstSheets(List<IWorksheet> worksheets)
        {
            // Starting at (1, 1) means an empty list gives row 1, column 1.
            int maxRow = 1;
            int maxCol = 1;
            foreach (var sheet in worksheets)
            {
                var lastCell = sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
                maxRow = Math.Max(maxRow, lastCell.Row);
                maxCol = Math.Max(maxCol, lastCell.Column);
            }
            return new RowCol(maxRow, maxCol);
        }

        public static void CloseWorkbookByNameIfAny(IWorkbooks workbooks, string name)
        {
            foreach (var workbook in workbooks)
            {
                if (workbook.Name == name)
                {
                    workbook.Close();
                    // Stops after the first match, so only one workbook with that exact name is
                    // closed, and the collection is not enumerated again after it changes.
                    break;
                }
            }
        }

        public static IRange UnionRanges(IApplication app, IRange originalRange, IRange rangeToAdd)
        {
            // A null original range lets callers start a running union from nothing.
            return originalRange == null ? rangeToAdd : app.Union(originalRange, rangeToAdd);
        }

        public static IRange UnionRanges(IWorksheet worksheet, params RowCol[] rowCols)
        {
            var app = worksheet.Application;

            List<string> tempCellAddressAccumulator = new List<string>();
            // Turns the pending addresses into one range, unions it with the range built so far
            // and empties the pending list. If Excel rejects the string joined with the culture's
            // list separator, a semicolon is swapped for a comma, or a comma for a semicolon, and
            // it is tried once more. Any other separator rethrows.
            Func<IRange, IRange> unionWithLatest = (range =>
                                                        {
                                                            try
                                                            {
                                                                string rangeString = string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, tempCellAddressAccumulator);
                                                                var retVal = UnionRanges(app, range, worksheet.Range(rangeString));
                                                                tempCellAddressAccumulator.Clear();
                                                                return retVal;
                                                            }
                                                            catch (COMException)
                                                            {
                                                                string joinCharacter;
                                                                switch (System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator)
                                                                {
                                                                    case ";":
                                                                        joinCharacter = ",";
                                                                        break;
                                                                    case ",":
                                                                        joinCharacter = ";";
                                                                        break;
                                                                    default:
                                                                        throw;
                                                                }
                                                                string rangeString = string.Join(joinCharacter, tempCellAddressAccumulator);
                                                                var retVal = UnionRanges(app, range, worksheet.Range(rangeString));
                                                                tempCellAddressAccumulator.Clear();
                                                                return retVal;
                                                            }
                                                        });
            IRange rangeSoFar = null;
            foreach (var rowCol in rowCols)
            {
                tempCellAddressAccumulator.Add(Util.ColumnLetter(rowCol.Column) + rowCol.Row);
                // A batch is flushed once it holds more than 30 addresses, so each Range call gets
                // at most 31. For 70 pairs, the unions are 31, 31 and a final 8.
                if (tempCellAddressAccumulator.Count > 30) 
                    rangeSoFar = unionWithLatest(rangeSoFar);
            }
            if (tempCellAddressAccumulator.Count > 0) 
                rangeSoFar = unionWithLatest(rangeSoFar); // do the last grouped set

            // Null when no pairs were passed.
            return rangeSoFar;
        }

        public static void SelectCells(IWorksheet worksheet, params RowCol[] rowCols)
        {
            ((ISheet) worksheet).Activate();
            // With no cells given, the selection falls back to A1 on the activated sheet.
            if (rowCols == null || rowCols.Length == 0)
            {
                worksheet.Cell(1, 1).Select();
            }
            else
            {
                UnionRanges(worksheet, rowCols).Select();
            }
        }

        public static IRange[] GetRanges(IWorksheet worksheet, List<RowCol> rowCols)
        {
            List<IRange> retval = new List<IRange>();
            // Splits the list into groups of 60 plus one group for the remainder, and returns one
            // union per group. 130 pairs give three ranges of 60, 60 and 10, and each group of 60
            // is itself built as 31 plus 29. An empty list gives an empty array.
            int count = rowCols.Count/60;
            for (int j = 0; j < count; j++)
            {
                var rowColsBatch = rowCols.GetRange(j*60, 60).ToArray();
                retval.Add(UnionRanges(worksheet, rowColsBatch));
            }
            if (rowCols.Count%60 != 0)
            {
                RowCol[] rowColsBatch = rowCols.GetRange(count*60, rowCols.Count%60).ToArray();
                retval.Add(UnionRanges(worksheet, rowColsBatch));
            }
            return retval.ToArray();
        }

        public static IWorkbook CloneWorkbook(byte[] resource)
        {
            // The bytes are written to a temporary file, and the stream is closed before Excel is
            // asked to add a workbook from that path.
            using(TempDirectory tempDirectory = new TempDirectory(false))
            {
                var filename = tempDirectory.AddFile("N'table New Project.xlsx");
                using (FileStream f = new FileStream(filename, FileMode.Create, FileAccess.Write))
                    f.Write(resource, 0, resource.Length);
                // Workbooks.Add with a file path creates a new workbook based on that file rather
                // than opening the file itself.
                return ExcelAddIn.ExcelApp.Workbooks.Add(filename);
            }
        }

        public enum BorderStatus
        {
            Draw, Remove, Ignore
        }

        /// <summary>
        /// Snapshot of a rectangular range's values or formulas, read from Excel in one call into a
        /// 1-based object array.
        /// </summary>
        private class ExcelDataBlock
        {
            public enum Type { Value, Formula }

            private readonly int _startRow;
            private object[,] _values;

            public ExcelDataBlock(IWorksheet worksheet, int startRow, int endRow, int startColumn, int endColumn, Type type)
            {
                _startRow = startRow;
                var range = worksheet.Range(_startRow, endRow, startColumn, endColumn);
                switch (type)
                {
                    case Type.Value:
                        StoreValues(range.Value);
                        break;
                    case Type.Formula:
                        StoreValues(range.Formula);
                        break;
                    default:
                        // An unknown type reports the problem to the user and leaves the block
                        // with no stored values.
                        MessageBox.Show(
                            "Unknown type " + type + " for copying values.  Please report this error to the developer.",
                            "Unexpected value type", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }

            [UsedImplicitly]
            [System.Reflection.Obfuscation(Exclude = true)]
            private void StoreValues(object value)
            {
                try
                {
                    // A multi-cell range returns a 2D array, but a single cell returns its bare
                    // value, and an empty cell returns null. Those cases are wrapped into a 2 by 2
                    // array at [1, 1] so the same 1-based indexing works.
                    if (value == null)
                        throw new InvalidCastException();
                    _values = (object[,])value;
                }
                catch
                {
                    _values = new object[2, 2];
                    _values[1, 1] = value;
                }
            }


            public string GetItemRowFirstColumn(int row)
            {
                // Converts a sheet row to an array row: startRow 1 and row 150 give index 150.
                // Blank cells read as an empty string.
                int internalRow = row - _startRow + 1;
                return Convert.ToString(_values[internalRow, 1]);
            }
        }
    }
}
