/*
 * Enumerates a row's cells so that each item's position equals its zero-based column index,
 * yielding new empty Cell objects for columns the row does not contain.
 */
using System.Collections.Generic;
using System.Collections;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Teldetix.FileFormats.OpenXLSX
{
    public class CellEnumerable : IEnumerable<Cell>, IEnumerable
    {
        private Row _row;

        public CellEnumerable(Row row)
        {
            _row = row;
        }

        #region IEnumerable<Cell> Members

        public IEnumerator<Cell> GetEnumerator()
        {
            int currentCount = 0;
            foreach (Cell cell in _row.Descendants<Cell>())
            {
                string columnName = CellIndexHelper.GetColumnName(cell.CellReference);
                int currentColumnIndex = CellIndexHelper.ConvertColumnNameToNumber(columnName);
                // Pads gaps: cells at A and C give indexes 0 and 2, so the sequence is A, an empty
                // Cell, C. A cell whose index is at or below the running count is yielded without
                // padding.
                while (currentCount < currentColumnIndex)
                {
                    yield return new Cell();
                    currentCount++;
                }
                yield return cell;
                currentCount++;
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
