/*
 * A ComboBoxEx exposing DeleteCommand, which raises a direct routed DeleteItem event; a template
 * bound to the command can thus report which item's delete button was pressed. The command
 * parameter becomes the event's Source.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Teldetix.Controls
{
  //https://msdn.microsoft.com/en-us/library/hh906714(v=vs.140).aspx
  /// <summary>ComboBoxEx that show delete button when item selected and raise DeleteItem event</summary>
  public class SmartComboBox : ComboBoxEx
  {
    public static readonly RoutedEvent DeleteItemEvent = EventManager.RegisterRoutedEvent("DeleteItem", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (FileBox));

    static SmartComboBox()
    {
      HorizontalContentAlignmentProperty.OverrideMetadata(typeof (SmartComboBox), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));
      // Makes WPF look up a theme style keyed by SmartComboBox instead of the base class style.
      DefaultStyleKeyProperty.OverrideMetadata(typeof (SmartComboBox), new FrameworkPropertyMetadata(typeof (SmartComboBox)));
    }

    public SmartComboBox()
    {
      // The parameter x is passed as the RoutedEventArgs source, so DeleteItem handlers read the
      // item from e.Source.
      DeleteCommand = new Command(x => RaiseEvent(new RoutedEventArgs(DeleteItemEvent, x)));
    }

    public event RoutedEventHandler DeleteItem
    {
      add { AddHandler(DeleteItemEvent, value); }
      remove { RemoveHandler(DeleteItemEvent, value); }
    }

    public ICommand DeleteCommand { get; private set; }

    #region Nested type: Command

    /// <summary>
    /// Always executable and never raises CanExecuteChanged, so bound buttons stay enabled.
    /// </summary>
    private class Command : ICommand
    {
      private readonly Action<object> _execute;

      public Command(Action<object> execute)
      {
        _execute = execute;
      }

      #region ICommand Members

      public bool CanExecute(object parameter)
      {
        return true;
      }

      public event EventHandler CanExecuteChanged;

      public void Execute(object parameter)
      {
        // Runs the action through AddIn.ExecSafe.
        AddIn.ExecSafe(() => { _execute(parameter); });
      }

      #endregion ICommand Members
    }

    #endregion Nested type: Command
  }
}
