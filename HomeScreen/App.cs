using NetSimControlLibrary;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    /// 
    public partial class App : Application
    {
        public static MainWindow mainWindow;

        #region variables

        /// <summary>
        /// The mutex is kept in a static field so it stays referenced for the life of the process.
        /// </summary>
        static Mutex DupMutex;

        #endregion

        #region methods

        /// <summary>
        /// detect's a duplicate instance
        /// </summary>
        /// <returns></returns>
        private bool Detect_multiple_instance()
        {
            // if mutex is acquired , do not start the application
            bool isNew;
            // The mutex is named, so it is shared across processes. isNew is false when another
            // process already created it.
            DupMutex = new Mutex(true, "NetSim_Home_Screen", out isNew);
            return !isNew;
        }

        /// <summary>
        /// starts the application
        /// </summary>
        private void Start_main_window()
        {
            // Reuses an existing main window instead of creating a second one.
            if (Current.MainWindow == null)
            {
                Current.MainWindow = new MainWindow();
            }
            // Start-up dialogs come and go before this window; from here on, closing it ends the
            // program.
            Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            Current.MainWindow.Show();
        }

        /// <summary>
        /// checks whether multiple instance of netsim is running or not
        /// </summary>
        /// <returns></returns>
        private bool Start_multiple_detection()
        {
            // When a duplicate is found, the user decides in a dialog whether to continue.
            // Otherwise startup goes ahead.
            if (Detect_multiple_instance())
            {
                MultipleDetection detectionWindow = new MultipleDetection("NetSim");
                detectionWindow.ShowDialog();
                return detectionWindow.isContinue;
            }
            return true;
        }

        /// <summary>
        /// creates default directory for running netsim exe
        /// </summary>
        private void CreateDefaultDirectory()
        {
            // creation of temp folders

            // get user temp path
            string directory = Path.GetTempPath();

            // set and add netsim io folder path in usersettings
            directory += "NetSim" + Path.DirectorySeparatorChar;
            // The temp IO folder depends on the version, e.g. VerSionType "pro", major 13, minor 1
            // gives ...\Temp\NetSim\pro_13.1\.
            directory += UserSettings.Get("VerSionType") + "_" + UserSettings.Get("MajorVersion")
                 + "." + UserSettings.Get("MinorVersion") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(directory);
            UserSettings.Add(UserSettingsKey.IOPathKey, directory);

            // set and add default netsim work space folder in user settings
            directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                + Path.DirectorySeparatorChar + "NetSim" + Path.DirectorySeparatorChar
                + "Workspaces" + Path.DirectorySeparatorChar;
            // This path is only recorded here. The folder itself is not created.
            UserSettings.Add("DefaultWorkspacePath", directory);
        }

        /// <summary>
        /// set's rlm diagnostics file path in usersettings
        /// </summary>
        private void SetRLMDiagFile()
        {
            // An RLM_DIAGNOSTICS value the user already set is kept. A default is written only
            // when none exists.
            string diagFile = Environment.GetEnvironmentVariable("RLM_DIAGNOSTICS", EnvironmentVariableTarget.User);
            if (diagFile == null)
            {
                string dir = UserSettings.Get(UserSettingsKey.IOPathKey);
                // GetParent on a path with a trailing separator returns that same folder, so the
                // separator is stripped first. The second GetParent then climbs one level, e.g.
                // ...\NetSim\pro_13.1\ gives ...\NetSim\rlminfo.
                if (dir.EndsWith(Path.DirectorySeparatorChar))
                {
                    dir = Directory.GetParent(dir).FullName;
                }
                dir = Directory.GetParent(dir).FullName;
                diagFile = dir + Path.DirectorySeparatorChar + "rlminfo";
                Environment.SetEnvironmentVariable("RLM_DIAGNOSTICS", diagFile, EnvironmentVariableTarget.User);
            }
            UserSettings.Add(UserSettingsKey.RLMDiagFileKey, diagFile);
        }

        /// <summary>
        /// background job for loading settings, license and start up data
        /// </summary>
        /// <param name="sender">background worker</param>
        /// <param name="e">argument</param>
        private void Application_Startup_job(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the background worker, so it reports progress through ReportProgress and
            // does not touch UI elements.
            var backgroundWorker = sender as System.ComponentModel.BackgroundWorker;

            // The IO path must be set by CreateDefaultDirectory before SetRLMDiagFile reads it.
            backgroundWorker.ReportProgress(0, "Loading User Settings");
            // create default directories for netsim
            CreateDefaultDirectory();

            // set rlm diagnostics info file path
            SetRLMDiagFile();

            // set license port in user settings
            UserSettings.Add(UserSettingsKey.LicensePortKey, NetSimConstant.DefaultLicensePort, false);

            // checkout license
            backgroundWorker.ReportProgress(10, "Checking out license from local directory or cloud license server");
            // The first checkout uses "." (the local directory). The server is tried only if that
            // fails.
            string result = LicenseReader.GetLicense(".");

            // if failed in first time then read the server name and try to check out
            if (LicenseReader.GetComponentLicenseStatus(1) == false)
            {
                string licHost;
                // The LicenseServer setting takes priority over LicenseHost. If neither exists,
                // licHost stays null and the server attempt is skipped.
                if (UserSettings.CheckAndGet(UserSettingsKey.LicenseServerKey, out licHost) == false)
                {
                    UserSettings.CheckAndGet(UserSettingsKey.LicenseHostKey, out licHost);
                }

                if (licHost != null)
                {
                    string port = UserSettings.Get(UserSettingsKey.LicensePortKey);
                    backgroundWorker.ReportProgress(50, "Checking out license from " + port + "@" + licHost);
                    // The server is addressed as port@host. The result replaces the local
                    // attempt's message.
                    result = LicenseReader.GetLicense(port + "@" + licHost);
                }
            }

            // set license check error msg in runtime settings for latter use
            RunTimeSettings.Add(UserSettingsKey.LicenseErrorMsgKey, result);

            // get tile's info
            backgroundWorker.ReportProgress(50, "Populating data on to network tiles");
            TilesList tilelist = new TilesList();
            // The examples models are built after license checkout. UpdateBasedOnNewLicense
            // rebuilds them when a license arrives later.
            RunTimeSettings.Add(NetSimConstant.TilesListObj, tilelist);

            // set examples info
            ExampleTabModel.SimulationExampleModel objSimulation = new ExampleTabModel.SimulationExampleModel(
                                                            UserSettingsKey.SimulationExampleKey);
            RunTimeSettings.Add(NetSimConstant.SimulationExampleModel, objSimulation);

            ExampleTabModel.SimulationExampleModel objExperiment = new ExampleTabModel.SimulationExampleModel(
                                                            UserSettingsKey.ExperimentExampleKey);
            RunTimeSettings.Add(NetSimConstant.ExperimentExampleModel, objExperiment);
        }

        /// <summary>
        /// handles global key down event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">type of event</param>
        private void GlobalClick(object sender, RoutedEventArgs e)
        {
            // The cast assumes the handler is registered only for KeyDownEvent.
            KeyEventArgs key = (KeyEventArgs)e;
            // The handler is registered for every UIElement, so it also fires before the main
            // window exists, or while another window such as the licence dialog is the main one.
            mainWindow = Current.MainWindow as MainWindow;
            if (mainWindow == null)
            {
                return;
            }
            // Ctrl+N opens the new-simulation tile and Ctrl+O opens the experiment list.
            if (key.KeyboardDevice.IsKeyDown(Key.N) &&
                    (key.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || key.KeyboardDevice.IsKeyDown(Key.RightCtrl)))
            {
                mainWindow.SetTabItem(MainWindowTabName.NewSimulationTile);
            }
            else if (key.KeyboardDevice.IsKeyDown(Key.O) &&
                     (key.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || key.KeyboardDevice.IsKeyDown(Key.RightCtrl)))
            {
                mainWindow.SetTabItem(MainWindowTabName.ExperimentListPanel);
            }
        }

        /// <summary>
        /// at new license get, update signed model's object
        /// </summary>
        private void UpdateBasedOnNewLicense()
        {
            // Repeats the example setup from startup so these models reflect the newly obtained
            // license.
            ExampleTabModel.SimulationExampleModel objSimulation = new ExampleTabModel.SimulationExampleModel(
                                                           UserSettingsKey.SimulationExampleKey);
            RunTimeSettings.Add(NetSimConstant.SimulationExampleModel, objSimulation);

            ExampleTabModel.SimulationExampleModel objExperiment = new ExampleTabModel.SimulationExampleModel(
                                                            UserSettingsKey.ExperimentExampleKey);
            RunTimeSettings.Add(NetSimConstant.ExperimentExampleModel, objExperiment);
        }

        #endregion

        #region eventMethods

        /// <summary>
        /// application onstartup event
        /// </summary>
        /// <param name="sender">application</param>
        /// <param name="e">type of event</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // check for duplicate instance
            if (Utility.GetArgumentIndex(e.Args, "-allowDuplicate") == -1)
            {
                // The duplicate check runs before settings load, so a rejected second instance
                // changes nothing.
                if (Start_multiple_detection() == false)
                {
                    Current.Shutdown();
                    return;
                }
            }

            // load user setting exe
            bool val = UserSettings.Load();

            // if load failed close the app
            if (val == false)
            {
                Current.Shutdown();
                return;
            }

            // registers global key down event
            EventManager.RegisterClassHandler(typeof(UIElement), UIElement.KeyDownEvent, new RoutedEventHandler(GlobalClick));

            // creates progress bar window and shows it
            System.Windows.Window progress = new NetSimControlLibrary.NetSimProgress(Application_Startup_job)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog blocks until the startup job finishes, so the license status read below
            // is final.
            progress.ShowDialog();

            // if there's ok license start the program
            if (LicenseReader.GetComponentLicenseStatus(1) == true)
            {
                Start_main_window();
            }
            // else start license getting prcedure
            else
            {
                // This dialog is the only remaining chance to get a license. If it is closed
                // without one, the app shuts down.
                LicenseInput licenseInput = new LicenseInput();
                licenseInput.ShowDialog();

                // if gets license update dependency and then start the application
                if (LicenseReader.GetComponentLicenseStatus(1) == true)
                {
                    UpdateBasedOnNewLicense();
                    Start_main_window();
                }
                // else close the application
                else
                {
                    Current.Shutdown();
                }
            }
        }
        #endregion
    }
}
