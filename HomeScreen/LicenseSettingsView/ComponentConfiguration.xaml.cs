/*
 * Handles the licence panel's Apply and Fetch buttons. Each refuses to run without administrator
 * rights, then takes the shared LicenseSettingModel that LicensePanel registered in
 * RunTimeSettings and calls ApplyChanges or FetchChanges. An empty result means success: the
 * application shuts down and NetSim.exe is started again from the base directory so the new
 * component list takes effect. Any other result is shown as an error.
 */
using HomeScreen.LicenseSettingsModel;
using NetSimControlLibrary;
using System.Windows;
using System.Windows.Controls;

namespace HomeScreen.LicenseSettingsView
{
    /// <summary>
    /// Interaction logic for ComponentConfiguration.xaml
    /// </summary>
    public partial class ComponentConfiguration : UserControl
    {
        public ComponentConfiguration()
        {
            InitializeComponent();
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Checked first because the model deletes and rewrites Component.dll in the base
            // directory.
            if (!Utility.IsAdministrator())
            {
                _ = MessageBox.Show("Administrative rights required to change component. Right click on NetSim icon and Run as administrator", "NetSim-License", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The cast relies on LicensePanel having been loaded and having registered the model.
            LicenseSettingModel model = (LicenseSettingModel)RunTimeSettings.Get(NetSimConstant.LicenseSettingsModel);
            string result = model.ApplyChanges();

            if (result == "")
            {
                // Must Restart the Netsim.Exe to reflect the changes

                string exePath = UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + "netcoreapp3.1/";

                // Shutdown returns to this handler, so the relaunch below still runs before the
                // process ends.
                Application.Current.Shutdown();

                ExternalProcess.OpenCommand(exePath + "NetSim.exe", null);
                return;
            }
            _ = MessageBox.Show(result, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void FetchButton_Click(object sender, RoutedEventArgs e)
        {
            if (!Utility.IsAdministrator())
            {
                _ = MessageBox.Show("Administrative rights required to fetch new license. Right click on NetSim icon and Run as administrator", "NetSim-License", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            LicenseSettingModel model = (LicenseSettingModel)RunTimeSettings.Get(NetSimConstant.LicenseSettingsModel);
            // Fetch resets to every known component and clears the stored licence strings, then
            // restarts the application the same way as Apply.
            string result = model.FetchChanges();

            if (result == "")
            {
                string exePath = UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + "netcoreapp3.1/";

                Application.Current.Shutdown();

                ExternalProcess.OpenCommand(exePath + "NetSim.exe", null);
                return;
            }

            _ = MessageBox.Show(result, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);

        }
    }
}
