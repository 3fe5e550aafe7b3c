using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Office = Microsoft.Office.Core;

namespace Teldetix.Controls
{
    /// <summary>
    /// A WPF pane shown in one of the host's custom task panes.
    /// </summary>
    public class EmbeddedTaskPane : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Handed over by the host when the add-in is connected.
        /// </summary>
        public static Office.ICTPFactory TaskPaneFactory { get; set; }

        protected Office.CustomTaskPane _taskPane;

        public string Title { get; set; }

        public bool TaskPaneExists => _taskPane != null;

        public void Show()
        {
            Show(null);
        }

        public void ShowTaskPane()
        {
            Show();
        }

        public void Show(TaskPaneDockPosition? dockPosition)
        {
            if (!TaskPaneExists)
            {
                _taskPane = TaskPaneFactory.CreateCTP(TaskPaneHost.ProgId, Title);
                ((TaskPaneHost)_taskPane.ContentControl).Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = this });
            }
            if (dockPosition.HasValue)
                _taskPane.DockPosition = (Office.MsoCTPDockPosition)dockPosition.Value;
            _taskPane.Visible = true;
        }

        public void CloseTaskPane()
        {
            if (!TaskPaneExists)
                return;
            _taskPane.Visible = false;
            _taskPane.Delete();
            _taskPane = null;
        }
    }

    /// <summary>
    /// The control that the host creates inside a task pane; the WPF pane is placed in it.
    /// </summary>
    [ComVisible(true)]
    [ProgId(ProgId)]
    public class TaskPaneHost : UserControl
    {
        public const string ProgId = "Teldetix.Ntable.TaskPaneHost";
    }
}
