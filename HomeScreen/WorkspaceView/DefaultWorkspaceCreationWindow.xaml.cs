/*
 * Runs the dialog shown when no workspace exists, so the user can create the default one. It binds
 * a DefaultWorkspace to the list from runtime settings, starting from the default path and a
 * prompt for the name. Browse changes the folder and checks write permission, Create adds the
 * workspace, and closing without Create yields a false result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;

namespace HomeScreen.WorkspaceView
{   
    public partial class DefaultWorkspaceCreationWindow 
    {
        private readonly DefaultWorkspace defaultWorkspace;
        private readonly WorkspaceList workspaceList;
        public DefaultWorkspaceCreationWindow()
        {
            workspaceList = (WorkspaceList)RunTimeSettings.Get(NetSimConstant.WorkspaceList);
            InitializeComponent();
            // Initializer order matters: Workspace comes first so the Path setter can validate,
            // and ErrorMsg comes last so the prompt replaces whatever that validation returned.
            defaultWorkspace = new DefaultWorkspace
            {
                Workspace = workspaceList,
                Path = UserSettings.Get("DefaultWorkspacePath"),
                ErrorMsg = "Please enter workspace name."
            };
            DataContext = defaultWorkspace;
        }

        private void CreateButton_Click(object sender, RoutedEventArgs e)
        {
            // Appending the separator goes through the Path setter, so validation runs once more;
            // D:\Work becomes D:\Work\ before the workspace is created.
            if (!defaultWorkspace.Path.EndsWith(System.IO.Path.DirectorySeparatorChar))
            {
                defaultWorkspace.Path += System.IO.Path.DirectorySeparatorChar;
            }
           
            workspaceList.CreateWorkspace(defaultWorkspace.Path,defaultWorkspace.Name, "Default Workspace","Default");
            DialogResult = true;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog
            {
                DefaultDirectory = defaultWorkspace.Path,
                IsFolderPicker = true
            };
            CommonFileDialogResult result = dialog.ShowDialog();
            if (result == CommonFileDialogResult.Ok)
            {
                defaultWorkspace.Path = dialog.FileName;
                // The permission message is set after the Path setter's validation, so it
                // overrides that result and makes ISOK false.
                if (!Utility.HasWritePermission(defaultWorkspace.Path))
                {
                    defaultWorkspace.ErrorMsg = defaultWorkspace.Path + ": You do not have permission to save in this directory.";
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Any close without a true result is marked false; WorkSpaceListView casts the result
            // to bool and shows the dialog again until it is true.
            if (DialogResult == null || !(bool) DialogResult)
            {
                DialogResult = false;
            }
        }
    }
}
