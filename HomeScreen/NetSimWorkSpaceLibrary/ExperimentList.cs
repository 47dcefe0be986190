/*
 * Keeps a workspace's experiment tree in memory and exposes the folder being browsed to WPF
 * bindings. The tree is a map from folder keys to observable collections, each read from that
 * folder's XML index file. The constructor calls ReloadExperimentList, which reads the root index
 * and then every nested folder through AddFolderExperiments and ReadExperimentInfo. It then starts
 * a background worker that fills in directory sizes. Navigation, rename, new folder, delete, drag
 * reorder, drop and cut/paste each change the disk, the current folder's index file and the map
 * together, so CurrentKey, CurrentExperimentPath, Keys and ExperimentInfos must stay in step.
 * Import and reset methods copy or extract files into the workspace, regenerate the indexes and
 * reload the tree.
 */
using GongSolutions.Wpf.DragDrop;
using Microsoft.VisualStudio.PlatformUI;
using NetSimControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Xml.Linq;

namespace NetSimWorkSpaceLibrary
{
    /// <summary>
    /// Serves as the drop handler for the drag-drop library's IDropTarget. It raises
    /// PropertyChanged so bindings pick up a new CurrentExperimentInfos.
    /// </summary>
    public class ExperimentList : IDropTarget, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps a folder key to that folder's entries. The workspace root is ".", and any other
        /// folder is its path relative to the workspace joined by the directory separator, for
        /// example "A\B" for WorkspacePath + "A\B\".
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<ExperimentInfo>> ExperimentInfos;
        private ObservableCollection<ExperimentInfo> _CurrentExperimentInfos;
        /// <summary>
        /// The view binds to this collection. The setter raises the change event only when the
        /// whole collection is replaced; adding or removing items is reported by
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<ExperimentInfo> CurrentExperimentInfos
        {
            get => _CurrentExperimentInfos;
            set
            {
                _CurrentExperimentInfos = value;
                OnPropertyChanged("CurrentExperimentInfos");
            }
        }
        /// <summary>
        /// Holds the map's own collection for the current folder, not a copy, so adding or removing
        /// here changes ExperimentInfos as well.
        /// </summary>
        public ObservableCollection<ExperimentInfo> FullCurrentExperimentInfos { get; set; }
        /// <summary>
        /// Lists every key of ExperimentInfos, root first. The size workers reach the map through
        /// this list, so each key listed must also be present in the map.
        /// </summary>
        private readonly List<string> Keys;
        /// <summary>
        /// Holds entries marked by AddToCutList for a later paste. It is cleared after a paste and
        /// at the start of every delete.
        /// </summary>
        private readonly List<ExperimentInfo> CutExperimentInfo;
        /// <summary>
        /// Absolute path of the folder being shown. The methods that edit XML without a path
        /// argument open the index file found under this path.
        /// </summary>
        public string CurrentExperimentPath { get; private set; }
        public string ErrorMsg { get; set; }
        /// <summary>
        /// WorkspacePath always ends with the directory separator after the constructor runs, so
        /// keys and names are appended to it directly.
        /// </summary>
        private readonly string WorkspacePath, CurrentWorkspaceName;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replaced by a new worker on each reload.
        /// </summary>
        private BackgroundWorker CalculateSizeWorker;
        private DelegateCommand<ExperimentInfo> _deleteCommand;
        /// <summary>
        /// Created on first use and bound to the one-argument DeleteExperiment. That overload asks
        /// for confirmation, and a null parameter deletes the selected items.
        /// </summary>
        public DelegateCommand<ExperimentInfo> DeleteCommand
        {
            get
            {
                return _deleteCommand ??
                    (_deleteCommand = new DelegateCommand<ExperimentInfo>(DeleteExperiment));
            }
        }
        /// <summary>
        /// Depth-first walk of the folder tree. For each folder entry it builds the entry's key
        /// from the parent key, reads the folder's index into a new collection, records the key in
        /// Keys and the map, then recurses into that collection. Example: parent "." with folder
        /// "A" gives "A"; folder "B" inside it gives "A\B". A key that is already in the map makes
        /// Dictionary.Add throw.
        /// </summary>
        private void AddFolderExperiments(ObservableCollection<ExperimentInfo> experimentInfos, string key)
        {
            foreach (ExperimentInfo info in experimentInfos)
            {
                if (info.NetworkType == "Folder")
                {
                    // The root key "." is never used as a prefix, so a first-level key is just the
                    // folder name, the same form Path.GetRelativePath gives in LoadFolder.
                    string tempkey = key == "." ? 
                        info.ExperimentName: 
                        key + Path.DirectorySeparatorChar + info.ExperimentName;
                    Keys.Add(tempkey);
                    info.Key = tempkey;
                    ObservableCollection<ExperimentInfo> temp = new ObservableCollection<ExperimentInfo>();
                    // WorkspacePath ends with a separator, so this concatenation is the folder's
                    // absolute path with a trailing separator.
                    ReadExperimentInfo(WorkspacePath + tempkey + Path.DirectorySeparatorChar, temp, CurrentWorkspaceName);
                    ExperimentInfos.Add(tempkey, temp);
                    AddFolderExperiments(temp, tempkey);
                }
            }
        }
        /// <summary>
        /// Key of the folder being shown, which starts at the root. ReloadExperimentList does not
        /// change it.
        /// </summary>
        private string CurrentKey = ".";
        /// <summary>
        /// Registers this instance in RunTimeSettings under NetSimConstant.ExperimentList before
        /// the first load.
        /// </summary>
        public ExperimentList(string WSPath, string WSName)
        {
            ExperimentInfos = new Dictionary<string, ObservableCollection<ExperimentInfo>>();
            CutExperimentInfo = new List<ExperimentInfo>();
            Keys = new List<string>();
            WorkspacePath = WSPath;
            // All paths in this class are built by string concatenation, so the trailing separator
            // is required here.
            if (!WorkspacePath.EndsWith(Path.DirectorySeparatorChar))
            {
                WorkspacePath += Path.DirectorySeparatorChar;
            }
            CurrentWorkspaceName = WSName;
            RunTimeSettings.Add(NetSimConstant.ExperimentList, this, true);
            ReloadExperimentList(WorkspacePath);
        }
        /// <summary>
        /// Rebuilds the whole tree from disk. The argument only chooses which folder becomes
        /// current; its key is the path with WorkspacePath and the trailing separator removed.
        /// Example: WorkspacePath "C:\W\" and "C:\W\A\B\" give key "A\B". A key that is not in the
        /// map throws KeyNotFoundException at the lookup.
        /// </summary>
        public void ReloadExperimentList(string currentExperimentPath)
        {
            ExperimentInfos.Clear();
            Keys.Clear();
            CurrentExperimentPath = currentExperimentPath;
            Keys.Add(".");
            ObservableCollection<ExperimentInfo> temp = new ObservableCollection<ExperimentInfo>();
            ReadExperimentInfo(WorkspacePath, temp, CurrentWorkspaceName);
            ExperimentInfos.Add(".", temp);
            // The view gets a copy of the root collection, while FullCurrentExperimentInfos keeps
            // the stored one.
            CurrentExperimentInfos = new ObservableCollection<ExperimentInfo>(temp);
            FullCurrentExperimentInfos = temp;
            AddFolderExperiments(temp, ".");

            CalculateSizeWorker = new BackgroundWorker
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = true
            };
            CalculateSizeWorker.DoWork += CalculateSizeWorker_DoWork;
            // The argument is a flat list of every entry in every folder, built here on the
            // calling thread. DoWork only ever sees this list.
            CalculateSizeWorker.RunWorkerAsync(Keys.SelectMany(key => ExperimentInfos[key]).ToList());
            if (WorkspacePath != currentExperimentPath)
            {
                string key = currentExperimentPath.Replace(WorkspacePath, "");
                key = key.EndsWith(Path.DirectorySeparatorChar) ?
                    key.Substring(0, key.Length - 1) : key;
                CurrentExperimentInfos = new ObservableCollection<ExperimentInfo>(ExperimentInfos[key]);
                FullCurrentExperimentInfos = ExperimentInfos[key];
            }
            // Tells the experiment panel model which folder is now current.
            HomeScreen.ExperimentModel.ExperimentPanelModel.SetCurrentFolder(WorkspacePath, CurrentExperimentPath);
        }
        /// <summary>
        /// Adds up the length of every file below the directory, at any depth, and formats the
        /// total in 1000-based units. Examples: 1,500 bytes gives "1.5 KB"; 2,500,000 gives "2.5
        /// MB"; 1000 bytes or fewer, zero included, gives "1 KB". A missing directory leaves
        /// ExperimentSize unchanged and shows "Not found!".
        /// </summary>
        private void UpdateDirSize(ExperimentInfo info)
        {
            if (Directory.Exists(info.ExperimentPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(info.ExperimentPath);
                long size = dirInfo.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                info.ExperimentSize = size;
                // Example: 1,234,567,890 bytes is above 1e9, so it shows "1.23 GB".
                info.ExperimentSizeStr = size > (1000 * 1000 * 1000) ? (size / 1e+9).ToString("0.##") + " GB" :
                 size > (1000 * 1000) ? (size / 1e+6).ToString("0.##") + " MB" : size > 1000 ? (size / 1000.0).ToString("0.##") + " KB" : "1 KB";
            }
            else
            {
                info.ExperimentSizeStr = "Not found!";
            }
        }
        /// <summary>
        /// Serves as the DoWork handler for both the reload worker and UpdateExperimentSize. An
        /// exception thrown by UpdateDirSize ends the loop, and BackgroundWorker then reports it
        /// through RunWorkerCompleted.
        /// </summary>
        private void CalculateSizeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread, so it walks the items listed from Keys and
            // ExperimentInfos on the UI thread when the worker started, which that thread may
            // change meanwhile.
            foreach (ExperimentInfo info in (List<ExperimentInfo>)e.Argument)
            {
                UpdateDirSize(info);
            }
        }
        /// <summary>
        /// Reads one folder's index file into infos. If the file is missing, it writes an empty
        /// index and returns with infos left empty. Each EXPERIMENT element needs NAME, NETWORK and
        /// DATE children, otherwise First() throws. The catch then shows the message and stops
        /// reading, and the entries already inserted stay in infos.
        /// </summary>
        private void ReadExperimentInfo(string path, ObservableCollection<ExperimentInfo> infos, string workspaceName)
        {
            int position = 0;
            if (!File.Exists(path + NetSimConstant.ExperimentInfoFileName))
            {
                CreateExperimentInfo(path, workspaceName);
                return;
            }
            try
            {
                XDocument xml = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);
                var experiments = xml.Root.Descendants("EXPERIMENT");
                foreach (var exp in experiments)
                {
                    ExperimentInfo info = new ExperimentInfo
                    {
                        ExperimentName = exp.Elements("NAME").First().Value,
                        NetworkType = exp.Elements("NETWORK").First().Value,
                        DateModified = exp.Elements("DATE").First().Value,
                        ExperimentSizeStr = "Updating...",
                    };
                    // An entry with an empty name is skipped after a message box, and reading goes
                    // on with the next entry.
                    if (info.ExperimentName == "")
                    {
                        MessageBox.Show("Unknown error occurred in previous NetSim session. This requires the user to open workspace folder and delete all " + NetSimConstant.ExperimentInfoFileName + " files. You can email support@example.com for help in resolving this error");
                        continue;
                    }
                    // A "Folder" entry is treated as an experiment when its directory contains the
                    // configuration file; otherwise it stays a folder that AddFolderExperiments
                    // will walk.
                    if (info.NetworkType == "Folder")
                    {
                        if (File.Exists(path + info.ExperimentName + "\\Configuration.netsim"))
                        {
                            info.IsFolder = false;
                            // Reads GUI_INFORMATION/NETWORK_NAME from the configuration; if either
                            // element is missing, the exception goes to the catch below.
                            string xmlNetworkType =
                                XDocument.Load(path + info.ExperimentName + "\\Configuration.netsim").Root.Element("GUI_INFORMATION").Element("NETWORK_NAME").Value;
                            // The index of the folder being read is the one updated, and the entry
                            // takes the network type, so it is not walked as a folder.
                            UpdatePropertyInXml(info.ExperimentName, "NETWORK", xmlNetworkType, path);
                            info.NetworkType = xmlNetworkType;
                            // The inner index file is removed because the directory is now listed
                            // as an experiment, not as a folder.
                            if (File.Exists(path + info.ExperimentName + "\\" + NetSimConstant.ExperimentInfoFileName))
                            {
                                File.Delete(path + info.ExperimentName + "\\" + NetSimConstant.ExperimentInfoFileName);
                            }
                        }
                        else
                        {
                            info.IsFolder = true;
                        }
                    }

                    // ExperimentPath always ends with a backslash. An experiment's image is the
                    // scenario file inside its own directory, while a folder uses the relative
                    // folder icon.
                    info.ExperimentPath = path + info.ExperimentName + "\\";
                    info.ImageSource = info.IsFolder ? "../Images/Folder.png" :
                        info.ExperimentPath + NetSimConstant.ScenarioFileName;
                    info.Description = File.Exists(info.ExperimentPath + "Description.txt") ?
                        File.ReadAllText(info.ExperimentPath + "Description.txt") : "";
                    // KEYWORDS and HELP_FILE are optional and may appear at any depth under the
                    // entry. The first one found is used, and a missing one gives "".
                    var keywords = exp.Descendants("KEYWORDS").Count() != 0 ?
                        exp.Descendants("KEYWORDS").First() : null;
                    info.Keywords = keywords != null ? keywords.Value : "";
                    var helpFile = exp.Descendants("HELP_FILE").Count() != 0 ?
                        exp.Descendants("HELP_FILE").First() : null;
                    info.HelpFile = helpFile != null ? helpFile.Value : "";
                    // OldExperimentName is the saved name that SaveExperimentInfo and
                    // RenameExperimentAction compare against.
                    info.OldExperimentName = info.ExperimentName;
                    info.IsSelected = false;
                    info.MyParent = this;
                    // Trace for the file order F1, E1, F2, E2 (F = folder, E = experiment). F1
                    // goes in at 0, giving [F1]. E1 goes in at 0, giving [E1, F1]. F2 goes in at
                    // position 1, giving [E1, F2, F1]. E2 goes in at 0, giving [E2, E1, F2, F1].
                    if (info.IsFolder)
                    {
                        infos.Insert(position++, info);
                    }
                    else
                    {
                        infos.Insert(0, info);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while loading or parsing lands here, which is also where the
                // configuration read above fails.
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Removes the first EXPERIMENT with this NAME from the current folder's index file. If no
        /// entry matches, First() throws, the exception is swallowed, and the file is saved
        /// unchanged. The Load is outside the try, so a missing index file throws to the caller.
        /// </summary>
        private void DeleteExperimentFromXml(string name)
        {
            var xml = XDocument.Load(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
            try
            {
                xml.Descendants("NETSIM_EXPERIMENTS").Elements("EXPERIMENT")
                     .Where(X => X.Element("NAME").Value == name)
                     .First().Remove();
            }
            catch (Exception) { }
            xml.Save(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// Sets the child element tagName of the first entry called name. XElement.SetElementValue
        /// creates the child if it is missing. If no entry has that name, First() throws
        /// InvalidOperationException to the caller, and the file is not saved.
        /// </summary>
        public void UpdatePropertyInXml(string name, string tagName, string newValue, string path = null)
        {
            // The index edited is the one under path, by default the current folder's.
            path = path ?? CurrentExperimentPath;
            XDocument xml = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);
            xml.Descendants("NETSIM_EXPERIMENTS").Elements("EXPERIMENT")
                 .Where(X => X.Element("NAME").Value == name)
                 .First().SetElementValue(tagName, newValue);
            xml.Save(path + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// Writes a fresh index file holding only an empty NETSIM_EXPERIMENTS root whose NAME
        /// attribute is workspaceName. It creates the directory first if needed. XmlWriter.Create
        /// with a file path replaces any existing file.
        /// </summary>
        public static void CreateExperimentInfo(string path, string workspaceName)
        {
            string XmlPath = path + NetSimConstant.ExperimentInfoFileName;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            XmlWriter xmlwriter = XmlWriter.Create(XmlPath);
            xmlwriter.WriteStartDocument();
            xmlwriter.WriteStartElement(@"NETSIM_EXPERIMENTS");
            xmlwriter.WriteAttributeString("NAME", workspaceName);
            xmlwriter.WriteEndElement();
            xmlwriter.WriteEndDocument();
            // Closing flushes the writer; until then the file can be left incomplete or locked.
            xmlwriter.Close();
        }
        /// <summary>
        /// Get the observable collection for the key, or null if there is none
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ExperimentInfo> GetExperimentList(string key)
        {
            if (!ExperimentInfos.TryGetValue(key, out ObservableCollection<ExperimentInfo> tmp))
            {
                return null;
            }
            return tmp;
        }
        /// <summary>
        /// Set the ObservableCollection as the current for this
        /// If key matches then well and good if not then it will not show anything
        /// Make sure that all folders main path info is present in the ExperimentInfos
        /// </summary>
        /// <param name="key"></param>
        public void SetCurrentExperimentList(string key)
        {
            var tmp = GetExperimentList(key);
            if (tmp != null)
            {
                // This assigns the stored collection itself, not a copy, and leaves CurrentKey and
                // FullCurrentExperimentInfos as they were. For a key other than "." the path has
                // no trailing separator.
                CurrentExperimentInfos = tmp;
                CurrentExperimentPath = key == "." ?
                    WorkspacePath : WorkspacePath + key;
            }
        }
        /// <summary>
        /// Finds a name not yet used in the shown collection. The first call tries "New Folder";
        /// each clash recurses with the counter plus one. Trace with "New Folder" and "New Folder
        /// (1)" present: "New Folder" matches, so "New Folder (1)" is tried; that matches, so "New
        /// Folder (2)" is tried, and it is returned. Only the shown collection is checked, not the
        /// disk.
        /// </summary>
        public string GetNewFolderName(string name = null, int counter = 0)
        {
            string tmp = name == null ? "New Folder" : "New Folder (" + counter.ToString() + ")";
            foreach (ExperimentInfo info in CurrentExperimentInfos)
            {
                if (info.ExperimentName == tmp)
                {
                    tmp = GetNewFolderName(tmp, ++counter);
                }
            }
            return tmp;
        }
        /// <summary>
        /// Appends a folder entry (NAME, DATE, NETWORK "Folder") to the end of the current folder's
        /// index file.
        /// </summary>
        private void AddNewFolderInfoInXml(string name)
        {
            XDocument xml = XDocument.Load(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
            XElement element = new XElement("EXPERIMENT",
            new XElement("NAME", name),
            new XElement("DATE", Utility.CurrentTime),
            new XElement("NETWORK", "Folder"));
            xml.Root.Add(element);
            xml.Save(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// Creates a folder in the current folder. The order is: add the entry to both collections,
        /// create the directory, write an empty index file inside it, append the entry to the
        /// current index, then register its key with an empty collection. The size is computed here
        /// on the calling thread, not by the worker.
        /// </summary>
        public ExperimentInfo CreateNewFolder()
        {
            ExperimentInfo folderInfo = new ExperimentInfo
            {
                IsFolder = true,
                DateModified = Utility.CurrentTime,
                ExperimentName = GetNewFolderName(),
                NetworkType = "Folder",
                MyParent = this,
            };
            folderInfo.OldExperimentName = folderInfo.ExperimentName;
            // Both collections are updated because the shown one is a copy of the stored one.
            CurrentExperimentInfos.Add(folderInfo);
            FullCurrentExperimentInfos.Add(folderInfo);
            string folderPath = CurrentExperimentPath + folderInfo.ExperimentName;
            Directory.CreateDirectory(folderPath);
            folderInfo.ExperimentPath = folderPath + Path.DirectorySeparatorChar;
            CreateExperimentInfo(folderPath + Path.DirectorySeparatorChar, CurrentWorkspaceName);
            AddNewFolderInfoInXml(folderInfo.ExperimentName);
            folderInfo.Description = File.Exists(folderInfo.ExperimentPath + "Description.txt") ?
                File.ReadAllText(folderInfo.ExperimentPath + "Description.txt") : "";
            // Example: CurrentKey "A" and name "New Folder" give key "A\New Folder".
            string key = CurrentKey == "." ? folderInfo.ExperimentName : CurrentKey + "\\" + folderInfo.ExperimentName;
            Keys.Add(key);
            folderInfo.Key = key;
            ObservableCollection<ExperimentInfo> collection = new ObservableCollection<ExperimentInfo>();
            ExperimentInfos.Add(key, collection);
            UpdateDirSize(folderInfo);
            return folderInfo;
        }
        /// <summary>
        /// Moves CurrentExperimentPath + oldName to CurrentExperimentPath + newName. It returns
        /// true without moving anything when the old directory does not exist. On an exception it
        /// shows the error and returns false.
        /// </summary>
        private bool RenameFolder(string oldName, string newName)
        {
            string oldPath = CurrentExperimentPath + oldName;
            string newPath = CurrentExperimentPath + newName;
            if (Directory.Exists(oldPath))
            {
                try
                {
                    Directory.Move(oldPath, newPath);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Netsim-Experiment rename error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns false when any other entry in the shown collection already has newName. The
        /// comparison uses string ==, so it is ordinal and case-sensitive.
        /// </summary>
        public bool ValidateNewExpName(string newName, ExperimentInfo currentInfo)
        {
            foreach (ExperimentInfo info in CurrentExperimentInfos)
            {
                if (info != currentInfo && info.ExperimentName == newName)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// By this point info.ExperimentName already holds the edited name and OldExperimentName
        /// the saved one. After trimming, an unchanged name returns at once. An empty name, invalid
        /// characters or a duplicate all put the old name back, and the last two also show a
        /// message and set ErrorMsg.
        /// </summary>
        private void RenameExperimentAction(ExperimentInfo info)
        {
            info.ExperimentName = info.ExperimentName.Trim();
            if (info.OldExperimentName == info.ExperimentName)
            {
                return;
            }
            if (info.ExperimentName == "")
            {
                info.ExperimentName = info.OldExperimentName;
                return;
            }
            if (!Utility.IsValidFolderName(info.ExperimentName))
            {
                MessageBox.Show(info.ExperimentName + " contains invalid character.", "NetSim - Experiment rename error", MessageBoxButton.OK, MessageBoxImage.Error);
                info.ExperimentName = info.OldExperimentName;
                ErrorMsg = info.ExperimentName + " contains invalid character.";
                return;
            }
            if (!ValidateNewExpName(info.ExperimentName, info))
            {
                MessageBox.Show(info.ExperimentName + " already exists", "NetSim - Experiment rename error", MessageBoxButton.OK, MessageBoxImage.Error);
                info.ExperimentName = info.OldExperimentName;
                ErrorMsg = info.ExperimentName + " already exists";
                return;
            }
            // Validation passed: the index entry is renamed first, then the directory. When the
            // directory can't be renamed, the index entry and the name are put back.
            ErrorMsg = "";
            UpdatePropertyInXml(info.OldExperimentName, "NAME", info.ExperimentName);
            if (!RenameFolder(info.OldExperimentName, info.ExperimentName))
            {
                UpdatePropertyInXml(info.ExperimentName, "NAME", info.OldExperimentName);
                info.ExperimentName = info.OldExperimentName;
                return;
            }
            // For a folder, its key is moved in Keys and the map. Example: CurrentKey "A" and a
            // rename from "B" to "C" give oldKey "A\B" and newKey "A\C". Keys gets the new key at
            // the end, so Keys changes order.
            if (info.IsFolder)
            {
                string newKey = CurrentKey == "." ? info.ExperimentName :
                    CurrentKey + "\\" + info.ExperimentName;
                string oldKey = CurrentKey == "." ? info.OldExperimentName :
                    CurrentKey + "\\" + info.OldExperimentName;
                Keys.Add(newKey);
                Keys.Remove(oldKey);
                info.Key = newKey;
                ObservableCollection<ExperimentInfo> ExpInfo;
                ExperimentInfos.TryGetValue(oldKey, out ExpInfo);
                ExperimentInfos.Add(newKey, ExpInfo);
                ExperimentInfos.Remove(oldKey);
                // Folders below it were keyed under the old name; their keys, and the keys and
                // paths of every entry below it, follow the new name.
                string oldPath = CurrentExperimentPath + info.OldExperimentName + Path.DirectorySeparatorChar;
                string newPath = CurrentExperimentPath + info.ExperimentName + Path.DirectorySeparatorChar;
                // Keys is changed inside the loop, so the matching keys are copied with ToList
                // first.
                foreach (string key in Keys.Where(k => k.StartsWith(oldKey + Path.DirectorySeparatorChar)).ToList())
                {
                    // Example: key "A\B\D" with oldKey "A\B" and newKey "A\C" becomes "A\C" +
                    // "\D".
                    string movedKey = newKey + key.Substring(oldKey.Length);
                    Keys[Keys.IndexOf(key)] = movedKey;
                    ExperimentInfos.Add(movedKey, ExperimentInfos[key]);
                    ExperimentInfos.Remove(key);
                }
                // Rebases the renamed folder and every folder below it. Example: with oldPath
                // "C:\W\A\B\", child path "C:\W\A\B\D\" becomes "C:\W\A\C\D\". Experiment images
                // are rebuilt from the new path, folders keep their relative icon, and a null Key
                // stays null.
                foreach (string key in Keys.Where(k => k == newKey || k.StartsWith(newKey + Path.DirectorySeparatorChar)))
                {
                    foreach (ExperimentInfo child in ExperimentInfos[key])
                    {
                        child.ExperimentPath = newPath + child.ExperimentPath.Substring(oldPath.Length);
                        child.ImageSource = child.IsFolder ? child.ImageSource : child.ExperimentPath + NetSimConstant.ScenarioFileName;
                        child.Key = child.Key == null ? null : newKey + child.Key.Substring(oldKey.Length);
                    }
                }
            }
            // Directory.GetParent on "C:\W\A\B\" returns "C:\W\A\B" (the same directory without
            // the separator). So a trailing separator needs this first step before the parent can
            // be taken.
            info.ExperimentPath = info.ExperimentPath.EndsWith(Path.DirectorySeparatorChar) ?
                Directory.GetParent(info.ExperimentPath).FullName : info.ExperimentPath;
            // Continuing the trace: the parent of "C:\W\A\B" is "C:\W\A", so the new path becomes
            // "C:\W\A\C\".
            info.ExperimentPath = Directory.GetParent(info.ExperimentPath).FullName + Path.DirectorySeparatorChar
                 + info.ExperimentName + Path.DirectorySeparatorChar;
            info.ImageSource = info.IsFolder ? "../Images/Folder.png" :
                info.ExperimentPath + NetSimConstant.ScenarioFileName;
            // Updating the saved name means the next save compares against the new name.
            info.OldExperimentName = info.ExperimentName;
        }
        public void SaveExperimentInfo(ExperimentInfo info)
        {
            // This compares the names before trimming; RenameExperimentAction then trims and may
            // still find no change.
            if (info.OldExperimentName != info.ExperimentName)
            {
                RenameExperimentAction(info);
            }
        }
        /// <summary>
        /// Goes down into info by appending its name to both CurrentKey and CurrentExperimentPath,
        /// so CurrentExperimentPath must already end with a separator. Example: CurrentKey "A" and
        /// path "C:\W\A\", opening "B", give "A\B" and "C:\W\A\B\". A key not in the map throws
        /// KeyNotFoundException.
        /// </summary>
        public void OpenFolder(ExperimentInfo info)
        {
            if (CurrentKey == ".")
            {
                CurrentKey = info.ExperimentName;
            }
            else
            {
                CurrentKey += $"{Path.DirectorySeparatorChar}{info.ExperimentName}";
            }
            CurrentExperimentInfos = new ObservableCollection<ExperimentInfo>(ExperimentInfos[CurrentKey]);
            FullCurrentExperimentInfos = ExperimentInfos[CurrentKey];
            CurrentExperimentPath += info.ExperimentName + Path.DirectorySeparatorChar;

            HomeScreen.ExperimentModel.ExperimentPanelModel.SetCurrentFolder(WorkspacePath, CurrentExperimentPath);
        }
        /// <summary>
        /// Drops the last segment of CurrentKey: "A\B\C" becomes "A\B", and "A" becomes ".". At the
        /// root it does nothing. The path is then rebuilt from WorkspacePath, not trimmed from the
        /// old path.
        /// </summary>
        public void MoveUp()
        {
            if (CurrentKey == ".")
            {
                return;
            }
            else
            {
                string[] tmp = CurrentKey.Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries);
                if (tmp.Count() == 1)
                {
                    CurrentKey = ".";
                }
                else
                {
                    CurrentKey = "";
                    for (int i = 0; i < tmp.Count() - 1; i++)
                    {
                        if (CurrentKey != "")
                        {
                            CurrentKey += Path.DirectorySeparatorChar;
                        }
                        CurrentKey += tmp[i];
                    }
                }
            }
            CurrentExperimentInfos = new ObservableCollection<ExperimentInfo>(ExperimentInfos[CurrentKey]);
            FullCurrentExperimentInfos = ExperimentInfos[CurrentKey];
            CurrentExperimentPath = CurrentKey == "." ? WorkspacePath :
                WorkspacePath + CurrentKey + Path.DirectorySeparatorChar;
            HomeScreen.ExperimentModel.ExperimentPanelModel.SetCurrentFolder(WorkspacePath, CurrentExperimentPath);
        }
        public void LoadFolder(string path)
        {
            // Path.GetRelativePath gives "." when path is the workspace itself, which matches the
            // root key. Any other result must be a key in the map, or the lookup below throws.
            CurrentKey = Path.GetRelativePath(WorkspacePath, path);
            CurrentExperimentInfos = new ObservableCollection<ExperimentInfo>(ExperimentInfos[CurrentKey]);
            FullCurrentExperimentInfos = ExperimentInfos[CurrentKey];
            CurrentExperimentPath = CurrentKey == "." ? WorkspacePath :
                WorkspacePath + CurrentKey + Path.DirectorySeparatorChar;
            HomeScreen.ExperimentModel.ExperimentPanelModel.SetCurrentFolder(WorkspacePath, CurrentExperimentPath);
        }
        // DRAG AND DROP
        /// <summary>
        /// Used for extracting data in a Drag and drop.When an ExperimentInfo node dropped.
        /// This function will return all selected nodes.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private System.Collections.IEnumerable ExtractData(object data)
        {
            if (data is System.Collections.IEnumerable && !(data is string))
            {
                return (System.Collections.IEnumerable)data;
            }

            return Enumerable.Repeat(data, 1);
        }
        /// <summary>
        /// Returns true when info is one of the dragged entries, compared with ==. DragOver and
        /// Drop use it to refuse dropping a selection onto itself.
        /// </summary>
        private bool IsExperimentInfoInList(List<ExperimentInfo> list, ExperimentInfo info)
        {
            foreach (var item in list)
            {
                if (item == info)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The drag-drop library calls this repeatedly during a drag. When the data holds
        /// experiment entries and the pointer is over an entry, it shows a popup listing the
        /// dragged names and chooses an effect. An entry among the dragged ones gives None; a
        /// folder gives Highlight with Move, to drop into it; search mode gives None; anything else
        /// gives Insert with Move, to reorder. In every other case the popup is closed.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            ExperimentInfo sourceItem = null;
            // Data holding no ExperimentInfo gives an empty list and no source item.
            List<ExperimentInfo> list = ExtractData(dropInfo.Data).OfType<ExperimentInfo>().ToList();
            if (list.Count != 0)
            {
                sourceItem = list[0];
            }

            if (sourceItem != null)
            {
                ExperimentInfo targetItem = dropInfo.TargetItem as ExperimentInfo;
                if (targetItem != null)
                {
                    Popup popup = HomeScreen.ExperimentListView.ExperimentView.DragPopup;
                    TextBlock textBlock = HomeScreen.ExperimentListView.ExperimentView.popup;
                    popup.IsOpen = true;
                    // Places the popup 10 pixels right of and below the drop position.
                    popup.HorizontalOffset = dropInfo.DropPosition.X + 10;
                    popup.VerticalOffset = dropInfo.DropPosition.Y + 10;
                    textBlock.Text = sourceItem.ExperimentName;
                    // Example: dragging E1 and E2 shows "E1, E2".
                    for (int i = 1; i < list.Count; i++)
                    {
                        textBlock.Text = textBlock.Text + ", " + list[i].ExperimentName;
                    }
                    if (IsExperimentInfoInList(list, targetItem))
                    {
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                        dropInfo.Effects = DragDropEffects.None;
                    }
                    else if (targetItem.NetworkType == "Folder")
                    {
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                        dropInfo.Effects = DragDropEffects.Move;
                    }
                    else if (HomeScreen.ExperimentPanel.CurrentPanel.IsSearchEnable)
                    {
                        //This is a search thing
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                        dropInfo.Effects = DragDropEffects.None;
                    }
                    else
                    {
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                        dropInfo.Effects = DragDropEffects.Move;
                    }
                    return;
                }
            }

            HomeScreen.ExperimentListView.ExperimentView.DragPopup.IsOpen = false;
        }
        /// <summary>
        /// Moves the element named by down so it sits right after the element named by top, in the
        /// current folder's index file. If either name is missing, First() throws.
        /// </summary>
        private void XmlMoveExperimentBelow(ExperimentInfo top, ExperimentInfo down)
        {
            XDocument xml = XDocument.Load(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
            var TopExperiment = xml.Root.Elements("EXPERIMENT").Where(x => x.Element("NAME").Value == top.ExperimentName).First();
            var downElement = xml.Root.Elements("EXPERIMENT").Where(x => x.Element("NAME").Value == down.ExperimentName).First();
            //detach
            downElement.Remove();
            TopExperiment.AddAfterSelf(downElement);
            xml.Save(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// The reverse move: the element named by the second argument is removed and put directly
        /// before the element named by the first.
        /// </summary>
        private void XmlMoveExperimentAbove(ExperimentInfo down, ExperimentInfo top)
        {
            XDocument xml = XDocument.Load(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
            var TopExperiment = xml.Root.Elements("EXPERIMENT").Where(x => x.Element("NAME").Value == top.ExperimentName).First();
            var downElement = xml.Root.Elements("EXPERIMENT").Where(x => x.Element("NAME").Value == down.ExperimentName).First();
            //detach
            TopExperiment.Remove();
            downElement.AddBeforeSelf(TopExperiment);
            xml.Save(CurrentExperimentPath + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// Drag and Drop where one experiment after another
        /// </summary>
        /// <param name="list"></param>
        /// <param name="info"></param>
        /// <param name="insertPosition"></param>
        private void ReorderList(List<ExperimentInfo> list, ExperimentInfo info, RelativeInsertPosition insertPosition)
        {
            foreach (var dragged in list)
            {
                if (insertPosition == RelativeInsertPosition.AfterTargetItem ||
                    insertPosition == (RelativeInsertPosition.AfterTargetItem | RelativeInsertPosition.TargetItemCenter)) //below
                {
                    XmlMoveExperimentBelow(info, dragged);
                    // The item is removed before IndexOf, so the target's index is measured after
                    // the removal shifts it.
                    CurrentExperimentInfos.Remove(dragged);
                    int index = CurrentExperimentInfos.IndexOf(info);
                    CurrentExperimentInfos.Insert(index + 1, dragged);
                    FullCurrentExperimentInfos.Remove(dragged);
                    FullCurrentExperimentInfos.Insert(FullCurrentExperimentInfos.IndexOf(info) + 1, dragged);
                    info = dragged;
                }
                else //top
                {
                    XmlMoveExperimentAbove(info, dragged);
                    CurrentExperimentInfos.Remove(dragged);
                    int index = CurrentExperimentInfos.IndexOf(info);
                    CurrentExperimentInfos.Insert(index, dragged);
                    FullCurrentExperimentInfos.Remove(dragged);
                    FullCurrentExperimentInfos.Insert(FullCurrentExperimentInfos.IndexOf(info), dragged);
                }
            }
        }
        /// <summary>
        /// Walks upward from childPath's parent to the drive root and returns true when any of
        /// those ancestors equals parentPath as a Uri. childPath itself is not compared.
        /// </summary>
        private bool IsSubfolder(string parentPath, string childPath)
        {
            var parentUri = new Uri(parentPath);

            var child = new DirectoryInfo(childPath);
            for (var dir = child.Parent; dir != null; dir = dir.Parent)
            {
                if (new Uri(dir.FullName) == parentUri)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns "" when the move may proceed, otherwise an error message. A destination that
        /// already has a directory of the same name is always refused. A folder is also refused
        /// when the combined length is over 200 or when the destination lies inside it; an
        /// experiment is refused when the combined length is over 220. Example: a 190-character
        /// destination and a 15-character name make 205, which is refused for a folder and allowed
        /// for an experiment.
        /// </summary>
        private string ValidateMovement(ExperimentInfo info, string folderPath)
        {
            if (Directory.Exists(folderPath + info.ExperimentName))
            {
                return info.ExperimentName + " already exits in " + folderPath;
            }
            if (info.NetworkType == "Folder")
            {
                if ((folderPath.Length + info.ExperimentName.Length) > 200)
                {
                    return "Combined path length of folder plus experiment is too long.";
                }
                if (IsSubfolder(info.ExperimentPath, folderPath))
                {
                    return "Destination folder already has a folder/experiment with this name.";
                }
            }
            else
            {
                if ((folderPath.Length + info.ExperimentName.Length) > 220)
                {
                    return "Combined path length of folder plus experiment is too long.";
                }
            }
            return "";
        }
        /// <summary>
        /// Moves the entry from the index file of the folder that held it to the destination's
        /// index file. Trace: ExperimentPath "C:\W\A\E\" gives "C:\W\A\E", then "C:\W\A", then
        /// "C:\W\A\", which is the source folder. The element is removed and that file saved, then
        /// the element is appended at the end of the destination's index file.
        /// </summary>
        private void MoveXmlElement(ExperimentInfo info, string folderPath)
        {
            string path = Directory.GetParent(info.ExperimentPath).FullName;
            path = info.ExperimentPath.EndsWith(Path.DirectorySeparatorChar) ?
                Directory.GetParent(path).FullName : path;
            path += Path.DirectorySeparatorChar;
            XDocument RemoveDoc = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);
            var element = RemoveDoc.Root.Elements("EXPERIMENT").Where(x => x.Element("NAME").Value == info.ExperimentName).First();
            element.Remove();
            RemoveDoc.Save(path + NetSimConstant.ExperimentInfoFileName);
            XDocument AddDoc = XDocument.Load(folderPath + NetSimConstant.ExperimentInfoFileName);
            AddDoc.Root.Add(element);
            AddDoc.Save(folderPath + NetSimConstant.ExperimentInfoFileName);
        }
        /// <summary>
        /// Each item is validated, its directory moved, then its index entry moved. An item that
        /// fails shows a message and is skipped, and the rest go on. A moved folder takes its own
        /// index file with it. After the loop, the tree is reloaded from disk and the view
        /// reloaded, keeping the current folder.
        /// </summary>
        private void MoveToFolder(List<ExperimentInfo> list, string folderPath)
        {
            foreach (var info in list)
            {
                string errmsg = ValidateMovement(info, folderPath);
                if (errmsg != "")
                {
                    MessageBox.Show("Error in moving experiment: " + errmsg);
                    continue;
                }
                try
                {
                    // folderPath ends with a separator (a target's ExperimentPath or
                    // CurrentExperimentPath), so the name is appended directly.
                    Directory.Move(info.ExperimentPath, folderPath + info.ExperimentName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    continue;
                }
                MoveXmlElement(info, folderPath);
            }
            ReloadExperimentList(CurrentExperimentPath);
            HomeScreen.ExperimentListView.ReLoadExperimentListView(CurrentExperimentPath);
        }
        //Move to folder
        public void Drop(IDropInfo dropInfo)
        {
            // Builds the list the same way as DragOver. Dropping onto a folder moves the items
            // into it; dropping onto an experiment reorders the current folder.
            List<ExperimentInfo> sourceList = ExtractData(dropInfo.Data).OfType<ExperimentInfo>().ToList();
            ExperimentInfo targetItem = dropInfo.TargetItem as ExperimentInfo;
            HomeScreen.ExperimentListView.ExperimentView.DragPopup.IsOpen = false;
            if (IsExperimentInfoInList(sourceList, targetItem))
            {
                return;
            }
            if (targetItem.NetworkType == "Folder")
            {
                MoveToFolder(sourceList, targetItem.ExperimentPath);
            }
            else
            {
                ReorderList(sourceList, targetItem, dropInfo.InsertPosition);
            }
        }
        // CUT PASTE ON TOP OF FOLDER
        public void ClearCutList()
        {
            CutExperimentInfo.Clear();
        }
        public void AddToCutList(ExperimentInfo experiment)
        {
            CutExperimentInfo.Add(experiment);
        }
        /// <summary>
        /// Checks the whole cut list before anything moves. One invalid item cancels the whole
        /// paste without a message, whereas MoveToFolder would skip only that item and show one.
        /// </summary>
        private bool ValidateCutPaste(string folderPath)
        {
            foreach (var info in CutExperimentInfo)
            {
                string errmsg = ValidateMovement(info, folderPath);
                if (errmsg != "")
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Does nothing when the cut list is empty or fails validation. The list is cleared only
        /// after MoveToFolder has moved the items and reloaded the tree.
        /// </summary>
        public void PasteToFolder(ExperimentInfo folder)
        {
            if (CutExperimentInfo.Count() == 0)
            {
                return;
            }
            if (!ValidateCutPaste(folder.ExperimentPath))
            {
                return;
            }
            MoveToFolder(CutExperimentInfo, folder.ExperimentPath);
            CutExperimentInfo.Clear();
        }
        /// <summary>
        /// Same as PasteToFolder, but the destination is the folder being shown.
        /// </summary>
        public void PasteToCurrentPath()
        {
            if (CutExperimentInfo.Count() == 0)
            {
                return;
            }
            if (!ValidateCutPaste(CurrentExperimentPath))
            {
                return;
            }
            MoveToFolder(CutExperimentInfo, CurrentExperimentPath);
            CutExperimentInfo.Clear();
        }
        //Delete
        /// <summary>
        /// If ExperimentInfo is null then look for selected items in the ExpListControl
        /// </summary>
        /// <param name="info"></param>
        public void DeleteExperiment(ExperimentInfo info)
        {
            DeleteExperiment(info, true);
            // This refresh runs however the deletion ended, including when the user chose No or
            // the directory could not be deleted.
            HomeScreen.ExportExperiment.Refresh();
        }
        /// <summary>
        /// Clears the cut list first. A null info deletes the selected items after a single
        /// confirmation through DeleteMultipleExperiment. Otherwise the user confirms unless isMsg
        /// is false, and the local Delete removes the directory recursively, then the folder's
        /// keys, the entry in the current folder's index file, and the entry in both collections.
        /// If the directory delete fails, a message is shown and nothing else is changed.
        /// </summary>
        public void DeleteExperiment(ExperimentInfo info, bool isMsg)
        {
            ClearCutList();
            bool Delete()
            {
                try
                {
                    Directory.Delete(info.ExperimentPath, true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to delete directory " + ex.Message);
                    return false;
                }
                if (info.IsFolder)
                {
                    if (CurrentKey != ".")
                    {
                        ExperimentInfos.Remove(CurrentKey + Path.DirectorySeparatorChar + info.ExperimentName);
                    }
                    else
                    {
                        ExperimentInfos.Remove(info.ExperimentName);
                    }
                    // Its key and the keys of the folders below it go with it, so the size worker
                    // meets no missing key and a folder made later under the same names gets a
                    // free key.
                    foreach (string key in Keys.Where(k => k == info.Key || k.StartsWith(info.Key + Path.DirectorySeparatorChar)).ToList())
                    {
                        Keys.Remove(key);
                        ExperimentInfos.Remove(key);
                    }
                }
                // The index file edited is the current folder's, so info must be an entry of the
                // folder being shown.
                DeleteExperimentFromXml(info.ExperimentName);
                CurrentExperimentInfos.Remove(info);
                FullCurrentExperimentInfos.Remove(info);
                return true;
            }
            if (info == null)
            {
                var list = new List<ExperimentInfo>();
                // The selected items are copied into a list first, because each deletion removes
                // items from the collection the selection comes from.
                foreach (ExperimentInfo tmpinfo in HomeScreen.ExperimentListView.ExperimentView.ExpListView.SelectedItems)
                {
                    list.Add(tmpinfo);
                }
                DeleteMultipleExperiment(list);
                return;
            }
            MessageBoxResult result = MessageBoxResult.Yes;
            if (isMsg)
            {
                result = MessageBox.Show("Are you sure you want to delete?", "NetSim", MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            if (result == MessageBoxResult.Yes)
            {
                if (!Delete())
                {
                    return;
                }
            }
            // Selection moves to the first item whether or not anything was deleted. An empty list
            // also clears the description panel and its image.
            HomeScreen.ExperimentListView.ExperimentView.ExpListView.SelectedIndex = 0;
            if (HomeScreen.ExperimentListView.ExperimentView.ExpListView.Items.Count == 0)
            {
                HomeScreen.ExperimentDescription.experimentDescription.DataContext = null;
                HomeScreen.ExperimentDescription.experimentDescription.ExpImgInfo.Source = null;
            }
        }
        /// <summary>
        /// Doesn't ask multiple time from user if he wants to delete or not.
        /// Deletes all expeiments directly in the list given. This is also being used by 
        /// ExperimentListView to delete multiple experiments.
        /// </summary>
        public void DeleteMultipleExperiment(List<ExperimentInfo> experiments)
        {
            if (MessageBox.Show("Are you sure you want to delete?", "NetSim", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                foreach (var experiment in experiments)
                {
                    DeleteExperiment(experiment, false);
                }
            }
        }
        /// <summary>
        /// Starts a one-off worker with the same DoWork handler. The snapshot is built here on the
        /// calling thread, so a key in Keys that is missing from the map throws here.
        /// </summary>
        public void UpdateExperimentSize()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += CalculateSizeWorker_DoWork;
            worker.RunWorkerAsync(Keys.SelectMany(key => ExperimentInfos[key]).ToList());
        }
        /// <summary>
        /// Returns "Valid" or a message. Names are checked against the stored collection, so
        /// entries left out of the shown copy still count. Example: a 210-character path with an
        /// 11-character name gives 221, which is over 220 and too long.
        /// </summary>
        public string ValidateNewExperimentName(string name)
        {
            if (name == null || name == "")
            {
                return "Enter experiment name";
            }

            foreach (ExperimentInfo info in FullCurrentExperimentInfos)
            {
                if (info.ExperimentName == name)
                {
                    return "Experiment " + name + " already exists";
                }
            }

            if ((CurrentExperimentPath.Length + name.Length) > 220)
            {
                return "Combined length of experiment path and name is too long";
            }
            return "Valid";
        }
        /// <summary>
        /// Creates an experiment in the current folder from a configuration file. It either copies
        /// the file's whole directory or only that file, saved as Configuration.netsim. It then
        /// writes the description, regenerates the workspace indexes, reloads the tree at the
        /// current folder and reloads the view. The worker is passed to the copy for progress.
        /// </summary>
        public void CreateNewExperimentFromNetSimFile(string name, string path, string description,
            bool isCopyAll, BackgroundWorker worker)
        {
            string scenPath = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
            string expPath = CurrentExperimentPath + name + Path.DirectorySeparatorChar;
            if (isCopyAll)
            {
                Utility.CopyFilesRecursively(scenPath, expPath, worker);
            }
            else
            {
                Directory.CreateDirectory(expPath);
                File.Copy(path, expPath + "Configuration.netsim");
            }
            File.WriteAllText(expPath + "Description.txt", description);
            // Generate runs before the reload, which reads the index files back from disk.
            HomeScreen.ExperimentModel.ExperimentInfoGenerator.Generate(WorkspacePath, CurrentWorkspaceName);
            ReloadExperimentList(CurrentExperimentPath);
            HomeScreen.ExperimentListView.ReLoadExperimentListView(CurrentExperimentPath);
        }
        /// <summary>
        /// Imports an archive into the workspace; the worker must report progress, or
        /// ReportProgress throws InvalidOperationException. In source mode it deletes the workspace
        /// src and bin folders, extracts the whole archive over the workspace and deletes
        /// ExportInformation.txt. Otherwise it extracts entry by entry, skipping source, binary and
        /// export-information entries. If the source-mode deletion fails, it returns without
        /// regenerating.
        /// </summary>
        public void AddNewExperimentFromExpFile(BackgroundWorker worker, string expFileName, bool isSrcImport)
        {
            if (isSrcImport)
            {
                worker.ReportProgress(10, "Deleting old source code and binaries");
                try
                {
                    if (Directory.Exists(WorkspacePath + "src"))
                    {
                        Directory.Delete(WorkspacePath + "src", true);
                    }
                    if (Directory.Exists(WorkspacePath + "bin_x64"))
                    {
                        Directory.Delete(WorkspacePath + "bin_x64", true);
                    }
                    if (Directory.Exists(WorkspacePath + "bin_x86"))
                    {
                        Directory.Delete(WorkspacePath + "bin_x86", true);
                    }
                }
                catch (Exception ex)
                {
                    var resultMsg = ex.Message;
                    resultMsg += Environment.NewLine;
                    resultMsg += "Close conflicting open program (ex - Visual studio) and retry again";
                    worker.ReportProgress(100, resultMsg);
                    // Holds the worker thread 5 s on the error message and 3 s on "Import failed"
                    // before returning.
                    Thread.Sleep(5000);
                    worker.ReportProgress(100, "Import failed");
                    Thread.Sleep(3000);
                    return;
                }
                worker.ReportProgress(20, "Extracting all the experiments to the workspace folder. This may take a while");
                // The third argument allows files already in the workspace to be overwritten.
                ZipFile.ExtractToDirectory(expFileName, WorkspacePath, true);
                // File.Delete does not throw when the file does not exist.
                File.Delete(WorkspacePath + "ExportInformation.txt");
            }
            else
            {
                //Experiment Import
                //Read the Zip and create the structure
                try
                {
                    using (FileStream originalFileStream = new FileStream(expFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // create a ZipArchive object from the stream
                        ZipArchive zipArchive = new ZipArchive(originalFileStream, ZipArchiveMode.Read);
                        // Entries are resolved against the full workspace path, which ends with a
                        // separator. Example: with workspace "C:\W\", an entry "../x.txt" resolves
                        // to "C:\x.txt", which does not start with "C:\W\" and is skipped.
                        string workspaceFullPath = Path.GetFullPath(WorkspacePath);
                        foreach (ZipArchiveEntry entry in zipArchive.Entries)
                        {
                            // A plain experiment import leaves the workspace src, bin and export
                            // information untouched; experiments whose names begin with those
                            // letters are imported.
                            if (entry.FullName.StartsWith("src/") ||
                                    entry.FullName.StartsWith("bin/") || entry.FullName.StartsWith("bin_x64/") || entry.FullName.StartsWith("bin_x86/") ||
                                    entry.FullName == "ExportInformation.txt")
                            {
                                continue;
                            }
                            string path = Path.GetFullPath(Path.Combine(workspaceFullPath, entry.FullName));
                            if (!path.StartsWith(workspaceFullPath, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            // For a directory entry such as "A/B/", the resolved path ends with a
                            // separator, so its parent is "A\B" itself. That folder is created
                            // here.
                            if (!Directory.GetParent(path).Exists)
                            {
                                Directory.GetParent(path).Create();
                            }
                            // A directory entry needs only its folder, made above.
                            if (entry.Name == "")
                            {
                                continue;
                            }
                            // Overwrites a file already at the destination.
                            entry.ExtractToFile(path, true);
                        }
                        originalFileStream.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A failure stops extraction with a message, but the indexes are still
                    // regenerated and the tree reloaded below.
                    MessageBox.Show("Exception in import: " + ex.Message, "NetSim-Import error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            HomeScreen.ExperimentModel.ExperimentInfoGenerator.Generate(WorkspacePath, CurrentWorkspaceName);
            ReloadExperimentList(CurrentExperimentPath);
        }
        /// <summary>
        /// Clears the attributes of the folder and of every file and folder below it before
        /// deleting, because a recursive Directory.Delete fails on read-only files. Errors are
        /// shown, not thrown.
        /// </summary>
        public void DeleteSrcFolder(string path)
        {
            try
            {
                DirectoryInfo diDestination = new DirectoryInfo(path);
                diDestination.Attributes = FileAttributes.Normal;
                foreach (var fsDest in diDestination.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    fsDest.Attributes = FileAttributes.Normal;
                }
                diDestination.Delete(true);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// The folder-based counterpart of AddNewExperimentFromExpFile. Source mode deletes the
        /// workspace src and bin folders and the root index file, copies the folder over the
        /// workspace, then moves bin\bin_x86 and bin\bin_x64 up when no top-level folder of that
        /// name exists. These deletions have no try, so errors go to the worker.
        /// </summary>
        public void AddNewExperimentFromFolder(BackgroundWorker worker, string expFileName, bool isSrcImport)
        {
            if (isSrcImport)
            {
                worker.ReportProgress(10, "Deleting old source code and binaries");
                if (Directory.Exists(WorkspacePath + "src"))
                {
                    Directory.Delete(WorkspacePath + "src", true);
                } 
                if (Directory.Exists(WorkspacePath + "bin_x64"))
                {
                    Directory.Delete(WorkspacePath + "bin_x64", true);
                }
                if (Directory.Exists(WorkspacePath + "bin_x86"))
                {
                    Directory.Delete(WorkspacePath + "bin_x86", true);
                }
                // The root index file is deleted before Generate runs below.
                if (File.Exists(WorkspacePath + NetSimConstant.ExperimentInfoFileName))
                {
                    File.Delete(WorkspacePath + NetSimConstant.ExperimentInfoFileName);
                }
                worker.ReportProgress(20, "Extracting all the experiments to the workspace folder. This may take a while");
                Utility.CopyFilesRecursively(expFileName, WorkspacePath, worker);
                if (Directory.Exists(WorkspacePath + "bin"))
                {
                    if (Directory.Exists(WorkspacePath + "bin" + Path.DirectorySeparatorChar + "bin_x86") &&
                        !Directory.Exists(WorkspacePath + "bin_x86"))
                    {
                        Directory.Move(WorkspacePath + "bin" + Path.DirectorySeparatorChar + "bin_x86",
                            WorkspacePath + "bin_x86");
                    }
                    if (Directory.Exists(WorkspacePath + "bin" + Path.DirectorySeparatorChar + "bin_x64") &&
                        !Directory.Exists(WorkspacePath + "bin_x64"))
                    {
                        Directory.Move(WorkspacePath + "bin" + Path.DirectorySeparatorChar + "bin_x64",
                            WorkspacePath + "bin_x64");
                    }
                }
            }
            else
            {
                //In this case we need to perform a special copy
                if (Directory.Exists(WorkspacePath + "src"))
                {
                    Directory.Move(WorkspacePath + "src", WorkspacePath + "src_copy");
                }
                if (Directory.Exists(WorkspacePath + "bin_x86"))
                {
                    Directory.Move(WorkspacePath + "bin_x86", WorkspacePath + "bin_x86_copy");
                }
                if (Directory.Exists(WorkspacePath + "bin_x64"))
                {
                    Directory.Move(WorkspacePath + "bin_x64", WorkspacePath + "bin_x64_copy");
                }
                worker.ReportProgress(20, "Extracting all the experiments to the workspace folder. This may take a while");
                Utility.CopyFilesRecursively(expFileName, WorkspacePath, worker);
                if (File.Exists(WorkspacePath + NetSimConstant.ExperimentInfoFileName))
                {
                    File.Delete(WorkspacePath + NetSimConstant.ExperimentInfoFileName);
                }
                if (Directory.Exists(WorkspacePath + "src"))
                {
                    // src goes through DeleteSrcFolder, which clears attributes first; the bin
                    // folders are deleted directly.
                    DeleteSrcFolder(WorkspacePath + "src");
                }
                if (Directory.Exists(WorkspacePath + "bin_x64"))
                {
                    Directory.Delete(WorkspacePath + "bin_x64", true);
                }
                if (Directory.Exists(WorkspacePath + "bin_x86"))
                {
                    Directory.Delete(WorkspacePath + "bin_x86", true);
                }
                if (Directory.Exists(WorkspacePath + "src_copy"))
                {
                    Directory.Move(WorkspacePath + "src_copy", WorkspacePath + "src");
                }
                if (Directory.Exists(WorkspacePath + "bin_x86_copy"))
                {
                    Directory.Move(WorkspacePath + "bin_x86_copy", WorkspacePath + "bin_x86");
                }
                if (Directory.Exists(WorkspacePath + "bin_x64_copy"))
                {
                    Directory.Move(WorkspacePath + "bin_x64_copy", WorkspacePath + "bin_x64");
                }
            }
            HomeScreen.ExperimentModel.ExperimentInfoGenerator.Generate(WorkspacePath, CurrentWorkspaceName);
            ReloadExperimentList(CurrentExperimentPath);
        }
        /// <summary>
        /// Will reset the workspace BIN folder by copying it from the installed BIN folder
        /// </summary>
        public void ResetBinary()
        {
            // Shows the progress window as a modal dialog over the main window, with
            // ResetBinaryWorker as its handler.
            var progress = new NetSimProgress(ResetBinaryWorker);
            progress.Owner = Application.Current.MainWindow;
            progress.ShowDialog();
        }

        /// <summary>
        /// Deletes both workspace bin folders, showing any error and carrying on, then copies only
        /// the installed folder for the configured platform. The setting "64" selects bin_x64; any
        /// other value selects bin_x86. BaseDirectory is joined by concatenation, so it must end
        /// with a separator. The 3 s sleep keeps the last status shown before the handler returns.
        /// </summary>
        private void ResetBinaryWorker(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            worker.ReportProgress(0, "Deleting old binaries.");
            if (Directory.Exists(WorkspacePath + "bin_x86"))
            {
                try
                { Directory.Delete(WorkspacePath + "bin_x86", true); }
                catch (Exception x) { MessageBox.Show(x.Message); }
            }
            if (Directory.Exists(WorkspacePath + "bin_x64"))
            {
                try
                { Directory.Delete(WorkspacePath + "bin_x64", true); }
                catch (Exception x) { MessageBox.Show(x.Message); }
            }

            var basedir = UserSettings.Get("BaseDirectory");
            if (UserSettings.Get("Platform") == "64")
            {
                Utility.CopyFilesRecursively(basedir + "bin_x64", WorkspacePath + "bin_x64", worker);
            }
            else
            {
                Utility.CopyFilesRecursively(basedir + "bin_x86", WorkspacePath + "bin_x86", worker);
            }

            worker.ReportProgress(100, "Clearing temporary files.");
            Thread.Sleep(3000);
        }

        /// <summary>
        /// Will reset the workspace SRC folder by copying it from the installed SRC folder
        /// </summary>
        public void ResetCode()
        {
            // Shows the progress window as a modal dialog over the main window, with
            // ResetCodeWorker as its handler.
            var progress = new NetSimProgress(ResetCodeWorker);
            progress.Owner = Application.Current.MainWindow;
            progress.ShowDialog();
        }

        private void ResetCodeWorker(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            worker.ReportProgress(0, "Deleting old source codes.");
            if (Directory.Exists(WorkspacePath + "src"))
            {
                try
                { Directory.Delete(WorkspacePath + "src", true); }
                catch (Exception x) { MessageBox.Show(x.Message); }

            }
            var basedir = UserSettings.Get("BaseDirectory");
            // The installed source is the src sibling of BaseDirectory. Example: "D:\P\bin\" gives
            // "D:\P\bin\..\src", which is D:\P\src.
            string src = string.Format("{0}..{1}src", basedir, Path.DirectorySeparatorChar);
            Utility.CopyFilesRecursively(src, WorkspacePath + "src", worker);

            worker.ReportProgress(100, "Clearing temporary files.");
            Thread.Sleep(3000);
        }
    }
}
