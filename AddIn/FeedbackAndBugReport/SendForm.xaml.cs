/*
 * Code-behind of the send form, whose DataContext is the model. Clicking Send closes the pane,
 * runs the model's Send on a worker thread and shows the answer back on the main thread.
 */
using System.Windows;

namespace Teldetix.FeedbackAndBugReport
{
    /// <summary>
    /// The feedback or bug report form: message, e-mail, send-me-a-copy and Send.
    /// </summary>
    public partial class SendForm
    {
        public SendForm()
        {
            InitializeComponent();
        }

        public SendFormModel Model
        {
            get { return (SendFormModel)DataContext; }
            set { DataContext = value; }
        }

        private void ButtonSend_Click(object sender, RoutedEventArgs e)
        {
            // Read on the UI thread before the pane closes. The worker uses this copy instead of
            // touching DataContext from another thread.
            var model = Model;
            CloseTaskPane();
            AddIn.ExecAsync(() =>
            {
                string answer = model.Send();
                AddIn.ExecSafeInMainThread(() => MessageBox.Show(answer, AddIn.ProgramName));
            });
        }
    }
}
