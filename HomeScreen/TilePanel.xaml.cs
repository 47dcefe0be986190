/*
 * Fills one tile panel from the shared TilesList when it loads. The panel's Tag chooses between
 * the main enabled/disabled view and the legacy view.
 */
using System.Windows;
using System.Windows.Controls;
using NetSimControlLibrary;

namespace HomeScreen
{
    public partial class TilePanel
    {
        TilesList Model;
        public Visibility BackButtonVisibility { get; set; }
        public TilePanel()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without component 1 licensed, the panel is left unfilled.
            if (LicenseReader.GetLicenseStatus(1) == false)
                return;

            string workspace;
            if(UserSettings.CheckAndGet("CurrentWorkspace", out workspace))
            {
                WsName.Text = workspace;
            }
            BackButton.Visibility = BackButtonVisibility;
            string panelType = Tag as string;

            Model = (TilesList)RunTimeSettings.Get(NetSimConstant.TilesListObj);
            Model.UpdateLicenseStatus();
            // Clearing DataContext before reassigning forces bindings to re-read the model. The
            // same instance is assigned each time, and the tiles raise no change notifications.
            DataContext = null;
            DataContext = Model;

            // Any Tag other than "MainTilePanel" shows the legacy tiles.
            if (panelType == "MainTilePanel")
            {
                EnableTilePanel.ItemsSource = Model.EnableTilesList;
                DisableTilePanel.ItemsSource = Model.DisableTilesList;
            }
            else
            {
                EnableTilePanel.ItemsSource = Model.LegacyTilesList;
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.NewSimulationTile);
        }
    }
}
