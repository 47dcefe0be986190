/*
 * View model for the clean-experiment dialog. Five categories (animation, trace, log, plot, pcap)
 * each have a checked flag, a size and a formatted label, plus a TotalSize label covering the
 * checked categories. Setting a size formats it into its label through
 * Utility.GetFileSizeInString. Setting any label or flag recomputes TotalSize, so the total
 * follows both size accumulation and checkbox changes. Size, label and total changes are reported
 * through INotifyPropertyChanged.
 */
using NetSimControlLibrary;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace HomeScreen
{
    public class CleanExperimentDataContext : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// Every category starts checked, so by default the total covers all five sizes.
        /// </summary>
        bool _IsAnimationChecked = true;
        long _AnimationFileSize;
        string _AnimationFileSizeStr;

        bool _IsTraceChecked = true;
        long _TraceFileSize;
        string _TraceFileSizeStr;

        bool _IsLogChecked = true;
        long _LogFileSize;
        string _LogFileSizeStr;

        bool _IsPlotChecked = true;
        long _PlotFileSize;
        string _PlotFileSizeStr;

        bool _IsPcapChecked = true;
        long _PcapFileSize;
        string _PcapFileSizeStr;

        /// <summary>
        /// Stays null until the first flag or label setter runs.
        /// </summary>
        string _TotalSize;
        #endregion

        #region Public properties

        public bool IsAnimationChecked
        {
            get { return _IsAnimationChecked; }
            // Raises no change notification for the flag itself; assigning TotalSize, whose
            // assigned value is ignored, recomputes the total and notifies it.
            set
            {
                _IsAnimationChecked = value;
                this.TotalSize = "0";
            }
        }
        public long AnimationFileSize
        {
            get { return _AnimationFileSize; }
            set
            {
                _AnimationFileSize = value;
                this.AnimationFileSizeStr = Utility.GetFileSizeInString(value);
                OnPropertyChanged();
            }
        }
        public string AnimationFileSizeStr
        {
            get{ return _AnimationFileSizeStr; }
            set
            {
                // Label setters also recompute the total, which is how a size change reaches
                // TotalSize.
                _AnimationFileSizeStr = value;
                OnPropertyChanged();
                this.TotalSize = "0";
            }
        }

        public bool IsTraceChecked
        {
            get { return _IsTraceChecked; }
            set
            {
                _IsTraceChecked = value;
                this.TotalSize = "0";
            }
        }
        public long TraceFileSize
        {
            get { return _TraceFileSize; }
            set
            {
                _TraceFileSize = value;
                this.TraceFileSizeStr = Utility.GetFileSizeInString(value);
                OnPropertyChanged();
            }
        }
        public string TraceFileSizeStr
        {
            get { return _TraceFileSizeStr; }
            set
            {
                _TraceFileSizeStr = value;
                OnPropertyChanged();
                this.TotalSize = "0";
            }
        }

        public bool IsLogChecked
        {
            get { return _IsLogChecked; }
            set
            {
                _IsLogChecked = value;
                this.TotalSize = "0";
            }
        }
        public long LogFileSize
        {
            get { return _LogFileSize; }
            set
            {
                _LogFileSize = value;
                this.LogFileSizeStr = Utility.GetFileSizeInString(value);
                OnPropertyChanged();
            }
        }
        public string LogFileSizeStr
        {
            get { return _LogFileSizeStr; }
            set
            {
                _LogFileSizeStr = value;
                OnPropertyChanged();
                this.TotalSize = "0";
            }
        }

        public bool IsPlotChecked
        {
            get { return _IsPlotChecked; }
            set
            {
                _IsPlotChecked = value;
                this.TotalSize = "0";
            }
        }
        public long PlotFileSize
        {
            get { return _PlotFileSize; }
            set
            {
                _PlotFileSize = value;
                this.PlotFileSizeStr = Utility.GetFileSizeInString(value);
                OnPropertyChanged();
            }
        }
        public string PlotFileSizeStr
        {
            get { return _PlotFileSizeStr; }
            set
            {
                _PlotFileSizeStr = value;
                OnPropertyChanged();
                this.TotalSize = "0";
            }
        }

        public bool IsPcapChecked
        {
            get { return _IsPcapChecked; }
            set
            {
                _IsPcapChecked = value;
                this.TotalSize = "0";
            }
        }
        public long PcapFileSize
        {
            get { return _PcapFileSize; }
            set
            {
                _PcapFileSize = value;
                this.PcapFileSizeStr = Utility.GetFileSizeInString(value);
                OnPropertyChanged();
            }
        }
        public string PcapFileSizeStr
        {
            get { return _PcapFileSizeStr; }
            set
            {
                _PcapFileSizeStr = value;
                OnPropertyChanged();
                this.TotalSize = "0";
            }
        }
        #endregion

        #region INotifypropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so setters call
        /// this with no argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The setter ignores the assigned value and rebuilds the total from the size fields of the
        /// checked categories.
        /// </summary>
        public string TotalSize
        {
            get { return _TotalSize; }
            set
            {
                // Example: animation 1000, trace 500, log 0, pcap 200 and plot 300, with trace
                // unchecked, gives 1000 + 0 + 200 + 300 = 1500, which is then formatted.
                long val = 0;
                val += IsAnimationChecked ? _AnimationFileSize : 0;
                val += IsTraceChecked ? _TraceFileSize : 0;
                val += IsLogChecked ? _LogFileSize : 0;
                val += IsPcapChecked ? _PcapFileSize : 0;
                val += IsPlotChecked ? _PlotFileSize : 0;
                _TotalSize = Utility.GetFileSizeInString(val);
                OnPropertyChanged();
            }
        }
    }
}
