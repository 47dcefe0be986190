/*
 * Serves as the view model for the new-workspace dialog. Setting WorkspaceName or WorkspacePath
 * asks the shared WorkspaceList to validate the pair. A "Success" reply clears ErrorMsg and any
 * other reply becomes the message, and ISOK is true only while ErrorMsg is empty.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using HomeScreen.Properties;
using NetSimControlLibrary;
using System.Windows.Controls;
using NetSimWorkSpaceLibrary;

namespace HomeScreen.WorkspaceView
{
    public class Create : INotifyPropertyChanged
    {
        private string _WorkspaceName;
        private string workspacePath;
        private string _ErrorMsg;

        /// <summary>
        /// Must be assigned before WorkspaceName or WorkspacePath, because both setters call into
        /// it; the object initializer in NewWorkspace sets it first.
        /// </summary>
        public WorkspaceList Workspace { get; set;}
        public string WorkspaceName
        {
            get
            {
                return _WorkspaceName;
            }
            set
            {
                _WorkspaceName = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("WorkspaceName");
            }
        }
        public string WorkspacePath
        {
            get
            {
                return workspacePath;
            }
            set
            {
                workspacePath = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("WorkspacePath");
            }
        }

       
        public string ErrorMsg
        {
            get
            {
                return _ErrorMsg;
            }
            set
            {
                _ErrorMsg = value;
                OnPropertyChanged("ErrorMsg");
                // ISOK is computed from the message, so its change is raised here too.
                OnPropertyChanged("ISOK");
            }
        }
        public bool ISOK
        {
            // Needs a non-null message; before any validation or ErrorMsg assignment, _ErrorMsg is
            // null and Length would throw.
            get
            { return (_ErrorMsg.Length >0)? false : true; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

       
        private void ValidateWorkspaceCreation()
        {            
            var str = Workspace.ValidateWorkspaceCreation(workspacePath, _WorkspaceName);
            ErrorMsg = str == "Success" ? "" : str;           
        }


    }
}
