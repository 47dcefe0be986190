/*
 * Keeps the list of workspaces read from the workspace XML registry, checks each one against its
 * folder and experiment info file, and tracks which one is current. The current choice is mirrored
 * into UserSettings and RunTimeSettings. The constructor loads, validates and sizes every entry,
 * then restores the saved current workspace. Create and import each build a registry XML element,
 * register it, copy binaries and source from the base directory and switch to the new workspace.
 * That work runs as a NetSimProgress background job, which hands its result back through TempInfo
 * or adds it to WorkspaceInfos through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using HomeScreen;
using NetSimControlLibrary;
using Microsoft.VisualStudio.PlatformUI;
using System.Collections.ObjectModel;
using GongSolutions.Wpf.DragDrop.Utilities;
using System.IO;
using System.IO.Compression;
using System.Windows.Controls;
using System.Xml.Linq;

namespace NetSimWorkSpaceLibrary
{
    /// <summary>
    /// The binding source for the workspace views. In its constructor it registers itself in
    /// RunTimeSettings under NetSimConstant.WorkspaceList. PropertyChanged is raised only by the
    /// three property setters that call OnPropertyChanged.
    /// </summary>
    public class WorkspaceList : INotifyPropertyChanged
    {
        #region private members

        WorkspaceInfo _SelectedWorkspace;
        /// <summary>
        /// Carries the WorkspaceInfo built by CreateNewWorkspace inside the progress dialog back to
        /// CreateWorkspace after ShowDialog returns. It is cleared to null right after use, so a
        /// run that never reaches the assignment inserts nothing.
        /// </summary>
        WorkspaceInfo TempInfo;
        DelegateCommand<WorkspaceInfo> _deleteCommand;
        string _CurrentWorkspaceName;
        string _CurrentWorkspacePath;

        #endregion
        public WorkspaceInfo SelectedWorkspace
        {
            get { return _SelectedWorkspace; }
            set
            {
                // A null value, for example from a cleared combobox selection, falls back to the
                // entry flagged IsCurrentWorkspace. The field can still end up null when no entry
                // carries that flag.
                _SelectedWorkspace = value ?? GetCurrentWorkspace();
                OnPropertyChanged("SelectedWorkspace");
            }
        }

        public ObservableCollection<WorkspaceInfo> WorkspaceInfos { get; set; }
        /// <summary>
        /// Created on first access and reused after that. Each execution calls DeleteWorkspace with
        /// the command parameter.
        /// </summary>
        public DelegateCommand<WorkspaceInfo> DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand<WorkspaceInfo>(DeleteWorkspace));
        public string CurrentWorkspaceName
        {
            get { return _CurrentWorkspaceName; }
            set
            {
                // Writes the value to the persistent and the runtime settings before the field.
                // SetCurrentWorkspace(string) decides whether a switch is needed by reading
                // "CurrentWorkspace" from RunTimeSettings, so that key must track this property.
                UserSettings.Add("CurrentWorkspace", value);
                RunTimeSettings.Add("CurrentWorkspace", value);
                _CurrentWorkspaceName = value;
                OnPropertyChanged("CurrentWorkspaceName");
            }
        }
        public string CurrentWorkspacePath
        {
            get { return _CurrentWorkspacePath; }
            set
            {
                UserSettings.Add("CurrentWorkspacePath", value);
                RunTimeSettings.Add("CurrentWorkspacePath", value);
                _CurrentWorkspacePath = value;
                OnPropertyChanged("CurrentWorkspacePath");
            }
        }
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        internal WorkspaceXml WorkspaceXmlObj { get; private set; }
        #region Constructors and destructors
        /// <summary>
        /// Sums the byte lengths of every file under the folder, recursively, and formats the total
        /// with decimal thresholds. For example, 2,500,000 bytes gives "2.5 MB", 1,234 gives "1.23
        /// KB", and 800 bytes or an empty folder gives "1 KB". A missing folder leaves the old size
        /// values untouched.
        /// </summary>
        public void UpdateDirSize(WorkspaceInfo info)
        {
            if (!Directory.Exists(info.WorkspacePath))
            {
                return;
            }
            var dirInfo = new DirectoryInfo(info.WorkspacePath);
            info.WorkspaceSize = dirInfo.EnumerateFiles("*", System.IO.SearchOption.AllDirectories).Sum(file => file.Length);
            info.WorkspaceSizeStr = info.WorkspaceSize > 1E+9 ? (info.WorkspaceSize / 1E+9).ToString("0.##") + " GB" :
                info.WorkspaceSize > 1E+6 ? (info.WorkspaceSize / 1E+6).ToString("0.##") + " MB" :
                info.WorkspaceSize > 1000 ? (info.WorkspaceSize / 1000.0).ToString("0.##") + " KB" : "1 KB";
        }

        /// <summary>
        /// Runs its checks in order: the folder exists, the experiment info file exists, and the
        /// XML root's NAME attribute equals WorkspaceName. The first failure sets ErrorCode and
        /// returns false. Load errors, and a missing root or attribute, end in the catch as
        /// ErrorReadingXmlFile with the exception text in ErrorMsg.
        /// </summary>
        private bool ValidateWorkspace(WorkspaceInfo info)
        {
            if (!Directory.Exists(info.WorkspacePath))
            {
                info.ErrorCode = WorkspaceErrorCode.DirectoryMissing;
                return false;
            }
            if (!File.Exists(info.WorkspacePath + Path.DirectorySeparatorChar + NetSimConstant.ExperimentInfoFileName))
            {
                info.ErrorCode = WorkspaceErrorCode.ExperimentInfoMisssing;
                return false;
            }

            try
            {
                XDocument doc = XDocument.Load(info.WorkspacePath + Path.DirectorySeparatorChar + NetSimConstant.ExperimentInfoFileName);
                // An exact, case-sensitive comparison. RenameWorkspace rewrites this attribute so
                // a renamed workspace still passes here.
                if (doc.Root.Attribute("NAME").Value != info.WorkspaceName)
                {
                    info.ErrorCode = WorkspaceErrorCode.NameDifferent;
                    return false;
                }
            }
            catch (Exception e)
            {
                info.ErrorCode = WorkspaceErrorCode.ErrorReadingXmlFile;
                info.ErrorMsg = e.Message;
                return false;
            }
            info.ErrorCode = WorkspaceErrorCode.NoError;
            return true;
        }

        /// <summary>
        /// Returns the first entry marked valid, in collection order, so the top of the list wins.
        /// Returns null when none is valid.
        /// </summary>
        private WorkspaceInfo FindFirstValidWorkspace()
        {
            foreach (var info in WorkspaceInfos)
            {
                if (info.IsWorkspaceValid)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// The background job body. e.Argument must be a List&lt;object&gt; whose first item is the
        /// WorkspaceInfo. It sets only the new entry's IsCurrentWorkspace flag. Clearing the
        /// previous current entry is left to SetCurrentWorkspace(string).
        /// </summary>
        private void SetCurrentWorkspaceBackgroundworker(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            var info = (WorkspaceInfo)((List<object>)e.Argument)[0];
            worker.ReportProgress(10, "Setting " + info.WorkspaceName + " as current workspace");
            info.IsCurrentWorkspace = true;
            // Both setters persist the choice to UserSettings and RunTimeSettings as a side
            // effect.
            CurrentWorkspaceName = info.WorkspaceName;
            CurrentWorkspacePath = info.WorkspacePath;
            info.DateLastUsed = Utility.CurrentTime;
            // Writes the last-used time to the registry XML so the change survives a restart.
            WorkspaceXmlObj.UpdateLastUsedTime(info.WorkspaceName, info.DateLastUsed);

            // Binaries are copied only when none of "bin", "bin_x64" and "bin_x86" exists. A
            // workspace that still has one of these folders is left as it is.
            if (!Directory.Exists(info.WorkspacePath + "\\bin") && !Directory.Exists(info.WorkspacePath + "\\bin_x64") && !Directory.Exists(info.WorkspacePath + "\\bin_x86"))
            {
                worker.ReportProgress(30, "Bin and source directories are missing. Copying from NetSim install path");
                // A trailing backslash is added because CreateWorkspaceFolderAndCopyFile appends
                // "bin_x64", "bin_x86" and "src" directly to the path. A null worker means the
                // copy reports no progress.
                CreateWorkspaceFolderAndCopyFile(info.WorkspacePath + "\\", UserSettings.Get("BaseDirectory"), null);
            }
            worker.ReportProgress(60, "Calculating workspace size");
            // The size is computed after any copy so it includes the copied binaries.
            UpdateDirSize(info);
        }

        /// <summary>
        /// Opens a modal progress dialog that runs the job when no progress window exists.
        /// Otherwise it runs the job synchronously with the caller's worker, which the import paths
        /// do while their own progress dialog is open. In both cases the experiment panel and
        /// export views are refreshed afterwards.
        /// </summary>
        private void SetCurrentWorkspace(WorkspaceInfo info, BackgroundWorker worker = null)
        {
            List<object> argList = new List<object> { info };

            if (NetSimProgress.Get() == null)
            {
                // ShowDialog blocks until the job finishes, so the refresh calls below see the new
                // current workspace.
                Window obj = new NetSimProgress(SetCurrentWorkspaceBackgroundworker, argList) {Owner = Application.Current.MainWindow};
                obj.ShowDialog();
            }
            else
            {
                DoWorkEventArgs doWorkEvent = new DoWorkEventArgs(argList);
                SetCurrentWorkspaceBackgroundworker(worker, doWorkEvent);
            }
            HomeScreen.ExperimentModel.ExperimentPanelModel.Refresh();
            HomeScreen.ExportExperiment.Refresh();
        }

        /// <summary>
        /// Startup restore of the saved current workspace. With no saved key, and after either
        /// fallback, the main window is switched to the workspace list tab. An empty list returns
        /// at once without touching settings or tabs.
        /// </summary>
        private void SetFirstCurrentWorkspace()
        {
            if(WorkspaceInfos.Count == 0)
            {
                return;
            }
            if (UserSettings.CheckAndGet("CurrentWorkspace",out string currentWorkspaceName))
            {
                var info = FindWorkspaceInfo(currentWorkspaceName);
                // The saved name may be gone from the registry or point to a workspace that failed
                // validation in the constructor.
                if (info == null || !info.IsWorkspaceValid)
                {
                    var firstValid = FindFirstValidWorkspace();
                    if (firstValid != null)
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Current workspace is not valid due to possible folder delete/rename/move." + Environment.NewLine + "Setting " + firstValid.WorkspaceName + " as current workspace", "NetSim-Workspace error", MessageBoxButton.OK, MessageBoxImage.Error);
                        SetCurrentWorkspace(firstValid);
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Current workspace is not valid due to possible folder delete/rename/move." + Environment.NewLine + "No valid workspace found. Please create a new workspace.", "NetSim-Workspace error", MessageBoxButton.OK, MessageBoxImage.Error);
                        // Clears the saved current workspace from both stores so a later lookup
                        // finds no current name.
                        UserSettings.Remove(UserSettingsKey.CurrentWorkspaceKey);
                        UserSettings.Remove(UserSettingsKey.CurrentWorkspacePathKey);
                        RunTimeSettings.Remove(UserSettingsKey.CurrentWorkspaceKey, out _);
                        RunTimeSettings.Remove(UserSettingsKey.CurrentWorkspacePathKey, out _);
                    }
                    ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.WorkspaceListPanel);
                    return;
                }
                SetCurrentWorkspace(info);
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).SetTabItem(MainWindowTabName.WorkspaceListPanel);
            }
        }

        /// <summary>
        /// Returns the first entry flagged IsCurrentWorkspace, or null if the collection is not
        /// created yet or no entry is flagged.
        /// </summary>
        private WorkspaceInfo GetCurrentWorkspace()
        {
            if (WorkspaceInfos == null)
            {
                return null;
            }
            foreach (var info in WorkspaceInfos)
            {
                if (info.IsCurrentWorkspace)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// The order matters. The object is registered and the collection is filled from the XML
        /// first. Each entry then gets its parent, validity and size before
        /// SetFirstCurrentWorkspace reads IsWorkspaceValid. SelectedWorkspace is set last, from
        /// whatever entry ended up flagged.
        /// </summary>
        public WorkspaceList()
        {
            RunTimeSettings.Add(NetSimConstant.WorkspaceList, this);
            WorkspaceInfos = new ObservableCollection<WorkspaceInfo>();
            WorkspaceXmlObj = new WorkspaceXml();
            WorkspaceXmlObj.ReadWorkspaceXml(WorkspaceInfos);
            foreach (var info in WorkspaceInfos)
            {
                info.MyParentList = this;
                info.IsWorkspaceValid = ValidateWorkspace(info);
                UpdateDirSize(info);
            }
            SetFirstCurrentWorkspace();
            SelectedWorkspace = GetCurrentWorkspace();

        }
        #endregion
        #region Public_methods   
        /// <summary>
        /// A linear, exact, case-sensitive search. When names repeat, the first match wins.
        /// </summary>
        private WorkspaceInfo FindWorkspaceInfo(string name)
        {
            if(WorkspaceInfos == null)
            {
                return null;
            }
            foreach (var info in WorkspaceInfos)
            {
                if (info.WorkspaceName == name)
                {
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns 0 while the collection does not exist.
        /// </summary>
        public int Count()
        {
            if(WorkspaceInfos ==  null)
            {
                return 0;
            }
            return WorkspaceInfos.Count;
        }
        /// <summary>
        /// Creates the target folder, which does nothing if it already exists. It copies bin_x64
        /// when the "Platform" setting is exactly "64" and bin_x86 otherwise, then copies src from
        /// one level above baseDirectory if that folder exists. Both paths are concatenated
        /// directly, so each must end with a separator: a base of "D:\base\" reads
        /// "D:\base\bin_x64" and "D:\base\..\src".
        /// </summary>
        private void CreateWorkspaceFolderAndCopyFile(string path, string baseDirectory, BackgroundWorker worker = null)
        {
            try
            {
                Directory.CreateDirectory(path);
                if (UserSettings.Get("Platform") == "64")
                {
                    Utility.CopyFilesRecursively(baseDirectory + "bin_x64", path + "bin_x64", worker);
                }
                else
                {
                    Utility.CopyFilesRecursively(baseDirectory + "bin_x86", path + "bin_x86", worker);
                }
                // copy src folder from Baseline.
                if (Directory.Exists(baseDirectory + "..\\src"))
                {
                    Utility.CopyFilesRecursively(baseDirectory + "..\\src", path + "src", worker);
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown and swallowed, so callers go on to register and size the
                // workspace as if the copy had succeeded.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// The job body for CreateWorkspace. The argument list order is path, name, description,
        /// type, the same order CreateWorkspace builds.
        /// </summary>
        private void CreateNewWorkspace(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            worker.ReportProgress(0, "Creating a new workspace");
            var argList = e.Argument as List<object>;
            var path = (string)argList[0];
            var baseDir = UserSettings.Get("BaseDirectory");
            var name = (string)argList[1];
            // Trimming happens here, after ValidateWorkspaceCreation checked the name as it was
            // passed.
            name = name.Trim();
            var description = (string)argList[2];
            var type = (string)argList[3];
            var element = new XElement("WORKSPACE");
            element.Add(new XElement("NAME", name));
            // The path must already end with a separator because the name is appended directly.
            // For example, path "D:\ws\" with name "A" stores "D:\ws\A" in the XML, while
            // WorkspacePath below becomes "D:\ws\A\".
            element.Add(new XElement("PATH", path + name));
            element.Add(new XElement("TYPE", type));
            element.Add(new XElement("DESCRIPTION", description));
            element.Add(new XElement("DATECREATED", Utility.CurrentTime));
            element.Add(new XElement("LASTUSED", Utility.CurrentTime));

            // The registry entry is written before the folder exists or any file is copied.
            WorkspaceXmlObj.AddWorkspaceInfoToXml(element);

            WorkspaceInfo info = new WorkspaceInfo()
            {
                IsCurrentWorkspace = true,
                WorkspaceName = name,
                WorkspacePath = path + name + Path.DirectorySeparatorChar,
                WorkspaceType = type,
                Description = description,
                IsWorkspaceValid = true,
                DateLastUsed = Utility.CurrentTime,
                DateCreated = Utility.CurrentTime,
                MyParentList = this
            };
            // Set before the copy, so CreateWorkspace inserts the entry even when copying failed
            // and only showed a message.
            TempInfo = info;
            CreateWorkspaceFolderAndCopyFile(info.WorkspacePath,baseDir,worker);

            worker.ReportProgress(80, "Calculating workspace size.");
            UpdateDirSize(info);
            worker.ReportProgress(100, "Generating experiment information.");
            ExperimentList.CreateExperimentInfo(info.WorkspacePath,name);
            // Holds the progress dialog open for three seconds after the final progress report.
            System.Threading.Thread.Sleep(3000);
        }

        /// <summary>
        /// Returns the literal "Success" or a user-facing error text. CreateWorkspace compares
        /// against that literal. The checks run in order, and the first failure returns.
        /// </summary>
        public string ValidateWorkspaceCreation(string path, string name)
        {
            if(name == null || name == "")
            {
                return "Workspace name can't be Empty";
            }
            if(path == null || path == "")
            {
                return "Workspace path can't be empty";
            }
            // A limit on the combined character count: for example, a 190-character path with an
            // 11-character name totals 201 and is rejected.
            if(path.Length + name.Length > 200)
            {
                return "Combined workspace path and name length is too long.";
            }
            if (!Utility.IsValidFolderName(name))
            {
                return "Workspace name contains invalid character.";
            }
            // A separator is inserted here, unlike CreateNewWorkspace, which appends the name
            // directly.
            if (Directory.Exists(path + Path.DirectorySeparatorChar + name))
            {
                return "Workspace name already exists in directory/location. Please enter a different name";
            }
            if (WorkspaceInfos != null)
            {
                foreach (var info in WorkspaceInfos)
                {
                    if (info.WorkspaceName == name)
                    {
                        return "Workspace name already exists. Please enter a different name";
                    }
                }
            }
            // Write permission is checked last, only after all name checks pass.
            if (Utility.HasWritePermission(path))
            {
                return "Success";
            }
            return path + ": You do not have permission to save in this directory";
        }

        /// <summary>
        /// Runs CreateNewWorkspace in a modal progress dialog. When it returns, the new entry is
        /// placed at the top of the list and made current by name.
        /// </summary>
        public void CreateWorkspace(string path, string name, string description, string type)
        {
            var err = ValidateWorkspaceCreation(path, name);
            if (err == "Success")
            {
                var argList = new List<object>
                {
                    path,
                    name,
                    description,
                    type
                };
                Window obj = new NetSimProgress(CreateNewWorkspace, argList)
                {
                   Owner = Application.Current.MainWindow
                };
                obj.ShowDialog();
                if (TempInfo != null)
                {
                    // Inserted before the switch, because SetCurrentWorkspace(string) finds the
                    // workspace by looking it up in WorkspaceInfos.
                    WorkspaceInfos.Insert(0, TempInfo);
                    SetCurrentWorkspace(TempInfo.WorkspaceName);
                    // Reassigned so the bound selection follows the new current workspace.
                    SelectedWorkspace = GetCurrentWorkspace();// For updating the Selecteditem of Combobox
                }
                TempInfo = null;
                return;
            }
            MessageBox.Show("Error in creating new workspace: " + err);
        }

        /// <summary>
        /// Switches by name. It returns early when the name equals the runtime current name or is
        /// not in the list. On success the old current entry's flag is cleared before the new one
        /// is set. ExperimentDescription is refreshed whenever the name was found.
        /// </summary>
        public void SetCurrentWorkspace(string name,BackgroundWorker worker =  null)
        {
            var currentWorkspaceName = (string)RunTimeSettings.Get("CurrentWorkspace");
            if (name == currentWorkspaceName)
            {
                return;
            }
            var info = FindWorkspaceInfo(name);
            if(info == null)
            {
                return;
            }
            // A missing folder opens RelocateWorkspace with this list. The entry is looked up
            // again after the dialog closes.
            if (!Directory.Exists(info.WorkspacePath))
            {
                RelocateWorkspace box = new RelocateWorkspace(info, this){Owner = Application.Current.MainWindow};
                box.ShowDialog();
            }
            info = FindWorkspaceInfo(name);
            // ErrorCode comes from the last ValidateWorkspace run. A missing experiment info file
            // is regenerated, and the entry is then treated as valid.
            if(info != null && info.ErrorCode == WorkspaceErrorCode.ExperimentInfoMisssing)
            {
                ExperimentList.CreateExperimentInfo(info.WorkspacePath, name);
                info.IsWorkspaceValid = true;
            }
            if(info != null && info.IsWorkspaceValid)
            {
                // Only a name still present in the list gets its flag cleared, so a removed
                // current workspace is skipped.
                if (currentWorkspaceName != null && FindWorkspaceInfo(currentWorkspaceName)!= null)
                {
                    FindWorkspaceInfo(currentWorkspaceName).IsCurrentWorkspace = false;
                }
                SetCurrentWorkspace(info,worker);
            }
            else if(currentWorkspaceName == null)
            {
                // Reached only when there is no runtime current workspace. In that case the first
                // valid entry is used instead of the requested one.
                info = FindFirstValidWorkspace();
                if(info != null && info.IsWorkspaceValid)
                {
                    SetCurrentWorkspace(info,worker);
                }
            }
            HomeScreen.ExperimentDescription.Refresh(null);
        }

        /// <summary>
        /// Asks for confirmation, and only No aborts. The folder is deleted recursively. A delete
        /// error is shown, but the entry is still removed from the list and the registry.
        /// </summary>
        public void DeleteWorkspace(WorkspaceInfo info)
        {
            if(WorkspaceInfos == null)
            {
                return;
            }
            MessageBoxResult result = MessageBox.Show("Are you sure you want to delete the workspace " + info.WorkspaceName + "?", "NetSim", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }
            bool isCurrent = false;
            if (info.IsCurrentWorkspace)
            {
                isCurrent = true;
            }
            if (Directory.Exists(info.WorkspacePath))
            {
                try
                {
                    Directory.Delete(info.WorkspacePath, true);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error in deleting workspace. " + e.Message);
                }
            }
            // Removing before the switch keeps WorkspaceInfos[0] from being the deleted entry.
            WorkspaceInfos.Remove(info);
            WorkspaceXmlObj.DeleteWorkspaceInfoFromXml(info.WorkspaceName);
            // The runtime setting still holds the deleted name, so the switch to the first
            // remaining entry goes ahead. Its lookup of the old name finds nothing to clear.
            if (isCurrent && WorkspaceInfos.Count != 0)
            {
                SetCurrentWorkspace(WorkspaceInfos[0].WorkspaceName);
                SelectedWorkspace = GetCurrentWorkspace(); // For updating combobox selected workspace
            }
            // An emptied list triggers creation of a default workspace.
            if (WorkspaceInfos.Count == 0)
            {
                WorkSpaceListView.CallDefaultWorkspaceCreation();
            }
        }
     
        /// <summary>
        /// Re-runs validation for one listed workspace. The name must be present in the list. The
        /// size is refreshed only when the workspace is valid.
        /// </summary>
        public void ValidateWorkspace(string name)
        {
            var info = FindWorkspaceInfo(name);
            info.IsWorkspaceValid = ValidateWorkspace(info);
            if (info.IsWorkspaceValid)
            {
                UpdateDirSize(info);
            }
        }
        /// <summary>
        /// Returns false silently for an empty name and for a combined length over 200. Invalid
        /// characters and duplicate names also show an error box.
        /// </summary>
        public bool IsWorkspaceNameValid(string name, string path)
        {
            if (name == "")
            {
                return false;
            }
            if (!Utility.IsValidFolderName(name))
            {
                MessageBox.Show(name + " contains invalid character.", "NetSim - Workspace rename error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (!ValidateNewWSName(name))
            {
                MessageBox.Show(name + " is already exists", "NetSim - workspace rename error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if(path.Length + name.Length > 200)
            {
                return false;
            }
            foreach (var info in WorkspaceInfos)
            {
                if (info.WorkspaceName == name)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True when no listed workspace has exactly this name. The match is case-sensitive.
        /// </summary>
        public bool ValidateNewWSName(string newName)
        {
            foreach (var info in WorkspaceInfos)
            {
                if (info.WorkspaceName == newName)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// info.WorkspaceName already holds the new name, and oldName is the registry key to
        /// update. The registry XML is updated before the folder is moved.
        /// </summary>
        public void RenameWorkspace(WorkspaceInfo info, string oldName)
        {
            if (info.WorkspaceName == oldName)
            {
                return;
            }
            WorkspaceXmlObj.UpdatePropertyInXml(oldName, "NAME", info.WorkspaceName);

            var path = info.WorkspacePath;
            // Directory.GetParent on "D:\ws\A\" returns "D:\ws\A", so this strips the trailing
            // separator. The next GetParent then yields "D:\ws", and newpath becomes "D:\ws\B".
            if (path.EndsWith(Path.DirectorySeparatorChar))
                path = Directory.GetParent(path).FullName;
            var newpath = Directory.GetParent(path).FullName + Path.DirectorySeparatorChar.ToString() + info.WorkspaceName;
            Directory.Move(path,newpath);
            // The stored path has no trailing separator after a rename.
            info.WorkspacePath = newpath;
            //Updating experimentinfo file
            foreach (var file in Directory.GetFiles(newpath, NetSimConstant.ExperimentInfoFileName, SearchOption.AllDirectories))
            {
                XDocument doc = XDocument.Load(file);
                // Every experiment info file under the renamed folder gets its first
                // NETSIM_EXPERIMENTS element's NAME attribute set to the new name.
                doc.Descendants("NETSIM_EXPERIMENTS").First().Attribute("NAME").Value = info.WorkspaceName;
                doc.Save(file);
            }
        }

        /// <summary>
        /// An import from an exported archive, run on the progress worker thread. expFileName is
        /// the archive, and the workspace folder is path + name with a trailing separator, added
        /// when path lacks one.
        /// </summary>
        public void CreateNewWorkspaceBasedOnExpFile(BackgroundWorker worker, string expFileName, string name, string path,bool isSrcIncluded)
        {
            if (!path.EndsWith(Path.DirectorySeparatorChar))
            {
                path += Path.DirectorySeparatorChar.ToString();
            }
            var newpath = path + name + Path.DirectorySeparatorChar.ToString();
            worker.ReportProgress(0, "New workspace directory - " + newpath);
            Directory.CreateDirectory(newpath);
            worker.ReportProgress(0, "Extracting experiments to workspace. This may take a while.");
            // Extracts into the freshly created folder.
            ZipFile.ExtractToDirectory(expFileName, newpath);
            // File.Delete does not throw when the file is absent, so archives without this file
            // pass.
            File.Delete(newpath + "ExportInformation.txt"); // Deletes text file when src and experiments is exported.
            // Without bundled source, any bin_x64, bin_x86 or src folders that came with the
            // archive are removed, then replaced by fresh copies from the base directory.
            if (!isSrcIncluded)
            {
                if (Directory.Exists(newpath + "src"))
                    Directory.Delete(newpath + "src", true);
                if (Directory.Exists(newpath + "bin_x64"))
                    Directory.Delete(newpath + "bin_x64", true);
                if (Directory.Exists(newpath + "bin_x86"))
                    Directory.Delete(newpath + "bin_x86", true);
                worker.ReportProgress(10, "Copying binaries and source code from NetSim installation directory.");

                CreateWorkspaceFolderAndCopyFile(newpath,UserSettings.Get("BaseDirectory"), null);
            }
            worker.ReportProgress(50, "Updating workspace information.");
            var element = new XElement("WORKSPACE");
            element.Add(new XElement("NAME", name));
            element.Add(new XElement("PATH", newpath));
            element.Add(new XElement("TYPE", "Imported"));
            element.Add(new XElement("DESCRIPTION", "Enter description here"));
            element.Add(new XElement("DATECREATED", Utility.CurrentTime));
            element.Add(new XElement("LASTUSED", Utility.CurrentTime));
            // The registry entry is written only after the files are in place.
            WorkspaceXmlObj.AddWorkspaceInfoToXml(element);
            WorkspaceInfo info = new WorkspaceInfo()
            {
                IsCurrentWorkspace = true,
                WorkspaceName = name,
                WorkspacePath = newpath,
                WorkspaceType = "Imported",
                Description = "Enter description here",
                IsWorkspaceValid = true,
                DateLastUsed = Utility.CurrentTime,
                DateCreated = Utility.CurrentTime,
                MyParentList = this
            };
            // The collection is bound to the UI, so it is changed on the dispatcher thread while
            // this method runs on the worker thread. Invoke waits for the add, so the lookup in
            // SetCurrentWorkspace below finds the new workspace.
            Application.Current.Dispatcher.Invoke(new Action(() => WorkspaceInfos.Add(info)));
            // Sized after the add so the displayed entry gets its size value.
            UpdateDirSize(info);
            worker.ReportProgress(100, "Setting current workspace as " +  name);
            // Passing the worker lets SetCurrentWorkspace(info, worker) reuse it when a progress
            // window is already open, instead of opening a second dialog.
            SetCurrentWorkspace(name,worker);
        }
        /// <summary>
        /// Resets the attributes of the folder and every entry below it to Normal so read-only
        /// files do not block the recursive delete. Any error is shown and swallowed.
        /// </summary>
        public void DeleteSrcFolder(string path)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                dir.Attributes = FileAttributes.Normal;
                foreach(var fsi in dir.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    fsi.Attributes = FileAttributes.Normal;
                }

                dir.Delete(true); 
            }
            catch (Exception ex)
            {
                
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Deletes every experiment info file below path. A failure on one file is shown and the
        /// loop continues with the rest.
        /// </summary>
        private void DeleteExperimentInfo(string path)
        {
            if (!path.EndsWith(Path.DirectorySeparatorChar))
                path = path + Path.DirectorySeparatorChar.ToString();
            foreach (var file in Directory.GetFiles(path, NetSimConstant.ExperimentInfoFileName, SearchOption.AllDirectories))
            {
                try
                {
                    if (File.Exists(file))
                        File.Delete(file);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// An import from a folder. expFileName is the source directory. When the source already
        /// equals path + name, as with path "D:\ws", name "A" and source "D:\ws\A", the folder is
        /// used in place and nothing is copied.
        /// </summary>
        public void ImportNewWorkspaceFromFolder(BackgroundWorker worker, string expFileName, string name, string path, bool isSrcIncluded)
        {
            if (!path.EndsWith(Path.DirectorySeparatorChar))
            {
                path += Path.DirectorySeparatorChar.ToString();
            }
            var newpath = path + name + Path.DirectorySeparatorChar.ToString();
            if (expFileName == path + name)
            {
                worker.ReportProgress(10, "Workspace directory already exists. Using the same directory.");
            }
            else
            {
                worker.ReportProgress(0, "New workspace directory - " + newpath);
                Directory.CreateDirectory(newpath);
                worker.ReportProgress(0, "Copying experiments to workspace. This may take a while.");
                Utility.CopyFilesRecursively(expFileName, newpath, worker);
            }
            // Without bundled source, the src folder (with its attributes reset first), bin_x64,
            // bin_x86 and bin are all removed, then fresh copies come from the base directory.
            if (!isSrcIncluded)
            {
                if (Directory.Exists(newpath + "src"))
                    DeleteSrcFolder(newpath + "src");
                if (Directory.Exists(newpath + "bin_x64"))
                    Directory.Delete(newpath + "bin_x64", true);
                if (Directory.Exists(newpath + "bin_x86"))
                    Directory.Delete(newpath + "bin_x86", true);
                if (Directory.Exists(newpath + "bin"))
                    Directory.Delete(newpath + "bin", true);
                worker.ReportProgress(10, "Copying binaries and source code from NetSim installation directory.");

                CreateWorkspaceFolderAndCopyFile(newpath,UserSettings.Get("BaseDirectory"), null);
            }
            else //If source is exported with bin_x64 folder in bin folder same bin folder will be exported.
            {
                // With bundled source, bin\bin_x64 and bin\bin_x86 are moved up to the workspace
                // root unless a folder of that name is already there. The bin folder is then
                // deleted with whatever remains in it.
                if (Directory.Exists(newpath + "bin"))
                {
                    
                    if (!Directory.Exists(newpath + "bin_x64") && Directory.Exists(newpath + "bin" + Path.DirectorySeparatorChar.ToString() + "bin_x64"))
                    {
                        Directory.Move(newpath + "bin" + Path.DirectorySeparatorChar.ToString() + "bin_x64", newpath + "bin_x64");
                    }
                    if(!Directory.Exists(newpath + "bin_x86") && Directory.Exists(newpath + "bin" + Path.DirectorySeparatorChar.ToString() + "bin_x86"))
                    {
                        Directory.Move(newpath + "bin" + Path.DirectorySeparatorChar.ToString() + "bin_x86", newpath + "bin_x86");
                    }
                    Directory.Delete(newpath + "bin", true);
                }
               
            }
            worker.ReportProgress(50, "Updating workspace information.");
            var element = new XElement("WORKSPACE");
            element.Add(new XElement("NAME", name));
            element.Add(new XElement("PATH", newpath));
            element.Add(new XElement("TYPE", "Imported"));
            element.Add(new XElement("DESCRIPTION", "Enter description here"));
            element.Add(new XElement("DATECREATED", Utility.CurrentTime));
            element.Add(new XElement("LASTUSED", Utility.CurrentTime));
            WorkspaceXmlObj.AddWorkspaceInfoToXml(element);
            WorkspaceInfo info = new WorkspaceInfo()
            {
                IsCurrentWorkspace = true,
                WorkspaceName = name,
                WorkspacePath = newpath,
                WorkspaceType = "Imported",
                Description = "Enter description here",
                IsWorkspaceValid = true,
                DateLastUsed = Utility.CurrentTime,
                DateCreated = Utility.CurrentTime,
                MyParentList = this
            };
            // Invoke waits for the add on the dispatcher thread, so the lookup by name in
            // SetCurrentWorkspace finds the entry.
            Application.Current.Dispatcher.Invoke(new Action(() => WorkspaceInfos.Add(info)));
            UpdateDirSize(info);
            System.Threading.Thread.Sleep(3000); // halt the progress for a while
            worker.ReportProgress(90, "Updating experiment information.");
            // Old experiment info files from the source are removed first, then regenerated for
            // the new workspace name. DeleteExperimentInfo adds the missing trailing separator to
            // path + name.
            DeleteExperimentInfo(path + name);
            HomeScreen.ExperimentModel.ExperimentInfoGenerator.Generate(path + name, name);
            worker.ReportProgress(100, "Setting current workspace as " + name);
            // Switches to the imported workspace within the same progress run.
            SetCurrentWorkspace(name,worker);

        }
        #endregion
    }
}
