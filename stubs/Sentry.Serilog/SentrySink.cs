// Stand-in of Sentry's Serilog sink package: WriteTo.Sentry(options) initialises the Sentry
// package with the options and hands it each Serilog event.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    /// <summary>The Sentry options that the sink is configured with.</summary>
    public class SentrySerilogOptions : SentryOptions
    {
    }

    public class SentrySink : ILogEventSink, IDisposable
    {
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var sentryEvent = new SentryEvent(logEvent.Exception)
            {
                Message = logEvent.RenderMessage(),
                Level = ToSentryLevel(logEvent.Level),
            };
            foreach (var property in logEvent.Properties)
            {
                sentryEvent.SetExtra(property.Key, property.Value.ToString());
            }

            SentrySdk.CaptureEvent(sentryEvent);
        }

        private static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            switch (level)
            {
                case LogEventLevel.Fatal: return SentryLevel.Fatal;
                case LogEventLevel.Error: return SentryLevel.Error;
                case LogEventLevel.Warning: return SentryLevel.Warning;
                case LogEventLevel.Information: return SentryLevel.Info;
                default: return SentryLevel.Debug;
            }
        }

        public void Dispose() => _sdk.Dispose();
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return writeTo.Sink(new SentrySink(options));
        }
    }
}
