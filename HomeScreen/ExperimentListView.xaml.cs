/*
 * Lists the current workspace's experiments and folders in a DataGrid and runs the user's actions
 * on them. The list data lives in the static ExperimentList, and the static ExperimentView points
 * at the last constructed view, which ReLoadExperimentListView rebinds. That method builds the
 * list only when called without a path, as on first load, and otherwise reuses it. Selecting rows
 * refreshes ExperimentDescription. Double-click or Enter either enters a folder or hides the main
 * window, converts an outdated configuration for two network types, runs the simulation screen,
 * then regenerates and reloads the list at the same path. Context menu handlers pass the selected
 * rows to ExperimentList or to the clean, import and export screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DnD = GongSolutions.Wpf.DragDrop;
using NetSimWorkSpaceLibrary;
using HomeScreen.ExperimentModel;
using System.Xml;
using NetSimControlLibrary;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for ExperimentListView.xaml
    /// </summary>

    public partial class ExperimentListView : UserControl
    {
        public static NetSimWorkSpaceLibrary.ExperimentList ExperimentList { get; set; }


        public static ExperimentListView ExperimentView { get; set; }


        public ExperimentListView()
        {
            InitializeComponent();
            ExperimentView = this;
        }
        /// <summary>
        /// Runs on the UI thread and waits for it to finish. If no workspace path is set, it leaves
        /// the grid as it is but still clears the search box. Passing null runs
        /// ExperimentInfoGenerator.Generate and creates a new ExperimentList. A non-null
        /// currentPath keeps the existing list, so callers must have reloaded it themselves, as
        /// OpenExperiment does.
        /// </summary>
        public static void ReLoadExperimentListView(string currentPath = null)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                // Load Workspace and ExperimentLists
                string workSpacePath = (string)RunTimeSettings.Get("CurrentWorkspacePath");
                string workSpaceName = (string)RunTimeSettings.Get("CurrentWorkspace");

                if (workSpacePath != null)
                {
                    // Important to do this only the first time
                    if (currentPath == null)
                    {
                        HomeScreen.ExperimentModel.ExperimentInfoGenerator.Generate(workSpacePath, workSpaceName);
                        ExperimentList = new NetSimWorkSpaceLibrary.ExperimentList(workSpacePath, workSpaceName);
                    }
                    // Both DataContext and ItemsSource are cleared before being set again, so the
                    // grid rebinds even when given the same list object.
                    ExperimentView.DataContext = null;
                    ExperimentView.ExpListView.ItemsSource = null;
                    ExperimentView.DataContext = ExperimentList;

                    ExperimentView.ExpListView.ItemsSource = ExperimentList.CurrentExperimentInfos;
                    // When the list is not empty, selecting the first row raises SelectionChanged,
                    // which shows that experiment's description.
                    ExperimentView.ExpListView.SelectedIndex = 0;
                }
                ExperimentPanel.CurrentPanel.SearchTextBox.Text = "";
            }));
            // Runs outside the dispatcher call, after that call has completed.
            ExperimentPanelModel.Refresh();
        }
        private void ExperimentListView_Loaded(object sender, RoutedEventArgs e)
        {
            ReLoadExperimentListView(null);
        }

        private void ExpListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DragPopup.IsOpen = false;
            // The description changes only for a single selection; with several rows or none it
            // keeps showing the last one.
            if (ExpListView.SelectedItems.Count == 1)
            {
                ExperimentInfo info = (ExperimentInfo)ExpListView.SelectedItem;
                ExperimentDescription.Refresh(info);
            }
            // IsSelected is kept in step with the grid for every item in the current list,
            // deselected ones included.
            foreach (ExperimentInfo info in ExperimentList.CurrentExperimentInfos)
            {
                info.IsSelected = ExpListView.SelectedItems.Contains(info);
            }
        }

        private void CreateNewFolder_Click(object sender, RoutedEventArgs e)
        {
            ExperimentInfo newInfo = ExperimentList.CreateNewFolder();
            ExpListView.SelectedItem = newInfo;
        }

        private void OpenExperiment(NetSimWorkSpaceLibrary.ExperimentInfo info, bool isAdmin = false)
        {
            // Hide the NetSim Window
            System.Windows.Application.Current.MainWindow.Hide();


            // Only these two network types get the configuration version check before launching.
            if(info.NetworkType.Equals("5G_NR_mmWave") || info.NetworkType.Equals("LTE"))
            {
                // A configuration whose version can't be read or backed up is reported like a
                // failed conversion, and the window is still shown again below.
                try
                {
                    String version = readConfigurationFile(info.ExperimentPath);
                    // Compares the saved file's version with the installed one by its first two
                    // dot-separated parts, as strings. For a file at 13.1.4 and settings of major
                    // 13, minor 2, the minor parts differ and conversion runs. A difference in the
                    // build number alone never triggers it.
                    if(UserSettings.Get(UserSettingsKey.MajorVersionKey) != version.Split(".")[0] || UserSettings.Get(UserSettingsKey.MinorVersionKey) != version.Split(".")[1])
                    {
                        // Overriding the old config file with new changes
                        String configFileName = info.ExperimentPath + "Configuration_v" + version.Split(".")[0] + "." + version.Split(".")[1] + ".netsim.old";
                        // File.Copy does not overwrite, so an older backup with the same version
                        // name is deleted first. For version 13.1 the backup name ends in
                        // Configuration_v13.1.netsim.old.
                        if (System.IO.File.Exists(configFileName))
                        {
                            System.IO.File.Delete(configFileName);
                        }
                        System.IO.File.Copy(info.ExperimentPath + "Configuration.netsim", configFileName);
                        String currentVersion = UserSettings.Get(UserSettingsKey.MajorVersionKey) + "." + UserSettings.Get(UserSettingsKey.MinorVersionKey) + "." + UserSettings.Get(UserSettingsKey.BuildNumberKey);
                        // The converter receives the upper-cased version type and the installed
                        // major.minor.build version. Any reply other than Success is shown as an
                        // error, yet the experiment still opens.
                        String log = JavaInterface.SimulationCall.CallConfigFileConverter(info.ExperimentPath, UserSettings.Get(UserSettingsKey.VersionTypeKey).ToUpper(), currentVersion, false);
                        if(log != "Success")
                        {
                            System.Windows.MessageBox.Show(Application.Current.MainWindow, log, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(Application.Current.MainWindow, ex.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // The main window stays hidden until this call returns; its reply is shown as an error
            // unless it is Success.
            string result = JavaInterface.SimulationCall.CallSimulationScreen(info.NetworkType, info.ExperimentPath, isAdmin);


            // Get back NetSim
            System.Windows.Application.Current.MainWindow.Show();


            if (result != "Success")
            {
                System.Windows.MessageBox.Show(Application.Current.MainWindow, result, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            string workSpacePath = (string)RunTimeSettings.Get("CurrentWorkspacePath");
            string workSpaceName = (string)RunTimeSettings.Get("CurrentWorkspace");
            // After the run, the info is regenerated and the list reloaded at the folder being
            // browsed. The view is then rebound with that non-null path, so it does not create a
            // new ExperimentList.
            ExperimentInfoGenerator.Generate(workSpacePath, workSpaceName);
            // Important to do this
            ExperimentList.ReloadExperimentList(ExperimentList.CurrentExperimentPath);
            ReLoadExperimentListView(ExperimentList.CurrentExperimentPath);
        }


        private string readConfigurationFile(String path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + "\\Configuration.netsim");
            // Takes the first NUMBER element under an EXPERIMENT_INFORMATION element anywhere in
            // the file. A missing node makes InnerText throw, which the catch in OpenExperiment
            // reports.
            return doc.SelectSingleNode("descendant::EXPERIMENT_INFORMATION/NUMBER").InnerText;
        }
        private void OpenFolder(NetSimWorkSpaceLibrary.ExperimentInfo info)
        {
            // ExperimentList moves into the folder, and ItemsSource is set again so the grid shows
            // CurrentExperimentInfos as it now stands.
            ExperimentList.OpenFolder(info);
            ExpListView.ItemsSource = ExperimentList.CurrentExperimentInfos;
        }
        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses the first selected row; Handled stops the double-click from being processed
            // further up.
            ExperimentInfo info = ExpListView.SelectedItems[0] as ExperimentInfo;

            if (info.NetworkType == "Folder")
            {
                OpenFolder(info);
            }
            else
            {
                OpenExperiment(info);
            }
            e.Handled = true;
        }
        private void ExpListView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            // A click on the grid's ScrollViewer rather than on a row, that is on empty space,
            // clears the selection.
            if (e.OriginalSource is ScrollViewer)
            {
                dataGrid.UnselectAll();
            }
        }

        private void CutExperiment_Click(object sender, RoutedEventArgs e)
        {
            // Each cut replaces the previous cut list rather than adding to it.
            ExperimentList.ClearCutList();
            foreach (ExperimentInfo info in ExpListView.SelectedItems)
            {
                ExperimentList.AddToCutList(info);
            }
        }

        private void PasteExperiment_click_Folder(object sender, RoutedEventArgs e)
        {
            if (ExpListView.SelectedItems.Count > 1)
            {
                System.Windows.MessageBox.Show(@"Cannot paste into multiple folders. Select a single folder and paste.", "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // With one or no item selected, SelectedItem is passed as the target folder.
            ExperimentInfo folder = ExpListView.SelectedItem as ExperimentInfo;
            ExperimentList.PasteToFolder(folder);
        }

        private void PasteExperiment_click_Grid(object sender, RoutedEventArgs e)
        {
            ExperimentList.PasteToCurrentPath();
        }

        private void Delete_click(object sender, RoutedEventArgs e)
        {
            // SelectedItems is copied into a separate list, so the deletion works from a snapshot
            // rather than the grid's live selection.
            List<ExperimentInfo> infolist = new List<ExperimentInfo>();
            foreach (ExperimentInfo info in ExpListView.SelectedItems)
            {
                infolist.Add(info);
            }
            ExperimentList.DeleteMultipleExperiment(infolist);
        }

        private void CleanExperiment_Click(object sender, RoutedEventArgs e)
        {
            List<ExperimentInfo> infolist = new List<ExperimentInfo>();
            foreach (ExperimentInfo info in ExpListView.SelectedItems)
            {
                infolist.Add(info);
            }
            // The clean dialog is modal and owned by the main window, so this handler waits until
            // it closes.
            CleanExperiment clean = new CleanExperiment(infolist, ExperimentList);
            clean.Owner = Application.Current.MainWindow;
            clean.ShowDialog();
        }

        private void ExportExperiment_Click(object sender, RoutedEventArgs e)
        {
            // The export settings receive the source-inclusion choice before the experiments are
            // queued, and the panel then switches to the export tab.
            ExportExperiment.SetSourceExport(ExportExperimentModel.Current.IsSrcIncluded);
            List<ExperimentInfo> infolist = new List<ExperimentInfo>();
            foreach (ExperimentInfo info in ExpListView.SelectedItems)
            {
                infolist.Add(info);
            }
            ExportExperiment.AddExperiment(infolist);
            ExperimentPanel.SetTab("ExperimentExportTab");
        }


        private void Import_Click(object sender, RoutedEventArgs e)
        {
            ImportExperiment importExp = new ImportExperiment();
            importExp.Owner = Application.Current.MainWindow;
            importExp.ShowDialog();
        }
        private void OpenLocation_Click(object sender, RoutedEventArgs e)
        {
            if (ExpListView.SelectedItems.Count > 1)
            {
                System.Windows.MessageBox.Show(@"Cannot open directory if multiple experiments are selected. Choose single experiment/folder", "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            ExperimentInfo info = ExpListView.SelectedItem as ExperimentInfo;
            NetSimControlLibrary.ExternalProcess.OpenFolder(info.ExperimentPath);
        }

        private void OpenWorkspaceLocation_Click(object sender, RoutedEventArgs e)
        {
            NetSimControlLibrary.ExternalProcess.OpenFolder((string)RunTimeSettings.Get("CurrentWorkspacePath"));
        }
        private void ExpListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter is marked handled in the preview phase, so the DataGrid never gets it and
                // does not apply its own Enter behaviour.
                e.Handled = true;
                if (ExpListView.SelectedItems.Count > 1)
                {
                    System.Windows.MessageBox.Show(@"Cannot open multiple experiments/folders. Open a single experiment/folder", "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (ExpListView.SelectedItems.Count == 0)
                {
                    return;
                }
                DataGridRow row = NetSimControlLibrary.DataGridHelper.GetSelectedRow(ExpListView);
                DataGridCell cell = NetSimControlLibrary.DataGridHelper.GetCell(ExpListView, row, 1);
                // If column 1 of the selected row is being edited, Enter only ends the edit.
                // Focusable is turned off while leaving edit mode and restored below. Otherwise
                // the row is opened as a folder or an experiment.
                if (cell != null && cell.IsEditing == true)
                {
                    cell.Focusable = false;
                    cell.IsEditing = false;
                }
                else
                {
                    ExperimentInfo info = ExpListView.SelectedItem as ExperimentInfo;
                    if (info.NetworkType == "Folder")
                    {
                        OpenFolder(info);
                    }
                    else
                    {
                        OpenExperiment(info);
                    }
                }
                if (cell != null)
                {
                    cell.Focusable = true;
                }
               
                // Selection is cleared after Enter ends an edit or opens an item.
                ExperimentView.ExpListView.SelectedIndex = -1;
            }

            // F2 starts editing column 1 of the selected row, and refuses when several rows are
            // selected.
            if (e.Key == Key.F2)
            {
                if (ExpListView.SelectedItems.Count > 1)
                {
                    System.Windows.MessageBox.Show(@"Cannot rename multiple experiments/folders. Select a single experiment/folder.", "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    return;
                }
                DataGridRow row = NetSimControlLibrary.DataGridHelper.GetSelectedRow(ExpListView);
                DataGridCell cell = NetSimControlLibrary.DataGridHelper.GetCell(ExpListView, row, 1);
                if (cell != null)
                {
                    cell.Focus();
                    cell.IsEditing = true;
                }
            }

        }
    }





}
