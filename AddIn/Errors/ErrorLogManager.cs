/*
 * Collects errors and warnings from anywhere in the add-in into one static list and later shows
 * them all at once in an error window. Messages build up through the AddError and AddWarning
 * overloads until ShowErrorsIfAny is called. That call displays the list and then empties it, so
 * each batch of reports is shown once.
 */
using System.Collections.Generic;
using Teldetix.Controls;
using Teldetix.Utils;
using Teldetix.VSTO.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace Teldetix.Errors
{
    public static class ErrorLogManager
    {
        private static readonly HashSet<string> _errorTexts = new HashSet<string>();
        /// <summary>
        /// Kept in insertion order, repeats included; the window removes duplicates when it is
        /// shown.
        /// </summary>
        private static readonly List<ErrorItem> _structuredErrorCollection = new List<ErrorItem>();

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

        public static bool ShowErrorsIfAny()
        {
            // The result is true when there was nothing to report and false when the window was
            // opened.
            bool retval = _structuredErrorCollection.Count == 0;
            
            if(_structuredErrorCollection.Count > 0)
            {
		        ErrorWindow resultsWindow = new ErrorWindow();
		        // Init copies the items into the window's own collection, so clearing the list
		        // below does not empty the window already shown.
		        resultsWindow.Init(_structuredErrorCollection);
		        resultsWindow.Show();
                NotifyIconManager.NotifyTaskbar("One or more errors/warnings have occurred", "If " + AddIn.ProgramName + " is not already activated, please switch back to it to view a report.", ToolTipIcon.Error, 8000);
                _errorTexts.Clear();
                _structuredErrorCollection.Clear();
            }
            
            return retval;
        }

        /// <summary>
        /// True for warnings as well as errors.
        /// </summary>
        public static bool HasErrors
        {
            get { return _structuredErrorCollection.Count > 0; }
        }

		public static int Count
		{
			get { return _structuredErrorCollection.Count; }
		}

	    /// <summary>
	    /// Empties the message list without showing it.
	    /// </summary>
	    public static void Clear()
	    {
			_structuredErrorCollection.Clear();
		}
    }
}
