// Small replacement for Sentry.Serilog, which no registry serves: a Serilog sink that hands each
// event on to the Sentry package as a breadcrumb and, from MinimumEventLevel up, as a Sentry event.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    sealed class SentrySink : ILogEventSink, IDisposable
    {
        readonly SentrySerilogOptions _options;
        readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                var sentryEvent = new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = logEvent.Level switch
                    {
                        LogEventLevel.Fatal => SentryLevel.Fatal,
                        LogEventLevel.Error => SentryLevel.Error,
                        LogEventLevel.Warning => SentryLevel.Warning,
                        LogEventLevel.Information => SentryLevel.Info,
                        _ => SentryLevel.Debug,
                    },
                };
                foreach (var property in logEvent.Properties)
                    sentryEvent.SetExtra(property.Key, property.Value.ToString());
                SentrySdk.CaptureEvent(sentryEvent);
            }

            if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
                SentrySdk.AddBreadcrumb(message, level: logEvent.Level switch
                {
                    LogEventLevel.Fatal => BreadcrumbLevel.Fatal,
                    LogEventLevel.Error => BreadcrumbLevel.Error,
                    LogEventLevel.Warning => BreadcrumbLevel.Warning,
                    LogEventLevel.Information => BreadcrumbLevel.Info,
                    _ => BreadcrumbLevel.Debug,
                });
        }

        // Disposing the SDK flushes what was captured.
        public void Dispose() => _sdk.Dispose();
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(
            this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
