/*
 * Runs the dialog that resolves a workspace entry. The user picks a new folder, which is checked
 * through a Relocate object bound as the DataContext, and OK then deletes, ignores or relocates
 * the shared WorkspaceInfo through the parent WorkspaceList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimWorkSpaceLibrary;


namespace HomeScreen
{   
    public partial class RelocateWorkspace : Window
    {
        private readonly Relocate relocate;
        readonly WorkspaceList MyParent;
        readonly WorkspaceInfo workspaceInfo;
        public RelocateWorkspace(WorkspaceInfo info, WorkspaceList parent)
        {           
            InitializeComponent();
            relocate = new Relocate(info);
            DataContext = relocate;
            MyParent = parent;
            workspaceInfo = info;
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog
            {

                DefaultDirectory = FolderPath.Text,
                IsFolderPicker = true
            };            
            CommonFileDialogResult result = dialog.ShowDialog();
            if (result == CommonFileDialogResult.Ok)
            {
                relocate.WorkspacePath = dialog.FileName;
                // The name is the last backslash-separated segment of the chosen folder, so
                // C:\Sims\MyWs gives MyWs; it is set after the path and before validation, which
                // reads both.
                var pathSegments = relocate.WorkspacePath.Split("\\");
                relocate.WorkspaceName = pathSegments[pathSegments.Length - 1];
                relocate.ValidateWorkspaceDirectory();
            }
            
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // If no radio button is checked, DialogResult is not set and the window stays open.
            if (DeleteRadioButton.IsChecked == true)
            {
                MyParent.DeleteWorkspace(workspaceInfo);
                DialogResult = false;
            }
            else if (IgnoreRadioButton.IsChecked == true)
            {
                DialogResult = false;
            }
            else if (RelocateRadioButton.IsChecked == true)
            {
                // Writes the new path into the same WorkspaceInfo object the parent passed in,
                // then has the parent validate that workspace by name.
                workspaceInfo.WorkspacePath = relocate.WorkspacePath;
                MyParent.ValidateWorkspace(workspaceInfo.WorkspaceName);
                DialogResult = true;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
