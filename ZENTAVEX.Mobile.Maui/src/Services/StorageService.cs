using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services;
/// <summary>
/// Secure device storage
/// </summary>
public class StorageService : IStorageService
{
	/// <summary>
	/// Save a secure device storage item in a App specific context.
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public async Task AddItemAsync(string key, string value)
	{
		// Blank keys or values are silently ignored rather than stored, so a blank value never
		// clears an existing entry.
		if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value))
			await SecureStorage.SetAsync(key, value);
	}

	/// <summary>
	/// Delete all secure device storage in a App specific context.
	/// </summary>
	public void DeleteAll()
	{
		SecureStorage.RemoveAll();
	}

	/// <summary>
	/// Delete a secure device storage item in a App specific context.
	/// </summary>
	/// <param name="key">key</param>
	public void DeleteItem(string key)
	{
		if (!string.IsNullOrWhiteSpace(key))
			SecureStorage.Remove(key);
	}

	/// <summary>
	/// Retrieve secure device storage item in a App specific context.
	/// </summary>
	/// <param name="key"></param>
	/// <returns>value or null</returns>
	public async Task<string?> GetItemAsync(string key)
	{
		// Any read failure, such as storage that can no longer be decrypted, is reported the same
		// as a missing key: null.
		try
		{
			return !string.IsNullOrWhiteSpace(key) ?
				await SecureStorage.GetAsync(key) :
				null;
		}
		catch
		{
			// Get of Token failed
			// this can occur after updating the app
			return null;
		}
	}
}
