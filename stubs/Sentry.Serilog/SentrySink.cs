// Small replacement for the Sentry.Serilog sink, which no registry here serves: the Sentry
// package does the sending.
using System;
using System.Linq;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        /// <summary>
        /// Both levels default to Verbose in this stub, so when they are left unset every log event
        /// becomes a Sentry event; in Sentry.Serilog the defaults are Information for breadcrumbs
        /// and Error for events.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    /// <summary>
    /// Sends events at or above MinimumEventLevel to Sentry, keeps those at or above
    /// MinimumBreadcrumbLevel as breadcrumbs, and closes the SDK, flushing it, when disposed.
    /// </summary>
    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            this.options = options;
            sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            string message = logEvent.RenderMessage();
            SentryLevel level = ToSentryLevel(logEvent.Level);
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                var sentryEvent = new SentryEvent(logEvent.Exception) { Message = new SentryMessage { Formatted = message }, Level = level };
                foreach (var property in logEvent.Properties)
                {
                    sentryEvent.SetExtra(property.Key, (property.Value as ScalarValue)?.Value ?? property.Value.ToString());
                }

                SentrySdk.CaptureEvent(sentryEvent);
            }
            else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                var data = logEvent.Properties.ToDictionary(p => p.Key, p => p.Value.ToString());
                SentrySdk.AddBreadcrumb(message, null, null, data, (BreadcrumbLevel)Enum.Parse(typeof(BreadcrumbLevel), level.ToString()));
            }
        }

        public void Dispose()
        {
            sdk.Dispose();
        }

        private static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            switch (level)
            {
                case LogEventLevel.Fatal:
                    return SentryLevel.Fatal;
                case LogEventLevel.Error:
                    return SentryLevel.Error;
                case LogEventLevel.Warning:
                    return SentryLevel.Warning;
                case LogEventLevel.Information:
                    return SentryLevel.Info;
                default:
                    return SentryLevel.Debug;
            }
        }
    }
}
