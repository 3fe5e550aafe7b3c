/*
 * Task-pane code-behind for the about view. The constructor sets the icon image and the title. The
 * hyperlinks and OK button forward to the AboutModel held in DataContext, and key presses go to
 * the model's sequence matcher.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Teldetix.Controls;

namespace Teldetix.About
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	public partial class AboutWindow : EmbeddedTaskPane
	{
		public AboutWindow()
		{
			InitializeComponent();
			ImageOfProgram.Source = Imaging.CreateBitmapSourceFromHIcon(Constants.Icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

			Title = "About " + AddIn.ProgramName;
		}

		/// <summary>
		/// This casts DataContext, so an AboutModel must be assigned before any handler runs.
		/// </summary>
		public AboutModel Model
		{
			get { return (AboutModel)DataContext; }
			set { DataContext = value; }
		}

		private void HyperlinkTeldetixWebsite_Click(object sender, RoutedEventArgs e)
		{
			AddIn.ExecSafe(Model.OpenTeldetixWebsite);
		}

		private void HyperlinkEmail_Click(object sender, RoutedEventArgs e)
		{
			AddIn.ExecSafe(Model.OpenEmail);
		}

		private void HyperlinkCheckForUpdates_Click(object sender, RoutedEventArgs e)
		{
			AddIn.ExecSafe(Model.CheckForUpdates);
		}

		private void ButtonOk_Click(object sender, RoutedEventArgs e)
		{
			CloseTaskPane();
		}

		private void EmbeddedControl_KeyDown(object sender, KeyEventArgs e)
		{
			AddIn.ExecSafe(() =>
			               {
				               // Escape closes the pane but does not return, so the key still
				               // reaches ProcessKey.
				               if (e.Key == Key.Escape)
				               {
					               //Cancel
					               CloseTaskPane();
				               }

				               Model.ProcessKey(e.Key);
			               });
		}
	}
}
