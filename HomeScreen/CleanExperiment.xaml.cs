/*
 * Shows how much disk space each category of output file takes across the given experiments, and
 * deletes the categories the user leaves ticked. The constructor sums sizes into a
 * CleanExperimentDataContext that is bound as the window's DataContext. CleanButton_Click reads
 * that object's checked flags to choose file patterns to delete in each experiment folder. It then
 * asks the experiment list to recompute sizes and refreshes the experiment panel before closing
 * with a true result. Cancel closes with false and deletes nothing.
 */
using HomeScreen.ExperimentModel;
using NetSimWorkSpaceLibrary;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for CleanExperiment.xaml
    /// </summary>
    public partial class CleanExperiment : Window
    {
        #region private members
        public readonly CleanExperimentDataContext dataContext;
        private readonly List<ExperimentInfo> InputList;

        private readonly NetSimWorkSpaceLibrary.ExperimentList experimentList;

        #endregion

        public CleanExperiment(List<ExperimentInfo> experiments, NetSimWorkSpaceLibrary.ExperimentList objExperimentList)
        {
            InitializeComponent();
            // Kept so CleanButton_Click deletes from the same experiments whose sizes were shown.
            InputList = experiments;
            experimentList = objExperimentList;
            dataContext = new CleanExperimentDataContext();
            this.DataContext = dataContext;
            // Set once before summing, so the log label reads "0 kB" when no experiment has a log
            // folder.
            dataContext.LogFileSizeStr = "0 kB";
            // Each += on a size property runs its setter, which reformats that label and
            // recomputes TotalSize, so the labels follow the running sums; folders that no longer
            // exist add nothing.
            foreach (ExperimentInfo objExperiment in experiments)
            {
                if (System.IO.Directory.Exists(objExperiment.ExperimentPath))
                {
                    dataContext.AnimationFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(objExperiment.ExperimentPath, "Animation*");

                    dataContext.TraceFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(objExperiment.ExperimentPath, "Packet Trace.csv");
                    dataContext.TraceFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(objExperiment.ExperimentPath, "Event Trace.csv");

                    dataContext.PlotFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(objExperiment.ExperimentPath, "Plot*");
                    dataContext.PcapFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(objExperiment.ExperimentPath, "*.pcap");
                    // Every folder named log at any depth below the experiment counts, not only a
                    // direct child.
                    var logDirs = System.IO.Directory.GetDirectories(objExperiment.ExperimentPath, "log", System.IO.SearchOption.AllDirectories);
                    foreach (var logDir in logDirs)
                    {
                        dataContext.LogFileSize += NetSimControlLibrary.Utility.ComputeAllFileSize(logDir, "*");
                    }
                }
            }
        }

        private void DeleteFiles(string path, string searchPattern)
        {
            // GetFiles without a SearchOption matches only files directly inside path, so files in
            // subfolders are not touched.
            var files = System.IO.Directory.GetFiles(path, searchPattern);
            foreach (var file in files)
            {
                System.IO.File.Delete(file);
            }
        }

        private void CleanButton_Click(object sender, RoutedEventArgs e)
        {
            // Delete the files
            foreach (ExperimentInfo objExpInfo in InputList)
            {
                if (!System.IO.Directory.Exists(objExpInfo.ExperimentPath))
                    continue;
                if (dataContext.IsAnimationChecked)
                    DeleteFiles(objExpInfo.ExperimentPath, "Animation*");
                if (dataContext.IsPcapChecked)
                    DeleteFiles(objExpInfo.ExperimentPath, "*.pcap");
                if (dataContext.IsPlotChecked)
                    DeleteFiles(objExpInfo.ExperimentPath, "plot*");
                if (dataContext.IsTraceChecked)
                    DeleteFiles(objExpInfo.ExperimentPath, "*Trace.csv");
                if(dataContext.IsLogChecked)
                {
                    // Log folders are found at any depth, but DeleteFiles empties only their top
                    // level, leaving the log folders themselves and any subfolders in place.
                    var logDirs = System.IO.Directory.GetDirectories(objExpInfo.ExperimentPath, "log", System.IO.SearchOption.AllDirectories);
                    foreach (var logDir in logDirs)
                    {
                        DeleteFiles(logDir, "*");
                    }
                }
            }
            // Runs after all deletions so the recomputed experiment sizes reflect the removed
            // files.
            experimentList.UpdateExperimentSize();
            ExperimentPanelModel.Refresh();
            // For a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return this value.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
