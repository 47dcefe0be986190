using NetSimControlLibrary;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Navigation;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for BottomPanel.xaml
    /// </summary>
    public partial class BottomPanel
    {
        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public BottomPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region handles Hyperlink Request naviage Uri event

        /// <summary>
        /// handles navigation of uri event for each hyper links
        /// </summary>
        /// <param name="sender">hyperlink</param>
        /// <param name="e">type of event</param>
        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Absolute URIs go straight to the shell. Relative ones are resolved against the
            // current working directory first.
            if (e.Uri.IsAbsoluteUri)
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            }
            else
            {
                // get the full path from the uri original string
                string fullPath = Path.GetFullPath(e.Uri.OriginalString);
                try
                {
                    Process.Start(new ProcessStartInfo(fullPath) { UseShellExecute = true });
                }
                catch (Exception error)
                {
                    // Only failures opening relative paths are caught and shown. Absolute-URI
                    // launch errors propagate.
                    MessageBox.Show(error.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            e.Handled = true;
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The source-code help link is hidden for the "acad" version type.
            if (UserSettings.Get(UserSettingsKey.VersionTypeKey) == "acad") {
                SourceCodehelp.Visibility = Visibility.Collapsed;
            }
        }
    }
}
