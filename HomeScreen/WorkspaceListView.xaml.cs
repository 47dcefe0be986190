/*
 * Runs the workspace list page. On load it gets the shared WorkspaceList and forces creation of a
 * default workspace while the list is empty. It then binds the grid to the list's entries and
 * refreshes the experiment and export views. The static info field tracks the workspace last set
 * as current, and the rename handlers flip its IsSelected flag off and on so the grid redraws the
 * current row after an edit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HomeScreen.ExperimentModel;
using HomeScreen.Properties;
using HomeScreen.WorkspaceView;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;
using Microsoft.Win32;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for WorkSpaceListView.xaml
    /// </summary>
    public partial class WorkSpaceListView
    {
        private WorkspaceList workspaceList;
        public object IsSelected { get; private set; }
        /// <summary>
        /// Static, so it is shared by every instance of this view; it is replaced with an empty
        /// WorkspaceInfo on each load.
        /// </summary>
        private static WorkspaceInfo info;

        public WorkSpaceListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Blocks until a default workspace is created, showing a fresh dialog each time one closes
        /// with a false result.
        /// </summary>
        public static void CallDefaultWorkspaceCreation()
        {
            var created = false;
            while (!created)
            {
                DefaultWorkspaceCreationWindow defaultworkspace = new DefaultWorkspaceCreationWindow
                {
                    Owner = Application.Current.MainWindow
                };
                created = (bool)defaultworkspace.ShowDialog();
                
            }
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps a list this control already holds, else takes the one in runtime settings,
            // else creates an empty list.
            workspaceList = workspaceList ?? (WorkspaceList)RunTimeSettings.Get(NetSimConstant.WorkspaceList) ?? new WorkspaceList();
            // Runs before binding, so the grid is bound only after any default workspace has been
            // added.
            if (workspaceList.Count() == 0)
            {
                CallDefaultWorkspaceCreation();
            }
            DataContext = workspaceList;
            WorkspaceDataGrid.ItemsSource = workspaceList.WorkspaceInfos;
            info = new WorkspaceInfo();
            ExperimentPanelModel.Refresh();
            ExportExperiment.Refresh();
        }

        private void OpenNewWorkspaceDialog(object sender, RoutedEventArgs e)
        {
            NewWorkspace newworkspace = new NewWorkspace(workspaceList)
            {
                Owner = Application.Current.MainWindow
            };
            // The dialog receives this same list, so a workspace it creates appears in the bound
            // grid; its result is not used here.
            _ = newworkspace.ShowDialog();
        }

        private void DataGrid_SetAs_Current(object sender, RoutedEventArgs e)
        {
            // Takes the single selected row; with single selection mode there is at most one.
            // Kept in the field, so the toggles below redraw the current workspace.
            info = (WorkspaceInfo)WorkspaceDataGrid.SelectedItems[0];
            workspaceList.SetCurrentWorkspace(info.WorkspaceName, null);
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = (MainWindow)Application.Current.MainWindow;
            // The null-conditional covers only a missing main window; a main window of another
            // type would fail at the cast above.
            mainWindow?.SetTabItem("YourWork");
        }

        private void WspName_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When WorkspaceName getting disabled, Make sure it updates the list, In case if it is a setascurrent, currentworkspace should be highlighted in blue.
            if ((bool) e.NewValue != true )
            {
                if (info != null)
                {
                    info.IsSelected = false;
                    info.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Enter commits the edited text to its bound source at once and then flips IsSelected to
        /// redraw the current row, relying on info having been set by UserControl_Loaded.
        /// </summary>
        private void WspName_KeyUp(object sender, KeyEventArgs e)
        {
            if(sender != null)
            {
                if(e.Key == Key.Enter)
                {
                    TextBox textbox = (TextBox)sender;
                    textbox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                    info.IsSelected = false;
                    info.IsSelected = true;
                }
            }
        }
    }
}
