/*
 * Exercises the plug-in's entry point the way the terminal would, with the test class itself
 * acting as the terminal's log, operations and popup service by recording log lines, menu buttons
 * and the last popup text in its fields. Each test creates an EntryPoint against the context set
 * in the constructor, then checks the recorded state: one button whose callback shows the release
 * version, buttons removed on dispose, failures logged as errors with their exception, and a
 * closing "Plugin stopped." line. The last test builds its own Serilog logger with the IikoSink
 * extension and checks where each Serilog level lands in the terminal log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// Задачи плагина через EntryPoint, как его создаёт и освобождает терминал; сам класс служит терминалом
    /// </summary>
    public class EntryPointTests : ILog, IOperationService, IViewManager
    {
        private readonly List<(string level, string message, Exception exception)> log = new();
        private readonly List<(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)> buttons = new();
        /// <summary>
        /// When set, each button removal throws InvalidOperationException and leaves the button in
        /// place, so the stop path is tested with a failing subscription.
        /// </summary>
        private bool throwOnRemove;
        private string popup;

        // The terminal's state is static, so each test sets it afresh (xunit runs one class serially).
        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        [Fact]
        public void StartAddsButtonShowingVersionAndLogsThroughIikoSink()
        {
            using var plugin = new EntryPoint();

            var (caption, callback) = Assert.Single(buttons);
            Assert.Equal(Consts.PluginName, caption);
            Assert.Contains(log, e => e.level == "Info" && e.message.Contains("started"));
            // The callback gets this class as the view manager, so its popup text is recorded in
            // the popup field; the printer is passed as null.
            callback((this, null));
            Assert.Equal($"{Consts.PluginName}: {Consts.ReleaseVersion}", popup);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StopRemovesSubscriptionsAndEndsWithStoppedLine(bool removalThrows)
        {
            var plugin = new EntryPoint();
            // Set only after construction, so adding the button still works and only the removal
            // during Dispose is affected.
            throwOnRemove = removalThrows;

            plugin.Dispose();

            // With a failing removal the button stays and the failure must be logged as an Error
            // carrying the exception; in both cases stopping still ends with the stopped line.
            Assert.Equal(removalThrows, buttons.Any());
            Assert.Equal(removalThrows, log.Any(e => e.level == "Error" && e.exception is InvalidOperationException));
            Assert.Equal(("Info", "Plugin stopped."), (log.Last().level, log.Last().message));
        }

        [Fact]
        public void FailedStartIsLoggedAndStopStillCompletes()
        {
            // With no operations service, startup fails with NullReferenceException, which the
            // test expects to find logged rather than thrown out of the constructor.
            PluginContext.Operations = null;

            var plugin = new EntryPoint();
            Assert.Contains(log, e => e.level == "Error" && e.exception is NullReferenceException);
            plugin.Dispose();

            Assert.Equal("Plugin stopped.", log.Last().message);
        }

        [Fact]
        public void IikoSinkMapsLevelsOntoTerminalLog()
        {
            var error = new InvalidOperationException();
            using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(error, "E {N}", 1);
                logger.Error("E {N}", 2);
                logger.Information("I {N}", 3);
                logger.Warning("W {N}", 4);
                logger.Fatal("F {N}", 5);
            }

            // Both Error and Fatal arrive as Error; only the first event carries an exception, so
            // only it may reach the overload that rejects a null exception.
            Assert.Equal(new (string, string, Exception)[]
            {
                ("Error", "E 1", error), ("Error", "E 2", null), ("Info", "I 3", null), ("Warn", "W 4", null), ("Error", "F 5", null),
            }, log);
        }

        void ILog.Info(string message) => log.Add(("Info", message, null));
        void ILog.Warn(string message) => log.Add(("Warn", message, null));
        void ILog.Error(string message) => log.Add(("Error", message, null));
        // The terminal's overload with an exception is for events that carry one.
        void ILog.Error(string message, Exception exception) => log.Add(("Error", message, exception ?? throw new ArgumentNullException(nameof(exception))));

        IDisposable IOperationService.AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            var button = (caption, callback);
            buttons.Add(button);
            return new Removal(() =>
            {
                if (throwOnRemove)
                {
                    throw new InvalidOperationException();
                }
                buttons.Remove(button);
            });
        }

        void IViewManager.ShowOkPopup(string title, string message) => popup = $"{title}: {message}";

        private sealed class Removal(Action remove) : IDisposable
        {
            public void Dispose() => remove();
        }
    }
}
