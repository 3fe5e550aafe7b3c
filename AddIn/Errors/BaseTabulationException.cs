/*
 * Abstract base for tabulation errors that may carry a row and column position; constructors
 * without indices leave both at zero, which ContainsRowColumnInfo reads as having no position.
 */
using System;

namespace Teldetix.Errors
{
	public abstract class BaseTabulationException : Exception
	{
		public bool ContainsRowColumnInfo
		{
			get
			{
				// Zero means "unset", so an error at row 0, column 0 reports false, while row 0,
				// column 3 reports true.
				return (RowIndex != 0) || (ColumnIndex != 0);
			}
		}

		public int RowIndex { get; set; }

		public int ColumnIndex { get; set; }

		protected BaseTabulationException(string message, int rowIndex, int columnIndex) : base(message)
		{
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
		}

		protected BaseTabulationException(string message, Exception innerException, int rowIndex, int columnIndex) : base(message, innerException)
		{
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
		}

		protected BaseTabulationException(string message) : base(message)
		{

		}

		protected BaseTabulationException(string message, Exception innerException) : base(message, innerException)
		{

		}
	}
}
