/*
 * Task pane that lists pending errors and warnings once each, shows their counts, and moves Excel
 * to an item's location when its row is selected. Init fills ErrorItems, and the view binds to it
 * through a DataContext set to the pane itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Teldetix.Controls;
using Teldetix.Utils;

namespace Teldetix.Ntable.Errors
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    internal partial class ErrorWindow : EmbeddedTaskPane
    {
        private readonly ObservableCollection<ErrorItem> _errorItems = new ObservableCollection<ErrorItem>();

        public ErrorWindow()
        {
            InitializeComponent();

            DataContext = this;
        }

        public void Init(List<ErrorItem> passedInPossiblyDuplicateErrorList)
        {
            // An item whose type, location text and message all match an earlier item is skipped,
            // so the first occurrence keeps its place in the list.
            var uniqueList = new HashSet<string[]>(ErrorItem.DistinguishingCharacteristicsComparer.Instance);
            foreach (var errorItem in passedInPossiblyDuplicateErrorList)
            {
                var uniqueType = errorItem.GetDistinguishingUniquenessCharacteristics();
                if (!uniqueList.Contains(uniqueType))
                {
                    uniqueList.Add(uniqueType);
                    ErrorItems.Add(errorItem);
                }
            }

            var errorCount = ErrorItems.Count(item => item.IsErrorType);
            // Every unique item that isn't an error is counted as a warning, since ErrorType has
            // only those two values.
            var warningCount = ErrorItems.Count() - errorCount;

            TextBlockCount.Text = errorCount.SingleOrPluralWithCount("error", "errors") + ", " +
                                  warningCount.SingleOrPluralWithCount("warning", "warnings") + ":";
            
        }

        public ObservableCollection<ErrorItem> ErrorItems
        {
            get { return _errorItems; }
        }

        private void ErrorGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Row navigation runs inside the add-in's guarded execution. A cleared selection
            // leaves SelectedItem null and does nothing.
            AddIn.ExecSafe(() =>
                {
                    var selectedItem = ErrorGridView.SelectedItem as ErrorItem;
                    if (selectedItem != null)
                        selectedItem.ReactToRowActivation();
                });
        }
    }
}
