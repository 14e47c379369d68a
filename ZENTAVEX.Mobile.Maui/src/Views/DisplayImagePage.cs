using ZENTAVEX.Mobile.Maui.Resources;
using ZENTAVEX.Mobile.Maui.ViewModels;

namespace ZENTAVEX.Mobile.Maui.Views;

/// <summary>
/// Shows the image over its error message, so the message is seen only where the image cannot be
/// drawn; an image too large to display is not drawn at all.
/// </summary>
public class DisplayImagePage : ContentPage
{
    private readonly DisplayImageViewModel viewModel;
    private readonly Image image = new() { Aspect = Aspect.AspectFit };
    private readonly Label errorLabel = new() { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

    public DisplayImagePage(DisplayImageViewModel vm)
    {
        BindingContext = viewModel = vm;
        errorLabel.SetBinding(Label.TextProperty, nameof(DisplayImageViewModel.ErrorMessage));
        vm.PropertyChanged += (sender, e) => ShowImage();
        Content = new Grid { errorLabel, image };
        ShowImage();
    }

    private void ShowImage()
    {
        var bytes = viewModel.ImageAsByteArray;
        image.IsVisible = bytes is not null && viewModel.ErrorMessage != AppResources.androidLargeFileToDisplayImage;
        image.Source = image.IsVisible ? ImageSource.FromStream(() => new MemoryStream(bytes!)) : null;
    }
}
