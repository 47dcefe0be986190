/*
 * Code-behind for the experiment panel. It sets up the search box sections and a hidden picture
 * window. It then sends toolbar and menu clicks to the shared ExperimentList, WorkspaceList and
 * run-time settings, to the external-process helpers, and to the export and import views. Most
 * handlers fetch the shared ExperimentList from RunTimeSettings, change it, and then reload the
 * ExperimentListView. The static CurrentPanel holds the most recently constructed panel, and
 * static callers such as SetTab reach the panel through it.
 */
using HomeScreen.ExperimentModel;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Linq;

namespace HomeScreen
{
  /// <summary>
  /// Interaction logic for ExperimentPanel.xaml
  /// </summary>
  public partial class ExperimentPanel : UserControl
  {
    /// <summary>
    /// Set in the constructor, so each new panel replaces the previous one. SetTab reads it, so a
    /// panel must be constructed before SetTab is called.
    /// </summary>
    public static ExperimentPanel CurrentPanel { get; private set; }

    private readonly ExpandedPicture expandedPicture;

    /// <summary>
    /// True after a search with a non-empty keyword and false after a search with an empty one.
    /// </summary>
    public bool IsSearchEnable { get; set; } = false;

    public ExperimentPanel()
    {
      this.InitializeComponent();

      CurrentPanel = this;

      // SearchTextBox_OnSearch matches on these exact section strings, so renaming one here needs
      // the same change there.
      var sections = new List<string>()
      {
        "Experiment Name",
        "Network Type",
        "Description",
        "Show All Folders"
      };
      this.SearchTextBox.SectionsList = sections;
      this.SearchTextBox.SectionsStyle = SearchTextBox.SectionsStyles.AnyOne;
      // Created hidden here and shown in EM_Loaded, once the main window exists to act as its
      // owner.
      expandedPicture = new ExpandedPicture()
      {
        Visibility = Visibility.Hidden
      };
    }

    public static void SetTab(string tabName)
    {
      // Matches on each TabItem's Name, not its header text. The first match is selected and the
      // method returns; if nothing matches, a message box reports the name.
      foreach (TabItem item in CurrentPanel.ExperimentPanelTabs.Items)
      {
        if (item.Name == tabName)
        {
          item.IsSelected = true;
          return;
        }
      }
      System.Windows.MessageBox.Show("TabName '" + tabName + "' is not found in Experiment panel Tab control.");
    }

    private void EM_Loaded(object sender, RoutedEventArgs e)
    {
      // A new model and DataContext are created on every Loaded event, so bindings start from
      // fresh state each time the control loads.
      var model = new ExperimentPanelModel();
      DataContext = model;

      // The owner is set before Show, tying the window to the main window. Hiding it right after
      // Show creates the window without leaving it on screen.
      expandedPicture.Owner = Application.Current.MainWindow;
      expandedPicture.Show();
      expandedPicture.Visibility = Visibility.Hidden;
    }

    private void OpenCode_Click(object sender, RoutedEventArgs e)
    {
      var currentWorkspacePath = RunTimeSettings.Get("CurrentWorkspacePath") as string;
      // Adds a trailing separator so the parts join cleanly: "C:\W" becomes "C:\W\src\Simulation\"
      // followed by the solution file name.
      if (!currentWorkspacePath.EndsWith(Path.DirectorySeparatorChar))
      {
        currentWorkspacePath = currentWorkspacePath + Path.DirectorySeparatorChar;
      }
      NetSimControlLibrary.ExternalProcess.OpenFile(string.Format("{0}src{1}Simulation{2}{3}", currentWorkspacePath, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, NetSimConstant.SolutionFileName));
    }

