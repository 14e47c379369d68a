/*
 * Holds the shared MSAuthOptions instance so the Android host can attach its parent window after
 * construction.
 */
namespace ZENTAVEX.Mobile.Maui.Models;

public class MSAuthOptionsFactory(MSAuthOptions mSAuthOptions)
{
    public MSAuthOptions? MSAuthOptions { get; set; } = mSAuthOptions;

    public void SetAndroidParentWindow(object androidParentWindow)
    {
        // Does nothing if MSAuthOptions has been set to null.
        if (MSAuthOptions != null)
        {
            MSAuthOptions.AndroidParentWindow = androidParentWindow;
        }
    }
}
