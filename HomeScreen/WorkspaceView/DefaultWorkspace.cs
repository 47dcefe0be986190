/*
 * Serves as the view model for the default-workspace dialog, following the same pattern as Create.
 * Each change to Name or Path re-runs WorkspaceList.ValidateWorkspaceCreation, a "Success" reply
 * clears ErrorMsg, and ISOK reports whether the message is empty.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using HomeScreen.Properties;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;

namespace HomeScreen.WorkspaceView
{
    public class DefaultWorkspace : INotifyPropertyChanged
    {
        private string _Name;
        private string _Path;
        private string _ErrorMsg;

        /// <summary>
        /// Has to be set before Name or Path, since their setters call ValidateWorkspaceCreation on
        /// it.
        /// </summary>
        public WorkspaceList Workspace { get; set;}
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("Name");
            }
        }
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
                ValidateWorkspaceCreation();
                OnPropertyChanged("Path");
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
                // Raised alongside ErrorMsg so controls bound to ISOK re-read it whenever the
                // message changes.
                OnPropertyChanged("ISOK");
            }
        }
        public bool ISOK
        {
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
            // Validates the pair as a whole, so a change to either field can clear or raise an
            // error caused by the other.
            var str = Workspace.ValidateWorkspaceCreation(_Path, _Name);            
            ErrorMsg = str == "Success" ? "" : str;           
        }

    }
}
