/*
 * Code-behind for the main window, which edits one shared NetworkTopologyModel through data
 * binding and event handlers. The constructor sizes the window to the screen and makes the model
 * its DataContext. Combo box handlers turn the chosen item into a placement or property mode, or
 * into an image file name, on the model; the placement and property handlers then call the model's
 * Reset with their group's name. Browse handlers run a file dialog, validate the pick through the
 * model's Check methods and keep the path only when the check returns an empty string. Create
 * writes the configuration through the model, and Create, Close and window closing all end the
 * process.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Scenario_Generator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so every handler here and the bindings set up in the constructor work on this
        /// same instance.
        /// </summary>
        public static NetworkTopologyModel model = new NetworkTopologyModel();
        public MainWindow()
        {
            // InitializeComponent loads the XAML first, so the sizes set below override any size
            // given there.
            InitializeComponent();

            //Checking system's screen size
            if (SystemParameters.PrimaryScreenWidth > 1366)
            {
                // Screens wider than 1366 give half their width, e.g. 1920 gives 960; narrower
                // ones give 95%, e.g. 1366 gives about 1298.
                this.Width = SystemParameters.PrimaryScreenWidth / 2;
            }
            else
            {
                this.Width = SystemParameters.PrimaryScreenWidth * 0.95;
            }

            if (SystemParameters.PrimaryScreenHeight < 768)
            {
                // Height is capped at 768: a 720-high screen gives 684, while a 1080-high screen
                // gives 768.
                this.Height = SystemParameters.PrimaryScreenHeight * 0.95;
            }
            else
            {
                this.Height = 768;
            }

            //Setting MainWindow's datacontext as NetworkTopologyModel
            this.DataContext = model;
        }

        //Browse buttons to fetch gNB & UE Input files and Reference file
        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves all four browse buttons; the sender's Name picks which file is
            // being chosen, and a button with any other name does nothing.
            Button button = sender as Button;
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = "c:\\\\";
            // With EnsureFileExists and single selection, FileName holds one existing path when
            // the dialog returns Ok; a cancelled dialog leaves the model unchanged.
            dialog.EnsureFileExists = true;
            dialog.Multiselect = false;
            dialog.Title = "Please select file...";

            if (button.Name == "gNBFilePButton")
            {
                dialog.Filters.Add(new CommonFileDialogFilter(".csv File", "csv"));

                //Checking and validating the selected gNB Input file 
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // CheckInputFile returns an empty string when the CSV is acceptable; any other
                    // text is the message shown to the user.
                    string errorMsg = model.CheckInputFile(dialog.FileName, "gNB");
                    if (errorMsg == "")
                    {
                        model.gNBPlacementInputFile = dialog.FileName;
                        // One line of the file is not counted, so a file of 11 lines sets
                        // gNBNumber to 10; the file is read again here, after the check.
                        model.gNBNumber = File.ReadAllLines(model.gNBPlacementInputFile).Length - 1;
                        model.gNBPlacementInputFileErr = "";
                    }
                    else
                    {
                        // On failure the stored path is cleared and a fixed column message goes to
                        // the bound error field, while the message box shows the specific text
                        // from the check.
                        model.gNBPlacementInputFile = "";
                        model.gNBPlacementInputFileErr = "File should have minimum of 3 columns gNB Name, X Coordinate and Y Coordinate";
                        MessageBox.Show(Application.Current.MainWindow, errorMsg, "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else if (button.Name == "gNBRefFileButton")
            {
                dialog.Filters.Add(new CommonFileDialogFilter(".netsim File", "netsim"));

                //Checking and validating the selected gNB Reference file 
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    string errorMsg;
                    // For reference files the check result itself becomes the bound error text, so
                    // an empty string both clears the error and accepts the path.
                    model.gNBPropertyInputFileErr = errorMsg = model.CheckPropertyFile(dialog.FileName);
                    if (errorMsg == "")
                    {
                        model.gNBPropertyInputFile = dialog.FileName;
                    }
                    else
                    {
                        model.gNBPropertyInputFile = "";
                    }
                }
            }
            else if (button.Name == "UEFilePButton")
            {
                dialog.Filters.Add(new CommonFileDialogFilter(".csv File", "csv"));

                //Checking and validating the selected UE Input file 
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // Same flow as the gNB input file: an empty result accepts the file, and one
                    // line is left out of the UE count.
                    string errorMsg = model.CheckInputFile(dialog.FileName, "UE");
                    if (errorMsg == "")
                    {
                        model.UEPlacementInputFile = dialog.FileName;
                        model.UENumber = File.ReadAllLines(model.UEPlacementInputFile).Length - 1;
                        model.UEPlacementInputFileErr = "";
                    }
                    else
                    {
                        // The path is cleared so a rejected file is never kept as the UE input.
                        model.UEPlacementInputFile = "";
                        model.UEPlacementInputFileErr = "File should have minimum of 3 columns UE Name, X Coordinate and Y Coordinate";
                        MessageBox.Show(Application.Current.MainWindow, errorMsg, "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else if (button.Name == "UERefFileButton")
            {
                dialog.Filters.Add(new CommonFileDialogFilter(".netsim File", "netsim"));

                //Checking and validating the selected UE Reference file 
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    string errorMsg;
                    // Mirrors the gNB reference branch: the check text is the error, and only an
                    // empty result keeps the path.
                    model.UEPropertyInputFileErr = errorMsg = model.CheckPropertyFile(dialog.FileName);
                    if (errorMsg == "")
                    {
                        model.UEPropertyInputFile = dialog.FileName;
                    }
                    else
                    {
                        model.UEPropertyInputFile = "";
                    }
                }
            }

        }

        //Function called on selection changed of gNB Placement combobox
        private void gNB_Placement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // When the item is a ComboBoxItem, ToString gives text like
            // "System.Windows.Controls.ComboBoxItem: Random", and the part after the last ": " is
            // the label, "Random"; text without ": " is used whole.
            string selection = combo.SelectedItem.ToString().Split(new string[] { ": " }, StringSplitOptions.None).Last();

            if (selection == "Random")
            {
                // Tab index follows the mode: 0 for Random, 1 for Uniform, 2 for File-Based, whose
                // mode string is stored as "File-based".
                model.gNBPlacementSelectedTab = 0;
                model.gNBPlacement = "Random";
            }
            else if (selection == "Uniform")
            {
                model.gNBPlacementSelectedTab = 1;
                model.gNBPlacement = "Uniform";
            }
            else if (selection == "File-Based")
            {
                model.gNBPlacementSelectedTab = 2;
                model.gNBPlacement = "File-based";
            }
            // Reset runs after every selection change, even when the label matches none of the
            // three cases and nothing above was set.
            model.Reset("gNBPlacement");
        }

        //Function called on selection changed of UE Placement combobox
        private void UE_Placement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Same label extraction and mapping as the gNB placement handler, resetting the UE
            // placement group.
            string selection = combo.SelectedItem.ToString().Split(new string[] { ": " }, StringSplitOptions.None).Last();

            if (selection == "Random")
            {
                model.UEPlacementSelectedTab = 0;
                model.UEPlacement = "Random";
            }
            else if (selection == "Uniform")
            {
                model.UEPlacementSelectedTab = 1;
                model.UEPlacement = "Uniform";
            }
            else if (selection == "File-Based")
            {
                model.UEPlacementSelectedTab = 2;
                model.UEPlacement = "File-based";
            }
            model.Reset("UEPlacement");
        }

        //Function called on selection changed of gNB Property combobox
        private void gNB_Property_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            string selection = combo.SelectedItem.ToString().Split(new string[] { ": " }, StringSplitOptions.None).Last();

            if (selection == "Default")
            {
                model.gNBProperty = "Default";
                // Default sets index 1 and File-Based index 0; an unmatched label leaves both
                // fields as they were but still calls Reset.
                model.gNBPropertyIndex = 1;
            }
            else if (selection == "File-Based")
            {
                model.gNBProperty = "File-Based";
                model.gNBPropertyIndex = 0;
            }
            // Reset is told which group changed, so only the gNB property settings are affected by
            // name.
            model.Reset("gNBProperty");
        }

        //Function called on selection changed of UE Property combobox
        private void UE_Property_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Same mapping as the gNB property handler: Default gives index 1, File-Based index 0,
            // then the UE property group is reset.
            string selection = combo.SelectedItem.ToString().Split(new string[] { ": " }, StringSplitOptions.None).Last();

            if (selection == "Default")
            {
                model.UEProperty = "Default";
                model.UEPropertyIndex = 1;
            }
            else if (selection == "File-Based")
            {
                model.UEProperty = "File-Based";
                model.UEPropertyIndex = 0;
            }
            model.Reset("UEProperty");
        }

        //Function called on selection changed of gNB Image combobox
        private void gNB_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // The selected position, not its text, picks the image file, so these indices must
            // follow the item order in the combo box; any index outside 0 to 3, such as -1 when
            // nothing is selected, keeps the previous image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.gNBImage = "gNB.png";
            }
            else if (selection == 1)
            {
                model.gNBImage = "BaseStationTowercopy.png";
            }
            else if (selection == 2)
            {
                model.gNBImage = "BaseStationTowercopy2.png";
            }
            else if (selection == 3)
            {
                model.gNBImage = "BaseStationTowercopy3.png";
            }
        }

        //Function called on selection changed of UE Image combobox
        private void UE_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Same position-to-file mapping as the gNB image, for the UE image; positions outside
            // 0 to 3 change nothing.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.UEImage = "UserEquipment.png";
            }
            else if (selection == 1)
            {
                model.UEImage = "UE-img1.png";
            }
            else if (selection == 2)
            {
                model.UEImage = "UE-img2.png";
            }
            else if (selection == 3)
            {
                model.UEImage = "UE-img3.png";
            }
        }

        //Function called on selection changed of Wired Node Image combobox
        private void WiredNode_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Same mapping for the wired node image, with four positions 0 to 3.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.NodeImage = "WiredNode.png";
            }
            else if (selection == 1)
            {
                model.NodeImage = "WiredNodecopy.png";
            }
            else if (selection == 2)
            {
                model.NodeImage = "WiredNodecopy2.png";
            }
            else if (selection == 3)
            {
                model.NodeImage = "WiredNodecopy3.png";
            }
        }

        //Function called on selection changed of Router Image combobox
        private void Router_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Only positions 0 to 2 are mapped for the router; any other keeps the current image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.RouterImage = "InternalRouter.png";
            }
            else if (selection == 1)
            {
                model.RouterImage = "InternalRouter-img1.png";
            }
            else if (selection == 2)
            {
                model.RouterImage = "InternalRouter-img2.png";
            }
        }

        //Function called on selection changed of Switch Image combobox
        private void Switch_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Only positions 0 to 2 are mapped for the switch; any other keeps the current image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.SwitchImage = "L2Switch.png";
            }
            else if (selection == 1)
            {
                model.SwitchImage = "L2Switch-img1.png";
            }
            else if (selection == 2)
            {
                model.SwitchImage = "L2Switch-img2.png";
            }
        }

        //Function called on selection changed of AMF Image combobox
        private void AMF_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Only positions 0 and 1 are mapped; any other keeps the current AMF image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.AmfImage = "AMF.png";
            }
            else if (selection == 1)
            {
                model.AmfImage = "AMF-img1.png";
            }
        }

        //Function called on selection changed of SMF Image combobox
        private void SMF_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Only positions 0 and 1 are mapped; any other keeps the current SMF image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.SmfImage = "SMF.png";
            }
            else if (selection == 1)
            {
                model.SmfImage = "SMF-img1.png";
            }
        }

        //Function called on selection changed of UPF Image combobox
        private void UPF_ImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Only positions 0 and 1 are mapped; any other keeps the current UPF image.
            int selection = combo.SelectedIndex;
            if (selection == 0)
            {
                model.UpfImage = "UPF.png";
            }
            else if (selection == 1)
            {
                model.UpfImage = "UPF-img1.png";
            }
        }

        //Function called on valid Text change of TextBox
        //Mustn't be empty, even if user deletes the existing text
        //Also numeric validation aswell
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // The handler is written for TextBox senders and reads Text directly.
            TextBox txtBox = sender as TextBox;
            // Every non-digit is removed and the digits around it are kept. Setting Text fires
            // this handler again, and the all-digit text then passes.
            if (Regex.IsMatch(txtBox.Text, "[^0-9]"))
            {
                // For example, typing "12a" becomes "12", and pasting "1a2" becomes "12".
                txtBox.Text = Regex.Replace(txtBox.Text, "[^0-9]", "");
            }
            // For example, deleting every digit leaves "", and the box then shows "0", so a bound
            // numeric field always gets a digit string.
            if (txtBox.Text.Length == 0)
            {
                txtBox.Text = "0";
            }
        }

        //Function called on Clicking Create button
        private void Create_Click(object sender, RoutedEventArgs e)
        {
            // CreateConfig runs to completion first; Kill then ends the process immediately, so
            // nothing relies on Shutdown finishing.
            model.CreateConfig();
            Application.Current.Shutdown();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        //Function called on Clicking Close button
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Close ends the process without calling CreateConfig, so no configuration is written.
            Application.Current.Shutdown();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        //Function called on Closing MainWindow
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing by the window frame also ends the process without writing, the same as
            // Close.
            Application.Current.Shutdown();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}
