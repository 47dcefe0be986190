/*
 * Defines the two node types of a bindable tree of experiments and folders: Leaf holds one item's
 * size figures, and Branch holds child branches and leaves. Both raise change notifications only
 * for SelectedSizeStr and IsSelected, so a view bound to other members is not updated when those
 * members are set.
 */
using NetSimWorkSpaceLibrary;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace HomeScreen.ExperimentModel
{
    public class Leaf : INotifyPropertyChanged
    {
        private string _SelectedSizeStr;
        private bool _IsSelected;

        public string Name { get; set; }
        /// <summary>
        /// These sizes are plain long values with no notification; nothing here derives
        /// SelectedSizeStr from them.
        /// </summary>
        public long ConfigurationSize { get; set; }
        public long MetricsSize { get; set; }
        public long AnimationSize { get; set; }
        public long PlotSize { get; set; }
        public long PcapSize { get; set; }
        public long TraceSize { get; set; }
        public long LogSize { get; set; }
        public long SelectedSize { get; set; }
        public string SelectedSizeStr
        {
            get { return _SelectedSizeStr; }
            set { _SelectedSizeStr = value;
                OnPropertyChanged();
            }
        }
        public ExperimentInfo Experiment { get; set; }
        public bool IsFolder { get; set; }
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value;
                OnPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class Branch : INotifyPropertyChanged
    {
        private string _SelectedSizeStr;
        private bool _IsSelected;

        public Branch()
        {
            // Both child collections start empty rather than null, so Children can wrap them
            // straight away.
            Leaves = new ObservableCollection<Leaf>();
            Branches = new ObservableCollection<Branch>();
        }

        public string Name { get; set; }
        public string SelectedSizeStr
        {
            get
            {
                return _SelectedSizeStr;
            }
            set
            {
                _SelectedSizeStr = value;
                OnPropertyChanged();
            }
        }
        public ExperimentInfo Experiment { get; set; }
        public bool IsFolder { get; set; }
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Leaf> Leaves { get; set; }
        public ObservableCollection<Branch> Branches { get; set; }

        /// <summary>
        /// Each read builds a new CompositeCollection that lists child branches before leaves. The
        /// CollectionContainer wrappers pass on additions and removals from the two
        /// ObservableCollections. Replacing Leaves or Branches through their setters raises no
        /// notification, so only a later read of Children picks up the new collections.
        /// </summary>
        public IList Children
        {
            get
            {
                return new CompositeCollection()
                    {
                         new CollectionContainer() { Collection = Branches },
                        new CollectionContainer() { Collection = Leaves }
                    };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
