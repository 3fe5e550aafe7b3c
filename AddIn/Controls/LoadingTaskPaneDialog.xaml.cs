/*
 * Code-behind for a dialog that only loads its XAML-defined content.
 */
namespace Teldetix.Controls
{
  /// <summary>Interaction logic for LoadingTaskPaneDialog.xaml</summary>
  public partial class LoadingTaskPaneDialog
  {
    public LoadingTaskPaneDialog()
    {
      InitializeComponent();
    }
  }
}
