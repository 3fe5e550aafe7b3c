/*
 * Shows progress log entries as collapsible sections, each headed by the entry's title and holding
 * its text in a read-only, wrapping text box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Teldetix.Controls;

namespace Teldetix
{
    public partial class ProgressHistoryLog
    {
        public ProgressHistoryLog(List<ProgressManager.ProgressLogHistory> logHistoryList)
        {
            InitializeComponent();
            // Existing children are replaced only when there are entries, so an empty list leaves
            // the panel as InitializeComponent built it; a null list throws.
            if (logHistoryList.Any())
            {
                StackPanel.Children.Clear();
                foreach (ProgressManager.ProgressLogHistory logHistory in logHistoryList)
                {
                    StackPanel.Children.Add(CreateExpanderForLogHistoryItem(logHistory));
                }
            }
        }

        private static Expander CreateExpanderForLogHistoryItem(ProgressManager.ProgressLogHistory logHistory)
        {
            var textBox = new TextBox {Text = logHistory.Text, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, IsReadOnly = true};
            return new Expander {Header = logHistory.Title, Content = textBox};
        }
    }
}
