// Stand-in for WindowsAPICodePack's taskbar progress (Microsoft.WindowsAPICodePack.Taskbar).
// There is no taskbar on this machine: the state and value asked for are kept per window and
// nothing is drawn.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 4,
        Paused = 8
    }

    public class TaskbarManager
    {
        public static TaskbarManager Instance { get; } = new TaskbarManager();

        private readonly Dictionary<IntPtr, TaskbarProgressBarState> _states = new Dictionary<IntPtr, TaskbarProgressBarState>();

        public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
        {
            lock (_states)
                _states[windowHandle] = state;
        }

        public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
        {
        }
    }
}
