// Stand-in for the terminal's plug-in API Resto.Front.Api (not served): only the members the plug-in
// calls. The hosting program (stubs/Front or a test) sets Log and Operations; no licence is granted or checked.
using System;

namespace Resto.Front.Api
{
    /// <summary>
    /// Плагин, который терминал создаёт и освобождает
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// Лог терминала
    /// </summary>
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    /// <summary>
    /// Операции терминала
    /// </summary>
    public interface IOperationService
    {
        /// <summary>
        /// Добавляет кнопку в меню плагинов; Dispose результата убирает её
        /// </summary>
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback);
    }

    /// <summary>
    /// Показ окон терминала
    /// </summary>
    public interface IViewManager
    {
        void ShowOkPopup(string title, string message);
    }

    /// <summary>
    /// Принтер чеков
    /// </summary>
    public interface IReceiptPrinter
    {
    }

    /// <summary>
    /// Контекст, который терминал даёт плагину
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Номер модуля лицензии плагина; читает его только настоящий терминал
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
