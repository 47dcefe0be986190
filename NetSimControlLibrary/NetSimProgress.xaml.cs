using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

namespace NetSimControlLibrary
{
    /// <summary>
    /// Interaction logic for NetSimProgress.xaml
    /// </summary>
    public partial class NetSimProgress : Window
    {
        private readonly BackgroundWorker backgroundWorker;
        /// <summary>
        /// Only one progress window is tracked. Constructing another replaces this reference, and
        /// completion clears it.
        /// </summary>
        private static NetSimProgress currentProgressWindow;
        private readonly List<object> Arguments;

        /// <summary>
        /// Get the current running progress window  object
        /// </summary>
        /// <returns>NetSimProgress</returns>
        public static NetSimProgress Get()
        {
            return currentProgressWindow;
        }

        /// <summary>
        /// Sets the current progress window  object with new value
        /// </summary>
        /// <param name="value"></param>
        protected static void Set(NetSimProgress value)
        {
            currentProgressWindow = value;
        }

        /// <summary>
        /// Net Sim Progress window constructor which takes function ref
        /// </summary>
        /// <param name="doWorkEventHandler"></param>
        public NetSimProgress(DoWorkEventHandler doWorkEventHandler)
        {
            // Variable reused for both version lookups below. Each label is set only if its key is
            // found, so a missing key leaves that label empty.
            string fullVersion;
            try
            {
                InitializeComponent();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error in progress bar. "+ex.Message);
            }
            // Registered before the worker starts, so progress reports routed through Get() reach
            // this window.
            Set(this);
            // The worker receives null as e.Argument when built with this constructor.
            Arguments = null;
            backgroundWorker = new BackgroundWorker() { WorkerReportsProgress = true };
            backgroundWorker.RunWorkerCompleted += BackGroundWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            // The caller's handler runs on a worker thread, so it must not touch UI elements
            // directly. It should call ReportProgress instead.
            backgroundWorker.DoWork += doWorkEventHandler;

            if (UserSettings.CheckAndGet("FullVersionNumber", out fullVersion))
            {
                // With a stored value of 13.1.2, the label reads "Version 13.1.2".
                versionNumber.Text = "Version " + fullVersion;
            }

            if (UserSettings.CheckAndGet(UserSettingsKey.LongVersionTypeKey, out fullVersion))
            {
                VersionType.Text = fullVersion;
            }
        }

        /// <summary>
        /// Net Sim Progress window constructor which takes function ref & Arguments
        /// </summary>
        /// <param name="doWorkEventHandler">Function to be set</param>
        /// <param name="args">Arguments</param>
        public NetSimProgress(DoWorkEventHandler doWorkEventHandler, List<object> args)
        {
            // Unlike the other constructor, a XAML load failure here propagates to the caller.
            InitializeComponent();
            Set(this);
            Arguments = args;
            backgroundWorker = new BackgroundWorker() { WorkerReportsProgress = true };
            backgroundWorker.RunWorkerCompleted += BackGroundWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            backgroundWorker.DoWork += doWorkEventHandler;

            string fullVersion;
            if (UserSettings.CheckAndGet("FullVersionNumber", out fullVersion))
            {
                versionNumber.Text = "Version " + fullVersion;
            }

            if (UserSettings.CheckAndGet(UserSettingsKey.LongVersionTypeKey, out fullVersion))
            {
                VersionType.Text = fullVersion;
            }

        }

        /// <summary>
        /// Event which handles the progress change
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                // UserState is cast to string, so any non-string state throws
                // InvalidCastException. A null state leaves the text unchanged.
                Get().ProgressText.Text = (string)e.UserState;
            }
        }


        /// <summary>
        /// Event which runs the background work
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void NetSimProgress_Loaded(object sender, RoutedEventArgs e)
        {
            // Work starts only after the window has loaded, so progress text has a visible target
            // from the first report.
            backgroundWorker.RunWorkerAsync(Arguments);
        }

        /// <summary>
        /// Event which handles the background work completed & closes the main window
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void BackGroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before closing, so Get() returns null once this window's work has finished.
            currentProgressWindow = null;
            this.Close();
        }
    }
}
