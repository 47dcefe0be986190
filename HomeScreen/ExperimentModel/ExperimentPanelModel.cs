/*
 * Holds the state a home-screen experiment panel binds to: the workspace list, the current
 * workspace name and its total file size, a flag from the version type, and a breadcrumb list for
 * the folder being browsed. The constructor reads these values from the runtime and user settings
 * and registers itself in a static field. The static Refresh and SetCurrentFolder then update that
 * registered instance, so an instance must be constructed before either is called.
 */
using NetSimWorkSpaceLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;

namespace HomeScreen.ExperimentModel
{
    public class ExperimentPanelModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set to the most recently constructed instance; SetCurrentFolder dereferences it without
        /// a null check, while Refresh returns quietly when it is null.
        /// </summary>
        public static ExperimentPanelModel ExpPanelModel;
        private readonly WorkspaceList CurrentWorkspaceList;
        private string _CurrentFolderPath;
        private string _CurrentWorkspace;
        private string _CurrentWorkspaceSize;
        private bool _IsNotAcad;
        /// <summary>
        /// Stays null when the runtime settings hold no workspace list, because the constructor
        /// returns before assigning it.
        /// </summary>
        public ObservableCollection<WorkspaceInfo> Workspaces { get; private set; }
        public ObservableCollection<NavigateInfo> NavigationList { get; set; }
        public string CurrentFolderPath
        {
            get { return _CurrentFolderPath; }
            set
            {
                _CurrentFolderPath = value;
                OnPropertyChanged(nameof(CurrentFolderPath));
            }
        }

        public string Currentworkspace
        {
            get { return _CurrentWorkspace; }
            set
            {
                _CurrentWorkspace = value;
                OnPropertyChanged(nameof(Currentworkspace));
            }
        }
        public string CurrentWorkspaceSize
        {
            get { return _CurrentWorkspaceSize; }
            set
            {
                _CurrentWorkspaceSize = value;
                OnPropertyChanged(nameof(CurrentWorkspaceSize));
            }
        }
        public bool IsNotAcad
        {
            get { return _IsNotAcad; }
            set
            {
                _IsNotAcad = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ExperimentPanelModel()
        {
            ExpPanelModel = this;
            CurrentWorkspaceList = (WorkspaceList)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.NetSimConstant.WorkspaceList);
            // The breadcrumb list is made first, so a later SetCurrentFolder has a list to fill
            // even when there is no workspace list and every other member is left unset.
            NavigationList = new ObservableCollection<NavigateInfo>();
            // With no workspace list, the current workspace, its size and IsNotAcad all keep their
            // defaults (null, null, false).
            if (CurrentWorkspaceList == null)
                return;
            Workspaces = CurrentWorkspaceList.WorkspaceInfos;
            Currentworkspace = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.CurrentWorkspaceKey);
            if (Currentworkspace != null)
            {
                string path = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.CurrentWorkspacePathKey);
                // Sums the size of every file matched by the "*" pattern under the workspace path
                // and stores it as a display string.
                CurrentWorkspaceSize = NetSimControlLibrary.Utility.GetFileSizeInString(NetSimControlLibrary.Utility.ComputeAllFileSize(path, "*"));
            }

            // True unless the version type equals "acad" ignoring case; for example "ACAD" gives
            // false and any other value gives true.
            IsNotAcad = String.Compare(NetSimControlLibrary.UserSettings.Get(NetSimControlLibrary.UserSettingsKey.VersionTypeKey), "acad", true) != 0;
        }

        public static void Refresh()
        {
            if (ExpPanelModel == null)
                return;
            ExpPanelModel.Currentworkspace = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.CurrentWorkspaceKey);
            // When no current workspace is set, the size keeps whatever value it had before.
            if (ExpPanelModel.Currentworkspace != null)
            {
                string path = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.CurrentWorkspacePathKey);
                ExpPanelModel.CurrentWorkspaceSize = NetSimControlLibrary.Utility.GetFileSizeInString(NetSimControlLibrary.Utility.ComputeAllFileSize(path, "*"));
            }
        }

        public static void SetCurrentFolder(string workspacePath, string folderPath)
        {
            // One trailing separator is dropped from each path, so a workspace and a folder given
            // as "C:\W\" and "C:\W" compare equal and later segments are joined without a doubled
            // separator.
            if (workspacePath.EndsWith(Path.DirectorySeparatorChar))
                workspacePath = workspacePath.Remove(workspacePath.Length - 1);
            if (folderPath.EndsWith(Path.DirectorySeparatorChar))
                folderPath = folderPath.Remove(folderPath.Length - 1);
            string accPath = workspacePath;
            List<NavigateInfo> navi = new List<NavigateInfo>();
            // The first crumb is the whole workspace path, and its text is hidden only when the
            // folder is the workspace itself.
            NavigateInfo info = new NavigateInfo() { Content = workspacePath, NavigatePath = accPath, IsTextVisible = workspacePath != folderPath };
            navi.Add(info);
            if (workspacePath != folderPath)
            {
                // For example, workspace "C:\W" and folder "C:\W\a\b" give the segments "a" and
                // "b", which add the crumbs "a" (path "C:\W\a") and "b" (path "C:\W\a\b").
                var segments = Path.GetRelativePath(workspacePath, folderPath).Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length != 0)
                {
                    var i = 0;
                    foreach (var s in segments)
                    {
                        i++;
                        accPath += $"{Path.DirectorySeparatorChar}{s}";
                        // The text of the last crumb, the current folder, is hidden; every earlier
                        // crumb shows its text.
                        info = new NavigateInfo() { Content = s, NavigatePath = accPath, IsTextVisible = segments.Length != i };
                        navi.Add(info);
                    }
                }
            }
            // The list is built first and then swapped in on the UI dispatcher, because the bound
            // ObservableCollection must be changed on the UI thread; the swap runs later and
            // asynchronously.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                ExpPanelModel.NavigationList.Clear();
                foreach (var exp in navi)
                    ExpPanelModel.NavigationList.Add(exp);
            }));
        }
    }
}
