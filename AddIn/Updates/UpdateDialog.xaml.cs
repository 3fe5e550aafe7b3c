/*
 * Code-behind for the update dialog: it sets the title and program image, exposes its UpdateModel
 * through DataContext so bindings use it, and turns button clicks into model calls before closing
 * the task pane.
 */
using System.Windows;
using System.Windows.Interop;

namespace Teldetix.Updates
{
    /// <summary>
    /// Interaction logic for UpdateDialog.xaml
    /// </summary>
    internal partial class UpdateDialog
    {
        public UpdateDialog()
        {
            InitializeComponent();
            Title = AddIn.ProgramName + " Update Check";
            ImageOfProgram.Source = Imaging.CreateBitmapSourceFromHIcon(Constants.Icon.Handle, Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Stored as DataContext, so assigning it rebinds the view; reading casts DataContext back
        /// to UpdateModel.
        /// </summary>
        public UpdateModel Model
        {
            get { return (UpdateModel)DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Cancel handlers run first, so a pending check learns of the cancel before the pane
        /// closes.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            AddIn.ExecSafe(() => Model.Cancel());
            CloseTaskPane();
        }

        /// <summary>
        /// Closing sits in the same delegate, after Install has raised the install request.
        /// </summary>
        private void ButtonInstallUpdate_Click(object sender, RoutedEventArgs e)
        {
            AddIn.ExecSafe(delegate
            {
                Model.Install();
                CloseTaskPane();
            });
        }
    }
}
