/*
 * Attaches to a running Excel instance or starts a new visible, maximized one, then opens a blank
 * workbook. The constructor first sets the add-in's LoadBehavior registry value to 3. A new
 * instance is started if that value had to be changed, if no running instance could be attached,
 * if the attached instance is hidden, or if its major version is below 12. OpenEmptyWorkbook
 * relies on the constructor having assigned _app.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;
using Version = System.Version;

namespace Teldetix.Ntable
{
    internal class Application
    {
        private readonly Microsoft.Office.Interop.Excel.Application _app;

        public Application()
        {
            try
            {
                if (ExcelProcessExists())
                {
                    // Any failure to attach is swallowed and leaves _app null, so a new instance
                    // is started below.
                    _app = (Microsoft.Office.Interop.Excel.Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Excel.Application");
                    if (new Version(_app.Version).Major < 12) _app = null;
                }
            }
            catch { }

            // EnableDisabledAddin runs first on every call, and its FileNotFoundException is not
            // caught here. Example: a visible running instance reporting "16.0" whose LoadBehavior
            // is already 3 is reused.
            if (EnableDisabledAddin() || _app == null || !_app.Visible)
            {
                try
                {
                    this._app = new ApplicationClass();
                    if (new Version(_app.Version).Major < 12)
                    {
                        _app.Quit();
                        _app = null;
                        // Any failure in this block, including this one, surfaces as
                        // PlatformNotSupportedException.
                        throw new Exception();
                    }
                    _app.WindowState = XlWindowState.xlMaximized;
                    _app.Visible = true;
                }
                catch { throw new PlatformNotSupportedException(); }
            }
        }

        public bool EnableDisabledAddin()
        {
            using (RegistryKey addinkey = Registry.CurrentUser
                    .OpenSubKey("Software\\Microsoft\\Office\\Excel\\Addins\\Teldetix.Ntable", true))
            {
                if (addinkey == null) throw new FileNotFoundException();
                // Returns true only when it had to write the value, including when the value was
                // absent.
                if (!Equals(addinkey.GetValue("LoadBehavior"), 3))
                {
                    addinkey.SetValue("LoadBehavior", 3);
                    addinkey.Close();
                    return true;
                }
                return false;
            }
        }

        public bool ExcelProcessExists()
        {
            Process[] processes = Process.GetProcessesByName("Excel");
            return processes.Length != 0;
        }

        public void OpenEmptyWorkbook()
        {
            using (RegistryKey addinkey = Registry.CurrentUser
                .OpenSubKey("Software\\Microsoft\\Office\\Excel\\Addins\\Teldetix.Ntable", true))
            {
                if (addinkey != null)
                {
                    addinkey.SetValue("ActivateOnLoad", true, RegistryValueKind.DWord);
                    addinkey.Close();
                }
            }
            // _app is non-null here because the constructor either assigns it or throws.
            _app.Workbooks.Add();
        }
    }
}
