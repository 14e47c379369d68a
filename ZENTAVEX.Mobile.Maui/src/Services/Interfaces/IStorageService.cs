/*
 * String key-value storage with asynchronous add and get, and synchronous delete.
 */
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IStorageService
{
    void DeleteAll();
    void DeleteItem(string key);
    Task AddItemAsync(string key, string value);
    Task<string> GetItemAsync(string key);
}
