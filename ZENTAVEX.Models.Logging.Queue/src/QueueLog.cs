/*
 * Holds one log entry as settable properties: message, optional JSON text for an object and extra
 * properties, time, severity, index, source and host.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace ZENTAVEX.Models.Logging.Queue
{
	public class QueueLog
	{
		/// <summary>
		/// Message, Index and Source stay null until assigned, because null! only silences the
		/// nullable warning.
		/// </summary>
		public string Message { get; set; } = null!;
		public string? LogObjectJson { get; set; }
		public string? AdditionalPropertiesJson { get; set; }
		public DateTimeOffset TimeStamp { get; set; }
		public LogLevel Severity { get; set; }
		public string Index { get; set; } = null!;
		public string Source { get; set; } = null!;
		public string? Host { get; set; }

		#region Constructors
		public QueueLog() { }
		#endregion
	}
}
