/*
 * Code-behind for the examples tab. It binds to one of two shared example models, chosen by the
 * control's Tag, and forwards search box queries to that model. It also opens help PDFs and shows
 * image previews for the selected experiment. Grid's data context follows the model's
 * SelectedLeaf, so the detail area reflects the current selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using HomeScreen.ExampleTabModel;
using NetSimControlLibrary;
using System.Windows.Input;

namespace HomeScreen.ExampleTabView
{
    public partial class ExampleTab : UserControl
    {
        private SimulationExampleModel Model;

        public ExampleTab()
        {
            InitializeComponent();

            // These section names must match the strings LeafIncludedInSearch checks in
            // SimulationExampleModel, or that section never produces a match.
            var list = new List<string>
            {
                "Experiment Name", "Description", "Keywords"
            };
            SearchTextBox.SectionsList = list;
            SearchTextBox.SectionsStyle = SearchTextBox.SectionsStyles.BelowTextBox;
        }

        private void ExampleTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Clearing the data context first forces the bindings to refresh even when the new
            // value is the same leaf object.
            Grid.DataContext = null;
            Grid.DataContext = Model.SelectedLeaf;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the tags "Simulation" and "Experiment" assign a model; for any other tag, Model
            // stays unset.
            string type = Tag as string;
            if (type == "Simulation")
            {
                DataContext = null;
                Model = (SimulationExampleModel)RunTimeSettings.Get(NetSimConstant.SimulationExampleModel);
                DataContext = Model;
                Grid.DataContext = Model.SelectedLeaf;
            }
            else if (type == "Experiment")
            {
                DataContext = null;
                Model = (SimulationExampleModel)RunTimeSettings.Get(NetSimConstant.ExperimentExampleModel);
                DataContext = Model;
                Grid.DataContext = Model.SelectedLeaf;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;
            // The Tag is treated as a path relative to the base directory. It is joined without an
            // inserted separator and then normalised to a full path.
            ExternalProcess.OpenPdf(Path.GetFullPath(UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + bt.Tag));
        }

        private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            var args = e as SearchEventArgs;
            Model.Search(args);
        }
        
        private void ExpImgInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            var leaf = Model.SelectedLeaf;

            if (leaf == null)
                return;

            // The preview appears only when the stored path names an existing file. The popup's
            // left edge is placed 650 units to the left of the cursor's position in the main
            // window.
            if (File.Exists(leaf.ScenarioFileName))
            {
                ExpandedPicture.CurrentPicturePath = leaf.ScenarioFileName;
                Point p = Mouse.GetPosition(Application.Current.MainWindow);
                ExpandedPicture.Current.Left = p.X - 650;
                ExpandedPicture.Current.Visibility = Visibility.Visible;
            }
        }

        private void ExpResultImgInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            var leaf = Model.SelectedLeaf;

            if (leaf == null)
                return;

            if (File.Exists(leaf.ResultFileName))
            {
                ExpandedPicture.CurrentPicturePath = leaf.ResultFileName;
                Point p = Mouse.GetPosition(Application.Current.MainWindow);
                ExpandedPicture.Current.Left = p.X - 650;
                ExpandedPicture.Current.Visibility = Visibility.Visible;
            }
        }

        private void ExpImgInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            ExpandedPicture.Current.Visibility = Visibility.Hidden;
        }
    }
}
