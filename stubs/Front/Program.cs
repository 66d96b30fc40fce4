// Stand-in for the POS terminal that loads the plug-in: a console log and a plugins menu kept in memory.
using System;
using System.Collections.Generic;
using Resto.Front.Api;

var menu = new PluginsMenu();
PluginContext.Log = new ConsoleLog();
PluginContext.Operations = menu;

var plugin = new Plugin.EntryPoint();
foreach (var (caption, callback) in menu.Buttons.ToArray())
{
    Console.WriteLine($"Button: {caption}");
    callback((menu, null));
}

plugin.Dispose();
Console.WriteLine($"Buttons left: {menu.Buttons.Count}");

/// <summary>
/// Лог терминала в консоль
/// </summary>
class ConsoleLog : ILog
{
    public void Info(string message) => Console.WriteLine($"INFO  {message}");
    public void Warn(string message) => Console.WriteLine($"WARN  {message}");
    public void Error(string message) => Console.WriteLine($"ERROR {message}");
    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message}: {exception}");
}

/// <summary>
/// Меню плагинов в памяти; окна печатаются в консоль
/// </summary>
class PluginsMenu : IOperationService, IViewManager
{
    public readonly List<(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)> Buttons = new();

    public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
    {
        var button = (caption, callback);
        Buttons.Add(button);
        return new Removal(() => Buttons.Remove(button));
    }

    public void ShowOkPopup(string title, string message) => Console.WriteLine($"Popup [{title}]: {message}");
}

/// <summary>
/// Убирает кнопку при Dispose
/// </summary>
class Removal(Action remove) : IDisposable
{
    public void Dispose() => remove();
}
