/*
 * Runs one progress window on its own STA thread with its own dispatcher loop and passes progress,
 * text and indeterminate state to it. Each accessor goes through GetOrCreateWindow, which creates
 * the window on demand and blocks until it is shown. ForceClose closes the window and clears the
 * shared fields, so the next accessor opens a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Teldetix.Controls;

namespace Teldetix
{
    public static class ProgressManager
    {
        // ReSharper disable once InconsistentNaming
        private static ProgressWindow _window;
        // ReSharper disable once InconsistentNaming
        private static Thread _windowThread;
        
        public static DateTime? StartTime { get; set; }

        /// <summary>
        /// Creates the window on first use or after the previous one began disposing or was
        /// disposed, so every property or method below may open a new progress window.
        /// </summary>
        private static ProgressWindow GetOrCreateWindow()
        {
            if (!StartTime.HasValue)
            {
                StartTime = DateTime.Now;
            }

            // A replacement window also restarts StartTime, so GetElapsedTime measures from when
            // the current window was created.
            if (_window == null || _window.Disposing || _window.IsDisposed)
            {
                StartTime = DateTime.Now;

                // The caller waits on this event so the returned window has already been shown on
                // its thread.
                var windowShownEvent = new ManualResetEventSlim();

                _window = new ProgressWindow();
                _windowThread = new Thread(() =>
                {
                    UtilWindows.ShowWithAppAsOwner(_window);
                    windowShownEvent.Set();
                    // Dispatcher.Run keeps this thread processing the window's messages until
                    // ForceClose calls InvokeShutdown.
                    Dispatcher.Run();
                });
                // WPF windows need an STA thread; as a background thread it does not keep the
                // process alive on exit.
                _windowThread.SetApartmentState(ApartmentState.STA);
                _windowThread.IsBackground = true;
                _windowThread.Start();

                windowShownEvent.Wait();
            }

            return _window;
        }
        
        public static readonly List<ProgressLogHistory> LogHistory = new List<ProgressLogHistory>(); 

        public static void HideProgress()
        {
            // Without a window there is nothing to hide, and returning here keeps the call from
            // opening one.
            if (_window == null)
            {
                return;
            }

            GetOrCreateWindow().HideProgress();
        }

        public static double Progress
        {
            get 
            { 
                return GetOrCreateWindow().Progress;
            }
            set 
            { 
                GetOrCreateWindow().Progress = value; 
            }
        }

        /// <summary>
        /// Formats as minutes:seconds with seconds zero-padded, and minutes are not capped at 59.
        /// For example, 125 seconds gives 2 minutes and 5 seconds, so the result is "2:05". An
        /// unset StartTime returns an empty string.
        /// </summary>
        public static string GetElapsedTime()
        {
            if (StartTime != null)
            {
                // ReSharper disable once PossibleInvalidOperationException
                TimeSpan timeSpan = DateTime.Now.Subtract(StartTime.Value);
                var minutes = (int)Math.Floor(timeSpan.TotalMinutes);
                double seconds = timeSpan.Seconds;
                string secondsPrefix = seconds < 9.5 ? "0" : "";
                return minutes + ":" + secondsPrefix + seconds.ToString("0");
            }
            return "";
        }

        /// <summary>
        /// A title and text pair; ProgressHistoryLog uses the title as an expander header and the
        /// text as its content.
        /// </summary>
        public class ProgressLogHistory
        {
            public string Title;
            public string Text;
            public ProgressLogHistory(string title, string text)
            {
                Title = title;
                Text = text;
            }
        }

        public static void SetText(string text)
        {
            GetOrCreateWindow().SetText(text);
        }

        public static bool IsIndeterminate
        {
            get
            {
                return GetOrCreateWindow().IsIndeterminate;
            }
            set
            {
                GetOrCreateWindow().IsIndeterminate = value;
            }
        }

        public static void ForceClose()
        {
            if (_window != null)
            {
                // ForcedClose runs synchronously on the window's own thread, and InvokeShutdown
                // then ends Dispatcher.Run so that thread exits. StartTime is left unchanged.
                Dispatcher dispatcher = Dispatcher.FromThread(_windowThread);
                dispatcher.Invoke(new Action(_window.ForcedClose));
                dispatcher.InvokeShutdown();
                _window = null;
                _windowThread = null;
            }
        }
    }
}
