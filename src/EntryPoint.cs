/*
 * Implements IFrontPlugin to set up and tear down the plugin. The constructor configures Serilog
 * with HTTP, Sentry and iiko-log sinks, initializes TestPlugin's context, and starts the main
 * logic with a shared stack of subscriptions. Dispose stops that logic, disposes the subscriptions
 * newest-first, and then flushes Serilog. A failure in any of these steps is logged through
 * PluginContext.Log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Коллекция с подписками
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;
        
        public EntryPoint()
        {
            // The stack is created before the try block, so Dispose has a non-null collection to
            // drain even if startup throws.
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger must be configured before Run so that Serilog calls made by the main
                // logic reach the configured sinks.
                InitializeComponents();

                // Run receives the stack to push its subscriptions onto; Dispose later disposes
                // them in reverse order of pushing.
                TestPlugin.Plugin.Run(subscriptions, Consts.ReleaseVersion); // Запуск Основной логики

            }
            catch (Exception e)
            {
                // Startup errors are logged rather than rethrown, so the plugin object is still
                // created and can still be disposed.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        private void InitializeComponents()
        {
            InitializeLogger();
            TestPlugin.PluginContext.Initialize();
        }

        /// <summary>
        /// Инициализация Серилога
        /// </summary>
        private static void InitializeLogger()
        {
            // Each event goes to the HTTP log endpoint, to Sentry and to the iiko log; Sentry
            // records only Warning and above, both as events and as breadcrumbs.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo.Sentry(o =>
                {
                    o.Dsn = Consts.SentryDsn;
                    o.SendDefaultPii = true;
                    o.StackTraceMode = StackTraceMode.Enhanced;
                    o.Environment = Consts.ReleaseType;
                    o.Release = Consts.ReleaseVersion;
                    o.MinimumBreadcrumbLevel = LogEventLevel.Warning;
                    o.MinimumEventLevel = LogEventLevel.Warning;
                    o.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    o.DefaultTags.Add("SourceName", Consts.SourceName);
                    o.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    o.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Действия при остановке плагина
        /// </summary>
        public void Dispose()
        {
            try
            {
                TestPlugin.Plugin.Stop();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pops until the stack is empty, disposing the newest subscription first; each
            // disposal has its own try, so one failure does not stop the rest.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            // Closing only after the subscriptions are disposed lets anything they log during
            // disposal still be flushed.
            Log.CloseAndFlush();
            
            // Written through PluginContext.Log directly because the Serilog logger is already
            // closed at this point.
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
