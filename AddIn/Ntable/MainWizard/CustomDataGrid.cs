/*
 * Extends the WPF DataGrid with a context menu for copy, paste, delete and row insertion, and
 * applies paste, delete and insert to a BaseGridModel taken from DataContext. Wheel scrolling is
 * passed up to the parent element instead of scrolling the grid. The host is signalled through two
 * events: CorrectColumnWidthRequest on load and at the end of a cell edit, and SkipWarningRequest
 * after an edit, a cell selection or a key release. Tabbing out of the last visible column before
 * FirstResultColumn on the final row appends a row and moves focus to it. All handler bodies
 * except CanExecute run through ExecSafe.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Teldetix.Ntable.MainWizard.UI.Basic;
using static Teldetix.AddIn;

namespace Teldetix.Ntable.MainWizard
{
    internal class CustomDataGrid : DataGrid
    {
        private readonly MenuItem _menuInsertBefore;
        private readonly MenuItem _menuInsertAfter;

        public CustomDataGrid()
        {
            var contextMenu = new ContextMenu();

            // CommandTarget = this sends each command to this grid. Copy gets no binding below, so
            // it runs through the DataGrid's own Copy support.
            var copyMenuItem = new MenuItem
                { Header = "Copy", Command = ApplicationCommands.Copy, CommandTarget = this };
            var pasteMenuItem = new MenuItem
                { Header = "Paste", Command = ApplicationCommands.Paste, CommandTarget = this };
            var deleteMenuItem = new MenuItem
                { Header = "Delete", Command = ApplicationCommands.Delete, CommandTarget = this };

            _menuInsertBefore = new MenuItem { Header = "Insert Before" };
            _menuInsertBefore.Click += MenuItemInsertBefore_Click;

            _menuInsertAfter = new MenuItem { Header = "Insert After" };
            _menuInsertAfter.Click += MenuItemInsertAfter_Click;

            contextMenu.Items.Add(copyMenuItem);
            contextMenu.Items.Add(pasteMenuItem);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(deleteMenuItem);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(_menuInsertBefore);
            contextMenu.Items.Add(_menuInsertAfter);

            ContextMenu = contextMenu;

            // Both bindings share a CanExecute handler that always returns true, so Paste and
            // Delete are never disabled.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste,
                PasteExecutedRoutedEventHandler, CanExecuteRoutedEventHandler));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete,
                DeleteExecutedRoutedEventHandler, CanExecuteRoutedEventHandler));

            Loaded += DataGrid_Loaded;
            CellEditEnding += DataGrid_CellEditEnding;
            PreviewMouseRightButtonDown += DataGrid_PreviewMouseRightButtonDown;
            PreviewMouseWheel += DataGrid_PreviewMouseWheel;
            AddHandler(DataGridCell.SelectedEvent, new RoutedEventHandler(DataGrid_Selected));
            MouseDoubleClick += DataGrid_MouseDoubleClick;
            KeyUp += DataGrid_KeyUp;
            LostKeyboardFocus += CustomDataGrid_LostKeyboardFocus;
        }

        /// <summary>
        /// Sets CurrentColumn to the right-clicked cell's column, so a Paste from the menu starts
        /// there. Only the clicked element and its direct logical parent are checked; a deeper
        /// click leaves CurrentColumn unchanged.
        /// </summary>
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        => ExecSafe(
            () =>
            {
                var cell = e.OriginalSource as DataGridCell;
                if (cell == null) cell = ((FrameworkElement)e.OriginalSource).Parent as DataGridCell;
                if (cell != null) CurrentColumn = cell.Column;
            });

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        => ExecSafe(CorrectColumnWidthRequest);

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ExecSafe(
                () =>
                {
                    // Width is corrected, layout is forced so the new widths are measured, and
                    // then width is corrected again against those widths.
                    CorrectColumnWidthRequest();
                    UpdateLayout(); // Column width update
                    CorrectColumnWidthRequest();
                    SkipWarningIfNeed();
                });
        }

        private void PasteExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e)
        => ExecSafe(
            () =>
            {
                if (Clipboard.ContainsText())
                {
                    // Rows are split on CRLF with empty lines dropped, and cells on tabs with
                    // empty cells kept so columns stay aligned. For example, "a\tb\r\n\tc\r\n"
                    // gives [["a","b"],["","c"]].
                    var rows = Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var splitedRows = rows.Select(r => r.Split(new[] { "\t" }, StringSplitOptions.None)).ToList();
                    // More than 1000 rows aborts the whole paste and shows a message; nothing is
                    // inserted.
                    if (splitedRows.Count > 1000)
                    {
                        MessageBox.Show(
                            "Too many rows to insert.  Maximum allowed number of rows is 1000.",
                            "Selection Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }

                    // The paste is anchored at the selected row index and the current column's
                    // display index, not its index in Columns.
                    var selectedRow = SelectedIndex;
                    var selectedColumn = CurrentColumn.DisplayIndex;
                    Model.Paste(splitedRows, selectedRow, selectedColumn);
                }
            });

        private void DeleteExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e)
        => ExecSafe(
            () =>
            {
                // Indexes are taken from the grid's Items but removed from Model.Items. The grid's
                // last item is never deleted.
                var indexes = new List<int>();
                foreach (object o in SelectedItems)
                {
                    var i = Items.IndexOf(o);
                    if (i != Items.Count - 1)
                        indexes.Add(i);
                }
                // The selection is cleared before removal.
                SelectedIndex = -1;
                // Removing from the highest index down keeps the remaining indexes valid. For
                // example, with 1 and 3 selected, row 3 is removed and then row 1.
                indexes = indexes.OrderByDescending(i => i).ToList();
                foreach (var index in indexes)
                    Model.Items.RemoveAt(index);
            });

        private static void CanExecuteRoutedEventHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The empty-delegate initializer lets the event be raised without a null check.
        /// </summary>
        public event Action CorrectColumnWidthRequest = delegate {};

        private static void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        => ExecSafe(
            () =>
            {
                // The event is marked handled and re-raised on the grid's logical parent, so an
                // outer scroll container scrolls instead of the grid. Sender is the grid, since
                // the handler is attached to itself.
                if (!e.Handled)
                {
                    e.Handled = true;
                    var args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                    {
                        RoutedEvent = MouseWheelEvent,
                        Source = sender
                    };

                    var eventSource = ((Control)sender).Parent as UIElement;

                    eventSource.RaiseEvent(args);
                }
            });

        /// <summary>
        /// A DataContext of any other type throws InvalidCastException.
        /// </summary>
        private BaseGridModel Model => (BaseGridModel)DataContext;

        private void MenuItemInsertBefore_Click(object sender, RoutedEventArgs e)
        => ExecSafe(
            () =>
            {
                if (SelectedCells.Count > 0)
                {
                    // New rows are inserted at the lowest selected index, one for each selected
                    // row. For example, with rows 2 and 5 selected, InsertNew(2) is called twice.
                    var selectedIndex = SelectedItems.Cast<BaseGridItemModel>()
                        .Select(i => Model.Items.IndexOf(i)).Min();
                    var count = SelectedItems.Count;

                    for (var i = 0; i < count; ++i)
                        Model.InsertNew(selectedIndex);
                }
            });

        private void MenuItemInsertAfter_Click(object sender, RoutedEventArgs e)
        => ExecSafe(
            () =>
            {
                if (SelectedCells.Count > 0)
                {
                    // New rows are inserted after the highest selected index, one for each
                    // selected row. For example, with rows 2 and 5 selected, InsertNew(6) is
                    // called twice.
                    var selectedIndex = SelectedItems.Cast<BaseGridItemModel>()
                        .Select(i => Model.Items.IndexOf(i)).Max();
                    var count = SelectedItems.Count;

                    for (var i = 0; i < count; ++i)
                        Model.InsertNew(selectedIndex + 1);
                }
            });

        /// <summary>
        /// Raises SkipWarningRequest. It is called after a cell edit ends, when a cell is selected
        /// and on key release.
        /// </summary>
        private void SkipWarningIfNeed()
        {
            SkipWarningRequest();
        }

        public event Action SkipWarningRequest = delegate {};

        private void DataGrid_Selected(object sender, RoutedEventArgs e)
        => ExecSafe(SkipWarningIfNeed);

        /// <summary>
        /// Double-click handling applies only to columns at or after this index. The Tab-to-new-row
        /// search only looks at columns before it.
        /// </summary>
        public int FirstResultColumn { get; set; }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        => ExecSafe(
            () =>
            {
                var inputElement = e.MouseDevice.DirectlyOver;
                // Only an element whose direct logical parent is a DataGridCell counts as a cell
                // click.
                if (inputElement is FrameworkElement && ((FrameworkElement)inputElement).Parent is DataGridCell)
                {
                    var clickedCell = ((FrameworkElement)inputElement).Parent as DataGridCell;
                    for (var i = FirstResultColumn; i < Columns.Count; ++i)
                        if (clickedCell.Column == Columns[i])
                        {
                            // SelectCells gets the selected row index, not the clicked cell's row.
                            Model.SelectCells(SelectedIndex);
                        }
                }
            });

        private void DataGrid_KeyUp(object sender, KeyEventArgs e)
        => ExecSafe(SkipWarningIfNeed);

        private void CustomDataGrid_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        => ExecSafe(
            () =>
            {
                // Only focus leaving a cell matters here.
                if (!(e.OldFocus is DataGridCell)) return;

                var oldCell = (DataGridCell)e.OldFocus;

                var firstColumnVisibleIndex = -1;
                // Despite its name, firstColumnVisibleIndex holds the last visible column before
                // FirstResultColumn, found by scanning backward. If no such column is visible,
                // nothing happens.
                for (var i = FirstResultColumn - 1; i >= 0; --i)
                    if (Columns[i].Visibility == Visibility.Visible)
                    {
                        firstColumnVisibleIndex = i;
                        break;
                    }
                if (firstColumnVisibleIndex == -1) return;

                // A new row is appended only when Tab is held while leaving that column on the
                // model's final row.
                if (oldCell.Column == Columns[firstColumnVisibleIndex] && SelectedIndex == Model.Items.Count - 1 &&
                    Keyboard.IsKeyDown(Key.Tab))
                {
                    // The handler is declared as null first so the lambda can unsubscribe itself.
                    // It runs once, on the first collection change after the insert. It then
                    // focuses the grid, puts the current cell in column 0 of the new last row and
                    // selects that row.
                    NotifyCollectionChangedEventHandler itemsOnCollectionChanged = null;
                    itemsOnCollectionChanged = (sender1, e1) => ExecSafe(
                        () =>
                        {
                            Focus();
                            CurrentCell = new DataGridCellInfo(Model.Items.Last(), Columns[0]);
                            SelectedIndex = Model.Items.Count - 1;
                            Model.Items.CollectionChanged -= itemsOnCollectionChanged;
                        });

                    Model.Items.CollectionChanged += itemsOnCollectionChanged;
                    // Inserting at Count appends the row, which raises CollectionChanged and
                    // triggers the handler above.
                    Model.InsertNew(Model.Items.Count);
                }
            });
    }
}
