using System.Windows.Controls;
using Teldetix.Controls;
using Teldetix.Ntable;

namespace Teldetix.Ntable.Controls
{
    public class OwnedEmbeddedTaskPane : EmbeddedTaskPane
    {
        /// <summary>
        /// The owner-event workaround applies to versions from 14.0.5130 up to, but not including,
        /// 15.0.0. An unreadable version falls back to applying it.
        /// </summary>
        static OwnedEmbeddedTaskPane()
		{
			// Futureproof the pass-events-to-owner feature in case Excel bugs are fixed later.
			try
			{
				var startingVersion = new System.Version("14.0.5130");
				var fixVersion = new System.Version("15.0.0");
				var ourVersion = new System.Version(ExcelAddIn.ExcelApp.Version);
				_eventsBugPossible = ourVersion >= startingVersion && ourVersion < fixVersion;
			}
			catch
			{
				_eventsBugPossible = true; // by default, just default to the existing behavior for Excel 2010 and 2013, and assume a newer version might be fine.
			}
		}
		/// <summary>
		/// Initialized to true, but the static constructor always assigns it before use.
		/// </summary>
		private static bool _eventsBugPossible = true;

        private bool _visibleInWorkbook;
        private void Workbook_Activate()
        {
            if (TaskPaneExists)
                _taskPane.Visible = _visibleInWorkbook;
        }

        /// <summary>
        /// The pane's visibility is saved when the workbook loses focus and restored when it
        /// returns, so each workbook keeps its own shown or hidden state.
        /// </summary>
        private void Workbook_Deactivate()
        {
            if (TaskPaneExists)
            {
                _visibleInWorkbook = _taskPane.Visible;
                _taskPane.Visible = false;
            }
        }
    }
}
