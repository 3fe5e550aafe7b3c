/*
 * Excel ribbon base that adds repurposed built-in sort and filter commands to the ribbon XML and
 * raises static events around them. The sort buttons cancel Excel's own action, raise
 * BeforeSortingFiltering, run the command or dialog themselves, then raise SortingWindowClosed.
 * The filter and clear commands raise only BeforeSortingFiltering and let Excel proceed.
 */
using System.Runtime.InteropServices;
using Teldetix.VSTO.Excel;
using OfficeCore = Microsoft.Office.Core;

namespace Teldetix
{
  [ComVisible(true)]
  public abstract class ExcelRibbon : BaseRibbon
  {

    /// <summary>
    /// Re-entrancy flag: ExecuteMso invokes the same repurposed callback again, and this flag tells
    /// that second call to let the built-in command run.
    /// </summary>
    private bool _execNow;

    protected override string OverrideRibbonParts(string ribbonXml)
    {
      return OverrideRibbonCommands(base.OverrideRibbonParts(ribbonXml));
    }
    
    private string OverrideRibbonCommands(string ribbonXml)
    {
      return ribbonXml.Replace("<!--RibbonPart_Commands-->",
@"<commands>
    <command idMso=""SortAscendingExcel""
             onAction=""OnSortAscendingExcel""/>
    <command idMso=""SortDescendingExcel""
             onAction=""OnSortDescendingExcel""/>
    <command idMso=""SortCustomExcel""
             onAction=""OnSortCustomExcel""/>
    <command idMso=""Filter""
             onAction=""OnFilter""/>
    <command idMso=""FilterReapply""
             onAction=""OnFilterReapply""/>
    <command idMso=""SortClear""
             onAction=""OnSortClear""/>
  </commands>");
    }

    public static event System.Action BeforeSortingFiltering;
    /// <summary>
    /// Traced click: _execNow is false, so it is set true and Excel's action is cancelled.
    /// ExecuteMso then re-enters this handler, which sees true, sets cancel to false so Excel
    /// sorts, and clears the flag. Afterwards SortingWindowClosed is raised.
    /// </summary>
    public void OnSortAscendingExcel(OfficeCore.IRibbonControl control, ref bool cancel)
    {
      try
      {
        if (_execNow)
        {
          cancel = false;
          _execNow = false;
        }
        else
        {
          _execNow = true;
          cancel = true;
          AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
          ExcelAddIn.ExcelApp.CommandBars.ExecuteMso("SortAscendingExcel");
          AddIn.ExecSafe(() => SortingWindowClosed?.Invoke());
        }
      }
      catch
      {
        // Any exception clears the flag, so the next click starts a fresh cycle.
        _execNow = false;
      }
    }

    public void OnSortDescendingExcel(
      OfficeCore.IRibbonControl control,
      ref bool cancel)
    {
      try
      {
        if (_execNow)
        {
          cancel = false;
          _execNow = false;
        }
        else
        {
          _execNow = true;
          cancel = true;
          AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
          ExcelAddIn.ExcelApp.CommandBars.ExecuteMso("SortDescendingExcel");
          AddIn.ExecSafe(() => SortingWindowClosed?.Invoke());
        }
      }
      catch
      {
        _execNow = false;
      }
    }

    public void OnSortCustomExcel(OfficeCore.IRibbonControl control,
                                   ref bool cancel)
    {
      // The built-in custom sort is always cancelled and replaced by the sort dialog.
      // SortingWindowClosed is raised once Show returns.
      cancel = true;
      AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
      ExcelAddIn.ExcelApp.Dialogs[XlBuiltInDialog.xlDialogSort].Show(null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null,
          null, null);
      AddIn.ExecSafe(() => SortingWindowClosed?.Invoke());
    }

    public void OnFilter(OfficeCore.IRibbonControl control, bool pressed,
                         ref bool cancel)
    {
      // Cancel stays false, so Excel runs its own command after the event.
      cancel = false;
      AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
    }

    public void OnFilterReapply(OfficeCore.IRibbonControl control,
                                 ref bool cancel)
    {
      cancel = false;
      AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
    }

    public void OnSortClear(OfficeCore.IRibbonControl control, ref bool cancel)
    {
      cancel = false;
      AddIn.ExecSafe(() => BeforeSortingFiltering?.Invoke());
    }

    public static event System.Action SortingWindowClosed;
  }

}
