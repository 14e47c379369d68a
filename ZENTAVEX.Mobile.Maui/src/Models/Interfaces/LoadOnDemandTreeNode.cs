/*
 * Extends TreeNode with a loading flag and a read-only children indicator.
 */
namespace ZENTAVEX.Mobile.Maui.Models.Interfaces;

public interface LoadOnDemandTreeNode : TreeNode
        {
            bool IsLoading { get; set; }
            bool HasChildren { get; }
        }
