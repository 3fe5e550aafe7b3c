/*
 * Adapts an IApplication to the IAppWrapper interface. Most members pass straight through to the
 * wrapped application. The version is resolved once, at construction. The constructor hooks the
 * application's WindowActivate before anyone subscribes, and the handler reads the _windowActivate
 * field at event time, so subscribers added later through WindowActivate still get each
 * activation, run inside AddIn.ExecSafe.
 */
using System;
using System.Diagnostics;
using Teldetix.VSTO.Excel;

namespace Teldetix.Ntable
{
    internal class AppWrapper : IAppWrapper
    {
		private readonly IApplication _application;
	    private readonly Version _version;

	    public AppWrapper(IApplication application)
		{
			_application = application;
			_application.WindowActivate += (wb, w) => AddIn.ExecSafe(() => _windowActivate(w));

			try
			{
                // Prefers the host process's product version. If reading or parsing it throws, the
                // application's own version string is used instead.
                _version = new Version(Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion);
			}
			catch
			{
			    _version = new Version(_application.Version);
			}
		}

        public IntPtr Hwnd
        {
            get { return (IntPtr)_application.Hwnd; }
	    }

	    public bool ScreenUpdating
		{
            get { return _application.ScreenUpdating; }
			set { _application.ScreenUpdating = value; }
		}

		public bool EnableMacroAnimations
		{
            get { return (bool)_application.EnableMacroAnimations; }
            set { _application.EnableMacroAnimations = value; }
		}
		
		public bool IsOffice2013
		{
            get { return Version.Major == 15; }
		}

	    private Action<object> _windowActivate = o => { };

	    public event Action<object> WindowActivate
	    {
	        add{_windowActivate += value;}
            remove { _windowActivate -= value; }
        }

	    public object ActiveWindow
	    {
	        get
	        {
                if (_application.ActiveWindow == null)
                    return null;
                return _application.ActiveWindow.UnWrap();
	        }
	    }

	    public Version Version
	    {
	        get { return _version; }
	    }
    }
}
