using System.Collections.Generic;

namespace ZENTAVEX.Mobile.Maui.Controls;

public class ZENTAVEXGradientBrush : LinearGradientBrush
{
    #region Properties 
    public List<Color> Colors
    {
        get => (List<Color>)GetValue(ColorsProperty);
        set => SetValue(ColorsProperty, value);
    }

    /// <summary>
    /// The Green and Blue default list does not raise ColorChanged, so no stops are built until
    /// Colors is assigned.
    /// </summary>
    public static readonly BindableProperty ColorsProperty =
        BindableProperty.Create(nameof(Colors), typeof(List<Color>), typeof(object), new List<Color> { Microsoft.Maui.Graphics.Colors.Green, Microsoft.Maui.Graphics.Colors.Blue }, BindingMode.OneWay, propertyChanged: ColorChanged);
    #endregion

    #region Methods
    /// <summary>
    /// Only a non-null List&lt;Color&gt; rebuilds the stops. Assigning null keeps the previous
    /// gradient.
    /// </summary>
    private static void ColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var colors = newValue as List<Color>;
        if (colors != null)
        {
            (bindable as ZENTAVEXGradientBrush)?.SetGradientStops(colors);
        }
    }

    private void SetGradientStops(List<Color> colors)
    {
        GradientStopCollection gradientStops = new GradientStopCollection();
        // The last stop is pinned to 1 and the others use i/(Count - 1). For three colours the
        // offsets are 0, 0.5 and 1; a single colour gets offset 1; an empty list leaves no stops.
        for (int i = 0; i < colors.Count; i++)
        {
            gradientStops.Add(new GradientStop
            {
                Color = colors[i],
                Offset = i == colors.Count - 1 ? 1 : (float)i / (colors.Count - 1)
            });
        }
        GradientStops = gradientStops;
    }
    #endregion
}
