/*
 * Contract for view models that run asynchronous work when shown.
 */
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.MVVM
{
    public interface IAppearingViewModel
    {
        Task OnAppearingAsync();
    }
}
