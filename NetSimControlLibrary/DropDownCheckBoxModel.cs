namespace NetSimControlLibrary
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ViewModel class for the DropDownCheckBox.
    /// </summary>
    public class DropDownCheckBoxModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownCheckBoxModel" /> class
        /// </summary>
        public DropDownCheckBoxModel()
        {
            this.CheckBoxes = new ObservableCollection<DropDownCheckBoxInput>();            
        }

        /// <summary>
        /// Gets or sets the collection of checkboxes and their display option for user input.
        /// </summary>
        public ObservableCollection<DropDownCheckBoxInput> CheckBoxes { get; set; }

        /// <summary>
        /// Updates the dropdown checkbox display to the user with visible as well as readonly properties
        /// </summary>
        /// <param name="inputs"> List of checkboxes to be displayed with read and writable options </param>
        public void UpdateModel(List<DropDownCheckBoxInput> inputs)
        {
            // Appends in the given order without checking for duplicate Ids.
            foreach (DropDownCheckBoxInput i in inputs)
            {
                this.CheckBoxes.Add(i);
            }
        }

        /// <summary>
        /// Linear search that returns the first input with this Id, or null when none matches.
        /// </summary>
        private DropDownCheckBoxInput FindInput(int id)
        {
            foreach (DropDownCheckBoxInput i in this.CheckBoxes)
            {
                if (i.Id == id)
                {
                    return i;
                }
            }

            return null;
        }
        internal void CheckBoxChecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            // Tag carries the Id through the XAML binding.
            this.FindInput((int)cb.Tag).IsSelected = cb.IsChecked.Value;
        }

        /// <summary>
        /// id must exist in CheckBoxes. Only the shown TextBlock changes; DisplayName keeps its old
        /// value.
        /// </summary>
        public void UpdateName(int id, string newName)
        {
            this.FindInput(id).Block.Text = newName;
        }
    }

}
