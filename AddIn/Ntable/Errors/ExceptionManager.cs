using System;
using System.Windows.Forms;
using Teldetix.Errors;
using Teldetix.Utils;

namespace Teldetix.Ntable.Errors
{
    public static class ExceptionManager
    {
        /// <summary>
        /// Handles a <see cref="System.Exception"/>.
        /// </summary>
        /// <param name="ex">Exception to handle.</param>
		public static bool ProcessException(Exception ex)
        {
            // Screen updating and the progress display are restored first, so whatever the
            // exception, Excel doesn't stay frozen behind an error.
            Util.ScreenUpdating = true;
		    ProgressManager.HideProgress();
            
            var result = false;

            // determine the exception type and act accordingly.
            if (ex is EndException)
            {
                // if the exception is EndException, it means that an excel error has occured or we just need to cancel the operation.
                if (!AddIn.ComplexTestMode)
					result = ErrorLogManager.ShowErrorsIfAny();	// display the error/warnings that might have occured.
            }
            else if (ex is UserEndException)
            {
                // if the exception is UserEndException, it means that the user cancelled the operation.
                result = ErrorLogManager.ShowErrorsIfAny();	// display the error/warnings that might have occured.
            }
            else if (ex is UnexpectedEndException)
            {
                // if the exception is UnexpectedEndException, it means that the operation had to be cancelled for some other reason than a user cancel or an excel related error.
                if (!AddIn.ComplexTestMode)
					result = ErrorLogManager.ShowErrorsIfAny();	// display the error/warnings that might have occured.
            }
			else if (ex is ComEndException)
			{
				// In ComplexTestMode, expected endings leave their errors queued rather than
				// opening UI. A user cancel still shows them.
				if (!AddIn.ComplexTestMode)
					result = ErrorLogManager.ShowErrorsIfAny();	// display the error/warnings that might have occured.
			}
            else
            {
                // if any other exception type is thrown don't react quitely. Display an error form to notify the user
                var exception = new ExceptionForm { Exception = ex };
                // Any other exception type is treated as a fault and always notifies the taskbar.
                // The form is opened only outside test mode.
                NotifyIconManager.NotifyTaskbar("An unexpected error has occurred", "Please see the error window.", ToolTipIcon.Error);
                if (!AddIn.ComplexTestMode)
                {
                    exception.ShowTaskPane();
                    ErrorLogManager.ShowErrorsIfAny();
                }
            }

			ProgressManager.ForceClose();
            return result;

        }

		/// <summary>
		/// Normal-completion counterpart to ProcessException. It restores the same UI state and
		/// shows any warnings the operation gathered.
		/// </summary>
		public static bool ProcessEnding()
		{
            Util.ScreenUpdating = true;
		    ProgressManager.HideProgress();

		    var result = false;
		    if (!AddIn.ComplexTestMode)
		    {
		        result = ErrorLogManager.ShowErrorsIfAny();
		    }

		    ProgressManager.ForceClose();
		    return result;
		}

	}
}
