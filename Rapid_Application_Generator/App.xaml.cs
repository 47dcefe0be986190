/*
 * Checks the two command-line arguments before any window appears: the first must be a folder
 * holding Configuration.netsim, and the second is stored unchecked. Both go into the static
 * RapidApplicationModel.args before the window reads the configuration and is shown. Any other
 * argument count, or a folder without that file, shows an error and ends the process.
 */
using System.Configuration;
using System.Windows;
using System.Diagnostics;
using System.IO;

namespace Rapid_Application_Generator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainWindow window = new MainWindow();
            if (e.Args.Length == 2)
            {
                if (File.Exists(e.Args[0] + @"\Configuration.netsim"))
                    RapidApplicationModel.args[0] = e.Args[0];
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, "Configuration.netsim file path is not proper, input valid path where \"Configuration.netsim\" file is present and run again.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    Current.Shutdown();
                    // Kill stops the process at once; Shutdown alone returns, and the code below
                    // would then store the second argument and show the window.
                    Process.GetCurrentProcess().Kill();
                }
                RapidApplicationModel.args[1] = e.Args[1];
                window.ReadConfig();
                window.Show();
            }
            else
            {
                MessageBox.Show(Application.Current.MainWindow, "Application expects 2 arguments as <Configuration.netsim file path> <Application helper files path where 'application_generator' folder will be present>", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                Current.Shutdown();
                Process.GetCurrentProcess().Kill();
            }
        }

    }
}
