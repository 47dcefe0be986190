/*
 * Modal dialog that collects an experiment file or folder and a new workspace path into an
 * ImportExperimentModel, then asks that model to import. Both browse dialogs write the user's
 * choice into the model. The import button calls Import and then closes the dialog with a true
 * result; cancel closes it with false.
 */
using HomeScreen.ExperimentModel;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows;

namespace HomeScreen
{
  /// <summary>
  /// Interaction logic for ImportExperiment.xaml
  /// </summary>
  public partial class ImportExperiment : Window
  {
    private readonly ImportExperimentModel model;
    public ImportExperiment()
    {
      InitializeComponent();
      model = new ImportExperimentModel();
      DataContext = model;
    }

    private void Browsebutton_Click(object sender, RoutedEventArgs e)
    {
      var dialog = new CommonOpenFileDialog
      {
        InitialDirectory = "c:\\\\",
        EnsureFileExists = true,
        Multiselect = false,
        Title = "Select Netsim experiment or configuration file.",
        IsFolderPicker = model.IsFolderSelect,
      };
      // The file-type filter applies only in file mode, since folder pickers take no filters.
      if (!model.IsFolderSelect)
      {
        dialog.Filters.Add(new CommonFileDialogFilter("NetSim Experiment File", "netsimexp;netsim"));
      }
      if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
      {
        // Only an OK result writes the selection; cancelling keeps the previous file name.
        model.ExperimentFileName = dialog.FileName;
      }
    }

    private void ImportButton_Click(object sender, RoutedEventArgs e)
    {
      model.Import(this);
      // Setting DialogResult closes the window opened with ShowDialog. This line runs only after
      // Import returns.
      DialogResult = true;
    }

    private void PathBrowsebutton_Click(object sender, RoutedEventArgs e)
    {
      var dialog = new CommonOpenFileDialog
      {
        InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
        IsFolderPicker = true,
        EnsureFileExists = true,
        Multiselect = false,
        Title = "Select new workspace folder"
      };
      if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
      {
        // Only an OK result replaces the workspace path held in the model.
        model.NewWorkspacePath = dialog.FileName;
      }
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
  }
}
