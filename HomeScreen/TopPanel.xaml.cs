/*
 * Fills the top panel's version and edition labels from user settings when the panel loads.
 */
using System.Windows;
using System.Windows.Controls;
using NetSimControlLibrary;

namespace HomeScreen
{
	/// <summary>
	/// Interaction logic for TopPanel.xaml
	/// </summary>
	public partial class TopPanel
	{
		public TopPanel()
		{
			InitializeComponent();
		}

		private void TopPanel_Loaded(object sender, RoutedEventArgs e)
		{
		    // A missing setting leaves the label empty rather than showing "Version" alone.
		    versionInfo.Text = UserSettings.CheckAndGet("FullVersionNumber", out var versionNumber)
		        ? "Version " + versionNumber
		        : "";
		    VersionType.Text = UserSettings.CheckAndGet("LongVersionType", out var versionType) ? versionType : "";
		}
	}
}
