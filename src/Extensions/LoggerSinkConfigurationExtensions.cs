using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;

namespace Plugin.Extensions
{
    /// <summary>
    /// Расширения для логгера
    /// </summary>
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// Добавление Sink'а для отправки логов в iiko-логгер
        /// </summary>
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
        {
            // A null format provider makes RenderMessage fall back to the current culture.
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
