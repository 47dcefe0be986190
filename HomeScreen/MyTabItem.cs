using System.Windows.Controls;

namespace HomeScreen
{
    /// <summary>
    /// Tab item that carries a component id alongside the standard tab content.
    /// </summary>
    public class MyTabItem : TabItem
    {
        /// <summary>
        /// gets or set component id to decide whether to show export command in context menu
        /// </summary>
        public int ComponentId { get; set; }
    }
}
