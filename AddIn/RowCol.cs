/*
 * Fixed cell position with value equality, and an address made of the column letters from
 * Util.ColumnLetter followed by the row number.
 */
using Teldetix.Utils;

namespace Teldetix
{
    public class RowCol
    {
        public readonly int Row, Column;

        public RowCol(int row, int col)
        {
            Row = row;
            Column = col;
        }

        public override bool Equals(object obj)
        {
            RowCol rc = (RowCol) obj;
            return (Row == rc.Row) && (Column == rc.Column);
        }
        /// <summary>
        /// Hashing on Row alone keeps equal positions on equal hashes; all cells in one row share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Row;
        }

        public string Address()
        {
            return Util.ColumnLetter(Column) + Row;
        }
    }
}
