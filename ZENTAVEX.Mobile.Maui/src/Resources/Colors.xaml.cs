/*
 * Code-behind for a MAUI resource dictionary whose entries are declared in XAML.
 */
namespace ZENTAVEX.Mobile.Maui.Resources
{
	public partial class Colors : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		public Colors()
		{
			// Populates the dictionary from its XAML.
			InitializeComponent();
		}
	}
}
