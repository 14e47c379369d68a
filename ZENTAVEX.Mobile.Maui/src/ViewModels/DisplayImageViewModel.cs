/*
 * Stores the image bytes passed in as the view model parameter and sets ErrorMessage to one of two
 * resource strings, chosen by the array's length.
 */
using ZENTAVEX.Mobile.Maui.MVVM;
using ZENTAVEX.Mobile.Maui.Resources;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZENTAVEX.Mobile.Maui.ViewModels;

public partial class DisplayImageViewModel : ViewModel<byte[]>
{
    const int MaxFileSize = 4700000;

    [ObservableProperty]
    byte[] imageAsByteArray;

    [ObservableProperty]
    string errorMessage;

    public override void InitParameters(byte[] param1)
    {
        ImageAsByteArray = param1;

        // The limit is inclusive, so 4,700,000 bytes gets the large-file message and 4,699,999
        // falls through to the generic one.
        if (param1.Length >= MaxFileSize)
        {
            ErrorMessage = AppResources.androidLargeFileToDisplayImage;
            return;
        }


        ErrorMessage = AppResources.unableToDisplayImage;
    }
}
