/*
 * Wraps an Excel application object behind IAppWrapper and exposes its window handle, screen
 * updating, macro animation and active window. The constructor subscribes to window activation and
 * sets Version once, so later reads of Version never query Excel again.
 */
using Teldetix.VSTO.Excel;

namespace Teldetix
{
  internal class AppWrapper : IAppWrapper
  {
    private readonly IApplication _application;

    public AppWrapper(IApplication application)
    {
      _application = application;
      // The workbook argument is dropped and only the window is passed on; ExecSafe routes any
      // subscriber exception through the add-in's handling.
      _application.WindowActivate += (workbook, window) =>
                                       AddIn.ExecSafe(() =>
                                                       WindowActivate?.Invoke(window));
      try
      {
        Version = new
                   System.Version(System.Diagnostics.Process.GetCurrentProcess().
                                   MainModule.FileVersionInfo.ProductVersion);
      }
      catch
      {
        // Used when the host process's product version cannot be read or parsed.
        Version = new System.Version(_application.Version);
      }
    }

    public nint Hwnd => _application.Hwnd;

    public bool EnableMacroAnimations
    {
      get
      {
        // The dynamic call reaches a member that IApplication does not declare.
        return ((dynamic)_application).EnableMacroAnimations;
      }
      set
      {
        ((dynamic)_application).EnableMacroAnimations = value;
      }
    }

    /// <summary>
    /// True for major version 15 or higher.
    /// </summary>
    public bool IsOffice1316 => Version.Major >= 15;

    public event System.Action<object> WindowActivate;

    public object ActiveWindow
    {
      get
      {
        if (_application.ActiveWindow == null)
          return null;
        else
          return ((dynamic)_application.ActiveWindow).UnWrap();
      }
    }

    public bool ScreenUpdating
    {
      get
      {
        return _application.ScreenUpdating;
      }
      set
      {
        _application.ScreenUpdating = value;
      }
    }

    public System.Version Version { get; }

  }
}
