/*
 * Contract for view models that need an asynchronous initialization step.
 */
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.MVVM
{
    public interface IInitViewModel
    {
        Task InitAsync();
    }
}
