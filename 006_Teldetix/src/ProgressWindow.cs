/*
 * Shows a small window with a read-only log, a progress bar and a Cancel button, and mirrors the
 * progress on the taskbar button. Callers on any thread use Progress, SetText, IsIndeterminate and
 * HideProgress, and each marshals onto the window's thread with Invoke before touching controls.
 * Every report calls UpdateProgressWindowTitle, which makes the window visible, so the window
 * appears on the first report; HideProgress saves the log to ProgressManager.LogHistory and hides
 * it again. A close by the user never closes the form: it asks for confirmation and sets
 * AddIn.CancelRequested, and only ForcedClose lets the form really close.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace Teldetix
{
    internal partial class ProgressWindow : Form
    {
        /// <summary>
        /// Shown on the Cancel button once the user confirms cancellation; the button is disabled
        /// while it shows, and FormClosing uses that to tell that cancellation is already pending.
        /// </summary>
        private const string CancellingInProgressText = "Cancelling...";

        private readonly string _progressWindowCaption;
        /// <summary>
        /// Progress as a fraction where 1 means complete; the displayed percent is this value times
        /// 100, truncated.
        /// </summary>
        private double _fraction;
        /// <summary>
        /// Time of the last log line; it starts at DateTime.MinValue, so the first percent change
        /// is logged at once.
        /// </summary>
        private DateTime _lastWrittenTextTime;
        /// <summary>
        /// Percent last logged by the Progress setter, so the same percent is not logged twice;
        /// reset to 0 on hide.
        /// </summary>
        private int _lastDisplayedProgressOutOf100;
        /// <summary>
        /// Designer text of the Cancel button, restored on hide after it was switched to the
        /// cancelling text.
        /// </summary>
        private readonly string _originalCancelText;

        /// <summary>
        /// Set by ForcedClose so that FormClosing lets the close go through.
        /// </summary>
        private volatile bool _forcedClose;
        /// <summary>
        /// Cleared after the first failing taskbar call, so later taskbar updates are skipped for
        /// the life of the window.
        /// </summary>
        private bool _hasTaskbarInstance = true;

        public ProgressWindow()
        {
            InitializeComponent();
            NotifyIcon1.Text = AddIn.ProgramName;
            _progressWindowCaption = AddIn.ProgramName + " — please wait.....";
            // Read after InitializeComponent so it holds the designer text of the button.
            _originalCancelText = ButtonCancel.Text;
        }

        /// <summary>
        /// Can be called from any thread; exceptions are swallowed, so hiding never throws to the
        /// caller.
        /// </summary>
        public void HideProgress()
        {
            try
            {
                if (InvokeRequired)
                    Invoke(new Action(HideProgressInvokeHelper));
                else
                    HideProgressInvokeHelper();
            }
            catch
            {
            }
        }

        private void HideProgressInvokeHelper()
        {
            // The Done line is written before the log is copied to history so it appears in the
            // saved entry; SetText also makes the window visible, which the last step undoes.
            SetText("Done");

            // Must run before StartTime is cleared, because AddToHistoryLog does nothing when
            // StartTime is null.
            AddToHistoryLog();

            TryCatchTaskbarInstanceIfRelevant(() => TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, Handle));
            // Resets all per-run state so the next run starts with an empty log, 0% and an enabled
            // Cancel button.
            ProgressManager.StartTime = null;
            _fraction = 0;
            _lastDisplayedProgressOutOf100 = 0;
            myLog.Text = "";
            myProgressBar.Value = 0;
            Text = _progressWindowCaption;
            ButtonCancel.Text = _originalCancelText;
            ButtonCancel.Enabled = true;
            Visible = false;
        }

        private void AddToHistoryLog()
        {
            // No start time means no run was recorded, so nothing is saved.
            if (ProgressManager.StartTime == null)
                return;

            // The header is the start time in long time format followed by the elapsed time passed
            // through LinqExtension.Parenthetical; the body is the whole log text.
            string headerLog = ProgressManager.StartTime.Value.ToString("T") +
                               "  " + LinqExtension.Parenthetical("Elapsed time:  " + ProgressManager.GetElapsedTime());
            string progressLog = myLog.Text;
            ProgressManager.ProgressLogHistory logItem = new ProgressManager.ProgressLogHistory(headerLog, progressLog);
            ProgressManager.LogHistory.Add(logItem);
        }

        public double Progress
        {
            get { return _fraction; }
            set
            {
                // All control work happens in this delegate so it can run on the window's thread.
                Action action = () =>
                {
                    try
                    {
                        _fraction = value;
                        if (_fraction > 0)
                        {
                            // Truncates and caps the percent: a fraction of 0.257 gives 25, and
                            // 1.2 gives 100.
                            int progressOutOf100 = Math.Min(100, GetProgressOutOf100());
                            // A log line is added only when the percent changed and the last log
                            // line is more than five seconds old; after SetText at 0 s, 30% at 3 s
                            // adds nothing, while 31% at 6 s adds a line.
                            bool wasUpdatedOverFiveSeconds = progressOutOf100 != _lastDisplayedProgressOutOf100 &&
                                                             (_lastWrittenTextTime.AddSeconds(5) < DateTime.Now);
                            if (wasUpdatedOverFiveSeconds)
                            {
                                _lastDisplayedProgressOutOf100 = progressOutOf100;
                                _lastWrittenTextTime = DateTime.Now;

                                string CaptionText = "..." + ProgressManager.GetElapsedTime() + "   " +
                                                     LinqExtension.Parenthetical(progressOutOf100 + "%");
                                AppendAndScrollToText(CaptionText);
                            }

                            TryCatchTaskbarInstanceIfRelevant(() =>
                            {
                                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, Handle);
                                TaskbarManager.Instance.SetProgressValue(progressOutOf100, 100, Handle);
                            });
                            myProgressBar.Value = progressOutOf100;
                            myProgressBar.Visible = true;
                        }
                        else
                        {
                            // A zero or negative fraction hides the bar rather than showing it
                            // empty.
                            myProgressBar.Visible = false;
                        }
                        // Refreshes the caption and shows the window if it is hidden.
                        UpdateProgressWindowTitle();
                    }
                    catch
                    {
                    }
                };
                if (InvokeRequired)
                    Invoke(action);
                else
                    action();
            }
        }

        public void SetText(string text)
        {
            Action action = () =>
            {
                try
                {
                    UpdateProgressWindowTitle();
                    // Resetting this time holds off the Progress setter's automatic percent lines
                    // for five seconds after an explicit message.
                    _lastWrittenTextTime = DateTime.Now;
                    // Each line is the elapsed time, the current percent passed through
                    // Parenthetical, then the message text.
                    string CaptionText = ProgressManager.GetElapsedTime() + "   " +
                                         LinqExtension.Parenthetical(GetProgressOutOf100() + "%") + ":    " + text;

                    AppendAndScrollToText(CaptionText);
                }
                catch
                {
                }
            };
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        private void AppendAndScrollToText(string textToWriteInExactlyAsIs)
        {
            myLog.AppendText(textToWriteInExactlyAsIs + Environment.NewLine);
            // Keeps the newest line in view.
            myLog.ScrollToCaret();
        }

        private void UpdateProgressWindowTitle()
        {
            // Any report makes a hidden window visible; this is how the window first appears.
            if (!Visible)
            {
                Visible = true;
                TopMost = TopMost;
            }

            string progressText = "";
            // The percent and elapsed time prefix the caption only once progress is above zero,
            // for example a 25% prefix followed by the elapsed time before the program caption.
            if (_fraction > 0)
                progressText = "(" + GetProgressOutOf100() + "%,  " + ProgressManager.GetElapsedTime() + ")  ";
            Text = progressText + _progressWindowCaption;
        }

        /// <summary>
        /// Truncates toward zero, so 0.999 gives 99; the result is not capped here.
        /// </summary>
        private int GetProgressOutOf100()
        {
            return (int) (_fraction*100);
        }

        /// <summary>
        /// The only path by which the form actually closes; the flag makes FormClosing let the
        /// close proceed.
        /// </summary>
        public void ForcedClose()
        {
            _forcedClose = true;
            Close();
        }

        private void ProgressManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_forcedClose)
                return;

            // A disabled button means cancellation was already confirmed, so a further close
            // request only hides the window.
            if (!ButtonCancel.Enabled)
            {
                e.Cancel = true;
                HideProgressInvokeHelper();
                return;
            }

            // The close is always cancelled here; the user's answer only decides whether
            // cancellation is requested.
            e.Cancel = true;

            DialogResult dr = MessageBox.Show(
                "Are you sure you want to cancel the current operation?", "Cancel",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // Signals the running operation through AddIn.CancelRequested; the window stays
                // open and shows the cancelling text.
                AddIn.CancelRequested = true;
                ButtonCancel.Text = CancellingInProgressText;
                ButtonCancel.Enabled = false;
            }
        }

        /// <summary>
        /// Runs one taskbar call; on the first exception taskbar updates are switched off instead
        /// of the error propagating.
        /// </summary>
        private void TryCatchTaskbarInstanceIfRelevant(Action taskbarAction)
        {
            if (_hasTaskbarInstance)
            {
                try
                {
                    taskbarAction();
                }
                catch (Exception)
                {
                    _hasTaskbarInstance = false;
                }
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Goes through FormClosing, so clicking Cancel asks for confirmation rather than
            // closing.
            Close();
        }

        public bool IsIndeterminate
        {
            get
            {
                Func<bool> func = () =>
                {
                    try
                    {
                        return myProgressBar.Style == ProgressBarStyle.Marquee;
                    }
                    catch
                    {
                        return false;
                    }
                };
                if (InvokeRequired)
                    return (bool) Invoke(func);
                return func();
            }
            set
            {
                Action action = () =>
                {
                    try
                    {
                        // Marquee animates the bar even when Progress is zero, so the bar is made
                        // visible here as well.
                        myProgressBar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
                        myProgressBar.Visible = true;
                        UpdateProgressWindowTitle();
                    }
                    catch
                    {
                    }
                };
                if (InvokeRequired)
                    Invoke(action);
                else
                    action();
            }
        }
    }
}
