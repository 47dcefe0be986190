namespace NetSimControlLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DropDownCheckBox.xaml
    /// </summary>
    public partial class DropDownCheckBox : UserControl
    {
        // Create And bind a model to manipulate dropdown information
        readonly DropDownCheckBoxModel dropDownCheckBoxModel;

        private List<DropDownCheckBoxInput> _BoxInputs;        

        /// <summary>
        /// Gets or sets the input display items for this control
        /// </summary>
        public List<DropDownCheckBoxInput> BoxInputs
        {
            get
            {
                return this._BoxInputs;
            }

            set
            {
                this._BoxInputs = value;
                // The new list replaces the items shown before. A null list throws inside
                // UpdateModel.
                this.dropDownCheckBoxModel.CheckBoxes.Clear();
                this.dropDownCheckBoxModel.UpdateModel(this.BoxInputs);
            }
        }

        /// <summary>
        /// Event handler for user control value changed.
        /// </summary>
        public event EventHandler<SelectedItemEventArgs> SelectionChanged;

        public string Text { get; set; }

        public string HeaderText { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownCheckBox" /> class
        /// </summary>
        public DropDownCheckBox()
        {
            this.InitializeComponent();
            this.dropDownCheckBoxModel = new DropDownCheckBoxModel();
            // The model is the DataContext so that ItemsSource "CheckBoxes" resolves against it.
            // HeaderText binds through RelativeSource and does not depend on this.
            this.DataContext = this.dropDownCheckBoxModel;
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            // The same button both opens and closes the list.
            this.ListPopup.IsOpen = !this.ListPopup.IsOpen;
        }

        private void ListPopup_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ListPopup.IsOpen = false;
        }

        public void UpdateDisplayName(int id, string newName)
        {
            this.dropDownCheckBoxModel.UpdateName(id, newName);
        }

        /// <summary>
        /// Wired to both Checked and Unchecked. The full selection is rebuilt from the model's
        /// IsSelected flags on every change, and only when someone is subscribed.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The model takes the box's state first, so the selection built below is current.
            this.dropDownCheckBoxModel.CheckBoxChecked(sender, e);
            if (this.SelectionChanged != null)
            {
                List<DropDownCheckBoxInput> results = new List<DropDownCheckBoxInput>();

                foreach (DropDownCheckBoxInput i in this.dropDownCheckBoxModel.CheckBoxes)
                {
                    if (i.IsSelected)
                    {
                        results.Add(i);
                    }
                }                
                // Count always equals SelectedItems.Count because both come from the same list.
                SelectedItemEventArgs retArgs = new SelectedItemEventArgs { SelectedItems = results };

                retArgs.Count = retArgs.SelectedItems.Count;

                this.SelectionChanged(this, retArgs);
            }
        }
    }

    /// <summary>
    /// Event Argument class to get the count of selected items on DropDownCheckBox
    /// It also returns the selected items as a list of objects.
    /// </summary>
    public class SelectedItemEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the total count of items selected for this control.
        /// It is same as the count of items in SelectedItems list.
        /// </summary>
        public int Count { get; internal set; }

        /// <summary>
        /// Gets or sets the actual selected items from the checkbox list
        /// </summary>
        public List<DropDownCheckBoxInput> SelectedItems { get; internal set; }
    }

}
