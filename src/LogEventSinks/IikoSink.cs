/*
 * Serilog sink that renders each event and forwards it to the iiko front API log. Serilog levels
 * map onto the Error, Info and Warn methods there.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    /// <summary>
    /// Sink для iiko front api для отправки логов в iiko-логгер
    /// </summary>
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            // Renders the message template with its property values substituted, using the format
            // provider given at construction.
            var message = logEvent.RenderMessage(_formatProvider);

            switch (logEvent.Level)
            {
                // Fatal has no separate iiko method and is written as Error; the exception is
                // passed along only when the event carries one.
                case LogEventLevel.Fatal:
                case LogEventLevel.Error:
                    if(logEvent.Exception != null)
                        PluginContext.Log.Error(message, logEvent.Exception);
                    else
                        PluginContext.Log.Error(message);
                    break;
                case LogEventLevel.Information:
                    PluginContext.Log.Info(message);
                    break;
                // Verbose, Debug and Warning all fall through to Warn.
                default:
                    PluginContext.Log.Warn(message);
                    break;
            }
        }
    }
}
