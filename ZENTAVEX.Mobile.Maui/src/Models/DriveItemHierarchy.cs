/*
 * Wraps a Graph DriveItem as an observable tree node whose children, loading flag and expanded
 * state are bound by the UI and filled on demand.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Graph.Models;
using System.Collections.ObjectModel;
using ZENTAVEX.Mobile.Maui.Models.Interfaces;
using System.Collections.Generic;

namespace ZENTAVEX.Mobile.Maui.Models;

public partial class DriveItemHierarchy : ObservableObject, LoadOnDemandTreeNode
{
    [ObservableProperty]
    ObservableCollection<DriveItemHierarchy> children;

    [ObservableProperty]
    bool isLoading;

    /// <summary>
    /// HasChildren is computed from Item, so replacing Item also raises its change notification.
    /// </summary>
    [NotifyPropertyChangedFor(nameof(HasChildren))]
    [ObservableProperty]
    DriveItem item;

    [ObservableProperty]
    bool showChildren;

    public DriveItemHierarchy(DriveItem driveItem) => Item = driveItem;

    /// <summary>
    /// A file has no Folder facet, so the lifted comparison yields false; a folder needs a child
    /// count above zero.
    /// </summary>
    public bool HasChildren => Item.Folder?.ChildCount > 0;

    IEnumerable<TreeNode> TreeNode.Children => Children;
}
