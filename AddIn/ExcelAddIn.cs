/*
 * Excel-specific AddIn singleton. Init creates the instance, and outside unit-test mode it also
 * initializes feedback and bug reporting. The ExecuteSafe variants reset CancelRequested, refuse
 * to start while errors are pending and, in the message variants, while a cell is being edited.
 * They then run the action and finish with ProcessEnding. The three end-exception types, and
 * without a debugger all other exceptions too, go to ProcessException, which restores screen
 * updating, closes progress and shows logged errors. The error-log overrides forward to
 * ErrorLogManager.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Teldetix.Controls;
using Teldetix.Errors;
using Teldetix.FeedbackAndBugReport;
using Teldetix.Utils;

namespace Teldetix
{
  public class ExcelAddIn : AddIn
  {
    private readonly VSTO.Excel.IApplication _excelApp;

    /// <summary>
    /// Requires Init to have run, because Instance is cast to ExcelAddIn and read without a check.
    /// </summary>
    public static VSTO.Excel.IApplication ExcelApp => ((ExcelAddIn)Instance)._excelApp;

    private ExcelAddIn(VSTO.Excel.IApplication excelApp, string programName,
                        AuthDataRequestHelper authData, bool unitTestMode)
        : base(programName, "Excel", authData, unitTestMode)
    {
      _excelApp = excelApp;
      // When excelApp is null, App_Impl is not assigned here.
      if (_excelApp != null)
        App_Impl = new AppWrapper(_excelApp);
    }

    public static void Init(VSTO.Excel.IApplication excelApp, string programName,
                            AuthDataRequestHelper authData, bool unitTestMode = false)
    {
      Instance = new ExcelAddIn(excelApp, programName, authData, unitTestMode);
      // Feedbacks and BugReports are initialized only outside unit-test mode.
      if (!UnitTestMode)
      {
        Feedbacks.Init();
        BugReports.Init();
      }
    }

    [DebuggerNonUserCode()]
    protected override void ExecuteIfPossibleSafeNoMessages_Impl(Action action)
    {
      // This is the silent variant: pending errors end the call without a message box, and the
      // editing state is read but never announced to the user.
      Action executeHandlingEndExceptions = delegate
      {
        try
        {
          CancelRequested = false;
          // Only the getter matters here, because IsEditing may toggle ExcelApp.Interactive while
          // it checks.
          if (IsEditing)
          {
            // nix - this is here just to retrieve IsEditing field
          }
          // Errors left from an earlier operation stop this call before the action runs.
          // ProcessException then shows them unless ComplexTestMode is set.
          if (ErrorLogManager.HasErrors)
            throw new UnexpectedEndException();
          action();
          ProcessEnding();
        }
        catch (EndException ex)
        {
          ProcessException(ex);
        }
        catch (UnexpectedEndException ex)
        {
          ProcessException(ex);
        }
        catch (UserEndException ex)
        {
          ProcessException(ex);
        }
      };
      // With a debugger attached, exceptions other than the three end types propagate so that the
      // debugger breaks. Otherwise they are routed to ProcessException.
      if (Debugger.IsAttached)
      {
        executeHandlingEndExceptions();
      }
      else try
        {
          executeHandlingEndExceptions();
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
    }

    [DebuggerNonUserCode()]
    protected override void ExecuteSafe_Impl(Action action)
    {
      Action executeHandlingEndExceptions = delegate
      {
        try
        {
          CancelRequested = false;
          // Throws UnexpectedEndException after a warning, so the action never runs while a cell
          // is being edited.
          CheckAndAlertUserIfInCellEditingMode();
          if (ErrorLogManager.HasErrors)
          {
            MessageBox.Show("One or more errors have accumulated from a previous operation, but have not yet had a chance to be show."
                             + "  They will be displayed now." + "  When you are done reviewing them, please try this operation again.",
                             "Accumulated errors", MessageBoxButtons.OK, MessageBoxIcon.Information);

            ErrorLogManager.ShowErrorsIfAny();

            // Thrown so the catch below ends the call cleanly once the pending errors have been
            // shown.
            throw new UnexpectedEndException();
          }
          action();
          ProcessEnding();
        }
        catch (EndException ex)
        {
          ProcessException(ex);
        }
        catch (UnexpectedEndException ex)
        {
          ProcessException(ex);
        }
        catch (UserEndException ex)
        {
          ProcessException(ex);
        }
      };
      if (Debugger.IsAttached)
      {
        executeHandlingEndExceptions();
      }
      else try
      {
        executeHandlingEndExceptions();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }
    }

    [DebuggerNonUserCode()]
    protected override T ExecuteSafe_Impl<T>(Func<T> func)
    {
      // Returns the function's result, or default(T) when any exception is handled instead of
      // propagated.
      Func<T> executeHandlingEndExceptions = delegate
      {
        try
        {
          CancelRequested = false;
          CheckAndAlertUserIfInCellEditingMode();
          if (ErrorLogManager.HasErrors)
          {
            MessageBox.Show("One or more errors have accumulated from a previous operation, but have not yet had a chance to be show."
                             + "  They will be displayed now." + "  When you are done reviewing them, please try this operation again.",
                             "Accumulated errors", MessageBoxButtons.OK, MessageBoxIcon.Information);

            ErrorLogManager.ShowErrorsIfAny();

            throw new UnexpectedEndException();
          }
          T result = func();
          ProcessEnding();
          return result;
        }
        catch (EndException ex)
        {
          ProcessException(ex);
        }
        catch (UnexpectedEndException ex)
        {
          // Unlike the other end exceptions, this one is rethrown when a debugger is attached.
          if (Debugger.IsAttached)
            throw;
          ProcessException(ex);
        }
        catch (UserEndException ex)
        {
          ProcessException(ex);
        }
        // Reached only after one of the end exceptions above has been handled.
        return default(T);
      };
      if (Debugger.IsAttached)
      {
        return executeHandlingEndExceptions();
      }
      else try
      {
        return executeHandlingEndExceptions();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }
      return default(T);
    }

    /// <summary>
    /// Returns the result of ShowErrorsIfAny, or false when that call is skipped. For example, an
    /// EndException in ComplexTestMode shows nothing and returns false.
    /// </summary>
    private static bool ProcessException(Exception ex)
    {
      Util.ScreenUpdating = true;
      ProgressManager.HideProgress();
      bool result = false;
      if (ex is EndException)
      {
        // End exception is to normally terminate the Excel's call stack, but we don't report that error.
        if (!ComplexTestMode) // Error log manager doesn't work, when we are in complex test mode
          result = ErrorLogManager.ShowErrorsIfAny();
      }
      else if (ex is UserEndException)
      {
        result = ErrorLogManager.ShowErrorsIfAny();
      }
      else if (ex is UnexpectedEndException)
      {
        if (!ComplexTestMode) // Error log manager doesn't work, when we are in complex test mode
          result = ErrorLogManager.ShowErrorsIfAny();
      }
      else
      {
        // Unknown exception, let's make a report
        Trace.TraceError(string.Format("Unhandled exception has occurred:{0}{1}", Environment.NewLine, ex));
        // For unknown exceptions, the exception is traced and a taskbar notification is shown for
        // 8000 ms. Outside ComplexTestMode, an exception form is also docked on the right.
        ExceptionForm exceptionForm = new ExceptionForm { Exception = ex };
        NotifyIconManager.NotifyTaskbar("An unexpected error has occurred",
                                        "Please see the error window.", ToolTipIcon.Error, 8000);
        if (!ComplexTestMode) // Error log manager doesn't work, when we are in complex test mode
        {
          exceptionForm.Show(TaskPaneDockPosition.msoCTPDockPositionRight);
          ErrorLogManager.ShowErrorsIfAny();
        }
      }
      // Runs after every branch, so the progress display is always closed, whichever exception
      // type arrived.
      ProgressManager.ForceClose();
      return result;
    }

    /// <summary>
    /// Runs the same cleanup as ProcessException on the success path, without any exception
    /// reporting.
    /// </summary>
    private static bool ProcessEnding()
    {
      Util.ScreenUpdating = true;
      ProgressManager.HideProgress();
      bool result = false;
      if (!ComplexTestMode) // Error log manager doesn't work, when we are in complex test mode
        result = ErrorLogManager.ShowErrorsIfAny();
      ProgressManager.ForceClose();
      return result;
    }

    /// <summary>
    /// Detects cell editing by heuristic. A protected view window on versions above 12 means not
    /// editing. Otherwise, a disabled FileNewDefault command suggests editing, which is then
    /// confirmed by toggling Interactive; a failure to set Interactive is treated as editing.
    /// </summary>
    public static bool IsEditing
    {
      get
      {
        try
        {
          if (App.Version.Major > 12 && ExcelApp.ActiveProtectedViewWindow != null)
            return false;
        }
        catch { }
        var commandBars = ExcelApp.CommandBars;
        try
        {
          var editing = !commandBars.GetEnabledMso("FileNewDefault");
          // The command bars object is released right after the query, but only when GetEnabledMso
          // returns without throwing.
          Marshal.ReleaseComObject(commandBars);
          if (!editing)
            return false;
          // A non-interactive Excel is reported as not editing.
          if (!ExcelApp.Interactive)
            return false;
          try
          {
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
          // Any other failure is treated as not editing.
          return false;
        }
      }
    }

    private static void CheckAndAlertUserIfInCellEditingMode()
    {
      if (IsEditing)
      {
        MessageBox.Show("Excel is currently editing a cell." + Environment.NewLine + Environment.NewLine
                         + "After you close this dialog, please exit editing mode" + " by pressing Enter on your keyboard to commit your changes," +
                         " or Esc to cancel them. Then try this operation again.", "Cell editing mode", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        throw new UnexpectedEndException();
      }
    }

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

    protected override bool HasErrors_Impl => ErrorLogManager.HasErrors;
  }
}
