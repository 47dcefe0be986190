using System;
using System.Windows;
using System.Windows.Controls;
using NetSimControlLibrary;

namespace HomeScreen
{
    public partial class MainWindow
    {
        private object targetcontrol;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activation is queued until after loading finishes, so the window is brought to the front
        /// once it is shown.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The one workspace list every screen reads, made once the main window is up, since it
            // may show dialogs owned by this window and switch its tabs.
            if (RunTimeSettings.Get(NetSimConstant.WorkspaceList) == null)
            {
                var workspaces = new NetSimWorkSpaceLibrary.WorkspaceList();
                if (workspaces.Count() == 0)
                {
                    WorkSpaceListView.CallDefaultWorkspaceCreation();
                }
            }
            Dispatcher.BeginInvoke(new Action(() => Activate()));
        }

        /// <summary>
        /// Used to Set Main control window to selected TabItem
        /// </summary>
        /// <param name="tabName">Constant string from NetSimControlLibrary.MainWindowTabName</param>
        /// <example>
        /// ((MainWindow)Application.Current.MainWindow).SetTabItem(NetSimControlLibrary.MainWindowTabName.NewSimulationTile);
        /// </example>
        public void SetTabItem(string tabName)
        {
            // Matches on TabItem.Name, so the name passed in must equal an x:Name or a name given
            // to AddTabItem.
            foreach (TabItem tabitem in HomeScreenMainTabControl.Items)
            {
                if (tabitem.Name == tabName)
                {
                    tabitem.IsSelected = true;
                    return;
                }              
            }
            MessageBox.Show("TabName '" + tabName + "' is not found in Home Screen Tab control.");
        }        


        /// <summary>
        /// Names are not checked for duplicates; lookups by name stop at the first match.
        /// </summary>
        public void AddTabItem(string name, object item)
        {
            TabItem t = new TabItem() { Name = name, Content = item};
            HomeScreenMainTabControl.Items.Add(t);
        }

        /// <summary>
        /// Removes only the first tab whose content is this exact object, by reference; nothing
        /// happens if none matches.
        /// </summary>
        public void RemoveTabItem(object item)
        {
            //To remove from Tab control, need to find Tabitem for this item
            foreach (TabItem tabitem in HomeScreenMainTabControl.Items)
            {
                if (tabitem.Content == item)
                {
                    HomeScreenMainTabControl.Items.Remove(tabitem);
                    break;
                }
            }
            
        }

        /// <summary>
        /// Removes only the first tab with this name.
        /// </summary>
        public void RemoveTabItem(string name)
        {
            //To remove from Tab control, need to find Tabitem for this item
            foreach (TabItem tabitem in HomeScreenMainTabControl.Items)
            {
                if (tabitem.Name == name)
                {
                    HomeScreenMainTabControl.Items.Remove(tabitem);
                    break;
                }
            }

        }
    }
}
