/*
 * Shows an exception with its full stack trace and lets the user send it as a bug report. Setting
 * Exception also stores that text in the exception's Data, so the bug report receives it.
 */
using System;
using System.Windows;
using Teldetix.Controls;
using Teldetix.FeedbackAndBugReport;

namespace Teldetix.Errors
{
  /// <summary>Window that shows exception data</summary>
  public partial class ExceptionForm
  {
    private Exception _exception;

    /// <summary>Window that shows exception data</summary>
    public ExceptionForm()
    {
      InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      AddIn.ExecSafe(AddIn.ShowErrorsIfAny);
    }

    /// <summary>Exception data to show</summary>
    public Exception Exception
    {
      get { return _exception; }
      set
      {
        _exception = value;
        // StackTrace(3) skips the top three frames of the current call stack and appends the
        // remaining frames to the exception text.
        string fullStackTrace = _exception + Environment.NewLine +
                                new System.Diagnostics.StackTrace(3);
        // Data.Add throws if the key is already there, so assigning the same exception a second
        // time fails here.
        _exception.Data.Add(Contracts.SerializableExceptionWrapper.StackTraceKey, fullStackTrace);
        TextBoxException.Text = fullStackTrace;
      }
    }

    private void ButtonSendBugReport_Click(object sender, RoutedEventArgs e)
    {
      AddIn.ExecSafe(() =>
      {
        // The bug report form gets the exception with the stored trace, then the task pane is
        // closed.
        BugReports.Instance.ShowForm(Exception);
        CloseTaskPane();
      });
    }
  }
}
