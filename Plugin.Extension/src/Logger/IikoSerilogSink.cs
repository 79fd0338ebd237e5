/*
 * Serilog sink that renders each event and forwards it to PluginContext.Log.
 */
namespace Plugin.Extension.Logger
{
	using System;
	using Resto.Front.Api;
	using Serilog.Core;
	using Serilog.Events;

	/// <summary>
	/// Логгер, писать в логи IIKO.
	/// </summary>
	public class IikoSerilogSink : ILogEventSink
	{
		private readonly IFormatProvider _formatProvider;

		public IikoSerilogSink(IFormatProvider formatProvider)
		{
			_formatProvider = formatProvider;
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage(_formatProvider);
			// Error goes to Error, with the exception when present, and Information goes to Info.
			// Every other level, including Fatal, Warning and Debug, goes to Warn.
			if (logEvent.Level == LogEventLevel.Error)
				if (logEvent.Exception != null)
					PluginContext.Log.Error(message, logEvent.Exception);
				else PluginContext.Log.Error(message);
			else if (logEvent.Level == LogEventLevel.Information)
				PluginContext.Log.Info(message);
			else
				PluginContext.Log.Warn(message);
		}
	}
}
