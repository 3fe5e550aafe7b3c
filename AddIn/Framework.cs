/*
 * Collects small pieces shared across the add-in: a fixed icon and web addresses, two Windows API
 * imports, balloon messages in the notification area, the invariant culture for stored values,
 * string and number helpers, and a base class for property change notification. It also holds an
 * exception for failed file operations, the error log contract and a debug-or-trace helper.
 * NotifyIconManager is the only one with state: a single notify icon created on first use and
 * shared by every later call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Teldetix
{
    public static class Constants
    {
        /// <summary>
        /// Also used as the notification area icon by NotifyIconManager.
        /// </summary>
        public static readonly Icon Icon = SystemIcons.Application;

        public static class WebUrls
        {
            public const string HelpURL = "http://vendor.example/help";
            public const string PurchaseUrl = "http://vendor.example/buy";
            public const string DownloadUrl = "http://vendor.example/download";
        }
    }

    public static class WinApi
    {
        /// <summary>
        /// Treats runs of digits as numbers, so "item2" sorts before "item10". The result is
        /// negative, zero or positive.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }

    /// <summary>
    /// Shows balloon messages from the add-in's icon in the notification area.
    /// </summary>
    public static class NotifyIconManager
    {
        /// <summary>
        /// Serialises calls from different threads, so only one icon is ever created and each
        /// call's action and balloon stay together.
        /// </summary>
        private static readonly object Lock = new object();
        private static System.Windows.Forms.NotifyIcon _notifyIcon;
        /// <summary>
        /// Only the latest call's action is kept. The click handler reads it at click time, so a
        /// balloon click runs whatever was passed last.
        /// </summary>
        private static Action _clickAction;

        public static void NotifyTaskbar(string title, string text, System.Windows.Forms.ToolTipIcon icon, int timeout, Action clickAction = null)
        {
            lock (Lock)
            {
                if (_notifyIcon == null)
                {
                    _notifyIcon = new System.Windows.Forms.NotifyIcon { Icon = Constants.Icon, Text = AddIn.ProgramName };
                    // Attached once, when the icon is created, so repeated calls do not stack
                    // handlers.
                    _notifyIcon.BalloonTipClicked += (sender, e) => _clickAction?.Invoke();
                }
                // A null action leaves a click doing nothing.
                _clickAction = clickAction;
                _notifyIcon.Visible = true;
                // The timeout is in milliseconds.
                _notifyIcon.ShowBalloonTip(timeout, title, text, icon);
            }
        }
    }

    public static class Global
    {
        /// <summary>
        /// The culture that settings and stored numbers are written and read with.
        /// </summary>
        public static readonly System.Globalization.CultureInfo DefaultCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
    }

    public static class Extensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static string ToStringIC(this int value)
        {
            // Formats with the invariant culture, so the text never depends on the user's regional
            // settings.
            return value.ToString(Global.DefaultCultureInfo);
        }
    }

    public abstract class NotifyPropertyChangedClass : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Does nothing when no one has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Teldetix.Errors
{
    public class FileOperationFailedException : Exception
    {
        public FileOperationFailedException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Collects the errors and warnings of one sheet for the error pane.
    /// </summary>
    public interface IErrorLog
    {
        /// <summary>
        /// The overloads place a message on the sheet as a whole, on one cell by row and column, or
        /// on an Area.
        /// </summary>
        void AddWarning(string message);
        void AddWarning(string message, Area rectangle);
        void AddWarning(string message, int row, int column);
        void AddError(string message);
        void AddError(string message, int row, int column);
        void AddError(string message, Area rectangle);
    }
}

namespace Teldetix.Utils
{
    public static class DebugOrTrace
    {
        /// <summary>
        /// Stops in the debugger while one is attached; otherwise the error is traced for the log.
        /// </summary>
        public static void Error(string message, Exception exception)
        {
            // The break happens only when a debugger is attached; the trace runs in both cases
            // once execution continues.
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
            // The exception's full text, including its stack trace, follows the message on a new
            // line.
            System.Diagnostics.Trace.TraceError(message + Environment.NewLine + exception);
        }
    }
}
