namespace Teldetix.Controls {
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Base class for the add-in's windows, giving them a shared font, icon and background, and
    /// closing them on Escape.
    /// </summary>
    public class EmbeddedWindow : Window {
        protected EmbeddedWindow() {
            FontSize = 12;
            FontFamily = new FontFamily("Segoe UI");
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Background = Brushes.White;
            // An empty rectangle converts the whole native icon.
            Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                Constants.Icon.Handle,
                System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            CloseOnEscape = true;
            // Reacts to Escape only while CloseOnEscape is true, so subclasses can turn it off at
            // any time.
            KeyDown += EmbeddedWindow_KeyDown;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [close on escape].
        /// </summary>
        /// <value><c>true</c> if [close on escape]; otherwise, <c>false</c>.</value>
        public bool CloseOnEscape { get; set; }

        /// <summary>
        /// Handles the KeyDown event of the EmbeddedWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        void EmbeddedWindow_KeyDown(object sender, KeyEventArgs e) {
            // Wrapped in ExecSafe so an exception in Close does not escape the key handler.
            AddIn.ExecSafe(() => {
                if (e.Key == Key.Escape) {
                    if (CloseOnEscape)
                        Close();
                }
            });
        }

        /// <summary>
        /// Shows the specified h parent WND.
        /// </summary>
        /// <param name="hParentWnd">The h parent WND.</param>
        [Obsolete("Every time you using this, remember issue Ntab-283 https://issues.example/browse/NTAB-283")]
        public void Show(IntPtr hParentWnd) {
            // The native owner must be set before the window is shown, so it stays above the host
            // window and minimizes with it.
            var handle = new WindowInteropHelper(this);
            handle.Owner = hParentWnd;
            base.Show();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="hParentWnd">The h parent WND.</param>
        public bool? ShowDialog(IntPtr hParentWnd) {
            // The same owner setup as Show, but this call blocks and returns the window's
            // DialogResult.
            var handle = new WindowInteropHelper(this);
            handle.Owner = hParentWnd;
            return base.ShowDialog();
        }
    }
}
