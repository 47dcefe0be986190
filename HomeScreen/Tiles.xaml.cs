/*
 * Code-behind for one tile. Its help button opens a PDF whose path, relative to the base
 * directory, is in the button's Tag. Its main button starts the simulation screen for the network
 * type in its Tag, or for "Legacy" switches the home screen to the legacy tile panel.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NetSimControlLibrary;

namespace HomeScreen
{
    public partial class Tiles
    {
        public int ComponentId;
        public string HelpFileLink;
        public string JavaNetworkType;
        public Tiles ParentTile;
        public bool HasChildren;

        public Tiles()
        {
            InitializeComponent();
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            Button clickButton = sender as Button;
            try
            {
                // Any failure while opening the PDF, such as a missing file, is shown as a warning
                // instead of propagating.
                ExternalProcess.OpenPdf(Path.GetFullPath(UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + clickButton.Tag));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ClickButton_Click(object sender, RoutedEventArgs e)
        {
            string networkType = (sender as Button).Tag as string;

            if (networkType == "Legacy")
            {
                ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.LegacyTilePanel);
            }
            else
            {
                // The main window stays hidden while CallSimulationScreen runs and is shown again
                // afterwards. Any result other than "Success" is then reported as an error over
                // it.
                Application.Current.MainWindow.Hide();

                string res = JavaInterface.SimulationCall.CallSimulationScreen(networkType);

                Application.Current.MainWindow.Show();

                if (res != "Success")
                {
                    MessageBox.Show(Application.Current.MainWindow, res, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