    private void ResetBinary_Click(object sender, RoutedEventArgs e)
    {
      var dialogResult = MessageBox.Show("Are you sure you want to reset all the binaries?", "NetSim", MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (dialogResult == MessageBoxResult.Yes)
      {
        // Runs only after the user answers Yes; No leaves the binaries untouched.
        var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
        experimentList.ResetBinary();
      }
    }

    private void ResetCode_Click(object sender, RoutedEventArgs e)
    {
      var dialogResult = MessageBox.Show("Are you sure you want to reset the source codes?", "NetSim", MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (dialogResult == MessageBoxResult.Yes)
      {
        var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
        experimentList.ResetCode();
      }
    }

    private void CompareCode_Click(object sender, RoutedEventArgs e)
    {
      // Stops with a message when WinMerge is not installed, before any paths are built.
      if(!Utility.CheckInstalled("WinMerge"))
      {
        MessageBox.Show("Winmerge is not installed. Please install Winmerge to use this feature.", "NetSim", MessageBoxButton.OK, MessageBoxImage.Information);
        return;
      }
      // GetFullPath resolves the "..", so a BaseDirectory of "C:\NetSim\bin\" gives
      // "C:\NetSim\src".
      var sourceFolderPath = UserSettings.Get("BaseDirectory") + "..\\src";
      sourceFolderPath = Path.GetFullPath(sourceFolderPath);
      var currentWorkspacePath = RunTimeSettings.Get("CurrentWorkspacePath") as string;
      if (!currentWorkspacePath.EndsWith(Path.DirectorySeparatorChar))
      {
        currentWorkspacePath = currentWorkspacePath + Path.DirectorySeparatorChar;
      }
      currentWorkspacePath = Path.GetFullPath(currentWorkspacePath + "src");
      // The left side is the default source under its label and the right side is the workspace
      // src folder. /r compares folders recursively, and /f limits the comparison to .h, .c and
      // .cpp files.
      string options = "/r /wl /dl \"NetSim Default source code\" /m Quick /s /f *.h;*.c;*.cpp \"" + sourceFolderPath + "\" \"" + currentWorkspacePath + "\"";
      NetSimControlLibrary.ExternalProcess.OpenCommand("WinMergeU", options);
    }

    private void OpenWorkspacePage_Click(object sender, RoutedEventArgs e)
    {
      var mainWindow = Application.Current.MainWindow as MainWindow;
      mainWindow.SetTabItem("WorkspaceList");
    }

    private void OpenWorkspaceFolder_Click(object sender, RoutedEventArgs e)
    {
      var workspaceFolder = RunTimeSettings.Get("CurrentWorkspacePath") as string;
      NetSimControlLibrary.ExternalProcess.OpenFolder(workspaceFolder);
    }

    private void SetAsCurrent_Click(object sender, RoutedEventArgs e)
    {
      // The clicked menu item's header text is used as the workspace name.
      var menuitem = e.OriginalSource as MenuItem;
      var workspaceName = menuitem.Header.ToString();
      // Returns early when the chosen workspace is already current, so no switch or reload
      // happens.
      if ((string)RunTimeSettings.Get("CurrentWorkspace") == workspaceName)
      {
        return;
      }
      var workspaceList = (WorkspaceList)RunTimeSettings.Get(NetSimConstant.WorkspaceList);
      workspaceList.SetCurrentWorkspace(workspaceName);
      ExperimentListView.ReLoadExperimentListView();
    }

    private void ExportWorkspace_Click(object sender, RoutedEventArgs e)
    {
      var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
      // Copied into a new List because AddExperiment takes a List<ExperimentInfo>.
      var exps = experimentList.GetExperimentList(".");
      var list = new List<ExperimentInfo>();
      foreach (var exp in exps)
      {
        list.Add(exp);
      }
      // The steps run in order: add the experiments, show the export tab, then turn on source
      // inclusion. CloseButton in the export view turns source inclusion back off. This needs an
      // ExportExperiment view to exist already, because its static model is used.
      ExportExperiment.AddExperiment(list);
      SetTab("ExperimentExportTab");
      ExportExperiment.SetSourceExport(true);
    }

    private void Import_Click(object sender, RoutedEventArgs e)
    {
      var importExperiment = new ImportExperiment();
      importExperiment.Owner = Application.Current.MainWindow;
      importExperiment.ShowDialog();
    }

    private void MoveUpButton_Click(object sender, RoutedEventArgs e)
    {
      var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
      // Reloads after MoveUp so the list view shows the changed order.
      experimentList.MoveUp();
      ExperimentListView.ReLoadExperimentListView("dummy");
    }

    private void RefreshButton_Click(object sender, RoutedEventArgs e)
    {
      ExperimentListView.ReLoadExperimentListView();
    }

    private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
    {
      var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
      var searchEventArg = e as SearchEventArgs;
      // The visible list is cleared and rebuilt from the full list on every search, so earlier
      // filters never pile up.
      experimentList.CurrentExperimentInfos.Clear();
      string key = searchEventArg.Keyword;
      IsSearchEnable = (key == "") ? false : true;
      // Checks run in order and each ends with continue, so an entry is added at most once.
      // Comparisons ignore case, and an empty keyword matches every entry in any selected text
      // section. With "Show All Folders" selected, entries whose NetworkType is "Folder" are kept
      // whatever the keyword.
      foreach (var entry in experimentList.FullCurrentExperimentInfos)
      {
        if (searchEventArg.Sections.Contains("Show All Folders") && entry.NetworkType == "Folder")
        {
          experimentList.CurrentExperimentInfos.Add(entry);
          continue;
        }
        if (searchEventArg.Sections.Contains("Experiment Name")  && entry.ExperimentName.Contains(key, StringComparison.CurrentCultureIgnoreCase))
        {
          experimentList.CurrentExperimentInfos.Add(entry);
          continue;
        }
        if (searchEventArg.Sections.Contains("Description")  && entry.Description.Contains(key, StringComparison.CurrentCultureIgnoreCase))
        {
          experimentList.CurrentExperimentInfos.Add(entry);
          continue;
        }
        if (searchEventArg.Sections.Contains("Keywords")  && entry.Keywords.Contains(key, StringComparison.CurrentCultureIgnoreCase))
        {
          experimentList.CurrentExperimentInfos.Add(entry);
          continue;
        }
        if (searchEventArg.Sections.Contains("Network Type")  && entry.NetworkType.Contains(key, StringComparison.CurrentCultureIgnoreCase))
        {
          experimentList.CurrentExperimentInfos.Add(entry);
          continue;
        }
      }
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      var scrollViewer = sender as ScrollViewer;
      // Keeps the view pinned to the right edge while it was there before the content grew, so
      // the newest breadcrumb stays visible.
      if (scrollViewer.HorizontalOffset >= scrollViewer.ScrollableWidth - e.ExtentWidthChange)
      {
        // Example: the content grows by 100, so ScrollableWidth becomes 500. An offset of 400
        // satisfies 400 >= 500 - 100, so the view follows to the new right end.
        scrollViewer.ScrollToRightEnd();
      }
    }

    private void Create_NewFolder_click(object sender, RoutedEventArgs e)
    {
      var experimentList = (ExperimentList)RunTimeSettings.Get(NetSimConstant.ExperimentList);
      var info = experimentList.CreateNewFolder();
      // The new folder's info is selected in the list view so it is highlighted right after it is
      // created.
      this.ExperimentListView.ExpListView.SelectedItem = info;
    }
  }
}
