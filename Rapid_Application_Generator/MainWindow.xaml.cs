/*
 * Drives the generator window: it binds to one RapidApplicationModel, turns control events into
 * model calls, and ends the whole process on close or after generation. After App calls
 * ReadConfig, the user picks an application type and an input mode, which set the model's tab
 * indices and reset it. Applications are then added manually or from a checked CSV file and shown
 * in four grids, one per type. Export writes the grid rows back as CSV in the same per-type column
 * layout as the sample file, and Generate hands everything to the model.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Rapid_Application_Generator
{
    /// <summary>
    /// Rapid Application
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Single model shared with the bindings through DataContext; every handler reads and
        /// writes this instance, so assigning a new one here would not reach the bindings.
        /// </summary>
        public RapidApplicationModel model = new RapidApplicationModel();
        /// <summary>
        /// Lets Codec_SelectionChanged ignore its first call, so the packet size and interarrival
        /// time already in the model are not overwritten by codec defaults; it is set false then
        /// and never set back.
        /// </summary>
        public bool first = true;
        public MainWindow()
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// Loads the configuration into the model and stops unless at least one UE and one server
        /// exist; the message names which side is missing before the process is killed. App calls
        /// this before Show.
        /// </summary>
        public void ReadConfig()
        {
            model.ReadConfig();
            if (model.UECount == 0 || model.ServerCount == 0)
            {
                if (model.UECount == 0 && model.ServerCount == 0)
                {
                    MessageBox.Show(Application.Current.MainWindow, "No UEs and servers present to add applications.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (model.ServerCount == 0)
                {
                    MessageBox.Show(Application.Current.MainWindow, "No Servers present to add applications.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (model.UECount == 0)
                {
                    MessageBox.Show(Application.Current.MainWindow, "No UEs present to add applications.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                Application.Current.Shutdown();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Only a file that passes model.CheckInputFile is kept: an empty return string means
        /// valid, and any other string is the error text shown to the user.
        /// </summary>
        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog ofd = new CommonOpenFileDialog();
            ofd.InitialDirectory = "c:\\\\";
            ofd.EnsureFileExists = true;
            ofd.Multiselect = false;
            ofd.Title = "Please select file...";
            ofd.Filters.Add(new CommonFileDialogFilter(".csv File", "csv"));
            if (ofd.ShowDialog() == CommonFileDialogResult.Ok)
            {
                string path = ofd.FileName;
                string check = model.CheckInputFile(path);
                if (check == "")
                {
                    model.ApplicationInputFile = path;
                    model.ApplicationInputFileErr = "";
                }
                else
                {
                    // On failure the path and the application count are cleared, so no file from
                    // an earlier choice stays selected.
                    model.ApplicationInputFile = "";
                    model.ApplicationCount = 0;
                    MessageBox.Show(Application.Current.MainWindow, check, "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

        }

        /// <summary>
        /// Maps the type combo index to one of four detail tabs in pairs: 0 or 1 gives tab 0, 2 or
        /// 3 gives 1, 4 or 5 gives 2, and 6 or 7 gives 3; e.g. index 5 selects tab 2. Any other
        /// index, such as -1 with nothing selected, leaves the tab as it was.
        /// </summary>
        private void ApplicationType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            int item = comboBox.SelectedIndex;
            if (item == 0 || item == 1)
            {
                model.ApplicationTypeSelectedTab = 0;
            }
            else if (item == 2 || item == 3)
            {
                model.ApplicationTypeSelectedTab = 1;
            }
            else if (item == 4 || item == 5)
            {
                model.ApplicationTypeSelectedTab = 2;
            }
            else if (item == 6 || item == 7)
            {
                model.ApplicationTypeSelectedTab = 3;
            }
            // Reset runs on every selection change, including an index that matched no branch.
            model.Reset("APPLICATION_CHANGED");
        }

        /// <summary>
        /// Chooses the input tab by control name, so renaming ManualP or FileB in the XAML would
        /// stop the tab from switching while Reset still runs.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb.Name == "ManualP")
            {
                model.InputSelectedTab = 0;
            }
            else if (rb.Name == "FileB")
            {
                model.InputSelectedTab = 1;
            }
            model.Reset("INPUT_TYPE");
        }

        /// <summary>
        /// Keeps the box numeric: a typed "1.5" becomes "15" and an emptied box becomes "0".
        /// Assigning Text raises TextChanged again; that second pass finds only digits in a
        /// non-empty string, so it changes nothing and the recursion stops.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            // Every non-digit in the text is dropped and the digits around it are kept.
            if (Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                textBox.Text = Regex.Replace(textBox.Text, "[^0-9]", "");
            }
            if (textBox.Text.Length == 0)
            {
                textBox.Text = "0";
            }
        }

        /// <summary>
        /// Reassigns the four grid sources after the model adds, so each grid shows the model's
        /// current list; ExportToCSV depends on each grid and its list having the same rows.
        /// </summary>
        private void AddApplications(object sender, RoutedEventArgs e)
        {
            model.AddApplication();
            CBRApplicationDataGrid.ItemsSource = model.CBRApplications;
            VideoApplicationDataGrid.ItemsSource = model.VideoApplications;
            VoiceApplicationDataGrid.ItemsSource = model.VoiceApplications;
            BurstyApplicationDataGrid.ItemsSource = model.BurstyApplications;
        }

        /// <summary>
        /// Generation is final: once model.GenerateApplications returns, the process is killed and
        /// no further editing happens in this window.
        /// </summary>
        private void GenerateApplications(object sender, RoutedEventArgs e)
        {
            model.GenerateApplications();
            Application.Current.Shutdown();
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Each voice codec index loads a fixed packet size and interarrival time into the model,
        /// e.g. index 2 gives 24 and 30000. The custom text boxes are hidden first, and only index
        /// 7 swaps them in for the fixed boxes, with starting values 1460 and 20000.
        /// </summary>
        private void Codec_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            int item = comboBox.SelectedIndex;
            // The fixed boxes are restored on every call, so leaving the custom choice hides its
            // boxes again.
            VoiceIATTBCustom.Visibility = Visibility.Collapsed;
            VoicePacketSizeTBCustom.Visibility = Visibility.Collapsed;
            VoicePacketSizeTB.Visibility = Visibility.Visible;
            VoiceIATTB.Visibility = Visibility.Visible;

            if (first)
            {
                first = false;
            }
            else if (item == 0)
            {
                model.PacketSize = "160";
                model.InterarrivalTime = "20000";
            }
            else if (item == 1)
            {
                model.PacketSize = "20";
                model.InterarrivalTime = "20000";
            }
            else if (item == 2)
            {
                model.PacketSize = "24";
                model.InterarrivalTime = "30000";
            }
            else if (item == 3)
            {
                model.PacketSize = "33";
                model.InterarrivalTime = "20000";
            }
            else if (item == 4)
            {
                model.PacketSize = "31";
                model.InterarrivalTime = "20000";
            }
            else if (item == 5)
            {
                model.PacketSize = "18";
                model.InterarrivalTime = "30000";
            }
            else if (item == 6)
            {
                model.PacketSize = "8";
                model.InterarrivalTime = "22500";
            }
            else if (item == 7)
            {
                VoiceIATTB.Visibility = Visibility.Collapsed;
                VoicePacketSizeTB.Visibility = Visibility.Collapsed;
                VoiceIATTBCustom.Visibility = Visibility.Visible;
                VoicePacketSizeTBCustom.Visibility = Visibility.Visible;
                model.PacketSize = "1460";
                model.InterarrivalTime = "20000";
            }
        }

        /// <summary>
        /// Ends the process without calling model.GenerateApplications, so applications added so
        /// far are not generated.
        /// </summary>
        private void CloseApplicationTab(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Passes RESET to the same model.Reset used for type and input changes; what each key
        /// clears is decided in the model.
        /// </summary>
        private void ResetApplication(object sender, RoutedEventArgs e)
        {
            model.Reset("RESET");
        }

        /// <summary>
        /// Writes four example rows, one per application type, to SampleApplication.csv in the
        /// chosen folder, replacing any file of that name. The rows follow the same column orders
        /// ExportToCSV writes, and write errors are shown rather than thrown.
        /// </summary>
        private void DownloadSampleCSV(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog ofd = new CommonOpenFileDialog();
            ofd.InitialDirectory = "c:\\\\";
            ofd.IsFolderPicker = true;
            ofd.Multiselect = false;
            ofd.Title = "Please select folder...";
            if (ofd.ShowDialog() == CommonFileDialogResult.Ok)
            {
                string path = ofd.FileName;
                string content = "-1,-1,DL Constant Rate,UDP,1460,20000\n-1,-1,UL Video,UDP,INDEPENDENT_GAUSSIAN,10,10000,0.52,0.23\n-1,-1,DL Voice,UDP,Custom,1460,10000\n-1,-1,DL Bursty,UDP,CONSTANT,1460,EXPONENTIAL,20000";
                try
                {
                    File.WriteAllText(path + "\\SampleApplication.csv", content, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Application.Current.MainWindow, "Unable to save the sample file. " + ex.Message, "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Builds one CSV text from all four grids in the order CBR, video, voice, bursty, with 6,
        /// 9, 7 and 8 columns per row respectively, and saves it under a new numbered name.
        /// </summary>
        private void ExportToCSV(object sender, RoutedEventArgs e)
        {
            // A TotalAppCount of zero skips the folder dialog and only informs the user.
            if (model.TotalAppCount != 0)
            {
                int file_number = 1;
                CommonOpenFileDialog ofd = new CommonOpenFileDialog();
                ofd.InitialDirectory = "c:\\\\";
                ofd.IsFolderPicker = true;
                ofd.Multiselect = false;
                ofd.Title = "Please select folder...";
                if (ofd.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    string path = ofd.FileName;
                    string content = "";
                    // Row counts come from the grids while values come from the model lists, so
                    // each grid must be bound to its list as AddApplications does.
                    for (int i = 0; i < CBRApplicationDataGrid.Items.Count; i++)
                    {
                        content = content + model.CBRApplications[i].SOURCE_ID.ToString() + "," +
                                      model.CBRApplications[i].DESTINATION_ID.ToString() + "," +
                                      model.CBRApplications[i].Application_Type + "," +
                                      model.CBRApplications[i].Transport_Protocol + "," +
                                      model.CBRApplications[i].Packet_Size.ToString() + "," +
                                      model.CBRApplications[i].Interarrival_time.ToString() + "\n";
                    }
                    for (int i = 0; i < VideoApplicationDataGrid.Items.Count; i++)
                    {
                        content = content + model.VideoApplications[i].SOURCE_ID.ToString() + "," +
                                      model.VideoApplications[i].DESTINATION_ID.ToString() + "," +
                                      model.VideoApplications[i].Application_Type + "," +
                                      model.VideoApplications[i].Transport_Protocol + "," +
                                      model.VideoApplications[i].Model_Type + "," +
                                      model.VideoApplications[i].Frame_per_sec.ToString() + "," +
                                      model.VideoApplications[i].Pixel_per_frame.ToString() + "," +
                                      model.VideoApplications[i].Mu.ToString() + "," +
                                      model.VideoApplications[i].Sigma.ToString() + "\n";
                    }
                    for (int i = 0; i < VoiceApplicationDataGrid.Items.Count; i++)
                    {
                        content = content + model.VoiceApplications[i].SOURCE_ID.ToString() + "," +
                                      model.VoiceApplications[i].DESTINATION_ID.ToString() + "," +
                                      model.VoiceApplications[i].Application_Type + "," +
                                      model.VoiceApplications[i].Transport_Protocol + "," +
                                      model.VoiceApplications[i].Codec + "," +
                                      model.VoiceApplications[i].Packet_Size.ToString() + "," +
                                      model.VoiceApplications[i].Interarrival_time.ToString() + "\n";
                    }
                    for (int i = 0; i < BurstyApplicationDataGrid.Items.Count; i++)
                    {
                        content = content + model.BurstyApplications[i].SOURCE_ID.ToString() + "," +
                                      model.BurstyApplications[i].DESTINATION_ID.ToString() + "," +
                                      model.BurstyApplications[i].Application_Type + "," +
                                      model.BurstyApplications[i].Transport_Protocol + "," +
                                      model.BurstyApplications[i].Packet_Size_Distribution + "," +
                                      model.BurstyApplications[i].Packet_Size.ToString() + "," +
                                      model.BurstyApplications[i].Interarrival_time_Distribution + "," +
                                      model.BurstyApplications[i].Interarrival_time.ToString() + "\n";

                    }
                    try
                    {
                        // Picks the lowest unused number starting at 1: with application-1.csv and
                        // application-2.csv present, the file becomes application-3.csv, so
                        // earlier exports are not overwritten.
                        while (File.Exists(path + @"\application-" + file_number.ToString() + ".csv"))
                        {
                            file_number += 1;
                        }
                        File.WriteAllText(path + @"\application-" + file_number.ToString() + ".csv", content, Encoding.UTF8);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Unable to export the applications. " + ex.Message, "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(Application.Current.MainWindow, "No applications to export.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Kill follows Shutdown so the process ends at once, whatever other windows or foreground
        /// threads remain.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
            Process.GetCurrentProcess().Kill();
        }
    }
}
