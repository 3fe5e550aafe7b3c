/*
 * Excel-specific add-in host. Init sets the program names, stores the Excel application and
 * creates the single instance with its AppWrapper. ExecuteSafe_Impl guards every operation: it
 * refuses to start while a cell is being edited or while earlier errors are pending, then runs the
 * action and reports accumulated errors at the end. The end exceptions are routed to
 * ExceptionManager. Any other exception is routed there too unless a debugger is attached, in
 * which case it propagates. The base class's reporting hooks forward to ErrorLogManager.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Teldetix.Errors;
using Teldetix.Ntable.Errors;
using Teldetix.VSTO.Excel;

namespace Teldetix.Ntable
{
    public class ExcelAddIn : AddIn
    {
        /// <summary>
        /// Reentrancy flag. A guarded call made while another is running invokes its action
        /// directly, so the checks, error display and ProcessEnding happen only once, in the
        /// outermost call.
        /// </summary>
        private bool _alreadyInExecSafe;

		public static IApplication ExcelApp { get; private set; }
		public static void Init(IApplication excelApp)
        {
            ProgramName = "N'table";
            OfficeProgramName = "Excel";
			ExcelApp = excelApp;
			Instance = new ExcelAddIn();
			// Without an application, App_Impl is left unset.
			if (ExcelApp != null)
				(Instance as ExcelAddIn).App_Impl = new AppWrapper(ExcelApp);
        }

        protected override void ExecuteSafe_Impl(Action action)
        {
            if (_alreadyInExecSafe)
            {
                action();
                return;
            }
            _alreadyInExecSafe = true;

            // The finally resets the flag even when an exception escapes, so later operations are
            // guarded again.
            try
            {
                Action act = () =>
                {
                    try
                    {
						CancelRequested = false;
                        CheckAndAlertUserIfInCellEditingMode();
                        // Errors left over from an earlier operation are shown first and the new
                        // operation is cancelled, so its messages never mix with the old ones. The
                        // user must run it again.
                        if (ErrorLogManager.HasErrors)
                        {
                            // show stuff
                            MessageBox.Show(
                                "One or more errors have accumulated from a previous operation, but have not yet had a chance to be show.  They will be displayed now.  When you are done reviewing them, please try this operation again.",
                                "Accumulated errors", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            ErrorLogManager.ShowErrorsIfAny();
                            // cancel selected operation
                            throw new UnexpectedEndException();
                        }
                        // ProcessEnding runs only on normal completion. For the four end
                        // exceptions, ProcessException performs the same screen-updating and
                        // progress cleanup instead.
                        action();
                        ExceptionManager.ProcessEnding();
                    }
                    catch (EndException e) { ExceptionManager.ProcessException(e); }
                    catch (UnexpectedEndException e) { ExceptionManager.ProcessException(e); }
                    catch (UserEndException e) { ExceptionManager.ProcessException(e); }
                    catch (ComEndException e) { ExceptionManager.ProcessException(e); }
                };
                // With a debugger attached, exceptions other than the four end types reach the
                // caller instead of being reported.
                if (Debugger.IsAttached)
                {
                    act();
                }
                else
                {
                    try
                    {
                        act();
                    }
                    catch (Exception e) { ExceptionManager.ProcessException(e); }
                }
            }
            finally { _alreadyInExecSafe = false; }
        }

        /// <summary>
        /// Follows the same flow as the Action overload, but returns default(T) whenever the
        /// operation is cancelled or fails. Unlike that overload, it rethrows
        /// UnexpectedEndException and ComEndException under a debugger.
        /// </summary>
        protected override T ExecuteSafe_Impl<T>(Func<T> func)
        {
            if (_alreadyInExecSafe)
            {
                return func();
            }
            _alreadyInExecSafe = true;

            try
            {
                Func<T> act = () =>
                {
                    try
                    {
                        CancelRequested = false;
                        CheckAndAlertUserIfInCellEditingMode();
                        if (ErrorLogManager.HasErrors)
                        {
                            // show stuff
                            MessageBox.Show(
                                "One or more errors have accumulated from a previous operation, but have not yet had a chance to be show.  They will be displayed now.  When you are done reviewing them, please try this operation again.",
                                "Accumulated errors", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            ErrorLogManager.ShowErrorsIfAny();
                            // cancel selected operation
                            throw new UnexpectedEndException();
                        }
                        T result = func();
                        ExceptionManager.ProcessEnding();
                        return result;
                    }
                    catch (EndException e) { ExceptionManager.ProcessException(e); }
                    catch (UnexpectedEndException e) { if (Debugger.IsAttached) throw; ExceptionManager.ProcessException(e); }
                    catch (UserEndException e) { ExceptionManager.ProcessException(e); }
                    catch (ComEndException e) { if (Debugger.IsAttached) throw; ExceptionManager.ProcessException(e); }
                        
                    // Reached only after an end exception has been handled, so callers receive
                    // null or 0 rather than a result.
                    return default(T);
                };
                
                    
                if (Debugger.IsAttached)
                {
                    return act();
                }
                else
                {
                    try
                    {
                        return act();
                    }
                    catch (Exception e) { ExceptionManager.ProcessException(e); }
                    return default(T);
                }
            }
            finally { _alreadyInExecSafe = false; }
        }

        /// <summary>
        /// Infers in-cell editing indirectly. If the FileNewDefault command is enabled, Excel isn't
        /// editing. If it is disabled, Interactive is toggled, and a failure to set it is taken as
        /// editing. Any other failure counts as not editing.
        /// </summary>
        public static bool IsEditing
        {
            get
            {
                try
                {
                    // For major versions above 12, an open protected-view window makes the check
                    // report false.
                    if (App.Version.Major > 12)
                    {
                        if (ExcelApp.ActiveProtectedViewWindow != null)
                            return false; // not "editing", exactly, but just doesn't work right.
                    }
                }
                catch { }

                CommandBars commandBars = ExcelApp.CommandBars;
                try
                {
                    bool busy = !commandBars.GetEnabledMso("FileNewDefault");
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(commandBars);

                    if (!busy) return false;

                    // If Interactive is already off, the check reports not editing and leaves it
                    // unchanged.
                    if (!ExcelApp.Interactive) return false;
                    try
                    {
                        // Setting false then true leaves Interactive as it was whenever the toggle
                        // succeeds.
                        ExcelApp.Interactive = false;
                        ExcelApp.Interactive = true;
                    }
                    catch
                    {
                        return true;
                    }
                    return false;

                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Shows the warning, then throws UnexpectedEndException, which ExecuteSafe_Impl catches so
        /// the operation is cancelled before it starts.
        /// </summary>
        public static void CheckAndAlertUserIfInCellEditingMode()
        {
            if (IsEditing)
            {
                var message = "Excel is currently editing a cell." + Environment.NewLine + Environment.NewLine +
                    "After you close this dialog, please exit editing mode by pressing Enter" +
                    " on your keyboard to commit your changes, or Esc to cancel them. Then try this operation again.";
                MessageBox.Show(message, "Cell editing mode", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                throw new UnexpectedEndException();
            }
        }

        /// <summary>
        /// These base-class reporting hooks map directly onto the static ErrorLogManager, so
        /// messages from shared code join the same pending list.
        /// </summary>
        protected override void ShowErrorsIfAny_Impl()
        {
            ErrorLogManager.ShowErrorsIfAny();
        }

        protected override void AddWarning_Impl(string text)
        {
            ErrorLogManager.AddWarning(text);
        }

        protected override void AddError_Impl(string text)
        {
            ErrorLogManager.AddError(text);
        }

        protected override bool HasErrors_Impl
        {
            get { return ErrorLogManager.HasErrors; }
        }
    }
}
