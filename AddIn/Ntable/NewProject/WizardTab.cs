/*
 * Base view for wizard tabs that forwards selection to its model's Enter and leaving to its
 * model's Leave.
 */
using System.Windows.Controls;


namespace Teldetix.Ntable.NewProject
{
  class WizardTab: UserControl
  {
      public void OnSelected()
      {
          (DataContext as WizardTabModel)?.Enter();
      }

      public virtual bool OnUnSelecting()
      {
          return ((WizardTabModel)DataContext).Leave();
      }
  }
}
