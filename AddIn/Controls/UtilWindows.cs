using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Teldetix.Utils;

namespace Teldetix.Controls
{
    public static class UtilWindows
    {
        private static readonly Dictionary<Form, NativeWindow> _openWindows = new Dictionary<Form, NativeWindow>();
        /// <summary>
        /// Wraps Excel's main window handle so the form sits above Excel as its owner; the map
        /// keeps the wrapper referenced until the form is disposed.
        /// </summary>
        public static void ShowWithAppAsOwner(Form form)
        {
            var mainWindow = new NativeWindow();
            mainWindow.AssignHandle(AddIn.App.Hwnd);
            lock (_openWindows)
                _openWindows.Add(form, mainWindow);
            form.Disposed += delegate { ReleaseWindow(mainWindow, form); };
            form.Show(mainWindow);
        }

        /// <summary>
        /// Releases the borrowed handle and gives focus back to Excel; failures are swallowed
        /// because this runs during dispose.
        /// </summary>
        private static void ReleaseWindow(NativeWindow mainWindow, Form form)
        {
            try
            {
                mainWindow.ReleaseHandle();
                WinApi.SetForegroundWindow(AddIn.App.Hwnd);
                lock (_openWindows)
                    _openWindows.Remove(form);
            } catch {}
        }

        /// <summary>
        /// Disposes any active forms that use a native window as owner.
        /// </summary>
        public static void Shutdown()
        {
            lock (_openWindows)
            {
                // Each entry is removed here before its form is disposed, so the loop ends even when
                // ReleaseWindow fails or the form was already disposed and fires nothing.
                while (_openWindows.Count > 0)
                {
                    // The native window is actually released automatically; 
                    // it's only the reference that is needed for showing a modal window that is released here.
                    var form = _openWindows.First().Key;
                    _openWindows.Remove(form);
                    try
                    {
                        form.Dispose();
                    }
                    catch {}
                }
            }
        }
    }
}
