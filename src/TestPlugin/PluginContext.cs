using Resto.Front.Api;

namespace TestPlugin
{
    /// <summary>
    /// Контекст плагина, из которого читает основная логика
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Операции терминала
        /// </summary>
        public static IOperationService Operations { get; private set; }

        /// <summary>
        /// Берёт операции из контекста терминала
        /// </summary>
        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
        }
    }
}
