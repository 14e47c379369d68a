/*
 * Builds the app's shared resources, merging the Styles dictionary and adding the brand color,
 * then opens one window whose page comes from dependency injection.
 */
using ZENTAVEX.Mobile.Maui.Resources;

namespace ZENTAVEX.Mobile.BRIMELIN;

public class App : Application
{
    private readonly IServiceProvider services;

    public App( IServiceProvider services )
    {
        this.services = services;

        Resources.MergedDictionaries.Add( new Styles() );
        Resources.Add( "BrandBlueMain", Color.FromArgb( "#16469D" ) );
    }

    protected override Window CreateWindow( IActivationState? activationState )
    {
        // GetRequiredService throws if MainPage is not registered, and resolving it this way lets
        // its constructor dependencies be injected.
        return new Window( services.GetRequiredService<MainPage>() );
    }
}
