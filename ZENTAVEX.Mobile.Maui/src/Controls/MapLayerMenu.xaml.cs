/*
 * Presents a map-type picker that opens from a layer button. Tapping the button toggles a
 * selection panel and its background overlay. Tapping the background closes them. Choosing a type
 * sets the bindable selection and then closes the panel.
 */
using System;
using Maui.BindableProperty.Generator.Core;
using Microsoft.Maui.Maps;
using ZENTAVEX.Mobile.Maui.Resources;

namespace ZENTAVEX.Mobile.Maui.Controls;
public partial class MapLayerMenu
{
    [AutoBindable(DefaultBindingMode="OneWay")]
    private readonly MapType mapTypeSelection = MapType.Street;

    [AutoBindable(DefaultBindingMode="OneWay")]
    private readonly string icon;

    public MapLayerMenu()
    {
        InitializeComponent();
    }

    private async void LayerButton_Tapped(object sender, TappedEventArgs e)
    {
        // The panel counts as open only while it is visible and not fully faded out; any other
        // state opens it.
        if (LayerSelectionFrame.IsVisible && LayerSelectionFrame.Opacity > 0)
            await HideLayerMenuAsync();
        else
            await ShowLayerMenuAsync();
    }

    private async void MapTypeSelected_Tapped(object sender, TappedEventArgs e)
    {
        // Taps whose parameter is not a MapType are ignored.
        if (e.Parameter is MapType type)
        {
            await MapTypeSelectedAsync(type);
        }
    }

    private async void Background_Tapped(object sender, TappedEventArgs e)
    {
        await HideLayerMenuAsync();
    }

    private async Task ShowLayerMenuAsync()
    {
        // Both views are made visible first so that the fade-in can be seen.
        LayerSelectionFrame.IsVisible = true;
        BackgroundBoxView.IsVisible = true;
        await LayerSelectionFrame.FadeTo(1, length: 350);
    }

    private async Task HideLayerMenuAsync()
    {
        await LayerSelectionFrame.FadeTo(0, length: 350)
            .ContinueWith(result => MainThread.BeginInvokeOnMainThread(() =>
            {
                LayerSelectionFrame.IsVisible = false;
                BackgroundBoxView.IsVisible = false;
            }));
    }

    private async Task MapTypeSelectedAsync(MapType mapType)
    {
        MapTypeSelection = mapType;
        await HideLayerMenuAsync();
    }
}
