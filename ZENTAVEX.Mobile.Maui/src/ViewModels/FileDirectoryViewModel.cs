using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Graph.Models;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.MVVM;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;

namespace ZENTAVEX.Mobile.Maui.ViewModels;

/// <summary>
/// Browses the user's OneDrive; a tapped file goes back to the page that opened the browser.
/// </summary>
public partial class FileDirectoryViewModel : ViewModelWithReturn<DriveItem, object, object>, IInitViewModel
{
    private readonly IMSGraphService graphService;

    [ObservableProperty]
    ObservableCollection<DriveItemHierarchy> source;

    [ObservableProperty]
    bool isRefreshing;

    [ObservableProperty]
    bool isLoading;

    public FileDirectoryViewModel(IMSGraphService graphService)
    {
        this.graphService = graphService;
    }

    /// <summary>
    /// The browser takes no parameters besides the recipient id.
    /// </summary>
    public override void InitParameters(object param1, object param2)
    {
    }

    public async Task InitAsync()
    {
        await LoadRootAsync();
    }

    [RelayCommand]
    private async Task Refresh()
    {
        try
        {
            await LoadRootAsync();
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    /// <summary>
    /// Loads a folder's children the first time it is expanded.
    /// </summary>
    [RelayCommand]
    private async Task FolderExpanded(DriveItemHierarchy item)
    {
        if (item.Children is not null || !item.HasChildren)
            return;

        item.IsLoading = IsLoading = true;
        try
        {
            item.Children = ToHierarchy(await graphService.GetOneDriveFilesFromFolderAsync(item.Item.Id));
        }
        finally
        {
            item.IsLoading = IsLoading = false;
        }
    }

    /// <summary>
    /// A file is handed back and the browser closes; folders only expand.
    /// </summary>
    [RelayCommand]
    private async Task ItemTapped(DriveItemHierarchy item)
    {
        if (item.Item.Folder is null)
        {
            await GoBackAsync(item.Item);
        }
    }

    private async Task LoadRootAsync()
    {
        Source = ToHierarchy(await graphService.GetOneDriveRootFilesAsync());
    }

    private static ObservableCollection<DriveItemHierarchy> ToHierarchy(List<DriveItem> items)
    {
        return new ObservableCollection<DriveItemHierarchy>((items ?? new List<DriveItem>()).Select(i => new DriveItemHierarchy(i)));
    }
}
