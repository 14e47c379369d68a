/*
 * Builds the page around an injected FileDirectoryViewModel, handing it to the InitPage base
 * constructor.
 */
using ZENTAVEX.Mobile.Maui.MVVM;

namespace ZENTAVEX.Mobile.Maui.Views;

public partial class FileDirectoryPage : InitPage
{
	public FileDirectoryPage(ViewModels.FileDirectoryViewModel vm) : base(vm)
	{
		InitializeComponent();
	}
}
