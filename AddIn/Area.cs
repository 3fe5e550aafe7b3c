/*
 * A rectangle of sheet cells given by inclusive first and last row and column; HitTest checks
 * whether a cell lies inside it.
 */
namespace Teldetix {
    /// <summary>
    /// A rectangular region of a sheet.
    /// </summary>
    public class Area {
        /// <summary>
        /// All bounds start at zero; Clear returns an area to this same state.
        /// </summary>
        public Area() {
            FirstRow = 0;
            LastRow = 0;
            FirstColumn = 0;
            LastColumn = 0;
        }

        public Area(int firstRow, int lastRow, int firstColumn, int lastColumn) {
            FirstRow = firstRow;
            LastRow = lastRow;
            FirstColumn = firstColumn;
            LastColumn = lastColumn;
        }

        /// <summary>
        /// Bounds are inclusive: Area(1, 3, 2, 4) contains (3, 4) but not (4, 4).
        /// </summary>
        public bool HitTest(int row, int column) {
            return row >= FirstRow && row <= LastRow && column >= FirstColumn && column <= LastColumn;
        }

        public bool HitTest(RowCol rowCol) {
            return HitTest(rowCol.Row, rowCol.Column);
        }


        /// <summary>
        /// Returns a separate copy, so changing the copy leaves this area unchanged.
        /// </summary>
        public Area Clone() {
            return new Area(FirstRow, LastRow, FirstColumn, LastColumn);
        }

        public int FirstRow { get; set; }
        public int LastRow { get; set; }
        public int FirstColumn { get; set; }
        public int LastColumn { get; set; }

        public void Clear() {
            FirstRow = 0;
            LastRow = 0;
            FirstColumn = 0;
            LastColumn = 0;
        }
    }
}
