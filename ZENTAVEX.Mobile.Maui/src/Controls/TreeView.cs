/*
 * Draws a tree recursively from bindings: each TreeView shows its bound node through the template
 * and, below it, a bound list of children, each of which is another TreeView. Tapping the node
 * flips ShowChildren, which the child list's visibility is bound to, and then hands the node to
 * the command.
 */
using System.Windows.Input;
using ZENTAVEX.Mobile.Maui.Models.Interfaces;

namespace ZENTAVEX.Mobile.Maui.Controls;

/// <summary>
/// Shows its node (the binding context) with DataTemplate and, while the node's ShowChildren is
/// set, each child as a nested TreeView with the same settings.
/// </summary>
public class TreeView : ContentView
{
    public static readonly BindableProperty LoadOnDemandProperty =
        BindableProperty.Create(nameof(LoadOnDemand), typeof(bool), typeof(TreeView), false);

    public static readonly BindableProperty ItemTappedCommandProperty =
        BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(TreeView));

    public static readonly BindableProperty DataTemplateProperty =
        BindableProperty.Create(nameof(DataTemplate), typeof(DataTemplate), typeof(TreeView), propertyChanged: DataTemplateChanged);

    public bool LoadOnDemand
    {
        get => (bool)GetValue(LoadOnDemandProperty);
        set => SetValue(LoadOnDemandProperty, value);
    }

    public ICommand ItemTappedCommand
    {
        get => (ICommand)GetValue(ItemTappedCommandProperty);
        set => SetValue(ItemTappedCommandProperty, value);
    }

    public DataTemplate DataTemplate
    {
        get => (DataTemplate)GetValue(DataTemplateProperty);
        set => SetValue(DataTemplateProperty, value);
    }

    private readonly ContentView node = new();
    /// <summary>
    /// The 20-unit left padding stacks per level, so a third-level node is indented 60 units.
    /// </summary>
    private readonly VerticalStackLayout children = new() { Padding = new Thickness(20, 0, 0, 0) };

    public TreeView()
    {
        var tap = new TapGestureRecognizer();
        tap.Tapped += (sender, e) => OnNodeTapped();
        node.GestureRecognizers.Add(tap);

        // Both bindings are relative to the BindingContext, and BindableLayout gives each created
        // child TreeView its own child node as context.
        children.SetBinding(IsVisibleProperty, nameof(TreeNode.ShowChildren));
        children.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TreeNode.Children));
        // The lambda reads this view's settings when each child is created, so a setting changed
        // later does not reach children that already exist.
        BindableLayout.SetItemTemplate(children, new DataTemplate(() => new TreeView
        {
            LoadOnDemand = LoadOnDemand,
            ItemTappedCommand = ItemTappedCommand,
            DataTemplate = DataTemplate
        }));

        Content = new VerticalStackLayout { node, children };
    }

    /// <summary>
    /// A node with children, or one that reports HasChildren when they load on demand, opens or
    /// closes and is handed to ItemTappedCommand.
    /// </summary>
    public void OnNodeTapped()
    {
        if (BindingContext is not TreeNode treeNode)
            return;

        // HasChildren is checked instead of Children, so a node whose children are not yet loaded
        // can still open. A null Children makes Any() yield null, so the comparison with true is
        // false.
        var hasChildren = LoadOnDemand && treeNode is LoadOnDemandTreeNode onDemand
            ? onDemand.HasChildren
            : treeNode.Children?.Any() == true;
        if (!hasChildren)
            return;

        // ShowChildren is flipped before the command runs, so the command sees the new state; a
        // leaf never reaches the command.
        treeNode.ShowChildren = !treeNode.ShowChildren;
        if (ItemTappedCommand?.CanExecute(treeNode) == true)
            ItemTappedCommand.Execute(treeNode);
    }

    /// <summary>
    /// Content is rebuilt only when the template changes. A template that does not produce a View,
    /// or a null template, leaves the node empty.
    /// </summary>
    private static void DataTemplateChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((TreeView)bindable).node.Content = (newValue as DataTemplate)?.CreateContent() as View;
    }
}
