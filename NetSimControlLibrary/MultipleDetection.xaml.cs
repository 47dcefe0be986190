using System;
using System.Diagnostics;
using System.Windows;

namespace NetSimControlLibrary
{
    /// <summary>
    /// Interaction logic for MultipleDetection.xaml
    /// </summary>
    public partial class MultipleDetection : Window
    {
        /// <summary>
        /// Read by the caller after the dialog closes to decide whether this instance should keep
        /// running.
        /// </summary>
        public bool isContinue = false;
        public string AppName { get; set; }
        public MultipleDetection(string appName)
        {
            AppName = appName;
            InitializeComponent();
            AppNameTextBlock.Text = AppName;
        }

        /// <summary>
        /// Kills every other process with the same process name, whatever its executable path. The
        /// current process is matched by Id so it is never killed. A copy that has already ended or
        /// may not be ended is passed over.
        /// </summary>
        private void Close_another_instance()
        {
            Process currentProcess = Process.GetCurrentProcess();
            Process[] allProcess = Process.GetProcesses();
            foreach (Process process in allProcess)
            {
                if (process.Id != currentProcess.Id && process.ProcessName == currentProcess.ProcessName)
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
                    {
                    }
                }
                process.Dispose();
            }
            currentProcess.Dispose();
            isContinue = true;
            this.Close();
        }

        private void ButtonCurrent_Click(object sender, RoutedEventArgs e)
        {
            isContinue = false;
            Application.Current.Shutdown();
        }

        private void ButtonPrevious_Click(object sender, RoutedEventArgs e)
        {
            Close_another_instance();
        }

        /// <summary>
        /// Ends the other copies first, then shuts down this one, so no copy is left running.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close_another_instance();
            // Set after the close, which sets it to true for the "previous" choice.
            isContinue = false;
            Application.Current.Shutdown();
        }
    }
}
