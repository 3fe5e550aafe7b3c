/*
 * Shows a batch of reported errors and warnings in a grid with a count summary. When the user
 * selects a row, it moves Excel to that row's location.
 */
using System.Collections.ObjectModel;
using Teldetix.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Teldetix.Controls;

namespace Teldetix.Errors
{
    internal partial class ErrorWindow
    {
        public ObservableCollection<ErrorItem> ErrorItems { get; }= new ObservableCollection<ErrorItem>();

        public ErrorWindow()
        {
            InitializeComponent();
            // Bindings resolve against the window itself, which exposes ErrorItems.
            DataContext = this;
        }

        public void Init(List<ErrorItem> passedInPossiblyDuplicateErrorList)
        {
            // The set holds the type, location and text of each item kept so far. The first item
            // with a given key wins, and the original order is kept.
            HashSet<string[]> currentErrorSet = new HashSet<string[]>(ErrorItem.DistinguishingCharacteristicsComparer.Instance);
            // remove duplicates and screen further to make sure we don't have just duplicate rows with slight erroneous variations
            // see http://stackoverflow.com/questions/33751169/eliminating-duplicate-messages-from-displaying
            foreach (ErrorItem item in passedInPossiblyDuplicateErrorList)
            {
                var comparisonElement = item.GetDistinguishingUniquenessCharacteristics();
                if (currentErrorSet.Contains(comparisonElement))
                    continue;
                currentErrorSet.Add(comparisonElement);
                ErrorItems.Add(item);
            }

            // Items that are not errors are counted as warnings, since the type has only those two
            // values.
            var errorCount = ErrorItems.Count(item => item.IsErrorType);
            var warningCount = ErrorItems.Count - errorCount;
            TextBlockCount.Text = Util.ZeroSingleOrPluralWithCount(errorCount, "error", "errors")
                                      + ", " + Util.ZeroSingleOrPluralWithCount(warningCount, "warning", "warnings") + ":";
        }

        private void ErrorGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AddIn.ExecSafe(() =>
                                    {
                                        // A selection that is null or not an ErrorItem, such as
                                        // when the grid is cleared, does nothing.
                                        var selection = ErrorGridView.SelectedItem as ErrorItem;
                                        selection?.ReactToRowActivation();
                                    }
                );
        }
    }
}
