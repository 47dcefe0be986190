/*
 * Backs an export screen where experiments are dragged into a tree, measured and then copied and
 * zipped into one .netsimexp archive. Dropped ExperimentInfo items become Leaf nodes, or Branch
 * nodes for folders whose contents are pulled in recursively, all under the single Root held in
 * Tree. After each batch is added, the byte size of every experiment's file categories is
 * measured, and the totals for the categories ticked in DropDownOptions are rolled up into
 * SelectedSizeStr on each node. Setting the file name or folder reruns validation, whose
 * ErrorMessage drives IsExportEnable. Export builds the file list, creates a staging folder, and
 * then a progress dialog runs CopyFiles to copy, write an info file, zip, and delete the staging
 * folder.
 */
using GongSolutions.Wpf.DragDrop;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;
using System;
using System.Collections;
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
using System.Windows.Documents;

namespace HomeScreen.ExperimentModel
{
    public class ExportExperimentModel : IDropTarget, INotifyPropertyChanged
    {
        public List<DropDownCheckBoxInput> DropDownOptions = null;
        /// <summary>
        /// These indexes are positions in DropDownOptions, and UpdateLeafSizeStr and
        /// GenerateExportedFile read selections by them, so the order of entries built in
        /// InitDropDownList must match these values.
        /// </summary>
        private readonly int ConfigIndex = 0;
        private readonly int MetricsIndex = 1;
        private readonly int AnimationIndex = 2;
        private readonly int PlotIndex = 3;
        private readonly int TraceIndex = 4;
        private readonly int LogIndex = 5;
        private readonly int PcapIndex = 6;
        /// <summary>
        /// Labels for the seven category options; InitDropDownList sets their text and passes each
        /// into its DropDownCheckBoxInput.
        /// </summary>
        private readonly TextBlock ConfigurationTextBlock = new TextBlock();
        private readonly TextBlock AnimationTextBlock = new TextBlock();
        private readonly TextBlock PcapTextBlock = new TextBlock();
        private readonly TextBlock MetricsTextBlock = new TextBlock();
        private readonly TextBlock LogTextBlock = new TextBlock();
        private readonly TextBlock TraceTextBlock = new TextBlock();
        private readonly TextBlock PlotTextBlock = new TextBlock();
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static ExportExperimentModel Current { get; private set; }
        public ObservableCollection<Branch> Tree { get; set; }
        /// <summary>
        /// Root is the only top-level node in Tree; every added experiment and folder ends up
        /// somewhere below it.
        /// </summary>
        public Branch Root { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ExportExperimentModel()
        {
            Current = this;
            InitDropDownList();
            Tree = new ObservableCollection<Branch>();
            Root = new Branch
            {
                Name = "Exported Experiment and folders",
                IsFolder = true
            };
            Tree.Add(Root);
            // Export stays disabled until a name and a folder are given.
            ValidateBrowse();
        }
        /// <summary>
        /// The duplicate check searches the whole tree from Root, not just the target branch, so an
        /// experiment already shown anywhere is not added a second time.
        /// </summary>
        private void AddExperiment(Branch branch, ExperimentInfo info)
        {
            if (IsExperimentInfoInList(info))
            {
                return;
            }

            Leaf leaf = new Leaf
            {
                Name = info.ExperimentName,
                Experiment = info,
                IsFolder = false
            };
            branch.Leaves.Add(leaf);
        }
        /// <summary>
        /// A folder with a null Key is skipped entirely, because its contents could not be looked
        /// up.
        /// </summary>
        private void AddFolderExperiment(Branch branch, ExperimentInfo folder)
        {
            if (IsExperimentInfoInList(folder) || folder.Key == null)
            {
                return;
            }

            Branch newBranch = new Branch
            {
                Name = folder.ExperimentName,
                Experiment = folder,
                IsFolder = true
            };
            branch.Branches.Add(newBranch);

            // The folder's children are fetched from its owner and fed back through
            // AddExperimentFromList, so nested folders recurse to any depth; each nested call also
            // recomputes sizes for the whole tree from Root.
            var list = folder.MyParent.GetExperimentList(folder.Key);
            AddExperimentFromList(new List<ExperimentInfo>(list), newBranch);
        }
        /// <summary>
        /// Measures each file category across the experiment folder and all its subfolders, and
        /// gives whatever is left over to configuration.
        /// </summary>
        private void CalculateLeafSize(Leaf leaf)
        {
            DirectoryInfo root = new DirectoryInfo(leaf.Experiment.ExperimentPath);
            long totalsize = root.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
            leaf.AnimationSize = root.EnumerateFiles("Animation*", SearchOption.AllDirectories).Sum(file => file.Length);
            leaf.MetricsSize = root.EnumerateFiles("Metrics.xml", SearchOption.AllDirectories).Sum(file => file.Length);
            leaf.PcapSize = root.EnumerateFiles("*.pcap*", SearchOption.AllDirectories).Sum(file => file.Length);
            leaf.PlotSize = root.EnumerateFiles("Plot*", SearchOption.AllDirectories).Sum(file => file.Length);
            leaf.TraceSize = root.EnumerateFiles("*Trace*", SearchOption.AllDirectories).Sum(file => file.Length);
            // The log folder path is formed by appending "log" directly to ExperimentPath with no
            // separator added; when that folder is missing the log size is zero.
            root = new DirectoryInfo(leaf.Experiment.ExperimentPath + "log");
            leaf.LogSize = root.Exists ? root.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length) : 0;
            // Configuration is the remainder. For example, a total of 1000 bytes with Animation
            // 200, Metrics 50, Pcap 300, Plot 0, Log 100 and Trace 150 leaves 200 bytes for
            // configuration.
            leaf.ConfigurationSize = totalsize - leaf.AnimationSize - leaf.MetricsSize - leaf.PcapSize
                                        - leaf.PlotSize - leaf.LogSize - leaf.TraceSize;
        }
        /// <summary>
        /// Returns 0 unless source is included; otherwise it sums every file under the workspace's
        /// src, bin_x64, bin_x86 and Icons folders, skipping any that do not exist.
        /// </summary>
        private long CalculateSrcFolderSize()
        {
            long size = 0;
            if(IsSrcIncluded)
            {
                string workspacepath = (string)RunTimeSettings.Get("CurrentWorkspacePath");
                DirectoryInfo srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "src");
                if (srcPath.Exists)
                {
                    size += srcPath.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                }

                srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "bin_x64");
                if(srcPath.Exists)
                {
                    size += srcPath.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                }

                srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "bin_x86");
                if(srcPath.Exists)
                {
                    size += srcPath.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                }

                srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "Icons");
                if(srcPath.Exists)
                {
                    size += srcPath.EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                }
            }
            return size;
        }
        /// <summary>
        /// Only refreshes the raw per-category byte counts stored on the leaves; UpdateSizeStr must
        /// run afterwards for the displayed totals to change.
        /// </summary>
        public void CalculateSize(Branch branch = null)
        {
            if (branch == null)
            {
                branch = Root;
            }

            foreach (Leaf leaf in branch.Leaves)
            {
                CalculateLeafSize(leaf);
            }

            foreach (Branch sub_branch in branch.Branches)
            {
                CalculateSize(sub_branch);
            }
        }
        /// <summary>
        /// Adds up only the categories whose option is ticked, using the counts cached by
        /// CalculateLeafSize, and stores the formatted total on the leaf.
        /// </summary>
        private long UpdateLeafSizeStr(Leaf leaf)
        {
            long size = 0;

            if (DropDownOptions[ConfigIndex].IsSelected)
            {
                size += leaf.ConfigurationSize;
            }
            if (DropDownOptions[MetricsIndex].IsSelected)
            {
                size += leaf.MetricsSize;
            }
            if (DropDownOptions[AnimationIndex].IsSelected)
            {
                size += leaf.AnimationSize;
            }
            if (DropDownOptions[PlotIndex].IsSelected)
            {
                size += leaf.PlotSize;
            }
            if (DropDownOptions[TraceIndex].IsSelected)
            {
                size += leaf.TraceSize;
            }
            if (DropDownOptions[LogIndex].IsSelected)
            {
                size += leaf.LogSize;
            }
            if (DropDownOptions[PcapIndex].IsSelected)
            {
                size += leaf.PcapSize;
            }
            leaf.SelectedSizeStr = Utility.GetFileSizeInString(size);
            return size;
        }
        /// <summary>
        /// Rolls selected sizes up the tree: a branch's total is its leaves plus its sub-branches.
        /// For example, a Root with a 2 MB leaf and a folder holding two 1 MB leaves shows 4 MB,
        /// plus the source folders when IsSrcIncluded is set.
        /// </summary>
        public long UpdateSizeStr(Branch branch = null)
        {
            if (branch == null)
            {
                branch = Root;
            }

            long size = 0;
            foreach (Leaf leaf in branch.Leaves)
            {
                size += UpdateLeafSizeStr(leaf);
            }

            foreach (Branch sub_branch in branch.Branches)
            {
                size += UpdateSizeStr(sub_branch);
            }

            // The source folder size belongs to the export as a whole, so it is added only once,
            // at Root.
            if(branch == Root)
            {
                size += CalculateSrcFolderSize();
            }
            branch.SelectedSizeStr = Utility.GetFileSizeInString(size);
            return size;
        }
        /// <summary>
        /// A null list does nothing, and a null branch means Root. Each item is skipped if it is
        /// already under the target branch, and AddExperiment and AddFolderExperiment then check
        /// the whole tree again.
        /// </summary>
        public void AddExperimentFromList(List<ExperimentInfo> experiments, Branch branch = null)
        {
            if (experiments == null) return;

            if (branch == null)
                branch = Root;

            foreach (ExperimentInfo info in experiments)
            {
                if (IsExperimentInfoInList(info, branch)) continue;

                // Entries whose NetworkType is "Folder" become branches and have their contents
                // pulled in; all other entries become leaves.
                if (info.NetworkType == "Folder")
                {
                    AddFolderExperiment(branch, info);
                }
                else
                {
                    AddExperiment(branch, info);
                }
            }
            // Both passes run over the whole tree from Root, not just the branch that changed, so
            // totals stay consistent after every addition.
            CalculateSize();
            UpdateSizeStr();
        }
        /// <summary>
        /// A string is excluded from the IEnumerable test because it would otherwise be split into
        /// characters; any other single object is wrapped as a one-item sequence.
        /// </summary>
        private IEnumerable ExtractData(object data)
        {
            if (data is IEnumerable enumerable && !(data is string))
            {
                return enumerable;
            }

            return Enumerable.Repeat(data, 1);
        }
        /// <summary>
        /// The move effect, which allows a drop, is offered only when the dragged data holds at
        /// least one ExperimentInfo and the pointer is not over an existing tree item; everything
        /// else is refused.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            ExperimentListView.ExperimentView.DragPopup.IsOpen = false;
            var sourceItem = ExtractData(dropInfo.Data).OfType<ExperimentInfo>().ToList();
            ExperimentInfo info = null;
            if (sourceItem != null && sourceItem.Count > 0)
                info = sourceItem[0];

            if (info == null)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                dropInfo.Effects = System.Windows.DragDropEffects.None;
            }
            else if (dropInfo.TargetItem != null)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = System.Windows.DragDropEffects.None;
            }
            else
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = System.Windows.DragDropEffects.Move;
            }
        }
        /// <summary>
        /// Matches info against leaves and against folder branches, and descends into every
        /// sub-branch, so a match at any depth returns true.
        /// </summary>
        private bool IsExperimentInfoInList(ExperimentInfo info, Branch branch = null)
        {
            if (branch == null)
            {
                branch = Root;
            }

            foreach (Leaf leaf in branch.Leaves)
            {
                if (info == leaf.Experiment)
                {
                    return true;
                }
            }

            foreach (Branch b in branch.Branches)
            {
                if (info == b.Experiment)
                {
                    foreach (Leaf leaf in b.Leaves)
                    {
                        if (info.ExperimentName == leaf.Name)
                        {
                            return true;
                        }
                    }
                    return true;
                }
                if (IsExperimentInfoInList(info, b))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Drop does not check the target item; whatever ExperimentInfo items were dragged are
        /// added under Root.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var sourceItem = ExtractData(dropInfo.Data).OfType<ExperimentInfo>().ToList();
            ExperimentListView.ExperimentView.DragPopup.IsOpen = false;
            List<ExperimentInfo> infoList = new List<ExperimentInfo>();
            foreach (ExperimentInfo sourceData in sourceItem)
            {
                infoList.Add(sourceData);
            }
            AddExperimentFromList(infoList, null);
        }
        /// <summary>
        /// Checks the direct children of parent first and then searches each child's subtree,
        /// returning null when the branch is not found anywhere below Root.
        /// </summary>
        private Branch FindParentBranch(Branch branch, Branch parent = null)
        {
            if (parent == null)
            {
                parent = Root;
            }

            foreach (Branch child in parent.Branches)
            {
                if (branch == child)
                {
                    return parent;
                }
            }

            foreach (Branch child in parent.Branches)
            {
                Branch ret_branch = FindParentBranch(branch, child);
                if (ret_branch != null)
                    return ret_branch;
            }
            return null;
        }
        /// <summary>
        /// Same search as the branch overload, but matches against each branch's leaves; returns
        /// null when the leaf is not in the tree.
        /// </summary>
        private Branch FindParentBranch(Leaf leaf, Branch parent = null)
        {
            if (parent == null)
            {
                parent = Root;
            }

            foreach (Leaf child in parent.Leaves)
            {
                if (leaf == child)
                {
                    return parent;
                }
            }

            foreach (Branch child in parent.Branches)
            {
                Branch branch = FindParentBranch(leaf, child);
                if (branch != null)
                    return branch;
            }
            return null;
        }
        /// <summary>
        /// Deleting Root empties it instead of removing it, so Tree always keeps its single top
        /// node. Any other branch must be in the tree, since a null parent would fail on Remove.
        /// </summary>
        public void DeleteBranch(Branch branch)
        {
            if (branch == Root)
            {
                // The children are copied with ToList because removing items from a collection
                // while enumerating it throws.
                foreach(Branch b in branch.Branches.ToList())
                {
                    DeleteBranch(b);
                }

                foreach (Leaf l in branch.Leaves.ToList())
                {
                    DeleteLeaf(l);
                }
                return;
            }
            Branch parent = FindParentBranch(branch);
            parent.Branches.Remove(branch);
        }
        /// <summary>
        /// The leaf must be in the tree; otherwise FindParentBranch returns null and Remove is
        /// called on null.
        /// </summary>
        public void DeleteLeaf(Leaf leaf)
        {
            Branch branch = FindParentBranch(leaf);
            branch.Leaves.Remove(leaf);
        }
        /// <summary>
        /// Sets the size text directly instead of calling UpdateSizeStr, since the tree is emptied
        /// right after.
        /// </summary>
        public void Clear()
        {
            Root.SelectedSizeStr = "0 kB";
            Root.Branches.Clear();
            Root.Leaves.Clear();
        }
        /// <summary>
        /// Files are matched by FullName, and only the first match is removed for each file.
        /// </summary>
        private void RemoveFromList(List<FileInfo> fileInfos, FileInfo[] files)
        {
            foreach(FileInfo file in files)
            {
                foreach(FileInfo info in fileInfos)
                {
                    if(info.FullName == file.FullName)
                    {
                        fileInfos.Remove(info);
                        // The break leaves the inner foreach right after Remove, since continuing
                        // to enumerate a list that has just been changed throws.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Starts from the top-level files of the experiment folder and drops the unticked
        /// Animation, Plot, Pcap and Trace categories. Configuration and metrics files stay
        /// regardless of their options, and log files are added only when Log is ticked.
        /// </summary>
        private List<FileInfo> GenerateExportedFile(Leaf leaf)
        {
            DirectoryInfo root = new DirectoryInfo(leaf.Experiment.ExperimentPath);
            List<FileInfo> fileInfos = new List<FileInfo>(root.GetFiles());
            if(!DropDownOptions[AnimationIndex].IsSelected)
            {
                FileInfo[] files = root.GetFiles("Animation*");
                RemoveFromList(fileInfos, files);
            }
            if(!DropDownOptions[PlotIndex].IsSelected)
            {
                FileInfo[] files = root.GetFiles("Plot*");
                RemoveFromList(fileInfos, files);
            }
            if(!DropDownOptions[PcapIndex].IsSelected)
            {
                FileInfo[] files = root.GetFiles("*.pcap*");
                RemoveFromList(fileInfos, files);
            }
            if(!DropDownOptions[TraceIndex].IsSelected)
            {
                FileInfo[] files = root.GetFiles("*Trace*");
                RemoveFromList(fileInfos, files);
            }
            if(DropDownOptions[LogIndex].IsSelected)
            {
                DirectoryInfo logRoot = new DirectoryInfo(leaf.Experiment.ExperimentPath + "log");
                if(logRoot.Exists)
                {
                    fileInfos.AddRange(logRoot.GetFiles());
                }
            }
            
            return fileInfos;
        }
        /// <summary>
        /// Collects every file, recursively, from the workspace's src, bin_x64, bin_x86 and Icons
        /// folders that exist.
        /// </summary>
        private List<FileInfo> GenerateSrcFilesInfoForExport()
        {
            string workspacepath = (string)RunTimeSettings.Get("CurrentWorkspacePath");
            List<FileInfo> infos = new List<FileInfo>();
            DirectoryInfo srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "src");
            if (srcPath.Exists)
            {
                infos = infos.Concat(new List<FileInfo>(srcPath.GetFiles("*",SearchOption.AllDirectories))).ToList();
            }

            srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "bin_x64");
            if (srcPath.Exists)
            {
                infos = infos.Concat(new List<FileInfo>(srcPath.GetFiles("*", SearchOption.AllDirectories))).ToList();
            }

            srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "bin_x86");
            if (srcPath.Exists)
            {
                infos = infos.Concat(new List<FileInfo>(srcPath.GetFiles("*", SearchOption.AllDirectories))).ToList();
            }
            srcPath = new DirectoryInfo(workspacepath + Path.DirectorySeparatorChar + "Icons");
            if (srcPath.Exists)
            {
                infos = infos.Concat(new List<FileInfo>(srcPath.GetFiles("*", SearchOption.AllDirectories))).ToList();
            }
            return infos;
        }
        /// <summary>
        /// Joins the files of all leaves in the tree, recursing through sub-branches, and adds the
        /// workspace source folders at Root when IsSrcIncluded is set.
        /// </summary>
        private List<FileInfo> GenerateExportedFileList(Branch branch = null)
        {
            if (branch == null)
            {
                branch = Root;
            }

            List<FileInfo> infolist = new List<FileInfo>();
            foreach (Leaf leaf in branch.Leaves)
            {
                var fileInfos = GenerateExportedFile(leaf);
                infolist = infolist.Concat(fileInfos).ToList();
            }
            foreach (Branch sub_branch in branch.Branches)
            {
                var infos = GenerateExportedFileList(sub_branch);
                infolist = infolist.Concat(infos).ToList();
            }
            if(branch == Root && IsSrcIncluded)
            {
                List<FileInfo> fileInfos = GenerateSrcFilesInfoForExport();
                infolist = infolist.Concat(fileInfos).ToList();
            }
            // When source is not included, the Icons folder files are still appended.
            if(!IsSrcIncluded)
            {
                DirectoryInfo srcPath = new DirectoryInfo((string)RunTimeSettings.Get("CurrentWorkspacePath") + Path.DirectorySeparatorChar + "Icons");
                if(srcPath.Exists)
                {
                    infolist = infolist.Concat(new List<FileInfo>(srcPath.GetFiles("*", SearchOption.AllDirectories))).ToList();
                }
            }

            return infolist;
        }
        /// <summary>
        /// The path must end with a separator, which Export's destPath does, so the info file lands
        /// inside the staging folder and is zipped with the copied files.
        /// </summary>
        private void AddExportInformation(string path)
        {
            StreamWriter sw = new StreamWriter(path + "ExportInformation.txt");
            sw.WriteLine(UserSettingsKey.ProductNameKey + "=" + UserSettings.Get(UserSettingsKey.ProductNameKey));
            sw.WriteLine("VersionType=" + UserSettings.Get("VersionType"));
            sw.WriteLine("VersionNumber=" + UserSettings.Get("FullVersionNumber"));
            sw.WriteLine("WorkspaceName=" + (string)RunTimeSettings.Get("CurrentWorkspace"));
            sw.WriteLine("SrcIncluded="+IsSrcIncluded.ToString());
            sw.WriteLine("Date=" + Utility.GetTimeInFormat(DateTime.Now));
            sw.Close();
        }
        /// <summary>
        /// Runs as a BackgroundWorker DoWork handler. Its argument must be a list holding the
        /// destination path at index 0 and the file list at index 1, the order Export builds.
        /// </summary>
        private void CopyFiles(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            backgroundWorker.ReportProgress(0, "copying files");

            List<object> OpenArg = e.Argument as List<object>;
            List<FileInfo> infos = OpenArg[1] as List<FileInfo>;
            string destPath = OpenArg[0] as string;
            string workspacepath = (string)RunTimeSettings.Get("CurrentWorkspacePath");

            foreach (var file in infos)
            {
                backgroundWorker.ReportProgress(0, "Copying file " + file.Name);
                // Each file keeps its path relative to the workspace, and its parent directory is
                // created first so that CopyTo has somewhere to write; existing files are
                // overwritten.
                string relpath = Utility.GetRelativePath(file.FullName,workspacepath);
                Directory.GetParent(destPath + relpath).Create();
                file.CopyTo(destPath + relpath,true);
            }

            Thread.Sleep(1000);
            backgroundWorker.ReportProgress(40, "Generating export information.");
            AddExportInformation(destPath);

            backgroundWorker.ReportProgress(50, "Compressing files..");
            Thread.Sleep(3000);
            //Zip directory
            string compressedPath = Directory.GetParent(destPath).FullName;
            if (destPath.EndsWith(Path.DirectorySeparatorChar))
            {
                compressedPath = Directory.GetParent(compressedPath).FullName;
            }
            compressedPath += Path.DirectorySeparatorChar + ExportFileName + ".netsimexp";

            // With the base directory left out, archive entries are relative to the staging
            // folder, which is deleted once the archive exists.
            ZipFile.CreateFromDirectory(destPath, compressedPath, CompressionLevel.Optimal, false);
            Directory.Delete(destPath, true);
            backgroundWorker.ReportProgress(100, "Export successful");
            Thread.Sleep(3000);
        }
        private bool _IsExportEnable         = true;
        private bool _IsSrcIncluded          = false;
        private string _ErrorMessage         = "";
        private string _ExportFileName       = "";
        private string _ExportFolderPath     = "";

        #region Public Variables
        public bool IsExportEnable
        {
            get
            {
                return _IsExportEnable;
            }
            set
            {
                _IsExportEnable = value;
                OnPropertyChanged("IsExportEnable");
            }
        }
        /// <summary>
        /// When IsNotAcad is false the value is forced to false whatever is assigned; in both cases
        /// the size totals are recomputed so Root reflects the change.
        /// </summary>
        public bool IsSrcIncluded
        {
            get
            {
                return _IsSrcIncluded;
            }
            set
            {
                if(IsNotAcad)
                {
                    _IsSrcIncluded = value;
                    UpdateSizeStr();
                }
                else
                {
                    _IsSrcIncluded = false;
                    UpdateSizeStr();
                }
                OnPropertyChanged("IsSrcIncluded");
            }
        }
        /// <summary>
        /// Any non-empty message disables export, and an empty one enables it.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
                IsExportEnable = (value == "");
                OnPropertyChanged("ErrorMessage");
            }
        }
        /// <summary>
        /// Each change reruns ValidateBrowse, so ErrorMessage and IsExportEnable follow the current
        /// name.
        /// </summary>
        public string ExportFileName
        {
            get
            {
                return _ExportFileName;
            }
            set
            {
                _ExportFileName = value;
                ValidateBrowse();
                OnPropertyChanged("ExportFileName");
            }
        }
        public string ExportFolderPath
        {
            get
            {
                return _ExportFolderPath;
            }
            set
            {
                _ExportFolderPath = value;
                ValidateBrowse();
                OnPropertyChanged("ExportFolderPath");
            }
        }
        /// <summary>
        /// A case-insensitive comparison, so the version type "ACAD" or "acad" both make this
        /// false.
        /// </summary>
        public bool IsNotAcad
        {
            get
            {
                return String.Compare(UserSettings.Get(UserSettingsKey.VersionTypeKey), "acad", true) != 0;
            }
        }
        #endregion
        /// <summary>
        /// Checks run in order and stop at the first failure: missing name or folder, no write
        /// permission, an existing folder or .netsimexp file with that name, then an invalid name.
        /// Only when all pass is ErrorMessage cleared, which enables export.
        /// </summary>
        private bool ValidateBrowse()
        {
            if (_ExportFolderPath == null || ExportFileName == null)
            {
                ErrorMessage = "Please enter export file name and folder path";
                return false;
            }
            if (_ExportFolderPath == "" || ExportFileName == "")
            {
                ErrorMessage = "Please enter export file name and folder path";
                return false;
            }
            if(!Utility.HasWritePermission(_ExportFolderPath))
            {
                ErrorMessage = ExportFolderPath + " doesn't have write permission. Update permissions or select a different path.";
                return false;
            }
            if (Directory.Exists(ExportFolderPath + Path.DirectorySeparatorChar + ExportFileName))
            {
                ErrorMessage = ExportFileName + " directory already exits";
                return false;
            }
            if (File.Exists(ExportFolderPath + Path.DirectorySeparatorChar + ExportFileName + ".netsimexp"))
            {
                ErrorMessage = ExportFileName + " file already exits";
                return false;
            }

            if (!Utility.IsValidFolderName(ExportFileName))
            {
                ErrorMessage = ExportFileName + " contains invalid letters. It's not a valid file/folder name";
                return false;
            }

            ErrorMessage = "";
            return true;
        }
        /// <summary>
        /// Builds the seven category options in index order; the list position of each must equal
        /// the index field passed to it.
        /// </summary>
        private void InitDropDownList()
        {
            ConfigurationTextBlock.Text = "Configuration file";
            AnimationTextBlock.Text = "Animation file";
            PcapTextBlock.Text = "Wireshark file";
            MetricsTextBlock.Text = "Metrics file";
            LogTextBlock.Text = "Log file";
            TraceTextBlock.Text = "Packet and Event trace";
            PlotTextBlock.Text = "Plot file";

            DropDownOptions = new List<DropDownCheckBoxInput>()
                {
                    new DropDownCheckBoxInput(ConfigIndex,ConfigurationTextBlock,true,false),
                    new DropDownCheckBoxInput(MetricsIndex,MetricsTextBlock,true,false),
                    new DropDownCheckBoxInput(AnimationIndex,AnimationTextBlock,false,true),
                    new DropDownCheckBoxInput(PlotIndex,PlotTextBlock,false,true),
                    new DropDownCheckBoxInput(TraceIndex,TraceTextBlock,false,true),
                    new DropDownCheckBoxInput(LogIndex,LogTextBlock,false,true),
                    new DropDownCheckBoxInput(PcapIndex,PcapTextBlock,false,true)
                };
        }
        /// <summary>
        /// If building the file list throws, an error box is shown and nothing is created on disk.
        /// Otherwise a staging folder named after the export file is made inside ExportFolderPath.
        /// </summary>
        public void Export()
        {
            List<FileInfo> infos;
            try
            {
                infos = GenerateExportedFileList();
            }
            catch (Exception e)
            {
                MessageBox.Show("Error while exporting " + e.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            
            string destPath = ExportFolderPath + Path.DirectorySeparatorChar + ExportFileName + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(destPath);

            List<object> CopyArg = new List<object> { destPath, infos };
            // The modal progress dialog is given CopyFiles and its argument list, and ShowDialog
            // blocks until the dialog closes.
            Window copyDialog = new NetSimProgress(CopyFiles, CopyArg);
            copyDialog.Owner = Application.Current.MainWindow;
            copyDialog.ShowDialog();
        }
    }
}
