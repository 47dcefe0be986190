/*
 * Runs the dialog that adds a workspace to a given WorkspaceList. A Create view model validates
 * the name and folder as they change, and Browse picks the folder. OK creates the workspace with
 * the typed description and the type "New".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimWorkSpaceLibrary;


namespace HomeScreen.WorkspaceView
{
    /// <summary>
    /// Interaction logic for NewWorkspace.xaml
    /// </summary>
    public partial class NewWorkspace
    {
        private readonly Create create;
        private readonly WorkspaceList workspaceList;
        public NewWorkspace(WorkspaceList workspaces)
        {
            workspaceList = workspaces;
            InitializeComponent();
            // Workspace is assigned before WorkspacePath so the path setter can validate against
            // the list, and ErrorMsg is set last so the dialog opens with the name prompt.
            create = new Create
            {
                Workspace = workspaceList,
                WorkspacePath = NetSimControlLibrary.UserSettings.Get("DefaultWorkspacePath"),
                ErrorMsg = "Please enter workspace name."
            };
            DataContext = create;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog
            {

                DefaultDirectory = create.WorkspacePath,
                IsFolderPicker = true
            };          
            CommonFileDialogResult result = dialog.ShowDialog();
            if (result == CommonFileDialogResult.Ok)
            {
                // Setting the path re-runs validation with the current name, updating the error
                // text and ISOK.
                create.WorkspacePath = dialog.FileName;
            }

        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The separator is added through the setter, which validates again, and the workspace
            // is then created at a folder with a trailing separator, such as D:\Work\.
            if (!create.WorkspacePath.EndsWith(System.IO.Path.DirectorySeparatorChar))
            {
                create.WorkspacePath += System.IO.Path.DirectorySeparatorChar;
            }
          
            workspaceList.CreateWorkspace(create.WorkspacePath, create.WorkspaceName, WorkspaceDescription.Text, "New");
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
