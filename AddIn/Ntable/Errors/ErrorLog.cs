/*
 * Binds error and warning reports to one worksheet and forwards them to the static
 * ErrorLogManager. A message with no location, an Area, or a row/column pair is turned into the
 * matching target on that sheet.
 */
using System;
using Teldetix.Errors;
using Teldetix.VSTO.Excel;

namespace Teldetix.Ntable.Errors
{
    public class ErrorLog : IErrorLog
    {
         
        /// <summary>
        /// Every target is resolved on this sheet, and the message-only overloads attach the item
        /// to the sheet itself.
        /// </summary>
        protected readonly IWorksheet _worksheet;

        public ErrorLog(IWorksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public void AddWarning(string message)
        {
            ErrorLogManager.AddWarning(message, _worksheet);
        }

        public void AddWarning(string message, Area rectangle)
        {
            var target = _worksheet.Range(rectangle);
            ErrorLogManager.AddWarning(message, target);
        }

        public void AddWarning(string message, int row, int column)
        {
            // A zero row or column means the whole column or row: (0, 4) targets column 4, (7, 0)
            // row 7 and (7, 4) a single cell. (0, 0) drops the message without logging it.
            if (row == 0 && column == 0)
                return;

            IRange target = null;
            if (row != 0 && column != 0)
                target = _worksheet.Cell(row, column);
            else if (row == 0)
                target = _worksheet.Column(column);
            else if (column == 0)
                target = _worksheet.Row(row);
            ErrorLogManager.AddWarning(message, target);
        }

        public void AddError(string message)
        {
            ErrorLogManager.AddError(message, _worksheet);
        }

	    /// <summary>
	    /// Uses the same targeting rules as the matching AddWarning overload, including dropping
	    /// (0, 0) silently.
	    /// </summary>
	    public void AddError(string message, int row, int column)
	    {
            if (row == 0 && column == 0)
                return;

            IRange target = null;
            if (row != 0 && column != 0)
                target = _worksheet.Cell(row, column);
            else if (row == 0)
                target = _worksheet.Column(column);
            else if (column == 0)
                target = _worksheet.Row(row);
	        ErrorLogManager.AddError(message, target);
	    }

        public void AddError(string message, Area rectangle)
        {
            var target = _worksheet.Range(rectangle);
            ErrorLogManager.AddError(message, target);
        }
    }
}
