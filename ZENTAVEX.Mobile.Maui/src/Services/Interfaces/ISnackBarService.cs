/*
 * Shows a snackbar message, positive by default, and returns the ISnackbar.
 */
using CommunityToolkit.Maui.Core;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface ISnackBarService
{
    public ISnackbar ShowSnackBar(string message, bool isPositive = true);
}
