/*
 * Collects errors and warnings from anywhere in the add-in into one static list, then shows them
 * all at once in an ErrorWindow task pane and empties the list. Each Add overload wraps the text
 * and its optional location in an ErrorItem. Nothing is deduplicated here; ErrorWindow.Init
 * removes repeats at display time. Because the list is shared, items stay pending until
 * ShowErrorsIfAny or Clear runs, and ExcelAddIn checks for them before each operation.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Teldetix.VSTO.Excel;

namespace Teldetix.Ntable.Errors
{
    public static class ErrorLogManager
    {
        readonly static HashSet<string> _errorTexts = new HashSet<string>();
        readonly static List<ErrorItem> _structuredErrorCollection = new List<ErrorItem>();

        public static void AddError(string text)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Error, text));
        }

        public static void AddError(string text, IRange target)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Error, text, target));
        }

        public static void AddError(string text, IWorksheet worksheet)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Error, text, worksheet));
        }

        public static void AddError(string text, IWorkbook workbook)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Error, text, workbook));
        }


        public static void AddWarning(string text)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Warning, text));
        }

        public static void AddWarning(string text, IRange target)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Warning, text, target));
        }

        public static void AddWarning(string text, IWorksheet worksheet)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Warning, text, worksheet));
        }

        public static void AddWarning(string text, IWorkbook workbook)
        {
            _structuredErrorCollection.Add(new ErrorItem(ErrorItem.ErrorType.Warning, text, workbook));
        }

        /// <summary>
        /// Returns true when nothing was pending and false when a report was shown. The window is
        /// given the list itself, but Init copies the unique items out before the list is cleared
        /// below.
        /// </summary>
        public static bool ShowErrorsIfAny()
        {
            var result = _structuredErrorCollection.Count == 0;

            if (_structuredErrorCollection.Count > 0)
            {
                // Show the ErrorLogWindow.
                var ew = new ErrorWindow();
                ew.Init(_structuredErrorCollection);
                ew.ShowTaskPane();

                // The taskbar balloon reaches the user even if another program is in front.
                NotifyIconManager.NotifyTaskbar("One or more errors/warnings have occurred",
                    "If " + AddIn.ProgramName + " is not already activated, please switch back to it to view a report.",
                    ToolTipIcon.Error);

                _errorTexts.Clear();
                _structuredErrorCollection.Clear();
            }
            return result;
        }

        public static bool HasErrors
        {
            get
            {
                return _structuredErrorCollection.Count > 0;
            }
        }

        public static int Count
        {
            get
            {
                return _structuredErrorCollection.Count;
            }
        }

        /// <summary>
        /// Discards pending items without showing them.
        /// </summary>
        public static void Clear()
        {
            _structuredErrorCollection.Clear();
        }

    }
}
