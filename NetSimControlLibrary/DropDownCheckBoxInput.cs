namespace NetSimControlLibrary
{
    using System.Windows.Controls;    

    /// <summary>
    /// Class for checkbox input for unique selections
    /// Id property must be unique as duplicate Ids may cause wrong selections 
    /// in the DropDownCheckBox control.
    /// </summary>
    public class DropDownCheckBoxInput
    {
        /// <summary>
        /// Backing field for IsSelected property
        /// </summary>
        private bool _IsSelected;

        /// <summary>
        /// Gets or sets the Id of the InputModel object 
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets display Name of this InputModel object 
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this InputModel object is selected/checked or not.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }

            set
            {
                this._IsSelected = value;
            }
        }

        /// <summary>
        /// Bound to the CheckBox IsEnabled, so false shows the item but blocks toggling it.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// The CheckBox shows Block, not DisplayName. Being a UI element, a Block can have only one
        /// visual parent, so an input belongs in one list at a time.
        /// </summary>
        public TextBlock Block { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownCheckBoxInput" /> class
        /// </summary>
        /// <param name="id">Id of this InputModel object</param>
        /// <param name="name">Display name of this InputModel object</param>
        /// <param name="isSelected">Whether this InputModel object should be selected or not</param>
        public DropDownCheckBoxInput(int id, string name, bool isSelected, bool isEnabled)
        {
            this.Id = id;
            this.DisplayName = name;
            this.IsSelected = isSelected;
            this.IsEnabled = isEnabled;
            // Block copies name once. Later DisplayName changes are not reflected on screen.
            this.Block = new TextBlock() { Text = name };
        }

        /// <summary>
        /// DisplayName stays null with this constructor, and the given TextBlock is shown as is.
        /// </summary>
        public DropDownCheckBoxInput(int id, TextBlock textBlock, bool isSelected, bool isEnabled)
        {
            this.Id = id;
            this.IsSelected = isSelected;
            this.IsEnabled = isEnabled;
            this.Block = textBlock;
            
        }
    }
}
