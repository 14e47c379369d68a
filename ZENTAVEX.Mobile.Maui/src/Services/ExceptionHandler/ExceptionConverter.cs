/*
 * Converts exceptions to and from JSON. Write emits the public properties found by reflection, and
 * Read returns a DeserializableException, first reading the InnerException member on its own and
 * then rereading the whole object from a saved copy of the reader.
 */
using Destructurama.Attributed;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZENTAVEX.Mobile.Maui.Services.ExceptionHandler;

/// <summary>
/// Manage Exception Serialization and handle Deserialization
/// </summary>
internal class ExceptionConverter : JsonConverter<Exception>
{
	public override Exception? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// Copy of the reader at the start object, used at the end to deserialize the full object a
		// second time.
		Utf8JsonReader startReader = reader;

		if (reader.TokenType != JsonTokenType.StartObject)
		{
			throw new JsonException();
		}

		int currentDepth = reader.CurrentDepth;

		Exception? innerException = null;
		bool hasInnerException = false;

		// Scans only direct members (depth + 1) until InnerException is found or the object's own
		// closing brace is reached.
		while (!hasInnerException && reader.Read() && (reader.TokenType != JsonTokenType.EndObject || reader.CurrentDepth != currentDepth))
		{
			if (reader.TokenType == JsonTokenType.PropertyName && reader.CurrentDepth == currentDepth + 1)
			{
				string? propertyName = reader.GetString();

				reader.Read();

				if (propertyName == nameof(Exception.InnerException))
				{
					hasInnerException = true;

					innerException = JsonSerializer.Deserialize<Exception>(ref reader, options);
				}
			}
		}

		// After the inner exception the reader sits mid-object, and a converter must end on the
		// object's closing token, so the remaining tokens are skipped.
		if (hasInnerException)
		{
			// Ugly way to skip ends
			while (reader.Read() && (reader.TokenType != JsonTokenType.EndObject || reader.CurrentDepth != currentDepth))
			{
			}
		}

		DeserializableException? ex = JsonSerializer.Deserialize<DeserializableException>(ref startReader);

		// With an inner exception a new instance is built, because InnerException cannot be set
		// after construction.
		return innerException != null && ex != null ? new DeserializableException(innerException, ex) : ex;
	}

	public override void Write(Utf8JsonWriter writer, Exception value, JsonSerializerOptions options)
	{
		writer.WriteStartObject();

		// Members typed as Type or from System.Reflection are left out, as are null values when
		// the options ignore nulls; a value that fails to serialize is written as an error string
		// instead.
		foreach (PropertyInfo property in value.GetType()
			.GetProperties()
			.Where(e => e.PropertyType != typeof(Type))
			.Where(e => e.PropertyType.Namespace != typeof(MemberInfo).Namespace)
			.ToList())
		{
			#region Exceptions
			// This will cause a stack overflow if we serialize
			if (property.Name == "TargetSite")
			{
				continue;
			}
			#endregion

			object? propertyValue = property.GetValue(value);

			// Skip Type values
			if (propertyValue is Type)
			{
				continue;
			}

			if (options.DefaultIgnoreCondition != JsonIgnoreCondition.WhenWritingNull ||
				propertyValue != null)
			{
				writer.WritePropertyName(property.Name);

				try
				{
					JsonSerializer.Serialize(writer, propertyValue, property.PropertyType, options);
				}
				catch (Exception ex)
				{
					writer.WriteStringValue("Serialization Error occurred - " + ex.Message);
				}
			}
		}

		writer.WriteEndObject();
	}
}
