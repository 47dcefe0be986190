/*
 * Shows the licence settings: on load it creates the LicenseSettingModel once, registers it in
 * RunTimeSettings for the Apply and Fetch handlers, and binds it as the data context.
 */
using HomeScreen.LicenseSettingsModel;
using NetSimControlLibrary;
using System.Windows;
using System.Windows.Controls;

namespace HomeScreen.LicenseSettingsView
{
    /// <summary>
    /// Interaction logic for LicensePanel.xaml
    /// </summary>
    public partial class LicensePanel : UserControl
    {
        private LicenseSettingModel Model;
        public LicensePanel()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the panel is shown anew; this check keeps the existing
            // model and its checkbox state rather than rebuilding them.
            if (Model == null)
            {
                Model = new LicenseSettingModel();
                RunTimeSettings.Add(NetSimConstant.LicenseSettingsModel, Model, true);
            }
            DataContext = Model;
        }
    }
}
