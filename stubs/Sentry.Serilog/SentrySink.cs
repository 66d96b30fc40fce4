// Stand-in for the Sentry.Serilog package (not served): a Serilog sink that hands on to the real Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    /// <summary>
    /// Настройки Sentry с порогами уровней Serilog
    /// </summary>
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    /// <summary>
    /// Подключение Sink'а Sentry к логгеру
    /// </summary>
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
    /// Sink, отправляющий события и breadcrumbs в Sentry
    /// </summary>
    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            // LogEventLevel runs Verbose..Fatal (0..5), SentryLevel Debug..Fatal (0..4), BreadcrumbLevel Info..Fatal (0..3).
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);

            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }

            if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)((int)level - 1));
            }
        }

        // Closing the SDK flushes what is queued, so Log.CloseAndFlush sends the last events.
        public void Dispose()
        {
            _sdk.Dispose();
        }
    }
}
