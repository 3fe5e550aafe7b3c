/*
 * Shows each recorded progress log as a collapsible entry, in list order. Each entry's header is
 * the log's title and its body is the log's text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Teldetix.Controls;
using ProgressManager=Teldetix.ProgressManager;

namespace Teldetix
{
    public partial class ProgressHistoryLog : EmbeddedWindow
    {
        public ProgressHistoryLog(List<ProgressManager.ProgressLogHistory> logHistoryList)
        {
            InitializeComponent();
            // With an empty list the panel keeps whatever children InitializeComponent created;
            // only a non-empty list replaces them.
            if (logHistoryList.Any())
            {
                StackPanel.Children.Clear();
                foreach (var logHistory in logHistoryList)
                    StackPanel.Children.Add(CreateExpanderForLogHistoryItem(logHistory));
            }
        }

        private static Expander CreateExpanderForLogHistoryItem(ProgressManager.ProgressLogHistory logHistory)
        {
            // Wrapping and AcceptsReturn keep a multi-line log readable, and read-only stops it
            // from being edited.
            var textBox = new TextBox
                          	{
                          		Text = logHistory.Text,
                          		TextWrapping = TextWrapping.Wrap,
                          		AcceptsReturn = true,
                          		IsReadOnly = true
                          	};
            return new Expander
                   	{
                   		Header = logHistory.Title,
                   		Content = textBox
                   	};
        }
    }
}
