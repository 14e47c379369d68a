/*
 * A tree node that raises property-change notifications, exposes its child nodes and tracks
 * whether those children are shown.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZENTAVEX.Mobile.Maui.Models.Interfaces;

public interface TreeNode : INotifyPropertyChanged
        {
            bool ShowChildren { get; set; }
            IEnumerable<TreeNode> Children { get; }
        }
