/*
 * Code-behind for the home screen's left navigation panel. Each item's click handler marks its own
 * button as checked and asks the main window to switch to the matching tab; Exit ends the
 * application. On load the panel takes keyboard focus with New Simulation preselected, and access
 * keys "n" and "y" are tied to the New Simulation and Your Work buttons.
 */
using NetSimControlLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HomeScreen
{
    public partial class LeftPanel : UserControl
    {
        public LeftPanel()
        {
            InitializeComponent();
            AccessKeyManager.Register("n", NewSimulation);
            AccessKeyManager.Register("y", YourWork);
        }
        private void OnLoadedleftpanel(object sender, RoutedEventArgs e)
        {
            Focusable = true;
            Keyboard.Focus(this);
            // Removes the focus rectangle that taking keyboard focus would otherwise draw around
            // the panel.
            this.FocusVisualStyle = null;
            NewSimulation.IsChecked = true;
        }
        private void NewSimulation_Click(object sender, RoutedEventArgs e)
        {
            NewSimulation.IsChecked = true;
            ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.NewSimulationTile);
        }
        private void YourWork_Click(object sender, RoutedEventArgs e)
        {
            YourWork.IsChecked = true;
            ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.ExperimentListPanel);
        }
        private void ExamplesSimulation_Click(object sender, RoutedEventArgs e)
        {
            ExamplesSimulation.IsChecked = true;
            ((MainWindow)Application.Current.MainWindow).SetTabItem("ExampleSimulationTab");
        }

        private void ExamplesExperiment_Click(object sender, RoutedEventArgs e)
        {
            ExamplesExperiment.IsChecked = true;
            ((MainWindow)Application.Current.MainWindow).SetTabItem("ExampleExperimentTab");
        }

        private void LicenseSettings_Click(object sender, RoutedEventArgs e)
        {
            LicenseSettings.IsChecked = true;
            ((MainWindow)Application.Current.MainWindow).SetTabItem("LicensePanelTab");
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
