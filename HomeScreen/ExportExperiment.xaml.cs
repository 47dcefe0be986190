/*
 * Code-behind for the export view. It keeps one static ExportExperimentModel so that other views
 * can feed it through static methods. Each constructor replaces that model, binds it as
 * DataContext, and hands its drop-down options and tree to the controls. Deleting a tree item
 * makes the model recalculate its size. Exporting or closing clears the model and returns the
 * experiment panel to its description tab.
 */
using HomeScreen.ExperimentModel;
using Microsoft.WindowsAPICodePack.Dialogs;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HomeScreen
{
  /// <summary>
  /// Interaction logic for ExportExperiment.xaml
  /// </summary>
  public partial class ExportExperiment : UserControl
  {
    /// <summary>
    /// Holds the model of the most recently constructed view. AddExperiment and SetSourceExport
    /// need such a model to exist.
    /// </summary>
    private static ExportExperimentModel exportExperimentModel;

    public static void Refresh()
    {

      // The null check lets Refresh be called before any view has been built.
      if(exportExperimentModel != null)
      { 
        exportExperimentModel.Clear();
      }
    }
    private void ExportExperiment_Loaded(object sender, RoutedEventArgs e)
    {
      exportExperimentModel.Clear();
    }

    public ExportExperiment()
    {
      InitializeComponent();
      exportExperimentModel = new ExportExperimentModel();
      DataContext = exportExperimentModel;
      DropDownSelector.BoxInputs = exportExperimentModel.DropDownOptions;
      this.ExportedExperimentList.ItemsSource = exportExperimentModel.Tree;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      exportExperimentModel.Clear();
      // Closing also turns off source inclusion, which ExportWorkspace_Click in the panel turns
      // on.
      exportExperimentModel.IsSrcIncluded = false;
      ExperimentPanel.SetTab("ExperimentDescriptionTab");
    }

    private void DropDownSelector_SelectionChanged(object sender, SelectedItemEventArgs e)
    {
      exportExperimentModel.UpdateSizeStr();
    }

    private void Delete()
    { 
      if (ExportedExperimentList.SelectedItem == null)
      {
        return;
      }
      // Uses an exact type comparison: only an item whose runtime type is Leaf goes to DeleteLeaf.
      // Anything else is cast to Branch.
      if(ExportedExperimentList.SelectedItem.GetType() == typeof(HomeScreen.ExperimentModel.Leaf))
      {
        exportExperimentModel.DeleteLeaf(ExportedExperimentList.SelectedItem as Leaf);
      }
      else
      {
        exportExperimentModel.DeleteBranch(ExportedExperimentList.SelectedItem as Branch);
      }
      // The size is recalculated before the size string is rebuilt, so the string shows the size
      // after the delete.
      exportExperimentModel.CalculateSize();
      exportExperimentModel.UpdateSizeStr();
    }
    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Delete();
    }

    private void ExportButton_Click(object sender, RoutedEventArgs e)
    {
      exportExperimentModel.Export();
      ExperimentPanel.SetTab("ExperimentDescriptionTab");
      // Clear runs after Export and the tab switch, so the tree is emptied once the export call
      // returns.
      exportExperimentModel.Clear();
    }

    public static void AddExperiment(List<ExperimentInfo> experiments)
    {
      exportExperimentModel.AddExperimentFromList(experiments);
    }

    public static void SetSourceExport(bool isExport)
    {
      exportExperimentModel.IsSrcIncluded = isExport;
    }

    private void BrowseButton_Click(object sender, RoutedEventArgs e)
    {
      var dialog = new CommonOpenFileDialog(){
        DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
        IsFolderPicker = true
      };
      if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
      {
        exportExperimentModel.ExportFolderPath = dialog.FileName;
      }
    }
  }
}
