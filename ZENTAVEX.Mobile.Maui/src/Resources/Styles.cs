/*
 * A resource dictionary that fills itself through InitializeComponent when constructed.
 */
namespace ZENTAVEX.Mobile.Maui.Resources;
using Microsoft.Maui.Controls;

public partial class Styles : ResourceDictionary
{
    public Styles()
    {
        InitializeComponent();
    }
}
