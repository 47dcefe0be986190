/*
 * Code-behind for the license dialog. The user either enters a license server address or imports a
 * .lic file, and the window then runs a license check in the background behind a NetSimProgress
 * dialog. Both paths run CheckForLicense, which calls LicenseReader.GetLicense and stores its
 * result text in the shared LicenseInputModel's ErrorMessage. The window hides while the progress
 * dialog runs. It then closes if component 1 is licensed, or is shown modally again for another
 * attempt.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using IPmaskedtextbox;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimControlLibrary;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for LicenseInput.xaml
    /// </summary>
    public partial class LicenseInput
    {
        /// <summary>
        /// Taken from the DataContext set in XAML; every handler reads and writes the form state
        /// through it.
        /// </summary>
        private readonly LicenseInputModel _LicenseInputModel;

        public LicenseInput()
        {
            InitializeComponent();
            // The cast assumes the XAML DataContext is a LicenseInputModel; any other object
            // throws here.
            _LicenseInputModel = (LicenseInputModel)DataContext;

            ServerAddressTextBox.SetIPAddress(_LicenseInputModel.ServerAddress);

            // If at least one .lic file is in the base directory, the dialog opens showing the
            // error message kept in runtime settings; otherwise ErrorMessage keeps whatever the
            // model set.
            if(Directory.GetFiles(UserSettings.Get(UserSettingsKey.BaseDirectoryKey), "*.lic").Length > 0)
            {
                _LicenseInputModel.ErrorMessage = (string)RunTimeSettings.Get(UserSettingsKey.LicenseErrorMsgKey);
            }
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            _LicenseInputModel.Reset();
            // The IP box is filled by hand in the constructor, so it is also cleared by hand here.
            ServerAddressTextBox.SetIPAddress("");
        }

        /// <summary>
        /// DoWork handler passed to NetSimProgress. It runs on the worker thread, so it reports
        /// through ReportProgress: value 10 with a status line before the check, and 100 with the
        /// result text after it.
        /// </summary>
        private void CheckForLicense(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = (BackgroundWorker)sender;

            // A stored LicenseServerAddress takes precedence, and LicenseHostName is used only
            // when it is absent. The value "." selects the local-directory or cloud lookup.
            string address = (string)RunTimeSettings.Get("LicenseServerAddress") ?? (string)RunTimeSettings.Get("LicenseHostName");
            string portNumber = (string)RunTimeSettings.Get("LicensePortNumber");

            if (address == ".")
            {
                backgroundWorker.ReportProgress((int)10, "Checking out license from local directory or cloud server.");
            }
            else
            {
                backgroundWorker.ReportProgress((int)10, "Checking out license from server " + portNumber + "@" + address);
            }

            string license = address == "." ? LicenseReader.GetLicense(".") : LicenseReader.GetLicense(portNumber + "@" + address);

            backgroundWorker.ReportProgress((int)100, license);
            // The result is kept in the model so the dialog shows it if it is reopened after a
            // failed check.
            _LicenseInputModel.ErrorMessage = license;

            // Delays the worker's completion by three seconds after the final report.
            System.Threading.Thread.Sleep(3000);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The address is copied into the model first because ValidateInput and SaveInput act
            // on the model, not on the text box.
            _LicenseInputModel.ServerAddress = ServerAddressTextBox.GetIPAddress();

            if (!_LicenseInputModel.ValidateInput())
            {
                return;
            }

            _LicenseInputModel.SaveInput();

            NetSimProgress p = new NetSimProgress(CheckForLicense)
            {
                Owner = this
            };

            // ShowDialog blocks until the check finishes, and this window stays hidden meanwhile.
            Hide();
            p.ShowDialog();

            // Only component 1 decides success. On failure this window is shown modally again,
            // with ErrorMessage holding the check's result.
            if (!LicenseReader.GetComponentLicenseStatus(1))
            {
                ShowDialog();
                return;
            }

            Close();
        }

        void IPMaskedTextBox_OnErrorMessageUpdated(IPMaskTextBoxEventArgs _args)
        {
            _LicenseInputModel.ErrorMessage = _args.Message;
        }

        private void ImportLicenseFile_Click(object sender, RoutedEventArgs e)
        {
            if(!Utility.IsAdministrator())
            {
                MessageBox.Show("Administrative right required to copy license file. Right click on NetSim icon and Run as administrator", "NetSim-License", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            CommonOpenFileDialog dialog = new CommonOpenFileDialog
            {
                InitialDirectory = @"c:\\",
                EnsureFileExists = true,
                Multiselect = false,
                Title = "Select Netsim license files."
            };

            dialog.Filters.Add(new CommonFileDialogFilter("NetSim license File", "lic"));

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                string path = dialog.FileName;
                string name = Path.GetFileName(path);

                try
                {
                    // Plain concatenation puts the file in the base directory only when that
                    // setting ends with a separator. File.Copy does not overwrite, so a same-named
                    // existing file throws, and the catch below shows the message.
                    File.Copy(path, UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + name);
                    // Records "." with an empty port as the license source for this run and drops
                    // the saved server and port.
                    RunTimeSettings.Add(UserSettingsKey.LicenseServerKey, ".", true);
                    RunTimeSettings.Add(UserSettingsKey.LicensePortKey, "", true);
                    UserSettings.Remove(UserSettingsKey.LicenseServerKey);
                    UserSettings.Remove(UserSettingsKey.LicensePortKey);

                    NetSimProgress p = new NetSimProgress(CheckForLicense) { Owner = this };
                    Hide();
                    p.ShowDialog();

                    if (!LicenseReader.GetComponentLicenseStatus(1))
                    {
                        ShowDialog();
                    }
                    else
                        Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Absolute links go straight to the shell; relative ones are first resolved against
            // the process's current directory.
            if (e.Uri.IsAbsoluteUri)
            {
                Process.Start(new ProcessStartInfo() { FileName = e.Uri.AbsoluteUri, UseShellExecute = true });
            }
            else
            {
                string documentPath = System.IO.Path.GetFullPath(e.Uri.OriginalString);
                try
                {
                    Process.Start(new ProcessStartInfo() { FileName = documentPath, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            e.Handled = true;
        }
    }
}
