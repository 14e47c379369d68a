using System;

namespace ZENTAVEX.Mobile.Maui.Services.ExceptionHandler;

/// <summary>
/// Holds information about a crash and the time of the crash for serialization.
/// </summary>
public class Crashlog
{
	/// <summary>
	/// Use Now date/time for the crash.
	/// </summary>
	/// <param name="exception"></param>
	public Crashlog(Exception exception)
	{
		// Local time, not UTC, so stored timestamps depend on the device time zone.
		Timestamp = DateTime.Now;
		Exception = exception;
	}

	/// <summary>
	/// Date and time of the crash.
	/// </summary>
	public DateTime Timestamp { get; set; }

	/// <summary>
	/// The exception that caused the crash.
	/// </summary>
	public Exception? Exception { get; set; }
}
