/*
 * Hides the task pane while its workbook is inactive and restores the pane's earlier visibility
 * when the workbook is active again.
 */
using EmbeddedTaskPane=Teldetix.Controls.EmbeddedTaskPane;

namespace Teldetix.Controls
{
	public class OwnedEmbeddedTaskPane : EmbeddedTaskPane
	{
	    private bool _visibleInWorkbook;
        private static bool _eventsBugPossible = true;

		private void Workbook_Activate()
		{
            if (TaskPaneExists)
				_taskPane.Visible = _visibleInWorkbook;
		}

		private void Workbook_Deactivate()
		{
            if (TaskPaneExists)
			{
				// Saved before hiding so that Workbook_Activate can restore it.
				_visibleInWorkbook = _taskPane.Visible;
				_taskPane.Visible = false;
			}
		}

	}
}
