/*
 * Drives the import dialog for NetSim experiments, taking a single .netsim file, an exported
 * .netsimexp archive, or a folder that holds experiments. Setting ExperimentFileName is the entry
 * point: its setter calls ReadInformationFromExpFile, which picks a handler by selection mode and
 * extension, fills the display properties, picks the tab and settles whether import is enabled.
 * The validators and the IsImportEnable setter share ErrorMessage and the enable flag, so
 * whichever runs last decides what the dialog shows. Import then runs ImportExperimentHandler in a
 * progress window and hands the work to the shared workspace or experiment list.
 */
using GongSolutions.Wpf.DragDrop;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace HomeScreen
{
    public class ImportExperimentModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared workspace list from RunTimeSettings; it checks new-workspace name and path and
        /// performs the workspace-creating imports.
        /// </summary>
        private readonly WorkspaceList Workspace;
        /// <summary>
        /// Shared experiment list from RunTimeSettings; it checks experiment names and performs
        /// imports into the current workspace.
        /// </summary>
        private readonly ExperimentList experimentList;
        /// <summary>
        /// Key/value pairs read from a .netsimexp archive, cleared and refilled on each read.
        /// </summary>
        private readonly Dictionary<string, string> ExperimentInformation;
        #region members
        private string _ExperimentFileName;
        private bool _IsExpSelect = true;
        private bool _IsFolderSelect;
        private int _SelectedTab;

        private string _ExperimentName;
        private string _NetSimVersion;
        private string _NetworkType;
        private string _SavedDate;
        private string _Description;
        private bool _CopyAll;

        private bool _IsNewWorkspace;
        private string _ExportedWorkspaceName;
        private string _NewWorkspaceName;
        private string _NewWorkspacePath;

        private string _ErrorMessage;
        private bool _IsSrcImport;
        private Visibility _IsSrcImportVisible;
        private bool _IsImportEnable;

        public string ExperimentFileName
        {
            get
            {
                return _ExperimentFileName;
            }
            set
            {
                _ExperimentFileName = value;
                // Runs before the change is raised, so every derived property is already updated
                // when the UI sees the new name.
                ReadInformationFromExpFile();
                OnPropertyChanged("ExperimentFileName");
            }
        }
        public bool IsFolderSelect
        {
            get
            {
                return _IsFolderSelect;
            }
            set
            {
                _IsFolderSelect = value;
                // Clearing the file name also runs CleanUp, so changing the selection mode drops
                // all data from the previous selection.
                ExperimentFileName = "";
                OnPropertyChanged("IsFolderSelect");
            }
        }
        public bool IsExpSelect
        {
            get
            {
                return _IsExpSelect;
            }
            set
            {
                _IsExpSelect = value;
                ExperimentFileName = "";
                OnPropertyChanged("IsExpSelect");
            }
        }
        public int SelectedTab
        {
            get
            {
                return _SelectedTab;
            }
            set
            {
                _SelectedTab = value;
                OnPropertyChanged("SelectedTab");
            }
        }

        public string ExperimentName
        {
            get
            {
                return _ExperimentName;
            }

            set
            {
                _ExperimentName = value;
                // Each change is checked against the experiment list at once, which rewrites
                // ErrorMessage and IsImportEnable.
                ValidateExperimentName();
                OnPropertyChanged("ExperimentName");
            }
        }

        public string NetSimVersion
        {
            get
            {
                return _NetSimVersion;
            }

            set
            {
                _NetSimVersion = value;
                OnPropertyChanged("NetSimVersion");
            }
        }

        public string NetworkType
        {
            get
            {
                return _NetworkType;
            }

            set
            {
                _NetworkType = value;
                OnPropertyChanged("NetworkType");
            }
        }

        public string SavedDate
        {
            get
            {
                return _SavedDate;
            }

            set
            {
                _SavedDate = value;
                OnPropertyChanged("SavedDate");
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }

            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool CopyAll
        {
            get
            {
                return _CopyAll;
            }

            set
            {
                _CopyAll = value;
                OnPropertyChanged("CopyAll");
            }
        }


        public bool IsNewWorkspace
        {
            get
            {
                return _IsNewWorkspace;
            }
            set
            {
                _IsNewWorkspace = value;
                // Source import can only be on when a new workspace is chosen and the selection
                // offers source; switching back to an existing workspace turns it off.
                IsSrcImport = value && IsSrcImportVisible == Visibility.Visible;
                ValidateWorkspaceCreation();
                OnPropertyChanged("IsNewWorkspace");
            }
        }
        public string ExportedWorkspaceName
        {
            get
            {
                return _ExportedWorkspaceName;
            }
            set
            {
                _ExportedWorkspaceName = value;
                OnPropertyChanged("ExportedWorkspaceName");
            }
        }
        public string NewWorkspaceName
        {
            get
            {
                return _NewWorkspaceName;
            }
            set
            {
                _NewWorkspaceName = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("NewWorkspaceName");
            }
        }
        public string NewWorkspacePath
        {
            get
            {
                return _NewWorkspacePath;
            }
            set
            {
                _NewWorkspacePath = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("NewWorkspacePath");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }

            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        public bool IsSrcImport
        {
            get
            {
                return _IsSrcImport;
            }
            set
            {
                _IsSrcImport = value;
                OnPropertyChanged("IsSrcImport");
            }
        }

        public Visibility IsSrcImportVisible
        {
            get
            {
                return _IsSrcImportVisible;
            }
            set
            {
                _IsSrcImportVisible = value;
                OnPropertyChanged("IsSrcImportVisible");
            }
        }
        public bool IsImportEnable
        {
            get { return _IsImportEnable; }
            set
            {
                // ExperimentFileName no empty check to disable the import button,when browse empty 
                _IsImportEnable = ExperimentFileName != "" && value;
                // The stored flag can differ from the value passed in; for example, passing true
                // while ExperimentFileName is "" stores false.
                OnPropertyChanged("IsImportEnable");
            }
        }

        public string CurrentWorkspace
        {
            get
            {
                return _CurrentWorkspace;
            }

            set
            {
                _CurrentWorkspace = value;
                OnPropertyChanged("CurrentWorkspace");
            }
        }
        #endregion members
        #region Validation
        /// <summary>
        /// The experiment list replies with the text "Valid" on success; any other reply is shown
        /// as the error and blocks import.
        /// </summary>
        private void ValidateExperimentName()
        {
            string res = experimentList.ValidateNewExperimentName(ExperimentName);
            if(res=="Valid")
            {
                ErrorMessage = "";
                IsImportEnable = true;
            }
            else
            {
                ErrorMessage = res;
                IsImportEnable = false;
            }
        }
        /// <summary>
        /// Only a new workspace needs checking; with an existing workspace the error is cleared and
        /// import is allowed. For a new one, a reply of "Success" means the path and name are
        /// usable.
        /// </summary>
        private bool ValidateWorkspaceCreation()
        {
            if(IsNewWorkspace==false)
            {
                ErrorMessage = "";
                IsImportEnable = true;
                return true;
            }
            string res = Workspace.ValidateWorkspaceCreation(NewWorkspacePath, NewWorkspaceName);
            bool ret = res == "Success";
            ErrorMessage = ret ? "" : res;
            IsImportEnable = ret;
            return ret;
        }
        #endregion Validation
        #region Edit Window
        #region PropertyChange Handler
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PropertyChange Handler
        #region FileImportionMethod

        private string _CurrentWorkspace;

        /// <summary>
        /// The shared lists must already be in RunTimeSettings; the starting prompt is shown until
        /// a file or folder is chosen.
        /// </summary>
        public ImportExperimentModel()
        {
            Workspace = (WorkspaceList)RunTimeSettings.Get(NetSimConstant.WorkspaceList);
            experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
            ErrorMessage = "Browse for NetSim experiment file. Either *.netsimexp or *.netsim";
            IsSrcImport = false;
            IsSrcImportVisible = Visibility.Collapsed;
            // ExperimentFileName is still null here, and null differs from "", so the setter
            // stores false.
            IsImportEnable = false;
            ExperimentInformation = new Dictionary<string, string>();
            CurrentWorkspace = (string)RunTimeSettings.Get(UserSettingsKey.CurrentWorkspaceKey);
        }
        // To Extracting information from .netsim file 
        private void ExtractInformationFromNetSimFile()
        {
            // Expects a root holding EXPERIMENT_INFORMATION (VERSION, NUMBER, DATE) and
            // GUI_INFORMATION (NETWORK_NAME); if one is absent, reading its Value throws.
            XDocument configDoc = XDocument.Load(ExperimentFileName);

            XElement expInfo = configDoc.Root.Element("EXPERIMENT_INFORMATION");
            // Built from parts: VERSION "A" and NUMBER "B" give "NetSim A B".
            NetSimVersion = @"NetSim ";
            NetSimVersion = NetSimVersion + expInfo.Element("VERSION").Value + " ";
            NetSimVersion = NetSimVersion + expInfo.Element("NUMBER").Value;
            SavedDate = expInfo.Element("DATE").Value;

            XElement guiInfo = configDoc.Root.Element("GUI_INFORMATION");
            NetworkType = guiInfo.Element("NETWORK_NAME").Value;

            string folderPath = Path.GetDirectoryName(ExperimentFileName) + Path.DirectorySeparatorChar;
            // The description is optional and is read from Description.txt beside the
            // configuration file.
            if (File.Exists(folderPath + "Description.txt"))
            {
                Description = File.ReadAllText(folderPath + "Description.txt");
            }
            else
            {
                Description = "";
            }
        }

        // To handle the input file name is .netsim file
        private void UpdateBasedOnNetSimFile()
        {
            // Cleared first, so the message left over is whatever ValidateExperimentName decides
            // next.
            ErrorMessage = "";
            // The experiment is named after the folder holding the file:
            // "C:\Work\Exp1\Configuration.netsim" gives "Exp1".
            ExperimentName = Path.GetFileName(Path.GetDirectoryName(ExperimentFileName)); // To get data after last '\\'
            ExtractInformationFromNetSimFile();
        }

        // To Extracting information from .netsimexp file 
        private void UpdateBasedOnExpFile()
        {
            ExperimentInformation.Clear();
            using (ZipArchive zip = ZipFile.OpenRead(ExperimentFileName))
            {
                // Each line of ExportInformation.txt is read as key=value; a line with no '=' or
                // more than one (such as "a=b=c") is skipped. A repeated key makes Add throw.
                StreamReader sr = new StreamReader(zip.GetEntry("ExportInformation.txt").Open());
                while (sr.Peek() >= 0)
                {
                    string[] info = sr.ReadLine().Split('=');
                    if (info.Length == 2)
                    {
                        ExperimentInformation.Add(info[0], info[1]);
                    }
                }
                sr.Close();
            }
            // The SrcIncluded key must be present or the indexer throws; it decides whether the
            // source-import option is offered.
            if (ExperimentInformation["SrcIncluded"] == "True")
            {
                IsSrcImport = true;
                IsSrcImportVisible = Visibility.Visible;
            }
            else
            {
                IsSrcImport = false;
                IsSrcImportVisible = Visibility.Collapsed;
            }
            // Source can only go into a new workspace, so it is switched off when importing into
            // the current one.
            if (IsNewWorkspace == false)
            {
                IsSrcImport = false;
            }
            NetSimVersion = ExperimentInformation[UserSettingsKey.ProductNameKey] + " " + ExperimentInformation["VersionType"] + " " + ExperimentInformation["VersionNumber"];
            // Setting NewWorkspaceName runs workspace validation, which rewrites the error text
            // and enable flag. Date is the only optional key read here.
            NewWorkspaceName = ExperimentInformation["WorkspaceName"];
            ExportedWorkspaceName = ExperimentInformation["WorkspaceName"];
            SavedDate = ExperimentInformation.ContainsKey("Date") ? ExperimentInformation["Date"] : "";
        }

        // To handle the input file name is folder 
        private void UpdateBasedOnFolder()
        {
            // Adds a trailing separator so file names can be appended: "C:\Work" becomes
            // "C:\Work\".
            string folderPath = !ExperimentFileName.EndsWith(Path.DirectorySeparatorChar) ? ExperimentFileName + Path.DirectorySeparatorChar : ExperimentFileName;
            // Case to handle the select folder is Experiment folder(inside single experiment) ,directly import the netsim file 
            if (File.Exists(folderPath + "Configuration.netsim"))
            {
                // These setters each clear ExperimentFileName and run CleanUp. The assignment
                // below then re-enters ReadInformationFromExpFile in file mode, so the folder is
                // handled as its .netsim file, with tab 1.
                IsExpSelect = true;
                IsFolderSelect = false;
                ExperimentFileName = folderPath + "Configuration.netsim";
            }
            else
            {
                string[] configfiles;
                try
                {
                    // Searches every subfolder; an access or path error is shown in a message box
                    // owned by the open ImportExperiment window, and nothing else is updated.
                    configfiles = Directory.GetFiles(folderPath, "Configuration.netsim", SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Application.Current.Windows.OfType<ImportExperiment>().First(), ex.Message, "NetSim-Import error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (configfiles.Length == 0)
                {
                    // there is no config file inside the dropped folder 
                    ErrorMessage = "Selected folder has no NetSim experiment files.";
                    IsImportEnable = false;
                    SelectedTab = 0;
                    return;
                }
                // The src check looks only in the selected folder itself, not in its subfolders.
                SelectedTab = 2;
                if (Directory.Exists(folderPath + "src"))
                {
                    IsSrcImport = true;
                    IsSrcImportVisible = Visibility.Visible;
                }
                else
                {
                    IsSrcImport = false;
                    IsSrcImportVisible = Visibility.Collapsed;
                }
                if (IsNewWorkspace == false)
                {
                    IsSrcImport = false;
                }
                // A folder carries no export details, so fixed placeholders are shown; clearing
                // NewWorkspaceName triggers validation.
                NetSimVersion = "Unknown";
                SavedDate = "Unknown";
                NewWorkspaceName = "";
                ExportedWorkspaceName = "Unknown";
            }
        }

        // Cleanup all input string
        private void CleanUp()
        {
            IsSrcImport = false;
            IsSrcImportVisible = Visibility.Collapsed;
            // Every value is reset so nothing from a previous selection stays on screen.
            IsImportEnable = false;

            NetSimVersion = "";
            SavedDate = "";
            // Clearing this runs ValidateWorkspaceCreation.
            NewWorkspaceName = "";
            Description = "";
            ExportedWorkspaceName = "";
            // Set last, as clearing the workspace name above validates it and sets its own message.
            ErrorMessage = "Browse for NetSim experiment file. Either *.netsimexp or *.netsim";
        }
        private void ReadInformationFromExpFile()
        {
            // An empty name comes from switching selection mode or from a browse that was
            // cancelled; tab 0 and the starting prompt return.
            if (ExperimentFileName == "")
            {
                // Case to handle the empty file name
                SelectedTab = 0;
                CleanUp();
                return;
            }
            if (IsFolderSelect)
            {
                // While input the folder
                UpdateBasedOnFolder();
            }
            else
            {
                // Extensions are compared exactly, so any other extension or letter case matches
                // neither branch and leaves the shown data unchanged.
                if (Path.GetExtension(ExperimentFileName) == ".netsim")
                {
                    // While input the netsim file
                    SelectedTab = 1;
                    UpdateBasedOnNetSimFile();
                }
                else if (Path.GetExtension(ExperimentFileName) == ".netsimexp")
                {
                    // For intial tab to export file 
                    SelectedTab = 0;

                    // While input the netsimexp file
                    SelectedTab = 2;
                    UpdateBasedOnExpFile();
                }
            }
        }
        #region ImportExperiment
        /// <summary>
        /// ShowDialog blocks until the progress window closes; only after that is the experiment
        /// list view reloaded.
        /// </summary>
        public void Import(Window window)
        {
            // NetSimProgress is given ImportExperimentHandler as its work method.
            Window importWindow = new NetSimProgress(ImportExperimentHandler)
            {
                Owner = window
            };
            importWindow.ShowDialog();
            ExperimentListView.ReLoadExperimentListView(null);
        }
        private void ImportExperimentHandler(object sender, DoWorkEventArgs e)
        {
            // The handler is called with a BackgroundWorker as sender, which the import methods
            // use to report their own progress.
            var worker = sender as BackgroundWorker;
            worker.ReportProgress(0, "Importing experiments..");
            // Selection mode, then extension, then the workspace choice pick one of five import
            // calls. For a .netsim file there is no workspace choice, since only a new experiment
            // is created.
            if (IsFolderSelect)
            {
                if (IsNewWorkspace)
                {
                    Workspace.ImportNewWorkspaceFromFolder(worker, ExperimentFileName, NewWorkspaceName, NewWorkspacePath, IsSrcImport);
                    worker.ReportProgress(100, "Loading experiment list");
                }
                else
                {
                    experimentList.AddNewExperimentFromFolder(worker, ExperimentFileName, IsSrcImport);
                }
            }
            else
            {
                if (Path.GetExtension(ExperimentFileName) == ".netsim")
                {
                    // The edited description is written beside the source file before the
                    // experiment is created, replacing any Description.txt already there.
                    File.WriteAllText(Path.GetDirectoryName(ExperimentFileName) + Path.DirectorySeparatorChar + "Description.txt", Description);
                    experimentList.CreateNewExperimentFromNetSimFile(ExperimentName, ExperimentFileName, Description, CopyAll, worker);
                }
                else if (Path.GetExtension(ExperimentFileName) == ".netsimexp")
                {
                    if (IsNewWorkspace)
                    {
                        Workspace.CreateNewWorkspaceBasedOnExpFile(worker, ExperimentFileName, NewWorkspaceName, NewWorkspacePath, IsSrcImport);
                        worker.ReportProgress(100, "Loading experiment list");
                    }
                    else
                    {
                        experimentList.AddNewExperimentFromExpFile(worker, ExperimentFileName, IsSrcImport);
                    }
                }
            }
            // Holds the background work for three seconds before it returns.
            Thread.Sleep(3000);
        }
        #endregion ImportExperiment
        #endregion FileImportionMethod
        #endregion Edit Window
    }
}
