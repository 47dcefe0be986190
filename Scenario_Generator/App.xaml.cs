/*
 * Reads the four command-line arguments at startup into NetworkTopologyModel.args, in order: an
 * output directory, a helper-files path, a version name and a version number. Only the first is
 * checked, and only for existing as a directory. Any other argument count, or a missing output
 * directory, shows an error box and ends the process at once, so later code never runs with an
 * unset slot.
 */
using System.Configuration;
using System.IO;
using System.Windows;

namespace Scenario_Generator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Creating the instance of the main window
            MainWindow wnd = new MainWindow();

            if(e.Args.Length == 4)
            {
                if (Directory.Exists(e.Args[0]))
                {
                    NetworkTopologyModel.args[0] = e.Args[0];
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, "Output path is not proper, input valid path and run again.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    Application.Current.Shutdown();
                    // Kill stops the process right away, so on this path the three copies below
                    // are never reached.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }

                // The other three arguments are stored as given, with no check.
                NetworkTopologyModel.args[1] = e.Args[1];
                NetworkTopologyModel.args[2] = e.Args[2];
                NetworkTopologyModel.args[3] = e.Args[3];
            }
            else
            {
                MessageBox.Show(Application.Current.MainWindow, "Application expects 4 arguments as <Output_Path> <Configuration helper files path where 'scenario_generator' folder will be present > <Version_Name> <Version_Number>", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;
            }
        }
    }
}
