/*
 * Binds error and warning reporting to one worksheet and forwards each message to the shared
 * ErrorLogManager. A rectangle, or a row and column pair, is first turned into the range the
 * message points at.
 */
using System;
using Teldetix.VSTO.Excel;

namespace Teldetix.Errors
{
    public class ErrorLog : IErrorLog
    {
        private readonly IWorksheet _worksheet;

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
            var range = _worksheet.Range(rectangle);
            ErrorLogManager.AddWarning(message, range);
        }

        /// <summary>
        /// A zero row or column means the whole column or row. (0, 4) targets column 4, (7, 0)
        /// targets row 7 and (7, 4) the single cell. (0, 0) drops the message without recording it.
        /// </summary>
        public void AddWarning(string message, int row, int column)
        {
            if (row == 0 && column == 0)
                return;
            IRange range = null;
            if (row != 0 && column != 0)
                range = _worksheet.Cell(row, column);
            else if (row == 0)
                range = _worksheet.Column(column);
            else if (column == 0)
                range = _worksheet.Row(row);
            ErrorLogManager.AddWarning(message, range);
        }

        public void AddError(string message)
        {
            ErrorLogManager.AddError(message, _worksheet);
        }

        /// <summary>
        /// Uses the same row and column rules as the matching AddWarning.
        /// </summary>
        public void AddError(string message, int row, int column)
        {
            if (row == 0 && column == 0)
                return;
            IRange range = null;
            if (row != 0 && column != 0)
                range = _worksheet.Cell(row, column);
            else if (row == 0)
                range = _worksheet.Column(column);
            else if (column == 0)
                range = _worksheet.Row(row);
            ErrorLogManager.AddError(message, range);
        }

        public void AddError(string message, Area rectangle)
        {
            var range = _worksheet.Range(rectangle);
            ErrorLogManager.AddError(message, range);
        }
    }
}
