/*
 * Hosts the new-project wizard tabs in a task pane and decides whether a tab switch may happen.
 * Open builds the pane, attaches a NewProjectWizardModel as DataContext and shows it; a
 * DataContext change selects the start tab from the name the engine stored. Next and Finish ask
 * the current tab's OnUnSelecting themselves, while switches from clicking a header are checked in
 * OnSelectedTabChanging. _tabConfirmed stops a tab from being asked twice. After a switch,
 * OnSelectedTabChanged adjusts the buttons and calls the new tab's OnSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Teldetix.Ntable.NewProjectAndSettings;
using Teldetix.Ntable.Settings;
using Teldetix.Controls;


namespace Teldetix.Ntable.NewProject
{
    /// <summary>
    /// Interaction logic for NewProjectWizardControl.xaml
    /// </summary>
    public partial class NewProjectWizardControl : OwnedEmbeddedTaskPane
    {
        public NewProjectWizardControl()
        {
            InitializeComponent();

            // CurrentChanging fires before the selection moves and can be cancelled. The
            // SelectedContent notification fires after the new content is in place.
            TabControl.Items.CurrentChanging += OnSelectedTabChanging;
            DependencyPropertyDescriptor.FromProperty(
                TabControl.SelectedContentProperty, typeof(TabControl)).AddValueChanged(TabControl, OnSelectedTabChanged);
        }

        public static void Open(INewProjectAndSettingsEngine newProjectAndSettingsEngine)
        {
            var taskPane = new NewProjectWizardControl();
            taskPane.Model = new NewProjectWizardModel(taskPane, newProjectAndSettingsEngine);
            taskPane.Show(null);
        }

        private NewProjectWizardModel Model
        {
            get { return DataContext as NewProjectWizardModel; }
            set { DataContext = value; }
        }

        private bool _tabConfirmed;

        /// <summary>
        /// The tab is validated and confirmed here before the index moves; OnSelectedTabChanging
        /// then lets the move pass without asking the same tab again.
        /// </summary>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            AddIn.ExecSafe(() => {
              bool goNext = true;
              var tab = ((TabItem)TabControl.SelectedItem).Content as WizardTab;
              if (tab != null)
                    goNext = tab.OnUnSelecting();
                if (goNext)
                {
                    // Setting the flag only around the index change means any later header click
                    // is checked again.
                    _tabConfirmed = true;
                    TabControl.SelectedIndex += 1;
                    _tabConfirmed = false;
                }
            });
        }

        /// <summary>
        /// The pane closes only if the current tab accepts leaving. Unlike Cancel, the workbook is
        /// left open.
        /// </summary>
        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            AddIn.ExecSafe(() => {
              bool finish = true;
              var tab = ((TabItem)TabControl.SelectedItem).Content as WizardTab;
              if (tab != null)
                    finish = tab.OnUnSelecting();
                if (finish)
                    CloseTaskPane();
            });
        }

        /// <summary>
        /// The active workbook is closed through the engine only when a model is attached. The pane
        /// closes in either case.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model != null)
                AddIn.ExecSafe(Model.Engine.CloseActiveworkbook);
            CloseTaskPane();
        }

        /// <summary>
        /// When the tab refuses to leave, the change is cancelled and its own TabItem (its Parent)
        /// is reselected, so the header stays on it.
        /// </summary>
        private void OnSelectedTabChanging(object sender, CurrentChangingEventArgs e)
        {
            var wTab = TabControl.SelectedContent as WizardTab;
            if (wTab != null && !_tabConfirmed)
            {
                AddIn.ExecSafe(() => {
                  if (!wTab.OnUnSelecting())
                  {
                    e.Cancel = true;
                    TabControl.SelectedItem = wTab.Parent;
                  }
                });
            }
        }

        private void OnSelectedTabChanged(object sender, EventArgs e)
        {
            var newTab = TabControl.SelectedContent as WizardTab;
            if (newTab != null)
            {
                AddIn.ExecSafe(() => {
                  // StatisticsTab is handled as the last page: Next is hidden and Finish becomes
                  // the bold default button. The normal look is restored only when Next is
                  // currently hidden.
                  if (newTab is StatisticsTab)
                  {
                    ButtonNext.Visibility = Visibility.Collapsed;
                    ButtonFinish.IsDefault = true;
                    ButtonFinish.FontWeight = FontWeights.Bold;
                  }
                  else if (!ButtonNext.IsVisible)
                  {
                    ButtonNext.Visibility = Visibility.Visible;
                    ButtonFinish.IsDefault = false;
                    ButtonFinish.FontWeight = FontWeights.Normal;
                  }

                  // OnSelected calls the model's Enter, so each time a tab is shown its model
                  // reloads its state.
                  newTab.OnSelected();
                });
            }
        }

        /// <summary>
        /// Uses Model without a null check, so a model must be attached. The stored name is
        /// lowercased before matching, so "RawData" selects index 1. Unknown names fall through to
        /// index 0, like "project".
        /// </summary>
        private void OwnedEmbeddedTaskPane_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var lastSelectedTab = Model.Engine.ReadNewProjectInfo().ToLowerInvariant();
            switch (lastSelectedTab)
            {
                case "project":
                default:
                    TabControl.SelectedIndex = 0;
                    break;
                case "rawdata":
                    TabControl.SelectedIndex = 1;
                    break;
                case "source":
                    TabControl.SelectedIndex = 2;
                    break;
                case "statistics":
                    TabControl.SelectedIndex = 3;
                    break;
            }
        }
    }

}
