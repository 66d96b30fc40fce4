using System;
using System.Collections.Generic;
using Plugin;
using Serilog;

namespace TestPlugin
{
    /// <summary>
    /// Основная логика плагина
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// Запуск: кнопка в меню плагинов, показывающая версию плагина
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string version)
        {
            subscriptions.Push(PluginContext.Operations.AddButtonToPluginsMenu(
                Consts.PluginName, x => x.vm.ShowOkPopup(Consts.PluginName, version)));

            Log.Information("{PluginName:l} started, version {Version:l}", Consts.PluginName, version);
        }

        /// <summary>
        /// Остановка основной логики
        /// </summary>
        public static void Stop()
        {
            Log.Information("{PluginName:l} stopping", Consts.PluginName);
        }
    }
}
