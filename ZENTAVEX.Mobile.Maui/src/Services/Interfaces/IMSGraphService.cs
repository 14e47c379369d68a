/*
 * Lists OneDrive items as Microsoft Graph DriveItem objects, either at the drive root or in a
 * folder given by item id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph.Models;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IMSGraphService
    {
        Task<List<DriveItem>> GetOneDriveRootFilesAsync();
        Task<List<DriveItem>> GetOneDriveFilesFromFolderAsync(string itemId);
    }
