/*
 * Rebuilds an exception from JSON: the read-only Message, Data and StackTrace of Exception are
 * overridden to return settable properties that System.Text.Json fills under the original names.
 */
using Destructurama.Attributed;
using System.Collections;
using System.Text.Json.Serialization;

namespace ZENTAVEX.Mobile.Maui.Services.ExceptionHandler;

/// <summary>
/// Used to reconstruct exceptions with information embedded
/// </summary>
internal class DeserializableException : Exception
{
	/// <summary>
	/// Construtor
	/// </summary>
	public DeserializableException()
	{
	}

	/// <summary>
	/// Copies a deserialized instance while attaching an inner exception, which Exception accepts
	/// only through its base constructor.
	/// </summary>
	public DeserializableException(Exception innerException, DeserializableException ex)
		: base(ex.Message, innerException)
	{
		DeserializeableMessage = ex.DeserializeableMessage;
		DeserializeableData = ex.DeserializeableData;
		DeserializeableStackTrace = ex.DeserializeableStackTrace;

		HelpLink = ex.HelpLink;
		Source = ex.Source;
		HResult = ex.HResult;
	}

	[JsonIgnore]
	public override string Message => DeserializeableMessage;

	/// <summary>
	/// NotLogged keeps these backing values out of Destructurama-destructured logs; with no JSON
	/// value they stay null despite the non-nullable type.
	/// </summary>
	[NotLogged]
	[JsonPropertyName(nameof(Message))]
	public string DeserializeableMessage { get; set; } = default!;

	[JsonIgnore]
	public override IDictionary Data => DeserializeableData;

	[NotLogged]
	[JsonPropertyName(nameof(Data))]
	public IDictionary DeserializeableData { get; set; } = default!;

	[JsonIgnore]
	public override string? StackTrace => DeserializeableStackTrace;

	[NotLogged]
	[JsonPropertyName(nameof(StackTrace))]
	public string DeserializeableStackTrace { get; set; } = default!;
}
