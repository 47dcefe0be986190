/*
 * Holds the display and file data for one experiment entry, such as its name, size text, image,
 * path and description. The name, size text, image and description setters raise PropertyChanged
 * so bound views refresh. The description setter also writes its text to a file under
 * ExperimentPath. Clearing IsSelected passes the entry to its parent list's SaveExperimentInfo.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
namespace NetSimWorkSpaceLibrary
{
    public class ExperimentInfo : INotifyPropertyChanged
    {
        private bool _IsSelected;
        private string _ExperimentName;
        private string _ExperimentSizeStr;
        private string _ImageSource;
        private string description;

        public ExperimentList MyParent { get; set; }

        /// <summary>
        /// Raises no change notification. Setting false saves through MyParent when it is set, and
        /// setting true only stores the value.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                if ( value == false && MyParent != null )
                {
                    MyParent.SaveExperimentInfo(this);
                }
            }
        }

        public string OldExperimentName { get; set; }
        public string ExperimentName
        {
            get
            { return _ExperimentName; }

            set
            {
                _ExperimentName = value;
                OnPropertyChanged("ExperimentName");
            }
        }

        public string ExperimentPath { get; set; }
        public string NetworkType { get; set; }
        public bool IsFolder { get; set; }
        public string DateModified { get; set; }
        public string Keywords { get; set; }
        public string HelpFile { get; set; }
        public long ExperimentSize { get; set; }

        public string Key { get; set; }
        public string ExperimentSizeStr
        {
            get { return _ExperimentSizeStr; }
            set
            {
                _ExperimentSizeStr = value;
                OnPropertyChanged("ExperimentSizeStr");
            }
        }

        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                // Plain concatenation, so ExperimentPath needs a trailing separator: "C:\Exp\"
                // gives "C:\Exp\Description.txt". If the write throws, the field already holds the
                // new value but no event fires.
                System.IO.File.WriteAllText(ExperimentPath + "Description.txt", value);
                OnPropertyChanged("Description");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When a property calls this with no argument, CallerMemberName supplies that property's
        /// name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
