/*
 * Code-behind for a tile whose button opens an example in the simulation screen. The click handler
 * turns the button's Tag into an absolute folder path ending in a separator. It then reads that
 * folder's configuration to find the network type and passes both to the simulation call while the
 * main window is hidden.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Linq;

namespace HomeScreen.ExampleTabView
{
    public partial class ExampleTile : UserControl
    {
        public ExampleTile()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Expects path to end with a directory separator, since the file name is appended
        /// directly. A missing file or any read failure, including absent GUI_INFORMATION or
        /// NETWORK_NAME elements, yields "Open_Network"; a read failure also shows its message.
        /// </summary>
        private string FindJavaNwType(string path)
        {
            string javaNwType;
            if (File.Exists(path + "Configuration.netsim"))
            {
                try
                {
                    //Load the xml document in XDocument
                    var xmlDoc = XDocument.Load(path + "Configuration.netsim");

                    //Fetch network type from configuration file and pass it to call javaScreen function so that it
                    //will be executed according to network
                    javaNwType = xmlDoc.Root.Element("GUI_INFORMATION").Element("NETWORK_NAME").Value;
                }
                catch (Exception exe)
                {
                    MessageBox.Show(exe.Message);
                    javaNwType = "Open_Network";
                }
            }
            else
            {
                return "Open_Network";
            }

            return javaNwType;
        }

        private void Click_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;
            string path = bt.Tag as string;
            path = NetSimControlLibrary.UserSettings.Get("BaseDirectory") + path;
            path = Path.GetFullPath(path);
            // The trailing separator is needed because FindJavaNwType appends the configuration
            // file name straight onto this path.
            if (!path.EndsWith(Path.DirectorySeparatorChar))
            {
                path = path + Path.DirectorySeparatorChar;
            }

            // The main window stays hidden for the duration of the simulation call and is shown
            // again once it returns; any result other than "Success" is shown as an error over it.
            System.Windows.Application.Current.MainWindow.Hide();
            string result = HomeScreen.JavaInterface.SimulationCall.CallSimulationScreen(FindJavaNwType(path), path, false);
            System.Windows.Application.Current.MainWindow.Show();

            if (result != "Success")
            {
                MessageBox.Show(System.Windows.Application.Current.MainWindow, result, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
