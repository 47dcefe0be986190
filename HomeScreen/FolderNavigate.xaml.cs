using NetSimWorkSpaceLibrary;
using NetSimControlLibrary;
using System.Windows;
using System.Windows.Controls;

namespace HomeScreen
{
  /// <summary>
  /// Interaction logic for FolderNavigate.xaml
  /// </summary>
  public partial class FolderNavigate : UserControl
  {
    public FolderNavigate()
    {
      InitializeComponent();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      var btn = sender as System.Windows.Controls.Button;

      // The button's Tag holds the folder's path and its Content the folder's name.
      var folderPath = btn.Tag as string;

      var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
      // The folder is loaded into the shared list before the view reloads, so the view shows the
      // new contents.
      experimentList.LoadFolder(folderPath);

      ExperimentListView.ReLoadExperimentListView(folderPath);
    }
  }
}
