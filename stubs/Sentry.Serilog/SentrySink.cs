// Stand-in of Sentry's Serilog sink package: WriteTo.Sentry(options) initialises the Sentry
// package with the options; Error and Fatal events become Sentry events, Information and Warning
// become breadcrumbs sent with the next event, Debug and Verbose are dropped.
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
            if (logEvent.Level < LogEventLevel.Information)
                return;

            if (logEvent.Level < LogEventLevel.Error)
            {
                SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: logEvent.Level == LogEventLevel.Warning
                    ? BreadcrumbLevel.Warning
                    : BreadcrumbLevel.Info);
                return;
            }

            var sentryEvent = new SentryEvent(logEvent.Exception)
            {
                Message = logEvent.RenderMessage(),
                Level = logEvent.Level == LogEventLevel.Fatal ? SentryLevel.Fatal : SentryLevel.Error,
            };
            foreach (var property in logEvent.Properties)
            {
                sentryEvent.SetExtra(property.Key, property.Value.ToString());
            }

            SentrySdk.CaptureEvent(sentryEvent);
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
