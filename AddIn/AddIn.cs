using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Teldetix
{
    /// <summary>
    /// The running add-in: its identity, its host, and the pipeline that every command, event and
    /// background job goes through. ExcelAddIn gives the pipeline its host-specific steps.
    /// </summary>
    public abstract class AddIn
    {
        private readonly AuthDataRequestHelper _authData;

        /// <summary>
        /// The host's main thread; none in unit-test mode, where there is no message loop and calls
        /// for the main thread run on the calling thread.
        /// </summary>
        private readonly SynchronizationContext _mainThread;

        protected AddIn(string programName, string officeProgramName, AuthDataRequestHelper authData, bool unitTestMode)
        {
            ProgramName = programName;
            OfficeProgramName = officeProgramName;
            UnitTestMode = unitTestMode;
            _authData = authData;
            if (!unitTestMode)
                _mainThread = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
        }

        public static AddIn Instance { get; protected set; }

        public static IAppWrapper App => Instance?.App_Impl;

        protected IAppWrapper App_Impl { get; set; }

        public static string ProgramName { get; private set; }

        public static string OfficeProgramName { get; private set; }

        public static Version Version => typeof(AddIn).Assembly.GetName().Version;

        public static bool UnitTestMode { get; private set; }

        /// <summary>
        /// Set by a test that runs whole scenarios, where the error panes are not shown.
        /// </summary>
        public static bool ComplexTestMode { get; set; }

        /// <summary>
        /// True while no add-in runs, as in a designer that shows a pane with sample values.
        /// </summary>
        public static bool IsInDesignMode => Instance == null;

        private static volatile bool _cancelRequested;

        public static bool CancelRequested
        {
            get { return _cancelRequested; }
            set { _cancelRequested = value; }
        }

        /// <summary>
        /// What the add-in tells the vendor's service about this installation with each request.
        /// </summary>
        public static Contracts.GeneralInfo GeneralInfo
        {
            get
            {
                var auth = Instance?._authData;
                return new Contracts.GeneralInfo
                {
                    Key = auth?.Key,
                    IsAuthenticated = auth?.IsAuthenticated ?? false,
                    Version = Version,
                    OSUserName = Environment.UserName,
                    OSVersion = Environment.OSVersion.Version,
                    Is64BitOS = Environment.Is64BitOperatingSystem,
                    NetFrameworkVersion = Environment.Version,
                    OfficeVersion = App?.Version,
                    Is64BitOffice = Environment.Is64BitProcess,
                    DateTime = DateTime.Now,
                    TimeZone = TimeZoneInfo.Local.Id
                };
            }
        }

        // In unit-test mode there is no host to check or to show errors in: actions run as they
        // are, and what they throw reaches the test.

        public static void ExecSafe(Action action)
        {
            if (UnitTestMode)
                action();
            else
                Instance.ExecuteSafe_Impl(action);
        }

        public static T ExecSafe<T>(Func<T> func)
        {
            return UnitTestMode ? func() : Instance.ExecuteSafe_Impl(func);
        }

        public static void ExecIfPossibleSafeNoMessages(Action action)
        {
            if (UnitTestMode)
                action();
            else
                Instance.ExecuteIfPossibleSafeNoMessages_Impl(action);
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it; without messages it is skipped
        /// quietly where a command would be refused.
        /// </summary>
        public static void ExecSafeInMainThread(Action action, bool withMessages = true)
        {
            InMainThread(() =>
            {
                if (withMessages)
                    ExecSafe(action);
                else
                    ExecIfPossibleSafeNoMessages(action);
            });
        }

        public static T ExecSafeInMainThread<T>(Func<T> func, bool withMessages = true)
        {
            T result = default(T);
            ExecSafeInMainThread(() => { result = func(); }, withMessages);
            return result;
        }

        /// <summary>
        /// Queues the action for the main thread and returns at once.
        /// </summary>
        public static void ExecSafeAsyncInMainThread(Action action)
        {
            var mainThread = Instance._mainThread;
            if (mainThread == null)
                ExecSafe(action);
            else
                mainThread.Post(_ => ExecSafe(action), null);
        }

        /// <summary>
        /// Runs the action on a pool thread. An exception it throws is reported on the main thread
        /// through the pipeline, which also traces it, or only traced.
        /// </summary>
        public static void ExecAsync(Action action, bool reportErrors = true)
        {
            Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                        ExecSafeInMainThread(() => ExceptionDispatchInfo.Capture(ex).Throw());
                    else
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                }
            });
        }

        public static void ShowErrorsIfAny()
        {
            Instance.ShowErrorsIfAny_Impl();
        }

        private static void InMainThread(Action action)
        {
            var mainThread = Instance._mainThread;
            if (mainThread == null || mainThread == SynchronizationContext.Current)
                action();
            else
                mainThread.Send(_ => action(), null);
        }

        protected abstract void ExecuteIfPossibleSafeNoMessages_Impl(Action action);

        protected abstract void ExecuteSafe_Impl(Action action);

        protected abstract T ExecuteSafe_Impl<T>(Func<T> func);

        protected abstract void ShowErrorsIfAny_Impl();

        protected abstract void AddWarning_Impl(string text);

        protected abstract void AddError_Impl(string text);

        protected abstract bool HasErrors_Impl { get; }
    }

    /// <summary>
    /// What the framework needs of the host program, whichever program it is.
    /// </summary>
    public interface IAppWrapper
    {
        nint Hwnd { get; }
        bool EnableMacroAnimations { get; set; }
        bool IsOffice1316 { get; }
        event Action<object> WindowActivate;
        object ActiveWindow { get; }
        bool ScreenUpdating { get; set; }
        Version Version { get; }
    }

    /// <summary>
    /// Ends a command normally; the errors and warnings collected so far are shown.
    /// </summary>
    public class EndException : Exception
    {
    }

    /// <summary>
    /// Ends a command that cannot go on, after the user was told why.
    /// </summary>
    public class UnexpectedEndException : Exception
    {
        public UnexpectedEndException()
        {
        }

        public UnexpectedEndException(Exception innerException) : base(null, innerException)
        {
        }
    }

    /// <summary>
    /// Ends a command that the user cancelled.
    /// </summary>
    public class UserEndException : Exception
    {
    }

    /// <summary>
    /// Where a task pane is docked in the host's window; the values are the host's own.
    /// </summary>
    public enum TaskPaneDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionTop = 1,
        msoCTPDockPositionRight = 2,
        msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4
    }
}
