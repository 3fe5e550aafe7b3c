using System.Windows;

namespace Teldetix.Authentication
{
    /// <summary>
    /// The licence activation pane: a key is checked as it is typed.
    /// </summary>
    public partial class AuthWindow
    {
        public AuthWindow()
        {
            InitializeComponent();
            Title = "Activate " + AddIn.ProgramName;
        }

        public AuthModel Model
        {
            get { return (AuthModel)DataContext; }
            set { DataContext = value; }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            CloseTaskPane();
        }
    }
}
