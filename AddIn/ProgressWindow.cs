/*
 * A WinForms window that shows a running log, a progress bar, a percentage in the title bar and
 * the taskbar, and a cancel button for a long operation. The public members can be called from any
 * thread: each wraps its work in an action, runs it through Invoke when needed and swallows
 * exceptions. Writing text or progress makes the window visible. HideProgress files the log into
 * the shared history and resets all state for the next run. A close started by the user asks for
 * confirmation and sets a cancel flag instead of closing, unless ForcedClose was used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;


namespace Teldetix 
{
	internal class ProgressWindow : Form
	{
		/// <summary>
		/// The base caption. UpdateProgressWindowTitle puts the percentage and elapsed time in
		/// front of it.
		/// </summary>
		private readonly string _progressWindowCaption;
		private double _fraction;
		/// <summary>
		/// Time of the last log line. It limits lines written only for progress to one every five
		/// seconds at most.
		/// </summary>
		private DateTime _lastWrittenTextTime;
		/// <summary>
		/// Last percentage written to the log, so a progress line is skipped when the value has not
		/// changed.
		/// </summary>
		private int _lastDisplayedProgressOutOf100;
		private readonly string _originalCancelText;
		private const string CancellingInProgressText = "Cancelling...";
		/// <summary>
		/// Cleared after the first failing taskbar call, so all later taskbar calls are skipped.
		/// </summary>
		private bool _hasTaskbarInstance = true;
		/// <summary>
		/// Set before Close so that the FormClosing handler lets the window close instead of
		/// stopping it.
		/// </summary>
		private volatile bool _forcedClose;
		private IContainer components;
		internal TextBox myLog;
		internal NotifyIcon NotifyIcon1;
		internal ProgressBar myProgressBar;
		internal Panel Panel1;
		internal Panel Panel2;
		internal Button ButtonCancel;

		public ProgressWindow()
		{
			InitializeComponent();
			// Set texts that are the same as what .NET's ProgressDialog displays.
			NotifyIcon1.Text = AddIn.ProgramName;
			_progressWindowCaption = AddIn.ProgramName + " — please wait.....";
			// Kept so the button label can be restored after it has changed to the cancelling
			// text.
			_originalCancelText = ButtonCancel.Text;
		}

		/// <summary>
		/// Any exception from the reset or from the marshalled call is ignored.
		/// </summary>
		public void HideProgress()
		{
			try
			{
				if (InvokeRequired)
					Invoke(new Action(HideProgressInvokeHelper));
				else
					HideProgressInvokeHelper();
			} catch {}
		}

		/// <summary>
		/// The order matters: "Done" is written and the log is copied into history while StartTime
		/// still holds a value, because AddToHistoryLog and the elapsed time need it. Only after
		/// that is StartTime cleared.
		/// </summary>
		private void HideProgressInvokeHelper()
		{
			// Wrap up the log.
			SetText("Done");

            // Add current log to history
		    AddToHistoryLog();

			// Clean up persisting title bar progress indicator.
			TryCatchTaskbarInstanceIfRelevant(() => TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, Handle));

			// Reset for next time.
			ProgressManager.StartTime = null;
			_fraction = 0.0;
			_lastDisplayedProgressOutOf100 = 0;
			myLog.Text = "";
			myProgressBar.Value = 0;
			Text = _progressWindowCaption;
			ButtonCancel.Text = _originalCancelText;
			ButtonCancel.Enabled = true;
			// Set last, because SetText above makes the window visible.
			Visible = false;
		}

        private void AddToHistoryLog()
        {
            // Without a start time no entry is recorded. The title joins the start time in the
            // current culture's long time pattern with the elapsed time, for example "(Elapsed
            // time: 2:05)".
            if (ProgressManager.StartTime.HasValue)
            {
                var logHistoryTitle = ProgressManager.StartTime.Value.ToString("T") + "  " +
                                      String.Format("(Elapsed time: {0})", ProgressManager.GetElapsedTime());
                var logHistoryText = myLog.Text;
                var history = new ProgressManager.ProgressLogHistory(logHistoryTitle, logHistoryText);
                ProgressManager.LogHistory.Add(history);
            }
        }

		public double Progress
		{
			get { return _fraction; }
			set
			{
				Action progressInvokeHelper = () =>
					{
						try
						{
							_fraction = value;
							// A fraction of zero or less hides the bar, and a fraction above zero
							// shows it.
							if (_fraction>0)
							{
								// Example: 0.473 gives 47. Fractions above 1 are capped at 100 for
								// the bar and the taskbar, but not for the title.
								var progressOutOf100 = Math.Min(100, GetProgressOutOf100());
								// A log line is added only when the percentage has changed and the
								// last line is more than five seconds old. The bar and the taskbar
								// are still updated every time.
								var isProgressChangedTrivially = progressOutOf100 == _lastDisplayedProgressOutOf100 || _lastWrittenTextTime.AddSeconds(5) >= DateTime.Now;
								if (isProgressChangedTrivially==false)
								{
									_lastDisplayedProgressOutOf100 = progressOutOf100;
									_lastWrittenTextTime = DateTime.Now;
									var progressText = String.Format("...{0}   ({1}%)",
									                                 ProgressManager.GetElapsedTime(),
									                                 progressOutOf100);
									AppendAndScrollToText(progressText);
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
								myProgressBar.Visible = false;
							UpdateProgressWindowTitle();
						}
						catch {}
					};
				if (InvokeRequired)
					Invoke(progressInvokeHelper);
				else
					progressInvokeHelper();
			}
		}

		/// <summary>
		/// Each line starts with the elapsed time and the current percentage, for example "2:05
		/// (47%):    Loading". Updating the title also shows a hidden window.
		/// </summary>
		public void SetText(string text)
		{
			Action logInvokeHelper = () =>
				{
					try
					{
						UpdateProgressWindowTitle();
						_lastWrittenTextTime = DateTime.Now;
						var textToWrite = ProgressManager.GetElapsedTime() +
						                  "   " +
						                  String.Format("({0}%):    {1}",
						                                GetProgressOutOf100(),
						                                text);
						AppendAndScrollToText(textToWrite);
					}
					catch {}
				};
			if (InvokeRequired)
				Invoke(logInvokeHelper);
			else
				logInvokeHelper();
		}

		private void AppendAndScrollToText(string textToWriteInExactlyAsIs)
		{
			myLog.AppendText(textToWriteInExactlyAsIs + Environment.NewLine);
			myLog.ScrollToCaret();
		}

		private void UpdateProgressWindowTitle()
		{
			// Because of this, any text or progress update brings a hidden window back.
			if (Visible==false)
			{
				Visible = true;
				TopMost = TopMost; // trick to bring the window to front
			}
			var addedTitledBarText = "";
			if (_fraction>0)
				addedTitledBarText = "(" + GetProgressOutOf100() + "%,  " + ProgressManager.GetElapsedTime() + ")  ";
			Text = addedTitledBarText + _progressWindowCaption;
		}

		private int GetProgressOutOf100()
		{
			// Truncates the fraction: 0.999 gives 99, so 100 appears only at a fraction of 1 or
			// more.
			return (int) (_fraction * 100);
		}

		public void ForcedClose()
		{
			_forcedClose = true;
			Close();
		}

		/// <summary>
		/// Every close other than ForcedClose is cancelled. Once cancelling has been requested (the
		/// button is disabled), a close only hides and resets the window. Otherwise the user is
		/// asked to confirm, and a yes sets AddIn.CancelRequested and disables the button until
		/// HideProgressInvokeHelper enables it again.
		/// </summary>
		private void ProgressManager_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_forcedClose) return;
			if (ButtonCancel.Enabled==false)
			{
				e.Cancel = true;
				HideProgressInvokeHelper();
				return;
			}
			e.Cancel = true; // ignore automatic closing
			var dialogResult = MessageBox.Show("Are you sure you want to cancel the current operation?", "Cancel", MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if (dialogResult==DialogResult.Yes)
			{
				AddIn.CancelRequested = true;
				ButtonCancel.Text = CancellingInProgressText;
				ButtonCancel.Enabled = false;
			}
		}

		/// <summary>
		/// One failure turns off every later taskbar update for this window, and the exception
		/// itself is dropped.
		/// </summary>
		private void TryCatchTaskbarInstanceIfRelevant(Action taskbarAction)
		{
			if (_hasTaskbarInstance==false) return;
			try
			{
				taskbarAction();
			}
			catch (Exception)
			{
				_hasTaskbarInstance = false;
			}
		}

	    /// <summary>
	    /// Goes through Close so that the confirmation in the FormClosing handler applies.
	    /// </summary>
	    private void ButtonCancel_Click(object sender, EventArgs e)
	    {
	        Close();
	    }

	    public bool IsIndeterminate
        {
            get
            {
                Func<bool> action = () =>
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
                // Invoke returns an object, hence the cast. A failed read gives false.
                return InvokeRequired ? (bool) Invoke(action) : action();
            }
            set
            {
                Action action = () =>
                                    {
                                        try
                                        {
                                            // Setting either style also shows the bar, even while
                                            // Progress is zero.
                                            myProgressBar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
                                            myProgressBar.Visible = true;
                                            UpdateProgressWindowTitle();
                                        } catch {}
                                    };
                if (InvokeRequired)
                    Invoke(action);
                else
                    action();
            }
        }

		private void ObjectInvariant()
		{
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The NotifyIcon is created with components as its container, so it is disposed
				// here along with the container.
				if (disposing && components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The log fills the space above a panel docked at the bottom. That panel holds the
		/// progress bar and, docked to its right, the cancel button. The placeholder NotifyIcon
		/// text is replaced in the constructor.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new Container();
			myLog = new TextBox();
			NotifyIcon1 = new NotifyIcon(components);
			myProgressBar = new ProgressBar();
			Panel1 = new Panel();
			Panel2 = new Panel();
			ButtonCancel = new Button();
			Panel1.SuspendLayout();
			Panel2.SuspendLayout();
			SuspendLayout();
			//
			// myLog
			//
			myLog.BackColor = SystemColors.Window;
			myLog.BorderStyle = BorderStyle.None;
			myLog.Dock = DockStyle.Fill;
			myLog.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			myLog.Location = new Point(0, 0);
			myLog.Multiline = true;
			myLog.Name = "myLog";
			myLog.ReadOnly = true;
			myLog.ScrollBars = ScrollBars.Vertical;
			myLog.Size = new Size(437, 161);
			myLog.TabIndex = 3;
			//
			// NotifyIcon1
			//
			NotifyIcon1.Text = "<Name>";
			//
			// myProgressBar
			//
			myProgressBar.Dock = DockStyle.Fill;
			myProgressBar.Location = new Point(0, 0);
			myProgressBar.Margin = new Padding(3, 3, 10, 3);
			myProgressBar.Name = "myProgressBar";
			myProgressBar.Size = new Size(344, 25);
			myProgressBar.Style = ProgressBarStyle.Continuous;
			myProgressBar.TabIndex = 4;
			myProgressBar.Visible = false;
			//
			// Panel1
			//
			Panel1.Controls.Add(myProgressBar);
			Panel1.Controls.Add(Panel2);
			Panel1.Dock = DockStyle.Bottom;
			Panel1.Location = new Point(0, 161);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(437, 25);
			Panel1.TabIndex = 5;
			//
			// Panel2
			//
			Panel2.Controls.Add(ButtonCancel);
			Panel2.Dock = DockStyle.Right;
			Panel2.Location = new Point(344, 0);
			Panel2.Name = "Panel2";
			Panel2.Padding = new Padding(10, 0, 0, 0);
			Panel2.Size = new Size(93, 25);
			Panel2.TabIndex = 6;
			//
			// ButtonCancel
			//
			ButtonCancel.Dock = DockStyle.Fill;
			ButtonCancel.Location = new Point(10, 0);
			ButtonCancel.Margin = new Padding(10, 3, 3, 3);
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Size = new Size(83, 25);
			ButtonCancel.TabIndex = 5;
			ButtonCancel.Text = "Cancel";
			ButtonCancel.UseVisualStyleBackColor = true;
			ButtonCancel.Click += ButtonCancel_Click;
			//
			// ProgressWindow
			//
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(437, 186);
			Controls.Add(myLog);
			Controls.Add(Panel1);
			Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = Constants.Icon;
			MaximizeBox = false;
			Name = "ProgressWindow";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Please wait...";
			FormClosing += ProgressManager_FormClosing;
			Panel1.ResumeLayout(false);
			Panel2.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
