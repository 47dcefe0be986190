/*
 * Holds one workspace's state for UI binding, raising PropertyChanged for name, path, current flag
 * and validity. When MyParentList is set, setters push changes through it: renames go through
 * RenameWorkspace, and path and description are written to the list's XML object under the
 * workspace's current name. Without a parent list, setters only store values.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnconstrainedMelody;

namespace NetSimWorkSpaceLibrary
{
    public class WorkspaceInfo: INotifyPropertyChanged
    {
        private bool _IsSelected;
        private string _WorkspaceName;
        private string _WorkspacePath;
        private bool _IsCurrentWorkspace;
        private string description;
        private bool _IsWorkspaceValid;
        private WorkspaceErrorCode _ErrorCode;
        public WorkspaceList MyParentList { get; set; }
        /// <summary>
        /// Deselecting with a parent list calls RenameWorkspace with the current name as the old
        /// name; selecting only stores the flag, and neither case raises PropertyChanged.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                if (value == false)
                {
                    if (this.MyParentList != null)
                        this.MyParentList.RenameWorkspace(this, this.WorkspaceName);
                }

            }
        }
        public string WorkspaceName
        {
            get
            {
                return _WorkspaceName;
            }
            set
            {
                // A null value throws here, since Trim is called on it.
                string newName = value.Trim();
                string oldName = _WorkspaceName;
                // The first assignment, or any assignment without a parent list, is stored as is
                // without validation or renaming.
                if (oldName == null || MyParentList == null)
                { _WorkspaceName = newName; }
                else if (oldName != newName && MyParentList.IsWorkspaceNameValid(value, WorkspacePath)
                    && !IsCurrentWorkspace)
                {
                    _WorkspaceName = newName;
                    // The new name is assigned before this call, so the list receives the object
                    // already carrying its new name along with the old one.
                    this.MyParentList.RenameWorkspace(this, oldName);
                }

                OnPropertyChanged("WorkspaceName");
            }
        }
        public string WorkspacePath
        {
            get { return _WorkspacePath; }
            set
            {
                _WorkspacePath = value;
                // The XML update is keyed by WorkspaceName.
                if (this.MyParentList != null)
                    this.MyParentList.WorkspaceXmlObj.UpdatePropertyInXml(this.WorkspaceName, "PATH", value);
                OnPropertyChanged("WorkspacePath");
            }
        }
        public string WorkspaceType { get; set; }

        public bool IsCurrentWorkspace
        {
            get { return _IsCurrentWorkspace; }
            set
            {
                _IsCurrentWorkspace = value;
                OnPropertyChanged("IsCurrentWorkspace");
            }
        }
        public long WorkspaceSize { get; set; }
        public string WorkspaceSizeStr { get; set; }
        public bool IsWorkspaceValid
        {
            get { return _IsWorkspaceValid; }
            set
            {
                _IsWorkspaceValid = value;
                OnPropertyChanged("IsWorkspaceValid");
            }
        }
        public string ErrorMsg { get; set; }

        //To enable NotifyPropertyChangedInterface
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public WorkspaceErrorCode ErrorCode
        {
            get { return _ErrorCode; }
            set
            {
                _ErrorCode = value;
                // ErrorMsg is filled from the enum value's description; no change event is raised
                // for either property.
                ErrorMsg = Enums.GetDescription(value);
            }
        }

        public string DateLastUsed { get; set; }
        public string DateCreated { get; set; }
        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                if (this.MyParentList != null)
                this.MyParentList.WorkspaceXmlObj.UpdateWorkspaceDescriptionInXml(this.WorkspaceName, value);
            }
        }
    }
}
