/*
 * A TreeView whose item containers stretch to the full width and which passes mouse-wheel
 * scrolling up to its parent. Each unsealed item container style gets a Loaded setter that, once
 * the item's template exists, stretches its content presenter, widens its "Bd" border and turns
 * off the tree's own ScrollViewer scrolling. The wheel handler hands each unhandled event to the
 * parent element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Teldetix;

namespace Teldetix.Controls
{
  /// <summary>TreeView with stretched childs</summary>
  public class StretchedTreeView : TreeView
  {
    protected override void OnItemContainerStyleChanged(Style oldItemContainerStyle, Style newItemContainerStyle)
    {
      base.OnItemContainerStyleChanged(oldItemContainerStyle, newItemContainerStyle);
      // A style already in use is sealed and takes no setters: a style based on it is set instead,
      // which comes back here unsealed.
      if (newItemContainerStyle != null && newItemContainerStyle.IsSealed)
      {
        ItemContainerStyle = new Style(newItemContainerStyle.TargetType, newItemContainerStyle);
        return;
      }
      newItemContainerStyle?.Setters.Add(new EventSetter(LoadedEvent, new RoutedEventHandler(TreeViewItem_Loaded)));
      PreviewMouseWheel += TreeView_PreviewMouseWheel;
    }

    /// <summary>
    /// At Loaded the item may have no visual children yet; then a LayoutUpdated handler waits for
    /// them, applies the settings once and unsubscribes itself.
    /// </summary>
    private void TreeViewItem_Loaded(object sender, RoutedEventArgs e)
    {
      AddIn.ExecSafe(() =>
      {
        var item = (TreeViewItem) sender;
        if (item == null) return;
        Action setItemProperties = () =>
        {
          ContentPresenter contentPresenter = item.FindVisualChild<ContentPresenter>();
          contentPresenter.HorizontalAlignment = HorizontalAlignment.Stretch;
          var border = item.FindVisualChild<Border>("Bd");
          // Spanning two grid columns lets the border cover the column beside the header, so the
          // item fills the width.
          border.SetValue(Grid.ColumnSpanProperty, 2);
          var scrollViewer = this.FindVisualChild<ScrollViewer>();
          if (scrollViewer == null) return;
          // With its own scrolling disabled, the tree takes its full height and scrolling is left
          // to the enclosing container.
          scrollViewer.CanContentScroll = false;
          scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
          scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        };
        if (VisualTreeHelper.GetChildrenCount(item) > 0) setItemProperties();
        else
        {
          EventHandler layoutUpdatedHandler = null;
          layoutUpdatedHandler = (layoutSender, layoutArgs) =>
          {
            if (VisualTreeHelper.GetChildrenCount(item) > 0)
            {
              item.LayoutUpdated -= layoutUpdatedHandler;
              setItemProperties();
            }
          };
          item.LayoutUpdated += layoutUpdatedHandler;
        }
      });
    }

    private void TreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      AddIn.ExecSafe(() =>
      {
        if (!e.Handled)
        {
          // Marked handled so the tree does not scroll; a copy raised on the parent as MouseWheel
          // lets an outer scroll viewer react.
          e.Handled = true;
          var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
          {
            RoutedEvent = MouseWheelEvent,
            Source = sender
          };
          var parent = ((Control) sender).Parent as UIElement;
          parent.RaiseEvent(eventArg);
        }
      });
    }
  }
}
