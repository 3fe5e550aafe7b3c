/*
 * Gives the add-in one static entry point to a single progress window that runs on its own STA
 * thread with its own dispatcher loop. Most members create the window on first use and then
 * forward to it, and the window marshals each call onto its own thread. StartTime is shared with
 * the window: the window reads it for elapsed times and clears it when progress is hidden. The
 * window also appends each finished run to LogHistory. ForceClose discards the window and its
 * thread, so the next call starts a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.CSharp;
using Microsoft.WindowsAPICodePack.Taskbar;
using Teldetix;
using Teldetix.Controls;

namespace Teldetix
{
    public static class ProgressManager
    {
        private static ProgressWindow _window;
        private static Thread _windowThread;
        public static DateTime? StartTime { get; set; }

        private static ProgressWindow GetOrCreateWindow()
        {
            // The start time is set when it is null and is set again whenever a new window is
            // built, so a new window restarts the clock.
            if (StartTime.HasValue==false)
                StartTime = DateTime.Now;
            if (_window==null || _window.Disposing || _window.IsDisposed)
            {
                StartTime = DateTime.Now;
                var windowShownEvent = new ManualResetEventSlim();
                _window = new ProgressWindow();
                // The window is shown from inside this thread, so the window's messages are pumped
                // by the Dispatcher.Run loop that follows.
                _windowThread = new Thread(() =>
                                               {
                                                   UtilWindows.ShowWithAppAsOwner(_window);
                                                   windowShownEvent.Set();
                                                   Dispatcher.Run();
                                               });
                _windowThread.SetApartmentState(ApartmentState.STA);
                _windowThread.IsBackground = true;
                _windowThread.Start();
                // Blocks the caller until the window has been shown, so the window that is
                // returned already has a handle and Invoke can reach it.
                windowShownEvent.Wait();
            }
            return _window;
        }

        public static readonly List<ProgressLogHistory> LogHistory = new List<ProgressLogHistory>();

        public class ProgressLogHistory
        {
            public ProgressLogHistory(string title, string text)
            {
                Title = title;
                Text = text;
            }
            public readonly string Title;
            public readonly string Text;
        }

        public static void HideProgress()
        {
            // Returns early when no window exists, so hiding never creates one.
            if (_window==null) return;
            GetOrCreateWindow().HideProgress();
        }

        public static string GetElapsedTime()
        {
            if (StartTime.HasValue)
            {
                var elapsedTimespan = DateTime.Now.Subtract(StartTime.Value);
                // Example: 125.3 seconds gives 2 minutes and 5 seconds, and the 5 is padded to
                // "2:05". With no start time the result is empty.
                var minutes = (int) Math.Floor(elapsedTimespan.TotalMinutes);
                var seconds = elapsedTimespan.Seconds;
                var secondsPadding = seconds < 9.5 ? "0" : "";
                return minutes + ":" + secondsPadding + seconds.ToString("0");
            }
            return "";
        }

        public static double Progress
        {
            get { return GetOrCreateWindow().Progress; }
            set { GetOrCreateWindow().Progress = value; }
        }

        public static void SetText(string text)
        {
            GetOrCreateWindow().SetText(text);
        }

        public static bool IsIndeterminate
        {
            get { return GetOrCreateWindow().IsIndeterminate; }
            set { GetOrCreateWindow().IsIndeterminate = value; }
        }

        public static void ForceClose()
        {
            if (_window==null) return; // already closed.
            // FromThread returns null when the thread has no dispatcher, and then both calls are
            // skipped, but the fields below are still cleared.
            var dispatcher = Dispatcher.FromThread(_windowThread);
            dispatcher?.Invoke(_window.ForcedClose);
            dispatcher?.InvokeShutdown();
            _window = null;
            _windowThread = null;
        }

    }
}
