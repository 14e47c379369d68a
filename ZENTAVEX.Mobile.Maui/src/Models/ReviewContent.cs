/*
 * Base for reviewable items whose CheckContent command loads the content on first use and shows it
 * on later invocations.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace ZENTAVEX.Mobile.Maui.Models;

public abstract partial class ReviewContent : ObservableObject
{
    public string Name { get; set; }

    [ObservableProperty]
    private bool isLoaded;

    [ObservableProperty]
    bool isLoading;

    [RelayCommand]
    private async Task CheckContent()
    {
        if (IsLoaded)
        {
            await ViewContent();
        }
        else if (!IsLoading)
        {
            IsLoading = true;
            try
            {
                IsLoaded = await LoadContent();
            }
            finally
            {
                IsLoading = false;
            }
        }
    }

    public abstract Task<bool> LoadContent();

    public abstract Task ViewContent();
}
