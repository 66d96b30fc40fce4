namespace Plugin
{
    /// <summary>
    /// Константы
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Внутренний номер плагина из дерева разработки
        /// </summary>
        public const int PluginLicenseModuleId = 21016318;
        /// <summary>
        /// Uri для SentryDsn
        /// </summary>
        public const string SentryDsn = "https://<SENTRY_KEY>@sentry.example/<PROJECT_ID>";
        /// <summary>
        /// Ссылка на ELK'ку
        /// </summary>
        public const string ElkUrl = "https://logs.example";
        /// <summary>
        /// Версия плагина
        /// </summary>
        public const string ReleaseVersion = "0.1.63.1";
        /// <summary>
        /// Тип сборки
        /// </summary>
        public const string ReleaseType = "dev";
        /// <summary>
        /// Project
        /// </summary>
        public const string ProjectName = "iiko-sdk-v7";
        /// <summary>
        /// Source
        /// </summary>
        public const string SourceName = "plugin";
        /// <summary>
        /// Имя Плагина, отображаемое в плагинах от iiko.
        /// </summary>
        public const string PluginName = "TestPlugin";
    }
}
