namespace NetSimControlLibrary
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A text box that raises OnSearch with its text and the ticked sections whenever the text
    /// changes, including to empty, and whenever a section is ticked or cleared. The sections are
    /// offered as tick boxes, all ticked at first: in a list under the box while it has focus
    /// (BelowTextBox), or in its context menu (AnyOne).
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent OnSearchEvent = EventManager.RegisterRoutedEvent(
            "OnSearch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        private readonly Popup below = new Popup { Placement = PlacementMode.Bottom, StaysOpen = true };
        private List<string> sectionsList = new List<string>();
        private List<CheckBox> boxes = new List<CheckBox>();
        private SectionsStyles sectionsStyle = SectionsStyles.AnyOne;

        public enum SectionsStyles
        {
            AnyOne,
            BelowTextBox
        }

        public SearchTextBox()
        {
            below.PlacementTarget = this;
            GotKeyboardFocus += (s, e) => below.IsOpen = sectionsStyle == SectionsStyles.BelowTextBox && boxes.Count > 0;
            LostKeyboardFocus += (s, e) => below.IsOpen = false;
        }

        public event RoutedEventHandler OnSearch
        {
            add { AddHandler(OnSearchEvent, value); }
            remove { RemoveHandler(OnSearchEvent, value); }
        }

        public List<string> SectionsList
        {
            get { return sectionsList; }
            set
            {
                sectionsList = value;
                ShowSections();
            }
        }

        public SectionsStyles SectionsStyle
        {
            get { return sectionsStyle; }
            set
            {
                sectionsStyle = value;
                ShowSections();
            }
        }

        /// <summary>
        /// Makes a tick box for each section, all ticked, and places them as the style says. The
        /// boxes take no focus, so the text box keeps it while they are clicked.
        /// </summary>
        private void ShowSections()
        {
            boxes = sectionsList.Select(name => new CheckBox { Content = name, IsChecked = true, Focusable = false, Margin = new Thickness(4, 2, 4, 2) }).ToList();
            boxes.ForEach(box => box.Click += (s, e) => RaiseSearch());
            var panel = new StackPanel { Background = SystemColors.WindowBrush };
            boxes.ForEach(box => panel.Children.Add(box));
            below.Child = sectionsStyle == SectionsStyles.BelowTextBox ? panel : null;
            ContextMenu = sectionsStyle == SectionsStyles.AnyOne ? new ContextMenu { ItemsSource = new[] { panel } } : null;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RaiseSearch();
        }

        private void RaiseSearch()
        {
            RaiseEvent(new SearchEventArgs(OnSearchEvent)
            {
                Keyword = Text,
                Sections = boxes.Where(box => box.IsChecked == true).Select(box => (string)box.Content).ToList()
            });
        }
    }
}
